/*
 * Sets up a group of verifiers, loaders and submitters that share one cache manager, plus two
 * local databases under the system temp folder, and exposes async entry points that pass their
 * arguments on to other methods of the class. The constructor blocks until both databases are
 * initialised, creates the shared concurrent collections, and then calls Setup. Setup creates each
 * helper object only while its field is null. TearDown clears those fields and forces a garbage
 * collection. Small private helpers choose a threshold key from a date, rewrite fixed-width
 * records inside one date window, and pad lines of 82 to 91 characters to 92.
 */
using System;
using System.Threading.Tasks;
using Druides.Utils;
using System.Collections.Generic;
using System.Linq;
using SharedCommon;
using System.Collections.Concurrent;
using System.Threading;
using System.Runtime.CompilerServices;

using QuickType.SejoursLamda;

using CacheManager.Core;
using System.IO;
using SharedCommon.Utils;
using ApiTransmissions.Models.TransmitSteps;
using Microsoft.Extensions.Logging;

using ApiTransmissions.Models;
using System.Diagnostics;

using Quatevia.Druides.MiWig.Transmit.Utils;


using MedicalReferenceCache;
using App.Verification.Dmi;
using PorgVerification;
using App.Verification.Dip;
using IvgSubmission;
using PieVerification;
using TransMcoLoading;
using App.Verification.DatexpImmuno;
using UmReferenceCache;
using App.Verification.AnoHosp;
using RssVerification;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class SejoursLamdaMcoProcess
    {
        /// <summary>
        /// Setup creates each of these fields over the same _cacheManager, but only while the field
        /// is null. Calling Setup again after TearDown therefore rebuilds all of them, and calling
        /// it twice in a row creates nothing new.
        /// </summary>
        private PmsiRecordRouter cacheLookup;
        private DmiVerifier stayMapper;
        private PorgVerifier procedureIndex;
        private DipVerifier diagnosisIndex;
        private IvgRecordSubmitter groupingRules;
        private PieVerifier patientCache;
        private TransMcoFinessLoader reimbursementRules;
        private DatexpImmunoVerifier extraFees;
        private UmReferenceLoader supplementLookup;
        private AnoHospVerifier tariffTable;
        private RssVerifier codeSession;
        
        private readonly ILogger logger;
        private readonly ICacheManager<object> _cacheManager;
        private DruidesSejoursLamdaHelpers helpers;
        /// <summary>
        /// Both collections are filled concurrently. Entries in pendingUploads map a string key to
        /// a long, and RemovePendingUpload removes them by key.
        /// </summary>
        private ConcurrentBag<VerifStatus> verifStatusBag;
        private ConcurrentDictionary<string, long> pendingUploads;

        /// <summary>
        /// The two DruidesLocalDb types come from different namespaces. Both are initialised in the
        /// constructor before any other step runs.
        /// </summary>
        private readonly Quatevia.Druides.MiWig.SejoursLamda.Utils.DruidesLocalDb tempDb;
        private readonly Transmit.Utils.DruidesLocalDb transmitDb;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SejoursLamdaMcoProcess(ICacheManager<object> cache, DruidesSejoursLamdaHelpers druidesSejoursLamdaHelpers, ILogger<SejoursLamdaMcoProcess> log, Quatevia.Druides.MiWig.SejoursLamda.Utils.DruidesLocalDb druidesTempDb, Quatevia.Druides.MiWig.Transmit.Utils.DruidesLocalDb druidesTransDb)
        {
            tempDb = druidesTempDb;
            transmitDb = druidesTransDb;
            // Wait() blocks the constructor until each InitDb task finishes, with tempDb first and
            // then transmitDb, both rooted at Path.GetTempPath(). A failure inside InitDb comes
            // out of the constructor wrapped in an AggregateException.
            tempDb.InitDb(Path.GetTempPath()).Wait();
            transmitDb.InitDb(Path.GetTempPath()).Wait();
            logger = log;
            _cacheManager = cache;
            helpers = druidesSejoursLamdaHelpers;
            // The dictionary uses a concurrency level of twice the processor count, so 8
            // processors give 16. It starts with a capacity of 2.
            int concurrencyLevel = Environment.ProcessorCount * 2;
            // The fields are still unset at this point in the constructor, so every instance gets
            // its own bag and dictionary.
            if (verifStatusBag == null)
            {
                verifStatusBag = new ConcurrentBag<VerifStatus>();
            }
            if (pendingUploads == null)
            {
                pendingUploads = new ConcurrentDictionary<string, long>(concurrencyLevel, 2);
            }
            // Setup must run after _cacheManager is assigned, because every helper it builds
            // receives that cache manager.
            Setup();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Setup()
        {
            if (cacheLookup == null)
            {
                cacheLookup = new PmsiRecordRouter(_cacheManager);
            }
            if (stayMapper == null)
            {
                stayMapper = new DmiVerifier(_cacheManager);
            }
            if (procedureIndex == null)
            {
                procedureIndex = new PorgVerifier(_cacheManager);
            }
            if (diagnosisIndex == null)
            {
                diagnosisIndex = new DipVerifier(_cacheManager);
            }
            if (groupingRules == null)
            {
                groupingRules = new IvgRecordSubmitter(_cacheManager);
            }
            if (patientCache == null)
            {
                patientCache = new PieVerifier(_cacheManager);
            }
            if (reimbursementRules == null)
            {
                reimbursementRules = new TransMcoFinessLoader(_cacheManager);
            }
            if (extraFees == null)
            {
                extraFees = new DatexpImmunoVerifier(_cacheManager);
            }
            if (supplementLookup == null)
            {
                supplementLookup = new UmReferenceLoader(_cacheManager);
            }
            if (tariffTable == null)
            {
                tariffTable = new AnoHospVerifier(_cacheManager);
            }
            if (codeSession == null)
            {
                codeSession = new RssVerifier(_cacheManager);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TearDown()
        {
            // Every field is set to null, but only codeSession is disposed first. The finally
            // block still forces a collection if that Dispose call throws.
            try
            {
                if (cacheLookup != null)
                {
                    cacheLookup = null;
                }
                if (stayMapper != null)
                {
                    stayMapper = null;
                }
                if (procedureIndex != null)
                {
                    procedureIndex = null;
                }
                if (diagnosisIndex != null)
                {
                    diagnosisIndex = null;
                }
                if (groupingRules != null)
                {
                    groupingRules = null;
                }
                if (patientCache != null)
                {
                    patientCache = null;
                }
                if (reimbursementRules != null)
                {
                    reimbursementRules = null;
                }
                if (extraFees != null)
                {
                    extraFees = null;
                }
                if (supplementLookup != null)
                {
                    supplementLookup = null;
                }
                if (tariffTable != null)
                {
                    tariffTable = null;
                }
                if (codeSession != null)
                {
                    codeSession.Dispose();
                    codeSession = null;
                }
            }
            finally
            {
                // GC.Collect is followed by WaitForPendingFinalizers, so TearDown does not return
                // until pending finalizers have run.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// This method and the three after it are each paired with one numbered method, from
        /// GetByteArrayFromDb1Async to GetByteArrayFromDb4Async. Each passes on the uid and output
        /// path unchanged and returns that method's boolean result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<Boolean> GetLogBytes(string uid, string outputfile)
        {
            return await GetByteArrayFromDb1Async(uid, outputfile).ConfigureAwait(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<Boolean> GetArchBytes(string uid, string outputfile)
        {
            return await GetByteArrayFromDb2Async(uid, outputfile).ConfigureAwait(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<Boolean> GetArchInBytes(string uid, string outputfile)
        {
            return await GetByteArrayFromDb3Async(uid, outputfile).ConfigureAwait(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<Boolean> GetArchDifBytes(string uid,  string outputfile)
        {
            return await GetByteArrayFromDb4Async(uid, outputfile).ConfigureAwait(false);
        }

        /// <summary>
        /// The arguments are reordered for RunControlsAsync: champs comes second, file sixth,
        /// fusion ninth, and categorie and versionAppli last. Any change to either signature must
        /// keep this mapping.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<StepEnum> Process(string file, 
            string uid, string idperiode,
            string finess,
            string champs,
            string processType, string categorie, string versionAppli, string resLogGZip, string resFileCounter, bool fusion)
        {
            return await RunControlsAsync(uid, champs, processType, resLogGZip, resFileCounter, file, idperiode, finess, fusion, categorie, versionAppli).ConfigureAwait(false);

        }

        #region fichiers attendus

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task ProcessVerifStatusAsync(VerifStatus m)
        {
            await ProcessVerifStatus(m).ConfigureAwait(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task ProcessInfosAsync(
            InfosSejoursLamda fic,
            string traitementId,
            string anneeTraitement,
            string periodeTraitement,
            string FinessEpmsi,
            bool fusion
            )
        {
            await ProcessDossiersAsync(fic, traitementId, anneeTraitement, periodeTraitement, FinessEpmsi, fusion).ConfigureAwait(false);
        }

        #endregion

        /// <summary>
        /// RMSDate.Value is read without a HasValue check, so a null date throws
        /// InvalidOperationException. The branches are tested in order, which makes the earlier
        /// ones win where ranges overlap. For example, 2023-02-15 returns Seuilbase23_1, not
        /// Seuilbase22_1, and 2022-02-01 returns Seuilbase22_1, not Seuilbase21_1. Dates before
        /// 2021-01-01, or on or after 2025-03-01, return an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetPeriodCode(DateTime? RMSDate)
        {
            if (RMSDate.Value.Date >= new DateTime(2024, 3, 1).Date &&
                RMSDate.Value.Date < new DateTime(2025, 3, 1).Date)
            {
                return WigSejLamda.WigSejQueryDico.Seuilbase24_03.ToString();
            };
            if (RMSDate.Value.Date >= new DateTime(2023, 1, 1).Date &&
                RMSDate.Value.Date < new DateTime(2024, 3, 1).Date)
            {
                return WigSejLamda.WigSejQueryDico.Seuilbase23_1.ToString();
            }
            if (RMSDate.Value.Date >= new DateTime(2022, 1, 1).Date &&
                RMSDate.Value.Date < new DateTime(2023, 3, 1).Date)
            {
                return WigSejLamda.WigSejQueryDico.Seuilbase22_1.ToString();
            }
            if (RMSDate.Value.Date >= new DateTime(2021, 1, 1).Date &&
                RMSDate.Value.Date < new DateTime(2022, 3, 1).Date)
            {
                return WigSejLamda.WigSejQueryDico.Seuilbase21_1.ToString();
            }
            return string.Empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> ApplyPeriodPatch(List<string> mccs, DateTime dX)
        {
            // Only dates from 2023-01-01 through 2023-02-28 are rewritten. Any other date returns
            // the same list instance that was passed in.
            if (dX.Date >= new DateTime(2023, 1, 1).Date &&
                dX.Date < new DateTime(2023, 3, 1).Date)
            {
                return ReformatRecordsForPatch(mccs);
            }
            return mccs;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> ReformatRecordsForPatch(List<string> mccs)
        {
            // Each record keeps characters 0 to 8, replaces characters 9 to 11 with eight zeros,
            // keeps characters 12 to 23, replaces characters 24 to 26 with "00", and keeps
            // everything from position 27 on. Each record grows by 4 characters, so a 30-character
            // line becomes 34. Lines shorter than 27 characters make Substring throw
            // ArgumentOutOfRangeException.
            List<string> res = new List<string>();
            foreach (var mc in mccs) {
                res.Add(
                    mc.Substring(0, 9) + "00000000" + mc.Substring(12, 12) + "00" + mc.Substring(27)
                );
            }
            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> PadShortRecords(List<string> items)
        {
            List<string> res = new List<string>();
            foreach(var item in items)
            {
                // Only lines whose length is 82 to 91 are right-padded with spaces to 92. An
                // 85-character line gains 7 spaces, while lines of 81 or 92 characters are copied
                // unchanged. The output keeps the input order.
                if(item.Length >= 82 && item.Length <92)
                {
                    res.Add(item.PadRight(92)??"");
                    continue;
                }
                res.Add(item);
            }
            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> PadShortLines(List<string> items)
        {
            List<string> res = new List<string>();
            foreach(var item in items)
            {
                // Applies the same 82-to-91 padding rule as PadShortRecords, into a new list in
                // the same order.
                if (item.Length >= 82 && item.Length <92)
                {
                    res.Add(item.PadRight(92)??"");
                    continue;
                }
                res.Add(item);
            }
            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> PadShortEntries(List<string> items)
        {
            List<string> res = new List<string>();
            foreach (var item in items)
            {
                // Applies the same 82-to-91 padding rule as PadShortRecords and PadShortLines.
                if (item.Length>=82 && item.Length<92)
                {
                    res.Add(item.PadRight(92)??"");
                    continue;
                }
                res.Add(item);
            }
            return res;
        }

        #region Aggrégations

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task ProcessCampaignRowsAsync(List<string> rums, List<string> iums, String id, string traitementId, string dossierId, string anneeCampagne, bool topmaisnais)
        {
            // ProcessLine takes traitementId first, and it takes iums before rums, the reverse of
            // this method's parameter order.
            await ProcessLine(traitementId, anneeCampagne, id, dossierId, iums, rums, topmaisnais).ConfigureAwait(false);
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task ProcessPatientRecordAsync(string anohosp, string finess, string noadmin, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor, DateTime? datNaiss, string Sexe)
        {
            // ProcessSej receives traitementId and id first, and anohosp is moved near the end,
            // just before noadmin.
            await ProcessSej(traitementId, id, dossierId, finess, datEnt, datSor, datNaiss, Sexe, anohosp, noadmin).ConfigureAwait(false);
        }

        #region Guardian
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task ProcessSejourListAsync(List<string> iums, string id, string traitementId, string dossierId, string anneeTraitement, string FinessEpmsi, bool fusion)
        {
            // ProcessIums takes the list in fifth place, after anneeTraitement.
            await ProcessIums(traitementId, id, dossierId, anneeTraitement, iums, FinessEpmsi, fusion).ConfigureAwait(false);
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task ProcessTransmissionsAsync(List<string> transps, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            // The wrappers from here down all reorder their arguments in the same way: the target
            // takes traitementId before id. The list goes first for TransAsync, PiesAsync,
            // IvgsAsync and the meds and immuno methods, but fourth for the Dip, Porg and
            // MedCancer methods.
            await TransAsync(transps, traitementId, id, dossierId, datEnt, datSor).ConfigureAwait(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task ProcessPiesAsync(List<string> pies, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            await PiesAsync(pies, traitementId, id, dossierId, datEnt, datSor).ConfigureAwait(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task ProcessIvgAsync(List<string> ivgs, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            await IvgsAsync(ivgs, traitementId, id, dossierId, datEnt, datSor).ConfigureAwait(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task ProcessDipsAsync(List<string> dips, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            await ProcessAllDipRecs(traitementId, id, dossierId, dips, datEnt, datSor).ConfigureAwait(false);
        }

        #region mean of delivery
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task ProcessPorgsAsync(List<string> porgs, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor, bool estDecede)
        {
            // estDecede is passed on last, after the stay dates.
            await ProcessAllPorgRecs(traitementId, id, dossierId, porgs, datEnt, datSor, estDecede).ConfigureAwait(false);
        }
        #endregion


        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task ProcessDmisAsync(List<string> dmis, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            await ProcessAllMedCancerRecs(traitementId, id, dossierId, dmis, datEnt, datSor).ConfigureAwait(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task ProcessMedsAsync(List<string> meds, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            await ProcessListOfMedsAsync(meds, traitementId, id, dossierId, datEnt, datSor).ConfigureAwait(false);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task ProcessImmunosAsync(List<string> immunos, string id, string traitementId, string dossierId,
            string annee, string periode, string FinessPmsi)
        {
            // Unlike the other list wrappers, this one passes the year, period and FinessPmsi
            // instead of the stay dates.
            await ProcessListOfImmunoAsync(immunos, traitementId, id, dossierId, annee, periode, FinessPmsi).ConfigureAwait(false);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemovePendingUpload(string key)
        {
            long value;
            // TryRemove returns false for a key that is not present, without throwing, and the
            // removed value is discarded.
            pendingUploads.TryRemove(key, out value);
        }
    }
}
