/*
 * Loads the FINESS reference list from a JSON file into a cache region on construction, then
 * validates vaccine supplementary files. VerifyAsync converts the whole raw data of a
 * FichsupVaccinRaw into one VaccinMcoDgf record and sets it, with the file identifiers and the raw
 * file, on the shared Controles. It then awaits Run. Any other file type returns a VerifStatus
 * from its default constructor.
 */
using MsFsVaccin.Controls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;
using SharedCommon;
using CacheManager.Core;
using SharedFsVaccin.Messages;
using SharedFsVaccin.Domaine;

namespace VaccinFinessCache
{
    internal class FinessVaccinCache
    {
        private readonly Controles _controles;
        private readonly ICacheManager<object> _cache;
        private Encoding _utf8Encoding = new UTF8Encoding(false);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FinessVaccinCache(ICacheManager<object> cache)
        {
            _cache = cache;
            // Controles receives the cache that LoadFinessRefs fills right after, so a missing
            // reference file makes the constructor throw.
            _controles = new Controles(_cache);
            LoadFinessRefs();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadFinessRefs()
        {
            try
            {
                if (File.Exists(StManager.Instance.GetValeur(KeyStr.PrmPathFinessRef)))
                {
                    // The file is parsed before the region is cleared, so a malformed file leaves
                    // the earlier entries cached; entries are keyed by FinessPmsi, and a later
                    // duplicate replaces an earlier one.
                    List<MsFsVaccin.Domaine.FinessRef>? _finessDef = JsonConvert.DeserializeObject<List<MsFsVaccin.Domaine.FinessRef>>(File.ReadAllText(StManager.Instance.GetValeur(KeyStr.PrmPathFinessRef), _utf8Encoding));
                    _cache.ClearRegion(KeyStr.RefFinessRegName);
                    foreach (var ligne in _finessDef)
                    {
                        _cache.Put(ligne.FinessPmsi, ligne, KeyStr.RefFinessRegName);
                    }
                }
                else
                    throw new Exception(StManager.Instance.GetValeur(KeyStr.MessageManquantFinessRef));
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<VerifStatus> VerifyAsync(IFichPmsi fc)
        {
            VerifStatus verifStatus = new VerifStatus();
            if (fc is FichsupVaccinRaw fc_vacRaw)
            {
                // The full RawData value goes through one converter call to produce a single
                // record, not one record per line.
                var _converter = TypeDescriptor.GetConverter(typeof(VaccinMcoDgf));
                _controles.Data = new FichsupVaccinPub()
                {
                    UidTraitement = fc_vacRaw.UidTraitement,
                    UidDossier = fc_vacRaw.UidDossier,
                    UidRecord = fc_vacRaw.UidRecord,
                    Data = _converter.ConvertFrom(fc_vacRaw.RawData) as VaccinMcoDgf,
                };
                _controles.Rawdata = fc_vacRaw;
                // No exception handling here, so errors from conversion or Run reach the caller
                // unchanged.
                verifStatus = await _controles.Run().ConfigureAwait(false);
            }
            return verifStatus;
        }

    }
}
