/*
 * Stores named string parameters per Windows user in a local table reached through
 * BaseDruidesUser, with load, save, update and delete operations. The read paths and Enregistrer
 * first issue the table's creation statement. The update and delete methods instead check that the
 * table exists, and do nothing when it is absent. Raw rows come back as lists of objects and are
 * mapped by position to ParamRepertoires through TransformationListObjetMetier. An Id of -1 marks
 * an unsaved record: ChargerParamRepertoiresByKeys returns one when no row matches, and
 * Enregistrer inserts it, then reads the new Id back with DerniereSequence.
 */
using Quatevia.Security.Cryptography;
using DruidesClient.DAL;
using DruidesClient.Models;
using static DruidesClient.Models.DruidesInfos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace DruidesClient.Services
{
    public class ParamRepertoiresSrv
    {

        #region Public methods

        /// <summary>
        /// Méthode pour créer l'instance du modèle
        /// </summary>
        public ParamRepertoiresSrv()
        {
        }

        /// <summary>
        /// Charge l'ensemble des paramRepertoires
        /// </summary>
        public List<ParamRepertoires> ChargerParamRepertoiresTotal()
        {
            // Stays null only when an exception is thrown, and in that case the method rethrows
            // instead of returning it.
            List<ParamRepertoires> listParamRepertoiress = null;

            try
            {
                // Création de la table si elle n'existe pas
                BaseDruidesUser.CreationNouvelleTable(FichierParamRepertoires.SQL_CREATION_TABLE);

                // Selection yields one List<object> per row, and the mapping expects the columns
                // in the order Id, WinUser, Param, Value.
                listParamRepertoiress = TransformationListObjetMetier(BaseDruidesUser.Selection(FichierParamRepertoires.SELECT_PARAMREPERTOIRES));
            }
            catch (Exception ex)
            {
                // Only the inner message survives, prefixed with CONST.SOURCE_EXCEPTION; the
                // caught exception is not attached as InnerException, so its type and stack trace
                // are lost to callers.
                throw new Exception(CONST.SOURCE_EXCEPTION + ex.Message);
            }
            return listParamRepertoiress;
        }

        
        /// <summary>
        /// Charger les ParamRepertoiress en fonction de la clé
        /// </summary>
        public ParamRepertoires ChargerParamRepertoiresByKeys(string winUser, string param)
        {
            List<ParamRepertoires> listParamRepertoiress = null;
            // Default returned when no row matches: Id -1 tells Enregistrer to insert rather than
            // update, and Value is an empty string rather than null.
            ParamRepertoires paramRepertoires = new ParamRepertoires() { Id = -1, WinUser = winUser, Param = param, Value = "" };

            try
            {
                // Création de la table si elle n'existe pas
                BaseDruidesUser.CreationNouvelleTable(FichierParamRepertoires.SQL_CREATION_TABLE);

                FormatFichier requete = new FormatFichier();
                requete.ChampsFormat.Add(new ChampFormat(FichierParamRepertoires.FIELD_1, 0, 50, DbType.String, winUser));
                requete.ChampsFormat.Add(new ChampFormat(FichierParamRepertoires.FIELD_2, 0, 500, DbType.String, param));

                listParamRepertoiress = TransformationListObjetMetier(BaseDruidesUser.Selection(FichierParamRepertoires.SELECT_PARAMREPERTOIRES_BY_KEYS, requete));
                // If several rows share the same user and parameter, only the first returned is
                // used; with none, the Id -1 default is returned.
                if (listParamRepertoiress.Count > 0)
                {
                    paramRepertoires = listParamRepertoiress.First();
                }
                return paramRepertoires;
            }
            catch (Exception ex)
            {
                throw new Exception(CONST.SOURCE_EXCEPTION + ex.Message);
            }
        }
        /// <summary>
        /// Récuperer la derniere sequence
        /// </summary>
        public long DerniereSequence()
        {
            // The scalar is cast straight to long, so the query must produce a boxed Int64 or the
            // cast throws InvalidCastException.
            return (long)BaseDruidesUser.SelectionScalar(FichierParamRepertoires.SELECT_LAST_RECORD);
        }
        /// <summary>
        /// Enregistrer le param
        /// </summary>
        public void Enregistrer(ref ParamRepertoires ParamRep)
        {
            try
            {
                // Unlike the loaders, a failed table creation throws here, so no write is
                // attempted on a missing table.
                CreationTable();

                // Création du format
                FormatFichier format = new FormatFichier();
                string requete = "";

                // Id -1 selects the INSERT with no Id field; any other Id selects the UPDATE, with
                // the Id bound first as FIELD_0_A to target that row.
                if (ParamRep.Id == -1)
                {
                    requete = FichierParamRepertoires.INSERT_PARAMREPERTOIRES;
                }
                else
                {
                    requete = FichierParamRepertoires.UPDATE_PARAMREPERTOIRES;
                    format.ChampsFormat.Add(new ChampFormat(FichierParamRepertoires.FIELD_0_A, 0, 0, DbType.Int64, ParamRep.Id));
                }

                format.ChampsFormat.Add(new ChampFormat(FichierParamRepertoires.FIELD_1, 0, 50, DbType.String, ParamRep.WinUser));
                format.ChampsFormat.Add(new ChampFormat(FichierParamRepertoires.FIELD_2, 0, 20, DbType.String, ParamRep.Param));
                format.ChampsFormat.Add(new ChampFormat(FichierParamRepertoires.FIELD_3, 0, 500, DbType.String, ParamRep.Value));


                // Insertion
                if (!BaseDruidesUser.Insertion(requete, format))
                {
                    // Both the INSERT and the UPDATE go through Insertion; a false return becomes
                    // an error whose message names the query text.
                    throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, requete));
                }

                // Une nouvelle entrée reçoit l'identifiant de la dernière séquence
                if (ParamRep.Id == -1)
                {
                    // Must run right after the insert so the sequence read is this row's; through
                    // the ref parameter the caller sees the change, e.g. a record passed in with
                    // Id -1 comes back with the table's latest sequence value.
                    ParamRep.Id = DerniereSequence();
                }

            }
            catch (Exception ex)
            {
                // The error and its stack trace are shown to the user in a message box before
                // being rethrown, so the caller still receives the exception.
                MessageBox.Show(ex.Message + "\r" + ex.StackTrace);
                throw new Exception(CONST.SOURCE_EXCEPTION + ex.Message);
            }
        }
        /// <summary>
        /// Mise à jour de la valeur d'un paramètre
        /// </summary>
        public void UpdateParamRepertoiresValue(string winUser, string param, string value)
        {
            // Matches on WinUser and Param and rewrites only Value; with no table the method
            // returns without error, and a false result from ExecuterRequete throws with the query
            // text as message.
            try
            {
                // Vérification si la table existe
                if (BaseDruidesUser.VerificationTableExist(FichierParamRepertoires.NAME_TABLE_DEFAULT))
                {
                    // Création du format
                    FormatFichier format = new FormatFichier();
                    format.ChampsFormat.Add(new ChampFormat(FichierParamRepertoires.FIELD_1, 0, 50, DbType.String, winUser));
                    format.ChampsFormat.Add(new ChampFormat(FichierParamRepertoires.FIELD_2, 0, 20, DbType.String, param));
                    format.ChampsFormat.Add(new ChampFormat(FichierParamRepertoires.FIELD_3, 0, 500, DbType.String, value));

                    // Execution
                    if (!BaseDruidesUser.ExecuterRequete(FichierParamRepertoires.UPDATE_PARAMREPERTOIRES_BY_KEYS, format))
                    {
                        throw new Exception(FichierParamRepertoires.UPDATE_PARAMREPERTOIRES_BY_KEYS);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CONST.SOURCE_EXCEPTION + ex.Message);
            }
        }

        /// <summary>
        /// Suppression d'un paramètre par son identifiant
        /// </summary>
        public void SupprimerParId(long id)
        {
            // Deletes the row with this Id; a missing table is treated as nothing to delete and
            // raises no error.
            try
            {
                // Vérification si la table existe
                if (BaseDruidesUser.VerificationTableExist(FichierParamRepertoires.NAME_TABLE_DEFAULT))
                {
                    // Création du format
                    FormatFichier format = new FormatFichier();
                    format.ChampsFormat.Add(new ChampFormat(FichierParamRepertoires.FIELD_0_A, 0, 0, DbType.Int32, id));

                    // Execution
                    if (!BaseDruidesUser.ExecuterRequete(FichierParamRepertoires.DELETE_PARAMREPERTOIRES, format))
                    {
                        throw new Exception(FichierParamRepertoires.DELETE_PARAMREPERTOIRES);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CONST.SOURCE_EXCEPTION + ex.Message);
            }
        }
        /// <summary>
        /// Suppression d'un paramètre en fonction de la clé
        /// </summary>
        public void SupprimerParamRepertoiresByKeys(string winUser, string param)
        {
            // Removes the rows for this user and parameter name; like the other writers it does
            // nothing when the table is absent.
            try
            {
                // Vérification si la table existe
                if (BaseDruidesUser.VerificationTableExist(FichierParamRepertoires.NAME_TABLE_DEFAULT))
                {
                    // Création du format
                    FormatFichier format = new FormatFichier();
                    format.ChampsFormat.Add(new ChampFormat(FichierParamRepertoires.FIELD_1, 0, 50, DbType.String, winUser));
                    format.ChampsFormat.Add(new ChampFormat(FichierParamRepertoires.FIELD_2, 0, 500, DbType.String, param));

                    // Execution
                    if (!BaseDruidesUser.ExecuterRequete(FichierParamRepertoires.DELETE_PARAMREPERTOIRES_BY_KEYS, format))
                    {
                        throw new Exception(FichierParamRepertoires.DELETE_PARAMREPERTOIRES_BY_KEYS);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CONST.SOURCE_EXCEPTION + ex.Message);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Créer la table des paramètres de répertoires
        /// </summary>
        private void CreationTable()
        {
            // Called only by Enregistrer; the loaders call CreationNouvelleTable directly and
            // ignore its boolean result, while this method turns false into an error naming the
            // table.
            try
            {
                // Création de la table si elle n'existe pas
                if (!BaseDruidesUser.CreationNouvelleTable(FichierParamRepertoires.SQL_CREATION_TABLE))
                {
                    throw new Exception(string.Format(MessageErreur.ERR_CREATION_TABLE, FichierParamRepertoires.NAME_TABLE_DEFAULT));
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CONST.SOURCE_EXCEPTION + ex.Message);
            }
        }

        /// <summary>
        /// Transforme les données brutes en objet
        /// </summary>
        private ParamRepertoires TransformationEnObjetMetier(List<object> donnees)
        {
            ParamRepertoires paramRepertoires = new ParamRepertoires();

            try
            {
                // Columns are read by position, so the query's column order must match: a row [7,
                // "u", "p", "x"] gives Id 7, WinUser "u", Param "p", Value "x". A row with fewer
                // than four values throws, and the exception is rethrown wrapped.
                int i = 0;
                paramRepertoires.Id = Convert.ToInt64(donnees[i++]);
                paramRepertoires.WinUser = Convert.ToString(donnees[i++]);
                paramRepertoires.Param = Convert.ToString(donnees[i++]);
                paramRepertoires.Value = Convert.ToString(donnees[i++]);
            }
            catch (Exception ex)
            {
                throw new Exception(CONST.SOURCE_EXCEPTION + ex.Message);

            }
            return paramRepertoires;
        }

        /// <summary>
        /// Transforme la liste de données en liste d'objet métier
        /// METHODE SPECIFIQUE
        /// </summary>
        private List<ParamRepertoires> TransformationListObjetMetier(List<List<object>> list)
        {
            List<ParamRepertoires> listParamRepertoiress = new List<ParamRepertoires>();
            try
            {
                // An empty result gives an empty list rather than null, and one failing row aborts
                // the whole conversion.
                foreach (List<object> donnees in list)
                {
                    listParamRepertoiress.Add(TransformationEnObjetMetier(donnees));
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CONST.SOURCE_EXCEPTION + ex.Message);
            }
            return listParamRepertoiress;
        }



        #endregion 
    }
}
