/*
 * Loads MCO billing error labels from a JSON file into a cache region and runs RSS record checks
 * that also use an RSA service. The constructor points the RSA service at a Ressources folder
 * beside the assembly and builds Controles over both the cache and that service. It then loads the
 * labels, which must happen before any verification. Dispose releases the RSA service resources.
 */
using System;
using System.Threading.Tasks;
using SharedCommon;
using SharedRss;
using SharedRss.Messages;
using CacheManager.Core;
using System.IO;
using Newtonsoft.Json;
using System.Reflection;
using System.Text;
using MsRssLamda.Controls;
using MsRssLamda.Domaine;
using System.Collections.Generic;
using genRsaLamdaMS;

namespace RssVerification
{
    class RssVerifier : IDisposable
    {
        private readonly RsaService RsaService;
        private readonly Controles ControlsService;
        private readonly ICacheManager<object> cache;
        private Encoding utf8EncodingNoBOM;
        public RssVerifier(ICacheManager<object> cacheManager)
        {
            utf8EncodingNoBOM = new UTF8Encoding(false);
            cache = cacheManager;

            RsaService = new RsaService();
            // For an assembly in /app, this gives /app/Ressources/ with the trailing separator
            // kept.
            RsaService.RepTables = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), $"Ressources{Path.DirectorySeparatorChar}");

            ControlsService = new Controles(cache, RsaService);

            ReloadErrorCache();
        }
        public void ReloadErrorCache()
        {
            try
            {
                // This resolves against the assembly folder rather than the working directory.
                string cheminRef = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "data/ErrFgMco2023.json");
                if (File.Exists(cheminRef))
                {
                    // The file is decoded as Windows code page 1252, not UTF-8, so the UTF-8 field
                    // set in the constructor is not used here.
                    List<ErrFgMcoRef> RefErrFgMco = JsonConvert.DeserializeObject<List<ErrFgMcoRef>>(File.ReadAllText(cheminRef, Encoding.GetEncoding(1252)));
                    cache.ClearRegion(Constants.ERRFGMCOREF_CACHE_REGION);
                    foreach (ErrFgMcoRef item in RefErrFgMco)
                    {
                        // Only the label string is cached under each code, not the whole reference
                        // item.
                        cache.Put(item.Code, item.Libelle, Constants.ERRFGMCOREF_CACHE_REGION);
                    }
                    return;
                }

                throw new Exception("Impossible de charger le fichier de référentiel des erreurs de facturation MCO.");
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
        public async Task<VerifStatus> VerifyAsync(IFichPmsi fichPmsi)
        {
            VerifStatus result = new VerifStatus();

            // Anything other than an RssRaw, null included, returns an empty VerifStatus.
            RssRaw data = fichPmsi as RssRaw;
            if (data != null)
            {
                ControlsService.Rawdata = data;
                result = await ControlsService.Run().ConfigureAwait(false);
            }

            return result;
        }
        public void Dispose()
        {
            // Libérer les ressources du RSA qui doivent l'être en fin d'application
            RsaService.freersa2022();
            RsaService.freersa2023();
        }
    }


}
