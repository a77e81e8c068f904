/*
 * Fills a cache region with FINESS reference entries read from a JSON file, then runs LAC record
 * checks through a Controles instance that shares that cache. The constructor loads the region, so
 * creating a loader fails when the file is missing. VerifyAsync converts each raw record into its
 * published form and hands it to the controls.
 */
using MsFsLac.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;

using SharedCommon.Messages.Events;
using System.Threading.Tasks;
using SharedFsLac.Messages;
using CacheManager.Core;
using MsFsLac.Domaine;
using Newtonsoft.Json;

namespace LacFinessCache
{
    class LacCacheLoader
    {
        readonly Controles _controls;
        private readonly ICacheManager<object> _cacheMgr;

        private Encoding _enc;
        public LacCacheLoader(ICacheManager<object> cache)
        {
            _enc = new UTF8Encoding(false);
            _cacheMgr = cache;
            _controls = new Controles(_cacheMgr);

            LoadFinessRefs();
        }

        public void LoadFinessRefs()
        {
            try
            {
                if (File.Exists(WigJointTablesConstants.FETCH_FINESS))
                {
                    var json = File.ReadAllText(WigJointTablesConstants.FETCH_FINESS, _enc);
                    var finesseRefList = JsonConvert.DeserializeObject<List<FinessRef>>(json);
                    // Clearing first drops codes that are absent from the new file. A JSON null
                    // gives a null list, and the loop then throws with the region already empty.
                    _cacheMgr.ClearRegion(MsFsLac.Domaine.MsFsLacDomaineConstants.CACHE_REGION_FINESRS);
                    foreach (var finess in finesseRefList)
                    {
                        // Entries are keyed by FinessPmsi, and a repeated code keeps the later
                        // entry.
                        _cacheMgr.Put(finess.FinessPmsi, finess, MsFsLac.Domaine.MsFsLacDomaineConstants.CACHE_REGION_FINESRS);
                    }
                }
                else
                {
                    // Thrown before any clearing, so a missing file leaves the current region
                    // untouched.
                    throw new Exception(Message_FichsupLacRoutingKeys.Key_fichsupLac_StartReprise_Error02);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Contrôle du fichier
        /// </summary>
        public async Task<SharedCommon.VerifStatus> VerifyAsync(SharedCommon.IFichPmsi fichPmsi)
        {
            var verifStatus = new SharedCommon.VerifStatus();
            // Other IFichPmsi types skip the controls and return a default VerifStatus.
            if (fichPmsi is FichsupLacRaw Fc)
            {
                var x = TypeDescriptor.GetConverter(typeof(SharedFsLac.Domaine.LacMcoDgf));
                // The shared controls instance gets new Data and Rawdata on every call, and both
                // are set before Run. The as cast leaves Data null when the converter returns
                // another type.
                _controls.Data = new FichsupLacPub
                {
                    UidTraitement = Fc.UidTraitement,
                    UidDossier = Fc.UidDossier,
                    UidRecord = Fc.UidRecord,
                    IdPeriode = Fc.IdPeriode,
                    Data = x.ConvertFrom(Fc.RawData) as SharedFsLac.Domaine.LacMcoDgf
                };
                _controls.Rawdata = Fc;
                verifStatus = await _controls.Run().ConfigureAwait(continueOnCapturedContext: false);
            }
            return verifStatus;
        }
    }
}
