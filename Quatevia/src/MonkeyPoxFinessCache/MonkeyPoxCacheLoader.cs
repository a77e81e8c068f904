/*
 * Loads FINESS reference entries from a JSON file into a cache region, then checks raw MonkeyPox
 * records through a Controles instance built on the same cache. The constructor performs the load,
 * so a missing file stops the loader from being created. VerifyAsync wraps each raw record with
 * its identifiers and converted data, then awaits the controls' result.
 */
using MsFsMonkeyPox.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;

using SharedCommon.Messages.Events;
using System.Threading.Tasks;
using SharedFsMonkeyPox.Messages;
using CacheManager.Core;
using MsFsMonkeyPox.Domaine;
using Newtonsoft.Json;
using MsFsMonkeyPox;

namespace MonkeyPoxFinessCache
{
    class MonkeyPoxCacheLoader
    {
        readonly Controles _controls;
        private readonly ICacheManager<object> _cacheMgr;

        private Encoding _enc;
        public MonkeyPoxCacheLoader(ICacheManager<object> cache)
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
                    // The region is emptied before refilling, so only codes in the current file
                    // remain. A JSON null deserializes to a null list, which makes the loop throw
                    // after the clear.
                    _cacheMgr.ClearRegion(MsFsMonkeyPoxDomaineConstants.CACHE_REGION_FINESRS);
                    foreach (var finess in finesseRefList)
                    {
                        // Keyed by FinessPmsi; when a code appears twice, the second Put
                        // overwrites the first.
                        _cacheMgr.Put(finess.FinessPmsi, finess, MsFsMonkeyPoxDomaineConstants.CACHE_REGION_FINESRS);
                    }
                }
                else
                {
                    // Thrown before ClearRegion runs, so previously cached entries survive a
                    // missing file.
                    throw new Exception(Message_FichsupMonkeyPoxRoutingKeys.Key_fichsupMonkeyPox_StartReprise_Error02);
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
            // A record of any other type returns the fresh default VerifStatus without running the
            // controls.
            if (fichPmsi is FichsupMonkeyPoxRaw Fc)
            {
                var x = TypeDescriptor.GetConverter(typeof(SharedFsMonkeyPox.Domaine.MonkeyPoxMcoDgf));
                // Data and Rawdata replace the previous call's values on the single controls
                // instance and must be set before Run. Data is null if the converter yields
                // something other than MonkeyPoxMcoDgf.
                _controls.Data = new FichsupMonkeyPoxPub
                {
                    UidTraitement = Fc.UidTraitement,
                    UidDossier = Fc.UidDossier,
                    UidRecord = Fc.UidRecord,
                    Data = x.ConvertFrom(Fc.RawData) as SharedFsMonkeyPox.Domaine.MonkeyPoxMcoDgf
                };
                _controls.Rawdata = Fc;
                // ConfigureAwait(false) lets the remainder resume without the captured
                // synchronization context.
                verifStatus = await _controls.Run().ConfigureAwait(continueOnCapturedContext: false);
            }
            return verifStatus;
        }
    }
}
