/*
 * Converts a raw hospital-record message into a typed record, runs it through a control pipeline
 * built over the given cache, and returns that pipeline's VerifStatus. The constructor creates one
 * controller. Each submission sets that controller's Data and Rawdata and then awaits Run, so the
 * controller keeps the latest submission.
 */
using CacheManager.Core;
using SharedAnoHosp.Domaine;
using SharedAnoHosp.Messages;
using SharedCommon;
using System;
using System.ComponentModel;
using System.Threading.Tasks;


namespace AnoHospRegistry
{
    class AnoHospCacheLoader
    {
        readonly MsAnoHosp.Controls.Controles TraitementANOHOSP;
        readonly ICacheManager<Object> MongoDBCache;

        public AnoHospCacheLoader(ICacheManager<Object> cache)
        {
            MongoDBCache = cache;
            // The controller receives the same cache instance that this loader holds.
            TraitementANOHOSP = new MsAnoHosp.Controls.Controles(MongoDBCache);

        }

        public async Task<VerifStatus> SubmitAnoHospAsync(IFichPmsi fc)
        {
            VerifStatus res = new VerifStatus();
            // Any other message type skips the controls and returns a default VerifStatus.
            if (fc is SharedAnoHosp.Messages.EnrAnoHospRaw)
            {
                SharedAnoHosp.Messages.EnrAnoHospRaw p = (SharedAnoHosp.Messages.EnrAnoHospRaw)fc;

                // ConvertFrom uses whatever converter is registered for AnoHosp; the as cast
                // leaves Data null if the result is another type.
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(AnoHosp));

                TraitementANOHOSP.Data = new EnrAnoHosp
                {
                    Id = p.Id,
                    UidTraitement = p.UidTraitement,
                    UidDossier = p.UidDossier,
                    UidRecord = p.UidRecord,
                    FinessEpmsi = p.FinessEpmsi,
                    DateEntree = p.DateEntree,
                    DateSortie = p.DateSortie,
                    DateNaissance = p.DateNaissance,
                    Sexe = p.Sexe,
                    EmpreinteNumNoAdmin = p.EmpreinteNumNoAdmin,
                    EmpreinteNumFinessAnneeSejNoRss = p.EmpreinteNumFinessAnneeSejNoRss,
                    Format = p.Format,
                    Data = converter.ConvertFrom(p.RawData) as AnoHosp
                };

                // Run takes no arguments, so both inputs are set on the controller before it is
                // awaited.
                TraitementANOHOSP.Rawdata = p;

                res = await TraitementANOHOSP.Run().ConfigureAwait(false);

            }

            return res;
        }

    }
}
