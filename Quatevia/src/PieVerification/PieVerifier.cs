/*
 * Loads the PIE reference list from a JSON file into a cache region, then checks single records
 * against it. The constructor fills the cache before any verification can run, and ReloadPieCache
 * can be called again later to refresh it. VerifyPieAsync copies the raw record into a published
 * record, parses its payload with a type converter, and passes both to one shared Controles
 * instance built over the same cache before awaiting Run.
 */
using System;
using System.Threading.Tasks;
using SharedCommon;
using SharedRss;
using SharedPieMcoDgf;
using SharedPieMcoDgf.Messages;
using SharedPieMcoDgf.Domaine;
using CacheManager.Core;
using System.IO;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Text;
using MsPieLamdaMcoDgf.Controls;
using MsPieLamdaMcoDgf.Domaine;
using System.Collections.Generic;

namespace PieVerification
{
    class PieVerifier
    {
        /// <summary>
        /// One instance serves every call, and VerifyPieAsync overwrites its Data and Rawdata each
        /// time.
        /// </summary>
        private readonly Controles ControlsService;
        private readonly ICacheManager<object> cache;
        private Encoding utf8EncodingNoBOM;
        public PieVerifier(ICacheManager<object> cacheManager)
        {
            utf8EncodingNoBOM = new UTF8Encoding(false);
            cache = cacheManager;
            ControlsService = new Controles(cache);

            ReloadPieCache();
        }
        public void ReloadPieCache()
        {
            try
            {
                // The path is relative, so it resolves against the process working directory; if
                // the file is missing, control falls through to the exception below.
                if (File.Exists("data/Pie.json"))
                {
                    List<RefPieMcoDgf> items = JsonConvert.DeserializeObject<List<RefPieMcoDgf>>(File.ReadAllText("data/Pie.json", utf8EncodingNoBOM));
                    // The region is cleared only after the file deserializes, so a parse failure
                    // leaves the old entries in place; when two entries share a Code, the later
                    // Put overwrites the earlier one.
                    cache.ClearRegion(Constants.PIEMCODGF_CACHE_REGION);
                    foreach (RefPieMcoDgf item in items)
                    {
                        cache.Put(item.Code, item, Constants.PIEMCODGF_CACHE_REGION);
                    }
                    return;
                }

                throw new Exception("Impossible de charger le fichier de référentiel des pie de DGF.");
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
        public async Task<VerifStatus> VerifyPieAsync(IFichPmsi fichPmsi)
        {
            VerifStatus result = new VerifStatus();

            // A null record or any other record type skips the checks and returns the empty
            // VerifStatus.
            FichCompPieMcoDgfRaw data = fichPmsi as FichCompPieMcoDgfRaw;
            if (data != null)
            {
                ControlsService.Data = new FichCompPieMcoDgfPub
                {
                    Id = data.Id,
                    UidTraitement = data.UidTraitement,
                    UidDossier = data.UidDossier,
                    UidRecord = data.UidRecord,
                    DateEntree = data.DateEntree,
                    DateSortie = data.DateSortie,
                    Data = TypeDescriptor.GetConverter(typeof(PieMcoDgf)).ConvertFrom(data.RawData) as PieMcoDgf
                };
                ControlsService.Rawdata = data;

                result = await ControlsService.Run().ConfigureAwait(false);
            }

            return result;
        }
    }
}
