/*
 * Loads a DMI reference list from a JSON file into the cache region "RefDmiMcoDgf", then checks
 * raw DMI messages. Each message is mapped to a published message with a converted DmiMcoDgf
 * payload and passed through one shared controller. The references are loaded inside the
 * constructor, so a loader only exists once that region has been filled.
 */
using CacheManager.Core;
using MsDmiMcoDgf.Domaine;
using Newtonsoft.Json;
using SharedCommon;
using SharedDmiMcoDgf.Domaine;
using SharedDmiMcoDgf.Messages;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace DmiMcoRegistry
{
    class DmiMcoCacheLoader
    {
        readonly MsDmiMcoDgf.Controls.Controles TraitementDMI;

        readonly ICacheManager<Object> MongoDBCache;

        public DmiMcoCacheLoader(ICacheManager<Object> cache)
        {

            MongoDBCache = cache;

            TraitementDMI = new MsDmiMcoDgf.Controls.Controles(MongoDBCache);

            // A missing or unreadable reference file throws here, so construction fails.
            LoadDmiMcoRefs();

        }

        public void LoadDmiMcoRefs()
        {
            try
            {
                // The relative path is resolved against the process's current working directory.
                if (File.Exists("./Referentiels/Liste_Molecules_FD.json"))
                {
                    // The file text is decoded as UTF-8.
                    Encoding encodage = new UTF8Encoding(false);

                    var listREfDimi = JsonConvert.DeserializeObject<List<RefDmiMcoDgf>>(File.ReadAllText("./Referentiels/Liste_Molecules_FD.json", encodage));
                    // The region is cleared before it is refilled, so codes that are no longer in
                    // the file do not remain after a reload.
                    _ = MongoDBCache.ClearRegion("RefDmiMcoDgf");
                    foreach (RefDmiMcoDgf i in listREfDimi)
                    {
                        // Entries are keyed by Code. Put overwrites an existing key, so for a
                        // duplicate code the last entry in the file wins.
                        _ = MongoDBCache.Put(i.Code, i, "RefDmiMcoDgf");
                    }
                }
                else
                {
                    // Raised inside the try, then caught and rethrown below.
                    throw new Exception("Artefact Referentiel DMI"); ;
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }


     
        public async Task<VerifStatus> SubmitDmiMcoAsync(IFichPmsi fc)
        {
            VerifStatus res = new VerifStatus();
            // Other message types return a default VerifStatus without running the controls.
            if (fc is FichCompDmiMcoDgfRaw)
            {
                FichCompDmiMcoDgfRaw p = (FichCompDmiMcoDgfRaw)fc;

                TypeConverter converter = TypeDescriptor.GetConverter(typeof(DmiMcoDgf));

                // If the converter's result is not a DmiMcoDgf, Data is null.
                TraitementDMI.Data = new FichCompDmiMcoDgfPub
                {
                    Id = p.Id,
                    UidTraitement = p.UidTraitement,
                    UidDossier = p.UidDossier,
                    UidRecord = p.UidRecord,
                    DateEntree = p.DateEntree,
                    DateSortie = p.DateSortie,
                    Data = converter.ConvertFrom(p.RawData) as DmiMcoDgf
                };

                TraitementDMI.Rawdata = p;

                res = await TraitementDMI.Run().ConfigureAwait(false);
            }

            return res;
        }






    }
}
