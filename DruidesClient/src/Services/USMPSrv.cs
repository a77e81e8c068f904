/*
 * Stores rows of the Tab_USMP table (FINESS, file type, year, period, UCD code and amount, all
 * kept as text) and writes them out as fixed-width lines. Every read, write and delete goes
 * through DruidesInfos.BaseDruides, using SQL texts built once in the constructor. Rows come back
 * as lists of column values, which the Transformation methods map by position into USMP or
 * PeriodeCount objects. The table is created on demand before the list and count queries and
 * before saves, while deletes do nothing if it is missing. Duplication and export both start from
 * ChargerListeParPeriode: duplication re-saves each row under the current DruidesInfos period, and
 * export writes one line per row to a file. Every public method except DerniereSequence catches
 * any exception and throws a new one whose message is a MessageErreur prefix followed by the
 * caught message.
 */
using DruidesClient.DAL;
using DruidesClient.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace DruidesClient.Services
{
    public class USMPSrv
    {
        public const string TYPE_FICHIER = "G58";

        /// <summary>
        /// Passing false stops the StreamWriter in Exporter from writing a UTF-8 byte order mark,
        /// so the file starts directly with the first record.
        /// </summary>
        Encoding utf8WithoutBom = new System.Text.UTF8Encoding(false);
        /// <summary>
        /// The constructor fills these SQL texts once and every call reuses them; the SELECT column
        /// order must stay in step with the index order used by the Transformation methods.
        /// </summary>
        private string SQL_SELECT_TOTAL;
        private string SQL_SELECT_PAR_PERIODE;
        private string SQL_SELECT_PERIODE_COUNT;
        private string SQL_INSERT;
        private string SQL_UPDATE;

        /// <summary>
        /// Constructeur
        /// </summary>
        public USMPSrv()
        {
            SQL_SELECT_TOTAL = @"SELECT id,Finess,TypeFichier,Annee,Periode,CodeUCD,Montant
                                FROM Tab_USMP
                                ORDER BY Annee,Periode,Finess,TypeFichier";
            SQL_SELECT_PAR_PERIODE = @"SELECT id,Finess,TypeFichier,Annee,Periode,CodeUCD,Montant
                                FROM Tab_USMP
                                WHERE Periode=@Periode and
                                      Annee=@Annee
                                ORDER BY Annee,Periode,Finess,TypeFichier";
            SQL_SELECT_PERIODE_COUNT = @"SELECT Annee,Periode,count(0) as [COUNT]
                                FROM Tab_USMP
                                GROUP BY Annee,Periode
                                ORDER BY Annee,Periode";
            // Replace turns each comma into ",@", and with the leading "@" the VALUES list becomes
            // @Finess,@TypeFichier,@Annee,@Periode,@CodeUCD,@Montant. With the schema created in
            // this class only id is a key and id is not supplied, so OR REPLACE finds no conflict
            // and each call adds a row.
            SQL_INSERT =
                @"INSERT OR REPLACE INTO [Tab_USMP] (Finess,TypeFichier,Annee,Periode,CodeUCD,Montant) VALUES (@" + "Finess,TypeFichier,Annee,Periode,CodeUCD,Montant".Replace(",", ",@") + ")";
            SQL_UPDATE = @"UPDATE [Tab_USMP] SET ";
            // Builds "Finess= @Finess,TypeFichier= @TypeFichier,...,Montant= @Montant,", then
            // TrimEnd drops the last comma before the WHERE clause is appended.
            foreach (string field in "Finess,TypeFichier,Annee,Periode,CodeUCD,Montant".Split(','))
                SQL_UPDATE += field + "= @" + field + ",";
            SQL_UPDATE = SQL_UPDATE.TrimEnd(',') + " WHERE Id=@Id";
        }

        /// <summary>
        /// Charger la liste des USMP
        /// </summary>
        /// <returns>List d'objets</returns>
        public List<USMP> ChargerListe()
        {
            List<USMP> usmp = null;
            try
            {
                // Creating the table when it is missing means a first run returns an empty list
                // instead of failing on an unknown table.
                if (!DruidesInfos.BaseDruides.VerificationTableExist("Tab_USMP"))
                {
                    DruidesInfos.BaseDruides.CreationNouvelleTable("CREATE TABLE IF NOT EXISTS [Tab_USMP] (id INTEGER PRIMARY KEY AUTOINCREMENT, Finess TEXT, TypeFichier TEXT, Annee TEXT, Periode TEXT, CodeUCD TEXT, Montant TEXT)");
                }
                usmp = TransformationListObjetMetier(DruidesInfos.BaseDruides.Selection(SQL_SELECT_TOTAL));
            }
            catch (Exception ex)
            {
                // Only the message text of the caught exception is kept, placed after the
                // selection error prefix.
                throw new Exception(MessageErreur.ERR_SELECTION_TABLE + ex.Message);
            }

            return usmp;
        }

        /// <summary>
        /// Charger la liste des USMP par periode
        /// </summary>
        /// <returns>List d'objets</returns>
        public List<USMP> ChargerListeParPeriode(string periode, string annee)
        {
            List<USMP> usmp = null;
            try
            {
                if (!DruidesInfos.BaseDruides.VerificationTableExist("Tab_USMP"))
                {
                    DruidesInfos.BaseDruides.CreationNouvelleTable("CREATE TABLE IF NOT EXISTS [Tab_USMP] (id INTEGER PRIMARY KEY AUTOINCREMENT, Finess TEXT, TypeFichier TEXT, Annee TEXT, Periode TEXT, CodeUCD TEXT, Montant TEXT)");
                }

                // Paramètres requête
                FormatFichier ffCriteres = new FormatFichier();
                // Both filters are bound as parameters and compared against TEXT columns, so a
                // period of "3" does not match rows stored as "03".
                ffCriteres.ChampsFormat.Add(new ChampFormat("@Periode", 0, 2, DbType.String, periode));
                ffCriteres.ChampsFormat.Add(new ChampFormat("@Annee", 0, 4, DbType.String, annee));

                usmp = TransformationListObjetMetier(DruidesInfos.BaseDruides.Selection(SQL_SELECT_PAR_PERIODE, ffCriteres));
            }
            catch (Exception ex)
            {
                throw new Exception(MessageErreur.ERR_SELECTION_TABLE + ex.Message);
            }

            return usmp;
        }

        /// <summary>
        /// Charger la liste du count par periode
        /// </summary>
        /// <returns>List d'objets</returns>
        public List<PeriodeCount> ChargerCountParPeriode()
        {
            // Starts as an empty list, but a successful query replaces it with the mapped result.
            List<PeriodeCount> usmp = new List<PeriodeCount>();
            try
            {
                // Unlike the other loaders, this one does no existence check; IF NOT EXISTS leaves
                // an existing table untouched.
                DruidesInfos.BaseDruides.CreationNouvelleTable("CREATE TABLE IF NOT EXISTS [Tab_USMP] (id INTEGER PRIMARY KEY AUTOINCREMENT, Finess TEXT, TypeFichier TEXT, Annee TEXT, Periode TEXT, CodeUCD TEXT, Montant TEXT)");
                usmp = TransformationListPeriodeCount(DruidesInfos.BaseDruides.Selection(SQL_SELECT_PERIODE_COUNT));
            }
            catch (Exception ex)
            {
                throw new Exception(MessageErreur.ERR_SELECTION_TABLE + ex.Message);
            }

            return usmp;
        }

        /// <summary>
        /// Retourner la derniere sequence enregistrée
        /// </summary>
        /// <returns></returns>
        public long DerniereSequence()
        {
            // sqlite_sequence keeps the last id handed out by AUTOINCREMENT for each table, so
            // this returns the highest id ever inserted, even if that row was later deleted.
            return (long)DruidesInfos.BaseDruides.SelectionScalar("SELECT seq FROM sqlite_sequence WHERE name='Tab_USMP'");
        }

        /// <summary>
        /// Enregistrer un USMP
        /// </summary>
        /// <param name="obj">Object</param>
        public void Enregistrer(USMP obj)
        {
            try
            {
                CreationTable();
                FormatFichier ffCriteres = new FormatFichier();
                string SQL_REQUETE = "";

                // An id of -1 marks an unsaved object and selects the INSERT; any other id selects
                // the UPDATE of the row with that id, bound as @Id.
                if (obj.Id == -1)
                {
                    SQL_REQUETE = SQL_INSERT;
                }
                else
                {
                    SQL_REQUETE = SQL_UPDATE;
                    ffCriteres.ChampsFormat.Add(new ChampFormat("@Id", 0, 0, DbType.Int64, obj.Id));
                }
                // Adds one parameter per column, built from obj, using the same field list the
                // constructor used for both statements.
                foreach (string nomChamp in "Finess,TypeFichier,Annee,Periode,CodeUCD,Montant".Split(','))
                {
                    ffCriteres.ChampsFormat.Add(DruidesInfos.BaseDruides.CreerChampFormat(nomChamp, "Tab_USMP", obj));
                }

                // A false return becomes an exception, and the catch below prefixes it again with
                // ERR_INSERTION_OBJET.
                if (!DruidesInfos.BaseDruides.Insertion(SQL_REQUETE, ffCriteres))
                {
                    throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, SQL_REQUETE));
                }
            }
            catch (Exception ex)
            {
                throw new Exception(MessageErreur.ERR_INSERTION_OBJET + ex.Message);
            }
        }

        /// <summary>
        /// Supprimer un USMP par son identifiant
        /// </summary>
        /// <param name="id"></param>
        public void SupprimerParId(long id)
        {
            try
            {
                // When the table does not exist yet, nothing is deleted and no error is raised.
                if (DruidesInfos.BaseDruides.VerificationTableExist("Tab_USMP"))
                {
                    FormatFichier ffCriteres = new FormatFichier();
                    ffCriteres.ChampsFormat.Add(new ChampFormat("@Id", 0, 0, DbType.Int32, id));
                    string SQL_REQUETE = $"DELETE FROM Tab_USMP WHERE Id=@id";
                    if (!DruidesInfos.BaseDruides.ExecuterRequete(SQL_REQUETE, ffCriteres))
                    {
                        throw new Exception(SQL_REQUETE);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(MessageErreur.ERR_SUPP_OBJET + ex.Message);
            }
        }

        /// <summary>
        /// Supprimer une periode
        /// </summary>
        /// <param name="periode"></param>
        public void SupprimerParAnneePeriode(string periode, string annee)
        {
            try
            {
                if (DruidesInfos.BaseDruides.VerificationTableExist("Tab_USMP"))
                {
                    FormatFichier ffCriteres = new FormatFichier();
                    ffCriteres.ChampsFormat.Add(new ChampFormat("@Annee", 0, 0, DbType.String, annee));
                    ffCriteres.ChampsFormat.Add(new ChampFormat("@Periode", 0, 0, DbType.String, periode));
                    // Removes every row of that year and period, using the same text comparison as
                    // ChargerListeParPeriode.
                    string SQL_REQUETE = $"DELETE FROM Tab_USMP WHERE Annee=@Annee and Periode=@Periode";
                    if (!DruidesInfos.BaseDruides.ExecuterRequete(SQL_REQUETE, ffCriteres))
                    {
                        throw new Exception(SQL_REQUETE);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(MessageErreur.ERR_SUPP_OBJET + ex.Message);
            }
        }

        /// <summary>
        /// Dupliquer une periode dans la periode en cours
        /// </summary>
        /// <param name="periodeDest"></param>
        /// <param name="anneeDest"></param>
        public void DupliquerParAnnePeriode(string periodeDest, string anneeDest)
        {
            try
            {
                // Loading before the deletion matters when the source is the current period: the
                // rows are already in lstSource when SupprimerParAnneePeriode empties that period,
                // so they are written back instead of lost.
                USMP mcoCSTC = new USMP();

                // Chargement de la période source avant la suppression
                List<USMP> lstSource = ChargerListeParPeriode(periodeDest, anneeDest);

                // Suppression de l'ancienne période pour ne rien ecraser
                SupprimerParAnneePeriode(DruidesInfos.Periode, DruidesInfos.Annee);

                // The source period given by the parameters was loaded above. The rows are always
                // written to DruidesInfos.Periode and DruidesInfos.Annee, not to periodeDest and
                // anneeDest.
                foreach (var itemCharge in lstSource)
                {
                    // One USMP instance is reused for every row, and each iteration overwrites all
                    // of its fields before Enregistrer is called.
                    mcoCSTC.Id = -1;                        // Nouvel ID obligatoire pour dupliquer
                    mcoCSTC.Finess = itemCharge.Finess;
                    mcoCSTC.TypeFichier = itemCharge.TypeFichier;
                    mcoCSTC.Periode = DruidesInfos.Periode; // Periode en cours dans le filtre
                    mcoCSTC.Annee = DruidesInfos.Annee;     // Annee en cours dans le filtre
                    mcoCSTC.CodeUCD = itemCharge.CodeUCD;
                    mcoCSTC.Montant = itemCharge.Montant;
                    Enregistrer(mcoCSTC);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(MessageErreur.ERR_SUPP_OBJET + ex.Message);
            }
        }

        /// <summary>
        /// Création de la table
        /// </summary>
        private void CreationTable()
        {
            try
            {
                // A false return from the creation call raises ERR_CREATION_TABLE, and any failure
                // here is rewrapped with ERR_VERIF_TEST, which Enregistrer then prefixes again.
                if (!DruidesInfos.BaseDruides.VerificationTableExist("Tab_USMP"))
                {
                    if (!DruidesInfos.BaseDruides.CreationNouvelleTable("CREATE TABLE IF NOT EXISTS [Tab_USMP] (id INTEGER PRIMARY KEY AUTOINCREMENT, Finess TEXT, TypeFichier TEXT, Annee TEXT, Periode TEXT, CodeUCD TEXT, Montant TEXT)"))
                    {
                        throw new Exception(string.Format(MessageErreur.ERR_CREATION_TABLE, "Tab_USMP"));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(MessageErreur.ERR_VERIF_TEST + ex.Message);
            }
        }

        /// <summary>
        /// Transformation en objet métier
        /// </summary>
        /// <param name="donnees"></param>
        /// <returns></returns>
        private USMP TransformationEnObjetMetier(List<object> donnees)
        {
            var newLigne = new USMP();
            try
            {
                int i = 0;
                // Columns are read by position in SELECT order: id, Finess, TypeFichier, Annee,
                // Periode, CodeUCD, Montant. Convert.ToString gives an empty string for a null or
                // DBNull value.
                newLigne.Id = Convert.ToInt64(donnees[i++]);
                newLigne.Finess = Convert.ToString(donnees[i++]);
                newLigne.TypeFichier = Convert.ToString(donnees[i++]);
                newLigne.Annee = Convert.ToString(donnees[i++]);
                newLigne.Periode = Convert.ToString(donnees[i++]);
                newLigne.CodeUCD = Convert.ToString(donnees[i++]);
                newLigne.Montant = Convert.ToString(donnees[i++]);
            }
            catch (Exception ex)
            {
                throw new Exception(MessageErreur.ERR_TRANS_OBJET + ex.Message);
            }
            return newLigne;
        }

        /// <summary>
        /// Transformation d'une requete en liste d'objet métier
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private List<USMP> TransformationListObjetMetier(List<List<object>> list)
        {
            List<USMP> lstUsmp = new List<USMP>();
            try
            {
                // A failure on any row stops the loop, so the caller gets either every row mapped
                // or an exception carrying both the list and the row error prefixes.
                foreach (var donnees in list)
                {
                    lstUsmp.Add(TransformationEnObjetMetier(donnees));
                }
            }
            catch (Exception ex)
            {
                throw new Exception(MessageErreur.ERR_TRANS_LISTE_OBJET + ex.Message);
            }
            return lstUsmp;
        }

        /// <summary>
        /// Transformation en objet métier
        /// </summary>
        /// <param name="donnees"></param>
        /// <returns></returns>
        private PeriodeCount TransformationEnPeriodeCount(List<object> donnees)
        {
            var newLigne = new PeriodeCount();
            try
            {
                int i = 0;
                // Reads Annee, Periode and the COUNT column in the order given by
                // SQL_SELECT_PERIODE_COUNT; the query has already sorted the groups by year and
                // period.
                newLigne.Annee = Convert.ToString(donnees[i++]);
                newLigne.Periode = Convert.ToString(donnees[i++]);
                newLigne.Count = Convert.ToInt32(donnees[i++]);
            }
            catch (Exception ex)
            {
                throw new Exception(MessageErreur.ERR_TRANS_OBJET + ex.Message);
            }
            return newLigne;
        }

        /// <summary>
        /// Transformation d'une requete en liste d'objet métier
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private List<PeriodeCount> TransformationListPeriodeCount(List<List<object>> list)
        {
            List<PeriodeCount> lstUsmp = new List<PeriodeCount>();
            try
            {
                foreach (var donnees in list)
                {
                    lstUsmp.Add(TransformationEnPeriodeCount(donnees));
                }
            }
            catch (Exception ex)
            {
                throw new Exception(MessageErreur.ERR_TRANS_LISTE_OBJET + ex.Message);
            }
            return lstUsmp;
        }

        /// <summary>
        /// Exporter le fichier format GENHOS attendu par la DGOS.
        /// </summary>
        /// <param name="exportFile">Nom du fichier à exporter</param>
        /// <returns></returns>
        public int Exporter(string exportFile, string periode, string annee)
        {
            try
            {
                // Génération du fichier
                List<USMP> lstCharge = ChargerListeParPeriode(periode, annee);
                
                // Formatting 1.5 with the current culture gives "1.5" or "1,5", so the character
                // at index 1 is that culture's decimal separator, and TryParse below uses the same
                // culture.
                double doubleVal = 1.5;
                string decimalSeparator = doubleVal.ToString().Substring(1, 1);

                // With append set to false, an existing file is overwritten, and the using block
                // closes it even if a line throws.
                using (var wri = new StreamWriter(exportFile, false, utf8WithoutBom))
                {
                    StringBuilder ligne = new StringBuilder();
                    foreach (var item in lstCharge)
                    {
                        // Each record joins the fields with no separator: FINESS, file type and
                        // year as stored, the period left-padded with zeros to 2 characters, and
                        // the UCD code right-aligned with spaces in 13 characters. PadLeft never
                        // shortens a value, so a longer value widens the record.
                        ligne.Clear();
                        ligne.Append(item.Finess);
                        ligne.Append(item.TypeFichier);
                        ligne.Append(item.Annee);
                        ligne.Append((item.Periode).PadLeft(2, '0'));
                        ligne.Append((item.CodeUCD).PadLeft(13, ' '));

                        decimal montant;
                        // A comma or a dot is mapped to the current culture's separator before parsing with
                        // that culture. If TryParse fails, montant stays 0 and a zero amount is
                        // written instead of an error. Example: "12,34" parses as 12.34 under both
                        // separators.
                        decimal.TryParse(item.Montant.Replace(",", decimalSeparator).Replace(".", decimalSeparator), out montant);
                        // The amount is written in hundredths, zero-padded to 9 digits: "12.5"
                        // gives 1250, written as "000001250". Convert.ToInt32 rounds half to even,
                        // so 0.125 gives 12.5 and then 12. Amounts above 21474836.47 overflow int
                        // and end in ERR_EXPORT_FICHIER.
                        ligne.Append((Convert.ToInt32(montant * 100)).ToString().PadLeft(9, '0'));
                        wri.WriteLine(ligne.ToString());
                    }
                }

                // Every loaded row produces exactly one line, so this count equals the number of
                // lines written.
                return lstCharge.Count();
            }
            catch (Exception e)
            {
                throw new Exception(MessageErreur.ERR_EXPORT_FICHIER + e.Message);
            }
        }

    }
}
