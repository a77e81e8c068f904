/*
 * Indexes four fixed-width source files (RSF, MED, MED ATU and DMI) by reading them line by line,
 * checking each line's length and key fields, and recording where every accepted line sits in the
 * file. Each entry stores the line's start offset and its length, taken from GetActualPosition
 * after each ReadLine together with posPrec, which holds the end of the previous line. Entries go
 * into shared dictionaries keyed by RSS number, invoice number or admin number. Rejected lines
 * become records in the caller's lstErrAgreg, and every loop stops once that list reaches
 * DruidesInfos.NbErrAgregMax. Except in the SEJOURS_LAMDA cases, each source is first converted by
 * Utils.any2ansi into a separate file, which is what gets read. For RSF, dicoRss must already be
 * filled, because membership in dicoRss decides whether a line goes to dicoRsf or to
 * dicoRsfSansRss.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using Serilog;
using DruidesClient.Common;
using DruidesClient.Models;
using System.Runtime.CompilerServices;
using System.Linq;
using Newtonsoft.Json;

/// <summary>
/// Crée les fichiers agrégés Rss et Rsf à partir des fichiers source
/// </summary>
namespace DruidesClient.Services
{
    public partial class McoAgregerJsonSrv
    {
        /// <summary>
        /// Reads the converted RSF file and indexes each valid line for this establishment. A line
        /// is indexed under its RSS number in dicoRsf when that number is already a key of dicoRss;
        /// otherwise it goes under its invoice number in dicoRsfSansRss. Bad dates, unexpected
        /// lengths, a wrong FINESS or a missing type A header are added to lstErrAgreg. The
        /// dictionaries are fields and are only added to here, so calling the method twice appends
        /// duplicate entries.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillDictionnaryRsf(ref List<Record> lstErrAgreg)
        {
            string ligne = string.Empty;
            string numRss = string.Empty;
            string numFacture = string.Empty;
            string dateSortie = string.Empty;
            DateTime dateSortieParse;
            // Carries over from one line to the next: it is set only when a type A line is read,
            // so the lines that follow reuse that header's exit date. Lines before the first type
            // A line, and lines after an A line whose date fails to parse, are skipped until the
            // next valid A line.
            bool dateSortieValide = false;
            string longueursAttendues = string.Empty;
            string finessPmsi = string.Empty;
            long position = 0;
            long posPrec = 0;
            int cleRsfNumRss = 0;
            int cleRsfNumRssLong = 0;
            int cleRsfNumFacture = 0;
            int cleRsfNumFactureLong = 0;
            List<int> lstLongueursRsf = new List<int>();

            // Removes any earlier converted copy before the conversion writes a new one, so old
            // content cannot be read.
            if (File.Exists(McoInfos.RsfOqn.FichierRsfAnsi))
            {
                File.Delete(McoInfos.RsfOqn.FichierRsfAnsi);
            }

            Utils.any2ansi(McoInfos.RsfOqn.FichierRsf, McoInfos.RsfOqn.FichierRsfAnsi);
            try
            {
                using (StreamReader sr = new StreamReader(McoInfos.RsfOqn.FichierRsfAnsi, utf8WithoutBom))
                {
                    position = 0;
                    posPrec = 0;
                    // Stops at end of file or as soon as the shared error list holds NbErrAgregMax
                    // records. That list can already contain errors from earlier steps, in which
                    // case the loop may not run at all.
                    while ((ligne = sr.ReadLine()) != null && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                    {
                        // Offset just after this line. The line itself starts at posPrec, so the
                        // entry length is position - posPrec. For example, if the first line ends
                        // at 150, its entry has start 0 and length 150, and the next line starts
                        // at 150.
                        position = GetActualPosition(sr);
                        // Empty lines are neither indexed nor reported, but posPrec still moves
                        // past them at the bottom of the loop, so later offsets stay correct.
                        if (ligne.Length > 0)
                        {
                            // The position of the record type depends on the line length, which
                            // lets lines of different layouts be read with the same code.
                            if (ligne.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.TypeEnreg(ligne.Length), 1) == Constants.RSF_TYPE_A)
                            {
                                dateSortie = ligne.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.DateSortie(ligne.Length), 8);
                                // The assignment inside the condition records whether the date
                                // parsed. That flag then decides whether this line and the lines
                                // after it are processed.
                                if (dateSortieValide = DateTime.TryParseExact(dateSortie, Constants.FORMAT_DATE_RSF, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateSortieParse))
                                {
                                    // Reorders the eight characters: the last four come first,
                                    // then the middle two, then the first two. GetRsfRefLength
                                    // receives this reordered value, not the raw field.
                                    dateSortie = dateSortie.Substring(4, 4) + dateSortie.Substring(2, 2) + dateSortie.Substring(0, 2);
                                }
                                else
                                {
                                    // Reports the raw eight-character field. Because
                                    // dateSortieValide is now false, every following line is also
                                    // skipped until another type A line parses.
                                    lstErrAgreg.Add(CreateRecord(ligne, Constants.FICHIERS_RSF, Constants.CODE_ANO_DATE_SORTIE, Constants.TYPE_ANO_DATE_SORTIE, Constants.RSF_DATE_SORTIE_INVALIDE + dateSortie + Constants.RSF_DATE_SORTIE_INVALIDE_FIN));
                                }
                            }

                            if (dateSortieValide)
                            {
                                // Returns the lengths allowed for this line given the reordered
                                // date. An empty list means there is no reference for this line,
                                // and it is handled by the type A check further down.
                                lstLongueursRsf = GetRsfRefLength(ligne, dateSortie);
                                if (lstLongueursRsf.Count > 0)
                                {
                                    // The line must match one of the allowed lengths exactly;
                                    // otherwise an anomaly listing every allowed length is raised.
                                    if (lstLongueursRsf.Contains(ligne.Length))
                                    {
                                        // The FINESS offset is looked up from the first character
                                        // (the record type) and the line length. The 9-character
                                        // value must equal the configured FINESS, or the line is
                                        // reported instead of indexed.
                                        finessPmsi = ligne.Substring(RecherchePositionFinessPmsiParTypeRsfOqn(ligne.Substring(0, 1), ligne.Length), 9);
                                        if (finessPmsi == DruidesInfos.FinessPmsi)
                                        {
                                            // The RSS number is 20 characters and the invoice
                                            // number 9. The lookups return -1 when a record type
                                            // has no such field.
                                            cleRsfNumRss = RecherchePositionNumRssParTypeRsfOqn(ligne.Substring(0, 1), ligne.Length);
                                            cleRsfNumRssLong = 20;
                                            cleRsfNumFacture = RecherchePositionNumFactureParTypeRsfOqn(ligne.Substring(0, 1), ligne.Length);
                                            cleRsfNumFactureLong = 9;
                                            // Guards both Substring calls against out-of-range
                                            // offsets. A line that fails this check is dropped
                                            // without being indexed and without an anomaly.
                                            if (cleRsfNumRss != -1 && ligne.Length >= cleRsfNumRss + cleRsfNumRssLong && cleRsfNumFacture != -1 && ligne.Length >= cleRsfNumFacture + cleRsfNumFactureLong)
                                            {
                                                // Normalises the key by trimming, uppercasing and
                                                // right-padding back to 20 characters. As a result,
                                                // values that differ only in case or surrounding
                                                // spaces give the same key.
                                                numRss = ligne.Substring(cleRsfNumRss, cleRsfNumRssLong).Trim().ToUpper().PadRight(cleRsfNumRssLong);
                                                numFacture = ligne.Substring(cleRsfNumFacture, cleRsfNumFactureLong).Trim().ToUpper().PadRight(cleRsfNumFactureLong);
                                                // Routing depends on dicoRss. If dicoRss is empty,
                                                // every RSF line ends up in dicoRsfSansRss under its
                                                // invoice number.
                                                if (dicoRss.ContainsKey(numRss))
                                                {
                                                    if (dicoRsf.ContainsKey(numRss))
                                                    {
                                                        // An RSS number already present gets one more
                                                        // position entry, so an RSS with several RSF lines
                                                        // keeps all of them in file order.
                                                        dicoRsf[numRss].Add(string.Format(Constants.FORMAT_POSITION_RSF, posPrec, position - posPrec));
                                                    }
                                                    else
                                                    {
                                                        List<string> listRecRsf = new List<string>();
                                                        listRecRsf.Add(string.Format(Constants.FORMAT_POSITION_RSF, posPrec, position - posPrec));
                                                        dicoRsf.Add(numRss, listRecRsf);
                                                    }
                                                }
                                                else if (dicoRsfSansRss.ContainsKey(numFacture))
                                                {
                                                    dicoRsfSansRss[numFacture].Add(string.Format(Constants.FORMAT_POSITION_RSF, posPrec, position - posPrec));
                                                }
                                                else
                                                {
                                                    List<string> listRecRsfSansRss = new List<string>();
                                                    listRecRsfSansRss.Add(string.Format(Constants.FORMAT_POSITION_RSF, posPrec, position - posPrec));
                                                    dicoRsfSansRss.Add(numFacture, listRecRsfSansRss);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Reports both the FINESS found and the expected one;
                                            // the line is not indexed.
                                            lstErrAgreg.Add(CreateRecord(ligne, Constants.FICHIERS_RSF, Constants.CODE_ANO_FINESS, Constants.TYPE_ANO_FINESS, Constants.RSF_FINESS_INCORRECT + finessPmsi + Constants.RSF_FINESS_ATTENDU + DruidesInfos.FinessPmsi + Constants.PHRASE_PEROD));
                                        }
                                    }
                                    else
                                    {
                                        // Builds the list of allowed lengths shown in the anomaly.
                                        // The first value gets an empty prefix and each later one
                                        // is preceded by SEP_LONGUEUR_RSF, so two lengths produce
                                        // "first, separator, second".
                                        longueursAttendues = string.Empty;
                                        for (int i = 0; i < lstLongueursRsf.Count(); i++)
                                        {
                                            longueursAttendues += string.Format(Constants.FORMAT_LONGUEUR_RSF, i > 0 ? Constants.SEP_LONGUEUR_RSF : "", lstLongueursRsf[i]);
                                        }
                                        lstErrAgreg.Add(CreateRecord(ligne, Constants.FICHIERS_RSF, Constants.CODE_ANO_LONGUEUR, Constants.TYPE_ANO_LONGUEUR, string.Format(Constants.RSF_WRONG_LENGTH, ligne.Length, longueursAttendues)));
                                    }
                                }
                                else if (ligne.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.TypeEnreg(ligne.Length), 1) != Constants.RSF_TYPE_A)
                                {
                                    lstErrAgreg.Add(CreateRecord(ligne, Constants.FICHIERS_RSF, Constants.CODE_ANO_TYPE_A, Constants.TYPE_ANO_TYPE_A, Constants.TYPE_ANO_TYPE_A));
                                }
                            }
                        }
                        // Runs for every line read, including empty, skipped and rejected ones, so
                        // the next entry's start offset is always the end of this line.
                        posPrec = position;
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows to the caller. Whatever was already added to the dictionaries and to
                // lstErrAgreg before the failure is kept.
                throw ex;
            }
            finally
            {
                // Forces a full collection and waits for finalizers after the read, whether it
                // succeeded or failed.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Indexes the MED complementary file by admin number into dicoFichCompMed. Each entry
        /// joins the date field, the start offset and the length with SEP_MED_AGREG. The source
        /// file, the field offsets and the accepted type codes depend on
        /// DruidesInfos.categorieSelect and, for stay categories, on optionMed. Lines of the wrong
        /// length or with a type code not in the accepted list are reported in lstErrAgreg.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillDictionnaryFichcompMed(ref List<Record> lstErrAgreg)
        {
            string ligne = string.Empty;
            long position = 0;
            long posPrec = 0;
            string numAdmin = string.Empty;
            string dateSortieMed = string.Empty;
            string fichierSourceMed = string.Empty;
            string fichierSourceAnsi = string.Empty;
            int cleFichierMedNumAdmin = 0;
            int cleFichierMedDateAdmin = 0;
            int cleFichierMedNumAdminLong = 0;
            int cleFichierMedTypePresta = 0;
            // These defaults apply only if no category case matches. In that case fichierSourceMed
            // stays empty and no file is read.
            int cleFichierMedTypePrestaLong = 1;
            int cleFichierMedActeMed = 11;
            int longueurLigneMed = 1;
            string typePrestaAna = string.Empty;
            List<string> lstTypePrestaMed = new List<string>();
            string fichierAno = string.Empty;

            try
            {
                // Only SEJOURS, RSFOQN and SEJOURS_LAMDA are handled. Any other category leaves
                // every setting at its default and the method returns without reading.
                switch (DruidesInfos.categorieSelect)
                {
                    case Categories.SEJOURS:
                        fichierSourceMed = McoInfos.Sejours.Fichcomp.FichierMed;
                        fichierSourceAnsi = McoInfos.Sejours.Fichcomp.FichierMedAnsi;
                        // Deletes a leftover converted copy before Utils.any2ansi rewrites it from
                        // the source.
                        if (File.Exists(fichierSourceAnsi))
                        {
                            File.Delete(fichierSourceAnsi);
                        }

                        Utils.any2ansi(fichierSourceMed, fichierSourceAnsi);
                        cleFichierMedNumAdmin = SharedMedMcoDgf.Utils.PositionMedMcoDgf.NumAdmin();
                        cleFichierMedNumAdminLong = 20;
                        cleFichierMedDateAdmin = SharedMedMcoDgf.Utils.PositionMedMcoDgf.DateAdmin();
                        SharedMedMcoDgf.Utils.PositionMedMcoDgf.FinessPmsi();
                        cleFichierMedTypePresta = SharedMedMcoDgf.Utils.PositionMedMcoDgf.TypePresta();
                        cleFichierMedTypePrestaLong = 2;
                        // Marks the end of the two-character type field. A line must be longer
                        // than this before the field can be extracted; for example, if the type
                        // field starts at 10, a line needs more than 12 characters.
                        cleFichierMedActeMed = SharedMedMcoDgf.Utils.PositionMedMcoDgf.TypePresta() + 2;
                        longueurLigneMed = 105;
                        fichierAno = Constants.FICHIERS_MED;
                        // The option chooses which codes lstTypePrestaMed holds; FICHIERUNIQUE
                        // adds a second code. An option value not listed leaves the list empty,
                        // and every correctly sized line is then reported.
                        switch (McoInfos.Sejours.optionMed)
                        {
                            case OptionMed.NOAPAC:
                                lstTypePrestaMed.Add("0");
                                break;
                            case OptionMed.FICHIERUNIQUE:
                                lstTypePrestaMed.Add("0");
                                lstTypePrestaMed.Add("1");
                                break;
                            case OptionMed.DOUBLEFICHIERS:
                                lstTypePrestaMed.Add("0");
                                break;
                        }
                        break;

                    case Categories.RSFOQN:
                        fichierSourceMed = McoInfos.RsfOqn.Fichcomp.FichierMed;
                        fichierSourceAnsi = McoInfos.RsfOqn.Fichcomp.FichierMedAnsi;
                        if (File.Exists(fichierSourceAnsi))
                        {
                            File.Delete(fichierSourceAnsi);
                        }

                        Utils.any2ansi(fichierSourceMed, fichierSourceAnsi);
                        cleFichierMedNumAdmin = SharedMedMcoOqn.Utils.PositionMedMcoOqn.NumAdmin();
                        cleFichierMedNumAdminLong = 20;
                        cleFichierMedDateAdmin = SharedMedMcoOqn.Utils.PositionMedMcoOqn.DateAdmin();
                        SharedMedMcoOqn.Utils.PositionMedMcoOqn.FinessPmsi();
                        cleFichierMedTypePresta = SharedMedMcoOqn.Utils.PositionMedMcoOqn.TypePresta();
                        cleFichierMedTypePrestaLong = 2;
                        cleFichierMedActeMed = SharedMedMcoOqn.Utils.PositionMedMcoOqn.TypePresta() + 2;
                        // For RSFOQN a single code is accepted and optionMed is not consulted.
                        lstTypePrestaMed.Add("0");
                        longueurLigneMed = 105;
                        fichierAno = Constants.FICHIERS_MED_OQN;
                        break;

                    case Categories.SEJOURS_LAMDA:
                        fichierSourceMed = McoInfos.SejoursLamda.Fichcomp.FichierMed;
                        // The LAMDA source is read directly with no ANSI conversion.
                        // cleFichierMedActeMed is not set in this case and keeps its initial value
                        // of 11.
                        fichierSourceAnsi = fichierSourceMed;
                        cleFichierMedNumAdmin = SharedMedMcoDgf.Utils.PositionMedMcoDgf.NumAdmin();
                        cleFichierMedNumAdminLong = 20;
                        cleFichierMedDateAdmin = SharedMedMcoDgf.Utils.PositionMedMcoDgf.DateAdmin();
                        SharedMedMcoDgf.Utils.PositionMedMcoDgf.FinessPmsi();
                        cleFichierMedTypePresta = SharedMedMcoDgf.Utils.PositionMedMcoDgf.TypePresta();
                        cleFichierMedTypePrestaLong = 2;
                        longueurLigneMed = 105;
                        fichierAno = Constants.FICHIERS_MED;
                        switch (McoInfos.SejoursLamda.optionMed)
                        {
                            case OptionMed.NOAPAC:
                                lstTypePrestaMed.Add("0");
                                break;
                            case OptionMed.FICHIERUNIQUE:
                                lstTypePrestaMed.Add("0");
                                lstTypePrestaMed.Add("1");
                                break;
                            case OptionMed.DOUBLEFICHIERS:
                                lstTypePrestaMed.Add("0");
                                break;
                        }
                        break;
                }
                // Skips reading entirely when the category switch assigned no source file.
                if (fichierSourceMed != string.Empty)
                {
                    using (StreamReader sr = new StreamReader(fichierSourceAnsi, utf8WithoutBom))
                    {
                        while ((ligne = sr.ReadLine()) != null && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                        {
                            position = GetActualPosition(sr);

                            if (ligne.Length > 0)
                            {
                                // Lines too short to contain the type field are reported as wrong
                                // length, quoting the expected length of 105.
                                if (ligne.Length > cleFichierMedActeMed)
                                {
                                    // Takes two characters at the type offset. This value is
                                    // compared with the codes in lstTypePrestaMed and is quoted in
                                    // anomaly messages.
                                    typePrestaAna = ligne.Substring(cleFichierMedTypePresta, cleFichierMedTypePrestaLong);
                                    // For LAMDA, the file name used in anomalies is recomputed for
                                    // each line: it names the ATU file only when the field equals
                                    // "1" under FICHIERUNIQUE, and otherwise names the MED file.
                                    if (DruidesInfos.categorieSelect == Categories.SEJOURS_LAMDA || DruidesInfos.categorieSelect == default(Categories))
                                    {
                                        if (typePrestaAna == "1" && McoInfos.SejoursLamda.optionMed == OptionMed.FICHIERUNIQUE)
                                            fichierAno = Constants.FICHERS_COMP_MEDATU_FILENAME;
                                        else
                                            fichierAno = Constants.FICHIERS_MED;
                                    }

                                    // Only lines of exactly longueurLigneMed characters are
                                    // indexed; every other length produces a wrong-length anomaly.
                                    if (ligne.Length == longueurLigneMed)
                                    {
                                        if (lstTypePrestaMed.Contains(typePrestaAna))
                                        {
                                            // Same normalisation as the RSF keys: trimmed,
                                            // uppercased and padded back to 20 characters, so case
                                            // and padding differences map to one key.
                                            numAdmin = ligne.Substring(cleFichierMedNumAdmin, cleFichierMedNumAdminLong).Trim().ToUpper().PadRight(cleFichierMedNumAdminLong);
                                            dateSortieMed = ligne.Substring(cleFichierMedDateAdmin, 8);
                                            if (!dicoFichCompMed.ContainsKey(numAdmin))
                                            {
                                                List<string> listRecMed = new List<string>();
                                                // The first occurrence of an admin number creates
                                                // its list. Later lines with the same number append
                                                // further entries in file order.
                                                listRecMed.Add($"{dateSortieMed}{Constants.SEP_MED_AGREG}{posPrec}{Constants.SEP_MED_AGREG}{position - posPrec}");
                                                dicoFichCompMed.Add(numAdmin, listRecMed);
                                            }
                                            else
                                            {
                                                dicoFichCompMed[numAdmin].Add($"{dateSortieMed}{Constants.SEP_MED_AGREG}{posPrec}{Constants.SEP_MED_AGREG}{position - posPrec}");
                                            }
                                        }
                                        else
                                        {
                                            // Builds the message from the rejected code followed
                                            // by every accepted code, each in quotes and followed
                                            // by SEP_RSF.
                                            string message = Constants.MED_UNITE_INC + typePrestaAna + Constants.MED_UNITE_INC_IN;
                                            foreach (string p in lstTypePrestaMed)
                                            {
                                                message += $"{"'" + p + "'" + Constants.SEP_RSF}";
                                            }
                                            // Cuts the last two characters off the accumulated
                                            // text, then closes the sentence and adds an "s" when
                                            // more than one code is accepted.
                                            message = $"{message.Substring(0, message.Length - 2)}{Constants.MED_UNITE_INC_FIN}{(lstTypePrestaMed.Count > 1 ? "s" : string.Empty)}{Constants.PHRASE_PEROD}";

                                            lstErrAgreg.Add(CreateRecord(ligne, fichierAno, Constants.FICHERS_COMP_MED_PRESTA_CODE, Constants.TYPE_ANO_PRESTA, message));
                                        }
                                    }
                                    else
                                    {
                                        lstErrAgreg.Add(CreateRecord(ligne, fichierAno, Constants.CODE_ANO_LONGUEUR, Constants.TYPE_ANO_LONGUEUR, string.Format(Constants.FICHERS_COMP_MED_WRONG_LENGTH, ligne.Length, longueurLigneMed)));
                                    }
                                }
                                else
                                {
                                    lstErrAgreg.Add(CreateRecord(ligne, fichierAno, Constants.CODE_ANO_LONGUEUR, Constants.TYPE_ANO_LONGUEUR, string.Format(Constants.FICHERS_COMP_MED_WRONG_LENGTH, ligne.Length, longueurLigneMed)));
                                }
                            }
                            // Advances posPrec for every line read, whether it was indexed,
                            // skipped or reported.
                            posPrec = position;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows. Entries already added to dicoFichCompMed and errors already added to
                // lstErrAgreg are kept.
                throw ex;
            }
        }


        /// <summary>
        /// Indexes the MED ATU complementary file into dicoFichCompMedAtu, using the same key
        /// normalisation and entry layout as the MED file. Only SEJOURS and SEJOURS_LAMDA select a
        /// source; any other category reads nothing. Of the lines with the exact expected length,
        /// only those whose type field equals "1" are indexed, and all other lines are reported
        /// under the ATU file name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillDictionnaryFichcompMedAtu(ref List<Record> lstErrAgreg)
        {
            string ligne = string.Empty;
            long position = 0;
            long posPrec = 0;
            string numAdmin = string.Empty;
            string dateSortieMed = string.Empty;
            string fichierSourceMedApac = string.Empty;
            string fichierSourceAnsi = string.Empty;
            int cleFichierMedNumAdmin = 0;
            int cleFichierMedDateAdmin = 0;
            int cleFichierMedNumAdminLong = 0;
            int cleFichierMedTypePresta = 0;
            int cleFichierMedTypePrestaLong = 1;
            // Used as a default minimum length only when no category matches, and in that case
            // nothing is read.
            int cleFichierMedActeMed = 11;
            int longueurLigneMed = 1;
            string typePrestaAna = string.Empty;
            string fichierAno = string.Empty;
            try
            {
                switch (DruidesInfos.categorieSelect)
                {
                    case Categories.SEJOURS:
                        fichierSourceMedApac = McoInfos.Sejours.Fichcomp.FichierMedapac;
                        fichierSourceAnsi = McoInfos.Sejours.Fichcomp.FichierMedapacAnsi;
                        // Clears the previous converted copy so the new conversion starts from an
                        // empty file.
                        if (File.Exists(fichierSourceAnsi))
                        {
                            File.Delete(fichierSourceAnsi);
                        }

                        Utils.any2ansi(fichierSourceMedApac, fichierSourceAnsi);
                        cleFichierMedNumAdmin = SharedAtuMcoDgf.Utils.PositionAtuMcoDgf.NumAdmin();
                        cleFichierMedNumAdminLong = 20;
                        cleFichierMedDateAdmin = SharedAtuMcoDgf.Utils.PositionAtuMcoDgf.DateAdmin();
                        SharedAtuMcoDgf.Utils.PositionAtuMcoDgf.FinessPmsi();
                        cleFichierMedTypePresta = SharedAtuMcoDgf.Utils.PositionAtuMcoDgf.TypePresta();
                        cleFichierMedTypePrestaLong = 2;
                        cleFichierMedActeMed = SharedAtuMcoDgf.Utils.PositionAtuMcoDgf.TypePresta() + 2;
                        longueurLigneMed = 105;
                        fichierAno = Constants.FICHERS_COMP_MEDATU_FILENAME;
                        break;

                    case Categories.SEJOURS_LAMDA:
                        fichierSourceMedApac = McoInfos.SejoursLamda.Fichcomp.FichierMedapac;
                        // The LAMDA source is read directly without conversion. Unlike the MED
                        // case, the type field limit is set here from TypePresta() + 2.
                        fichierSourceAnsi = fichierSourceMedApac;
                        cleFichierMedNumAdmin = SharedAtuMcoDgf.Utils.PositionAtuMcoDgf.NumAdmin();
                        cleFichierMedNumAdminLong = 20;
                        cleFichierMedDateAdmin = SharedAtuMcoDgf.Utils.PositionAtuMcoDgf.DateAdmin();
                        SharedAtuMcoDgf.Utils.PositionAtuMcoDgf.FinessPmsi();
                        cleFichierMedTypePresta = SharedAtuMcoDgf.Utils.PositionAtuMcoDgf.TypePresta();
                        cleFichierMedTypePrestaLong = 2;
                        cleFichierMedActeMed = SharedAtuMcoDgf.Utils.PositionAtuMcoDgf.TypePresta() + 2;
                        longueurLigneMed = 105;
                        fichierAno = Constants.FICHERS_COMP_MEDATU_FILENAME;
                        break;
                }
                // Reading is skipped when no category case assigned a source file.
                if (fichierSourceMedApac != string.Empty)
                {
                    using (StreamReader sr = new StreamReader(fichierSourceAnsi, utf8WithoutBom))
                    {
                        // Shares the error cap with the other readers, so earlier anomalies reduce
                        // how many lines this loop can examine.
                        while ((ligne = sr.ReadLine()) != null && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                        {
                            position = GetActualPosition(sr);
                            if (ligne.Length > 0)
                            {
                                // Lines shorter than the type field limit are reported with the
                                // expected length of 105.
                                if (ligne.Length > cleFichierMedActeMed)
                                {
                                    typePrestaAna = ligne.Substring(cleFichierMedTypePresta, cleFichierMedTypePrestaLong);
                                    if (ligne.Length == longueurLigneMed)
                                    {
                                        // The accepted code is fixed at "1" for both categories
                                        // and does not depend on optionMed.
                                        if (typePrestaAna == "1")
                                        {
                                            numAdmin = ligne.Substring(cleFichierMedNumAdmin, cleFichierMedNumAdminLong).Trim().ToUpper().PadRight(cleFichierMedNumAdminLong);
                                            dateSortieMed = ligne.Substring(cleFichierMedDateAdmin, 8);
                                            // The first occurrence of an admin number creates its
                                            // list; later lines with that number append entries in
                                            // file order.
                                            if (!dicoFichCompMedAtu.ContainsKey(numAdmin))
                                            {
                                                List<string> listRecMed = new List<string>();
                                                listRecMed.Add($"{dateSortieMed}{Constants.SEP_MED_AGREG}{posPrec}{Constants.SEP_MED_AGREG}{position - posPrec}");
                                                dicoFichCompMedAtu.Add(numAdmin, listRecMed);
                                            }
                                            else
                                            {
                                                dicoFichCompMedAtu[numAdmin].Add($"{dateSortieMed}{Constants.SEP_MED_AGREG}{posPrec}{Constants.SEP_MED_AGREG}{position - posPrec}");
                                            }
                                        }
                                        else
                                        {
                                            // The message quotes only the rejected code followed
                                            // by a fixed ending, unlike the MED case, which lists
                                            // every accepted code.
                                            lstErrAgreg.Add(CreateRecord(ligne, fichierAno, Constants.FICHERS_COMP_MED_PRESTA_CODE, Constants.TYPE_ANO_PRESTA, Constants.MED_UNITE_INC + typePrestaAna + Constants.MEDATU_UNITE_INC_IN));
                                        }
                                    }
                                    else
                                    {
                                        lstErrAgreg.Add(CreateRecord(ligne, fichierAno, Constants.CODE_ANO_LONGUEUR, Constants.TYPE_ANO_LONGUEUR, string.Format(Constants.FICHERS_COMP_MED_WRONG_LENGTH, ligne.Length, longueurLigneMed)));
                                    }
                                }
                                else
                                {
                                    lstErrAgreg.Add(CreateRecord(ligne, fichierAno, Constants.CODE_ANO_LONGUEUR, Constants.TYPE_ANO_LONGUEUR, string.Format(Constants.FICHERS_COMP_MED_WRONG_LENGTH, ligne.Length, longueurLigneMed)));
                                }
                            }
                            // Advances posPrec after every line read, so each entry's start is the
                            // end of the previous line.
                            posPrec = position;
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
        /// Indexes the DMI complementary file into dicoFichCompDmi by admin number. It stores the
        /// date field read at the DatePose offset with the line's start offset and length, using
        /// the MED entry layout. Lines must be exactly 92 characters and no record type is checked.
        /// Only SEJOURS and SEJOURS_LAMDA select a source.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillDictionnaryFichcompDmi(ref List<Record> lstErrAgreg)
        {
            string ligne = string.Empty;
            long position = 0;
            long posPrec = 0;
            string numAdmin = string.Empty;
            // Despite its name, this holds the 8-character field read at the DatePose offset for
            // each DMI line.
            string dateSortieMed = string.Empty;
            string fichierSourceDmi = string.Empty;
            string fichierSourceAnsi = string.Empty;
            int cleFichierDmiNumAdmin = 0;
            int cleFichierDmiNumAdminLong = 0;
            int cleFichierDmiDatePose = 0;
            string fichierAno = string.Empty;
            try
            {
                switch (DruidesInfos.categorieSelect)
                {
                    case Categories.SEJOURS:
                        fichierSourceDmi = McoInfos.Sejours.Fichcomp.FichierDmi;
                        fichierSourceAnsi = McoInfos.Sejours.Fichcomp.FichierDmiAnsi;
                        // Removes the previous converted copy before Utils.any2ansi writes a new
                        // one.
                        if (File.Exists(fichierSourceAnsi))
                        {
                            File.Delete(fichierSourceAnsi);
                        }

                        Utils.any2ansi(fichierSourceDmi, fichierSourceAnsi);
                        cleFichierDmiNumAdmin = SharedDmiMcoDgf.Utils.PositionDmiMcoDgf.NumAdmin();
                        cleFichierDmiNumAdminLong = 20;
                        cleFichierDmiDatePose = SharedDmiMcoDgf.Utils.PositionDmiMcoDgf.DatePose();
                        SharedDmiMcoDgf.Utils.PositionDmiMcoDgf.FinessPmsi();
                        fichierAno = Constants.FICHIERS_DMI;
                        break;

                    case Categories.SEJOURS_LAMDA:
                        fichierSourceDmi = McoInfos.SejoursLamda.Fichcomp.FichierDmi;
                        // The LAMDA source is read directly, without the ANSI conversion used for
                        // SEJOURS.
                        fichierSourceAnsi = fichierSourceDmi;
                        cleFichierDmiNumAdmin = SharedDmiMcoDgf.Utils.PositionDmiMcoDgf.NumAdmin();
                        cleFichierDmiNumAdminLong = 20;
                        cleFichierDmiDatePose = SharedDmiMcoDgf.Utils.PositionDmiMcoDgf.DatePose();
                        SharedDmiMcoDgf.Utils.PositionDmiMcoDgf.FinessPmsi();
                        fichierAno = Constants.FICHIERS_DMI;
                        break;
                }
                // Nothing is read when no category case assigned a source file.
                if (fichierSourceDmi != string.Empty)
                {
                    using (StreamReader sr = new StreamReader(fichierSourceAnsi, utf8WithoutBom))
                    {
                        while ((ligne = sr.ReadLine()) != null && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                        {
                            position = GetActualPosition(sr);
                            if (ligne.Length > 0)
                            {
                                // Every non-empty line must be exactly 92 characters. There is no
                                // separate minimum-length check, because a line of this length
                                // covers the admin number and date fields.
                                if (ligne.Length == 92)
                                {
                                    // Same normalisation as the other readers: trimmed, uppercased
                                    // and padded to 20 characters, so keys match regardless of
                                    // case or padding.
                                    numAdmin = ligne.Substring(cleFichierDmiNumAdmin, cleFichierDmiNumAdminLong).Trim().ToUpper().PadRight(cleFichierDmiNumAdminLong);
                                    dateSortieMed = ligne.Substring(cleFichierDmiDatePose, 8);
                                    // The first line for an admin number creates its list; later
                                    // lines append entries in file order.
                                    if (!dicoFichCompDmi.ContainsKey(numAdmin))
                                    {
                                        List<string> listRecMed = new List<string>();
                                        listRecMed.Add($"{dateSortieMed}{Constants.SEP_MED_AGREG}{posPrec}{Constants.SEP_MED_AGREG}{position - posPrec}");
                                        dicoFichCompDmi.Add(numAdmin, listRecMed);
                                    }
                                    else
                                    {
                                        dicoFichCompDmi[numAdmin].Add($"{dateSortieMed}{Constants.SEP_MED_AGREG}{posPrec}{Constants.SEP_MED_AGREG}{position - posPrec}");
                                    }
                                }
                                else
                                {
                                    // The anomaly quotes the actual length and the fixed expected
                                    // length of 92.
                                    lstErrAgreg.Add(CreateRecord(ligne, fichierAno, Constants.CODE_ANO_LONGUEUR, Constants.TYPE_ANO_LONGUEUR, string.Format(Constants.FICHERS_COMP_MED_WRONG_LENGTH, ligne.Length, 92)));
                                }
                            }
                            // Runs for every line read, including empty and rejected ones, so the
                            // offsets of later entries stay correct.
                            posPrec = position;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows, leaving any entries and errors already added in place.
                throw ex;
            }
        }

    }
}
