/*
 * Persists ImportFichier settings, one row for each combination of file type, field, status and
 * category, identified by a key column that joins the four enum names with '|'. Besides building
 * the SQL texts, the constructor migrates the database: an existing table whose CategorieImportFic
 * query returns null is dropped, and the create call made by each read and write then rebuilds it.
 * Enregistrer inserts when Id is -1, leaving the id column out, and then reloads the row by its
 * composite key so the caller's ref gets the stored Id. Otherwise it updates by Id. Rows are
 * mapped back by position, and the key is split to rebuild the enum properties.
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
    public partial class ImportFichierSrv
    {
        /// <summary>
        /// Built in the constructor and reused by every call on this instance.
        /// </summary>
        private string SQL_SELECT_TOTAL;
        private string SQL_SELECT_PAR_CLE_FICHIER;
        private string SQL_INSERT;
        private string SQL_UPDATE;

        public ImportFichierSrv()
        {
            //Constantes
            SQL_SELECT_TOTAL = "SELECT * FROM " + NOM_TABLE + " ORDER BY " + NOM_CHAMP_ID + " DESC";
            // The key column holds the four-part composite key, bound through its own parameter.
            SQL_SELECT_PAR_CLE_FICHIER = "SELECT * FROM " + NOM_TABLE + " WHERE " + NOM_CHAMP_KEY + " = @" + NOM_CHAMP_KEY;
            // Removes "Id," from the list so the id is not bound on insert. For "Id,A,B" this
            // gives "(A,B) VALUES (@A,@B)". The removal only matches when a comma follows the id
            // name.
            SQL_INSERT = "INSERT INTO " + NOM_TABLE + " (" + LISTE_DE_TOUS_CHAMPS.Replace(NOM_CHAMP_ID + ",", "") + ") ";
            SQL_INSERT += "VALUES (@" + LISTE_DE_TOUS_CHAMPS.Replace(NOM_CHAMP_ID + ",", "").Replace(",", ",@") + ")";

            // Every column in the list is assigned, and the row is matched on @Id.
            SQL_UPDATE = "UPDATE ImportFichier SET ";
            foreach (string champ in LISTE_DE_TOUS_CHAMPS.Split(','))
            {
                SQL_UPDATE += champ + " = @" + champ + ",";

            }
            SQL_UPDATE = SQL_UPDATE.TrimEnd(',') + " WHERE Id = @Id";

            //Migration de la base
            if (BaseDruides.VerificationTableExist(NOM_TABLE))
            {
                // Migration check: a null scalar here leads to the table being dropped, which
                // loses all stored rows. The next CreationNouvelleTable call in a read or write
                // creates the table again.
                if (BaseDruides.SelectionScalar("SELECT CategorieImportFic FROM ImportFichier") == null)
                {
                    BaseDruides.ExecuterRequete("DROP TABLE ImportFichier");
                }
            }
        }

        /// <summary>
        /// Récupérer la liste en base
        /// </summary>
        /// <returns> la liste </returns>
        public List<ImportFichier> ChargerListe()
        {
            List<ImportFichier> liste = null;
            try
            {
                BaseDruides.CreationNouvelleTable(SQL_CREATION_TABLE);

                liste = TransformationListObjetMetier(BaseDruides.Selection(SQL_SELECT_TOTAL));
            }
            catch (Exception ex)
            {
                throw new Exception("DAL:ERR:" + ex.Message);
            }

            return liste;
        }

        /// <summary>
        /// Récupérer par clé l'objet
        /// </summary>
        /// <returns> l'objet si vide cherche en base</returns>
        public ImportFichier ChargerParTypeFichier(TypeFichier typeFic, Champs champSelect, Statuts statutSelect, Categories categorieSelect)
        {
            // Returned unchanged, with Id -1, when no row matches, so passing it to Enregistrer
            // inserts it.
            ImportFichier import = new ImportFichier()
            {
                Id = -1,
                TypeFichierImport = typeFic,
                NomFichierImport = "",
                ChampImportFic = champSelect,
                CategorieImportFic = categorieSelect,
                StatutImportFic = statutSelect
            };

            try
            {
                BaseDruides.CreationNouvelleTable(SQL_CREATION_TABLE);

                FormatFichier parametres = new FormatFichier();
                // Enum ToString gives member names, so the members T, C, S and K produce the key
                // "T|C|S|K".
                string chaineKey = typeFic.ToString() + "|" + champSelect.ToString() + "|" + statutSelect.ToString() + "|" + categorieSelect.ToString();
                parametres.ChampsFormat.Add(new ChampFormat(NOM_CHAMP_KEY, 0, Factory.SIZE_2_WORD, DbType.String, chaineKey));

                List<ImportFichier> liste = TransformationListObjetMetier(BaseDruides.Selection(SQL_SELECT_PAR_CLE_FICHIER, parametres));
                // Only the first matching row is used.
                if (liste.Count > 0)
                {
                    import = liste.First();
                }
                return import;
            }
            catch (Exception ex)
            {
                throw new Exception("DAL:ERR:" + ex.Message);
            }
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
        public void Enregistrer(ref ImportFichier obj)
        {
            try
            {
                CreationTable();

                FormatFichier parametres = new FormatFichier();
                string query = "";
                // -1 marks an object that has never been saved.
                if (obj.Id == -1)
                {
                    query = SQL_INSERT;
                }
                else
                {
                    query = SQL_UPDATE;
                    parametres.ChampsFormat.Add(new ChampFormat(NOM_CHAMP_ID, 0, Factory.SIZE_0_WORD, DbType.Int64, obj.Id));
                }
                // The key must be built exactly as in ChargerParTypeFichier. If it differs, the
                // reload after an insert finds no row and returns a fresh object with Id -1.
                string chaineKey = obj.TypeFichierImport.ToString() + "|" + obj.ChampImportFic.ToString() + "|" + obj.StatutImportFic.ToString() + "|" + obj.CategorieImportFic.ToString();
                // Only the id, key, name and Coche values are bound in this method.
                parametres.ChampsFormat.Add(new ChampFormat(NOM_CHAMP_KEY, 0, Factory.SIZE_0_WORD, DbType.String, chaineKey));
                parametres.ChampsFormat.Add(new ChampFormat(NOM_DATA_NAME, 0, Factory.SIZE_0_WORD, DbType.String, obj.NomFichierImport));
                parametres.ChampsFormat.Add(new ChampFormat(NOM_DATA_COCHE, 0, Factory.SIZE_0_WORD, DbType.Boolean, obj.Coche));


                if (!BaseDruides.Insertion(query, parametres))
                {
                    throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, query));
                }

                // After an insert, the object is reloaded to obtain the Id that the database
                // assigned.
                if (obj.Id == -1)
                {
                    // Replaces the caller's reference with the reloaded object.
                    obj = ChargerParTypeFichier(obj.TypeFichierImport, obj.ChampImportFic , obj.StatutImportFic , obj.CategorieImportFic);
                }
            }
            catch (Exception ex)
            {
                // Only the inner message is kept, with a prefix added.
                throw new Exception("DAL:ERR:" + ex.Message);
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
                throw new Exception("DAL:ERR:" + ex.Message);
            }
        }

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
        private ImportFichier TransformationEnObjetMetier(List<object> donnees)
        {
            ImportFichier objFic = new ImportFichier();

            try
            {
                int i = 0;
                // Positional mapping: column 0 is Id, 1 is the key, 2 is the file name and 3 is
                // Coche.
                objFic.Id = Convert.ToInt32(donnees[i++]);
                string[] listKey = Convert.ToString(donnees[i++]).Split('|');
                // With fewer than three key parts, the enum properties keep the values set by new
                // ImportFichier().
                if (listKey.Length >= 3)
                {
                    TypeFichier typFic = TypeFichier.NONE;
                    Enum.TryParse(listKey[0], out typFic);
                    objFic.TypeFichierImport = typFic;

                    Champs chp = Champs.MCO;
                    Enum.TryParse(listKey[1], out chp);
                    objFic.ChampImportFic = chp;

                    // Status is read only from a four-part key, so a three-part key leaves
                    // StatutImportFic unchanged.
                    if (listKey.Length == 4)
                    {
                        Statuts stat = Statuts.DGF;
                        Enum.TryParse(listKey[2], out stat);
                        objFic.StatutImportFic = stat;
                    }
                    // A three-part key has no category part: it stays AUCUNE.
                    Categories cat = Categories.AUCUNE;
                    if (listKey.Length == 4)
                    {
                        Enum.TryParse(listKey[3], out cat);
                    }
                    objFic.CategorieImportFic = cat;
                }

                objFic.NomFichierImport = Convert.ToString(donnees[i++]);
                // DBNull or an empty string gives false. Any other value goes through
                // Convert.ToBoolean, so "True" or 1 gives true.
                objFic.Coche = !donnees[i].Equals(DBNull.Value) && (donnees[i].ToString() != "") && Convert.ToBoolean(donnees[i]);
            }
            catch (Exception ex)
            {
                throw new Exception("DAL:ERR:" + ex.Message);
            }

            return objFic;
        }

        /// <summary>
        /// Convertir la liste de string en liste d'objet métier
        /// </summary>
        /// <param name="list"></param>
        /// <returns> la liste d'objet métier </returns>
        private List<ImportFichier> TransformationListObjetMetier(List<List<object>> list)
        {
            // An empty result gives an empty list, and one row that fails to convert aborts the
            // whole conversion.
            List<ImportFichier> listRetour = new List<ImportFichier>();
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
