/*
 * Stores, reads, deletes, copies and exports PPCO records through BaseDruides, with query texts
 * fetched from Chaines.Lire by number. The constructor builds the insert and update texts once
 * from a shared comma-separated field list, and Enregistrer splits that same list again to build
 * matching parameters, so the texts and the parameters stay aligned. Readers fetch rows as lists
 * of objects and map them by position into PPCO or PeriodeCount objects. DupliquerParAnnePeriode
 * chains loading, deleting and saving, and Exporter loads one period and writes it as fixed-width
 * lines.
 */
using DruidesClient.DAL;
using DruidesClient.Models;
using DruidesClient.Models.MCO.FICHSUP;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using static DruidesClient.Models.DruidesInfos;

namespace DruidesClient.Services
{
    public class PPCOSrv
    {
        public const string TYPE_FICHIER = "G57";

        /// <summary>
        /// Encoding handed to the StreamWriter in Exporter; UTF8Encoding(false) means the export
        /// file gets no byte order mark.
        /// </summary>
        private Encoding utf8WithoutBom;

        /// <summary>
        /// Texts built once in the constructor and reused by every call; SQL_INSERT and SQL_UPDATE
        /// depend on the same field list that Enregistrer reads when it builds parameters.
        /// </summary>
        private string SQL_SELECT_TOTAL;
        private string SQL_SELECT_PAR_PERIODE;
        private string SQL_SELECT_PERIODE_COUNT;
        private string SQL_INSERT;
        private string SQL_UPDATE;

        public List<RefRIHN> ListeCodesRIHN;

        public PPCOSrv()
        {
            utf8WithoutBom = new UTF8Encoding(false);

            SQL_SELECT_TOTAL = Chaines.Lire(85986);
            SQL_SELECT_PAR_PERIODE = Chaines.Lire(86762);
            SQL_SELECT_PERIODE_COUNT = Chaines.Lire(87626);

            // The insert text is three pieces joined together; in the middle piece, the field
            // list, every occurrence of one Chaines string is replaced with another before
            // joining.
            SQL_INSERT = Chaines.Lire(87836) + Chaines.Lire(88606).Replace(Chaines.Lire(17522), Chaines.Lire(69238)) + Chaines.Lire(66838);
            SQL_UPDATE = Chaines.Lire(69246);

            SQL_UPDATE = Chaines.Lire(89308);
            // Each field name is written twice around one separator and followed by a trailing
            // piece, so for a list "A,B" the text grows as prefix, A, separator, A, piece, B,
            // separator, B, piece.
            foreach (string champ in Chaines.Lire(88606).Split(','))
            {
                SQL_UPDATE += champ + Chaines.Lire(69326) + champ + Chaines.Lire(17522);
            }
            // TrimEnd(',') strips any commas left at the end of the accumulated text before the
            // closing piece is appended.
            SQL_UPDATE = SQL_UPDATE.TrimEnd(',') + Chaines.Lire(71218);
        }

        // Méthodes -------------------------------------------------------------------------------

        public List<PPCO> ChargerListe()
        {
            List<PPCO> liste = null;
            try
            {
                // The result of CreationNouvelleTable is not checked here, unlike in
                // CreationTable, so the selection runs whatever it returns.
                BaseDruides.CreationNouvelleTable(Chaines.Lire(89352));
                liste = TransformationListObjetMetier(BaseDruides.Selection(SQL_SELECT_TOTAL));
            }
            catch (Exception ex)
            {
                // Only ex.Message is carried into the new exception, so prefixes pile up when
                // these methods call one another.
                throw new Exception(Chaines.Lire(71514) + ex.Message);
            }
            return liste;
        }

        public List<PPCO> ChargerListeParPeriode(string periode, string annee)
        {
            List<PPCO> liste = null;
            try
            {
                BaseDruides.CreationNouvelleTable(Chaines.Lire(89352));
                FormatFichier critere = new FormatFichier();
                // Both criteria are string parameters, period first and then year, and the values
                // are passed exactly as given, with no padding.
                critere.ChampsFormat.Add(new ChampFormat(Chaines.Lire(57916), 0, 2, DbType.String, periode, null));
                critere.ChampsFormat.Add(new ChampFormat(Chaines.Lire(57902), 0, 4, DbType.String, annee, null));
                liste = TransformationListObjetMetier(BaseDruides.Selection(SQL_SELECT_PAR_PERIODE, critere));
            }
            catch (Exception ex)
            {
                throw new Exception(Chaines.Lire(71572) + ex.Message);
            }
            return liste;
        }

        public List<PeriodeCount> ChargerCountParPeriode()
        {
            List<PeriodeCount> liste = new List<PeriodeCount>();
            try
            {
                BaseDruides.CreationNouvelleTable(Chaines.Lire(89352));
                // Each row becomes one PeriodeCount; the empty list created above is replaced by
                // the mapped result, so an empty selection gives an empty list.
                liste = TransformationListPeriodeCount(BaseDruides.Selection(SQL_SELECT_PERIODE_COUNT));
            }
            catch (Exception ex)
            {
                throw new Exception(Chaines.Lire(73724) + ex.Message);
            }
            return liste;
        }

        public long DerniereSequence()
        {
            // The scalar is cast directly to long, so this call throws unless
            // BaseDruides.SelectionScalar returns a boxed long.
            return (long)BaseDruides.SelectionScalar(Chaines.Lire(90782));
        }

        public void Enregistrer(PPCO obj)
        {
            try
            {
                // CreationTable throws if the table cannot be created, so no insert or update runs
                // after a failed creation.
                CreationTable();

                FormatFichier critere = new FormatFichier();
                string sql = "";
                // An Id of -1 marks an object not yet stored and takes the insert path; any other
                // Id updates the row with that Id, which is added as the first parameter.
                if (obj.Id == -1)
                {
                    sql = SQL_INSERT;
                }
                else
                {
                    sql = SQL_UPDATE;
                    critere.ChampsFormat.Add(new ChampFormat(Chaines.Lire(60756), 0, 0, DbType.Int64, obj.Id, null));
                }

                // Parameters come from the same field list used to build SQL_INSERT and
                // SQL_UPDATE, in the same order, and each one is filled from obj by
                // BaseDruides.CreerChampFormat.
                foreach (string champ in Chaines.Lire(88606).Split(','))
                {
                    critere.ChampsFormat.Add(BaseDruides.CreerChampFormat(champ, Chaines.Lire(71768), obj));
                }

                // A false result from Insertion becomes an exception whose message includes the
                // query text that was used.
                if (BaseDruides.Insertion(sql, critere) == false) throw new Exception(string.Format(MessageErreur.ERR_INSERTION_TABLE, sql));
            }
            catch (Exception ex)
            {
                throw new Exception(Chaines.Lire(70370) + ex.Message);
            }
        }

        public void SupprimerParId(long id)
        {
            try
            {
                // When the table check does not return true, the method returns without deleting
                // anything and without raising an error.
                if (BaseDruides.VerificationTableExist(Chaines.Lire(90920)) == true)
                {
                    FormatFichier critere = new FormatFichier();
                    critere.ChampsFormat.Add(new ChampFormat(Chaines.Lire(60756), 0, 0, DbType.Int32, id, null));
                    if (BaseDruides.ExecuterRequete(Chaines.Lire(90940), critere) == false) throw new Exception(Chaines.Lire(90940));
                }
            }
            catch (Exception ex)
            {
                throw new Exception(Chaines.Lire(71900) + ex.Message);
            }
        }

        public void SupprimerParAnneePeriode(string periode, string annee)
        {
            try
            {
                // Deletion is skipped silently when the table check fails; year and period are
                // bound as two string parameters.
                if (BaseDruides.VerificationTableExist(Chaines.Lire(90920)) == true)
                {
                    FormatFichier critere = new FormatFichier();
                    critere.ChampsFormat.Add(new ChampFormat(Chaines.Lire(74034), 0, 0, DbType.String, annee, null));
                    critere.ChampsFormat.Add(new ChampFormat(Chaines.Lire(74048), 0, 0, DbType.String, periode, null));
                    if (BaseDruides.ExecuterRequete(Chaines.Lire(91010), critere) == false) throw new Exception(Chaines.Lire(90940));
                }
            }
            catch (Exception ex)
            {
                throw new Exception(Chaines.Lire(74200) + ex.Message);
            }
        }

        public void DupliquerParAnnePeriode(string periodeDest, string anneeDest)
        {
            try
            {
                PPCO item = new PPCO();

                // The source rows are loaded into memory before the delete, so the copy still
                // works when the source period and year equal DruidesInfos.Periode and
                // DruidesInfos.Annee.
                List<PPCO> source = ChargerListeParPeriode(periodeDest, anneeDest);
                SupprimerParAnneePeriode(DruidesInfos.Periode, DruidesInfos.Annee);
                foreach(PPCO itemSource in source)
                {
                    // Resetting Id to -1 on each pass makes Enregistrer take the insert path;
                    // Periode and Annee come from DruidesInfos and every other field from the
                    // source row.
                    item.Id = -1;
                    item.Finess = itemSource.Finess;
                    item.TypeFichier = itemSource.TypeFichier;
                    item.Periode = DruidesInfos.Periode;
                    item.Annee = DruidesInfos.Annee;
                    item.FileActive = itemSource.FileActive;
                    item.NbConsultTotal = itemSource.NbConsultTotal;
                    item.NbConsultVoieIV = itemSource.NbConsultVoieIV;
                    item.NbConsultSousCutanee = itemSource.NbConsultSousCutanee;
                    item.NbConsultInf30 = itemSource.NbConsultInf30;
                    item.NbConsult30_60 = itemSource.NbConsult30_60;
                    item.NbConsult60_120 = itemSource.NbConsult60_120;
                    item.NbConsultSup120 = itemSource.NbConsultSup120;
                    item.NbAutreIntervTotal = itemSource.NbAutreIntervTotal;
                    item.NbAutreMedecin = itemSource.NbAutreMedecin;
                    item.NbAutrePharma = itemSource.NbAutrePharma;
                    item.NbAutreInfirmier = itemSource.NbAutreInfirmier;
                    item.NbAutreProf = itemSource.NbAutreProf;
                    item.NbAutreHorsProf = itemSource.NbAutreHorsProf;
                    item.NbAutreAssitSoc = itemSource.NbAutreAssitSoc;
                    item.NbPatientTotal = itemSource.NbPatientTotal;
                    item.NbPatient1erFois = itemSource.NbPatient1erFois;
                    item.NbPatient1erTrait = itemSource.NbPatient1erTrait;
                    item.NbPatientSup1an = itemSource.NbPatientSup1an;
                    item.NbPatientSup5ans = itemSource.NbPatientSup5ans;

                    Enregistrer(item);
                }
                
            }
            catch (Exception ex)
            {
                // Errors raised by the nested calls arrive here already prefixed, so the final
                // message carries both this prefix and theirs.
                throw new Exception(Chaines.Lire(91134) + ex.Message);
            }
        }


        private void CreationTable()
        {
            try
            {
                // Unlike the loaders, this checks the result of CreationNouvelleTable and throws
                // when it returns false.
                if (BaseDruides.CreationNouvelleTable(Chaines.Lire(89352)) == false)
                    throw new Exception(string.Format(MessageErreur.ERR_CREATION_TABLE, Chaines.Lire(90920)));
            }
            catch (Exception ex)
            {
                throw new Exception(Chaines.Lire(70490) + ex.Message);
            }
        }

        /// <summary>
        /// Rows are read by position: Id, Finess, TypeFichier, Annee, Periode, then the twenty
        /// counters in the order Exporter writes them; a row with fewer than 25 values throws from
        /// the indexer and is rethrown with this method's prefix.
        /// </summary>
        private PPCO TransformationEnObjetMetier(List<object> donnees)
        {
            PPCO objet = new PPCO();

            try
            {
                int index = 0;
                // Transformation de l'enregistrement en un objet métier
                objet.Id = Convert.ToInt64(donnees[index++]);
                objet.Finess = Convert.ToString(donnees[index++]);
                objet.TypeFichier = Convert.ToString(donnees[index++]);
                objet.Annee = Convert.ToString(donnees[index++]);
                objet.Periode = Convert.ToString(donnees[index++]);
                objet.FileActive = Convert.ToString(donnees[index++]);
                objet.NbConsultTotal = Convert.ToString(donnees[index++]);
                objet.NbConsultVoieIV = Convert.ToString(donnees[index++]);
                objet.NbConsultSousCutanee = Convert.ToString(donnees[index++]);
                objet.NbConsultInf30 = Convert.ToString(donnees[index++]);
                objet.NbConsult30_60 = Convert.ToString(donnees[index++]);
                objet.NbConsult60_120 = Convert.ToString(donnees[index++]);
                objet.NbConsultSup120 = Convert.ToString(donnees[index++]);
                objet.NbAutreIntervTotal = Convert.ToString(donnees[index++]);
                objet.NbAutreMedecin = Convert.ToString(donnees[index++]);
                objet.NbAutrePharma = Convert.ToString(donnees[index++]);
                objet.NbAutreInfirmier = Convert.ToString(donnees[index++]);
                objet.NbAutreProf = Convert.ToString(donnees[index++]);
                objet.NbAutreHorsProf = Convert.ToString(donnees[index++]);
                objet.NbAutreAssitSoc = Convert.ToString(donnees[index++]);
                objet.NbPatientTotal = Convert.ToString(donnees[index++]);
                objet.NbPatient1erFois = Convert.ToString(donnees[index++]);
                objet.NbPatient1erTrait = Convert.ToString(donnees[index++]);
                objet.NbPatientSup1an = Convert.ToString(donnees[index++]);
                objet.NbPatientSup5ans = Convert.ToString(donnees[index++]);

            }
            catch (Exception ex)
            {
                throw new Exception(Chaines.Lire(70524) + ex.Message);
            }

            return objet;
        }

        private List<PPCO> TransformationListObjetMetier(List<List<object>> list)
        {
            List<PPCO> liste = new List<PPCO>();
            try
            {
                foreach (List<object> donnees in list)
                    liste.Add(TransformationEnObjetMetier(donnees));
            }
            catch (Exception ex)
            {
                throw new Exception(Chaines.Lire(91198) + ex.Message);
            }
            return liste;
        }

        /// <summary>
        /// Expects rows of three values: year, then period, then a count converted with
        /// Convert.ToInt32.
        /// </summary>
        private PeriodeCount TransformationEnPeriodeCount(List<object> donnees)
        {
            PeriodeCount objet = new PeriodeCount();

            try
            {
                int index = 0;
                // Transformation de l'enregistrement en un objet métier
                objet.Annee = Convert.ToString(donnees[index++]);
                objet.Periode = Convert.ToString(donnees[index++]);
                objet.Count = Convert.ToInt32(donnees[index++]);
            }
            catch (Exception ex)
            {
                throw new Exception(Chaines.Lire(74330) + ex.Message);
            }

            return objet;
        }

        private List<PeriodeCount> TransformationListPeriodeCount(List<List<object>> list)
        {
            List<PeriodeCount> liste = new List<PeriodeCount>();
            try
            {
                foreach (List<object> donnees in list)
                    liste.Add(TransformationEnPeriodeCount(donnees));
            }
            catch (Exception ex)
            {
                throw new Exception(Chaines.Lire(74394) + ex.Message);
            }
            return liste;
        }

        /// <summary>
        /// Overwrites exportFile, writes one line per record of the given period and year, and
        /// returns how many records were written; a period with no records produces an empty file
        /// and returns 0.
        /// </summary>
        public int Exporter(string exportFile, string periode, string annee)
        {
            try
            {
                List<PPCO> liste = ChargerListeParPeriode(periode, annee);
                using (StreamWriter writer = new StreamWriter(exportFile, false, utf8WithoutBom))
                {
                    StringBuilder ligne = new StringBuilder();
                    foreach (PPCO item in liste)
                    {
                        ligne.Clear();
                        ligne.Append(item.Finess);
                        ligne.Append(item.TypeFichier);
                        ligne.Append(item.Annee);
                        // The period is left-padded with zeros to two characters, so "3" becomes
                        // "03" while "12" is unchanged; Finess, TypeFichier and Annee are written
                        // without padding.
                        ligne.Append(item.Periode.PadLeft(2, '0'));

                        // Valeurs numériques sur 10 caractères, alignées à droite
                        string[] valeurs =
                        {
                            item.FileActive,
                            item.NbConsultTotal,
                            item.NbConsultVoieIV,
                            item.NbConsultSousCutanee,
                            item.NbConsultInf30,
                            item.NbConsult30_60,
                            item.NbConsult60_120,
                            item.NbConsultSup120,
                            item.NbAutreIntervTotal,
                            item.NbAutreMedecin,
                            item.NbAutrePharma,
                            item.NbAutreInfirmier,
                            item.NbAutreProf,
                            item.NbAutreHorsProf,
                            item.NbAutreAssitSoc,
                            item.NbPatientTotal,
                            item.NbPatient1erFois,
                            item.NbPatient1erTrait,
                            item.NbPatientSup1an,
                            item.NbPatientSup5ans
                        };

                        int nombre = 0;
                        foreach (string valeur in valeurs)
                        {
                            // int.TryParse sets nombre to 0 on failure, so a null, empty or
                            // non-numeric value is written as nine spaces then 0, while "42"
                            // becomes eight spaces then 42; PadLeft only pads, so a value wider
                            // than ten characters, such as -2147483648, is written in full.
                            int.TryParse(valeur, out nombre);
                            ligne.Append(nombre.ToString().PadLeft(10, ' '));
                        }

                        // Twenty spaces close each line after the twenty ten-character values.
                        ligne.Append(string.Empty.PadLeft(20, ' '));
                        writer.WriteLine(ligne.ToString());
                    }
                }
                // The count of the loaded list equals the number of lines written to the file.
                return liste.Count();
            }
            catch (Exception ex)
            {
                throw new Exception(Chaines.Lire(74488) + ex.Message);
            }
        }
    }
}
