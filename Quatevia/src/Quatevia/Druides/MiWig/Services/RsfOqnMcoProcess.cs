/*
 * Runs one processing step for RSF/OQN MCO files and extracts that step's logs and archives. The
 * constructor initializes two local databases under the system temp directory and creates the
 * counters and status bag. It then calls Setup, which builds the reference, loader and verifier
 * clients on the one injected cache. TearDown drops those clients, and Setup can rebuild them
 * afterwards. The Get*Bytes methods copy stored blobs from the temp database into files, Process
 * hands a step to the verification pipeline, and the private helpers map a date to a period code
 * and rewrite or filter fixed-width records.
 */
using Newtonsoft.Json;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

using ApiTransmissions.Models;

using App.Verification.Rss;

using Quatevia.Druides.MiWig.Services.ControlProg.RsfOqnCtl;
using Quatevia.Magiclib;

using CacheManager.Core;

using Datexp.PatientSync;
using Datexp.SuiviSync;

using Druides.Utils;

using HospitalDataLoaders;

using System.Runtime.CompilerServices;

using Microsoft.Extensions.Logging;

using Pmsi.DatexpDmIntraVerification;
using Pmsi.DatexpMedCancerVerification;
using Pmsi.IumMcoVerification;

using SharedAceDispatch;

using SharedCommon;

using SharedRsfMcoOqn;

using StepEnum = ApiTransmissions.Models.TransmitSteps.StepEnum;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class RsfOqnMcoProcess
    {
        private MedicalDataLoader MedClient = null;

        private IumMcoReferenceService IumClient = null;

        private RssVerifier rssClient = null;

        private RsfOqnCtl rsfValidator = null;

        private DatexpDmIntraReferenceService DatexpClient = null;

        private PatientCacheLoader patientClient = null;

        private SuiviCacheLoader suiviClient = null;

        private DatexpMedCancerReferenceService cancerClient = null;

        private readonly ILogger logger;

        private readonly ICacheManager<object> _cache;

        private DruidesRsfOqnHelpers helpers;

        private ConcurrentBag<VerifStatus> verifStatuses;

        private ConcurrentDictionary<string, long> counters;

        /// <summary>
        /// Source of the log and archive blobs that the Get*Bytes methods read, keyed by uid.
        /// </summary>
        private readonly Quatevia.Druides.MiWig.RsfOqn.Utils.DruidesLocalDb tempDb;

        /// <summary>
        /// Also a DruidesLocalDb, but from the Transmit namespace rather than the RsfOqn one, so it
        /// is a separate type.
        /// </summary>
        private readonly Quatevia.Druides.MiWig.Transmit.Utils.DruidesLocalDb transmitDb;

        private Quatevia.Magiclib.Magic Magic;
        private string archiveFiness;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RsfOqnMcoProcess(ICacheManager<object> cache, DruidesRsfOqnHelpers druidesRsfOqnHelpers, ILogger<RsfOqnMcoProcess> log, Quatevia.Druides.MiWig.RsfOqn.Utils.DruidesLocalDb druidesTempDb, Quatevia.Druides.MiWig.Transmit.Utils.DruidesLocalDb druidesTransDb)
        {
            this.archiveFiness = string.Empty;

            // into local DB
            this.tempDb = druidesTempDb;
            this.transmitDb = druidesTransDb;
            // Both databases are initialized synchronously with Wait(), so construction blocks
            // until they are ready in the temp directory, and a failure there surfaces as an
            // exception from the constructor.
            this.tempDb.InitDb(Path.GetTempPath()).Wait();
            this.transmitDb.InitDb(Path.GetTempPath()).Wait();

            logger = log;
            _cache = cache;
            // Magic must be assigned before Setup runs, because Setup passes it to the RsfOqnCtl
            // constructor.
            Magic = new Quatevia.Magiclib.Magic();
            helpers = druidesRsfOqnHelpers;
            // With 8 processors this gives a concurrency level of 16 for counters; the
            // initial capacity is 2.
            int concurrencyLevel = (Environment.ProcessorCount * 2);

            // On a freshly constructed object these fields are still null, so both collections are
            // always created here.
            if (verifStatuses == null)
            {
                verifStatuses = new ConcurrentBag<VerifStatus>();
            }
            if (counters == null)
            {
                counters = new ConcurrentDictionary<string, long>(concurrencyLevel, 2);
            }
            // Setup runs last, after _cache and Magic are set, because every client it builds
            // takes the cache.
            Setup();
        }

        /// <summary>
        /// Creates only the clients that are currently null, so calling it after TearDown restores
        /// the full set and calling it twice creates nothing new. Every client shares the same
        /// _cache instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Setup()
        {
            if (MedClient == null)
            {
                MedClient = new MedicalDataLoader(_cache);
            }
            if (IumClient == null)
            {
                IumClient = new IumMcoReferenceService(_cache);
            }
            if (rsfValidator == null)
            {
                rsfValidator = new RsfOqnCtl(_cache, Magic);
            }
            if (rssClient == null)
            {
                rssClient = new RssVerifier(_cache);
            }
            if (DatexpClient == null)
            {
                DatexpClient = new DatexpDmIntraReferenceService(_cache);
            }
            if (patientClient == null)
            {
                patientClient = new PatientCacheLoader(_cache);
            }
            if (suiviClient == null)
            {
                suiviClient = new SuiviCacheLoader(_cache);
            }
            if (cancerClient == null)
            {
                cancerClient = new DatexpMedCancerReferenceService(_cache);
            }
        }

        /// <summary>
        /// Of the clients, only rssClient is disposed; the rest are just dropped. The finally block
        /// forces a full collection and waits for finalizers even if the disposal throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TearDown()
        {
            try
            {
                if (MedClient != null)
                {
                    MedClient = null;
                }
                if (IumClient != null)
                {
                    IumClient = null;
                }
                if (rsfValidator != null)
                {
                    rsfValidator = null;
                }
                if (DatexpClient != null)
                {
                    DatexpClient = null;
                }
                if (patientClient != null)
                {
                    patientClient = null;
                }
                if (suiviClient != null)
                {
                    suiviClient = null;
                }
                if (cancerClient != null)
                {
                    cancerClient = null;
                }
                if (rssClient != null)
                {
                    rssClient.Dispose();
                    rssClient = null;
                }
            }
            finally
            {
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Returns true only when the whole log was written. Any exception from the database read
        /// or the write is logged and turns into false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> GetLogBytes(string uid, string outputfile)
        {
            var res = false;
            // The output file is opened before the read, so if fetching the log fails an empty
            // file is still left at that path. Create truncates any existing file, so no bytes
            // from an older, longer file remain.
            using var fileLog = File.Create(outputfile);
            try
            {
                var logs = await tempDb.GetLog(uid);
                await fileLog.WriteAsync(logs, 0, logs.Length);
                res = true;
                fileLog.Flush();
            }
            catch (Exception e)
            {
                logger.LogError(e, "GetLogBytes");
            }
            return res;
        }

        /// <summary>
        /// No empty check here: a zero-length archive writes nothing and still returns true.
        /// GetArchInBytes and GetArchDifBytes return false in that case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> GetArchBytes(string uid, string outputfile, string typeArchive)
        {
            var res = false;
            using var fileArch = File.Create(outputfile);
            try
            {
                byte[] bytesArchive = await tempDb.GetArch(uid, typeArchive);
                await fileArch.WriteAsync(bytesArchive, 0, bytesArchive.Length);
                res = true;
                fileArch.Flush();
            }
            catch (Exception e)
            {
                logger.LogError(e, "GetArchBytes");
            }
            return res;
        }

        /// <summary>
        /// The file is created before the read, so when the blob is empty or the read fails, an
        /// empty file stays at outputfile even though false is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> GetArchInBytes(string uid, string outputfile)
        {
            var res = false;
            using var fileArch = File.Create(outputfile);
            try
            {
                byte[] bytesArchive = await tempDb.GetArchIn(uid);
                if (bytesArchive.Length == 0)
                {
                    // Returning from inside the try still disposes fileArch through the using
                    // declaration, which closes the empty file.
                    return false;
                }
                await fileArch.WriteAsync(bytesArchive, 0, bytesArchive.Length);
                fileArch.Flush();
                res = true;
            }
            catch (Exception e)
            {
                logger.LogError(e, "GetArchInBytes");
            }
            return res;
        }

        /// <summary>
        /// Same flow as GetArchInBytes, but it reads the archive from GetArchDif: an empty or
        /// failed read returns false and leaves an empty file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> GetArchDifBytes(string uid, string outputfile)
        {
            var res = false;
            using var fileArch = File.Create(outputfile);
            try
            {
                byte[] bytesArchive = await tempDb.GetArchDif(uid);
                if (bytesArchive.Length == 0)
                {
                    return false;
                }
                await fileArch.WriteAsync(bytesArchive, 0, bytesArchive.Length);
                fileArch.Flush();
                res = true;
            }
            catch (Exception e)
            {
                logger.LogError(e, "GetArchDifBytes");
            }
            return res;
        }

        //
        // g. Step processing
        //
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<StepEnum> Process(string file, string fileDatexp, string hatuid, string uid, string idperiode, string finess, string champs, string processType, string categorie, string versionAppli, string resLogGZip, string resFileCounter, bool dialyse)
        {
            // The arguments are passed in a different order from Process's own parameters, so
            // match them by name when changing either signature. ConfigureAwait(false) lets the
            // continuation run without the captured context.
            return await PerformUidControlCreateVerificationCounterRemoveAsync(hatuid, uid, champs, processType, resLogGZip, resFileCounter, finess, file, fileDatexp, idperiode, dialyse, categorie, versionAppli).ConfigureAwait(false);
        }

        /// <summary>
        /// The date must have a value, because .Value throws on null. The three ranges are
        /// half-open, with each start included and each end excluded, and they are tested in order.
        /// The third range ends after the second begins, so a date in that overlap returns the
        /// second code, and a date outside every range returns an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetPeriodCode(DateTime? date)
        {
            if (date.Value.Date >= new DateTime(2024, 3, 1).Date && date.Value.Date < new DateTime(2025, 3, 1).Date)
            {
                return StringTable.StringLookup.Lookup(66046);
            }
            if (date.Value.Date >= new DateTime(2023, 1, 1).Date && date.Value.Date < new DateTime(2024, 3, 1).Date)
            {
                return StringTable.StringLookup.Lookup(66058);
            }
            if (date.Value.Date >= new DateTime(2022, 1, 1).Date && date.Value.Date < new DateTime(2023, 3, 1).Date)
            {
                return StringTable.StringLookup.Lookup(66070);
            }
            return string.Empty;
        }

        /// <summary>
        /// Only dates inside one range, which is included at its start and excluded at its end,
        /// trigger the rewrite. Every other date returns an unchanged copy of records, so the
        /// caller's list is never modified in either case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> RewriteRecordsForPeriod(List<string> records, DateTime date)
        {
            List<string> result = new List<string>();
            if (date.Date >= new DateTime(2023, 1, 1).Date && date.Date < new DateTime(2023, 3, 1).Date)
            {
                result.AddRange(RewriteRecords(records));
            }
            else
            {
                result.AddRange(records);
            }
            return result;
        }

        /// <summary>
        /// Keeps characters 0 to 8, replaces 9 to 11 with one looked-up string, keeps 12 to 23, and
        /// replaces 24 to 26 with a second string before appending everything from 27 on. For a
        /// 30-character record the output is [0..8] + first + [12..23] + second + [27..29]. A
        /// record shorter than 27 characters makes Substring throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> RewriteRecords(List<string> records)
        {
            List<string> result = new List<string>();
            foreach (string record in records)
            {
                result.Add(record.Substring(0, 9) + StringTable.StringLookup.Lookup(19754) + record.Substring(12, 12) + StringTable.StringLookup.Lookup(66082) + record.Substring(27));
            }
            return result;
        }

        /// <summary>
        /// Keeps a record when its single character at a type position matches any one of eight
        /// looked-up values. The position comes from PositionRsfA.TypeEnreg and depends on each
        /// record's length. Input order is preserved and an empty list yields an empty result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> SelectRecordsByType(List<string> records)
        {
            List<string> result = new List<string>();
            string recordType = string.Empty;
            foreach (string record in records)
            {
                // Because the offset is recomputed from each record's length, records of different
                // lengths in one list can carry their type at different offsets.
                recordType = record.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.TypeEnreg(record.Length), 1);
                if (recordType == StringTable.StringLookup.Lookup(822)
                    || recordType == StringTable.StringLookup.Lookup(828)
                    || recordType == StringTable.StringLookup.Lookup(834)
                    || recordType == StringTable.StringLookup.Lookup(840)
                    || recordType == StringTable.StringLookup.Lookup(38616)
                    || recordType == StringTable.StringLookup.Lookup(846)
                    || recordType == StringTable.StringLookup.Lookup(852)
                    || recordType == StringTable.StringLookup.Lookup(858))
                {
                    result.Add(record);
                }
            }
            return result;
        }
    }
}
