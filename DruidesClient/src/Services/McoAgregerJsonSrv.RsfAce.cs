/*
 * Reads an RSF ACE file line by line, groups each accepted A line with the B, C, H, L, M and P
 * lines that follow it into one McoRsfAce object, and streams these objects as a JSON array into
 * FichierRegroupRsfAce. Each line's length is checked against the reference lengths from
 * GetRsfAceRefLength, its PMSI FINESS against DruidesInfos.FinessPmsi, and a detail line's entry
 * number against that of the open A line. Each failed check becomes a Record built by
 * CreateRecord, and those records are returned. The A line's release date drives the length checks
 * of the detail lines after it, so line order matters. Once the error limit is reached, reading
 * stops and the JSON output is replaced by an empty array before compression.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using DruidesClient.Common;
using Newtonsoft.Json;
using DruidesClient.Models;
using Common;
using System.Runtime.CompilerServices;
using System.IO.Compression;

namespace DruidesClient.Services
{
    public partial class McoAgregerJsonSrv
    {
        /// <summary>
        /// The attribute keeps the JIT from inlining this method. The method works through a
        /// temporary copy made by Utils.any2ansi and deletes that copy in the finally block. Valid
        /// invoices go only to the JSON file; the returned list holds only rejected lines. The list
        /// can be empty even when the file holds invoices, and a hit error limit leaves the file as
        /// an empty array.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Record> AgregerRsfAceToJson()
        {
            Dictionary<String, double> stats = new Dictionary<String, double>();
            var tsDebutAgreg = DateTime.Now;
            var records = new List<Record>();
            var scheduler = (SynchronizationContext.Current == null) ? TaskScheduler.Current : TaskScheduler.FromCurrentSynchronizationContext();
            // strStructRsfAce holds the current line after cleaning, and strJsonRsfAce the
            // serialized text of one finished invoice.
            string strJsonRsfAce, strStructRsfAce = ""; //nullable
            // Replaced on each line with the lengths that GetRsfAceRefLength accepts for that
            // line.
            List<int> reflength;
            // Comma-separated list of expected lengths, rebuilt only for the length error message.
            var sbrsf = "";
            // The one-character record type read from each line, which selects the switch branch.
            string oldtype;
            // Counts every line read, empty ones included, so it gives the line's position in the
            // file.
            int noligne = 0;
            // Line number of the last accepted A line, used as the second part of identfacture.
            int lastnoligneid = 0;
            // Normalized entry number of the last accepted A line; every detail line must match it
            // exactly.
            var lastidnum0 = "";
            // Carries the A line's date across the detail lines that follow, since they have no
            // date of their own here.
            string dateSortieAsString = "";
            DateTime dateOut;
            // The invoice being built. It is set to null once written, and stays null until
            // another A line is accepted.
            var mcoRsfAce = new McoRsfAce();
            // Tracks whether an invoice has already been written, so a comma goes before every
            // element but the first.
            bool isFirst = true;
            // This same text is passed as the second argument of every CreateRecord call below.
            string MessageDruidesAnonyme = "Désanonymisation des texte libres à faire";
            // The same encoding object is used by the reader and by both writers, so neither
            // output file starts with a BOM.
            var encoding = new UTF8Encoding(false); //UTF-8 sans BOM
            try
            {
                // A copy left over from an earlier run is removed before any2ansi writes a new
                // one.
                if (File.Exists(McoInfos.RsfAce.FichierRsfAceAnsi))
                {
                    File.Delete(McoInfos.RsfAce.FichierRsfAceAnsi);
                }
                // The input file is not read directly. Only the copy that any2ansi writes is
                // opened below.
                Utils.any2ansi(McoInfos.RsfAce.FichierRsfAce, McoInfos.RsfAce.FichierRsfAceAnsi);
                // The copy is read back with the UTF-8 encoding declared above.
                using (var reader = new StreamReader(McoInfos.RsfAce.FichierRsfAceAnsi, encoding))
                {
                    // Any earlier JSON output and its compressed form are removed, so a failure in
                    // this run leaves no stale result.
                    if (File.Exists(McoInfos.RsfAce.FichierRegroupRsfAce))
                    {
                        File.Delete(McoInfos.RsfAce.FichierRegroupRsfAce);
                    }
                    if (File.Exists(McoInfos.RsfAce.FichierRegroupRsfAceGZip))
                    {
                        File.Delete(McoInfos.RsfAce.FichierRegroupRsfAceGZip);
                    }
                    // FileMode.Create creates the file, or empties it if it already exists. Three
                    // writers are stacked: the file stream, the text writer, and the JSON writer.
                    using (FileStream file = File.Open(McoInfos.RsfAce.FichierRegroupRsfAce, FileMode.Create))
                    using (StreamWriter swriter = new StreamWriter(file, encoding))
                    using (var writer = new JsonTextWriter(swriter))
                    {
                        JsonSerializerSettings pJsonSettings = new JsonSerializerSettings()
                        {
                            // Don't write nulls, though. They aren't impactful
                            NullValueHandling = NullValueHandling.Ignore
                        };
                        // Each invoice below is serialized with JsonConvert.SerializeObject.
                        var serializer = JsonSerializer.Create(pJsonSettings);
                        // The array is opened here, each invoice is appended with WriteRaw, and
                        // the array is closed after the loop. This lets the output be streamed
                        // without holding all invoices in memory.
                        writer.WriteStartArray();
                        // The loop ends at end of file or once the error count reaches
                        // DruidesInfos.NbErrAgregMax, whichever comes first. Any invoice still
                        // open is written after the loop in both cases.
                        while ((strStructRsfAce = reader.ReadLine()) != null && records.Count < DruidesInfos.NbErrAgregMax)
                        {
                            // Regex.Split on runs of control characters and joining the pieces
                            // drops those characters. A leading U+FEFF is then trimmed. Everything
                            // after this reads positions in the cleaned line, so its length is the
                            // one compared against the reference lengths.
                            strStructRsfAce = String.Join("", Regex.Split(strStructRsfAce, @"\p{Cc}+")).TrimStart('\ufeff');
                            // The counter goes up before the empty-line test, so blank lines still
                            // move the line numbers used in identfacture.
                            noligne += 1;
                            // A line that is empty after cleaning is skipped without an error
                            // record.
                            if (strStructRsfAce.Length > 0)
                            {
                                // The type position always comes from PositionRsfAceA.TypeEnreg,
                                // for every record type, and is worked out from the line's length.
                                // If the line is too short for that position, Substring throws and
                                // the run ends through the catch below.
                                oldtype = strStructRsfAce.Substring(SharedAce.Utils.PositionRsfAceA.TypeEnreg(strStructRsfAce.Length), 1);
                                // A type letter other than A, B, C, H, L, M or P matches no case,
                                // so the line is ignored and no record is produced.
                                switch (oldtype)
                                {
                                    case "A":
                                        // A new A line closes the invoice that was open.
                                        // lastidnum0 only becomes non-empty after an accepted A
                                        // line, and keeps its value after a rejected one while no
                                        // invoice is open (mcoRsfAce null). The open invoice is
                                        // written out before any check on the new A line, so it is
                                        // saved even if the new header is then rejected.
                                        if (lastidnum0 != String.Empty && mcoRsfAce != null) // On a fini le traitement de l'ancien 0 on peut le sérialiser en Json et le sauver
                                        {
                                            // The open invoice is turned into one JSON object
                                            // holding its identfacture and all the lines gathered
                                            // into rsfaces.
                                            strJsonRsfAce = JsonConvert.SerializeObject(mcoRsfAce);
                                            // WriteRaw inserts the text as it is, so the separator
                                            // is added by hand. With three invoices the output is
                                            // [a,b,c].
                                            writer.WriteRaw((!isFirst ? "," : string.Empty) + strJsonRsfAce);
                                            isFirst = false;
                                            mcoRsfAce = null;
                                        }
                                        //Traitement du RSF A
                                        dateSortieAsString = strStructRsfAce.Substring(SharedAce.Utils.PositionRsfAceA.DateSortie(strStructRsfAce.Length), 8);
                                        // The date must parse exactly as day, month and four-digit
                                        // year with the invariant culture. A string such as
                                        // 31022024 is not a real date and fails. On failure,
                                        // dateSortieAsString keeps the raw, unreordered
                                        // characters, and later detail lines pass these to
                                        // GetRsfAceRefLength.
                                        if (DateTime.TryParseExact(dateSortieAsString, "ddMMyyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateOut))
                                        {
                                            // The date is reordered from day-month-year to
                                            // year-month-day: the 8 characters are taken as 4-7,
                                            // 2-3, 0-1. For example, 15032024 becomes 20240315.
                                            // This reordered string is what
                                            // GetRsfAceRefLength receives, and dateSortieAsString
                                            // keeps this value for the detail lines that follow.
                                            dateSortieAsString = dateSortieAsString.Substring(4, 4) + dateSortieAsString.Substring(2, 2) + dateSortieAsString.Substring(0, 2);
                                            // This branch does not test for an empty list. If
                                            // GetRsfAceRefLength returns no lengths, Contains is
                                            // false and the line gets the bad-length error with an
                                            // empty list of expected lengths.
                                            reflength = GetRsfAceRefLength(strStructRsfAce, dateSortieAsString);
                                            // The cleaned line's length must equal one of the
                                            // reference lengths exactly. It is not enough for it
                                            // to fall within a range.
                                            if (reflength.Contains(strStructRsfAce.Length))
                                            {
                                                // The 9 characters are compared as they are, with no
                                                // trimming, against the expected FINESS.
                                                if (strStructRsfAce.Substring(SharedAce.Utils.PositionRsfAceA.FinessPmsi(strStructRsfAce.Length), 9) == DruidesInfos.FinessPmsi)
                                                {
                                                    // A fresh object and list are created for each
                                                    // accepted A line, so lines never leak from one
                                                    // invoice into the next.
                                                    mcoRsfAce = new McoRsfAce();
                                                    mcoRsfAce.rsfaces = new List<String>();
                                                    // Trim followed by PadLeft(9) makes the number's
                                                    // form the same whatever spacing was used around it.
                                                    // For example, both "12345    " and "    12345"
                                                    // become "    12345". Detail lines get the same
                                                    // treatment, so the comparison ignores spacing.
                                                    lastidnum0 = strStructRsfAce.Substring(SharedAce.Utils.PositionRsfAceA.NumEntree(strStructRsfAce.Length), 9).Trim().PadLeft(9, ' ');
                                                    lastnoligneid = noligne;
                                                    mcoRsfAce.identfacture = lastidnum0 + "-" + lastnoligneid.ToString().PadLeft(8, '0');
                                                    // The A line itself is the first element of rsfaces,
                                                    // and the detail lines are added after it in file
                                                    // order.
                                                    mcoRsfAce.rsfaces.Add(strStructRsfAce);
                                                }
                                                else
                                                {
                                                    // A wrong FINESS rejects the header. mcoRsfAce stays
                                                    // null if an invoice was open before, so the detail
                                                    // lines that follow are then reported as lines
                                                    // without an A.
                                                    records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.Num0MauvFiness, RsfDescErrors.Num0MauvFiness,
                                                                                String.Format(Messages.RsfAceMauvPmsiFineness, strStructRsfAce.Substring(SharedAce.Utils.PositionRsfAceA.FinessPmsi(strStructRsfAce.Length), 9), DruidesInfos.FinessPmsi)));

                                                }
                                            }
                                            else
                                            {
                                                // The expected lengths are joined with commas for
                                                // the message. For example, a list of 120 and 128
                                                // gives "120,128".
                                                sbrsf = "";
                                                for (var i = 0; i < reflength.Count(); i++)
                                                {
                                                    sbrsf += String.Format("{0}{1}", i > 0 ? "," : "", reflength[i]);
                                                }
                                                records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.Num0MauvLg, RsfDescErrors.Num0MauvLg, string.Format(Messages.RsfAceBadLength, strStructRsfAce.Length, sbrsf)));
                                            }
                                        }
                                        else
                                        {
                                            // The error message shows the raw 8 characters that
                                            // could not be read as a date.
                                            records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.Num0MauvFormatLg, RsfDescErrors.Num0MauvFormatLg,
                                                string.Format("Date de sortie illisible {0} nécessaire pour un test longueur RSS", dateSortieAsString)));
                                        }
                                        // When the A line is rejected, lastidnum0 and
                                        // lastnoligneid keep the values of the previous accepted A
                                        // line.
                                        break;
                                    case "B":
                                        // The reference lengths depend on the date of the last A
                                        // line read. The A line's length, not the B line's own,
                                        // decides which date is used for the check.
                                        reflength = GetRsfAceRefLength(strStructRsfAce, dateSortieAsString);
                                        // An empty list of lengths gets the NumBnoA code, the same
                                        // code used for a detail line that has no open invoice.
                                        if (reflength.Count > 0)
                                        {
                                            // The detail line's length must be one of the listed
                                            // values, with the same exact-match rule as for A
                                            // lines.
                                            if (reflength.Contains(strStructRsfAce.Length))
                                            {
                                                // The FINESS position is read from PositionRsfAceB
                                                // for this line's length, then compared over 9
                                                // characters.
                                                if (strStructRsfAce.Substring(SharedAce.Utils.PositionRsfAceB.FinessPmsi(strStructRsfAce.Length), 9) == DruidesInfos.FinessPmsi)
                                                {
                                                    // The entry number is normalized the same way as on
                                                    // the A line, then compared with lastidnum0. Before
                                                    // any A line is accepted, lastidnum0 is empty, so a
                                                    // padded 9-character number can never match it.
                                                    if (strStructRsfAce.Substring(SharedAce.Utils.PositionRsfAceB.NumEntree(strStructRsfAce.Length), 9).Trim().PadLeft(9, ' ') == lastidnum0)
                                                    {
                                                        // mcoRsfAce can be null here when the last A line
                                                        // with this entry number was written out and a later
                                                        // A line was rejected. The number still matches, but
                                                        // there is no invoice to attach the line to.
                                                        if (mcoRsfAce != null)
                                                        {
                                                            // The line is added to the open invoice and is
                                                            // written out only when that invoice is closed.
                                                            mcoRsfAce.rsfaces.Add(strStructRsfAce);
                                                        }
                                                        else
                                                        {
                                                            records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.NumBnoA, RsfDescErrors.NumBnoA, RsfDescErrors.NumBnoA));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A number that differs from the open A line's is
                                                        // reported as a line without an A, even if an
                                                        // invoice is open.
                                                        records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.NumBnoA, RsfDescErrors.NumBnoA, RsfDescErrors.NumBnoA));
                                                    }
                                                }
                                                else
                                                {
                                                    // A detail line with a different FINESS is reported
                                                    // with the same error code that A lines use.
                                                    records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.Num0MauvFiness, RsfDescErrors.Num0MauvFiness,
                                                                                String.Format(Messages.RsfAceMauvPmsiFineness, strStructRsfAce.Substring(SharedAce.Utils.PositionRsfAceB.FinessPmsi(strStructRsfAce.Length), 9), DruidesInfos.FinessPmsi)));

                                                }
                                            }
                                            else
                                            {
                                                sbrsf = "";
                                                for (var i = 0; i < reflength.Count(); i++)
                                                {
                                                    sbrsf += String.Format("{0}{1}", i > 0 ? "," : "", reflength[i]);
                                                }
                                                // The detail branches reuse the Num0MauvLg codes for
                                                // a length error.
                                                records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.Num0MauvLg, RsfDescErrors.Num0MauvLg, string.Format(Messages.RsfAceBadLength, strStructRsfAce.Length, sbrsf)));
                                            }
                                        }
                                        else
                                        {
                                            records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.NumBnoA, RsfDescErrors.NumBnoA, RsfDescErrors.NumBnoA));
                                        }
                                        break;
                                    // C lines go through the same checks as B lines, in the same
                                    // order. Only the positions change, read from PositionRsfAceC.
                                    case "C":
                                        reflength = GetRsfAceRefLength(strStructRsfAce, dateSortieAsString);
                                        if (reflength.Count > 0)
                                        {
                                            if (reflength.Contains(strStructRsfAce.Length))
                                            {
                                                if (strStructRsfAce.Substring(SharedAce.Utils.PositionRsfAceC.FinessPmsi(strStructRsfAce.Length), 9) == DruidesInfos.FinessPmsi)
                                                {
                                                    // Like the B branch, this match depends on
                                                    // lastidnum0 from the most recent accepted A line.
                                                    if (strStructRsfAce.Substring(SharedAce.Utils.PositionRsfAceC.NumEntree(strStructRsfAce.Length), 9).Trim().PadLeft(9, ' ') == lastidnum0)
                                                    {
                                                        if (mcoRsfAce != null)
                                                        {
                                                            mcoRsfAce.rsfaces.Add(strStructRsfAce);
                                                        }
                                                        else
                                                        {
                                                            records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.NumBnoA, RsfDescErrors.NumBnoA, RsfDescErrors.NumBnoA));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.NumBnoA, RsfDescErrors.NumBnoA, RsfDescErrors.NumBnoA));
                                                    }
                                                }
                                                else
                                                {
                                                    records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.Num0MauvFiness, RsfDescErrors.Num0MauvFiness,
                                                                                String.Format(Messages.RsfAceMauvPmsiFineness, strStructRsfAce.Substring(SharedAce.Utils.PositionRsfAceC.FinessPmsi(strStructRsfAce.Length), 9), DruidesInfos.FinessPmsi)));

                                                }
                                            }
                                            else
                                            {
                                                sbrsf = "";
                                                for (var i = 0; i < reflength.Count(); i++)
                                                {
                                                    sbrsf += String.Format("{0}{1}", i > 0 ? "," : "", reflength[i]);
                                                }
                                                records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.Num0MauvLg, RsfDescErrors.Num0MauvLg, string.Format(Messages.RsfAceBadLength, strStructRsfAce.Length, sbrsf)));
                                            }
                                        }
                                        else
                                        {
                                            records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.NumBnoA, RsfDescErrors.NumBnoA, RsfDescErrors.NumBnoA));
                                        }
                                        break;
                                    // H lines repeat the B checks, with positions from
                                    // PositionRsfAceH.
                                    case "H":
                                        reflength = GetRsfAceRefLength(strStructRsfAce, dateSortieAsString);
                                        if (reflength.Count > 0)
                                        {
                                            if (reflength.Contains(strStructRsfAce.Length))
                                            {
                                                if (strStructRsfAce.Substring(SharedAce.Utils.PositionRsfAceH.FinessPmsi(strStructRsfAce.Length), 9) == DruidesInfos.FinessPmsi)
                                                {
                                                    // A match only attaches the line if an invoice is
                                                    // still open, as tested next.
                                                    if (strStructRsfAce.Substring(SharedAce.Utils.PositionRsfAceH.NumEntree(strStructRsfAce.Length), 9).Trim().PadLeft(9, ' ') == lastidnum0)
                                                    {
                                                        if (mcoRsfAce != null)
                                                        {
                                                            mcoRsfAce.rsfaces.Add(strStructRsfAce);
                                                        }
                                                        else
                                                        {
                                                            records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.NumBnoA, RsfDescErrors.NumBnoA, RsfDescErrors.NumBnoA));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.NumBnoA, RsfDescErrors.NumBnoA, RsfDescErrors.NumBnoA));
                                                    }
                                                }
                                                else
                                                {
                                                    records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.Num0MauvFiness, RsfDescErrors.Num0MauvFiness,
                                                                                String.Format(Messages.RsfAceMauvPmsiFineness, strStructRsfAce.Substring(SharedAce.Utils.PositionRsfAceH.FinessPmsi(strStructRsfAce.Length), 9), DruidesInfos.FinessPmsi)));

                                                }
                                            }
                                            else
                                            {
                                                sbrsf = "";
                                                for (var i = 0; i < reflength.Count(); i++)
                                                {
                                                    sbrsf += String.Format("{0}{1}", i > 0 ? "," : "", reflength[i]);
                                                }
                                                records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.Num0MauvLg, RsfDescErrors.Num0MauvLg, string.Format(Messages.RsfAceBadLength, strStructRsfAce.Length, sbrsf)));
                                            }
                                        }
                                        else
                                        {
                                            records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.NumBnoA, RsfDescErrors.NumBnoA, RsfDescErrors.NumBnoA));
                                        }
                                        break;
                                    // L lines repeat the B checks, with positions from
                                    // PositionRsfAceL.
                                    case "L":
                                        reflength = GetRsfAceRefLength(strStructRsfAce, dateSortieAsString);
                                        if (reflength.Count > 0)
                                        {
                                            if (reflength.Contains(strStructRsfAce.Length))
                                            {
                                                if (strStructRsfAce.Substring(SharedAce.Utils.PositionRsfAceL.FinessPmsi(strStructRsfAce.Length), 9) == DruidesInfos.FinessPmsi)
                                                {
                                                    // The number is normalized the same way and compared
                                                    // with the last accepted A line.
                                                    if (strStructRsfAce.Substring(SharedAce.Utils.PositionRsfAceL.NumEntree(strStructRsfAce.Length), 9).Trim().PadLeft(9, ' ') == lastidnum0)
                                                    {
                                                        if (mcoRsfAce != null)
                                                        {
                                                            mcoRsfAce.rsfaces.Add(strStructRsfAce);
                                                        }
                                                        else
                                                        {
                                                            records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.NumBnoA, RsfDescErrors.NumBnoA, RsfDescErrors.NumBnoA));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.NumBnoA, RsfDescErrors.NumBnoA, RsfDescErrors.NumBnoA));
                                                    }
                                                }
                                                else
                                                {
                                                    records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.Num0MauvFiness, RsfDescErrors.Num0MauvFiness,
                                                                                String.Format(Messages.RsfAceMauvPmsiFineness, strStructRsfAce.Substring(SharedAce.Utils.PositionRsfAceL.FinessPmsi(strStructRsfAce.Length), 9), DruidesInfos.FinessPmsi)));

                                                }
                                            }
                                            else
                                            {
                                                sbrsf = "";
                                                for (var i = 0; i < reflength.Count(); i++)
                                                {
                                                    sbrsf += String.Format("{0}{1}", i > 0 ? "," : "", reflength[i]);
                                                }
                                                records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.Num0MauvLg, RsfDescErrors.Num0MauvLg, string.Format(Messages.RsfAceBadLength, strStructRsfAce.Length, sbrsf)));
                                            }
                                        }
                                        else
                                        {
                                            records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.NumBnoA, RsfDescErrors.NumBnoA, RsfDescErrors.NumBnoA));
                                        }
                                        break;
                                    // M lines repeat the B checks, with positions from
                                    // PositionRsfAceM.
                                    case "M":
                                        reflength = GetRsfAceRefLength(strStructRsfAce, dateSortieAsString);
                                        if (reflength.Count > 0)
                                        {
                                            if (reflength.Contains(strStructRsfAce.Length))
                                            {
                                                if (strStructRsfAce.Substring(SharedAce.Utils.PositionRsfAceM.FinessPmsi(strStructRsfAce.Length), 9) == DruidesInfos.FinessPmsi)
                                                {
                                                    // The number is normalized the same way and compared
                                                    // with the last accepted A line.
                                                    if (strStructRsfAce.Substring(SharedAce.Utils.PositionRsfAceM.NumEntree(strStructRsfAce.Length), 9).Trim().PadLeft(9, ' ') == lastidnum0)
                                                    {
                                                        if (mcoRsfAce != null)
                                                        {
                                                            mcoRsfAce.rsfaces.Add(strStructRsfAce);
                                                        }
                                                        else
                                                        {
                                                            records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.NumBnoA, RsfDescErrors.NumBnoA, RsfDescErrors.NumBnoA));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.NumBnoA, RsfDescErrors.NumBnoA, RsfDescErrors.NumBnoA));
                                                    }
                                                }
                                                else
                                                {
                                                    records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.Num0MauvFiness, RsfDescErrors.Num0MauvFiness,
                                                                                String.Format(Messages.RsfAceMauvPmsiFineness, strStructRsfAce.Substring(SharedAce.Utils.PositionRsfAceM.FinessPmsi(strStructRsfAce.Length), 9), DruidesInfos.FinessPmsi)));

                                                }
                                            }
                                            else
                                            {
                                                sbrsf = "";
                                                for (var i = 0; i < reflength.Count(); i++)
                                                {
                                                    sbrsf += String.Format("{0}{1}", i > 0 ? "," : "", reflength[i]);
                                                }
                                                records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.Num0MauvLg, RsfDescErrors.Num0MauvLg, string.Format(Messages.RsfAceBadLength, strStructRsfAce.Length, sbrsf)));
                                            }
                                        }
                                        else
                                        {
                                            records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.NumBnoA, RsfDescErrors.NumBnoA, RsfDescErrors.NumBnoA));
                                        }
                                        break;
                                    // P lines repeat the B checks, with positions from
                                    // PositionRsfAceP.
                                    case "P":
                                        reflength = GetRsfAceRefLength(strStructRsfAce, dateSortieAsString);
                                        if (reflength.Count > 0)
                                        {
                                            if (reflength.Contains(strStructRsfAce.Length))
                                            {
                                                if (strStructRsfAce.Substring(SharedAce.Utils.PositionRsfAceP.FinessPmsi(strStructRsfAce.Length), 9) == DruidesInfos.FinessPmsi)
                                                {
                                                    // The number is normalized the same way and compared
                                                    // with the last accepted A line.
                                                    if (strStructRsfAce.Substring(SharedAce.Utils.PositionRsfAceP.NumEntree(strStructRsfAce.Length), 9).Trim().PadLeft(9, ' ') == lastidnum0)
                                                    {
                                                        if (mcoRsfAce != null)
                                                        {
                                                            mcoRsfAce.rsfaces.Add(strStructRsfAce);
                                                        }
                                                        else
                                                        {
                                                            records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.NumBnoA, RsfDescErrors.NumBnoA, RsfDescErrors.NumBnoA));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.NumBnoA, RsfDescErrors.NumBnoA, RsfDescErrors.NumBnoA));
                                                    }
                                                }
                                                else
                                                {
                                                    records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.Num0MauvFiness, RsfDescErrors.Num0MauvFiness,
                                                                                String.Format(Messages.RsfAceMauvPmsiFineness, strStructRsfAce.Substring(SharedAce.Utils.PositionRsfAceP.FinessPmsi(strStructRsfAce.Length), 9), DruidesInfos.FinessPmsi)));

                                                }
                                            }
                                            else
                                            {
                                                sbrsf = "";
                                                for (var i = 0; i < reflength.Count(); i++)
                                                {
                                                    sbrsf += String.Format("{0}{1}", i > 0 ? "," : "", reflength[i]);
                                                }
                                                records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.Num0MauvLg, RsfDescErrors.Num0MauvLg, string.Format(Messages.RsfAceBadLength, strStructRsfAce.Length, sbrsf)));
                                            }
                                        }
                                        else
                                        {
                                            records.Add(CreateRecord(strStructRsfAce, MessageDruidesAnonyme, RsfErrors.NumBnoA, RsfDescErrors.NumBnoA, RsfDescErrors.NumBnoA));
                                        }
                                        break;
                                }
                            }
                        }
                        // The last open invoice is never closed by a following A line, so it is
                        // written here. This also happens when the loop stopped at the error
                        // limit.
                        if (mcoRsfAce != null)
                        {
                            // Both fields are set together by each accepted A line. The check
                            // writes only an object that such a line filled in.
                            if (mcoRsfAce.identfacture != null && mcoRsfAce.rsfaces != null)
                            {
                                strJsonRsfAce = JsonConvert.SerializeObject(mcoRsfAce);
                                // isFirst is not updated here because nothing is written to the
                                // array after this element.
                                writer.WriteRaw((!isFirst ? "," : string.Empty) + strJsonRsfAce);
                            }
                        }
                        // Closing the array makes the file a complete JSON document before the
                        // writers are disposed.
                        writer.WriteEndArray();
                    }
                }
                // Reaching the limit means reading stopped early, so the partial array is dropped.
                // For example, with a limit of 100 and 100 rejected lines, the file ends up
                // holding only [], even if some invoices had been written before.
                if (records.Count >= DruidesInfos.NbErrAgregMax && File.Exists(McoInfos.RsfAce.FichierRegroupRsfAce))
                {
                    //Si on a pas tronqué à clause --row c la que l'on a trop d'erreur donc on altère le json en faisante un tableau vide et pas seulement des record en erreur
                    File.Delete(McoInfos.RsfAce.FichierRegroupRsfAce);
                    // The append flag is false, so the file is rewritten from scratch.
                    using (StreamWriter swriter = new StreamWriter(McoInfos.RsfAce.FichierRegroupRsfAce, false, encoding))
                    using (var writer = new JsonTextWriter(swriter))
                    {
                        // An empty array is written so the file stays valid JSON for the
                        // compression step.
                        writer.WriteStartArray();
                        writer.WriteEndArray();
                    }
                }
                // The compression step runs whether the file holds the invoices or the empty
                // array.
                Compress.CompressFile(McoInfos.RsfAce.FichierRegroupRsfAce, "tar.gz", true);
                // Only the error records go back to the caller.
                return records;
            }
            catch (Exception e)
            {
                // The exception is thrown again to the caller, after the finally block has run.
                throw e;
            }
            finally
            {
                stats.Clear();
                stats = null;
                // The any2ansi copy is deleted whether the run succeeds or throws. The JSON output
                // file is not touched here.
                if (File.Exists(McoInfos.RsfAce.FichierRsfAceAnsi))
                {
                    File.Delete(McoInfos.RsfAce.FichierRsfAceAnsi);
                }
            }
        }

    }
}
