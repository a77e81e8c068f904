/*
 * Stores and reads import options in one table, each row keyed by a dictionary key built from the
 * option type, field, status and category joined with ImportOptions.SEPARTION_MERGE_LIGNE. The
 * constructor builds the SELECT, INSERT and UPDATE statements once from ImportOptions constants,
 * and the public methods pass them with parameter lists to BaseDruides. The load and save methods
 * first ask BaseDruides to create the table, so callers need no setup step. Rows come back as
 * lists of column values, which TransformationListObjetMetier turns into ImportOptions objects. An
 * Id of -1 marks an option not yet stored, and Enregistrer uses it to pick INSERT over UPDATE.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Quatevia.Magiclib;
using DruidesClient.DAL;
using DruidesClient.Models;
using static DruidesClient.Models.DruidesInfos;
using DruidesClient.Services;

namespace DruidesClient.Services
{
    public class ImportOptionsSrv
    {
        /// <summary>
        /// These strings are filled by the constructor, and the column order in SQL_SELECT_TOTAL is
        /// the one TransformationEnObjetMetier reads by index.
        /// </summary>
        private string SQL_SELECT_TOTAL = "";
        private string SQL_SELECT_PAR_CLE_FICHIER = "";
        private string SQL_INSERT = "";
        private string SQL_UPDATE = "";
        public ImportOptionsSrv()
        {
            SQL_SELECT_TOTAL = "SELECT Id, CleDictionnaire, Champ, Statut, Categorie, Valeur FROM " + ImportOptions.TABLE;
            SQL_SELECT_PAR_CLE_FICHIER = SQL_SELECT_TOTAL + " WHERE CleDictionnaire = @CleDictionnaire";
            // Prefixes each column name with @ to get matching parameter names; for columns A,B
            // the statement ends in "(A,B) VALUES (@A,@B)".
            SQL_INSERT = "INSERT INTO " + ImportOptions.TABLE +
                "(" + ImportOptions.CHAMPS_INSERTION + ") " + 
                "VALUES (@" + ImportOptions.CHAMPS_INSERTION.Replace(",", ",@") + ")";

            SQL_UPDATE = "UPDATE " + ImportOptions.TABLE + " SET ";
            // Produces "A = @A,B = @B," for columns A,B; the trailing comma is trimmed before the
            // WHERE clause is appended.
            foreach (string champ in ImportOptions.CHAMPS_INSERTION.Split(','))
            {
                SQL_UPDATE += champ + " = @" + champ + ",";
            }
            SQL_UPDATE = SQL_UPDATE.TrimEnd(',') + " WHERE Id = @Id";
        }

        /*** TOUT SELECTIONNER ***/
        public List<ImportOptions> ChargerListe()
        {
            List<ImportOptions> list = null;
            try
            {
                // Creates the table first so that a first run reads from an existing, empty table.
                BaseDruides.CreationNouvelleTable(ImportOptions.CHAMPS_CREATION);
                list = TransformationListObjetMetier(BaseDruides.Selection(SQL_SELECT_TOTAL));
            }
            catch (Exception ex)
            {
                // Only the inner message is carried over, prefixed with the method name; the same
                // pattern is used in every method below.
                throw new Exception("Erreur ImportOptionsSrv.ChargerListe. " + ex.Message);
            }
            return list;
        }

        public ImportOptions ChargerParTypeOption(TypeOption typeOption, Champs champSelect, Statuts statutSelect, Categories categorieSelect)
        {
            // Returned as is when no row matches, so the caller gets the requested keys with an
            // empty value and Id -1.
            ImportOptions res = new ImportOptions()
            {
                Id = -1,
                TypeOption = typeOption,
                Valeur = "",
                ChampImportOpt = champSelect,
                CategorieImportOpt = categorieSelect,
                StatutImportOpt = statutSelect
            };
            try
            {
                BaseDruides.CreationNouvelleTable(ImportOptions.CHAMPS_CREATION);
                FormatFichier format = new FormatFichier();
                // Built with the same parts, order and separator as in Enregistrer, so a stored
                // row is found again by the same four values.
                string concatTypeOption = typeOption + ImportOptions.SEPARTION_MERGE_LIGNE + champSelect + ImportOptions.SEPARTION_MERGE_LIGNE + statutSelect + ImportOptions.SEPARTION_MERGE_LIGNE + categorieSelect;
                format.ChampsFormat.Add(new ChampFormat("CleDictionnaire", 0, 2, DbType.String, concatTypeOption, null));
                List<ImportOptions> list = TransformationListObjetMetier(BaseDruides.Selection(SQL_SELECT_PAR_CLE_FICHIER, format));
                if (list.Count > 0)
                {
                    // If several rows share the key, only the first one returned is used.
                    res = list.First();
                }
                return res;
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur ImportOptionsSrv.ChargerParTypeOption. " + ex.Message);
            }
        }

        public long DerniereSequence()
        {
            // An empty table yields 0, because MAX returns NULL there.
            object max = BaseDruides.SelectionScalar("SELECT MAX(Id) FROM " + ImportOptions.TABLE);
            return (max == null || max == DBNull.Value) ? 0 : (long)max;
        }

        public void Enregistrer(ref ImportOptions obj )
        {
            try
            {
                // Unlike the load methods, this raises an error if BaseDruides reports that the
                // table could not be created.
                CreationTable();
                bool ok = false;
                FormatFichier format = new FormatFichier();
                string requete = "";
                if (obj.Id == -1)
                {
                    requete = SQL_INSERT;
                    
                }
                else
                {
                    requete = SQL_UPDATE;
                    // The Id parameter is added only for UPDATE, where it feeds the WHERE Id = @Id
                    // clause.
                    format.ChampsFormat.Add(new ChampFormat("Id", 0, 0, DbType.Int64, obj.Id, null));
                }
                
                string concatTypeOption = obj.TypeOption + ImportOptions.SEPARTION_MERGE_LIGNE + obj.ChampImportOpt + ImportOptions.SEPARTION_MERGE_LIGNE + obj.StatutImportOpt + ImportOptions.SEPARTION_MERGE_LIGNE + obj.CategorieImportOpt;
                format.ChampsFormat.Add(new ChampFormat("CleDictionnaire", 0, 0, DbType.String, concatTypeOption, null));
                // Field, status and category are also written to their own columns, but reading
                // rebuilds them from the key column instead.
                format.ChampsFormat.Add(new ChampFormat("Champ", 0, 0, DbType.String, obj.ChampImportOpt, null));
                format.ChampsFormat.Add(new ChampFormat("Statut", 0, 0, DbType.String, obj.StatutImportOpt, null));
                format.ChampsFormat.Add(new ChampFormat("Categorie", 0, 0, DbType.String, obj.CategorieImportOpt, null));
                format.ChampsFormat.Add(new ChampFormat("Valeur", 0, 0, DbType.String, obj.Valeur, null));

                // Insertion runs both the INSERT and the UPDATE statement; a false result becomes
                // an error that quotes the SQL text.
                ok = BaseDruides.Insertion(requete, format);                
                if (!ok)
                {
                    throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, requete));
                }

                if (obj.Id == -1)
                {
                    // After an insert the object is reloaded by its key, so the caller's reference
                    // receives the Id the database assigned.
                    obj = ChargerParTypeOption(obj.TypeOption, obj.ChampImportOpt, obj.StatutImportOpt, obj.CategorieImportOpt);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur ImportOptionsSrv.Enregistrer. " + ex.Message);
            }
            
        }

        public void SupprimerTout()
        {
            try
            {
                // A false result raises an error whose message is the SQL_VIDER text itself.
                bool ok = BaseDruides.ExecuterRequete(ImportOptions.SQL_VIDER);
                if (!ok)
                {
                    throw new Exception(ImportOptions.SQL_VIDER);
                }
            }
            catch (Exception ex) 
            {
                throw new Exception("Erreur ImportOptionsSrv.SupprimerTout. " + ex.Message);
            }
        }

        /// <summary>
        /// Si la table n'existe pas, elle est créée
        /// </summary>
        /// <exception cref="Exception"></exception>
        private void CreationTable()
        {
            try
            {
                bool ok = BaseDruides.CreationNouvelleTable(ImportOptions.CHAMPS_CREATION);
                if (!ok)
                {
                    throw new Exception(string.Format(MessageErreur.ERR_CREATION_TABLE, ImportOptions.NOM_TABLE));
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur ImportOptionsSrv.CreationTable. " + ex.Message);
            }
        }

        private ImportOptions TransformationEnObjetMetier(List<object> donnees)
        {
            ImportOptions res = new ImportOptions();
            try
            {
                int cpt = 0;
                // Columns are read by position in the order of SQL_SELECT_TOTAL: 0 is Id, 1 is
                // CleDictionnaire and 5 is Valeur.
                res.Id = Convert.ToInt32(donnees[cpt++]);
                // The key is split on '|' and its parts are parsed back into the four enum values;
                // when the split yields fewer than three parts, the values of a new ImportOptions
                // stay in place.
                string[] donneesCleDictionnaire = Convert.ToString(donnees[cpt++]).Split('|');
                if(donneesCleDictionnaire.Length >= 3)
                {
                    TypeOption type = TypeOption.NONE;
                    Enum.TryParse(donneesCleDictionnaire[0], out type);
                    res.TypeOption = type;

                    Champs champ = Champs.MCO;
                    Enum.TryParse(donneesCleDictionnaire[1], out champ);                    
                    res.ChampImportOpt = champ;

                    Statuts statut = Statuts.DGF;
                    Enum.TryParse(donneesCleDictionnaire[2], out statut);
                    res.StatutImportOpt = statut;

                    Categories categorie = Categories.AUCUNE;
                    Enum.TryParse(donneesCleDictionnaire[3], out categorie);
                    res.CategorieImportOpt = categorie;
                }

                // Valeur is read even when the key could not be split, so every row gets its
                // value.
                res.Valeur = Convert.ToString(donnees[5]);

            }
            catch (Exception ex)
            {
                throw new Exception("Erreur ImportOptionsSrv.TransformationEnObjetMetier. " + ex.Message);
            }
            return res;
        }

        private List<ImportOptions> TransformationListObjetMetier(List<List<object>> list)
        {
            List<ImportOptions> res = new List<ImportOptions>();
            try
            {
                // Each row maps to one object; an error on any row aborts the whole list.
                foreach(List<object> donnees in list)
                {
                    res.Add(TransformationEnObjetMetier(donnees));
                }
                
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur ImportOptionsSrv.TransformationListObjetMetier. " + ex.Message);
            }
            return res;
        }

    }
}
