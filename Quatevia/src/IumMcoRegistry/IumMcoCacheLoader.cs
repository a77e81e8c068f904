/*
 * Fills two reference regions in the cache from JSON files, then checks raw IUM messages. FINESS
 * records go into "FinessRef" and authorisation types into "TypeUMRef". Each message is mapped to
 * a PublicFileMessage carrying a converted IumMcoDgf payload and passed through one shared
 * controller. Both loads run in the constructor, so a loader only exists once both regions are
 * filled. The load methods are public and can be called again to reload.
 */
using CacheManager.Core;
using MsIumMcoDgf.Domaine;
using Newtonsoft.Json;
using SharedCommon;
using SharedIumMcoDgf.Domaine;
using SharedIumMcoDgf.Messages;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace IumMcoRegistry
{

    class IumMcoCacheLoader
    {
        readonly MsIumMcoDgf.Controls.Controles TraitementIUM;
        readonly ICacheManager<Object> MongoDBCache;

        /// <summary>
        /// Used by LoadTypeUmRefs; LoadFinessRefs builds its own identical local encoding.
        /// </summary>
        Encoding encodage = new UTF8Encoding(false);

        public IumMcoCacheLoader(ICacheManager<Object> cache)
        {

            MongoDBCache = cache;

            TraitementIUM = new MsIumMcoDgf.Controls.Controles(MongoDBCache);

            // This load runs first, so if it throws, the authorisation types are never loaded and
            // the constructor fails.
            LoadFinessRefs();
            LoadTypeUmRefs();
        }

        public void LoadFinessRefs()
        {
            try
            {
                // Relative to the current working directory; a missing file throws and the
                // exception propagates to the caller.
                if (File.Exists(".\\Referentiels/RefFiness.json"))
                {
                    Encoding encodage = new UTF8Encoding(false);

                    var list = JsonConvert.DeserializeObject<List<FinessRef>>(File.ReadAllText(".\\Referentiels/RefFiness.json", encodage));
                    // Clearing first removes FINESS numbers dropped from the file; the region
                    // stays empty until the loop finishes.
                    _ = MongoDBCache.ClearRegion("FinessRef");
                    foreach (FinessRef i in list)
                    {
                        // Keyed by FinessPmsi; a repeated number keeps the last record read.
                        _ = MongoDBCache.Put(i.FinessPmsi, i, "FinessRef");
                    }
                }
                else
                {
                    throw new Exception("Le fichier de référence des finess est manquant");
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        public void LoadTypeUmRefs()
        {
            try
            {
                if (File.Exists(".\\Referentiels/RefTypeAutorisationFiness.json"))
                {
                    var list = JsonConvert.DeserializeObject<List<TypeUMRef>>(File.ReadAllText(".\\Referentiels/RefTypeAutorisationFiness.json", encodage));
                    // Cleared before refilling, for the same reason as the FINESS region.
                    _ = MongoDBCache.ClearRegion("TypeUMRef");
                    foreach (TypeUMRef i in list)
                    {
                        // Keyed by TypeAutorisation; Put overwrites, so duplicates resolve to the
                        // last entry.
                        _ = MongoDBCache.Put(i.TypeAutorisation, i, "TypeUMRef");
                    }
                }
                else
                {
                    throw new Exception("Le fichier de référence des types d'autorisations des Finess est manquant");
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public async Task<VerifStatus> SubmitIumMcoAsync(IFichPmsi fc)
        {
            VerifStatus res = new VerifStatus();
            // Non-IUM messages skip the controls and return a default VerifStatus.
            if (fc is FicIumMcoDgfRaw)
            {
                FicIumMcoDgfRaw p = (FicIumMcoDgfRaw)fc;

                TypeConverter converter = TypeDescriptor.GetConverter(typeof(IumMcoDgf));

                // Unlike the other files, this message carries the FINESS number and year rather
                // than stay dates; Data is null if the conversion does not yield an IumMcoDgf.
                TraitementIUM.Data = new PublicFileMessage
                {
                    Id = p.Id,
                    UidTraitement = p.UidTraitement,
                    UidDossier = p.UidDossier,
                    UidRecord = p.UidRecord,
                    FinessEpmsi = p.FinessEpmsi,
                    Annee = p.Annee,
                    Data = converter.ConvertFrom(p.RawData) as IumMcoDgf
                };

                TraitementIUM.Rawdata = p;

                // Data and Rawdata are already set, and Run reads them from the controller.
                res = await TraitementIUM.Run().ConfigureAwait(false);
            }

            return res;
        }

    }
}
