/*
 * Verifies transfer records by converting their raw payload and running a shared Controles pass.
 * Unlike the other loaders, it reads no reference file and does not clear or fill any cache
 * region.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using CacheManager.Core;
using MsTransLamdaMcoDgf;
using MsTransLamdaMcoDgf.Controls;
using SharedCommon;
using SharedTransMcoDgf.Messages;

namespace TransMcoLoading
{
    internal class TransMcoFinessLoader
    {
        private readonly Controles controles;
        private readonly ICacheManager<object> cacheManager;

        public TransMcoFinessLoader(ICacheManager<object> cache)
        {
            cacheManager = cache;
            // The constructor only wires Controles to the cache, so creating this loader needs no
            // file on disk.
            controles = new Controles(cacheManager);
        }

        public async Task<VerifStatus> VerifyTransAsync(IFichPmsi fichier)
        {
            var status = new VerifStatus();
            // Any input that is not a FichCompTransMcoDgfRaw, or is null, returns a default
            // VerifStatus unchecked.
            var rawdata = fichier as FichCompTransMcoDgfRaw;
            if (rawdata != null)
            {
                var tc = TypeDescriptor.GetConverter(typeof(SharedTransMcoDgf.Domaine.TransMcoDgf));
                // This record carries Id and the entry and exit dates in place of FinessEpmsi and
                // AnneePeriode. Data is null when the converter's result is not a TransMcoDgf.
                controles.Data = new FichCompTransMcoDgfPub
                {
                    Id = rawdata.Id,
                    UidTraitement = rawdata.UidTraitement,
                    UidDossier = rawdata.UidDossier,
                    UidRecord = rawdata.UidRecord,
                    DateEntree = rawdata.DateEntree,
                    DateSortie = rawdata.DateSortie,
                    Data = tc.ConvertFrom(rawdata.RawData) as SharedTransMcoDgf.Domaine.TransMcoDgf
                };
                controles.Rawdata = rawdata;
                status = await controles.Run().ConfigureAwait(false);
            }

            return status;
        }
    }
}
