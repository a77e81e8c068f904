/*
 * Loads the PORG reference list from a JSON file into a cache region, then verifies records
 * against it, one at a time or as a group. The constructor fills the cache first. VerifyPorgAsync
 * maps a raw record, including its death flag, into a published record whose payload a type
 * converter parses, then awaits Run on a shared Controles instance. VerifyPorgCoherenceAsync hands
 * a whole list of statuses to that same instance and awaits CoherenceRun.
 */
using System;
using System.Threading.Tasks;
using SharedCommon;
using SharedRss;
using SharedPorgMcoDgf;
using SharedPorgMcoDgf.Messages;
using SharedPorgMcoDgf.Domaine;
using CacheManager.Core;
using System.IO;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Text;
using MsPorgLamdaMcoDgf.Controls;
using MsPorgLamdaMcoDgf.Domaine;
using System.Collections.Generic;

namespace PorgVerification
{
    class PorgVerifier
    {
        private readonly Controles ControlsService;
        private readonly ICacheManager<object> cache;
        private Encoding utf8EncodingNoBOM;
        public PorgVerifier(ICacheManager<object> cacheManager)
        {
            utf8EncodingNoBOM = new UTF8Encoding(false);
            cache = cacheManager;
            ControlsService = new Controles(cache);

            ReloadPorgCache();
        }
        public void ReloadPorgCache()
        {
            try
            {
                // The path is relative to the working directory; a missing file ends in the
                // exception below, and the cache region is left untouched.
                if (File.Exists("data/Porg.json"))
                {
                    List<RefPorgMcoDgf> items = JsonConvert.DeserializeObject<List<RefPorgMcoDgf>>(File.ReadAllText("data/Porg.json", utf8EncodingNoBOM));
                    // Clearing happens only after deserialization succeeds, so a malformed file
                    // keeps the previous entries; duplicate Codes resolve to the last item read.
                    cache.ClearRegion(Constants.PORGMCODGF_CACHE_REGION);
                    foreach (RefPorgMcoDgf item in items)
                    {
                        cache.Put(item.Code, item, Constants.PORGMCODGF_CACHE_REGION);
                    }
                    return;
                }

                throw new Exception("Impossible de charger le fichier de référentiel des porg de DGF.");
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
        public async Task<VerifStatus> VerifyPorgAsync(IFichPmsi fichPmsi)
        {
            VerifStatus result = new VerifStatus();

            // A null record or one of another type yields a default VerifStatus and skips the
            // checks.
            FichCompPorgMcoDgfRaw data = fichPmsi as FichCompPorgMcoDgfRaw;
            if (data != null)
            {
                // The converter registered for PorgMcoDgf parses RawData; if it returns any other
                // type, the as cast leaves Data null.
                ControlsService.Data = new FichCompPorgMcoDgfPub
                {
                    Id = data.Id,
                    UidTraitement = data.UidTraitement,
                    UidDossier = data.UidDossier,
                    UidRecord = data.UidRecord,
                    DateEntree = data.DateEntree,
                    DateSortie = data.DateSortie,
                    EstDecede = data.EstDecede,
                    Data = TypeDescriptor.GetConverter(typeof(PorgMcoDgf)).ConvertFrom(data.RawData) as PorgMcoDgf
                };
                ControlsService.Rawdata = data;

                result = await ControlsService.Run().ConfigureAwait(false);
            }

            return result;
        }
        /// <summary>
        /// The list is stored on the shared Controles instance before CoherenceRun is awaited, and
        /// its result is returned unchanged.
        /// </summary>
        public async Task<List<VerifStatus>> VerifyPorgCoherenceAsync(List<VerifStatus> lstVerifStatus)
        {
            List<VerifStatus> result;

            ControlsService.LstVerifStatusCohe = lstVerifStatus;
            result = await ControlsService.CoherenceRun().ConfigureAwait(false);

            return result;
        }
    }
}
