/*
 * Indexes the lines of seven complementary fixed-width files by a normalized 20-character key, so
 * that later aggregation can find them by key. Each fill method picks its file and field positions
 * from DruidesInfos.categorieSelect. For SEJOURS (and RSFOQN in the MedAcan case) it first writes
 * a fresh copy through Utils.any2ansi and reads that copy; for SEJOURS_LAMDA it reads the source
 * as is. An accepted line adds a "date;start;length" entry under its key in one of the class's
 * dictionaries, while a line of the wrong length becomes an error Record in the caller's list.
 * FillDictionnaryFichcompMaisNaiss instead stores whole lines and records its line count in
 * McoInfos.
 */
using DruidesClient.Common;
using DruidesClient.Models;
using Equin.ApplicationFramework;
using Newtonsoft.Json;
using Serilog;
using SharedCommon;
using SharedCommon.Utils;
using SharedMedCancerMcoDgf.Utils;
using SharedMedCancerMcoOqn.Utils;
using SharedMedMcoOqn.Utils;
using SharedTransMcoDgf.Utils;
using SharedDipMcoDgf.Utils;
using SharedPorgMcoDgf.Utils;
using SharedPieMcoDgf.Utils;
using SharedMaisnaisMcoDgf.Utils;
using SharedIvgMcoDgf.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json.Linq;

namespace DruidesClient.Services
{
    public partial class McoAgregerJsonSrv
    {
        /// <summary>
        /// Builds dicoFichCompPo. The key comes from the NumAdmin position of PositionPorgMcoDgf
        /// and the date from its DateReal position. Repeated keys keep every line, in file order.
        /// Lines whose length is outside 82 to 92 are reported in lstErrAgreg instead of being
        /// indexed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillDictionnaryFichcompPo(ref List<Record> lstErrAgreg)
        {
            string sLine = string.Empty;
            // position is the reader position reported after the current line, and
            // previousPosition is that value from the line before, so together they bracket the
            // current line. Both start at 0, so the first line's entry starts at 0.
            long position = 0;
            long previousPosition = 0;
            string idLink = string.Empty;

            string sFileFichcomp = string.Empty;
            string sFileFichcompAnsi = string.Empty;

            int posFinessGeo = 0;
            int lgFinessGeo = 0;
            int posDteEntree = 0;
            string msg = string.Empty;

            try
            {
                // Only SEJOURS and SEJOURS_LAMDA set a file here. For any other category
                // sFileFichcomp stays empty, and the method ends without touching the dictionary
                // or the error list.
                switch (DruidesInfos.categorieSelect)
                {
                    case Categories.SEJOURS:

                        sFileFichcomp = McoInfos.Sejours.Fichcomp.FichierPo;
                        sFileFichcompAnsi = McoInfos.Sejours.Fichcomp.FichierPoAnsi;
                        // The copy from an earlier run is removed first, so any2ansi writes a new
                        // file at that path before it is read.
                        if (File.Exists(sFileFichcompAnsi))
                        {
                            File.Delete(sFileFichcompAnsi);
                        }
                        Utils.any2ansi(sFileFichcomp, sFileFichcompAnsi);
                        posFinessGeo = PositionPorgMcoDgf.NumAdmin();
                        // The key field is 20 characters wide for both categories, and the same
                        // width is used to pad the normalized key.
                        lgFinessGeo = 20;
                        posDteEntree = PositionPorgMcoDgf.DateReal();
                        PositionPorgMcoDgf.FinessPmsi();

                        // msg goes into each error Record this method creates; both categories set
                        // the same text.
                        msg = "Colonnes NO_IDENT_EPMSI ou DATE_NAISSANCE remplacees par '*'.";
                        break;

                    case Categories.SEJOURS_LAMDA:

                        sFileFichcomp = McoInfos.SejoursLamda.Fichcomp.FichierPo;
                        // No copy is made for SEJOURS_LAMDA: the source file itself is read, so
                        // the stored offsets refer to the source file.
                        sFileFichcompAnsi = sFileFichcomp;
                        posFinessGeo = PositionPorgMcoDgf.NumAdmin();
                        lgFinessGeo = 20;
                        posDteEntree = PositionPorgMcoDgf.DateReal();
                        PositionPorgMcoDgf.FinessPmsi();

                        msg = "Colonnes NO_IDENT_EPMSI ou DATE_NAISSANCE remplacees par '*'.";
                        break;
                }

                if (sFileFichcomp != string.Empty)
                {
                    // The offsets stored below are measured in the file this reader opens. For
                    // SEJOURS that is the converted copy, not the source, so anything that later
                    // seeks by them must open that same file.
                    using (StreamReader srFichcomp = new StreamReader(sFileFichcompAnsi, utf8WithoutBom))
                    {
                        // ReadLine runs before the cap is checked, so once lstErrAgreg.Count
                        // reaches NbErrAgregMax the loop ends without processing the line just
                        // read. Records already in the list when the method starts count toward
                        // the cap, so a list that is already full means no line is indexed.
                        while ((sLine = srFichcomp.ReadLine()) != null && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                        {

                            // Taken right after ReadLine, so it marks the end of the current line.
                            // The entry uses previousPosition as its start and the difference as
                            // its length.
                            position = GetActualPosition(srFichcomp);

                            // Blank lines are neither indexed nor reported. previousPosition is
                            // still advanced for them below, so the next entry starts after the
                            // blank line.
                            if (sLine.Length > 0)
                            {
                                // Lengths from 82 to 92 inclusive are accepted. For example, a
                                // 90-character line is indexed, while an 80-character line is
                                // reported with 80 as its length and 92 as the expected one.
                                if (sLine.Length >= 82 && sLine.Length <= 92) //len(entete)<=len(ligne)<=len(depasse)
                                {
                                    // The key is trimmed, upper-cased and padded back to 20
                                    // characters. So " ab12 " and "AB12" both give "AB12" followed
                                    // by 16 spaces, and case or surrounding spaces in the file do
                                    // not split one identifier into several keys.
                                    idLink = sLine.Substring(posFinessGeo, lgFinessGeo).Trim().ToUpper().PadRight(lgFinessGeo);
                                    // The 8 characters at the DateReal position are copied as they
                                    // are; no date check is made here.
                                    string dteEntree = sLine.Substring(posDteEntree, 8);
                                    // The first line with a key creates its list, and later lines
                                    // with the same key append to it.
                                    if (!this.dicoFichCompPo.ContainsKey(idLink))
                                    {
                                        var lstOffset = new List<string>();
                                        // Each entry is "date;start;length", with ';' as the
                                        // separator. For example, "20240101;0;94" means the line
                                        // starts at position 0 and takes 94 positions, including
                                        // its line end.
                                        lstOffset.Add(String.Format("{0};{1};{2}", dteEntree, previousPosition, position - previousPosition));
                                        this.dicoFichCompPo.Add(idLink, lstOffset);
                                    }

                                    else
                                    {
                                        this.dicoFichCompPo[idLink].Add(String.Format("{0};{1};{2}", dteEntree, previousPosition, position - previousPosition));
                                    }
                                }
                                else
                                {
                                    // The record holds the whole rejected line, msg, the PO and
                                    // AGREG labels, and a message built from the line's actual
                                    // length and the upper bound 92.
                                    lstErrAgreg.Add(CreateRecord(sLine, msg, DruidesBarLib.PO, DruidesBarLib.AGREG, String.Format(DruidesStrLib.FILE_TOO_SHORT, sLine.Length, 92)));
                                }
                            } //if (sLine != "")

                            // Runs for every line read, whether blank, rejected or indexed, so
                            // that the next line's start is the end of this one.
                            previousPosition = position;

                        } //while ((sLine = srFichcomp.ReadLine()) != null && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from conversion, reading or substring extraction goes back to the
                // caller. The dictionary keeps whatever entries were added before it.
                throw ex;
            }
        }

        /// <summary>
        /// Fills dicoFichCompPie the same way as the PO method, with the date taken from the
        /// DateFinPresta position of PositionPieMcoDgf and errors labelled PIE.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillDictionnaryFichcompPie(ref List<Record> lstErrAgreg)
        {
            string sLine = string.Empty;
            long position = 0;
            long previousPosition = 0;
            string idLink = string.Empty;

            string sFileFichcomp = string.Empty;
            string sFileFichcompAnsi = string.Empty;

            int posFinessGeo = 0;
            int lgFinessGeo = 0;
            int posDtePres = 0;
            string msg = string.Empty;

            try
            {
                // Only SEJOURS and SEJOURS_LAMDA read a file; any other category leaves
                // dicoFichCompPie and the error list unchanged.
                switch (DruidesInfos.categorieSelect)
                {
                    case Categories.SEJOURS:
                        sFileFichcomp = McoInfos.Sejours.Fichcomp.FichierPie;
                        sFileFichcompAnsi = McoInfos.Sejours.Fichcomp.FichierPieAnsi;
                        if (File.Exists(sFileFichcompAnsi))
                        {
                            File.Delete(sFileFichcompAnsi);
                        }
                        // any2ansi writes into the path just cleared. The reader below opens that
                        // copy, so every PIE offset is measured in the copy.
                        Utils.any2ansi(sFileFichcomp, sFileFichcompAnsi);
                        posFinessGeo = PositionPieMcoDgf.NumAdmin();
                        lgFinessGeo = 20;
                        posDtePres = PositionPieMcoDgf.DateFinPresta();
                        PositionPieMcoDgf.FinessPmsi();

                        msg = "Colonnes NO_IDENT_EPMSI ou DATE_NAISSANCE remplacees par '*'.";
                        break;
                    case Categories.SEJOURS_LAMDA:
                        sFileFichcomp = McoInfos.SejoursLamda.Fichcomp.FichierPie;
                        // SEJOURS_LAMDA reads the source directly, so no copy is deleted or
                        // written.
                        sFileFichcompAnsi = sFileFichcomp;

                        posFinessGeo = PositionPieMcoDgf.NumAdmin();
                        lgFinessGeo = 20;
                        posDtePres = PositionPieMcoDgf.DateFinPresta();
                        PositionPieMcoDgf.FinessPmsi();

                        msg = "Colonnes NO_IDENT_EPMSI ou DATE_NAISSANCE remplacees par '*'.";
                        break;
                }

                if (sFileFichcomp != string.Empty)
                {
                    using (StreamReader srFichcomp = new StreamReader(sFileFichcompAnsi, utf8WithoutBom))
                    {
                        // The cap is shared with whatever the caller already put in lstErrAgreg,
                        // so errors reported by an earlier call on the same list shorten this
                        // read.
                        while ((sLine = srFichcomp.ReadLine()) != null && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                        {
                            // This value ends the current line's span; previousPosition still
                            // holds the end of the line before.
                            position = GetActualPosition(srFichcomp);

                            if (sLine.Length > 0)
                            {
                                // Same 82 to 92 range as the PO lines: an 82-character line is
                                // kept, and an 81-character one becomes an error record.
                                if (sLine.Length >= 82 && sLine.Length <= 92) //len(entete)<=len(ligne)<=len(depasse)
                                {
                                    idLink = sLine.Substring(posFinessGeo, lgFinessGeo).Trim().ToUpper().PadRight(lgFinessGeo);
                                    // The date for a PIE entry is the 8 characters at the
                                    // DateFinPresta position, for example "20240101" in an entry
                                    // such as "20240101;0;94".
                                    string dtePres = sLine.Substring(posDtePres, 8);
                                    if (!this.dicoFichCompPie.ContainsKey(idLink))
                                    {
                                        var lstOffset = new List<string>();
                                        lstOffset.Add(String.Format("{0};{1};{2}", dtePres, previousPosition, position - previousPosition));
                                        this.dicoFichCompPie.Add(idLink, lstOffset);
                                    }

                                    else
                                    {
                                        // Appending keeps every PIE line of one key, in file
                                        // order, so one key can point to several spans.
                                        this.dicoFichCompPie[idLink].Add(String.Format("{0};{1};{2}", dtePres, previousPosition, position - previousPosition));
                                    }
                                }
                                else
                                {
                                    // Reported lines add nothing to the dictionary, but the loop
                                    // goes on unless the cap is reached.
                                    lstErrAgreg.Add(CreateRecord(sLine, msg, DruidesBarLib.PIE, DruidesBarLib.AGREG, String.Format(DruidesStrLib.FILE_TOO_SHORT, sLine.Length, 92)));
                                }
                            } //if (sLine != "")

                            // Must follow both branches; if it were skipped for a rejected line,
                            // the next entry would start at that rejected line.
                            previousPosition = position;

                        } //while ((sLine = srFichcomp.ReadLine()) != null && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fills dicoFichCompDip the same way, with lines of 82 to 92 characters, the date read
        /// from the DateFinSej position of PositionDipMcoDgf, and errors labelled DIP.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillDictionnaryFichcompDip(ref List<Record> lstErrAgreg)
        {
            string sLine = string.Empty;
            long position = 0;
            long previousPosition = 0;
            string idLink = string.Empty;

            string sFileFichcomp = string.Empty;
            string sFileFichcompAnsi = string.Empty;

            int posFinessGeo = 0;
            int lgFinessGeo = 0;

            // Set to the DateFinSej position of PositionDipMcoDgf for both categories; the 8
            // characters there become the date part of each entry.
            int posDteDebDroitsInitial = 0;
            string msg = string.Empty;

            try
            {
                switch (DruidesInfos.categorieSelect)
                {
                    case Categories.SEJOURS:
                        sFileFichcomp = McoInfos.Sejours.Fichcomp.FichierDip;
                        sFileFichcompAnsi = McoInfos.Sejours.Fichcomp.FichierDipAnsi;
                        if (File.Exists(sFileFichcompAnsi))
                        {
                            File.Delete(sFileFichcompAnsi);
                        }
                        // For SEJOURS the converted copy is rebuilt on every call, so the offsets
                        // match the copy made by this call.
                        Utils.any2ansi(sFileFichcomp, sFileFichcompAnsi);
                        posFinessGeo = PositionDipMcoDgf.NumAdmin();
                        lgFinessGeo = 20;
                        posDteDebDroitsInitial = PositionDipMcoDgf.DateFinSej();
                        PositionDipMcoDgf.FinessPmsi();
                        msg = "Colonnes NO_IDENT_EPMSI ou DATE_NAISSANCE remplacees par '*'.";
                        break;
                    case Categories.SEJOURS_LAMDA:
                        sFileFichcomp = McoInfos.SejoursLamda.Fichcomp.FichierDip;
                        // SEJOURS_LAMDA reads the DIP source file directly.
                        sFileFichcompAnsi = sFileFichcomp;

                        posFinessGeo = PositionDipMcoDgf.NumAdmin();
                        lgFinessGeo = 20;
                        posDteDebDroitsInitial = PositionDipMcoDgf.DateFinSej();
                        PositionDipMcoDgf.FinessPmsi();
                        msg = "Colonnes NO_IDENT_EPMSI ou DATE_NAISSANCE remplacees par '*'.";
                        break;
                }

                if (sFileFichcomp != string.Empty)
                {
                    using (StreamReader srFichcomp = new StreamReader(sFileFichcompAnsi, utf8WithoutBom))
                    {
                        while ((sLine = srFichcomp.ReadLine()) != null && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                        {
                            // The span of the current line runs from previousPosition to this
                            // value, so a line of 90 characters with its line end gives a length
                            // of 90 plus the line end.
                            position = GetActualPosition(srFichcomp);

                            if (sLine.Length > 0)
                            {
                                // Accepts 82 to 92 characters, like the PO and PIE lines.
                                if (sLine.Length >= 82 && sLine.Length <= 92) //len(entete)<=len(ligne)<=len(depasse)
                                {
                                    idLink = sLine.Substring(posFinessGeo, lgFinessGeo).Trim().ToUpper().PadRight(lgFinessGeo);
                                    string dteDebDroitsInitial = sLine.Substring(posDteDebDroitsInitial, 8);
                                    // The first DIP line of a key creates the list; later ones
                                    // append to it.
                                    if (!this.dicoFichCompDip.ContainsKey(idLink))
                                    {
                                        var lstOffset = new List<string>();
                                        lstOffset.Add(String.Format("{0};{1};{2}", dteDebDroitsInitial, previousPosition, position - previousPosition));
                                        this.dicoFichCompDip.Add(idLink, lstOffset);
                                    }

                                    else
                                    {
                                        this.dicoFichCompDip[idLink].Add(String.Format("{0};{1};{2}", dteDebDroitsInitial, previousPosition, position - previousPosition));
                                    }
                                }
                                else
                                {
                                    // The expected length given in the message is 92, the top of
                                    // the accepted range.
                                    lstErrAgreg.Add(CreateRecord(sLine, msg, DruidesBarLib.DIP, DruidesBarLib.AGREG, String.Format(DruidesStrLib.FILE_TOO_SHORT, sLine.Length, 92)));
                                }
                            } //if (sLine != "")

                            // Advanced for blank and rejected lines too, keeping start offsets
                            // continuous.
                            previousPosition = position;

                        } //while ((sLine = srFichcomp.ReadLine()) != null && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions reach the caller; dicoFichCompDip keeps any entries added before the
                // failure.
                throw ex;
            }
        }

        /// <summary>
        /// Reads a file only for SEJOURS_LAMDA, and reads it directly with no converted copy. For
        /// SEJOURS and every other category it ends at once, with nothing indexed and no error
        /// added.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillDictionnaryFichcompIvg(ref List<Record> lstErrAgreg)
        {
            string sLine = string.Empty;
            long position = 0;
            long previousPosition = 0;
            string idLink = string.Empty;

            // A single path is enough because no converted copy is made for this file.
            string sFileFichcomp = string.Empty;

            int posFinessGeo = 0;
            int lgFinessGeo = 0;
            // Set to the DateFinSej position of PositionIvgMcoDgf.
            int posDateIvg = 0;
            string msg = string.Empty;

            try
            {
                switch (DruidesInfos.categorieSelect)
                {

                    case Categories.SEJOURS_LAMDA:
                        sFileFichcomp = McoInfos.SejoursLamda.Fichcomp.FichierIvg;
                        posFinessGeo = PositionIvgMcoDgf.NumAdmin();
                        lgFinessGeo = 20;
                        posDateIvg = PositionIvgMcoDgf.DateFinSej();
                        PositionIvgMcoDgf.FinessPmsi();

                        msg = "Colonnes NO_IDENT_EPMSI ou DATE_NAISSANCE remplacees par '*'.";
                        break;
                }

                if (sFileFichcomp != string.Empty)
                {
                    // Opened on the source path, so the offsets below are measured in the source
                    // file.
                    using (var sr = new StreamReader(sFileFichcomp, utf8WithoutBom))
                    {

                        while ((sLine = sr.ReadLine()) != null && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                        {
                            // Read right after ReadLine, so it gives the end of the line just
                            // read.
                            position = GetActualPosition(sr);

                            if (sLine.Length > 0)
                            {
                                // Only lines of exactly 85 characters are indexed; 84 or 86 are
                                // both reported.
                                if (sLine.Length == 85)
                                {
                                    idLink = sLine.Substring(posFinessGeo, lgFinessGeo).Trim().ToUpper().PadRight(lgFinessGeo);
                                    // The date matched against the stays' dates is the end of
                                    // the stay, as for the DIP lines of the same layout.
                                    string dateIvg = sLine.Substring(posDateIvg, 8);
                                    // A repeated key appends its span, so every accepted line of a
                                    // key is kept.
                                    if (!this.dicoFichCompIvg.ContainsKey(idLink))
                                    {
                                        var lstOffset = new List<string>();
                                        lstOffset.Add(String.Format("{0};{1};{2}", dateIvg, previousPosition, position - previousPosition));
                                        this.dicoFichCompIvg.Add(idLink, lstOffset);
                                    }

                                    else
                                    {
                                        this.dicoFichCompIvg[idLink].Add(String.Format("{0};{1};{2}", dateIvg, previousPosition, position - previousPosition));
                                    }
                                }
                                else
                                {
                                    // The expected length given here is 85, the only accepted
                                    // length.
                                    lstErrAgreg.Add(CreateRecord(sLine, msg, DruidesBarLib.IVG, DruidesBarLib.AGREG, String.Format(DruidesStrLib.FILE_TOO_SHORT, sLine.Length, 85)));
                                }
                            } //if (sLine != "")

                            // Runs for every line, so a blank line's span is skipped and never
                            // becomes part of an entry.
                            previousPosition = position;

                        } //while ((sLine = sr.ReadLine()) != null && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Keeps no offsets or dates: dicoFichCompMaisNaiss maps each key to the first whole line
        /// found with it, and later lines with that key are dropped. It also counts the non-empty
        /// lines read and stores that count in McoInfos for the selected category.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillDictionnaryFichcompMaisNaiss(ref List<Record> lstErrAgreg)
        {
            string sLine = string.Empty;
            string idLink = string.Empty;

            string sFileFichcomp = string.Empty;
            string sFileFichcompAnsi = string.Empty;

            // Counts every non-empty line read, accepted or rejected; it stays 0 when no non-empty
            // line is read.
            long lgFichcompMaisNais = 0;
            int posFinessGeo = 0;
            int lgFinessGeo = 0;
            string msg = string.Empty;

            try
            {
                switch (DruidesInfos.categorieSelect)
                {
                    case Categories.SEJOURS:
                        {
                            sFileFichcomp = McoInfos.Sejours.Fichcomp.FichierMaisNaiss;
                            sFileFichcompAnsi = McoInfos.Sejours.Fichcomp.FichierMaisNaissAnsi;
                            if (File.Exists(sFileFichcompAnsi))
                            {
                                File.Delete(sFileFichcompAnsi);
                            }
                            // The SEJOURS copy is rebuilt and read in place of the source, as in
                            // the other methods.
                            Utils.any2ansi(sFileFichcomp, sFileFichcompAnsi);
                            posFinessGeo = PositionMaisNaisMcoDgf.NumAdmin();
                            lgFinessGeo = 20;
                            PositionMaisNaisMcoDgf.FinessPmsi();
                            msg = "Colonnes NO_IDENT_EPMSI ou DATE_NAISSANCE remplacees par '*'.";

                        }
                        break;

                    case Categories.SEJOURS_LAMDA:
                        {
                            sFileFichcomp = McoInfos.SejoursLamda.Fichcomp.FichierMaisNaiss;
                            sFileFichcompAnsi = sFileFichcomp;

                            posFinessGeo = PositionMaisNaisMcoDgf.NumAdmin();
                            lgFinessGeo = 20;
                            PositionMaisNaisMcoDgf.FinessPmsi();
                            msg = "Colonnes NO_IDENT_EPMSI ou DATE_NAISSANCE remplacees par '*'.";

                        }
                        break;
                }

                if (sFileFichcomp != string.Empty)
                {
                    using (var sr = new StreamReader(sFileFichcompAnsi, utf8WithoutBom))
                    {
                        lgFichcompMaisNais = 0;
                        // If the error cap ends the loop early, the count covers only the lines
                        // read before that point.
                        while ((sLine = sr.ReadLine()) != null && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                        {

                            if (sLine.Length > 0)
                            {

                                // Counted before the length test, so rejected lines are included.
                                // For example, three lines where one has 30 characters give a
                                // count of 3, at most two keys and one error.
                                lgFichcompMaisNais += 1;

                                // Exactly 31 characters are required; any other non-empty length
                                // is reported with 31 as the expected value.
                                if (sLine.Length == 31) //len(entete)=len(ligne)
                                {
                                    idLink = sLine.Substring(posFinessGeo, lgFinessGeo).Trim().ToUpper().PadRight(lgFinessGeo);
                                    // On a duplicate key the first line stays and the later one is
                                    // dropped without any error record.
                                    if (!this.dicoFichCompMaisNaiss.ContainsKey(idLink))
                                    {
                                        this.dicoFichCompMaisNaiss.Add(idLink, sLine); //le contenu n'a pas d influence sur le rattachement
                                    }
                                }
                                else
                                {
                                    lstErrAgreg.Add(CreateRecord(sLine, msg, DruidesBarLib.MAIS_NAISS, DruidesBarLib.AGREG, String.Format(DruidesStrLib.FILE_TOO_SHORT, sLine.Length, 31)));
                                }
                            } //if (sLine != "")

                        } //while ((sLine = sr.ReadLine()) != null && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                    }
                }

                // Categories other than these two store no count, and for them no file was read
                // either.
                switch (DruidesInfos.categorieSelect)
                {
                    case Categories.SEJOURS:
                        McoInfos.Sejours.NbFichcompMaisNais = lgFichcompMaisNais;
                        break;
                    case Categories.SEJOURS_LAMDA:
                        McoInfos.SejoursLamda.NbFichcompMaisNais = lgFichcompMaisNais;
                        break;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Handles SEJOURS, SEJOURS_LAMDA and RSFOQN. RSFOQN uses the PositionMedCancerMcoOqn
        /// layout and the RsfOqn paths with its own converted copy, while the other two use the
        /// PositionMedCancerMcoDgf layout. Lines must be exactly 105 characters, and the date comes
        /// from the DateAdmin position.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillDictionnaryFichcompMedAcan(ref List<Record> lstErrAgreg)
        {
            string sLine = string.Empty;
            long position = 0;
            long previousPosition = 0;
            string idLink = string.Empty;

            string sFileFichcomp = string.Empty;
            string sFileFichcompAnsi = string.Empty;

            int posFinessGeo = 0;
            int lgFinessGeo = 0;

            // Holds the DateAdmin position of whichever layout the category selects.
            int posDateInclus = 0;

            string msg = string.Empty;

            try
            {
                switch (DruidesInfos.categorieSelect)
                {
                    case Categories.SEJOURS:
                        sFileFichcomp = McoInfos.Sejours.Fichcomp.FichierMedacan;
                        sFileFichcompAnsi = McoInfos.Sejours.Fichcomp.FichierMedacanAnsi;
                        if (File.Exists(sFileFichcompAnsi))
                        {
                            File.Delete(sFileFichcompAnsi);
                        }

                        Utils.any2ansi(sFileFichcomp, sFileFichcompAnsi);
                        posFinessGeo = PositionMedCancerMcoDgf.NumAdmin();
                        lgFinessGeo = 20;
                        posDateInclus = PositionMedCancerMcoDgf.DateAdmin();
                        PositionMedCancerMcoDgf.FinessPmsi();

                        msg = "Colonnes NO_IDENT_EPMSI ou DATE_NAISSANCE remplacees par '*'.";
                        break;
                    // RSFOQN deletes and rebuilds its own converted copy, like SEJOURS, so its
                    // offsets are measured in that copy.
                    case Categories.RSFOQN:
                        sFileFichcomp = McoInfos.RsfOqn.Fichcomp.FichierMedacan;
                        sFileFichcompAnsi = McoInfos.RsfOqn.Fichcomp.FichierMedacanAnsi;
                        if (File.Exists(sFileFichcompAnsi))
                        {
                            File.Delete(sFileFichcompAnsi);
                        }

                        Utils.any2ansi(sFileFichcomp, sFileFichcompAnsi);
                        posFinessGeo = PositionMedCancerMcoOqn.NumAdmin();
                        lgFinessGeo = 20;
                        posDateInclus = PositionMedCancerMcoOqn.DateAdmin();
                        PositionMedCancerMcoOqn.FinessPmsi();

                        msg = "Colonnes NO_IDENT_EPMSI ou DATE_NAISSANCE remplacees par '*'.";
                        break;
                    case Categories.SEJOURS_LAMDA:
                        sFileFichcomp = McoInfos.SejoursLamda.Fichcomp.FichierMedacan;
                        // SEJOURS_LAMDA reads the source directly with the Dgf layout.
                        sFileFichcompAnsi = sFileFichcomp;
                        posFinessGeo = PositionMedCancerMcoDgf.NumAdmin();
                        lgFinessGeo = 20;
                        posDateInclus = PositionMedCancerMcoDgf.DateAdmin();
                        PositionMedCancerMcoDgf.FinessPmsi();

                        msg = "Colonnes NO_IDENT_EPMSI ou DATE_NAISSANCE remplacees par '*'.";
                        break;
                }

                if (sFileFichcomp != string.Empty)
                {
                    using (StreamReader srFichcomp = new StreamReader(sFileFichcompAnsi, utf8WithoutBom))
                    {
                        // Reading stops once lstErrAgreg holds NbErrAgregMax records, including
                        // records added before this call.
                        while ((sLine = srFichcomp.ReadLine()) != null && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                        {
                            position = GetActualPosition(srFichcomp);

                            if (sLine.Length > 0)
                            {
                                // Only 105-character lines are indexed; a 104-character line
                                // becomes an error record.
                                if (sLine.Length == 105)
                                {
                                    idLink = sLine.Substring(posFinessGeo, lgFinessGeo).Trim().ToUpper().PadRight(lgFinessGeo);
                                    string dateInclus = sLine.Substring(posDateInclus, 8);
                                    // The first line of a key starts its list, and later lines
                                    // with that key append their spans.
                                    if (!this.dicoFichCompMedAcan.ContainsKey(idLink))
                                    {
                                        var lstOffset = new List<string>();
                                        lstOffset.Add(String.Format("{0};{1};{2}", dateInclus, previousPosition, position - previousPosition));
                                        this.dicoFichCompMedAcan.Add(idLink, lstOffset);
                                    }

                                    else
                                    {
                                        this.dicoFichCompMedAcan[idLink].Add(String.Format("{0};{1};{2}", dateInclus, previousPosition, position - previousPosition));
                                    }
                                }
                                else
                                {
                                    // The message carries the actual length and 105.
                                    lstErrAgreg.Add(CreateRecord(sLine, msg, DruidesBarLib.MED_ACAN, DruidesBarLib.AGREG, String.Format(DruidesStrLib.FILE_TOO_SHORT, sLine.Length, 105)));
                                }

                            } //if (sLine != "")

                            // Updated for every line so each span starts where the previous line
                            // ended.
                            previousPosition = position;

                        } //while ((sLine = srFichcomp.ReadLine()) != null && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                    }
                }
            }

            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fills dicoFichCompTransp with one entry per 63-character line, dated from the
        /// DateTransportAller position of PositionTransMcoDgf. Only SEJOURS and SEJOURS_LAMDA read
        /// a file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillDictionnaryFichcompTransp(ref List<Record> lstErrAgreg)
        {
            string sLine = string.Empty;
            long position = 0;
            long previousPosition = 0;
            string idLink = string.Empty;

            string sFileFichcomp = string.Empty;
            string sFileFichcompAnsi = string.Empty;

            int posFinessGeo = 0;
            int lgFinessGeo = 0;
            int posDate = 0;
            string msg = string.Empty;

            try
            {
                switch (DruidesInfos.categorieSelect)
                {
                    case Categories.SEJOURS:
                        sFileFichcomp = McoInfos.Sejours.Fichcomp.FichierTransp;
                        sFileFichcompAnsi = McoInfos.Sejours.Fichcomp.FichierTranspAnsi;
                        if (File.Exists(sFileFichcompAnsi))
                        {
                            File.Delete(sFileFichcompAnsi);
                        }
                        // The SEJOURS copy replaces any earlier one and is the file whose offsets
                        // are recorded.
                        Utils.any2ansi(sFileFichcomp, sFileFichcompAnsi);
                        posFinessGeo = PositionTransMcoDgf.NumAdmin();
                        lgFinessGeo = 20;
                        posDate = PositionTransMcoDgf.DateTransportAller();
                        PositionTransMcoDgf.FinessPmsi();

                        msg = "Colonnes NO_IDENT_EPMSI ou DATE_NAISSANCE remplacees par '*'.";
                        break;

                    case Categories.SEJOURS_LAMDA:
                        sFileFichcomp = McoInfos.SejoursLamda.Fichcomp.FichierTransp;
                        // SEJOURS_LAMDA reads the source directly, so offsets refer to the source
                        // file.
                        sFileFichcompAnsi = sFileFichcomp;

                        posFinessGeo = PositionTransMcoDgf.NumAdmin();
                        lgFinessGeo = 20;
                        posDate = PositionTransMcoDgf.DateTransportAller();
                        PositionTransMcoDgf.FinessPmsi();

                        msg = "Colonnes NO_IDENT_EPMSI ou DATE_NAISSANCE remplacees par '*'.";
                        break;
                }

                if (sFileFichcomp != string.Empty)
                {
                    using (StreamReader srFichcomp = new StreamReader(sFileFichcompAnsi, utf8WithoutBom))
                    {
                        while ((sLine = srFichcomp.ReadLine()) != null && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                        {
                            // Marks the end of the current line for the span computed below.
                            position = GetActualPosition(srFichcomp);

                            if (sLine.Length > 0)
                            {
                                // Exactly 63 characters are accepted; 62 or 64 are both reported.
                                if (sLine.Length == 63) // len(entete)=len(ligne) et nouvelle_entete OK
                                {
                                    idLink = sLine.Substring(posFinessGeo, lgFinessGeo).Trim().ToUpper().PadRight(lgFinessGeo);
                                    // The 8 characters at the DateTransportAller position are kept
                                    // as they are.
                                    string date = sLine.Substring(posDate, 8);
                                    if (!this.dicoFichCompTransp.ContainsKey(idLink))
                                    {
                                        var lstOffset = new List<string>();
                                        lstOffset.Add(String.Format("{0};{1};{2}", date, previousPosition, position - previousPosition));
                                        this.dicoFichCompTransp.Add(idLink, lstOffset);
                                    }

                                    else
                                    {
                                        // Repeated keys gather all their spans in file order.
                                        this.dicoFichCompTransp[idLink].Add(String.Format("{0};{1};{2}", date, previousPosition, position - previousPosition));
                                    }
                                }
                                else
                                {
                                    // Rejected lines are reported with 63 as the expected length
                                    // and are not indexed.
                                    lstErrAgreg.Add(CreateRecord(sLine, msg, DruidesBarLib.TRANSP, DruidesBarLib.AGREG, String.Format(DruidesStrLib.FILE_TOO_SHORT, sLine.Length, 63)));
                                }
                            } //if (sLine != "")

                            // Advancing here for every line keeps the next start equal to this
                            // line's end.
                            previousPosition = position;

                        } //while ((sLine = srFichcomp.ReadLine()) != null && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)

                    }

                }

            }
            catch (Exception ex)
            {
                // Failures go back to the caller; dicoFichCompTransp keeps the entries added
                // before them.
                throw ex;
            }
        }
    }
}
