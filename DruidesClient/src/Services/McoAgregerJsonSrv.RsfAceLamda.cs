/*
 * Merges the fixed-width text files of one source directory into a single file, then converts it
 * into a JSON array of invoices and returns a list of rejected lines. ConcatFilesRsfAceLamda runs
 * first and writes the merged text file; AgregerRsfAceLamdaToJson then reads that file line by
 * line. Each accepted invoice header opens an invoice, and the following lines carrying the same
 * normalized entry number are attached to it. Each finished invoice is streamed as one JSON object
 * into the grouped file, which is compressed at the end. Lines that fail date, length or
 * entry-number checks become records; once their count reaches DruidesInfos.NbErrAgregMax, reading
 * stops and the grouped file is replaced by an empty array.
 */
using DruidesClient.Models;
using DruidesClient.Common;
using Newtonsoft.Json;
using Serilog;
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using SharedAce.Utils;
using System.Threading;
using Microsoft.IO;
using System.Runtime.InteropServices.ComTypes;

namespace DruidesClient.Services
{
    public partial class McoAgregerJsonSrv
    {
        /// <summary>
        /// Builds the grouped invoice file and returns the rejected lines, in a fixed order: merge
        /// the sources, delete old outputs, run one streaming pass that writes the array, replace
        /// it by an empty array if the error cap was hit, then compress. Only error records are
        /// returned; accepted lines reach the caller only through the grouped file. Exceptions from
        /// any step propagate to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Record> AgregerRsfAceLamdaToJson()
        {
            var bd = new Dictionary<string, double>();
            _d0 = DateTime.Now;

            // Holds one record per rejected line. Its count is also the stop condition of the
            // reading loop and of the empty-array replacement, both compared with
            // DruidesInfos.NbErrAgregMax.
            List<Record> records = new List<Record>();

            TaskScheduler uiScheduler;
            if (SynchronizationContext.Current != null)
                uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            else
                uiScheduler = TaskScheduler.Current;

            string resultRsfAL = String.Empty;

            string readline;
            // Accepted lengths for the current line. It is refilled by GetRsfAceRefLength for each
            // typed line, from the line itself and the date of the last header.
            List<int> longueurs = new List<int>();

            string sTypeRsf;
            // Counts non-empty lines after filtering, including lines whose type matches no case.
            // Its value when a header is read becomes that invoice's sequence suffix.
            int nbRsfEntryRead = 0;
            int nbFacture = 0;
            // Entry number of the invoice currently open, trimmed and left-padded to nine
            // characters. It stays empty until a header is accepted and is not cleared when a
            // later header is rejected.
            string identfacture = String.Empty;

            // Date taken from the last header seen. It persists across lines, so detail lines are
            // length-checked against the date of the header before them. Before any header it is
            // empty. After a header whose date fails to parse, it keeps the raw eight characters
            // rather than the reordered form.
            string sDateSortie = String.Empty;
            DateTime dtSortie;
            List<string> errs = null;
            // Invoice being built. identfacture and rsfaces are assigned by this method only when
            // a header is accepted, and a new object replaces it at each later accepted header.
            McoRsfAceLamda mcodata = new McoRsfAceLamda();
            // Stays true until the first invoice object has been written. It decides whether a
            // comma precedes the next raw JSON object, both in the loop and in the final flush.
            bool bFirstMcoData = true;
            errs = new List<string>();

            // Type label passed to every CreateRecord call, so all rejected lines from this pass
            // carry the same value.
            string typemco = VerifStringTable.Lookup(340884);



            try
            {
                // Rebuilds the single input text file from the directory before anything is read.
                // The reader opened below expects this file to exist.
                ConcatFilesRsfAceLamda();

                // Old outputs are removed first. If this run throws before compression, no grouped
                // or gzip file from an earlier run is left behind to be taken for the current
                // result.
                if (File.Exists(McoInfos.RsfAceLamda.FichierRegroupRsfAceLamda))
                    File.Delete(McoInfos.RsfAceLamda.FichierRegroupRsfAceLamda);

                if (File.Exists(McoInfos.RsfAceLamda.FichierRegroupRsfAceLamdaGZip))
                    File.Delete(McoInfos.RsfAceLamda.FichierRegroupRsfAceLamdaGZip);
                // The merged file is read as UTF-8 without a byte order mark. The grouped JSON is
                // written with the same encoding, and FileMode.Create creates the output file or
                // truncates an existing one.
                using (var streamReader = new StreamReader(McoInfos.RsfAceLamda.FichierRsfAceLamda, utf8WithoutBom))

                using (var fileStream = File.Open(McoInfos.RsfAceLamda.FichierRegroupRsfAceLamda, FileMode.Create))
                using (var streamWriter = new StreamWriter(fileStream, utf8WithoutBom))
                {
                    {

                        // The array brackets come from this writer, while the objects between them
                        // are raw text produced by JsonConvert. Disposing the writer at the end of
                        // the block closes the output before the file is checked and compressed.
                        using (JsonTextWriter writer = new JsonTextWriter(streamWriter))
                        {
                            var serializer = JsonSerializer.Create(new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

                            // Each entry is written with WriteRaw, which bypasses the writer's own
                            // state. So the comma before each entry after the first is placed by
                            // hand.
                            writer.WriteStartArray(); // On écrit le début du tableau JSON [
                            // Reads until end of file or until the rejected-record count reaches
                            // the cap. ReadLine is evaluated first, so the line read when the cap
                            // is hit is consumed but not processed.
                            while ((readline = streamReader.ReadLine()) != null && records.Count < DruidesInfos.NbErrAgregMax)
                            {
                                // Filtrer tous les caractères ayant la valeur Unicode 10 (Line feed) ou ayant une valeur Unicode de 13 (Saut de ligne).
                                readline = String.Join("", Regex.Split(readline, VerifStringTable.Lookup(340892))).TrimStart(new char[] { '\uFEFF' });
                                // Lines that are empty after filtering are skipped and not
                                // counted, so they do not change the sequence suffix of the next
                                // invoice.
                                if (readline.Length > 0)
                                {
                                    // Incremented before the type is known, so a line of unknown
                                    // type still advances the suffix given to later headers.
                                    nbRsfEntryRead++;

                                    if (readline.Length > 0)
                                    {
                                        // typerecord ou Rub RUM
                                        sTypeRsf = readline.Substring(PositionRsfAceA.TypeEnreg(readline.Length), 1);
                                        // A type that matches no case falls through the switch and
                                        // produces neither an invoice line nor an error record.
                                        switch (sTypeRsf)
                                        {
                                            // Sortie de facture
                                            case string type when type == VerifStringTable.Lookup(340962):
                                                {
                                                    // On vérifie si l'entrée est valide
                                                    sDateSortie = readline.Substring(PositionRsfAceA.DateSortie(readline.Length), 8);
                                                    // Parsed with the invariant culture and the
                                                    // looked-up format. A failure produces one record
                                                    // that includes the raw date text, and no invoice is
                                                    // opened.
                                                    if (DateTime.TryParseExact(sDateSortie, VerifStringTable.Lookup(340970), CultureInfo.InvariantCulture, DateTimeStyles.None, out dtSortie))
                                                    {
                                                        // Reorders the eight characters as positions 4 to 7,
                                                        // then 2 to 3, then 0 to 1, so "abcdefgh" becomes
                                                        // "efghcdab". This reordered value is what the
                                                        // length lookup receives, both here and for the
                                                        // detail lines that follow.
                                                        sDateSortie = sDateSortie.Substring(4, 4) + sDateSortie.Substring(2, 2) + sDateSortie.Substring(0, 2);
                                                        // Looked up from the header line and the reordered
                                                        // date. The same call is made for every detail line
                                                        // with whatever date the last header left.
                                                        longueurs = GetRsfAceRefLength(readline, sDateSortie);

                                                        // A header is accepted only when its exact length is
                                                        // in the list. An empty list also ends up in the
                                                        // length-error branch, with an empty expected list,
                                                        // because headers have no separate empty-list check
                                                        // as detail lines do.
                                                        if (longueurs.Contains(readline.Length))
                                                        {
                                                            // An accepted invoice header first flushes the
                                                            // invoice built so far. identfacture stays empty
                                                            // until a header has been accepted, so nothing is
                                                            // written before that.
                                                            if (identfacture != string.Empty)
                                                            {
                                                                // The previous invoice is serialized whole only at
                                                                // this point, when the next accepted header shows
                                                                // that its last detail line has been read.
                                                                resultRsfAL = JsonConvert.SerializeObject(mcodata);
                                                                // Only the first flushed invoice goes out without a
                                                                // leading comma.
                                                                writer.WriteRaw((!bFirstMcoData ? "," : String.Empty) + resultRsfAL);
                                                                bFirstMcoData = false; // Ecriture du premier séjour
                                                            }
                                                            // A new object is created so that the list of the
                                                            // invoice just written is not shared with the new
                                                            // one.
                                                            mcodata = new McoRsfAceLamda();
                                                            mcodata.rsfaces = new List<string>();
                                                            // Trimming and then padding to nine characters gives
                                                            // a fixed form for comparison: "  12345  " becomes "
                                                            // 12345". Detail lines apply the same normalization,
                                                            // so leading and trailing blanks in either field do
                                                            // not affect the match.
                                                            identfacture = readline.Substring(PositionRsfAceA.NumEntree(readline.Length), 9).Trim().PadLeft(9, ' ');
                                                            // The sequence number is the count of non-empty
                                                            // lines read so far, header included. For a header
                                                            // that is the fifth such line with entry "
                                                            // 12345", identfacture becomes "    12345|00000005",
                                                            // which keeps two invoices with the same entry
                                                            // number distinct.
                                                            nbFacture = nbRsfEntryRead;
                                                            mcodata.identfacture = identfacture + "|" + nbFacture.ToString().PadLeft(8, '0');
                                                            // The header line itself is the first item of
                                                            // rsfaces, stored as it stands after filtering.
                                                            mcodata.rsfaces.Add(readline);

                                                        }
                                                        else
                                                        {
                                                            // Builds the expected-length part of the message.
                                                            // Each length is formatted with the looked-up
                                                            // pattern, and every entry after the first also gets
                                                            // the looked-up separator, so a list of two lengths
                                                            // gives the first, a separator, then the second.
                                                            string resultat = string.Empty;
                                                            for (int i = 0; i < longueurs.Count(); i++)
                                                            {
                                                                resultat += string.Format(VerifStringTable.Lookup(340986), i > 0 ? VerifStringTable.Lookup(340998) : "", longueurs[i]);
                                                            }
                                                            // The record carries the raw line, its observed
                                                            // length and the expected list. The open invoice is
                                                            // not closed, so the following detail lines are
                                                            // still matched against the previous header's
                                                            // number.
                                                            records.Add(CreateRecord(
                                                                readline, typemco, VerifStringTable.Lookup(341008), VerifStringTable.Lookup(341018), string.Format(VerifStringTable.Lookup(341094), readline.Length, resultat))
                                                                );
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // sDateSortie has not been reordered on this path.
                                                        // That raw text goes into the message and is also
                                                        // used for the length lookup of the detail lines
                                                        // that follow.
                                                        records.Add(CreateRecord(
                                                            readline, typemco, VerifStringTable.Lookup(341230), VerifStringTable.Lookup(341240), VerifStringTable.Lookup(341400) + sDateSortie + VerifStringTable.Lookup(341454)));
                                                    }
                                                    break;
                                                }                                            
                                            // A detail line is kept only when three checks pass in
                                            // turn: the length list is not empty, the exact length
                                            // is in it, and the entry number equals the open
                                            // invoice's. Each failure adds one record and the line
                                            // is dropped.
                                            case string type when type == VerifStringTable.Lookup(341104):
                                                {
                                                    // Uses the date left by the last header, whether or
                                                    // not that header was accepted, or an empty string
                                                    // if no header has been seen yet.
                                                    longueurs = GetRsfAceRefLength(readline, sDateSortie);
                                                    // An empty list gets the generic record rather than
                                                    // the length message, so no expected-length list is
                                                    // built from nothing.
                                                    if (longueurs.Count() > 0)
                                                    {
                                                        // Lengths are compared exactly, with no tolerance
                                                        // for extra padding at the end of the line.
                                                        if (longueurs.Contains(readline.Length))
                                                        {
                                                            // Before any accepted header identfacture is empty,
                                                            // and a value padded to nine characters can never
                                                            // equal it. Detail lines that appear before the
                                                            // first accepted header are therefore always
                                                            // rejected here.
                                                            if (readline.Substring(PositionRsfAceB.NumEntree(readline.Length), 9).Trim().PadLeft(9, ' ') == identfacture)
                                                            {
                                                                // rajout de enreg d'activité
                                                                if (mcodata != null)
                                                                {
                                                                    // Lines are appended in file order. The invoice is
                                                                    // written only when the next accepted header or the
                                                                    // end of input is reached.
                                                                    mcodata.rsfaces.Add(readline);
                                                                }
                                                                else
                                                                {
                                                                    records.Add(CreateRecord(
                                                                        readline, typemco, VerifStringTable.Lookup(341558), VerifStringTable.Lookup(341568), VerifStringTable.Lookup(341568)));
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // A mismatched number does not close the open
                                                                // invoice. Later lines carrying the right number
                                                                // still attach to it.
                                                                records.Add(CreateRecord(
                                                                    readline, typemco, VerifStringTable.Lookup(341558), VerifStringTable.Lookup(341568), VerifStringTable.Lookup(341568)));

                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Same expected-length message as for headers, built
                                                            // from the list returned for this detail line.
                                                            string resultat = string.Empty;
                                                            for (int i = 0; i < longueurs.Count(); i++)
                                                            {
                                                                resultat += string.Format(VerifStringTable.Lookup(340986), i > 0 ? VerifStringTable.Lookup(340998) : "", longueurs[i]);
                                                            }
                                                            records.Add(CreateRecord(
                                                                readline, typemco, VerifStringTable.Lookup(341008), VerifStringTable.Lookup(341018), string.Format(VerifStringTable.Lookup(341094), readline.Length, resultat)));

                                                        }

                                                    }
                                                    else
                                                    {
                                                        records.Add(CreateRecord(
                                                            readline, typemco, VerifStringTable.Lookup(341558), VerifStringTable.Lookup(341568), VerifStringTable.Lookup(341568)));
                                                    }
                                                    break;
                                                }
                                            // Same three checks as the previous detail type. Only
                                            // the entry-number offset differs, taken from
                                            // PositionRsfAceC for this line length.
                                            case string type when type == VerifStringTable.Lookup(341748):
                                                {
                                                    longueurs = GetRsfAceRefLength(readline, sDateSortie);
                                                    if (longueurs.Count() > 0)
                                                    {
                                                        if (longueurs.Contains(readline.Length))
                                                        {
                                                            // Normalized in the same way as the header number,
                                                            // so only the non-blank text of the nine-character
                                                            // field has to match.
                                                            if (readline.Substring(PositionRsfAceC.NumEntree(readline.Length), 9).Trim().PadLeft(9, ' ') == identfacture)
                                                            {
                                                                // rajout de enreg d'activité
                                                                if (mcodata != null)
                                                                {
                                                                    mcodata.rsfaces.Add(readline);
                                                                }
                                                                else
                                                                {
                                                                    records.Add(CreateRecord(
                                                                        readline, typemco, VerifStringTable.Lookup(341558), VerifStringTable.Lookup(341568), VerifStringTable.Lookup(341568)));
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // A number that differs from the open invoice leaves
                                                                // that invoice unchanged and reports only this line.
                                                                records.Add(CreateRecord(
                                                                    readline, typemco, VerifStringTable.Lookup(341558), VerifStringTable.Lookup(341568), VerifStringTable.Lookup(341568)));

                                                            }
                                                        }
                                                        else
                                                        {
                                                            string resultat = string.Empty;
                                                            for (int i = 0; i < longueurs.Count(); i++)
                                                            {
                                                                resultat += string.Format(VerifStringTable.Lookup(340986), i > 0 ? VerifStringTable.Lookup(340998) : "", longueurs[i]);
                                                            }
                                                            records.Add(CreateRecord(
                                                                readline, typemco, VerifStringTable.Lookup(341008), VerifStringTable.Lookup(341018), string.Format(VerifStringTable.Lookup(341094), readline.Length, resultat)));

                                                        }

                                                    }
                                                    else
                                                    {
                                                        records.Add(CreateRecord(
                                                            readline, typemco, VerifStringTable.Lookup(341558), VerifStringTable.Lookup(341568), VerifStringTable.Lookup(341568)));
                                                    }
                                                    break;
                                                }
                                            // Same rule set again, with the entry number located
                                            // by PositionRsfAceH at an offset that depends on the
                                            // line length.
                                            case string type when type == VerifStringTable.Lookup(341842):
                                                {
                                                    longueurs = GetRsfAceRefLength(readline, sDateSortie);
                                                    if (longueurs.Count() > 0)
                                                    {
                                                        if (longueurs.Contains(readline.Length))
                                                        {
                                                            // A line accepted here joins the same rsfaces list
                                                            // as the other detail types, so one invoice can mix
                                                            // detail types in file order.
                                                            if (readline.Substring(PositionRsfAceH.NumEntree(readline.Length), 9).Trim().PadLeft(9, ' ') == identfacture)
                                                            {
                                                                // rajout de enreg d'activité
                                                                if (mcodata != null)
                                                                {
                                                                    mcodata.rsfaces.Add(readline);
                                                                }
                                                                else
                                                                {
                                                                    records.Add(CreateRecord(
                                                                        readline, typemco, VerifStringTable.Lookup(341558), VerifStringTable.Lookup(341568), VerifStringTable.Lookup(341568)));
                                                                }
                                                            }
                                                            else
                                                            {
                                                                records.Add(CreateRecord(
                                                                    readline, typemco, VerifStringTable.Lookup(341558), VerifStringTable.Lookup(341568), VerifStringTable.Lookup(341568)));

                                                            }
                                                        }
                                                        else
                                                        {
                                                            string resultat = string.Empty;
                                                            for (int i = 0; i < longueurs.Count(); i++)
                                                            {
                                                                resultat += string.Format(VerifStringTable.Lookup(340986), i > 0 ? VerifStringTable.Lookup(340998) : "", longueurs[i]);
                                                            }
                                                            records.Add(CreateRecord(
                                                                readline, typemco, VerifStringTable.Lookup(341008), VerifStringTable.Lookup(341018), string.Format(VerifStringTable.Lookup(341094), readline.Length, resultat)));

                                                        }

                                                    }
                                                    else
                                                    {
                                                        records.Add(CreateRecord(
                                                            readline, typemco, VerifStringTable.Lookup(341558), VerifStringTable.Lookup(341568), VerifStringTable.Lookup(341568)));
                                                    }
                                                    break;
                                                }
                                            // Same rule set, with the entry number located by
                                            // PositionRsfAceL.
                                            case string type when type == VerifStringTable.Lookup(342018):
                                                {
                                                    longueurs = GetRsfAceRefLength(readline, sDateSortie);
                                                    if (longueurs.Count() > 0)
                                                    {
                                                        if (longueurs.Contains(readline.Length))
                                                        {
                                                            // Compared against the header number as it was
                                                            // normalized when the invoice was opened.
                                                            if (readline.Substring(PositionRsfAceL.NumEntree(readline.Length), 9).Trim().PadLeft(9, ' ') == identfacture)
                                                            {
                                                                // rajout de enreg d'activité
                                                                if (mcodata != null)
                                                                {
                                                                    mcodata.rsfaces.Add(readline);
                                                                }
                                                                else
                                                                {
                                                                    records.Add(CreateRecord(
                                                                        readline, typemco, VerifStringTable.Lookup(341558), VerifStringTable.Lookup(341568), VerifStringTable.Lookup(341568)));
                                                                }
                                                            }
                                                            else
                                                            {
                                                                records.Add(CreateRecord(
                                                                    readline, typemco, VerifStringTable.Lookup(341558), VerifStringTable.Lookup(341568), VerifStringTable.Lookup(341568)));

                                                            }
                                                        }
                                                        else
                                                        {
                                                            string resultat = string.Empty;
                                                            for (int i = 0; i < longueurs.Count(); i++)
                                                            {
                                                                resultat += string.Format(VerifStringTable.Lookup(340986), i > 0 ? VerifStringTable.Lookup(340998) : "", longueurs[i]);
                                                            }
                                                            records.Add(CreateRecord(
                                                                readline, typemco, VerifStringTable.Lookup(341008), VerifStringTable.Lookup(341018), string.Format(VerifStringTable.Lookup(341094), readline.Length, resultat)));

                                                        }

                                                    }
                                                    else
                                                    {
                                                        records.Add(CreateRecord(
                                                            readline, typemco, VerifStringTable.Lookup(341558), VerifStringTable.Lookup(341568), VerifStringTable.Lookup(341568)));
                                                    }
                                                    break;
                                                }
                                            // Same rule set, with the entry number located by
                                            // PositionRsfAceM.
                                            case string type when type == VerifStringTable.Lookup(342118):
                                                {
                                                    longueurs = GetRsfAceRefLength(readline, sDateSortie);
                                                    if (longueurs.Count() > 0)
                                                    {
                                                        if (longueurs.Contains(readline.Length))
                                                        {
                                                            // Equality with identfacture is the only link
                                                            // between a detail line and its invoice. Position in
                                                            // the file matters only through which header was
                                                            // accepted last.
                                                            if (readline.Substring(PositionRsfAceM.NumEntree(readline.Length), 9).Trim().PadLeft(9, ' ') == identfacture)
                                                            {
                                                                // rajout de enreg d'activité
                                                                if (mcodata != null)
                                                                {
                                                                    mcodata.rsfaces.Add(readline);
                                                                }
                                                                else
                                                                {
                                                                    records.Add(CreateRecord(
                                                                        readline, typemco, VerifStringTable.Lookup(341558), VerifStringTable.Lookup(341568), VerifStringTable.Lookup(341568)));
                                                                }
                                                            }
                                                            else
                                                            {
                                                                records.Add(CreateRecord(
                                                                    readline, typemco, VerifStringTable.Lookup(341558), VerifStringTable.Lookup(341568), VerifStringTable.Lookup(341568)));

                                                            }
                                                        }
                                                        else
                                                        {
                                                            string resultat = string.Empty;
                                                            for (int i = 0; i < longueurs.Count(); i++)
                                                            {
                                                                resultat += string.Format(VerifStringTable.Lookup(340986), i > 0 ? VerifStringTable.Lookup(340998) : "", longueurs[i]);
                                                            }
                                                            records.Add(CreateRecord(
                                                                readline, typemco, VerifStringTable.Lookup(341008), VerifStringTable.Lookup(341018), string.Format(VerifStringTable.Lookup(341094), readline.Length, resultat)));

                                                        }

                                                    }
                                                    else
                                                    {
                                                        records.Add(CreateRecord(
                                                            readline, typemco, VerifStringTable.Lookup(341558), VerifStringTable.Lookup(341568), VerifStringTable.Lookup(341568)));
                                                    }
                                                    break;
                                                }
                                            // Same rule set, with the entry number located by
                                            // PositionRsfAceP. The switch has no default branch.
                                            case string type when type == VerifStringTable.Lookup(342110):
                                                {
                                                    longueurs = GetRsfAceRefLength(readline, sDateSortie);
                                                    if (longueurs.Count() > 0)
                                                    {
                                                        if (longueurs.Contains(readline.Length))
                                                        {
                                                            // Matching lines are appended to the open invoice,
                                                            // and all others produce one record each.
                                                            if (readline.Substring(PositionRsfAceP.NumEntree(readline.Length), 9).Trim().PadLeft(9, ' ') == identfacture)
                                                            {
                                                                // rajout de enreg d'activité
                                                                if (mcodata != null)
                                                                {
                                                                    mcodata.rsfaces.Add(readline);
                                                                }
                                                                else
                                                                {
                                                                    records.Add(CreateRecord(
                                                                        readline, typemco, VerifStringTable.Lookup(341558), VerifStringTable.Lookup(341568), VerifStringTable.Lookup(341568)));
                                                                }
                                                            }
                                                            else
                                                            {
                                                                records.Add(CreateRecord(
                                                                    readline, typemco, VerifStringTable.Lookup(341558), VerifStringTable.Lookup(341568), VerifStringTable.Lookup(341568)));

                                                            }
                                                        }
                                                        else
                                                        {
                                                            string resultat = string.Empty;
                                                            for (int i = 0; i < longueurs.Count(); i++)
                                                            {
                                                                resultat += string.Format(VerifStringTable.Lookup(340986), i > 0 ? VerifStringTable.Lookup(340998) : "", longueurs[i]);
                                                            }
                                                            records.Add(CreateRecord(
                                                                readline, typemco, VerifStringTable.Lookup(341008), VerifStringTable.Lookup(341018), string.Format(VerifStringTable.Lookup(341094), readline.Length, resultat)));

                                                        }

                                                    }
                                                    else
                                                    {
                                                        records.Add(CreateRecord(
                                                            readline, typemco, VerifStringTable.Lookup(341558), VerifStringTable.Lookup(341568), VerifStringTable.Lookup(341568)));
                                                    }
                                                    break;
                                                }

                                        }
                                    }
                                }
                            }

                            // At end of input, or when the cap stopped the loop, the last open
                            // invoice has not been written by a following header, so it is written
                            // here. The checks require identfacture and rsfaces to be set, which
                            // this method does only when a header is accepted.
                            if (mcodata != null && mcodata.identfacture != null && mcodata.rsfaces != null)
                            {
                                resultRsfAL = JsonConvert.SerializeObject(mcodata);
                                // A comma goes before it only when an invoice was flushed
                                // before, so a single invoice stands alone in the array.
                                writer.WriteRaw((!bFirstMcoData ? "," : String.Empty) + resultRsfAL);
                            }

                            // Closes the array after the last object, giving "[]" when nothing was
                            // written or "[obj,obj]" for two invoices.
                            writer.WriteEndArray(); // On écrit la fin du tableau JSON



                        }

                    }
                }

                // When the cap was reached the grouped output may be partial, so it is replaced by
                // an empty array. The error records are still returned.
                if (records.Count >= DruidesInfos.NbErrAgregMax)
                {
                    if (File.Exists(McoInfos.RsfAceLamda.FichierRegroupRsfAceLamda))
                    {
                        File.Delete(McoInfos.RsfAceLamda.FichierRegroupRsfAceLamda);

                        // on écrit un json avec un tableau vide
                        using (var fstemp = new StreamWriter(McoInfos.RsfAceLamda.FichierRegroupRsfAceLamda, false, utf8WithoutBom))
                        using (JsonTextWriter writertemp = new JsonTextWriter(fstemp))
                        {
                            writertemp.WriteStartArray(); // On écrit le début du tableau JSON [           
                            writertemp.WriteEndArray(); // On écrit la fin du tableau JSON
                        }
                    }
                }

                // Runs after every writer has been disposed, so the grouped file is complete and
                // closed before it is handed to Compress.CompressFile. Compression is requested
                // both for the full file and for the emptied one.
                Compress.CompressFile(McoInfos.RsfAceLamda.FichierRegroupRsfAceLamda, VerifStringTable.Lookup(341676), true);

                
                // Returns only rejected-line records. An empty list means every line of a handled
                // type passed its checks; lines of unknown type are not reported.
                return records;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                bd.Clear();
                bd = null;

            }
        }

        /// <summary>
        /// Merges every matching entry of the source directory into the single text file read by
        /// AgregerRsfAceLamdaToJson, replacing any earlier copy. Each line is rewritten through a
        /// looked-up regex replacement and ends with the writer's newline. Because of that, a
        /// source file without a final newline does not run into the first line of the next file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConcatFilesRsfAceLamda()
        {
            try
            {
                // Deleting first means no old merged file remains if the writer below fails to
                // open. Since the writer is opened with append set to false, an existing file
                // would otherwise only be overwritten.
                if (File.Exists(McoInfos.RsfAceLamda.FichierRsfAceLamda))
                {
                    File.Delete(McoInfos.RsfAceLamda.FichierRsfAceLamda);
                }


                //Le Stream se déclare ici pour être disponible en finalement du Try
                StreamWriter streamWriter = null;

                try
                {
                    // Written with Encoding.Default, the same encoding used to read each source
                    // file, so text is decoded and re-encoded with one encoding.
                    streamWriter = new StreamWriter(
                            McoInfos.RsfAceLamda.FichierRsfAceLamda,
                            false, Encoding.Default
                        );

                    // Entries come from the top directory only and are filtered by the looked-up
                    // pattern. No sorting is applied, so the merge follows the order the
                    // enumeration returns.
                    string line;


                    //Pour chaque fichier dans le répertoire,
                    foreach (string fileName in Directory.GetFileSystemEntries(McoInfos.RsfAceLamda.RepRsfAceLamda, VerifStringTable.Lookup(341784), SearchOption.TopDirectoryOnly))
                    {


                        //Flux de lecture sur le fichier courant
                        StreamReader streamReader = new StreamReader(fileName, Encoding.Default);
                        // Each reader is disposed in its own finally block, so a failure while
                        // reading one file releases that file's handle before the exception leaves
                        // the method.
                        try
                        {
                            //Pour chaque ligne dans le fichier courant,
                            while ((line = streamReader.ReadLine()) != null)
                            {
                                //On l'écrit dans le fichier de sortie
                                streamWriter.WriteLine(Regex.Replace(line, VerifStringTable.Lookup(341790), VerifStringTable.Lookup(10502)));
                               
                            }
                        }
                        finally
                        {
                            streamReader.Dispose();
                        }
                    }

                }
                finally
                {
                    // The writer is disposed even when enumeration or reading throws, which
                    // flushes what was written so far. That partial merged file then stays on
                    // disk.
                    streamWriter?.Dispose(); //Ferme le stream de création
                }
            }
            catch (Exception ex)
            {
                
                throw ex;
            }
        }


    }
}
