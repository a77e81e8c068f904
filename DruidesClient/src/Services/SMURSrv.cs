/*
 * Manages the SMUR table of the local SQLite database. It creates the table on demand, reads rows
 * (all of them, or one year and period), counts rows per period, inserts or updates a record,
 * deletes rows, copies one period into the current one, and writes a period out as a fixed-width
 * text file. Reads go through BaseDruides.Selection, whose positional rows the Transformation
 * methods turn into SMUR or PeriodeCount objects. Writes fill a FormatFichier with named
 * parameters matching the @ placeholders of the SQL strings. Each method rethrows errors as a new
 * Exception carrying only its prefix plus the inner message, so nested calls stack prefixes.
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
    public class SMURSrv
    {
        public const string TYPE_FICHIER = "G56";
        /// <summary>
        /// Passing false leaves out the byte order mark, so the exported file begins directly with
        /// the first record's characters.
        /// </summary>
        private Encoding utf8WithoutBom = new UTF8Encoding(false);

        /// <summary>
        /// Periode is stored as text, so it is cast to int for ordering; as text, "9" would come
        /// before "10" in descending order, while the cast puts 10 first.
        /// </summary>
        private string SQL_SELECT_TOTAL = "SELECT * FROM SMUR ORDER BY Annee DESC, cast(periode as int) DESC";

        private string SQL_SELECT_PAR_PERIODE = "SELECT * FROM SMUR " +
                                              "WHERE periode = @periode AND Annee = @annee " +
                                              "ORDER BY Annee DESC, cast(periode as int) DESC";

        /// <summary>
        /// Yields one row per year and period with its row count, in the column order Annee,
        /// Periode, count that TransformationEnPeriodeCount reads back.
        /// </summary>
        private string SQL_SELECT_PERIODE_COUNT = "SELECT Annee, Periode, count(Id) count " +
                                                        "FROM SMUR " +
                                                        "Group By Annee, Periode  " +
                                                        "ORDER BY Annee DESC, cast(periode as int) DESC";

        /// <summary>
        /// This comma-separated list sets the column order of SQL_INSERT and SQL_UPDATE and the
        /// parameter list built in Enregistrer. Each name is used as column, as placeholder and as
        /// the name passed to CreerChampFormat.
        /// </summary>
        private const string CHAMPS = "TypeFichier,Annee,Periode,FinessSMUR,NbSortiesPrim,NbSortiesSecond,NbTIIH";

        private string SQL_INSERT = "Insert into SMUR (Finess, " + CHAMPS + ") Values (@finess, @" +
                                    CHAMPS.Replace(",", ",@") + ")";

        /// <summary>
        /// Built in the constructor because it needs a loop over CHAMPS.
        /// </summary>
        private string SQL_UPDATE;

        public SMURSrv()
        {
            SQL_UPDATE = "UPDATE SMUR SET ";
            SQL_UPDATE += "Finess = @finess,";
            foreach (string ch in CHAMPS.Split(','))
            {
                SQL_UPDATE += ch + " = @" + ch + ",";
            }
            // TrimEnd drops the comma after the last assignment. This gives "UPDATE SMUR SET
            // Finess = @finess,TypeFichier = @TypeFichier,...,NbTIIH = @NbTIIH WHERE Id = @Id".
            SQL_UPDATE = SQL_UPDATE.TrimEnd(',') + " WHERE Id = @Id";
        }

        public List<SMUR> ChargerListe()
        {
            List<SMUR> resultat = null;
            try
            {
                // Creating the table first means a fresh database yields an empty list instead of
                // a failing SELECT.
                if (!DruidesInfos.BaseDruides.VerificationTableExist("SMUR"))
                {
                    DruidesInfos.BaseDruides.CreationNouvelleTable(TablesLocales.SQL_CREATION_SMUR);
                }
                List<List<object>> donnees = DruidesInfos.BaseDruides.Selection(SQL_SELECT_TOTAL);
                resultat = TransformationListObjetMetier(donnees);
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur lors du chargement des données : " + ex.Message);
            }

            return resultat;
        }

        public List<SMUR> ChargerListeParPeriode(string periode, string annee)
        {
            List<SMUR> resultat = null;
            try
            {
                if (!DruidesInfos.BaseDruides.VerificationTableExist("SMUR"))
                {
                    DruidesInfos.BaseDruides.CreationNouvelleTable(TablesLocales.SQL_CREATION_SMUR);
                }
                FormatFichier parametres = new FormatFichier();
                parametres.ChampsFormat.Add(new ChampFormat("periode", 0, 2, DbType.String, periode, null));
                parametres.ChampsFormat.Add(new ChampFormat("annee", 0, 4, DbType.String, annee, null));
                List<List<object>> donnees = DruidesInfos.BaseDruides.Selection(SQL_SELECT_PAR_PERIODE, parametres);
                resultat = TransformationListObjetMetier(donnees);
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur lors du chargement des données : " + ex.Message);
            }

            return resultat;
        }

        public List<PeriodeCount> ChargerCountParPeriode()
        {
            List<PeriodeCount> resultat = new List<PeriodeCount>();
            try
            {
                DruidesInfos.BaseDruides.CreationNouvelleTable(TablesLocales.SQL_CREATION_SMUR);
                List<List<object>> donnees = DruidesInfos.BaseDruides.Selection(SQL_SELECT_PERIODE_COUNT);
                resultat = TransformationListPeriodeCount(donnees);
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur lors du chargement des éléments : " + ex.Message);
            }

            return resultat;
        }

        public long DerniereSequence()
        {
            // SQLite's sqlite_sequence keeps the highest AUTOINCREMENT value issued per table, so
            // this is the last Id handed out for SMUR, even if that row was later deleted.
            return (long)DruidesInfos.BaseDruides.SelectionScalar("SELECT seq FROM sqlite_sequence WHERE name = 'SMUR'");
        }

        public void Enregistrer(SMUR obj)
        {
            try
            {
                CreationTable();

                // Création des paramètres
                FormatFichier parametres = new FormatFichier();
                string requete = "";
                // Id -1 marks a record never saved: it takes the INSERT path and the database
                // assigns the Id. Any other value updates the row with that Id.
                if (obj.Id == -1)
                    requete = SQL_INSERT;
                else
                {
                    requete = SQL_UPDATE;
                    parametres.ChampsFormat.Add(new ChampFormat("Id", 0, 0, DbType.Int64, obj.Id, null));
                }

                // Mise dans les champs des propriétés
                parametres.ChampsFormat.Add(new ChampFormat("finess", 0, 0, DbType.String, obj.Finess, null));
                // One parameter per CHAMPS name, in the same order as the placeholders, each built
                // by CreerChampFormat from the record.
                foreach (string propriete in CHAMPS.Split(','))
                {
                    parametres.ChampsFormat.Add(DruidesInfos.BaseDruides.CreerChampFormat(propriete, "RsfCourier", obj));
                }

                // Insert dans la base de données
                if (!DruidesInfos.BaseDruides.Insertion(requete, parametres))
                    throw new Exception(String.Format(MessageErreur.ERR_INSERTION_TABLE, requete));
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur lors de l'enregistrement en base : " + ex.Message);
            }
        }

        public void SupprimerParId(long id)
        {
            try
            {
                // With no SMUR table there is nothing to delete, so the call returns without doing
                // anything.
                if (DruidesInfos.BaseDruides.VerificationTableExist("SMUR"))
                {
                    string requete = "DELETE FROM SMUR WHERE id = @id";
                    FormatFichier parametres = new FormatFichier();
                    parametres.ChampsFormat.Add(new ChampFormat("Id", 0, 0, DbType.Int32, id, null));
                    if (!DruidesInfos.BaseDruides.ExecuterRequete(requete, parametres))
                        throw new Exception(requete);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Impossible de supprimer l'élément : " + ex.Message);
            }
        }

        public void SupprimerParAnneePeriode(string periode, string annee)
        {
            try
            {
                // Removes every row of the given year and period at once, whatever their Finess
                // values.
                if (DruidesInfos.BaseDruides.VerificationTableExist("SMUR"))
                {
                    string requete = "DELETE FROM SMUR WHERE Annee = @Annee AND Periode = @Periode";
                    FormatFichier parametres = new FormatFichier();
                    parametres.ChampsFormat.Add(new ChampFormat("Annee", 0, 0, DbType.String, annee, null));
                    parametres.ChampsFormat.Add(new ChampFormat("Periode", 0, 0, DbType.String, periode, null));
                    if (!DruidesInfos.BaseDruides.ExecuterRequete(requete, parametres))
                        throw new Exception("DELETE FROM SMUR WHERE id = @id");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Impossible de supprimer les éléments : " + ex.Message);
            }
        }

        /// <summary>
        /// Replaces every row of the current period (DruidesInfos.Periode and Annee) with copies of
        /// the rows from the given period, read before the deletion.
        /// </summary>
        public void DupliquerParAnnePeriode(string periodeDest, string anneeDest)
        {
            try
            {
                // A single instance is reused. Every iteration overwrites each field and resets Id
                // to -1, so each call to Enregistrer inserts a new row rather than updating the
                // previous one.
                SMUR nouveau = new SMUR();
                // If the source is the current period itself, this list still holds the rows the
                // next line deletes, so the same rows are inserted again with new Ids.
                List<SMUR> source = ChargerListeParPeriode(periodeDest, anneeDest);
                SupprimerParAnneePeriode(DruidesInfos.Periode, DruidesInfos.Annee);
                foreach (SMUR obj in source)
                {
                    nouveau.Id = -1;
                    nouveau.Finess = obj.Finess;
                    nouveau.TypeFichier = obj.TypeFichier;
                    // Copies take the current year and period, whatever period they were read
                    // from.
                    nouveau.Periode = DruidesInfos.Periode;
                    nouveau.Annee = DruidesInfos.Annee;
                    nouveau.FinessSMUR = obj.FinessSMUR;
                    nouveau.NbSortiesPrim = obj.NbSortiesPrim;
                    nouveau.NbSortiesSecond = obj.NbSortiesSecond;
                    nouveau.NbTIIH = obj.NbTIIH;
                    Enregistrer(nouveau);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Impossible de dupliquer les éléments : " + ex.Message);
            }
        }

        private void CreationTable()
        {
            /*
             * Création de la table si elle n'existe pas
             */
            try
            {
                // The && short-circuits, so CreationNouvelleTable runs only when the table is
                // missing, and a false result from it raises the error.
                if ((!DruidesInfos.BaseDruides.VerificationTableExist("SMUR")) && (!DruidesInfos.BaseDruides.CreationNouvelleTable(TablesLocales.SQL_CREATION_SMUR)))
                    throw new Exception( String.Format(MessageErreur.ERR_CREATION_TABLE, "SMUR"));
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur lors de la vérification de la table : " + ex.Message);
            }

        }

        private SMUR TransformationEnObjetMetier(List<object> donnees)
        {
            SMUR resultat = new SMUR();
            try
            {
                int indice = 0;
                // Columns are read by position, assuming the order Id, Finess, TypeFichier, Annee,
                // Periode, FinessSMUR, NbSortiesPrim, NbSortiesSecond, NbTIIH. A row with fewer
                // values throws and is reported as a transformation error.
                resultat.Id = Convert.ToInt64(donnees[indice++]);
                resultat.Finess = Convert.ToString(donnees[indice++]);
                resultat.TypeFichier = Convert.ToString(donnees[indice++]);
                resultat.Annee = Convert.ToString(donnees[indice++]);
                resultat.Periode = Convert.ToString(donnees[indice++]);
                resultat.FinessSMUR = Convert.ToString(donnees[indice++]);
                // The three counters are kept as strings here and only parsed to integers in
                // Exporter.
                resultat.NbSortiesPrim = Convert.ToString(donnees[indice++]);
                resultat.NbSortiesSecond = Convert.ToString(donnees[indice++]);
                resultat.NbTIIH = Convert.ToString(donnees[indice++]);
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur transformation : " + ex.Message);
            }
            return resultat;
        }

        private List<SMUR> TransformationListObjetMetier(List<List<object>> list)
        {
            List<SMUR> resultat = new List<SMUR>();
            try
            {
                // An error on any row aborts the whole list; no partial result is returned.
                foreach (List<object> ch in list)
                {
                    resultat.Add(TransformationEnObjetMetier(ch));
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur transformation : " + ex.Message);
            }
            return resultat;
        }

        private PeriodeCount TransformationEnPeriodeCount(List<object> donnees)
        {
            PeriodeCount resultat = new PeriodeCount();
            try
            {
                int indice = 0;
                resultat.Annee = Convert.ToString(donnees[indice++]);
                resultat.Periode = Convert.ToString(donnees[indice++]);
                // The count column is converted with Convert.ToInt32, so the returned Count is an
                // int.
                resultat.Count = Convert.ToInt32(donnees[indice++]);
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur transformation : " + ex.Message);
            }
            return resultat;
        }

        private List<PeriodeCount> TransformationListPeriodeCount(List<List<object>> list)
        {
            List<PeriodeCount> resultat = new List<PeriodeCount>();
            try
            {
                foreach (List<object> ch in list)
                {
                    resultat.Add(TransformationEnPeriodeCount(ch));
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur transformation : " + ex.Message);
            }
            return resultat;
        }

        public int Exporter(string exportFile, string periode, string annee) 
        {
            try
            {
                // Only rows of the requested year and period are written, in the order of
                // SQL_SELECT_PAR_PERIODE.
                List<SMUR> listData = ChargerListeParPeriode(periode, annee);
                // The false argument overwrites any existing file rather than appending to it.
                using (StreamWriter sw = new StreamWriter(exportFile, false, utf8WithoutBom))
                {
                    StringBuilder chaine = new StringBuilder();
                    foreach (SMUR a in listData)
                    {
                        chaine.Clear();
                        // Finess, TypeFichier and Annee are appended as stored, without padding,
                        // so each must already have its stated width.
                        chaine.Append(a.Finess);                            // taille 9, alphanumérique
                        chaine.Append(a.TypeFichier);                       // taille 3, alphanumérique
                        chaine.Append(a.Annee);                             // taille 2, numérique
                        // Left-pads with zeros, so period "3" is written as "03"; a longer value
                        // is written whole, since PadLeft never truncates.
                        chaine.Append(a.Periode.PadLeft(2, '0'));           // taille 2, numérique
                        chaine.Append(a.FinessSMUR.PadLeft(9, ' '));        // taille 9, alphanumérique
                        int valeur = 0;
                        // TryParse sets valeur to 0 when the text is empty, null or not an
                        // integer, so such a counter is written as "     0". Each call overwrites
                        // valeur, so no value carries over to the next field.
                        int.TryParse(a.NbSortiesPrim, out valeur);
                        // Right-aligned in 6 characters, so 42 becomes "    42". With fields at
                        // their stated widths, a line is 9+3+2+2+9+6+6+6 = 43 characters.
                        chaine.Append(valeur.ToString().PadLeft(6, ' '));  // taille 6, numerique
                        int.TryParse(a.NbSortiesSecond, out valeur);
                        chaine.Append(valeur.ToString().PadLeft(6, ' '));  // taille 6, numerique
                        int.TryParse(a.NbTIIH, out valeur);
                        chaine.Append(valeur.ToString().PadLeft(6, ' '));  // taille 6, numerique
                        sw.WriteLine(chaine.ToString());
                    }
                }
                // The return value is the number of records loaded, which equals the number of
                // lines written.
                return listData.Count();
            }
            catch (Exception ex)
            {
                throw new Exception("Erreur lors de la génération du fichier : " + ex.Message);
            }
        }
    }
}
