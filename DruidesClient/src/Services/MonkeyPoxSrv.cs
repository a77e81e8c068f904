/*
 * Reads, saves, deletes, copies and exports the rows of the MonkeyPox table through the shared
 * DruidesInfos.BaseDruides database object. Select statements are fixed text, while the insert and
 * update statements are built from the field names of FormatFichier.MonkeyPoxFormat with "Id,"
 * removed, so their columns and @parameters follow that format's order. The three list loaders
 * first ask for the table to be created, then turn each row, a list of objects, into a MonkeyPox
 * or PeriodeCount by column position. Enregistrer picks insert or update from Id == -1.
 * DupliquerParAnnePeriode and Exporter reuse ChargerListeParPeriode, and errors are rethrown as
 * new exceptions carrying only the inner message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DruidesClient.DAL;
using DruidesClient.Models;

namespace DruidesClient.Services
{
    public class MonkeyPoxSrv
    {
        /// <summary>
        /// UTF-8 without a byte order mark, used by Exporter so the file starts directly with the
        /// first record line.
        /// </summary>
        private readonly System.Text.Encoding utf8WithoutBom = new System.Text.UTF8Encoding(false);

        /// <summary>
        /// The column order here is the contract with TransformationEnObjetMetier, which reads each
        /// row by index: id, finess, file type, year, period, service type, service period, count.
        /// </summary>
        private string SQL_SELECT_TOTAL =
            @"SELECT
	            ""IddId"",
	            ""IddFinessGeo"",
	            ""IddTypeFichier"",
	            ""IddAnnee"",
	            ""IddPeriode"",
	            ""IddTypePresta"",
	            ""IddPeriodePresta"",
	            ""IddNbPresta""
            FROM
	            ""MpsMonkeyPox""
            ORDER BY ""IddId"";
            ";

        /// <summary>
        /// Same columns and order as SQL_SELECT_TOTAL, filtered on one year and one period whose
        /// values are supplied by ChampsFormat entries in the FormatFichier passed to Selection.
        /// </summary>
        private string SQL_SELECT_PAR_PERIODE =
@"SELECT
	""IddId"",
	""IddFinessGeo"",
	""IddTypeFichier"",
	""IddAnnee"",
	""IddPeriode"",
	""IddTypePresta"",
	""IddPeriodePresta"",
	""IddNbPresta""
FROM
	""MpsMonkeyPox""
WHERE
	""IddAnnee"" = @IddAnnee
AND
	""IddPeriode"" = @IddPeriode
ORDER BY
	""IddId"";
";

        /// <summary>
        /// One row per distinct year and period with its row count, read by
        /// TransformationEnPeriodeCount in this column order.
        /// </summary>
        private string SQL_SELECT_PERIODE_COUNT =
@"SELECT
	""IddAnnee"",
	""IddPeriode"",
	COUNT(*)
FROM
	""MpsMonkeyPox""
GROUP BY
	""IddAnnee"",
	""IddPeriode""
ORDER BY
	""IddAnnee"",
	""IddPeriode"";
";

        private string SQL_INSERT =
            "INSERT INTO " + TbRiaPoxDto.TABLE_NAME +
            "(" +
            String.Join(",", FormatFichier.MonkeyPoxFormat.ChampsFormat.Select(x => x.Nom))
            .Replace("Id,", "") +
            ") " +
            "VALUES " +
            "(" +
            String.Join(",", FormatFichier.MonkeyPoxFormat.ChampsFormat.Select(x => "@" + x.Nom))
            .Replace("@Id,", "") +
            ");";

        /// <summary>
        /// Only a starting value; the constructor rebuilds the whole statement.
        /// </summary>
        private string SQL_UPDATE =
            "UPDATE " + TbRiaPoxDto.TABLE_NAME + " SET ";

        public MonkeyPoxSrv()
        {
            // Resetting first keeps the statement from being appended to twice.
            SQL_UPDATE = "UPDATE " + TbRiaPoxDto.TABLE_NAME + " SET ";
            // Same field list as SQL_INSERT, so insert and update cover the same columns.
            String tmp = String.Join(",", FormatFichier.MonkeyPoxFormat.ChampsFormat.Select(x => x.Nom)).Replace("Id,", "");
            foreach (String champ in tmp.Split(','))
            {
                // Each pass adds "name=@name,"; the last comma is removed below.
                SQL_UPDATE +=
                    champ + "=@" + champ + ",";
            }
            // For fields Id,A,B the result is "UPDATE <table> SET A=@A,B=@B WHERE <id column> =
            // @Id COLLATE NOCASE;", so Enregistrer must supply @Id in addition to the field
            // values.
            SQL_UPDATE = SQL_UPDATE.TrimEnd(',') + " WHERE " + TbRiaPoxDto.NOM_ID + " = @Id COLLATE NOCASE;";
        }

        // 00/01/02/03/04/05/06/07/08/09/10/11
        public readonly String[] ItemsTypePresta = new string[]
        {
            "00","01","02","03","04","05","06","07","08","09","10","11"
        };

        // 45
        public readonly String[] ItemsPeriodePresta = new string[]
        {
            "45"
        };


        /// <summary>
        /// Charger l'intégralité des enregistrements de la table MonkeyPox
        /// </summary>
        /// <returns></returns>
        public List<MonkeyPox> ChargerListe()
        {
            // Stays null only if an exception is thrown, and in that case the method rethrows
            // instead of returning.
            List<MonkeyPox> listObj = null;
            try
            {
                // On s'assure que la table soit bien créée
                DruidesClient.Models.DruidesInfos.BaseDruides.CreationNouvelleTable(TbRiaPoxDto.SQL_CREATION_TABLE);
                // Rows come back sorted by IddId and are converted one by one; a failing row stops
                // the whole load.
                listObj = TransformationListObjetMetier(DruidesClient.Models.DruidesInfos.BaseDruides.Selection(SQL_SELECT_TOTAL));
            }
            catch (Exception ex)
            {
                // Only the message text of the original exception is kept; it is not passed on as
                // an inner exception.
                throw new Exception("Erreur lors du chargement de la liste + " + ex.Message);
            }
            return listObj;
        }

        /// <summary>
        /// Charger les enregistrements de la table MonkeyPox pour une année et une période
        /// </summary>
        /// <returns></returns>
        public List<MonkeyPox> ChargerListeParPeriode(String periode, String annee)
        {
            List<MonkeyPox> listObj = null;
            try
            {
                // On s'assure que la table soit bien créée
                DruidesClient.Models.DruidesInfos.BaseDruides.CreationNouvelleTable(TbRiaPoxDto.SQL_CREATION_TABLE);
                // The two ChampFormat entries hold the values for the year and period filter of
                // SQL_SELECT_PAR_PERIODE.
                FormatFichier formatRequete = new FormatFichier();
                // Periode
                formatRequete.ChampsFormat.Add(new ChampFormat(NomColonneMonkeyPox.PERIODE, 0, 2, DbType.String, periode));
                // Annee
                formatRequete.ChampsFormat.Add(new ChampFormat(NomColonneMonkeyPox.ANNEE, 0, 4, DbType.String, annee));
                listObj = TransformationListObjetMetier(DruidesClient.Models.DruidesInfos.BaseDruides.Selection(SQL_SELECT_PAR_PERIODE, formatRequete));
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur lors du chargement de la liste + " + ex.Message);
            }
            return listObj;
        }

        /// <summary>
        /// Charger la liste des count par période
        /// </summary>
        /// <returns></returns>
        public List<PeriodeCount> ChargerCountParPeriode()
        {
            // Starts as an empty list but is replaced by the conversion result.
            List<PeriodeCount> listObj = new List<PeriodeCount>();
            try
            {
                // On s'assure que la table soit bien créée
                DruidesClient.Models.DruidesInfos.BaseDruides.CreationNouvelleTable(TbRiaPoxDto.SQL_CREATION_TABLE);
                listObj = TransformationListPeriodeCount(DruidesClient.Models.DruidesInfos.BaseDruides.Selection(SQL_SELECT_PERIODE_COUNT));
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur lors du chargement de la liste des périodes + " + ex.Message);
            }
            return listObj;
        }

        /// <summary>
        /// Retourner la dernière séquence
        /// </summary>
        /// <returns></returns>
        public Int64 DerniereSequence()
        {
            // Unlike the loaders, this neither creates the table first nor wraps errors, so any
            // failure from SelectionScalar or the cast reaches the caller as it is.
            return (Int64)DruidesClient.Models.DruidesInfos.BaseDruides.SelectionScalar("SELECT MAX(" + NomColonneMonkeyPox.ID + ") FROM " + TbRiaPoxDto.TABLE_NAME);
        }

        /// <summary>
        /// Enregistrer un objet dans la base
        /// </summary>
        /// <param name="obj">Objet à enregistrer</param>
        public void Enregistrer(MonkeyPox obj)
        {
            try
            {
                // Throws when creation reports failure, whereas the loaders ignore that return
                // value.
                CreationTable();
                FormatFichier formatRequete = new FormatFichier();
                String requete = "";
                // Id -1 marks a record not yet stored: it is inserted. Any other Id updates the
                // row with that id, so @Id is bound first.
                if (obj.Id == -1)
                {
                    requete = SQL_INSERT;
                }
                else
                {
                    requete = SQL_UPDATE;
                    // The id is bound as Int64 here, matching the conversion in
                    // TransformationEnObjetMetier.
                    formatRequete.ChampsFormat.Add(new ChampFormat(NomColonneMonkeyPox.ID, 0, 0, DbType.Int64, obj.Id));
                }
                // Walks the same field list used to build SQL_INSERT and SQL_UPDATE, so every
                // @name in the chosen statement gets a value taken from obj by CreerChampFormat.
                foreach (String champ in String.Join(",", FormatFichier.MonkeyPoxFormat.ChampsFormat.Select(x => x.Nom)).Replace("Id,", "").Split(','))
                {
                    formatRequete.ChampsFormat.Add(DruidesClient.Models.DruidesInfos.BaseDruides.CreerChampFormat(champ, FormatFichier.MonkeyPoxFormat, obj));
                }


                // Insertion runs both the insert and the update statement; a false result becomes
                // an exception that contains the statement text.
                if (!DruidesClient.Models.DruidesInfos.BaseDruides.Insertion(requete, formatRequete))
                {
                    throw new Exception(String.Format(MessageErreur.ERR_INSERTION_TABLE, requete));
                }
            }
            catch (Exception ex)
            {
                // Wraps errors from table creation, parameter building and execution alike.
                throw new Exception("Erreur lors de lenregistrement :" + ex.Message);
            }
        }


        /// <summary>
        /// Supprimer un objet dans la base via son identifiant
        /// </summary>
        /// <param name="id">id à supprimemr</param>
        public void SupprimerParId(Int64 id)
        {
            try
            {
                // When the table does not exist, nothing is deleted and no error is raised.
                if (DruidesClient.Models.DruidesInfos.BaseDruides.VerificationTableExist(TbRiaPoxDto.TABLE_NAME))
                {
                    FormatFichier formatRequete = new FormatFichier();
                    // id
                    formatRequete.ChampsFormat.Add(new ChampFormat(NomColonneMonkeyPox.ID, 0, 0, DbType.Int32, id));
                    // Removes at most the rows whose id equals the given value.
                    if (!DruidesClient.Models.DruidesInfos.BaseDruides.ExecuterRequete("DELETE FROM " + TbRiaPoxDto.TABLE_NAME + " WHERE " + TbRiaPoxDto.NOM_ID + "  = @Id COLLATE NOCASE;", formatRequete))
                    {
                        // The message is the statement that was run.
                        throw new Exception("DELETE FROM " + TbRiaPoxDto.TABLE_NAME + " WHERE " + TbRiaPoxDto.NOM_ID + "  = @Id COLLATE NOCASE;");
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur lors de la suppression de l'id + " + ex.Message);
            }
        }

        /// <summary>
        /// Supprimer les ressources par année et période
        /// </summary>
        /// <param name="periode">Période à supprimer</param>
        /// <param name="annee">Année à supprimer</param>
        public void SupprimerParAnneePeriode(String periode, String annee)
        {
            try
            {
                // As in SupprimerParId, a missing table means a silent no-op.
                if (DruidesClient.Models.DruidesInfos.BaseDruides.VerificationTableExist(TbRiaPoxDto.TABLE_NAME))
                {
                    FormatFichier formatRequete = new FormatFichier();
                    // annee
                    formatRequete.ChampsFormat.Add(new ChampFormat(NomColonneMonkeyPox.ANNEE, 0, 0, DbType.String, annee));
                    // periode
                    formatRequete.ChampsFormat.Add(new ChampFormat(NomColonneMonkeyPox.PERIODE, 0, 0, DbType.String, periode));
                    // Both year and period must match, compared without regard to case.
                    if (!DruidesClient.Models.DruidesInfos.BaseDruides.ExecuterRequete("DELETE FROM " + TbRiaPoxDto.TABLE_NAME + " WHERE " + NomColonneMonkeyPox.ANNEE + "  = @IddAnnee COLLATE NOCASE AND " + NomColonneMonkeyPox.PERIODE + "  = @IddPeriode COLLATE NOCASE;", formatRequete))
                    {
                        throw new Exception("DELETE FROM " + TbRiaPoxDto.TABLE_NAME + " WHERE " + TbRiaPoxDto.NOM_ID + "  = @Id COLLATE NOCASE;");
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur lors de la suppression de l'id + " + ex.Message);
            }
        }

        /// <summary>
        /// Dupliquer les enregistrements d'une année et période vers l'année et la période courantes
        /// </summary>
        /// <param name="periodeDest">Période à recopier</param>
        /// <param name="anneeDest">Année à recopier</param>
        public void DupliquerParAnnePeriode(String periodeDest, String anneeDest)
        {
            try
            {
                // One object is reused for every copy. Id is set back to -1 on each pass so that
                // Enregistrer always inserts.
                MonkeyPox enr = new MonkeyPox();
                // The source rows are loaded before the delete below. If the source is the current
                // period itself, they are already in memory and get inserted again after the
                // delete.
                List<MonkeyPox> listeSource = ChargerListeParPeriode(periodeDest, anneeDest);
                // Suppression des enregistrements de la période courante
                SupprimerParAnneePeriode(DruidesInfos.Periode, DruidesInfos.Annee);
                foreach (MonkeyPox obj in listeSource)
                {
                    enr.Id = -1;
                    enr.Finess = obj.Finess;
                    enr.TypeFichier = obj.TypeFichier;
                    // Only year and period are replaced with the current DruidesInfos values; all
                    // other fields are copied unchanged.
                    enr.Periode = DruidesInfos.Periode;
                    enr.Annee = DruidesInfos.Annee;
                    enr.TypePresta = obj.TypePresta;
                    enr.PeriodePresta = obj.PeriodePresta;
                    enr.NbPresta = obj.NbPresta;
                    // Each record is saved in its own call; a failure partway leaves the copies
                    // made so far and the earlier delete in place.
                    Enregistrer(enr);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur lors de la la duplication par année et période : " + ex.Message);
            }
        }




        #region Méthodes privées

        /// <summary>
        /// Création de la table pour les DGF
        /// </summary>
        private void CreationTable()
        {
            try
            {
                // A false return is turned into an exception naming the table.
                if (!DruidesClient.Models.DruidesInfos.BaseDruides.CreationNouvelleTable(TbRiaPoxDto.SQL_CREATION_TABLE))
                {
                    throw new Exception(String.Format(MessageErreur.ERR_CREATION_TABLE, TbRiaPoxDto.TABLE_NAME));
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur création de la table :" + ex.Message);
            }
        }

        /// <summary>
        /// Transformation des items lus depuis la base en un objet métier
        /// </summary>
        /// <param name="donnees"></param>
        /// <returns></returns>
        private MonkeyPox TransformationEnObjetMetier(List<Object> donnees)
        {
            MonkeyPox obj = new MonkeyPox();
            try
            {
                int i = 0;
                // The index advances after each read, so the fields map by position to the columns
                // of SQL_SELECT_TOTAL and SQL_SELECT_PAR_PERIODE.
                obj.Id = Convert.ToInt64(donnees[i++]);
                obj.Finess = Convert.ToString(donnees[i++]);
                obj.TypeFichier = Convert.ToString(donnees[i++]);
                obj.Annee = Convert.ToString(donnees[i++]);
                obj.Periode = Convert.ToString(donnees[i++]);
                obj.TypePresta = Convert.ToString(donnees[i++]);
                obj.PeriodePresta = Convert.ToString(donnees[i++]);
                // The count is kept as text; Exporter parses it back to an integer.
                obj.NbPresta = Convert.ToString(donnees[i++]);
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur lors de la transformation en objet métier :" + ex.Message);
            }
            return obj;
        }


        /// <summary>
        /// Transformation des items lus depuis la base en une liste d'objets métiers
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private List<MonkeyPox> TransformationListObjetMetier(List<List<Object>> list)
        {
            List<MonkeyPox> listObj = new List<MonkeyPox>();
            try
            {
                foreach (List<Object> donnees in list)
                {
                    listObj.Add(TransformationEnObjetMetier(donnees));
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur lors de la transformation en liste d'objets métier :" + ex.Message);
            }
            return listObj;
        }


        /// <summary>
        /// Transformation des items lus depuis la base en un objet métier
        /// </summary>
        /// <param name="donnees"></param>
        /// <returns></returns>
        private PeriodeCount TransformationEnPeriodeCount(List<Object> donnees)
        {
            PeriodeCount obj = new PeriodeCount();
            try
            {
                int i = 0;
                obj.Annee = Convert.ToString(donnees[i++]);
                obj.Periode = Convert.ToString(donnees[i++]);
                // The third column is COUNT(*) from SQL_SELECT_PERIODE_COUNT.
                obj.Count = Convert.ToInt32(donnees[i++]);
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur lors de la transformation de PeriodeCount :" + ex.Message);
            }
            return obj;
        }

        /// <summary>
        /// Transformation des items lus depuis la base en une liste d'objets métiers
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private List<PeriodeCount> TransformationListPeriodeCount(List<List<Object>> list)
        {
            List<PeriodeCount> listObj = new List<PeriodeCount>();
            try
            {
                // An empty result gives an empty list, not null.
                foreach (List<Object> donnees in list)
                {
                    listObj.Add(TransformationEnPeriodeCount(donnees));
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur lors de la transformation en liste d'objets métier de PeriodeCount :" + ex.Message);
            }
            return listObj;
        }

        #endregion Méthodes privées

        #region Gestion de l'exportation

        public int Exporter(String exportFile, String periode, String annee)
        {
            try
            {
                // Same filter as the screens use, so the export holds exactly the rows stored for
                // that year and period.
                List<MonkeyPox > lst = ChargerListeParPeriode(periode, annee);
                // Passing false overwrites any existing file instead of appending to it.
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(exportFile, false, utf8WithoutBom))
                {
                    System.Text.StringBuilder sbLine = new System.Text.StringBuilder();
                    foreach (MonkeyPox enr in lst)
                    {
                        sbLine.Clear();
                        // Fields are joined with no separator, so each line's layout depends on
                        // the stored string lengths; only the count is padded to a fixed width.
                        sbLine.Append(enr.Finess);
                        sbLine.Append(enr.TypeFichier);
                        sbLine.Append(enr.TypePresta);
                        sbLine.Append(enr.PeriodePresta);
                        int i=0;
                        // Text that does not parse as an Int32 leaves i at 0. For example "7"
                        // becomes "         7" (nine spaces), while "abc", an empty value or
                        // "12345678901" all become "         0".
                        Int32.TryParse(enr.NbPresta, out i);
                        sbLine.Append(i.ToString().PadLeft(10, ' '));
                        sw.WriteLine(sbLine.ToString());
                    }
                }
                // Returns the number of records written, one line each; zero records still create
                // an empty file.
                return lst.Count();
            }
            catch (Exception ex)
            {
                // Wraps load, file and write errors alike, keeping only their message.
                throw new Exception("Erreur lors de l'exportation :" + ex.Message);
            }
        }

        #endregion
    }
}
