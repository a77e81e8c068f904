/*
 * Turns a dialysis RSF text file into a JSON array of cases and returns the lines it rejects as
 * error records built by CreateRecord. Each case is made of a header line (type A) and the detail
 * lines (B, C, H, I, L, M, P) that follow it with the same invoice number. The input is passed
 * through Utils.any2ansi to an intermediate file, which is read line by line, stripped of
 * characters outside \x20-\xff, and dispatched on its record-type character. Each line is checked
 * against reference lengths from GetRsfRefLength for the latest header's exit date and against
 * McoInfos.RsfOqn.FinessRsf. State carried across lines (the pending case, its invoice in month,
 * the header date in dtmois and the isFirst comma flag) lets a case be written only when the next
 * header or the end of file shows it is complete. Once the error count reaches
 * DruidesInfos.NbErrAgregMax, reading stops, the output is reduced to an empty array, the JSON is
 * compressed and the intermediate file is deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DruidesClient.Common;
using DruidesClient.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using SharedCommon;
using SharedRsfMcoOqn.Utils;

namespace DruidesClient.Services
{
    public partial class McoAgregerJsonSrv
    {


        /// <summary>
        /// Reformate les rsfs d'une dialyse pour les situer dans le mois même.
        /// </summary>
        /// <param name="ficRsfDialyse"></param>
        /// <returns></returns>
        public async Task<List<Record>> DexReformatDialysePmsiJsonAsync(string ficRsfDialyse)
        {
            Dictionary<string, double> dic = new Dictionary<string, double>();
            // Case currently being filled. It is replaced at every header line, so detail lines
            // are always appended to the object of the latest header. This initial instance is
            // never written, because month stays empty until a header is accepted.
            McoRsfOqn oMcoRsfMonth = new McoRsfOqn();
            this._d0 = DateTime.Now;
            string outputString = string.Empty;
            string month = string.Empty;
            // Line lengths accepted for the current line, as returned by GetRsfRefLength and
            // reassigned for each non-empty line. An empty list is an error of its own for detail
            // records, but for a header it simply fails the length check.
            List<int> irsflng = new List<int>();
            string StructureRsf = string.Empty;
            // Counts every line read, empty ones included, so the first line of the file is 1. An
            // accepted header copies this value into irsfjour, which puts the header's line number
            // at the end of its DossierId.
            int i = 0;
            int irsfjour = 0;
            // Exit date of the latest header, reordered to yyyyMMdd once it parses. It is kept
            // across lines so that detail records are checked against the reference lengths for
            // their header's date. Before any header it is empty, and after a header with an
            // unreadable date it holds the raw text.
            string dtmois = string.Empty;

            DateTime dtEntreeSejour;
            DateTime dtSortieSejour;
            string Sexe = string.Empty;
            string CodePostal = string.Empty;

            // Both outputs are removed first, and the .gz file is only recreated by the
            // compression at the end, so a run that throws leaves no compressed file from an
            // earlier run. Any exception raised inside, including an ArgumentOutOfRangeException
            // from a Substring on a line too short for a field offset, is turned into the plain
            // Exception below, and the caller then gets no records at all.
            try
            {
                // On supprime le fichier produit s'il existe (pour le réécrire bien sûr)
                if (File.Exists(McoInfos.RsfOqn.FichierRegroupRsfDialyses))
                    File.Delete(McoInfos.RsfOqn.FichierRegroupRsfDialyses);
                // On supprime le fichier produit s'il existe (pour le réécrire bien sûr)
                if (File.Exists(McoInfos.RsfOqn.FichierRegroupRsfDialysesGZip))
                    File.Delete(McoInfos.RsfOqn.FichierRegroupRsfDialysesGZip);

                // Error records returned to the caller. Their count also caps the run, because
                // reading stops once it reaches DruidesInfos.NbErrAgregMax.
                List<Record> records = new List<Record>();

                // Label passed to CreateRecord for every error record of this run.
                string fileCopy = "FICHIER_RSF_DIALYSE";
                // The input is handed to Utils.any2ansi with an intermediate path, and that
                // intermediate file, not ficRsfDialyse, is what gets read. It is removed before
                // the call and again in the finally block, so it never outlives a run.
                if (File.Exists(McoInfos.RsfOqn.FichierRsfDialysesAnsi))
                    File.Delete(McoInfos.RsfOqn.FichierRsfDialysesAnsi);
                Utils.any2ansi(ficRsfDialyse, McoInfos.RsfOqn.FichierRsfDialysesAnsi);
                // The reader and the JSON writer both use this.utf8WithoutBom. The nested usings
                // close the JSON writer, its StreamWriter and the file before the error-cap check
                // and the compression that follow this block.
                using (StreamReader sRd = new StreamReader(McoInfos.RsfOqn.FichierRsfDialysesAnsi, this.utf8WithoutBom))
                {
                    using (
                        FileStream file = File.Open(
                        McoInfos.RsfOqn.FichierRegroupRsfDialyses,
                                FileMode.Create
                            )
                        )
                    {
                        using (
                            StreamWriter sitJsonWriter = new StreamWriter(
                                file, this.utf8WithoutBom
                            )
                        )
                        {
                            using (
                                JsonTextWriter jsonWriter = new JsonTextWriter(
                                    sitJsonWriter
                                )
                            )
                            {
                                JsonSerializerSettings serSettings = new JsonSerializerSettings
                                {
                                    NullValueHandling = NullValueHandling.Ignore
                                };
                                JsonSerializer serializer = JsonSerializer.Create(serSettings);
                                // The array is opened here and closed after the loop, and cases
                                // are inserted in between with WriteRaw. A file with no accepted
                                // case therefore holds just an empty array.
                                jsonWriter.WriteStartArray();
                                // Stays true until the first case is written. It is shared by the
                                // flush in case A and by the final flush after the loop.
                                bool isFirst = true;

                                // Holds the padded invoice of the accepted header whose case is
                                // still open, or is empty when no case is open.
                                month = string.Empty;
                                string line;
                                int li = 1;

                                // The loop ends at end of file or as soon as the error count
                                // reaches DruidesInfos.NbErrAgregMax. In the second case the
                                // remaining lines are never read, and the output is emptied after
                                // the loop.
                                while ((line = sRd.ReadLine()) != null && records.Count() < DruidesInfos.NbErrAgregMax)
                                {
                                    // Splitting on every character outside the range \x20 to \xff
                                    // and joining the pieces removes control characters such as
                                    // tab or carriage return and any character above U+00FF, so
                                    // "AB\tC" becomes "ABC". Field offsets are then taken on this
                                    // cleaned line, and its cleaned length is what gets checked
                                    // against the reference lengths.
                                    line = String.Join("", Regex.Split(line, "[^\x20-\xff]")).TrimStart('\uFEFF');
                                    i = i + 1; // index de ligne du rsf à couper en bloc

                                    // Lines that are empty after cleaning are skipped without an
                                    // error record, but they were still counted in i above.
                                    if (line.Length > 0)
                                    {
                                        // The offset of the record type is looked up from the line
                                        // length, like every field offset below. A line too short
                                        // for that offset throws, which aborts the whole run
                                        // through the catch block.
                                        StructureRsf = line.Substring(PositionRsfA.TypeEnreg(line.Length), 1);
                                        // Only the types listed here are handled. A line with any
                                        // other type character falls through the switch with no
                                        // error record and is not added to the pending case.
                                        switch (StructureRsf)
                                        {
                                            case "A":
                                                // A case is written only when the next header
                                                // arrives, because only then are all its lines
                                                // known. An empty month means no accepted header is
                                                // pending, so there is nothing to flush.
                                                if (month != string.Empty)
                                                {

                                                    outputString = JsonConvert.SerializeObject(oMcoRsfMonth);
                                                    // WriteRaw bypasses the JsonTextWriter's own
                                                    // separator handling, so the comma between array
                                                    // elements is added by hand. isFirst stays true
                                                    // until the first element is written, which keeps
                                                    // the array from starting with a comma.
                                                    jsonWriter.WriteRaw((!isFirst ? "," : string.Empty) + outputString);
                                                    isFirst = false;
                                                    // Clearing month before the new header is validated
                                                    // matters. Detail lines compare their padded
                                                    // nine-character invoice with month, which never
                                                    // equals the empty string, so if this header is
                                                    // rejected no detail line can be attached to
                                                    // anything.
                                                    month = string.Empty;
                                                }

                                                // A fresh case replaces the one just written before
                                                // the header is checked. Its dossier fields stay
                                                // unset until the header passes every check.
                                                oMcoRsfMonth = new McoRsfOqn();
                                                oMcoRsfMonth.dossier = new McoRsfOqnDossier();
                                                oMcoRsfMonth.dossier.rsfs = new List<string>();
                                                // The exit date is read first because it both
                                                // validates the header and selects which line
                                                // lengths are allowed for it and for its detail
                                                // lines.
                                                dtmois = line.Substring(PositionRsfA.DateSortie(line.Length), 8);
                                                DateTime dt;
                                                if (DateTime.TryParseExact(dtmois, "ddMMyyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt))
                                                {
                                                    // Reorders ddMMyyyy into yyyyMMdd by taking
                                                    // characters 4 to 7, then 2 to 3, then 0 to 1. This
                                                    // is the form GetRsfRefLength receives, both here
                                                    // and for the detail lines that follow.
                                                    dtmois = dtmois.Substring(4, 4) + dtmois.Substring(2, 2) + dtmois.Substring(0, 2);

                                                    irsflng = this.GetRsfRefLength(line, dtmois);

                                                    // If the returned list is empty, Contains is false
                                                    // and the header falls through to the length error
                                                    // with an empty list of expected lengths.
                                                    if (irsflng.Contains(line.Length))
                                                    {
                                                        // The nine-character FINESS field must equal
                                                        // McoInfos.RsfOqn.FinessRsf exactly, spaces
                                                        // included.
                                                        if (line.Substring(PositionRsfA.FinessPmsi(line.Length), 9) == McoInfos.RsfOqn.FinessRsf)
                                                        {
                                                            // The invoice number becomes the case key: it is
                                                            // trimmed, then left-padded to 9. For example,
                                                            // "12345    " and "    12345" both give "    12345".
                                                            // Detail records apply the same normalisation before
                                                            // comparing.
                                                            month = line.Substring(PositionRsfA.NumFact(line.Length), 9).Trim().PadLeft(9, ' ');

                                                            // The return value is not checked, so if the entry
                                                            // date does not parse, TryParseExact leaves
                                                            // DateTime.MinValue in dtEntreeSejour and that value
                                                            // is stored on the case. The exit date below cannot
                                                            // fail, because the same substring already parsed
                                                            // above.
                                                            DateTime.TryParseExact(line.Substring(PositionRsfA.DateEntree(line.Length), 8),
                                                            "ddMMyyyy",
                                                            System.Globalization.CultureInfo.InvariantCulture,
                                                            System.Globalization.DateTimeStyles.None,
                                                            out dtEntreeSejour);
                                                            DateTime.TryParseExact(line.Substring(PositionRsfA.DateSortie(line.Length), 8),
                                                            "ddMMyyyy",
                                                            System.Globalization.CultureInfo.InvariantCulture,
                                                            System.Globalization.DateTimeStyles.None,
                                                            out dtSortieSejour);
                                                            // Sex and postal code are copied as raw fixed-width
                                                            // fields of one and five characters, without any
                                                            // check.
                                                            Sexe = line.Substring(PositionRsfA.Sexe(line.Length), 1);
                                                            CodePostal = line.Substring(PositionRsfA.CodePostal(line.Length), 5);

                                                            irsfjour = i;
                                                            // Built from fixed text and padded numbers. With li
                                                            // 3, month "    12345" and irsfjour 5, it is "7G",
                                                            // "0000000000000003", "1", "    12345", "011",
                                                            // "0000" and "00000005" joined together. li differs
                                                            // for every header, so no two cases of one file
                                                            // share a DossierId.
                                                            oMcoRsfMonth.DossierId = "7G" + (li.ToString()).PadLeft(16, '0') + "1" + month + "011" + "0000" + (irsfjour.ToString()).PadLeft(8, '0');
                                                            oMcoRsfMonth.dossier.DateEntreeSejour = dtEntreeSejour;
                                                            oMcoRsfMonth.dossier.DateSortieSejour = dtSortieSejour;
                                                            oMcoRsfMonth.dossier.Sexe = Sexe;
                                                            oMcoRsfMonth.dossier.CodePostal = CodePostal;
                                                            // The header line itself becomes the first entry of
                                                            // rsfs, and detail lines are appended after it in
                                                            // file order.
                                                            oMcoRsfMonth.dossier.rsfs.Add(line);
                                                        }
                                                        else
                                                        {
                                                            // A header rejected here still replaced the case
                                                            // object above, so following lines of this invoice
                                                            // are not kept.
                                                            records.Add(this.CreateRecord(line, fileCopy, "FINESS_TYP_ERR", "F_PMSI_ET_TYP_REC_D_1_N",
                                                            $"FINESS_PMSI: {line.Substring(PositionRsfA.FinessPmsi(line.Length), 9)} invalide pour l'établissement {McoInfos.RsfOqn.FinessRsf}!"));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Builds the list of expected lengths for the
                                                        // message; for example, lengths 10 and 12 give ">10<
                                                        // ou >12<".
                                                        var lgs = string.Empty;
                                                        for (int l = 0; l < irsflng.Count(); l++)
                                                        {
                                                            lgs = lgs + string.Format("{0}>{1}<", l > 0 ? " ou " : "", irsflng[l]);
                                                        }
                                                        // The header is rejected but the loop goes on with
                                                        // month empty. The detail lines of this invoice are
                                                        // then dropped silently, unless they fail a check of
                                                        // their own.
                                                        records.Add(this.CreateRecord(line, fileCopy, "TYP_REC_A_ERR", @"TYP_REC_D_2",
                                                         $"Longueur de ligne {line.Length} différente de {lgs}!"));
                                                    }

                                                }
                                                else
                                                {
                                                    // The message carries the raw date text. dtmois is
                                                    // left in that unreordered form, and the detail
                                                    // lines that follow are checked against the lengths
                                                    // returned for it.
                                                    records.Add(this.CreateRecord(line, fileCopy, "TYP_REC_A_DATE_ERR", "TYP_REC_D_3",
                                                     "Ligne entête illisible car martiens dans mois " + dtmois + "!"));
                                                }
                                                // li counts every header line, accepted or rejected,
                                                // so the k-th header of the file gets li equal to k.
                                                li++;
                                                break;

                                            // Each detail type runs the same chain of checks.
                                            // Reference lengths must exist for the latest header's
                                            // date, the line length must be one of them, the
                                            // FINESS must match, and the invoice number must equal
                                            // month. Only then is the line appended to the pending
                                            // case.
                                            case "B":
                                                // Lengths are looked up with the latest header's
                                                // dtmois rather than a date of this line, so a
                                                // detail line that comes before any header is
                                                // checked with an empty date.
                                                irsflng = this.GetRsfRefLength(line, dtmois);
                                                if (irsflng.Count() > 0)
                                                {
                                                    if (irsflng.Contains(line.Length))
                                                    {
                                                        if (line.Substring(PositionRsfB.FinessPmsi(line.Length), 9) == McoInfos.RsfOqn.FinessRsf)
                                                        {
                                                            // A detail line whose invoice differs from the
                                                            // pending header's, or that arrives while no header
                                                            // is pending, is dropped without an error record.
                                                            if (line.Substring(PositionRsfB.NumFact(line.Length), 9).Trim().PadLeft(9, ' ') == month)
                                                            {
                                                                oMcoRsfMonth.dossier.rsfs.Add(line);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Uses the same error codes as a rejected header,
                                                            // with the FINESS taken at the PositionRsfB offset.
                                                            records.Add(this.CreateRecord(line, fileCopy, "FINESS_TYP_ERR", "F_PMSI_ET_TYP_REC_D_1_N",
                                                            $"FINESS_PMSI: {line.Substring(PositionRsfB.FinessPmsi(line.Length), 9)} invalide pour l'établissement {McoInfos.RsfOqn.FinessRsf}!"));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Same expected-length message as for a header, and
                                                        // the same error codes.
                                                        var lgs = string.Empty;
                                                        for (int l = 0; l < irsflng.Count(); l++)
                                                        {
                                                            lgs = lgs + string.Format("{0}>{1}<", l > 0 ? " ou " : "", irsflng[l]);
                                                        }
                                                        records.Add(this.CreateRecord(line, fileCopy, "TYP_REC_A_ERR", @"TYP_REC_D_2",
                                                         $"Longueur de ligne {line.Length} différente de {lgs}!"));
                                                    }
                                                }
                                                else
                                                {
                                                    // When no reference lengths exist for this line and
                                                    // date, the record gets the code TYP_REC_B_REF_ERR
                                                    // with an empty rule and an empty message. C, H, I,
                                                    // L, M and P records use this same code.
                                                    records.Add(this.CreateRecord(line, fileCopy, "TYP_REC_B_REF_ERR", string.Empty,
                                                     string.Empty));
                                                }
                                                break;

                                            // Same chain of checks as for B, with every field
                                            // offset taken from PositionRsfC.
                                            case "C":
                                                irsflng = this.GetRsfRefLength(line, dtmois);
                                                if (irsflng.Count() > 0)
                                                {
                                                    if (irsflng.Contains(line.Length))
                                                    {
                                                        if (line.Substring(PositionRsfC.FinessPmsi(line.Length), 9) == McoInfos.RsfOqn.FinessRsf)
                                                        {
                                                            // Only lines of the pending invoice are kept; others
                                                            // are dropped silently.
                                                            if (line.Substring(PositionRsfC.NumFact(line.Length), 9).Trim().PadLeft(9, ' ') == month)
                                                            {
                                                                oMcoRsfMonth.dossier.rsfs.Add(line);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            records.Add(this.CreateRecord(line, fileCopy, "FINESS_TYP_ERR", "F_PMSI_ET_TYP_REC_D_1_N",
                                                            $"FINESS_PMSI: {line.Substring(PositionRsfC.FinessPmsi(line.Length), 9)} invalide pour l'établissement {McoInfos.RsfOqn.FinessRsf}!"));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        var lgs = string.Empty;
                                                        for (int l = 0; l < irsflng.Count(); l++)
                                                        {
                                                            lgs = lgs + string.Format("{0}>{1}<", l > 0 ? " ou " : "", irsflng[l]);
                                                        }
                                                        records.Add(this.CreateRecord(line, fileCopy, "TYP_REC_A_ERR", @"TYP_REC_D_2",
                                                         $"Longueur de ligne {line.Length} différente de {lgs}!"));
                                                    }
                                                }
                                                else
                                                {
                                                    records.Add(this.CreateRecord(line, fileCopy, "TYP_REC_B_REF_ERR", string.Empty,
                                                     string.Empty));
                                                }
                                                break;

                                            // Same chain of checks as for B, with the offsets
                                            // taken from PositionRsfH.
                                            case "H":
                                                irsflng = this.GetRsfRefLength(line, dtmois);
                                                if (irsflng.Count() > 0)
                                                {
                                                    if (irsflng.Contains(line.Length))
                                                    {
                                                        if (line.Substring(PositionRsfH.FinessPmsi(line.Length), 9) == McoInfos.RsfOqn.FinessRsf)
                                                        {
                                                            // A mismatched or unset month drops the line with no
                                                            // error record.
                                                            if (line.Substring(PositionRsfH.NumFact(line.Length), 9).Trim().PadLeft(9, ' ') == month)
                                                            {
                                                                oMcoRsfMonth.dossier.rsfs.Add(line);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            records.Add(this.CreateRecord(line, fileCopy, "FINESS_TYP_ERR", "F_PMSI_ET_TYP_REC_D_1_N",
                                                            $"FINESS_PMSI: {line.Substring(PositionRsfH.FinessPmsi(line.Length), 9)} invalide pour l'établissement {McoInfos.RsfOqn.FinessRsf}!"));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        var lgs = string.Empty;
                                                        for (int l = 0; l < irsflng.Count(); l++)
                                                        {
                                                            lgs = lgs + string.Format("{0}>{1}<", l > 0 ? " ou " : "", irsflng[l]);
                                                        }
                                                        records.Add(this.CreateRecord(line, fileCopy, "TYP_REC_A_ERR", @"TYP_REC_D_2",
                                                         $"Longueur de ligne {line.Length} différente de {lgs}!"));
                                                    }
                                                }
                                                else
                                                {
                                                    records.Add(this.CreateRecord(line, fileCopy, "TYP_REC_B_REF_ERR", string.Empty,
                                                     string.Empty));
                                                }
                                                break;

                                            // Same chain of checks as for B, with the offsets
                                            // taken from PositionRsfI.
                                            case "I":
                                                irsflng = this.GetRsfRefLength(line, dtmois);
                                                if (irsflng.Count() > 0)
                                                {
                                                    if (irsflng.Contains(line.Length))
                                                    {
                                                        if (line.Substring(PositionRsfI.FinessPmsi(line.Length), 9) == McoInfos.RsfOqn.FinessRsf)
                                                        {
                                                            if (line.Substring(PositionRsfI.NumFact(line.Length), 9).Trim().PadLeft(9, ' ') == month)
                                                            {
                                                                oMcoRsfMonth.dossier.rsfs.Add(line);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            records.Add(this.CreateRecord(line, fileCopy, "FINESS_TYP_ERR", "F_PMSI_ET_TYP_REC_D_1_N",
                                                            $"FINESS_PMSI: {line.Substring(PositionRsfI.FinessPmsi(line.Length), 9)} invalide pour l'établissement {McoInfos.RsfOqn.FinessRsf}!"));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        var lgs = string.Empty;
                                                        for (int l = 0; l < irsflng.Count(); l++)
                                                        {
                                                            lgs = lgs + string.Format("{0}>{1}<", l > 0 ? " ou " : "", irsflng[l]);
                                                        }
                                                        records.Add(this.CreateRecord(line, fileCopy, "TYP_REC_A_ERR", @"TYP_REC_D_2",
                                                         $"Longueur de ligne {line.Length} différente de {lgs}!"));
                                                    }
                                                }
                                                else
                                                {
                                                    records.Add(this.CreateRecord(line, fileCopy, "TYP_REC_B_REF_ERR", string.Empty,
                                                     string.Empty));
                                                }
                                                break;

                                            // Same chain of checks as for B, with the offsets
                                            // taken from PositionRsfL.
                                            case "L":
                                                irsflng = this.GetRsfRefLength(line, dtmois);
                                                if (irsflng.Count() > 0)
                                                {
                                                    if (irsflng.Contains(line.Length))
                                                    {
                                                        if (line.Substring(PositionRsfL.FinessPmsi(line.Length), 9) == McoInfos.RsfOqn.FinessRsf)
                                                        {
                                                            if (line.Substring(PositionRsfL.NumFact(line.Length), 9).Trim().PadLeft(9, ' ') == month)
                                                            {
                                                                oMcoRsfMonth.dossier.rsfs.Add(line);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            records.Add(this.CreateRecord(line, fileCopy, "FINESS_TYP_ERR", "F_PMSI_ET_TYP_REC_D_1_N",
                                                            $"FINESS_PMSI: {line.Substring(PositionRsfL.FinessPmsi(line.Length), 9)} invalide pour l'établissement {McoInfos.RsfOqn.FinessRsf}!"));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        var lgs = string.Empty;
                                                        for (int l = 0; l < irsflng.Count(); l++)
                                                        {
                                                            lgs = lgs + string.Format("{0}>{1}<", l > 0 ? " ou " : "", irsflng[l]);
                                                        }
                                                        records.Add(this.CreateRecord(line, fileCopy, "TYP_REC_A_ERR", @"TYP_REC_D_2",
                                                         $"Longueur de ligne {line.Length} différente de {lgs}!"));
                                                    }
                                                }
                                                else
                                                {
                                                    records.Add(this.CreateRecord(line, fileCopy, "TYP_REC_B_REF_ERR", string.Empty,
                                                     string.Empty));
                                                }
                                                break;

                                            // Same chain of checks as for B, with the offsets
                                            // taken from PositionRsfM.
                                            case "M":

                                                irsflng = this.GetRsfRefLength(line, dtmois);
                                                if (irsflng.Count() > 0)
                                                {
                                                    if (irsflng.Contains(line.Length))
                                                    {
                                                        if (line.Substring(PositionRsfM.FinessPmsi(line.Length), 9) == McoInfos.RsfOqn.FinessRsf)
                                                        {
                                                            if (line.Substring(PositionRsfM.NumFact(line.Length), 9).Trim().PadLeft(9, ' ') == month)
                                                            {
                                                                oMcoRsfMonth.dossier.rsfs.Add(line);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            records.Add(this.CreateRecord(line, fileCopy, "FINESS_TYP_ERR", "F_PMSI_ET_TYP_REC_D_1_N",
                                                            $"FINESS_PMSI: {line.Substring(PositionRsfM.FinessPmsi(line.Length), 9)} invalide pour l'établissement {McoInfos.RsfOqn.FinessRsf}!"));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        var lgs = string.Empty;
                                                        for (int l = 0; l < irsflng.Count(); l++)
                                                        {
                                                            lgs = lgs + string.Format("{0}>{1}<", l > 0 ? " ou " : "", irsflng[l]);
                                                        }
                                                        records.Add(this.CreateRecord(line, fileCopy, "TYP_REC_A_ERR", @"TYP_REC_D_2",
                                                         $"Longueur de ligne {line.Length} différente de {lgs}!"));
                                                    }
                                                }
                                                else
                                                {
                                                    records.Add(this.CreateRecord(line, fileCopy, "TYP_REC_B_REF_ERR", string.Empty,
                                                     string.Empty));
                                                }
                                                break;

                                            // Same chain of checks as for B, with the offsets
                                            // taken from PositionRsfP; this is the last type
                                            // handled, so other type characters go nowhere.
                                            case "P":
                                                irsflng = this.GetRsfRefLength(line, dtmois);
                                                if (irsflng.Count() > 0)
                                                {
                                                    if (irsflng.Contains(line.Length))
                                                    {
                                                        if (line.Substring(PositionRsfP.FinessPmsi(line.Length), 9) == McoInfos.RsfOqn.FinessRsf)
                                                        {
                                                            if (line.Substring(PositionRsfP.NumFact(line.Length), 9).Trim().PadLeft(9, ' ') == month)
                                                            {
                                                                oMcoRsfMonth.dossier.rsfs.Add(line);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            records.Add(this.CreateRecord(line, fileCopy, "FINESS_TYP_ERR", "F_PMSI_ET_TYP_REC_D_1_N",
                                                            $"FINESS_PMSI: {line.Substring(PositionRsfP.FinessPmsi(line.Length), 9)} invalide pour l'établissement {McoInfos.RsfOqn.FinessRsf}!"));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        var lgs = string.Empty;
                                                        for (int l = 0; l < irsflng.Count(); l++)
                                                        {
                                                            lgs = lgs + string.Format("{0}>{1}<", l > 0 ? " ou " : "", irsflng[l]);
                                                        }
                                                        records.Add(this.CreateRecord(line, fileCopy, "TYP_REC_A_ERR", @"TYP_REC_D_2",
                                                         $"Longueur de ligne {line.Length} différente de {lgs}!"));
                                                    }
                                                }
                                                else
                                                {
                                                    // The missing-reference error here also carries the
                                                    // TYP_REC_B_REF_ERR code.
                                                    records.Add(this.CreateRecord(line, fileCopy, "TYP_REC_B_REF_ERR", string.Empty,
                                                     string.Empty));
                                                }
                                                break;
                                        }
                                    }
                                }

                                // The last case has no following header to trigger its write, so
                                // it is flushed here if an accepted header is still pending. This
                                // also runs when the loop stopped on the error cap, though the
                                // file is then replaced below.
                                if (month != string.Empty)
                                {
                                    outputString = JsonConvert.SerializeObject(oMcoRsfMonth);
                                    // isFirst chooses the leading comma as in case A, and it needs
                                    // no update because nothing is written after this.
                                    jsonWriter.WriteRaw((!isFirst ? "," : string.Empty) + outputString);
                                }
                                // Closes the array, so when no case was written in between the
                                // file holds just [].
                                jsonWriter.WriteEndArray();
                            }
                        }
                    }
                }
                // Reaching the error cap discards every case collected so far. The file is deleted
                // and rewritten as an empty JSON array, so an input read only in part never yields
                // a partial output.
                if (records.Count() >= DruidesInfos.NbErrAgregMax && File.Exists(McoInfos.RsfOqn.FichierRegroupRsfDialyses))
                {
                    File.Delete(McoInfos.RsfOqn.FichierRegroupRsfDialyses);

                    // With append set to false, the StreamWriter creates or overwrites the file at
                    // the same path.
                    using (
                         StreamWriter sitJsonWriter = new StreamWriter(
                             McoInfos.RsfOqn.FichierRegroupRsfDialyses, false, this.utf8WithoutBom
                       )
                    )
                    {
                        using (
                            JsonTextWriter jsonWriter = new JsonTextWriter(
                                sitJsonWriter
                            )
                        )
                        {
                            jsonWriter.WriteStartArray();
                            jsonWriter.WriteEndArray();
                        }
                    }

                }

                // Runs after every writer has been disposed, so the complete JSON, or the empty
                // array, is on disk when it is compressed.
                Compress.CompressFile(McoInfos.RsfOqn.FichierRegroupRsfDialyses, ".gz", true);

                // Only error records are returned, while the cases go to the JSON file. An empty
                // list means every non-empty line was either kept or dropped silently.
                return records;

            }
            catch (Exception ex)
            {
                // Uses the inner exception's message when there is one, otherwise the exception's
                // own. The new Exception carries only that text and does not attach the exception
                // that was caught.
                throw new Exception($"Exception regroupement Dialyse: {Environment.NewLine} {(ex.InnerException ?? ex).Message}");
            }
            finally
            {
                dic.Clear();
                dic = null;
                // Runs on success and on failure, so the intermediate file written by
                // Utils.any2ansi is removed either way.
                if (File.Exists(McoInfos.RsfOqn.FichierRsfDialysesAnsi))
                    File.Delete(McoInfos.RsfOqn.FichierRsfDialysesAnsi);
            }
        }
    }
}
