/*
 * Turns lists of Record objects into grouped McoFichsup payloads, serialises them through
 * SerialiseEnJson, and pulls extra records out of two pipe-delimited PMSI text files. The Create
 * methods group records by a site key, then by CodNum, Position and a third field, and write one
 * PresenceRihn per inner group. The site key is CodeGeo, sometimes followed by D25Type or by the
 * current base year and month. The Mco variants write one flat parameter set per record instead.
 * The GetEarlyPres methods read the files ManageFilesPath names for the current CalculatePmsiBase
 * period, keep lines whose site is a free structure and a requested CodeGeo, turn each into a
 * Record with GetRecordFromPmsiStr and filter them by date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using Serilog;
using DruidesClient.Models;

namespace DruidesClient.Services
{
    public partial class McoAgregerJsonSrv
    {
        /// <summary>
        /// Writes one TPositionnementTG block per CodeGeo+D25Type pair. Inside each block, records
        /// are grouped again on CodNum, Position and D29Attente, and CodeNum, Position and Attente
        /// are read whole from that key.
        /// </summary>
        public async Task CreateFichsupCodeFi(List<Record> records)
        {
            // The outer key joins CodeGeo and D25Type with no separator, so CodeGeo "12" with
            // D25Type "3" and CodeGeo "1" with D25Type "23" both give "123" and share one block.
            // CodeEtabGeo, Type, Semaine and DateTimeCrea come from the first record of each inner
            // group in input order. Every inner group holds at least one record. DateTimeCrea has
            // each "." replaced by ":", so "10.30" becomes "10:30".
            var data = new McoFichsup()
            {
                ListeRihn = records.GroupBy(record => $"{record.Infos.CodeGeo}{record.Infos.D25Type}")
                .Select(firstGroup => new McoFichsup.Record()
                {
                    TableDestination = "TPositionnementTG",
                    Parametres = new Dictionary<string, string>()
                    {
                        { "CodeFi", firstGroup.Key }
                    },
                    Data = firstGroup
                    .GroupBy(record => new { record.Infos.CodNum, record.Infos.Position, record.Infos.D29Attente })
                    .Select(secondGroup => new PresenceRihn()
                    {
                        Attente = secondGroup.Key.D29Attente,
                        CodeEtabGeo = secondGroup.FirstOrDefault()?.Infos.CodeGeo,
                        CodeNum = secondGroup.Key.CodNum,
                        DateTimeCrea = secondGroup.FirstOrDefault()?.PmsiDateCrea.Replace(".", ":"),
                        Position = int.Parse(secondGroup.Key.Position.ToString()),
                        Type = secondGroup.FirstOrDefault()?.Infos.D25Type,
                        Semaine = secondGroup.FirstOrDefault()?.PmsiSemaine
                    })
                    .ToList()
                }).ToList()
            };

            // The ToList calls above have already built the whole payload before this call, so a
            // grouping or parsing exception is raised before SerialiseEnJson is reached.
            await SerialiseEnJson(McoInfos.FichsupOqn.FichierRegroupRihn, data);
        }

        /// <summary>
        /// Same grouping as CreateFichsupCodeFi, written to the PPC table and file.
        /// </summary>
        public async Task CreateFichsupCodeFiPpc(List<Record> records)
        {
            // Only TableDestination ("TPositionnementTGPpc") and the target file differ from
            // CreateFichsupCodeFi. The grouping keys, the field mapping and the "." to ":"
            // replacement are identical, so keeping both outputs consistent means editing both
            // methods together.
            var data = new McoFichsup()
            {
                ListeRihn = records.GroupBy(record => $"{record.Infos.CodeGeo}{record.Infos.D25Type}")
                .Select(firstGroup => new McoFichsup.Record()
                {
                    TableDestination = "TPositionnementTGPpc",
                    Parametres = new Dictionary<string, string>()
                    {
                        { "CodeFi", firstGroup.Key }
                    },
                    Data = firstGroup
                    .GroupBy(record => new { record.Infos.CodNum, record.Infos.Position, record.Infos.D29Attente })
                    .Select(secondGroup => new PresenceRihn()
                    {
                        Attente = secondGroup.Key.D29Attente,
                        CodeEtabGeo = secondGroup.FirstOrDefault()?.Infos.CodeGeo,
                        CodeNum = secondGroup.Key.CodNum,
                        DateTimeCrea = secondGroup.FirstOrDefault()?.PmsiDateCrea.Replace(".", ":"),
                        Position = int.Parse(secondGroup.Key.Position.ToString()),
                        Type = secondGroup.FirstOrDefault()?.Infos.D25Type,
                        Semaine = secondGroup.FirstOrDefault()?.PmsiSemaine
                    })
                    .ToList()
                }).ToList()
            };

            // Goes to FichierRegroupPpco, not to the FichierRegroupRihn file used by
            // CreateFichsupCodeFi.
            await SerialiseEnJson(McoInfos.FichsupOqn.FichierRegroupPpco, data);
        }

        /// <summary>
        /// Groups records by CodeGeo alone and passes that CodeGeo as the "IdPieces" parameter of
        /// each TPositionnementCovid block. The inner key uses PmsiDateCrea in place of D29Attente.
        /// The same CodNum and Position seen at two creation dates therefore give two PresenceRihn
        /// entries, and Attente is left unset.
        /// </summary>
        public async Task CreateFichsupCovid(List<Record> records)
        {
            // DateDebut and DateTimeCrea receive the same text: the first record's PmsiDateCrea
            // with "." turned into ":". PmsiDateCrea is part of the inner key, so every record in
            // the group has that value anyway.
            var data = new McoFichsup()
            {
                ListeRihn = records.GroupBy(record => $"{record.Infos.CodeGeo}")
                .Select(firstGroup => new McoFichsup.Record()
                {
                    TableDestination = "TPositionnementCovid",
                    Parametres = new Dictionary<string, string>()
                    {
                        { "IdPieces", firstGroup.Key }
                    },
                    Data = firstGroup
                    .GroupBy(record => new { record.Infos.CodNum, record.Infos.Position, record.PmsiDateCrea })
                    .Select(secondGroup => new PresenceRihn()
                    {
                        CodeEtabGeo = secondGroup.FirstOrDefault()?.Infos.CodeGeo,
                        CodeNum = secondGroup.Key.CodNum,
                        DateTimeCrea = secondGroup.FirstOrDefault()?.PmsiDateCrea.Replace(".", ":"),
                        Position = int.Parse(secondGroup.Key.Position.ToString()),
                        Type = secondGroup.FirstOrDefault()?.Infos.D25Type,
                        DateDebut = secondGroup.FirstOrDefault()?.PmsiDateCrea.Replace(".", ":"),
                        Semaine = secondGroup.FirstOrDefault()?.PmsiSemaine
                    })
                    .ToList()
                }).ToList()
            };

            // Serialised to FichierRegroupPcr, the same file constant that CreateFichsupCovidMco
            // writes to.
            await SerialiseEnJson(McoInfos.FichsupOqn.FichierRegroupPcr, data);
        }

        /// <summary>
        /// Builds TPositionnementVaccination blocks keyed on CodeGeo followed by the current base
        /// year and month, so the "IdPieces" parameter also carries the period. Unlike the Covid
        /// and MonkeyPox versions, DateTimeCrea and DateDebut copy PmsiDateCrea without replacing
        /// "." by ":".
        /// </summary>
        public async Task CreateFichsupVaccin(List<Record> records)
        {
            // Year and month are read once here and reused for every outer key and every AnneeBase
            // and MoisBase value, so all blocks of one call carry the same period.
            var annee = CalculatePmsiBase.GetCurrentPmsiDoubt().Annee.ToString();
            // The month becomes text without zero padding. CodeGeo "G", Annee 1 and Mois 3 give
            // the key "G13"; with Mois 11 the key is "G111", which is one character longer.
            var mois = CalculatePmsiBase.GetCurrentPmsiDoubt().Mois.ToString();
            // The inner grouping is the same as in CreateFichsupCovid: one PresenceRihn per
            // distinct CodNum, Position and PmsiDateCrea, with Attente left unset.
            var data = new McoFichsup()
            {
                ListeRihn = records.GroupBy(record => $"{record.Infos.CodeGeo}{annee}{mois}")
                .Select(firstGroup => new McoFichsup.Record()
                {
                    TableDestination = "TPositionnementVaccination",
                    Parametres = new Dictionary<string, string>()
                    {
                        { "IdPieces", firstGroup.Key }
                    },
                    Data = firstGroup
                    .GroupBy(record => new { record.Infos.CodNum, record.Infos.Position, record.PmsiDateCrea })
                    .Select(secondGroup => new PresenceRihn()
                    {
                        CodeEtabGeo = secondGroup.FirstOrDefault()?.Infos.CodeGeo,
                        CodeNum = secondGroup.Key.CodNum,
                        DateTimeCrea = secondGroup.FirstOrDefault()?.PmsiDateCrea,
                        Position = int.Parse(secondGroup.Key.Position.ToString()),
                        Type = secondGroup.FirstOrDefault()?.Infos.D25Type,
                        DateDebut = secondGroup.FirstOrDefault()?.PmsiDateCrea,
                        Semaine = secondGroup.FirstOrDefault()?.PmsiSemaine,
                        AnneeBase = annee,
                        MoisBase = mois
                    })
                    .ToList()
                }).ToList()
            };

            // FichierRegroupVaccin is also the target of CreateFichsupVaccinMco.
            await SerialiseEnJson(McoInfos.FichsupOqn.FichierRegroupVaccin, data);
        }

        /// <summary>
        /// Has the same shape as CreateFichsupCovid and writes TPositionnementMonkeyPox blocks. The
        /// outer key is CodeGeo, the inner key is CodNum, Position and PmsiDateCrea, and "." is
        /// replaced by ":" in both date fields.
        /// </summary>
        public async Task CreateFichsupMonkeyPox(List<Record> records)
        {
            // Take one CodeGeo with records (CodNum "A", Position p, PmsiDateCrea "d1") twice and
            // ("A", p, "d2") once. This yields a single block whose Data holds two entries, one
            // per creation date.
            var data = new McoFichsup()
            {
                ListeRihn = records.GroupBy(record => $"{record.Infos.CodeGeo}")
                .Select(firstGroup => new McoFichsup.Record()
                {
                    TableDestination = "TPositionnementMonkeyPox",
                    Parametres = new Dictionary<string, string>()
                    {
                        { "IdPieces", firstGroup.Key }
                    },
                    Data = firstGroup
                    .GroupBy(record => new { record.Infos.CodNum, record.Infos.Position, record.PmsiDateCrea })
                    .Select(secondGroup => new PresenceRihn()
                    {
                        CodeEtabGeo = secondGroup.FirstOrDefault()?.Infos.CodeGeo,
                        CodeNum = secondGroup.Key.CodNum,
                        DateTimeCrea = secondGroup.FirstOrDefault()?.PmsiDateCrea.Replace(".", ":"),
                        Position = int.Parse(secondGroup.Key.Position.ToString()),
                        Type = secondGroup.FirstOrDefault()?.Infos.D25Type,
                        DateDebut = secondGroup.FirstOrDefault()?.PmsiDateCrea.Replace(".", ":"),
                        Semaine = secondGroup.FirstOrDefault()?.PmsiSemaine
                    })
                    .ToList()
                }).ToList()
            };

            // Output goes to FichierRegroupMonkeyPox, which CreateFichsupMonkeyPoxMco also
            // targets.
            await SerialiseEnJson(McoInfos.FichsupOqn.FichierRegroupMonkeyPox, data);
        }

        /// <summary>
        /// Returns records read from the two early PMSI files for requested sites, with no per-key
        /// de-duplication. The list is empty when no request has both CodeGeo and CodNum, when the
        /// period check below fails, or when neither file exists or no line passes the filters.
        /// </summary>
        public List<Record> GetEarlyPresCoviDRihn(List<Record> records)
        {
            // Filled in file order: every kept line of pmsiEarly2 first, then every kept line of
            // pmsiEarly1. A line that appears in both files is added twice, as two separate Record
            // objects.
            List<Record> earlyPres = new List<Record>();

            // Keeps one request per CodeGeo and CodNum pair, the one with the smallest
            // PmsiDateCrea. Requests with a null or empty CodeGeo or CodNum are dropped first.
            // Only the CodeGeo of the kept records is used below, so the choice inside a pair does
            // not change the result.
            var touteDemande = records.Where(x => !string.IsNullOrEmpty(x.Infos.CodeGeo) && !string.IsNullOrEmpty(x.Infos.CodNum)).GroupBy(x => new { x.Infos.CodeGeo, x.Infos.CodNum })
                  .Select(x => x.ToList().OrderBy(y => y.PmsiDateCrea).FirstOrDefault()).ToList();

            // Can hold the same CodeGeo several times when one site has several CodNum values. It
            // is only searched with Contains, so duplicates do not change which lines pass, though
            // each search is a linear scan.
            List<string> rihnCodeGeoDemande = touteDemande.Select(d => d.Infos.CodeGeo).ToList();

            // The Count test is what ends the method with an empty list when no request qualified.
            if (rihnCodeGeoDemande != null && rihnCodeGeoDemande.Count > 0)
            {
                // The current period supplies both file paths and DateBasePmsi, the reference date
                // for the checks below.
                var currentPmsiDoubt = CalculatePmsiBase.GetCurrentPmsiDoubt();

                // Each path is read only if File.Exists finds it, so either file, or both, may be
                // missing without error.
                var pmsiEarly1 = ManageFilesPath.GetPmsiEarly1(currentPmsiDoubt);
                var pmsiEarly2 = ManageFilesPath.GetPmsiEarly2(currentPmsiDoubt);

                // A line must have its field 2 in this collection as well as among the requested
                // CodeGeo values.
                var freeStructures = ManageFilesPath.GetFreeStructuresTimeIds();

                // dateRef is local time seven days ago, time of day included. It is compared with
                // firstEarlyDate as a DateTime and, as yyyyMMdd text, with each record's
                // DateSeance.
                DateTime dateRef = DateTime.Now.AddDays(-7);
                // DateBasePmsi is turned into text and parsed back with the current culture. If
                // parsing fails, firstEarlyDate is DateTime.MinValue, dateRef cannot be earlier
                // than that, and the method returns an empty list.
                DateTime.TryParse(currentPmsiDoubt.DateBasePmsi.ToString(), out DateTime firstEarlyDate);
                // The entry-date and exit-date tests below compare against this yyyyMMdd text.
                string earlyDateRef = firstEarlyDate.ToString("yyyyMMdd");

                // The files are read only while the base date is later than seven days ago. A base
                // date three days ago passes, because dateRef (seven days ago) is earlier. A base
                // date ten days ago fails and nothing is read.
                if (dateRef < firstEarlyDate)
                {
                    // pmsiEarly2 is handled before pmsiEarly1, which sets the order of the
                    // returned list.
                    if (File.Exists(pmsiEarly2))
                    {
                        // Lines are split on CRLF only. Each "\r\n" becomes "\r\n!", the text is
                        // cut on that marker, and empty entries are dropped, such as the one after
                        // a final line break. A file using bare "\n" endings stays one line.
                        var pmsiEarly2Text = File.ReadAllText(pmsiEarly2).Replace("\r\n", "\r\n!").Split(new string[] { "\r\n!" }, StringSplitOptions.RemoveEmptyEntries);

                        // The Length > 17 test guards only the read of field 17. Fields up to 25
                        // are read here and up to 65 in GetRecordFromPmsiStr for every line that
                        // passes, so such a line needs at least 66 fields or an
                        // IndexOutOfRangeException ends the call. A line is kept when field 2 is
                        // both a free structure and a requested CodeGeo and field 17 is "11" or
                        // "31".
                        var periodPmsiPres = pmsiEarly2Text.Select(x => x.Split('|'))
                            .Where(x => x.Length > 17 && freeStructures.Contains(x[2]) && rihnCodeGeoDemande.Contains(x[2]) && (x[17] == "11" || x[17] == "31"))
                            .Select(x => new
                            {
                                lineResult = x,
                                codeGeo = x[2],
                                pmsiDateEntree = x[10] + x[11],
                                pmsiDateSortie = x[12] + x[13],
                                pmsiDateSeance = x[22] + x[23],
                                record = GetRecordFromPmsiStr(x)
                            })
                            .OrderBy(x => x.codeGeo)
                            .ToList();

                        // A line is kept if any of three string tests holds. Its record's
                        // DateSeance (fields 20 and 21) is not before dateRef, or its entry date
                        // (fields 10 and 11) or exit date (fields 12 and 13) is not after
                        // earlyDateRef. String comparison matches chronological order only when
                        // both sides share the yyyyMMdd layout. The final OrderBy is stable, so
                        // equal PmsiDateCrea values keep the codeGeo order set above.
                        var pmsiRelevant = periodPmsiPres.Where(p => p.record.Infos.DateSeance.CompareTo(dateRef.ToString("yyyyMMdd")) >= 0 || p.pmsiDateEntree.CompareTo(earlyDateRef) <= 0 || p.pmsiDateSortie.CompareTo(earlyDateRef) <= 0).Select(p => p.record).OrderBy(p => p.PmsiDateCrea).ToList();
                        if (pmsiRelevant.Any()) { earlyPres.AddRange(pmsiRelevant); }

                    }

                    // Uses the same filters as pmsiEarly2, and its records are appended after
                    // those from pmsiEarly2.
                    if (File.Exists(pmsiEarly1))
                    {
                        // Split on CRLF in the same way as pmsiEarly2.
                        var pmsiEarly1Text = File.ReadAllText(pmsiEarly1).Replace("\r\n", "\r\n!").Split(new string[] { "\r\n!" }, StringSplitOptions.RemoveEmptyEntries);

                        // The line filter and field layout match the pmsiEarly2 branch.
                        // nAdministratif joins fields 2 and 3, the same text that
                        // GetRecordFromPmsiStr stores as CodNum.
                        var periodPmsiPres = pmsiEarly1Text.Select(x => x.Split('|'))
                            .Where(x => x.Length > 17 && freeStructures.Contains(x[2]) && rihnCodeGeoDemande.Contains(x[2]) && (x[17] == "11" || x[17] == "31"))
                            .Select(x => new
                            {
                                lineResult = x,
                                codeGeo = x[2],
                                nAdministratif = x[2] + x[3],
                                pmsiDateEntree = x[10] + x[11],
                                pmsiDateSortie = x[12] + x[13],
                                pmsiDateSeance = x[22] + x[23],
                                record = GetRecordFromPmsiStr(x)
                            })
                            .OrderBy(x => x.codeGeo)
                            .ToList();

                        // Uses the same three-way date test, then sorts by PmsiDateCrea with ties
                        // left in codeGeo order.
                        var pmsiRelevant = periodPmsiPres.Where(p => p.record.Infos.DateSeance.CompareTo(dateRef.ToString("yyyyMMdd")) >= 0 || p.pmsiDateEntree.CompareTo(earlyDateRef) <= 0 || p.pmsiDateSortie.CompareTo(earlyDateRef) <= 0).Select(p => p.record).OrderBy(p => p.PmsiDateCrea).ToList();
                        if (pmsiRelevant.Any()) { earlyPres.AddRange(pmsiRelevant); }
                    }
                }
            }

            // The returned records are built from file lines, not taken from the request records
            // passed in.
            return earlyPres;
        }

        /// <summary>
        /// Works like GetEarlyPresCoviDRihn but also requires the line's CodNum (fields 2 and 3
        /// joined) to be a requested CodNum, and keeps at most one record per line key within each
        /// file.
        /// </summary>
        public List<Record> GetEarlyPresCoviDRihnWithKey(List<Record> records)
        {
            // pmsiEarly2 results are added first, then pmsiEarly1 results. The same key found in
            // both files yields two records.
            List<Record> earlyPres = new List<Record>();

            // Groups on the text "CodeGeo_CodNum". The underscore keeps "1" with "23" apart from
            // "12" with "3", unless a value itself contains "_".
            var touteDemande = records.Where(x => !string.IsNullOrEmpty(x.Infos.CodeGeo) && !string.IsNullOrEmpty(x.Infos.CodNum)).GroupBy(x => $"{x.Infos.CodeGeo}_{x.Infos.CodNum}")
                  .Select(x => x.ToList().OrderBy(y => y.PmsiDateCrea).FirstOrDefault()).ToList();

            List<string> rihnCodeGeoDemande = touteDemande.Select(d => d.Infos.CodeGeo).ToList();
            // Runs parallel to rihnCodeGeoDemande, one entry per kept request. The two lists are
            // searched independently, so a line whose CodeGeo matches one request and whose CodNum
            // matches another is still accepted.
            List<string> rihnCodNumDemande = touteDemande.Select(d => d.Infos.CodNum).ToList();

            if (rihnCodeGeoDemande != null && rihnCodeGeoDemande.Count > 0)
            {
                // One period object provides both paths and the base date for the whole call.
                var currentPmsiDoubt = CalculatePmsiBase.GetCurrentPmsiDoubt();

                var pmsiEarly1 = ManageFilesPath.GetPmsiEarly1(currentPmsiDoubt);
                var pmsiEarly2 = ManageFilesPath.GetPmsiEarly2(currentPmsiDoubt);
                // Same free-structure gate as the other readers: field 2 must be in this
                // collection.
                var freeStructures = ManageFilesPath.GetFreeStructuresTimeIds();

                DateTime dateRef = DateTime.Now.AddDays(-7);
                // A base date that does not parse gives DateTime.MinValue, the test below fails,
                // and the method returns an empty list.
                DateTime.TryParse(currentPmsiDoubt.DateBasePmsi.ToString(), out DateTime firstEarlyDate);
                string earlyDateRef = firstEarlyDate.ToString("yyyyMMdd");

                // The files are skipped unless the base date is later than seven days ago.
                if (dateRef < firstEarlyDate)
                {
                    if (File.Exists(pmsiEarly2))
                    {
                        // Splits on CRLF only and drops empty entries.
                        var pmsiEarly2Text = File.ReadAllText(pmsiEarly2).Replace("\r\n", "\r\n!").Split(new string[] { "\r\n!" }, StringSplitOptions.RemoveEmptyEntries);

                        // The key joins the first two fields longer than one character with "_",
                        // skipping fields of length 0 or 1; fields "ab", "c", "de" give "ab_de". A
                        // line with fewer than two such fields makes the [1] index throw
                        // ArgumentOutOfRangeException. The Where and Take run twice for each line.
                        var periodPmsiPres = pmsiEarly2Text.Select(x => x.Split('|'))
                            .Where(x => x.Length > 17 && freeStructures.Contains(x[2]) && rihnCodeGeoDemande.Contains(x[2]) && (x[17] == "11" || x[17] == "31"))
                            .Select(x => new
                            {
                                lineResult = x,
                                key = x.Where(y => y.Length > 1).Take(2).ToList()[0] + "_" + x.Where(y => y.Length > 1).Take(2).ToList()[1],
                                codeGeo = x[2],
                                pmsiDateEntree = x[10] + x[11],
                                pmsiDateSortie = x[12] + x[13],
                                pmsiDateSeance = x[22] + x[23],
                                record = GetRecordFromPmsiStr(x)
                            })
                            .OrderBy(x => x.codeGeo)
                            .ToList();

                        // The CodeGeo and CodNum membership checks apply to every date test.
                        // Grouping by key then keeps
                        // one record per key, the one with the smallest PmsiDateCrea by ordinal
                        // string order.
                        var pmsiRelevant = periodPmsiPres.Where(p => (p.record.Infos.DateSeance.CompareTo(dateRef.ToString("yyyyMMdd")) >= 0 || p.pmsiDateEntree.CompareTo(earlyDateRef) <= 0 || p.pmsiDateSortie.CompareTo(earlyDateRef) <= 0) && rihnCodeGeoDemande.Contains(p.record.Infos.CodeGeo) && rihnCodNumDemande.Contains(p.record.Infos.CodNum))
                            .GroupBy(p => p.key)
                            .Select(pg => pg.Select(p => p.record).OrderBy(p => p.PmsiDateCrea).FirstOrDefault())
                            .ToList();

                        // Within this file one record per key survives.
                        if (pmsiRelevant.Any()) { earlyPres.AddRange(pmsiRelevant); }
                    }

                    // The second file is reduced per key separately, so its records are not merged
                    // with those kept from pmsiEarly2.
                    if (File.Exists(pmsiEarly1))
                    {
                        // Uses the same CRLF-only split.
                        var pmsiEarly1Text = File.ReadAllText(pmsiEarly1).Replace("\r\n", "\r\n!").Split(new string[] { "\r\n!" }, StringSplitOptions.RemoveEmptyEntries);

                        // Sorted by nAdministratif (fields 2 and 3 joined) instead of codeGeo.
                        // After the grouping below, groups come out in the order their key first
                        // appears in this sorted list.
                        var periodPmsiPres = pmsiEarly1Text.Select(x => x.Split('|'))
                            .Where(x => x.Length > 17 && freeStructures.Contains(x[2]) && rihnCodeGeoDemande.Contains(x[2]) && (x[17] == "11" || x[17] == "31"))
                            .Select(x => new
                            {
                                lineResult = x,
                                key = x.Where(y => y.Length > 1).Take(2).ToList()[0] + "_" + x.Where(y => y.Length > 1).Take(2).ToList()[1],
                                nAdministratif = x[2] + x[3],
                                pmsiDateEntree = x[10] + x[11],
                                pmsiDateSortie = x[12] + x[13],
                                pmsiDateSeance = x[22] + x[23],
                                record = GetRecordFromPmsiStr(x)
                            })
                            .OrderBy(x => x.nAdministratif)
                            .ToList();

                        // Same tests as for pmsiEarly2. Each key group yields its record with the
                        // smallest PmsiDateCrea; on a tie, OrderBy is stable, so the earlier line
                        // in nAdministratif order wins.
                        var pmsiRelevant = periodPmsiPres.Where(p => (p.record.Infos.DateSeance.CompareTo(dateRef.ToString("yyyyMMdd")) >= 0 || p.pmsiDateEntree.CompareTo(earlyDateRef) <= 0 || p.pmsiDateSortie.CompareTo(earlyDateRef) <= 0) && rihnCodeGeoDemande.Contains(p.record.Infos.CodeGeo) && rihnCodNumDemande.Contains(p.record.Infos.CodNum))
                            .GroupBy(p => p.key)
                            .Select(pg => pg.Select(p => p.record).OrderBy(p => p.PmsiDateCrea).FirstOrDefault())
                            .ToList();

                        // Appended after all pmsiEarly2 records.
                        if (pmsiRelevant.Any()) { earlyPres.AddRange(pmsiRelevant); }
                    }
                }
            }

            // Empty when any of the early-exit conditions above applied.
            return earlyPres;
        }

        /// <summary>
        /// Uses the same request selection, files, line filter and date test as
        /// GetEarlyPresCoviDRihn, with no CodNum test and no key de-duplication. The body has no
        /// await, so all file reading happens on the calling thread before the returned Task is
        /// handed back.
        /// </summary>
        public async Task<List<Record>> GetEarlyPresRihn(List<Record> records)
        {
            // Keeps, per CodeGeo and CodNum pair, the request with the largest PmsiDateCrea. Only
            // its CodeGeo is used below, so this produces the same site list as the ascending
            // choice elsewhere.
            var touteDemande = records.Where(x => !string.IsNullOrEmpty(x.Infos.CodeGeo) && !string.IsNullOrEmpty(x.Infos.CodNum)).GroupBy(x => new { x.Infos.CodeGeo, x.Infos.CodNum })
                    .Select(x => x.ToList().OrderByDescending(y => y.PmsiDateCrea).FirstOrDefault()).ToList();

            // Used only as a Contains target in the line filters.
            List<string> rihnCodeGeoDemande = touteDemande.Select(d => d.Infos.CodeGeo).ToList();

            if (rihnCodeGeoDemande != null && rihnCodeGeoDemande.Count > 0)
            {
                // One period lookup covers the paths and DateBasePmsi for this call.
                var currentPmsiDoubt = CalculatePmsiBase.GetCurrentPmsiDoubt();

                var pmsiEarly1 = ManageFilesPath.GetPmsiEarly1(currentPmsiDoubt);
                var pmsiEarly2 = ManageFilesPath.GetPmsiEarly2(currentPmsiDoubt);
                var freeStructures = ManageFilesPath.GetFreeStructuresTimeIds();

                // Same seven-day window as in the other readers.
                DateTime dateRef = DateTime.Now.AddDays(-7);
                // A parse failure leaves DateTime.MinValue, and the method then returns the empty
                // list at its end.
                DateTime.TryParse(currentPmsiDoubt.DateBasePmsi.ToString(), out DateTime firstEarlyDate);
                string earlyDateRef = firstEarlyDate.ToString("yyyyMMdd");

                // When the base date is not later than seven days ago, neither file is opened and
                // a new empty list is returned below.
                if (dateRef < firstEarlyDate)
                {
                    // Created only inside the branch, so each exit returns its own list instance.
                    List<Record> earlyPres = new List<Record>();

                    // A missing pmsiEarly2 is skipped, and pmsiEarly1 is still tried.
                    if (File.Exists(pmsiEarly2))
                    {
                        // Uses the CRLF-only split described in GetEarlyPresCoviDRihn.
                        var pmsiEarly2Text = File.ReadAllText(pmsiEarly2).Replace("\r\n", "\r\n!").Split(new string[] { "\r\n!" }, StringSplitOptions.RemoveEmptyEntries);

                        // Besides the Record, each kept line's projection builds several text
                        // fields and calls GetLibéRumed with fields 0 and 1. ToList forces that
                        // call for every line passing the filter, before the date test runs.
                        var pmsiStrCentre = pmsiEarly2Text.Select(x => x.Split('|'))
                            .Where(x => x.Length > 17 && freeStructures.Contains(x[2]) && rihnCodeGeoDemande.Contains(x[2]) && (x[17] == "11" || x[17] == "31"))
                            .Select(x => new
                            {
                                AnneeMois = x[1],
                                lineResult = x,
                                codeGeo = x[2],
                                pmsiDateEntree = x[10] + x[11],
                                pmsiDateSortie = x[12] + x[13],
                                pmsiDateDebut = x[20] + x[21],
                                pmsiDateSeance = x[22] + x[23],
                                pmsiCodeActe = x[24],
                                pmsiLibéRum = GetLibéRumed(x[0], x[1]),
                                record = GetRecordFromPmsiStr(x),
                            })
                            .OrderBy(x => x.codeGeo)
                            .ToList();

                        // Applies the three-way date test and orders by PmsiDateCrea; ties keep
                        // the codeGeo order from above.
                        var pmsiRelevant = pmsiStrCentre.Where(p => p.record.Infos.DateSeance.CompareTo(dateRef.ToString("yyyyMMdd")) >= 0 || p.pmsiDateEntree.CompareTo(earlyDateRef) <= 0 || p.pmsiDateSortie.CompareTo(earlyDateRef) <= 0).Select(p => p.record).OrderBy(p => p.PmsiDateCrea).ToList();
                        if (pmsiRelevant.Any()) { earlyPres.AddRange(pmsiRelevant); }
                    }

                    // The pmsiEarly1 results are appended after the pmsiEarly2 ones.
                    if (File.Exists(pmsiEarly1))
                    {
                        // Splits on CRLF only, as for the first file.
                        var pmsiEarly1Text = File.ReadAllText(pmsiEarly1).Replace("\r\n", "\r\n!").Split(new string[] { "\r\n!" }, StringSplitOptions.RemoveEmptyEntries);

                        // Unlike the pmsiEarly2 branch, this list is not pre-sorted, so records
                        // with equal PmsiDateCrea stay in file order after the OrderBy below.
                        var pmsiStrRumed = pmsiEarly1Text.Select(x => x.Split('|'))
                            .Where(x => x.Length > 17 && freeStructures.Contains(x[2]) && rihnCodeGeoDemande.Contains(x[2]) && (x[17] == "11" || x[17] == "31"))
                            .Select(x => new
                            {
                                AnneeMois = x[1],
                                lineResult = x,
                                nAdministratif = x[2] + x[3],
                                pmsiDateEntree = x[10] + x[11],
                                pmsiDateSortie = x[12] + x[13],
                                pmsiDateDebut = x[20] + x[21],
                                pmsiDateSeance = x[22] + x[23],
                                libéRum = x[10] + x[11],
                                pmsiCodeActe = x[24],
                                pmsiLibéRum = GetLibéRumed(x[0], x[1]),
                                record = GetRecordFromPmsiStr(x),
                            })
                            .ToList();

                        // Uses the same three-way date test as for pmsiEarly2.
                        var pmsiRelevant = pmsiStrRumed.Where(p => p.record.Infos.DateSeance.CompareTo(dateRef.ToString("yyyyMMdd")) >= 0 || p.pmsiDateEntree.CompareTo(earlyDateRef) <= 0 || p.pmsiDateSortie.CompareTo(earlyDateRef) <= 0).Select(p => p.record).OrderBy(p => p.PmsiDateCrea).ToList();
                        if (pmsiRelevant.Any()) { earlyPres.AddRange(pmsiRelevant); }
                    }


                    // Returned from inside the period branch. The fallback below covers both an
                    // empty request set and a base date not later than seven days ago.
                    return earlyPres;
                }
            }

            return new List<Record>();
        }

        /// <summary>
        /// Keyed form of GetEarlyPresRihn: it adds the CodNum test and keeps one record per line
        /// key in each file, the one with the smallest PmsiDateCrea. The request grouping keeps the
        /// largest PmsiDateCrea per pair, but that choice does not change the CodeGeo and CodNum
        /// lists. The method runs synchronously despite its async signature.
        /// </summary>
        public async Task<List<Record>> GetEarlyPresRihnWithKey(List<Record> records)
        {
            // Rejects requests with a null or empty CodeGeo or CodNum and groups the rest on
            // "CodeGeo_CodNum".
            var touteDemande = records.Where(x => !string.IsNullOrEmpty(x.Infos.CodeGeo) && !string.IsNullOrEmpty(x.Infos.CodNum)).GroupBy(x => $"{x.Infos.CodeGeo}_{x.Infos.CodNum}")
                    .Select(x => x.ToList().OrderByDescending(y => y.PmsiDateCrea).FirstOrDefault()).ToList();

            List<string> rihnCodeGeoDemande = touteDemande.Select(d => d.Infos.CodeGeo).ToList();
            // Searched separately from the CodeGeo list, so the two membership tests are not tied
            // to the same request.
            List<string> rihnCodNumDemande = touteDemande.Select(d => d.Infos.CodNum).ToList();

            if (rihnCodeGeoDemande != null && rihnCodeGeoDemande.Count > 0)
            {
                // Supplies both file paths and DateBasePmsi.
                var currentPmsiDoubt = CalculatePmsiBase.GetCurrentPmsiDoubt();

                var pmsiEarly1 = ManageFilesPath.GetPmsiEarly1(currentPmsiDoubt);
                var pmsiEarly2 = ManageFilesPath.GetPmsiEarly2(currentPmsiDoubt);
                var freeStructures = ManageFilesPath.GetFreeStructuresTimeIds();

                // Compared below both as a DateTime and as yyyyMMdd text.
                DateTime dateRef = DateTime.Now.AddDays(-7);
                DateTime.TryParse(currentPmsiDoubt.DateBasePmsi.ToString(), out DateTime firstEarlyDate);
                string earlyDateRef = firstEarlyDate.ToString("yyyyMMdd");

                // Files are read only while the parsed base date is later than seven days ago.
                if (dateRef < firstEarlyDate)
                {
                    // Collects pmsiEarly2 results first, then pmsiEarly1 results.
                    List<Record> earlyPres = new List<Record>();

                    if (File.Exists(pmsiEarly2))
                    {
                        // CRLF-only split with empty entries removed.
                        var pmsiEarly2Text = File.ReadAllText(pmsiEarly2).Replace("\r\n", "\r\n!").Split(new string[] { "\r\n!" }, StringSplitOptions.RemoveEmptyEntries);

                        // The key is built the same way as in GetEarlyPresCoviDRihnWithKey, so a
                        // kept line needs at least two fields longer than one character.
                        var pmsiStrCentre = pmsiEarly2Text.Select(x => x.Split('|'))
                            .Where(x => x.Length > 17 && freeStructures.Contains(x[2]) && rihnCodeGeoDemande.Contains(x[2]) && (x[17] == "11" || x[17] == "31"))
                            .Select(x => new
                            {
                                AnneeMois = x[1],
                                key = x.Where(y => y.Length > 1).Take(2).ToList()[0] + "_" + x.Where(y => y.Length > 1).Take(2).ToList()[1],
                                lineResult = x,
                                codeGeo = x[2],
                                pmsiDateEntree = x[10] + x[11],
                                pmsiDateSortie = x[12] + x[13],
                                pmsiDateDebut = x[20] + x[21],
                                pmsiDateSeance = x[22] + x[23],
                                pmsiCodeActe = x[24],
                                pmsiLibéRum = GetLibéRumed(x[0], x[1]),
                                record = GetRecordFromPmsiStr(x),
                            })
                            .OrderBy(x => x.codeGeo)
                            .ToList();

                        // The request checks apply to every date test, as in the other keyed
                        // methods.
                        var pmsiRelevant = pmsiStrCentre.Where(p => (p.record.Infos.DateSeance.CompareTo(dateRef.ToString("yyyyMMdd")) >= 0 || p.pmsiDateEntree.CompareTo(earlyDateRef) <= 0 || p.pmsiDateSortie.CompareTo(earlyDateRef) <= 0) && rihnCodeGeoDemande.Contains(p.record.Infos.CodeGeo) && rihnCodNumDemande.Contains(p.record.Infos.CodNum))
                           .GroupBy(p => p.key)
                           .Select(pg => pg.Select(p => p.record).OrderBy(p => p.PmsiDateCrea).FirstOrDefault())
                           .ToList();

                        // Groups are emitted in the order their key first appears in the
                        // codeGeo-sorted list.
                        if (pmsiRelevant.Any()) { earlyPres.AddRange(pmsiRelevant); }
                    }

                    // A missing pmsiEarly1 leaves only the pmsiEarly2 results.
                    if (File.Exists(pmsiEarly1))
                    {
                        // Uses the same CRLF-only split.
                        var pmsiEarly1Text = File.ReadAllText(pmsiEarly1).Replace("\r\n", "\r\n!").Split(new string[] { "\r\n!" }, StringSplitOptions.RemoveEmptyEntries);

                        // Ordered by nAdministratif, which sets the order in which key groups come
                        // out below.
                        var pmsiStrRumed = pmsiEarly1Text.Select(x => x.Split('|'))
                            .Where(x => x.Length > 17 && freeStructures.Contains(x[2]) && rihnCodeGeoDemande.Contains(x[2]) && (x[17] == "11" || x[17] == "31"))
                            .Select(x => new
                            {
                                AnneeMois = x[1],
                                key = x.Where(y => y.Length > 1).Take(2).ToList()[0] + "_" + x.Where(y => y.Length > 1).Take(2).ToList()[1],
                                lineResult = x,
                                nAdministratif = x[2] + x[3],
                                pmsiDateEntree = x[10] + x[11],
                                pmsiDateSortie = x[12] + x[13],
                                pmsiDateDebut = x[20] + x[21],
                                pmsiDateSeance = x[22] + x[23],
                                libéRum = x[10] + x[11],
                                pmsiCodeActe = x[24],
                                pmsiLibéRum = GetLibéRumed(x[0], x[1]),
                                record = GetRecordFromPmsiStr(x),
                            })
                            .OrderBy(x => x.nAdministratif)
                            .ToList();

                        // Uses the same combined test; each key group keeps its earliest
                        // PmsiDateCrea, and the earlier line wins a tie.
                        var pmsiRelevant = pmsiStrRumed.Where(p => (p.record.Infos.DateSeance.CompareTo(dateRef.ToString("yyyyMMdd")) >= 0 || p.pmsiDateEntree.CompareTo(earlyDateRef) <= 0 || p.pmsiDateSortie.CompareTo(earlyDateRef) <= 0) && rihnCodeGeoDemande.Contains(p.record.Infos.CodeGeo) && rihnCodNumDemande.Contains(p.record.Infos.CodNum))
                           .GroupBy(p => p.key)
                           .Select(pg => pg.Select(p => p.record).OrderBy(p => p.PmsiDateCrea).FirstOrDefault())
                           .ToList();

                        // A key already kept from pmsiEarly2 can appear again here, since
                        // de-duplication is per file.
                        if (pmsiRelevant.Any()) { earlyPres.AddRange(pmsiRelevant); }
                    }

                    // Returns the combined list; the empty-list fallback follows.
                    return earlyPres;
                }
            }

            return new List<Record>();
        }

        /// <summary>
        /// Its filtering and ordering match GetEarlyPresRihn: latest request per pair, CodeGeo-only
        /// matching, no key de-duplication, and the same file order and date test.
        /// </summary>
        public async Task<List<Record>> GetEarlyPresMonkeyPox(List<Record> records)
        {
            // Only the CodeGeo values of these requests take part in the line filters.
            var touteDemande = records.Where(x => !string.IsNullOrEmpty(x.Infos.CodeGeo) && !string.IsNullOrEmpty(x.Infos.CodNum)).GroupBy(x => new { x.Infos.CodeGeo, x.Infos.CodNum })
                    .Select(x => x.ToList().OrderByDescending(y => y.PmsiDateCrea).FirstOrDefault()).ToList();

            List<string> rihnCodeGeoDemande = touteDemande.Select(d => d.Infos.CodeGeo).ToList();

            if (rihnCodeGeoDemande != null && rihnCodeGeoDemande.Count > 0)
            {
                // Provides both file paths and the base date.
                var currentPmsiDoubt = CalculatePmsiBase.GetCurrentPmsiDoubt();

                var pmsiEarly1 = ManageFilesPath.GetPmsiEarly1(currentPmsiDoubt);
                var pmsiEarly2 = ManageFilesPath.GetPmsiEarly2(currentPmsiDoubt);
                var freeStructures = ManageFilesPath.GetFreeStructuresTimeIds();

                // Reference point seven days before the current local time.
                DateTime dateRef = DateTime.Now.AddDays(-7);
                // A failed parse yields DateTime.MinValue, which sends the method to its
                // empty-list return.
                DateTime.TryParse(currentPmsiDoubt.DateBasePmsi.ToString(), out DateTime firstEarlyDate);
                string earlyDateRef = firstEarlyDate.ToString("yyyyMMdd");

                // The window check is the same as in the other readers.
                if (dateRef < firstEarlyDate)
                {
                    // Filled with pmsiEarly2 records, then pmsiEarly1 records.
                    List<Record> earlyPres = new List<Record>();

                    if (File.Exists(pmsiEarly2))
                    {
                        // Splits on CRLF only.
                        var pmsiEarly2Text = File.ReadAllText(pmsiEarly2).Replace("\r\n", "\r\n!").Split(new string[] { "\r\n!" }, StringSplitOptions.RemoveEmptyEntries);

                        // Lines with 18 to 65 fields pass the filter but fail in
                        // GetRecordFromPmsiStr with IndexOutOfRangeException.
                        var pmsiStrCentre = pmsiEarly2Text.Select(x => x.Split('|'))
                            .Where(x => x.Length > 17 && freeStructures.Contains(x[2]) && rihnCodeGeoDemande.Contains(x[2]) && (x[17] == "11" || x[17] == "31"))
                            .Select(x => new
                            {
                                AnneeMois = x[1],
                                lineResult = x,
                                codeGeo = x[2],
                                nAdministratif = x[2] + x[3],
                                pmsiDateEntree = x[10] + x[11],
                                pmsiDateSortie = x[12] + x[13],
                                pmsiDateDebut = x[20] + x[21],
                                pmsiDateSeance = x[22] + x[23],
                                pmsiCodeActe = x[24],
                                pmsiLibéRum = GetLibéRumed(x[0], x[1]),
                                record = GetRecordFromPmsiStr(x),
                            })
                            .OrderBy(x => x.codeGeo)
                            .ToList();

                        // Ties on PmsiDateCrea keep the codeGeo order from the projection.
                        var pmsiRelevant = pmsiStrCentre.Where(p => p.record.Infos.DateSeance.CompareTo(dateRef.ToString("yyyyMMdd")) >= 0 || p.pmsiDateEntree.CompareTo(earlyDateRef) <= 0 || p.pmsiDateSortie.CompareTo(earlyDateRef) <= 0).Select(p => p.record).OrderBy(p => p.PmsiDateCrea).ToList();
                        if (pmsiRelevant.Any()) { earlyPres.AddRange(pmsiRelevant); }
                    }

                    if (File.Exists(pmsiEarly1))
                    {
                        // Same CRLF-only split.
                        var pmsiEarly1Text = File.ReadAllText(pmsiEarly1).Replace("\r\n", "\r\n!").Split(new string[] { "\r\n!" }, StringSplitOptions.RemoveEmptyEntries);

                        // Not pre-sorted, so ties on PmsiDateCrea below keep file order.
                        var pmsiStrRumed = pmsiEarly1Text.Select(x => x.Split('|'))
                            .Where(x => x.Length > 17 && freeStructures.Contains(x[2]) && rihnCodeGeoDemande.Contains(x[2]) && (x[17] == "11" || x[17] == "31"))
                            .Select(x => new
                            {
                                AnneeMois = x[1],
                                lineResult = x,
                                nAdministratif = x[2] + x[3],
                                pmsiDateEntree = x[10] + x[11],
                                pmsiDateSortie = x[12] + x[13],
                                pmsiDateDebut = x[20] + x[21],
                                pmsiDateSeance = x[22] + x[23],
                                libéRum = x[10] + x[11],
                                pmsiCodeActe = x[24],
                                pmsiLibéRum = GetLibéRumed(x[0], x[1]),
                                record = GetRecordFromPmsiStr(x),
                            })
                            .ToList();

                        // Uses the same three-way date test.
                        var pmsiRelevant = pmsiStrRumed.Where(p => p.record.Infos.DateSeance.CompareTo(dateRef.ToString("yyyyMMdd")) >= 0 || p.pmsiDateEntree.CompareTo(earlyDateRef) <= 0 || p.pmsiDateSortie.CompareTo(earlyDateRef) <= 0).Select(p => p.record).OrderBy(p => p.PmsiDateCrea).ToList();
                        if (pmsiRelevant.Any()) { earlyPres.AddRange(pmsiRelevant); }
                    }

                    // Returns the records from both files; duplicates across the files are kept.
                    return earlyPres;
                }

            }

            // Reached when no request qualified or the base date is outside the window.
            return new List<Record>();
        }

        /// <summary>
        /// Synchronous counterpart of GetEarlyPresRihn that keeps the earliest request per pair.
        /// Since only CodeGeo is used afterwards, it selects the same lines.
        /// </summary>
        public List<Record> GetEarlyPresVaccin(List<Record> records)
        {
            // Requests missing CodeGeo or CodNum are dropped before grouping.
            var touteDemande = records.Where(x => !string.IsNullOrEmpty(x.Infos.CodeGeo) && !string.IsNullOrEmpty(x.Infos.CodNum)).GroupBy(x => new { x.Infos.CodeGeo, x.Infos.CodNum })
                   .Select(x => x.ToList().OrderBy(y => y.PmsiDateCrea).FirstOrDefault()).ToList();

            // The only request data used by the filters below.
            List<string> rihnCodeGeoDemande = touteDemande.Select(d => d.Infos.CodeGeo).ToList();

            if (rihnCodeGeoDemande != null && rihnCodeGeoDemande.Count > 0)
            {
                // Supplies the period that names both files and gives DateBasePmsi.
                var currentPmsiDoubt = CalculatePmsiBase.GetCurrentPmsiDoubt();

                var pmsiEarly1 = ManageFilesPath.GetPmsiEarly1(currentPmsiDoubt);
                var pmsiEarly2 = ManageFilesPath.GetPmsiEarly2(currentPmsiDoubt);
                var freeStructures = ManageFilesPath.GetFreeStructuresTimeIds();

                // Local time seven days ago.
                DateTime dateRef = DateTime.Now.AddDays(-7);
                DateTime.TryParse(currentPmsiDoubt.DateBasePmsi.ToString(), out DateTime firstEarlyDate);
                string earlyDateRef = firstEarlyDate.ToString("yyyyMMdd");

                // Skips both files unless the parsed base date is later than dateRef.
                if (dateRef < firstEarlyDate)
                {
                    // pmsiEarly2 records come first in this list.
                    List<Record> earlyPres = new List<Record>();

                    if (File.Exists(pmsiEarly2))
                    {
                        // Splits on CRLF only and drops empty entries.
                        var pmsiEarly2Text = File.ReadAllText(pmsiEarly2).Replace("\r\n", "\r\n!").Split(new string[] { "\r\n!" }, StringSplitOptions.RemoveEmptyEntries);

                        // The projection calls GetLibéRumed once for every line that passes the
                        // filter.
                        var pmsiStrCentre = pmsiEarly2Text.Select(x => x.Split('|'))
                            .Where(x => x.Length > 17 && freeStructures.Contains(x[2]) && rihnCodeGeoDemande.Contains(x[2]) && (x[17] == "11" || x[17] == "31"))
                            .Select(x => new
                            {
                                AnneeMois = x[1],
                                lineResult = x,
                                codeGeo = x[2],
                                nAdministratif = x[2] + x[3],
                                pmsiDateEntree = x[10] + x[11],
                                pmsiDateSortie = x[12] + x[13],
                                pmsiDateDebut = x[20] + x[21],
                                pmsiDateSeance = x[22] + x[23],
                                pmsiCodeActe = x[24],
                                pmsiLibéRum = GetLibéRumed(x[0], x[1]),
                                record = GetRecordFromPmsiStr(x),
                            })
                            .OrderBy(x => x.codeGeo)
                            .ToList();

                        // Ties on PmsiDateCrea keep codeGeo order.
                        var pmsiRelevant = pmsiStrCentre.Where(p => p.record.Infos.DateSeance.CompareTo(dateRef.ToString("yyyyMMdd")) >= 0 || p.pmsiDateEntree.CompareTo(earlyDateRef) <= 0 || p.pmsiDateSortie.CompareTo(earlyDateRef) <= 0).Select(p => p.record).OrderBy(p => p.PmsiDateCrea).ToList();
                        if (pmsiRelevant.Any()) { earlyPres.AddRange(pmsiRelevant); }
                    }

                    // Processed second; its records follow the pmsiEarly2 ones.
                    if (File.Exists(pmsiEarly1))
                    {
                        // Uses the same split as above.
                        var pmsiEarly1Text = File.ReadAllText(pmsiEarly1).Replace("\r\n", "\r\n!").Split(new string[] { "\r\n!" }, StringSplitOptions.RemoveEmptyEntries);

                        // This list has no pre-sort, so ties below keep file order.
                        var pmsiStrRumed = pmsiEarly1Text.Select(x => x.Split('|'))
                            .Where(x => x.Length > 17 && freeStructures.Contains(x[2]) && rihnCodeGeoDemande.Contains(x[2]) && (x[17] == "11" || x[17] == "31"))
                            .Select(x => new
                            {
                                AnneeMois = x[1],
                                lineResult = x,
                                nAdministratif = x[2] + x[3],
                                pmsiDateEntree = x[10] + x[11],
                                pmsiDateSortie = x[12] + x[13],
                                pmsiDateDebut = x[20] + x[21],
                                pmsiDateSeance = x[22] + x[23],
                                libéRum = x[10] + x[11],
                                pmsiCodeActe = x[24],
                                pmsiLibéRum = GetLibéRumed(x[0], x[1]),
                                record = GetRecordFromPmsiStr(x),
                            })
                            .ToList();

                        // Same date test as for pmsiEarly2.
                        var pmsiRelevant = pmsiStrRumed.Where(p => p.record.Infos.DateSeance.CompareTo(dateRef.ToString("yyyyMMdd")) >= 0 || p.pmsiDateEntree.CompareTo(earlyDateRef) <= 0 || p.pmsiDateSortie.CompareTo(earlyDateRef) <= 0).Select(p => p.record).OrderBy(p => p.PmsiDateCrea).ToList();
                        if (pmsiRelevant.Any()) { earlyPres.AddRange(pmsiRelevant); }
                    }


                    // Both files' records are concatenated, with no de-duplication.
                    return earlyPres;
                }
            }

            // Empty result for no qualifying request or a base date outside the window.
            return new List<Record>();
        }

        /// <summary>
        /// Synchronous counterpart of GetEarlyPresRihnWithKey that keeps the earliest request per
        /// pair. The CodeGeo and CodNum lists it produces are the same.
        /// </summary>
        public List<Record> GetEarlyPresVaccinWithKey(List<Record> records)
        {
            // Groups on "CodeGeo_CodNum" after dropping requests with an empty CodeGeo or CodNum.
            var touteDemande = records.Where(x => !string.IsNullOrEmpty(x.Infos.CodeGeo) && !string.IsNullOrEmpty(x.Infos.CodNum)).GroupBy(x => $"{x.Infos.CodeGeo}_{x.Infos.CodNum}")
                   .Select(x => x.ToList().OrderBy(y => y.PmsiDateCrea).FirstOrDefault()).ToList();

            List<string> rihnCodeGeoDemande = touteDemande.Select(d => d.Infos.CodeGeo).ToList();
            // Tested independently of the CodeGeo list in the filters below.
            List<string> rihnCodNumDemande = touteDemande.Select(d => d.Infos.CodNum).ToList();

            if (rihnCodeGeoDemande != null && rihnCodeGeoDemande.Count > 0)
            {
                // One period lookup for the paths and the base date.
                var currentPmsiDoubt = CalculatePmsiBase.GetCurrentPmsiDoubt();

                var pmsiEarly1 = ManageFilesPath.GetPmsiEarly1(currentPmsiDoubt);
                var pmsiEarly2 = ManageFilesPath.GetPmsiEarly2(currentPmsiDoubt);
                var freeStructures = ManageFilesPath.GetFreeStructuresTimeIds();

                // dateRef includes the current time of day, and its yyyyMMdd text is what is
                // compared against DateSeance.
                DateTime dateRef = DateTime.Now.AddDays(-7);
                DateTime.TryParse(currentPmsiDoubt.DateBasePmsi.ToString(), out DateTime firstEarlyDate);
                string earlyDateRef = firstEarlyDate.ToString("yyyyMMdd");

                // When the base date is not later than seven days ago, nothing is read.
                if (dateRef < firstEarlyDate)
                {
                    // Holds per-file results in file order.
                    List<Record> earlyPres = new List<Record>();

                    if (File.Exists(pmsiEarly2))
                    {
                        // CRLF-only split.
                        var pmsiEarly2Text = File.ReadAllText(pmsiEarly2).Replace("\r\n", "\r\n!").Split(new string[] { "\r\n!" }, StringSplitOptions.RemoveEmptyEntries);

                        // Keys are built from the first two fields longer than one character;
                        // fewer than two such fields throws ArgumentOutOfRangeException.
                        var pmsiStrCentre = pmsiEarly2Text.Select(x => x.Split('|'))
                            .Where(x => x.Length > 17 && freeStructures.Contains(x[2]) && rihnCodeGeoDemande.Contains(x[2]) && (x[17] == "11" || x[17] == "31"))
                            .Select(x => new
                            {
                                AnneeMois = x[1],
                                key = x.Where(y => y.Length > 1).Take(2).ToList()[0] + "_" + x.Where(y => y.Length > 1).Take(2).ToList()[1],
                                lineResult = x,
                                codeGeo = x[2],
                                nAdministratif = x[2] + x[3],
                                pmsiDateEntree = x[10] + x[11],
                                pmsiDateSortie = x[12] + x[13],
                                pmsiDateDebut = x[20] + x[21],
                                pmsiDateSeance = x[22] + x[23],
                                pmsiCodeActe = x[24],
                                pmsiLibéRum = GetLibéRumed(x[0], x[1]),
                                record = GetRecordFromPmsiStr(x),
                            })
                            .OrderBy(x => x.codeGeo)
                            .ToList();

                        // Keeps one record per key from this file, the one with the smallest
                        // PmsiDateCrea.
                        var pmsiRelevant = pmsiStrCentre.Where(p => (p.record.Infos.DateSeance.CompareTo(dateRef.ToString("yyyyMMdd")) >= 0 || p.pmsiDateEntree.CompareTo(earlyDateRef) <= 0 || p.pmsiDateSortie.CompareTo(earlyDateRef) <= 0) && rihnCodeGeoDemande.Contains(p.record.Infos.CodeGeo) && rihnCodNumDemande.Contains(p.record.Infos.CodNum))
                          .GroupBy(p => p.key)
                          .Select(pg => pg.Select(p => p.record).OrderBy(p => p.PmsiDateCrea).FirstOrDefault())
                          .ToList();

                        // These records precede anything found in pmsiEarly1.
                        if (pmsiRelevant.Any()) { earlyPres.AddRange(pmsiRelevant); }

                    }

                    if (File.Exists(pmsiEarly1))
                    {
                        // Uses the same split as above.
                        var pmsiEarly1Text = File.ReadAllText(pmsiEarly1).Replace("\r\n", "\r\n!").Split(new string[] { "\r\n!" }, StringSplitOptions.RemoveEmptyEntries);

                        // Sorted by nAdministratif, which decides the order of the key groups
                        // below.
                        var pmsiStrRumed = pmsiEarly1Text.Select(x => x.Split('|'))
                            .Where(x => x.Length > 17 && freeStructures.Contains(x[2]) && rihnCodeGeoDemande.Contains(x[2]) && (x[17] == "11" || x[17] == "31"))
                            .Select(x => new
                            {
                                AnneeMois = x[1],
                                key = x.Where(y => y.Length > 1).Take(2).ToList()[0] + "_" + x.Where(y => y.Length > 1).Take(2).ToList()[1],
                                lineResult = x,
                                nAdministratif = x[2] + x[3],
                                pmsiDateEntree = x[10] + x[11],
                                pmsiDateSortie = x[12] + x[13],
                                pmsiDateDebut = x[20] + x[21],
                                pmsiDateSeance = x[22] + x[23],
                                libéRum = x[10] + x[11],
                                pmsiCodeActe = x[24],
                                pmsiLibéRum = GetLibéRumed(x[0], x[1]),
                                record = GetRecordFromPmsiStr(x),
                            })
                            .OrderBy(x => x.nAdministratif)
                            .ToList();

                        // On a PmsiDateCrea tie, the earlier line in nAdministratif order is kept.
                        var pmsiRelevant = pmsiStrRumed.Where(p => (p.record.Infos.DateSeance.CompareTo(dateRef.ToString("yyyyMMdd")) >= 0 || p.pmsiDateEntree.CompareTo(earlyDateRef) <= 0 || p.pmsiDateSortie.CompareTo(earlyDateRef) <= 0) && rihnCodeGeoDemande.Contains(p.record.Infos.CodeGeo) && rihnCodNumDemande.Contains(p.record.Infos.CodNum))
                          .GroupBy(p => p.key)
                          .Select(pg => pg.Select(p => p.record).OrderBy(p => p.PmsiDateCrea).FirstOrDefault())
                          .ToList();

                        // A key also kept from pmsiEarly2 gives a second record here.
                        if (pmsiRelevant.Any()) { earlyPres.AddRange(pmsiRelevant); }

                    }


                    // Returns the combined per-file results.
                    return earlyPres;
                }
            }

            // Empty when no request qualified or the base date is outside the window.
            return new List<Record>();
        }

        /// <summary>
        /// Maps one split PMSI line to a Record. Every caller passes lines that already passed the
        /// field-count, free-structure, CodeGeo and field-17 filters.
        /// </summary>
        private Record GetRecordFromPmsiStr(string[] lineResult)
        {
            // Id joins fields 20 to 24 with no separator. CodeGeo and D20Finess both take field 2;
            // CodNum and D21Num both join fields 2 and 3; PmsiDateCrea repeats DateSeance (fields
            // 20 and 21). int.Parse on fields 0, 1 and 21 throws FormatException on non-numeric
            // text, which aborts the calling query. D29Attente "0" and Position Status.None are
            // fixed, so Create methods grouping these records see one Attente and Position value.
            return new Record()
            {
                Id = lineResult[20] + lineResult[21] + lineResult[22] + lineResult[23] + lineResult[24],
                Infos = new Infos()
                {
                    RecordNum = lineResult[24],
                    PmsiType = "RPM",
                    Oqn = McoInfos.FichsupOqn.FichierRegroupMco,
                    CodeGeo = lineResult[2],
                    CodNum = lineResult[2] + lineResult[3],
                    DateSeance = lineResult[20] + lineResult[21],
                    D20Finess = lineResult[2],
                    D21Num = lineResult[2] + lineResult[3],
                    D23RangSeance = lineResult[19],
                    D24RangActe = lineResult[29],
                    D25Type = lineResult[25],
                    D27Code = lineResult[26],
                    D29Attente = "0",
                    D34Renouv = lineResult[17],
                    D35Empl = lineResult[16],
                    Position = DruidesClient.Models.McoInfos.Status.None,

                },
                PmsiBase = new PmsiBase()
                {
                    Nom = lineResult[60].Replace("\r", ""),
                    Prenom = lineResult[65].Replace("\r", ""),
                    Mois = int.Parse(lineResult[1]),
                    Annee = int.Parse(lineResult[0]),
                    Semaine = 0
                },
                PmsiDateCrea = lineResult[20] + lineResult[21],
                PmsiSemaine = int.Parse(lineResult[21]),
            };
        }

        #region En test
        /// <summary>
        /// Writes one TPrepositionnementCovidMCO entry per input record, with no grouping and no
        /// Data. All values go into Parametres as text. DateModif is read from the clock as each
        /// entry is built, so entries of one call can differ slightly.
        /// </summary>
        public async Task CreateFichsupCovidMco(List<Record> records)
        {
            // DateTimeSeance appends " 00:00:00" to DateSeance unchanged. Position is fixed to
            // "0", and HeureDebut and HeureFin cover the whole day.
            var data = new McoFichsup()
            {
                ListeRihn = records.Select(record => new McoFichsup.Record()
                {
                    TableDestination = "TPrepositionnementCovidMCO",
                    Parametres = new Dictionary<string, string>()
                    {
                        { "CodeEtabGeo", record.Infos.CodeGeo },
                        { "D21Num", record.Infos.D21Num },
                        { "Annee", record.Infos.Annee.ToString() },
                        { "Mois", record.Infos.Mois.ToString() },
                        { "DateTimeSeance", record.Infos.DateSeance + " 00:00:00" },
                        { "Position", "0" },
                        { "HeureDebut", "00:00:00" },
                        { "HeureFin", "23:59:59" },
                        { "DateModif", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }
                    }
                }).ToList()
            };

            // Same file constant as CreateFichsupCovid, so what the file holds after both run
            // depends on SerialiseEnJson and on call order.
            await SerialiseEnJson(McoInfos.FichsupOqn.FichierRegroupPcr, data);
        }

        /// <summary>
        /// Same flat, one-entry-per-record layout as CreateFichsupCovidMco, written to
        /// TPrepositionnementMonkeyPoxMCO.
        /// </summary>
        public async Task CreateFichsupMonkeyPoxMco(List<Record> records)
        {
            // Annee and Mois come from the record's Infos, not from the current period.
            var data = new McoFichsup()
            {
                ListeRihn = records.Select(record => new McoFichsup.Record()
                {
                    TableDestination = "TPrepositionnementMonkeyPoxMCO",
                    Parametres = new Dictionary<string, string>()
                    {
                        { "CodeEtabGeo", record.Infos.CodeGeo },
                        { "D21Num", record.Infos.D21Num },
                        { "Annee", record.Infos.Annee.ToString() },
                        { "Mois", record.Infos.Mois.ToString() },
                        { "DateTimeSeance", record.Infos.DateSeance + " 00:00:00" },
                        { "Position", "0" },
                        { "HeureDebut", "00:00:00" },
                        { "HeureFin", "23:59:59" },
                        { "DateModif", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }
                    }
                }).ToList()
            };

            // Shares FichierRegroupMonkeyPox with CreateFichsupMonkeyPox.
            await SerialiseEnJson(McoInfos.FichsupOqn.FichierRegroupMonkeyPox, data);
        }

        /// <summary>
        /// Same flat layout as the other Mco writers, with AnneeBase and MoisBase taken from the
        /// current period.
        /// </summary>
        public async Task CreateFichsupVaccinMco(List<Record> records)
        {
            // GetCurrentPmsiDoubt is called twice for every record, whereas CreateFichsupVaccin
            // reads the period once per call.
            var data = new McoFichsup()
            {
                ListeRihn = records.Select(record => new McoFichsup.Record()
                {
                    TableDestination = "TPrepositionnementVaccinationMCO",
                    Parametres = new Dictionary<string, string>()
                    {
                        { "CodeEtabGeo", record.Infos.CodeGeo },
                        { "D21Num", record.Infos.D21Num },
                        { "Annee", record.Infos.Annee.ToString() },
                        { "Mois", record.Infos.Mois.ToString() },
                        { "DateTimeSeance", record.Infos.DateSeance + " 00:00:00" },
                        { "Position", "0" },
                        { "HeureDebut", "00:00:00" },
                        { "HeureFin", "23:59:59" },
                        { "DateModif", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
                        { "AnneeBase", CalculatePmsiBase.GetCurrentPmsiDoubt().Annee.ToString() },
                        { "MoisBase", CalculatePmsiBase.GetCurrentPmsiDoubt().Mois.ToString() }
                    }
                }).ToList()
            };

            // Shares FichierRegroupVaccin with CreateFichsupVaccin.
            await SerialiseEnJson(McoInfos.FichsupOqn.FichierRegroupVaccin, data);
        }
        #endregion
    }
}
