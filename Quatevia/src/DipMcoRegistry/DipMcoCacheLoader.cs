/*
 * Checks complementary DIP files by mapping each raw message onto a published message with a
 * converted DipMcoDgf payload, then running one shared controller over it. Each call overwrites
 * the controller's Data and Rawdata before awaiting Run.
 */
using CacheManager.Core;
using Newtonsoft.Json;
using SharedCommon;
using SharedDipMcoDgf.Domaine;
using SharedDipMcoDgf.Messages;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace DipMcoRegistry
{
    internal class DipMcoCacheLoader
    {
        readonly ICacheManager<Object> MongoDBCache;
        readonly MsDipMcoDgf.Controls.Controles TraitementDIP;

        public DipMcoCacheLoader(ICacheManager<Object> cache)
        {
            MongoDBCache = cache;
            TraitementDIP = new MsDipMcoDgf.Controls.Controles(MongoDBCache);

        }

        public async Task<VerifStatus> SubmitDipMcoAsync(IFichPmsi fc)
        {
            VerifStatus res = new VerifStatus();
            // Messages of any other type are not checked and get a default VerifStatus.
            if (fc is FichCompDipMcoDgfRaw)
            {
                FichCompDipMcoDgfRaw p = (FichCompDipMcoDgfRaw)fc;

                // The as cast gives null Data if the registered converter returns something other
                // than a DipMcoDgf.
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(DipMcoDgf));

                // Only the identifiers and stay dates are copied across.
                TraitementDIP.Data = new FichCompDipMcoDgfPub
                {
                    Id = p.Id,
                    UidTraitement = p.UidTraitement,
                    UidDossier = p.UidDossier,
                    UidRecord = p.UidRecord,
                    DateEntree = p.DateEntree,
                    DateSortie = p.DateSortie,
                    Data = converter.ConvertFrom(p.RawData) as DipMcoDgf
                };

                TraitementDIP.Rawdata = p;

                // Run reads nothing passed in, so both properties are set first.
                res = await TraitementDIP.Run().ConfigureAwait(false);
            }

            return res;
        }


    }
}
