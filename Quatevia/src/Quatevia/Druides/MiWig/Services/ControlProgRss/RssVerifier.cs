/*
 * Sets up an RSA service whose table folder sits under the assembly's folder, a controls object
 * over the shared cache and that service, and loads error-code labels into the cache. VerifRss
 * passes raw RSS messages to the controls object and returns its status. Dispose releases RSA
 * resources through two static calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using CacheManager.Core;
using Newtonsoft.Json;
using SharedCommon;

namespace Quatevia.Druides.MiWig.Services.ControlProgRss
{
    internal class RssVerifier : IDisposable
    {
        private readonly genrsaMS.RsaService _rsa;
        private readonly MsRss.Controls.Controles _ctrl;
        private readonly ICacheManager<object> cache;
        private Encoding UTF8_WITHOUT_BOM = new UTF8Encoding(false);

        public RssVerifier(ICacheManager<object> c)
        {
            cache = c;
            _rsa = new genrsaMS.RsaService();
            // The table folder is the assembly's directory joined with a resource format filled
            // with the platform's directory separator.
            _rsa.RepTables = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), string.Format(Properties.Resources.FORMAT_2_S_0, Path.DirectorySeparatorChar));
            _ctrl = new MsRss.Controls.Controles(cache, _rsa);
            InitRefErrFg();
        }

        public void InitRefErrFg()
        {
            try
            {
                // This relative file path is resolved against the assembly folder,
                // like the RSA tables folder.
                string cheminRef = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Properties.Resources.NOM_FICHIER_REFFGMCO);
                // A missing file throws, and since the constructor calls this method, construction
                // fails too.
                if (File.Exists(cheminRef))
                {
                    List<MsRss.Domaine.ErrFgMcoRef> list
                        = JsonConvert.DeserializeObject<List<MsRss.Domaine.ErrFgMcoRef>>(File.ReadAllText(cheminRef, Encoding.GetEncoding(1252)));
                    cache.ClearRegion(Properties.Resources.REFFGMCODEF);
                    foreach (MsRss.Domaine.ErrFgMcoRef o in list)
                    {
                        // Only the Libelle string is cached, keyed by Code, not the whole entry,
                        // so lookups return text.
                        cache.Put(o.Code, o.Libelle, Properties.Resources.REFFGMCODEF);
                    }
                }
                else
                {
                    throw new Exception(Properties.Resources.MSGREFFGMCO_VEUILLEZ_METTRE_LES_FICHIERS_REF_JSON_DANS_LE_REPERTOIRE_DU_CONTROLE);
                }
            }
            catch (Exception o)
            {
                throw o;
            }
        }


        public async Task<VerifStatus> VerifRss(IFichPmsi c)
        {
            VerifStatus es = new VerifStatus();
            // Any input other than RssRaw returns a fresh, untouched VerifStatus.
            if (c is SharedRss.Messages.RssRaw RawData)
            {
                _ctrl.Rawdata = RawData;
                es = await _ctrl.Run().ConfigureAwait(false);
            }
            return es;
        }

        public void Dispose()
        {
            // These are static calls, so they release whatever those methods hold for the whole
            // service type, not just this instance's _rsa.
            genrsaMS.RsaService.freersa2022();
            genrsaMS.RsaService.freersa2023();
        }
    }
}
