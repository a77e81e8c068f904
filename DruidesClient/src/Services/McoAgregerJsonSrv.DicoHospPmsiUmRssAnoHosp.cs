/*
 * Fills the in-memory lookup dictionaries used by the aggregation from four fixed-width text
 * inputs, chosen by DruidesInfos.categorieSelect: a mapping from admin numbers to PMSI numbers, UM
 * rows, RSS rows and AnoHosp rows. For most categories the source file is first rewritten by
 * Utils.any2ansi into a separate copy, and that copy is read. For SEJOURS_LAMDA the source file is
 * read directly. The RSS and AnoHosp readers store offset and length pairs rather than row text,
 * so each row can be located again in the file it was read from. When HospPmsi is set,
 * FillDictionnaryAnoHosp looks keys up in dicoHospPmsi and dicoJoinRssAdmin, so those two must be
 * filled before it. Malformed rows become Record entries in the shared error list, and the UM, RSS
 * and AnoHosp loops stop once that list holds DruidesInfos.NbErrAgregMax entries.
 */
using DruidesClient.Common;
using DruidesClient.Models;
using SharedAnoHosp.Utils;
using SharedRss.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace DruidesClient.Services
{
    /// <summary>
    /// Objet contenant les dictionnaires et autorisant leur sauvegarde puis relecture en json
    /// </summary>
    public partial class McoAgregerJsonSrv
    {
        #region FONCTIONS

        /// <summary>
        /// Méthode remplissant le dictionnaire HospPmsi avec lecture du fichier HospPmsi
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillDictionnaryHospPmsi()
        {
            string row = string.Empty;
            string sVariable = string.Empty;
            string outputFilePath = string.Empty;
            bool hospPmsi = false;

            try
            {
                // For any category other than SEJOURS and SEJOURS_LAMDA, sVariable stays empty and
                // hospPmsi stays false, so nothing is read.
                switch (DruidesInfos.categorieSelect)
                {
                    case Categories.SEJOURS:
                        {
                            sVariable = McoInfos.Sejours.FichierHospPmsi;
                            outputFilePath = McoInfos.Sejours.FichierHospPmsiAnsi;
                            // Any converted copy left at the output path is deleted before
                            // any2ansi writes a new one to that path.
                            if (File.Exists(outputFilePath))
                            {
                                File.Delete(outputFilePath);
                            }
                            Utils.any2ansi(sVariable, outputFilePath);
                            hospPmsi = McoInfos.Sejours.HospPmsi;
                            break;
                        }
                    case Categories.SEJOURS_LAMDA:
                        {
                            sVariable = McoInfos.SejoursLamda.FichierHospPmsi;
                            // SEJOURS_LAMDA has no conversion step: the source file itself is
                            // opened below.
                            outputFilePath = sVariable;
                            hospPmsi = McoInfos.SejoursLamda.HospPmsi;
                            break;
                        }
                }

                // Rows are loaded only when the category's HospPmsi flag is set and a source path
                // was chosen; otherwise dicoHospPmsi is left as it was.
                if (hospPmsi && sVariable != string.Empty)
                {
                    using (StreamReader reader = new StreamReader(outputFilePath, utf8WithoutBom))
                    {
                        string admin = string.Empty;
                        string pmsi = string.Empty;

                        while ((row = reader.ReadLine()) != null)
                        {
                            // Only rows of exactly 40 characters are used. Rows of any other
                            // length are skipped silently, with no error record, unlike in the
                            // other readers.
                            if (row.Length == 40)
                            {
                                // The second 20 characters give the key and the first 20 the
                                // value. Both are trimmed, upper-cased and padded back to 20, the
                                // same form the RSS and AnoHosp readers build, so lookups across
                                // dictionaries match. For example, "ab12" followed by 16 spaces
                                // becomes "AB12" followed by 16 spaces.
                                admin = row.Substring(20, 20).Trim().ToUpper().PadRight(20);
                                pmsi = row.Substring(0, 20).Trim().ToUpper().PadRight(20);

                                // One key may map to several PMSI numbers. Each later row appends
                                // to the list, and duplicate values are kept.
                                if (!dicoHospPmsi.ContainsKey(admin))
                                {
                                    var values = new List<string>();
                                    values.Add(pmsi);
                                    dicoHospPmsi.Add(admin, values);
                                }
                                else
                                {
                                    dicoHospPmsi[admin].Add(pmsi);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Méthode remplissant le dictionnaire IUM avec lecture du fichier Um
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillDictionnaryUm(ref List<Record> lstErrAgreg)
        {
            string row = string.Empty;
            string sVariable = string.Empty;
            string outputFilePath = string.Empty;
            string oFilePath = string.Empty;
            // taille is only the expected length printed in the length error message; it is 28 in
            // every category.
            int taille = 0;

            try
            {
                // RSFOQN converts its file like SEJOURS does. Categories not listed leave
                // sVariable empty, so nothing is read.
                switch (DruidesInfos.categorieSelect)
                {
                    case Categories.SEJOURS:
                        {
                            sVariable = McoInfos.Sejours.FichierUm;
                            outputFilePath = McoInfos.Sejours.FichierUmAnsi;
                            if (File.Exists(outputFilePath))
                            {
                                File.Delete(outputFilePath);
                            }
                            Utils.any2ansi(sVariable, outputFilePath);
                            // oFilePath is never opened here; it is only passed to CreateRecord as
                            // the source label of length errors.
                            oFilePath = ProtectedStrings.Get(98890);
                            taille = 28;
                            break;
                        }
                    case Categories.RSFOQN:
                        {
                            sVariable = McoInfos.RsfOqn.FichierUm;
                            outputFilePath = McoInfos.RsfOqn.FichierUmAnsi;
                            if (File.Exists(outputFilePath))
                            {
                                File.Delete(outputFilePath);
                            }
                            Utils.any2ansi(sVariable, outputFilePath);
                            oFilePath = ProtectedStrings.Get(98916);
                            taille = 28;
                            break;
                        }
                    case Categories.SEJOURS_LAMDA:
                        {
                            sVariable = McoInfos.SejoursLamda.FichierUm;
                            outputFilePath = sVariable;
                            oFilePath = ProtectedStrings.Get(98890);
                            taille = 28;
                            break;
                        }
                }

                // Unlike the HospPmsi reader, no flag is checked: the file is read whenever a path
                // was chosen.
                if (sVariable != string.Empty)
                {
                    using (StreamReader reader = new StreamReader(outputFilePath, utf8WithoutBom))
                    {
                        string patAeides = string.Empty;
                        // ium counts the units found in REF_AUTO_UM_GLOB across the whole file, so
                        // their numbering runs on from one matching row to the next.
                        int ium = 0;

                        // The loop also ends once the shared error list reaches NbErrAgregMax, so
                        // rows after that point are not loaded even when they are valid.
                        while ((row = reader.ReadLine()) != null && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                        {
                            if (row.Length > 0)
                            {
                                //On élimine les caractères spéciaux.
                                row = String.Join("", Regex.Split(row, @"(?:\r\n|\n|\r)")).TrimStart('\uFEFF');

                                // Rows of 28 or 32 characters are accepted. The 32-character form
                                // is cut back to 28, so its last four characters are dropped, and
                                // characters 13 to 15 are trimmed and re-padded to three.
                                if (row.Length == 28 || row.Length == 32)
                                {
                                    //On remet à la longueur standard les Um extensions
                                    row = row.Substring(0, 28);
                                    //On force le code racine avec 3 blancs
                                    row = row.Substring(0, 13) + row.Substring(13, 3).Trim().PadRight(3) + row.Substring(16);

                                    //On identifie les U.M sur lesquelles on appliquera le regroupement des Séances
                                    if (REF_AUTO_UM_GLOB.Contains<string>(row.Substring(13, 2)))
                                    {
                                        // The counter is incremented before use, so the first
                                        // matching unit gets "001" and the twelfth "012". Each
                                        // entry is the protected prefix, that counter, the 20
                                        // characters from offset 4, and "|0".
                                        ium++;
                                        //On en process la liste finale dans le dictionnaire global
                                        hsIumPorteeGlobale.Add(ProtectedStrings.Get(98942) + ium.ToString().PadLeft(3, '0') + row.Substring(4, 20) + "|0");
                                    }

                                    // The first four characters, trimmed and right-aligned to
                                    // width 4, form the key; for example, "12  " becomes "  12".
                                    patAeides = row.Substring(0, 4).Trim().PadLeft(4);
                                    // All rows sharing a key are kept in file order in one list,
                                    // each in its normalized 28-character form.
                                    if (!dicoIUM.ContainsKey(patAeides))
                                    {
                                        var values = new List<string>();
                                        values.Add(row);
                                        dicoIUM.Add(patAeides, values);
                                    }
                                    else
                                    {
                                        dicoIUM[patAeides].Add(row);
                                    }
                                }
                                else
                                {
                                    // Nonempty rows of any other length get an error record with
                                    // oFilePath, the actual length and taille. The row itself is
                                    // not stored.
                                    lstErrAgreg.Add(CreateRecord(row, oFilePath, ProtectedStrings.Get(97998), ProtectedStrings.Get(98008), string.Format(ProtectedStrings.Get(98960), row.Length, taille)));
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any failure, including the conversion or opening the file, is replaced by a new
                // Exception with a fixed protected message, so the caller never sees the first
                // exception's type or message.
                throw new Exception(ProtectedStrings.Get(99078));
            }
        }

        /// <summary>
        /// Méthode remplissant le dictionnaire Rss avec lecture du fichier Rss
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillDictionnaryRss(ref List<Record> lstErrAgreg)
        {
            string row = string.Empty;
            string cleDico = string.Empty, admin = string.Empty, rss = string.Empty;
            string sVariable = string.Empty;
            string outputFilePath = string.Empty;
            string fin = string.Empty;
            // These hold the reader position before and after each line, and the difference gives
            // the slice stored for an RSS row.
            long actualCurrentPosition = 0, oldCurrentPosition = 0;
            string idType = string.Empty;
            // DoubleRss holds RSS numbers already reported as conflicting, so each one yields at
            // most one error record per call.
            List<string> DoubleRss = new List<string>();

            try
            {
                // fin is passed as the file label in every error record this method adds.
                fin = ProtectedStrings.Get(99156);

                // Categories other than these three leave sVariable empty, and nothing is read.
                switch (DruidesInfos.categorieSelect)
                {
                    case Categories.SEJOURS:
                        {
                            sVariable = McoInfos.Sejours.FichierRss;
                            outputFilePath = McoInfos.Sejours.FichierRssAnsi;
                            if (File.Exists(outputFilePath))
                            {
                                File.Delete(outputFilePath);
                            }
                            Utils.any2ansi(sVariable, outputFilePath);
                            break;
                        }
                    case Categories.SEJOURS_LAMDA:
                        {
                            sVariable = McoInfos.SejoursLamda.FichierRss;
                            outputFilePath = sVariable;
                            break;
                        }
                    case Categories.RSFOQN:
                        {
                            sVariable = McoInfos.RsfOqn.FichierRss;
                            outputFilePath = McoInfos.RsfOqn.FichierRssAnsi;
                            if (File.Exists(outputFilePath))
                            {
                                File.Delete(outputFilePath);
                            }
                            Utils.any2ansi(sVariable, outputFilePath);
                            break;
                        }
                }

                if (sVariable != string.Empty)
                {
                    using (StreamReader reader = new StreamReader(outputFilePath, utf8WithoutBom))
                    {
                        // Both positions start at zero, so the slice of the first row starts at
                        // offset 0.
                        actualCurrentPosition = 0;
                        oldCurrentPosition = 0;
                        while ((row = reader.ReadLine()) != null && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                        {
                            // The value GetActualPosition gives after each line becomes the end of
                            // that row's slice, and oldCurrentPosition is its start.
                            actualCurrentPosition = GetActualPosition(reader);

                            if (row.Length > 0)
                            {
                                // Rows of at least 192 characters are examined. Shorter nonempty
                                // rows get a length error, and empty rows are skipped with no
                                // record.
                                if (row.Length >= 192)
                                {
                                    // The three characters at offset 9 are passed to PositionRss
                                    // to find where the FINESS, admin and RSS fields sit in this
                                    // row.
                                    string idfinesspmsi = row.Substring(9, 3);
                                    // Which codes are accepted depends on DruidesInfos.Annee and
                                    // the category. For the year matching
                                    // ProtectedStrings.Get(47886), SEJOURS_LAMDA accepts the codes
                                    // 99174 and 99184 and the other categories accept only 99174.
                                    // For the year matching 99194, all categories accept both
                                    // codes. For any other year, every row falls into the error
                                    // branch.
                                    if ((DruidesInfos.Annee == ProtectedStrings.Get(47886) && ((DruidesInfos.categorieSelect == Categories.SEJOURS_LAMDA && ((idfinesspmsi == ProtectedStrings.Get(99174)) || (idfinesspmsi == ProtectedStrings.Get(99184)))) || (DruidesInfos.categorieSelect != Categories.SEJOURS_LAMDA && idfinesspmsi == ProtectedStrings.Get(99174)))) || ((DruidesInfos.Annee == ProtectedStrings.Get(99194) && ((DruidesInfos.categorieSelect == Categories.SEJOURS_LAMDA && ((idfinesspmsi == ProtectedStrings.Get(99174)) || (idfinesspmsi == ProtectedStrings.Get(99184)))) || (DruidesInfos.categorieSelect != Categories.SEJOURS_LAMDA && (idfinesspmsi == ProtectedStrings.Get(99174) || idfinesspmsi == ProtectedStrings.Get(99184)))))))
                                    {
                                        idType = row.Substring(PositionRss.FinessPmsi(idfinesspmsi), 9);
                                        // SEJOURS_LAMDA skips the FINESS comparison. The other
                                        // categories require the row's FINESS to equal
                                        // DruidesInfos.FinessPmsi.
                                        if (idType == DruidesInfos.FinessPmsi || DruidesInfos.categorieSelect == Categories.SEJOURS_LAMDA)
                                        {
                                            admin = row.Substring(PositionRss.NumAdminSej(idfinesspmsi), 20).Trim().ToUpper().PadRight(20);
                                            rss = row.Substring(PositionRss.NumRss(idfinesspmsi), 20).Trim().ToUpper().PadRight(20);

                                            // RSFOQN keys dicoRss by RSS number. The other
                                            // categories key it by admin number, the same padded
                                            // form used for the keys of dicoHospPmsi and
                                            // dicoAnohosp.
                                            if (DruidesInfos.categorieSelect == Categories.RSFOQN)
                                            {
                                                cleDico = rss;
                                            }
                                            else
                                            {
                                                cleDico = admin;
                                            }

                                            //Possible avec les diffs sections 2 - v.1.0.1.0
                                            if (dicoJoinRssAdmin.ContainsKey(rss) && dicoJoinRssAdmin[rss] != admin)
                                            {
                                                // An RSS number already joined to a different admin
                                                // number is a conflict. The row is not stored, and
                                                // an error record is added only the first time that
                                                // RSS number is found in conflict.
                                                if (!DoubleRss.Contains(rss))
                                                {
                                                    lstErrAgreg.Add(CreateRecord(row, fin, ProtectedStrings.Get(98220), ProtectedStrings.Get(99206), ProtectedStrings.Get(99288) + rss + ProtectedStrings.Get(99308) + dicoJoinRssAdmin[rss] + ProtectedStrings.Get(51422)));
                                                    DoubleRss.Add(rss);
                                                }
                                            }
                                            else
                                            {
                                                if (dicoRss.ContainsKey(cleDico))
                                                {
                                                    // Each entry applies the protected format to the
                                                    // row's start offset and its length. For example, a
                                                    // row between offsets 0 and 195 gives start 0 and
                                                    // length 195. Every row sharing a key is listed.
                                                    dicoRss[cleDico].Add(string.Format(ProtectedStrings.Get(99420), oldCurrentPosition, actualCurrentPosition - oldCurrentPosition));
                                                }
                                                else
                                                {
                                                    var _values = new List<string>();
                                                    _values.Add(string.Format(ProtectedStrings.Get(99420), oldCurrentPosition, actualCurrentPosition - oldCurrentPosition));
                                                    dicoRss.Add(cleDico, _values);
                                                }

                                                // Because && binds tighter than ||, this reads
                                                // (RSFOQN and not AssoDialyse) or not RSFOQN. The
                                                // join dictionaries are therefore filled in every
                                                // category except RSFOQN with AssoDialyse set.
                                                if (DruidesInfos.categorieSelect == Categories.RSFOQN && !McoInfos.RsfOqn.AssoDialyse || DruidesInfos.categorieSelect != Categories.RSFOQN)
                                                {
                                                    // Remplissage du dictionnaire joinRSSAdmin
                                                    if (!dicoJoinRssAdmin.ContainsKey(rss))
                                                    {
                                                        // The first admin number seen for an RSS number is
                                                        // kept. A later row with a different admin number
                                                        // takes the conflict branch above instead of being
                                                        // stored.
                                                        dicoJoinRssAdmin.Add(rss, admin);
                                                    }
                                                    // Remplissage du dictionnaire joinAdminRSS
                                                    if (!dicoJoinAdminRss.ContainsKey(admin))
                                                    {
                                                        // The first RSS number seen for an admin number is
                                                        // kept, and later ones are ignored without an error
                                                        // record.
                                                        dicoJoinAdminRss.Add(admin, rss);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // On a FINESS mismatch, the record shows the value
                                            // found in the row and the expected
                                            // DruidesInfos.FinessPmsi, and the row is not stored.
                                            lstErrAgreg.Add(CreateRecord(row, fin, ProtectedStrings.Get(97838), ProtectedStrings.Get(97848), ProtectedStrings.Get(97894) + row.Substring(PositionRss.FinessPmsi(idfinesspmsi), 9) + ProtectedStrings.Get(97944) + DruidesInfos.FinessPmsi + ProtectedStrings.Get(66838)));
                                        }
                                    }
                                    else
                                    {
                                        string sTxt = string.Empty;

                                        // sTxt is built from the rejected code and a suffix chosen
                                        // by year and category. For a year matching neither value
                                        // it stays empty.
                                        if (DruidesInfos.Annee == ProtectedStrings.Get(47886))
                                        {
                                            sTxt = DruidesInfos.categorieSelect == Categories.SEJOURS_LAMDA ? ProtectedStrings.Get(99438) + idfinesspmsi + ProtectedStrings.Get(99522) : ProtectedStrings.Get(99438) + idfinesspmsi + ProtectedStrings.Get(99486);
                                        }

                                        if (DruidesInfos.Annee == ProtectedStrings.Get(99194))
                                        {
                                            sTxt = DruidesInfos.categorieSelect == Categories.SEJOURS_LAMDA ? ProtectedStrings.Get(99438) + idfinesspmsi + ProtectedStrings.Get(99522) : ProtectedStrings.Get(99438) + idfinesspmsi + ProtectedStrings.Get(99522);
                                        }

                                        lstErrAgreg.Add(CreateRecord(row, fin, ProtectedStrings.Get(98560), ProtectedStrings.Get(99570), sTxt));
                                    }
                                }
                                else
                                {
                                    // The message receives the actual row length and the minimum
                                    // of 192.
                                    lstErrAgreg.Add(CreateRecord(row, fin, ProtectedStrings.Get(97998), ProtectedStrings.Get(98008), string.Format(ProtectedStrings.Get(99614), row.Length, 192)));
                                }

                            }

                            // This update runs after every line, including empty and rejected
                            // ones, so the next stored slice always begins where the previous line
                            // ended.
                            oldCurrentPosition = actualCurrentPosition;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Méthode remplissant le dictionnaire AnoHosp avec lecture du fichier AnoHosp
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillDictionnaryAnoHosp(ref List<Record> lstErrAgreg)
        {
            string row = string.Empty;
            string clerss = string.Empty;
            long actualCurrentPosition = 0, oldCurrentPosition = 0;
            string idFor = string.Empty;
            string signature = string.Empty;
            // dtFinAnoHosp receives each row's parsed exit date, or MaxValue when that date cannot
            // be parsed.
            DateTime dtFinAnoHosp = DateTime.MinValue;
            string sVariable = string.Empty;
            string outputFilePath = string.Empty;
            bool hospPmsi = false;
            // fin is passed as the file label in every error record this method adds.
            string fin = ProtectedStrings.Get(99790);

            try
            {
                // Other categories read nothing, and hospPmsi stays false for them.
                switch (DruidesInfos.categorieSelect)
                {
                    case Categories.SEJOURS:
                        {
                            sVariable = McoInfos.Sejours.FichierAnoHosp;
                            outputFilePath = McoInfos.Sejours.FichierAnoHospAnsi;
                            if (File.Exists(outputFilePath))
                            {
                                File.Delete(outputFilePath);
                            }
                            Utils.any2ansi(sVariable, outputFilePath);
                            hospPmsi = McoInfos.Sejours.HospPmsi;
                            break;
                        }
                    case Categories.SEJOURS_LAMDA:
                        {
                            sVariable = McoInfos.SejoursLamda.FichierAnoHosp;
                            outputFilePath = sVariable;
                            hospPmsi = McoInfos.SejoursLamda.HospPmsi;
                            break;
                        }
                }

                // The file is read whenever a path was chosen; hospPmsi only decides how each row
                // is keyed.
                if (sVariable != string.Empty)
                {
                    using (StreamReader reader = new StreamReader(outputFilePath, utf8WithoutBom))
                    {
                        while ((row = reader.ReadLine()) != null && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                        {
                            // Slices are tracked the same way as in the RSS reader: previous
                            // position to current position.
                            actualCurrentPosition = GetActualPosition(reader);
                            // Rows too short to hold the 8-character exit date at the
                            // PositionAnoHosp offset get a length error.
                            if (row.Length > PositionAnoHosp.DateSortie(idFor) + 8)
                            {
                                // The three characters at offset 16 are passed to PositionAnoHosp
                                // to find this row's field positions.
                                idFor = row.Substring(16, 3);
                                // If the exit date does not parse with the protected format,
                                // MaxValue makes the date test below fail, so a row with one of
                                // the first two codes is then rejected.
                                if (!DateTime.TryParseExact(row.Substring(PositionAnoHosp.DateSortie(idFor), 8), ProtectedStrings.Get(97812), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dtFinAnoHosp))
                                {
                                    dtFinAnoHosp = DateTime.MaxValue;
                                }
                                // Two codes require exactly 1802 characters and an exit date
                                // before the fixed cutoff. The other two codes require exactly
                                // 1933 characters and have no date test. Every other case gets a
                                // length error.
                                if (((idFor == ProtectedStrings.Get(99808) || idFor == ProtectedStrings.Get(99818)) && (row.Length == 1802 && dtFinAnoHosp.Date < new DateTime(2023, 3, 1).Date)) || ((idFor == ProtectedStrings.Get(99828) || idFor == ProtectedStrings.Get(99838)) && row.Length == 1933))
                                {
                                    // The 8 characters at the SignVersion position must equal one
                                    // of three protected values; otherwise the row is rejected.
                                    signature = row.Substring(PositionAnoHosp.SignVersion(idFor), 8);
                                    if (signature == ProtectedStrings.Get(99848) || signature == ProtectedStrings.Get(99868) || signature == ProtectedStrings.Get(99888))
                                    {
                                        clerss = row.Substring(PositionAnoHosp.NumAdminSej(idFor), 20).Trim().ToUpper().PadRight(20);
                                        // Without HospPmsi, the admin number from the row is the
                                        // key itself, and only the first row for each key is kept.
                                        if (!hospPmsi)
                                        {
                                            if (!dicoAnohosp.ContainsKey(clerss))
                                            {
                                                dicoAnohosp.Add(clerss, string.Format(ProtectedStrings.Get(99420), oldCurrentPosition, actualCurrentPosition - oldCurrentPosition));
                                            }
                                        }
                                        else
                                        {
                                            // With HospPmsi, the row's admin number is looked up
                                            // in dicoHospPmsi. Each PMSI number found is
                                            // translated through dicoJoinRssAdmin, and the
                                            // resulting admin number receives this row's slice.
                                            // For example, if one key maps to two PMSI numbers
                                            // joined to admins A and B, both A and B get the same
                                            // slice. PMSI numbers missing from the join are
                                            // skipped.
                                            if (dicoHospPmsi.ContainsKey(clerss))
                                            {
                                                foreach (string sClePmsi in dicoHospPmsi[clerss])
                                                {
                                                    if (dicoJoinRssAdmin.ContainsKey(sClePmsi))
                                                    {
                                                        string cleRss = dicoJoinRssAdmin[sClePmsi];

                                                        if (!dicoAnohosp.ContainsKey(cleRss))
                                                        {
                                                            dicoAnohosp.Add(cleRss, string.Format(ProtectedStrings.Get(99420), oldCurrentPosition, actualCurrentPosition - oldCurrentPosition));
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                oldCurrentPosition = actualCurrentPosition;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A signature matching none of the three values gives an
                                        // error record, and the row is not stored.
                                        lstErrAgreg.Add(CreateRecord(row, fin, ProtectedStrings.Get(99908), ProtectedStrings.Get(99918), ProtectedStrings.Get(99918)));
                                    }
                                }
                                else
                                {
                                    // A length or code mismatch gives a record with the actual
                                    // length and the accepted lengths.
                                    lstErrAgreg.Add(CreateRecord(row, fin, ProtectedStrings.Get(97998), ProtectedStrings.Get(98008), string.Format(ProtectedStrings.Get(100100), row.Length, 1802, 1933, 1933)));
                                }
                            }
                            else
                            {
                                lstErrAgreg.Add(CreateRecord(row, fin, ProtectedStrings.Get(97998), ProtectedStrings.Get(98008), string.Format(ProtectedStrings.Get(100100), row.Length, 1802, 1933, 1933)));
                            }

                            // This update runs after every line, so each slice starts right after
                            // the line before it.
                            oldCurrentPosition = actualCurrentPosition;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure is replaced by a new Exception with a fixed protected message, so
                // the first exception's details do not reach the caller.
                throw new Exception(ProtectedStrings.Get(100350));
            }
        }
    }
    #endregion
}
