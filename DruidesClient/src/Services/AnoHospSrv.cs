/*
 * Stores and reads McoAnoHosp records in one database table through the BaseDruides helper,
 * building the SELECT, INSERT and UPDATE texts once per instance from NOM_TABLE and the
 * comma-separated LISTE_DE_TOUS_CHAMPS. Reads and writes first run SQL_CREATION_TABLE, then pass
 * named parameters in a FormatFichier. Rows come back as lists of objects and are mapped by column
 * position into McoAnoHosp objects. Enregistrer chooses INSERT or UPDATE from the object's Id.
 * Every public method except DerniereSequence rethrows failures as a new Exception whose message
 * starts with "DAL:" or "DAL:ERR:".
 */
using DruidesClient.DAL;
using DruidesClient.Models;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static DruidesClient.Models.DruidesInfos;

namespace DruidesClient.Services
{
    public partial class AnoHospSrv
    {
        /// <summary>
        /// Built in the constructor and reused by every call on this instance.
        /// </summary>
        private string SQL_SELECT_TOTAL;
        private string SQL_SELECT_PAR_NUMADMINSEJ;
        private string SQL_INSERT;
        private string SQL_UPDATE;

        public AnoHospSrv()
        {
            //Constantes
            SQL_SELECT_TOTAL = "SELECT * FROM " + NOM_TABLE + " ORDER BY " + NOM_CHAMP_ID + " DESC";
            // COLLATE NOCASE makes the match ignore letter case, so a search for "ab12" also finds
            // a row stored as "AB12".
            SQL_SELECT_PAR_NUMADMINSEJ = "SELECT * FROM " + NOM_TABLE + " WHERE " + NOM_DATA_NUMADMINSEJ + " = @" + NOM_DATA_NUMADMINSEJ + " COLLATE NOCASE";
            // Parameters are named after the columns. Enregistrer builds its parameters with the
            // same names so they bind.
            SQL_INSERT = "INSERT INTO " + NOM_TABLE + " (" + LISTE_DE_TOUS_CHAMPS + ") VALUES (@" + LISTE_DE_TOUS_CHAMPS.Replace(",", ",@") + ")";

            // The SET list is built from the same column list as the INSERT, so both statements
            // stay in step when a column is added.
            SQL_UPDATE = "UPDATE " + NOM_TABLE + " SET ";
            foreach (string champ in LISTE_DE_TOUS_CHAMPS.Split(','))
            {
                // For a list "A,B" this yields "SET A = @A,B = @B,", and the trailing comma is
                // trimmed below.
                SQL_UPDATE += champ + " = @" + champ + ",";

            }
            SQL_UPDATE = SQL_UPDATE.TrimEnd(',') + " WHERE " + NOM_CHAMP_ID + " = @" + NOM_CHAMP_ID + " COLLATE NOCASE";
        }

        /// <summary>
        /// Récupérer la liste en base
        /// </summary>
        /// <returns> la liste </returns>
        public List<McoAnoHosp> ChargerListe()
        {
            List<McoAnoHosp> liste = null;
            try
            {
                // The creation result is ignored here, unlike in CreationTable, which throws when
                // it reports failure.
                BaseDruides.CreationNouvelleTable(SQL_CREATION_TABLE);

                liste = TransformationListObjetMetier(BaseDruides.Selection(SQL_SELECT_TOTAL));
            }
            catch (Exception ex)
            {
                // Only the inner message is kept, with a prefix added.
                throw new Exception("DAL:ERR:" + ex.Message);
            }

            return liste;
        }

        /// <summary>
        /// Récupérer par clé l'objet
        /// </summary>
        /// <returns> l'objet si vide cherche en base</returns>
        public McoAnoHosp ChargerListeParNumAdminSej(string numAdminSej)
        {
            // When no row matches, null is returned.
            List<McoAnoHosp> liste = null;
            try
            {
                BaseDruides.CreationNouvelleTable(SQL_CREATION_TABLE);

                FormatFichier parametres = new FormatFichier();
                // The parameter name matches the @ placeholder in SQL_SELECT_PAR_NUMADMINSEJ,
                // which is what lets it bind.
                parametres.ChampsFormat.Add(new ChampFormat(NOM_DATA_NUMADMINSEJ, 0, Factory.SIZE_2_WORD, DbType.String, numAdminSej));

                liste = TransformationListObjetMetier(BaseDruides.Selection(SQL_SELECT_PAR_NUMADMINSEJ, parametres));
            }
            catch (Exception ex)
            {
                throw new Exception("DAL:" + ex.Message);
            }
            return liste.FirstOrDefault() ;
        }

        /// <summary>
        /// Retourne le nombre de séquences - 1
        /// </summary>
        public long DerniereSequence()
        {
            // The scalar is unboxed straight to Int64, so the query must return a boxed long.
            return (Int64)BaseDruides.SelectionScalar(SQL_SELECT_SEQUENCE);
        }

        /// <summary>
        /// Enregistrer en base sous forme de paire clé/valeur.
        /// </summary>
        /// <param name="obj"></param>
        public void Enregistrer(McoAnoHosp obj)
        {
            try
            {
                // Throws if the table cannot be created, so nothing is written to a table that
                // failed to appear.
                CreationTable();

                FormatFichier parametres = new FormatFichier();
                string query = "";
                // An Id equal to the INSERT value marks a new record, and any other Id is taken as
                // the key of the row to update and is bound as @Id.
                if (obj.Id == (int)TypeEnregistrement.INSERT)
                {
                    query = SQL_INSERT;
                }
                else
                {
                    query = SQL_UPDATE;
                    parametres.ChampsFormat.Add(new ChampFormat(NOM_CHAMP_ID, 0, Factory.SIZE_0_WORD, DbType.Int64, obj.Id));
                }

                foreach (string champ in LISTE_DE_TOUS_CHAMPS.Split(','))
                {
                    // Each column is bound as a string, read from obj by its name.
                    parametres.ChampsFormat.Add(BaseDruides.CreerChampFormat(champ , DbType.String.ToString(), obj));

                }

                // Insertion runs both the INSERT and the UPDATE, and a false result becomes an
                // exception that carries the query text.
                if (!BaseDruides.Insertion(query, parametres))
                {
                    throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, query));
                }

            }
            catch (Exception ex)
            {
                // Messages nest. A creation failure seen here reads "DAL:ERR:DAL:ERR:" followed by
                // the message from CreationTable.
                throw new Exception("DAL:ERR:" + ex.Message);
            }
        }

        /// <summary>
        /// Supprimer l'enregistrements.
        /// </summary>
        /// <param name="id"></param>
        public void SupprimerParId(long id)
        {
            try
            {
                // When the table does not exist, the method does nothing and raises no error.
                if (BaseDruides.VerificationTableExist(NOM_TABLE)) 
                { 
                    FormatFichier parametres = new FormatFichier();
                    parametres.ChampsFormat.Add(new ChampFormat(NOM_CHAMP_ID, 0, Factory.SIZE_0_WORD, DbType.Int32, id));

                    string query = "DELETE FROM " + NOM_TABLE + " WHERE " + NOM_CHAMP_ID + " = @" + NOM_CHAMP_ID;
                    if (!BaseDruides.ExecuterRequete(query, parametres))
                    {
                        throw new Exception(query);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("DAL:" + ex.Message);
            }
        }


        /// <summary>
        /// Supprimer tous les enregistrements.
        /// </summary>
        public void SupprimerTout()
        {
            try
            {
                if (!BaseDruides.ExecuterRequete(SQL_DELETE_TOUT))
                {
                    throw new Exception(SQL_DELETE_TOUT);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("DAL:" + ex.Message);
            }
        }

        /// <summary>
        /// Shared guard for writes that turns a false creation result into an exception.
        /// </summary>
        private void CreationTable()
        {
            try
            {
                if (!BaseDruides.CreationNouvelleTable(SQL_CREATION_TABLE))
                {
                    throw new Exception(string.Format(MessageErreur.ERR_CREATION_TABLE, NOM_TABLE));
                }
            }
            catch (Exception ex)
            {
                throw new Exception("DAL:ERR:" + ex.Message);
            }
        }

        /// <summary>
        /// Transformer la liste de string en objet métier
        /// </summary>
        /// <param name="donnees"></param>
        /// <returns>l'objet métier</returns>
        private McoAnoHosp TransformationEnObjetMetier(List<object> donnees)
        {
            McoAnoHosp objAnoHosp = new McoAnoHosp();

            try
            {
                int i = 0;
                // Columns are read in table order: position 0 holds Id, 1 holds NumAdminSej and 2
                // holds LigneComplete. The SELECT * column order must match this sequence.
                objAnoHosp.Id = Convert.ToInt64(donnees[i++]);

                objAnoHosp.NumAdminSej = Convert.ToString(donnees[i++]);
                objAnoHosp.LigneComplete = Convert.ToString(donnees[i++]);
            }
            catch (Exception ex)
            {
                throw new Exception("DAL:ERR:" + ex.Message);
            }

            return objAnoHosp;
        }

        /// <summary>
        /// Convertir la liste de string en liste d'objet métier
        /// </summary>
        /// <param name="list"></param>
        /// <returns> la liste d'objet métier </returns>
        private List<McoAnoHosp> TransformationListObjetMetier(List<List<object>> list)
        {
            // An empty result gives an empty list, and one row that fails to convert aborts the
            // whole conversion.
            List<McoAnoHosp> listRetour = new List<McoAnoHosp>();
            try
            {
                foreach (List<object> donnees in list)
                {
                    listRetour.Add(TransformationEnObjetMetier(donnees));
                }
            }
            catch (Exception ex)
            {
                throw new Exception("DAL:ERR:" + ex.Message);
            }

            return listRetour;
        }

    }
}
