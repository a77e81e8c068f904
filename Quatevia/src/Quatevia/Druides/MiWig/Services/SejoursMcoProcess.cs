/*
 * Drives part of the processing of hospital stay records: it opens two local databases at
 * construction, builds a set of cache-backed loaders over one shared cache manager, and offers
 * helpers that reshape fixed-width record lines before handing them to save and process methods of
 * the same partial class. Setup creates any missing loader and TearDown releases them, so Setup
 * must run again after TearDown before the loaders are used. Archive reads fetch stored byte
 * content from the transmit database by a processing id plus a fixed suffix. Most forwarding
 * helpers rethrow failures to the caller, while the control step logs and absorbs them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using CacheManager.Core;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Polly;
using QuickType.Sejours;
using Druides.Utils;
using ApiTransmissions.Models.TransmitSteps;
using SharedCommon;
using SharedFsMonkeyPox;
using Microsoft.Data.Sqlite;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class SejoursMcoProcess
    {
        #region Variables
        /// <summary>
        /// This loader and the loader fields below it are all built by Setup from the same
        /// cacheManager, so they share one cache instance.
        /// </summary>
        private MedicalCaching.MedicalCacheLoader medicalCache;
        private DmiMcoRegistry.DmiMcoCacheLoader sejourRecordCache;
        private PorgMcoCaching.SpecificMethods patientCache;
        private DipMcoRegistry.DipMcoCacheLoader episodeCache;
        private PieMcoCaching.PieMcoCacheLoader diagnosisCache;
        private ControlProgRss.TransMcoDgfds.TransMcoVerifier procedureCache;
        private CacheSync.Datexp.DatexpCacheLoader actCache;
        private CacheSync.DatexpDm.DatexpDmCacheLoader immunoCache;
        private DatexpCarTCellsPatientLoading.DatexpCarTCellsPatientFinessLoader deceasedCache;
        private DatexpCarTCellsSuiviLoading.DatexpCarTCellsSuiviFinessLoader misCache;
        private DatexpMedCancerLoading.DatexpMedCancerFinessLoader medsCache;
        private IumMcoRegistry.IumMcoCacheLoader transposedStayCache;
        private AnoHospRegistry.AnoHospCacheLoader dipsCache;
        /// <summary>
        /// Of all the loader fields, this is the only one that TearDown disposes before clearing
        /// it.
        /// </summary>
        private ControlProgRss.RssVerifier transmissionSession;

        private readonly ILogger logger;
        private readonly ICacheManager<object> cacheManager;

        private DruidesSejoursHelpers druidesHelpers;
        /// <summary>
        /// A thread-safe collection created once in the constructor; the code shown here never adds
        /// to it or reads from it.
        /// </summary>
        private ConcurrentBag<VerifStatus> verifStatuses;
        // Outil de notification d'avancement de traitement
        private ConcurrentDictionary<string, long> pendingFileKeys;

        // base de donnée temporaire pour stocker les données avant de les envoyer vers l'API
        private readonly Quatevia.Druides.MiWig.Sejours.Utils.DruidesLocalDb tempDb;
        /// <summary>
        /// Backing store for the archive reads below: every Get*Bytes method queries this database
        /// by key.
        /// </summary>
        private readonly Quatevia.Druides.MiWig.Transmit.Utils.DruidesLocalDb transmitDb;
        #endregion

        #region Constructor
        /// <summary>
        /// Blocks on the database initialisation, so the object is only usable once the temporary
        /// databases are ready. Any failure surfaces here as an AggregateException thrown by Wait.
        /// The temporary store is set up twice, with InitDb and then InitDbFile, and the transmit
        /// store once, all under the system temp path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SejoursMcoProcess(ICacheManager<object> cache, DruidesSejoursHelpers druidesSejoursHelpers, ILogger<SejoursMcoProcess> log, Quatevia.Druides.MiWig.Sejours.Utils.DruidesLocalDb druidesTempDb, Quatevia.Druides.MiWig.Transmit.Utils.DruidesLocalDb druidesTransDb)
        {
            tempDb = druidesTempDb;
            transmitDb = druidesTransDb;
            tempDb.InitDb(System.IO.Path.GetTempPath()).Wait();
            tempDb.InitDbFile(System.IO.Path.GetTempPath()).Wait();
            transmitDb.InitDb(System.IO.Path.GetTempPath()).Wait();

            logger = log;
            cacheManager = cache;
            druidesHelpers = druidesSejoursHelpers;

            #region instantiation des classes
            // Despite its name, this value becomes the concurrency level of the dictionary, not
            // its size; the initial capacity is 2. For example, 8 processors give a concurrency
            // level of 16.
            int capacity = System.Environment.ProcessorCount * 2;
            // On a new instance both fields are still null at this point, so both collections are
            // always created here.
            if (verifStatuses == null)
            {
                verifStatuses = new ConcurrentBag<VerifStatus>();
            }
            if (pendingFileKeys == null)
            {
                pendingFileKeys = new ConcurrentDictionary<string, long>(capacity, 2);
            }
            #endregion

            // appel des entités du modèle
            Setup();
        }

        /// <summary>
        /// Creates only the loaders that are null and keeps any that already exist. This lets the
        /// method run after TearDown to rebuild the full set, and makes a second call change
        /// nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Setup()
        {
            if (medicalCache == null)
            {
                medicalCache = new MedicalCaching.MedicalCacheLoader(cacheManager);
            }
            if (sejourRecordCache == null)
            {
                sejourRecordCache = new DmiMcoRegistry.DmiMcoCacheLoader(cacheManager);
            }
            if (patientCache == null)
            {
                patientCache = new PorgMcoCaching.SpecificMethods(cacheManager);
            }
            if (episodeCache == null)
            {
                episodeCache = new DipMcoRegistry.DipMcoCacheLoader(cacheManager);
            }
            if (diagnosisCache == null)
            {
                diagnosisCache = new PieMcoCaching.PieMcoCacheLoader(cacheManager);
            }
            if (procedureCache == null)
            {
                procedureCache = new ControlProgRss.TransMcoDgfds.TransMcoVerifier(cacheManager);
            }
            if (actCache == null)
            {
                actCache = new CacheSync.Datexp.DatexpCacheLoader(cacheManager);
            }
            if (immunoCache == null)
            {
                immunoCache = new CacheSync.DatexpDm.DatexpDmCacheLoader(cacheManager);
            }
            if (deceasedCache == null)
            {
                deceasedCache = new DatexpCarTCellsPatientLoading.DatexpCarTCellsPatientFinessLoader(cacheManager);
            }
            if (misCache == null)
            {
                misCache = new DatexpCarTCellsSuiviLoading.DatexpCarTCellsSuiviFinessLoader(cacheManager);
            }
            if (medsCache == null)
            {
                medsCache = new DatexpMedCancerLoading.DatexpMedCancerFinessLoader(cacheManager);
            }
            if (transposedStayCache == null)
            {
                transposedStayCache = new IumMcoRegistry.IumMcoCacheLoader(cacheManager);
            }
            if (dipsCache == null)
            {
                dipsCache = new AnoHospRegistry.AnoHospCacheLoader(cacheManager);
            }
            if (transmissionSession == null)
            {
                transmissionSession = new ControlProgRss.RssVerifier(cacheManager);
            }
        }

        /// <summary>
        /// Clears each loader reference so a later Setup builds fresh ones; until then the fields
        /// are null. The finally block forces a garbage collection and waits for finalizers even if
        /// Dispose throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TearDown()
        {
            try
            {
                if (medicalCache != null)
                {
                    medicalCache = null;
                }
                if (sejourRecordCache != null)
                {
                    sejourRecordCache = null;
                }
                if (patientCache != null)
                {
                    patientCache = null;
                }
                if (episodeCache != null)
                {
                    episodeCache = null;
                }
                if (diagnosisCache != null)
                {
                    diagnosisCache = null;
                }
                if (procedureCache != null)
                {
                    procedureCache = null;
                }
                if (actCache != null)
                {
                    actCache = null;
                }
                if (immunoCache != null)
                {
                    immunoCache = null;
                }
                if (deceasedCache != null)
                {
                    deceasedCache = null;
                }
                if (misCache != null)
                {
                    misCache = null;
                }
                if (medsCache != null)
                {
                    medsCache = null;
                }
                if (transposedStayCache != null)
                {
                    transposedStayCache = null;
                }
                if (dipsCache != null)
                {
                    dipsCache = null;
                }
                if (transmissionSession != null)
                {
                    // Dispose runs before the reference is cleared, so the session can release its
                    // resources while it is still reachable.
                    transmissionSession.Dispose();
                    transmissionSession = null;
                }
            }
            finally
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }
        #endregion

        #region Process Archive's Methods
        // Produit les bytes du fichier a transmettre
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> GetLogBytes(string uid, string outputfile)
        {
            // The key is the uid with a fixed "_zip" suffix; for uid "A" the lookup key is
            // "A_zip". The boolean comes straight from GetByteArrayFromDb, which also receives
            // outputfile.
            return await transmitDb.GetByteArrayFromDb(uid + "_zip", outputfile).ConfigureAwait(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> GetArchBytes(string uid, string outputfile)
        {
            // Same lookup as GetLogBytes, with suffix "_1", so uid "A" reads key "A_1".
            return await transmitDb.GetByteArrayFromDb(uid + "_1", outputfile).ConfigureAwait(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> GetArchInBytes(string uid, string outputfile)
        {
            // Same lookup with suffix "_3".
            return await transmitDb.GetByteArrayFromDb(uid + "_3", outputfile).ConfigureAwait(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> GetArchDifBytes(string uid, string outputfile)
        {
            // Same lookup with suffix "_4". The suffixes keep the four stored kinds of content for
            // one uid under separate keys.
            return await transmitDb.GetByteArrayFromDb(uid + "_4", outputfile).ConfigureAwait(false);
        }
        #endregion

        #region Process Methods
        #endregion

        #region Tools


        /// <summary>
        /// Reading Value throws InvalidOperationException when datent is null, so callers must pass
        /// a date. The windows are tested in order and the first match wins. The third window's
        /// upper bound reaches past the second window's lower bound, so a date in that overlap gets
        /// the second window's code. Dates outside every window return an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetPeriodCode(DateTime? datent)
        {
            if (datent.Value.Date >= new DateTime(2024, 3, 1).Date && datent.Value.Date < new DateTime(2025, 3, 1).Date)
            {
                return StringTable.StringLookup.Lookup(66046);
            }
            else if (datent.Value.Date >= new DateTime(2023, 1, 1).Date && datent.Value.Date < new DateTime(2024, 3, 1).Date)
            {
                return StringTable.StringLookup.Lookup(66058);
            }
            else if (datent.Value.Date >= new DateTime(2022, 1, 1).Date && datent.Value.Date < new DateTime(2023, 3, 1).Date)
            {
                return StringTable.StringLookup.Lookup(66070);
            }
            return string.Empty;
        }

        /// <summary>
        /// Only dates inside a single fixed window are reformatted. For every other date the same
        /// list instance is returned, not a copy, so later changes to the result also change the
        /// input.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> ApplyDateFilter(List<string> input, DateTime datent)
        {
            if (datent.Date >= new DateTime(2023, 1, 1).Date && datent.Date < new DateTime(2023, 3, 1).Date)
            {
                return ReformatRecords(input);
            }
            else
            {
                return input;
            }
        }

        /// <summary>
        /// Each item must be at least 27 characters long, or Substring throws
        /// ArgumentOutOfRangeException. Characters 9 to 11 are replaced by a four-character literal
        /// and characters 24 to 26 by a ten-character literal, while the rest is kept in place.
        /// Each line therefore grows by 8, so a 92-character record becomes 100 characters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> ReformatRecords(List<string> input)
        {
            List<string> output = new List<string>();

            foreach (var item in input)
            {
                output.Add(item.Substring(0, 9) + "0101" + item.Substring(12, 12) + "1233/12/31" + item.Substring(27));
            }

            return output;
        }

        /// <summary>
        /// Only lines of 82 to 91 characters are right-padded with spaces up to 92. An 85-character
        /// line gains 7 spaces, while an 81-character or 95-character line is copied unchanged.
        /// Input order is kept, and a null item throws when its Length is read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> PadShortRecords(List<string> input)
        {
            List<string> output = new List<string>();

            foreach (var item in input)
            {
                // Vérification de la contrainte de 92 caractères pour chaque ligne
                if (item.Length >= 82 && item.Length < 92)
                {
                    output.Add(item.PadRight(92, ' '));
                }
                else
                {
                    output.Add(item);
                }
            }

            return output;
        }

        /// <summary>
        /// Applies the same 82-to-91 padding rule to 92 characters as PadShortRecords, returning a
        /// new list in the original order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> PadShortRecordsList(List<string> input)
        {
            List<string> output = new List<string>();

            foreach (var item in input)
            {
                // Vérification de la contrainte de 92 caractères pour chaque ligne
                if (item.Length >= 82 && item.Length < 92)
                {
                    output.Add(item.PadRight(92, ' '));
                }
                else
                {
                    output.Add(item);
                }
            }

            return output;
        }

        /// <summary>
        /// Applies the same 82-to-91 padding rule to 92 characters as PadShortRecords, returning a
        /// new list in the original order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> PadShortRecordLines(List<string> input)
        {
            List<string> output = new List<string>();

            foreach (var item in input)
            {
                // Vérification de la contrainte de 92 caractères pour chaque ligne
                if (item.Length >= 82 && item.Length < 92)
                {
                    output.Add(item.PadRight(92, ' '));
                }
                else
                {
                    output.Add(item);
                }
            }

            return output;
        }

        /// <summary>
        /// The arguments are passed on in a different order than they are received: iums comes
        /// before rums, and traitementId and anneeCampagne come before id and dossierId. Keep this
        /// order in mind when changing either signature.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SaveImmunosTransmission(List<string> rums, List<string> iums, string id, string traitementId, string dossierId, string anneeCampagne, bool topmaisnais, bool toptransposesu)
        {
            await SaveRssMcoAsync(iums, rums, traitementId, anneeCampagne, id, dossierId, topmaisnais, toptransposesu);
        }

        /// <summary>
        /// The rethrow keeps the original stack trace, so any failure in SaveAnoHospAsync reaches
        /// the caller unchanged. The same holds for the other Send helpers below that use this
        /// pattern.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task ProcessSejourRow(string anohosp, string finess, string noadmin, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor, DateTime? datNaiss, string Sexe)
        {
            try
            {
                await SaveAnoHospAsync(anohosp, traitementId, id, dossierId, finess, datEnt, datSor, datNaiss, Sexe, noadmin);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Passes traitementId before id to SaveIumsAsync, the reverse of this method's own
        /// parameter order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SendImmunoLines(List<string> iums, string id, string traitementId, string dossierId, string anneeTraitement, string FinessEpmsi)
        {
            try
            {
                await SaveIumsAsync(iums, traitementId, id, dossierId, anneeTraitement, FinessEpmsi);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Passes traitementId before id to ProcessFicCompTrans; failures propagate to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SendTransposedStays(List<string> transps, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            try
            {
                await ProcessFicCompTrans(transps, traitementId, id, dossierId, datEnt, datSor);
            }
            catch (Exception)
            {
                throw;
            }
        }
        
        /// <summary>
        /// Passes traitementId before id to ProcessFicCompPie; failures propagate to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SendPiesRecords(List<string> pies, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            try
            {
                await ProcessFicCompPie(pies, traitementId, id, dossierId, datEnt, datSor);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Passes traitementId before id to ProcessFicCompDip; failures propagate to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SendDipsRecords(List<string> dips, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            try
            {
                await ProcessFicCompDip(dips, traitementId, id, dossierId, datEnt, datSor);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Unlike the neighbouring helpers, this one keeps id before traitementId when it calls
        /// ProcessPorgsAsync, and it also passes the deceased flag through.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SendDeceasedRecords(List<string> porgs, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor, bool estDecede)
        {
            try
            {
                await ProcessPorgsAsync(porgs, id, traitementId, dossierId, datEnt, datSor, estDecede);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Keeps id before traitementId when it calls ProcessDmisAsync; failures propagate to the
        /// caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SendMisRecords(List<string> dmis, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            try
            {
                await ProcessDmisAsync(dmis, id, traitementId, dossierId, datEnt, datSor);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Passes traitementId before id to b_FichierMedSejoursPmsi.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SendMedicationRecords(List<string> meds, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            try
            {
                await b_FichierMedSejoursPmsi(meds, traitementId, id, dossierId, datEnt, datSor);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Passes the year, period and FinessPmsi through unchanged, with traitementId placed
        /// before id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SendImmunosYear(List<string> immunos, string id, string traitementId, string dossierId, string annee, string periode, string FinessPmsi)
        {
            try
            {
                await b_FichierImmunoSejoursPmsi(immunos, traitementId, id, dossierId, annee, periode, FinessPmsi);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same forwarding shape as SendImmunosYear, but the target is
        /// b_FichierDmIntraGhsSejoursPmsi.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SendDmintraghsYear(List<string> dmintraghs, string id, string traitementId, string dossierId, string annee, string periode, string FinessPmsi)
        {
            try
            {
                await b_FichierDmIntraGhsSejoursPmsi(dmintraghs, traitementId, id, dossierId, annee, periode, FinessPmsi);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Unlike the other Send helpers, this one does not rethrow. Any failure in ExecuteControle
        /// is only logged with a fixed error code and the exception message, so the caller carries
        /// on as if it had succeeded. The current instance is passed to ExecuteControle as one of
        /// its arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SendDatexpSejours(InfosDatexpSejours datexp, string traitementId, string annee, string periode, string FinessEpmsi)
        {
            try
            {
                await ExecuteControle(datexp, annee, periode, this, traitementId, FinessEpmsi).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                logger.LogError("Erreur 701017 " + ex.Message);
            }
        }


        /// <summary>
        /// TryRemove does not throw when the uid is absent, and the removed value is discarded. A
        /// null uid throws ArgumentNullException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ForgetPendingKey(string uid)
        {
            long v;
            pendingFileKeys.TryRemove(uid, out v);
        }
        #endregion
    }
}
