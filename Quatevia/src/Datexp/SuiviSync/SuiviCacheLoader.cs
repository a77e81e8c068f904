/*
 * Writes FinessRef records from the JSON list into the Datexp_LFPMSI cache region on construction,
 * then runs Suivi controls for one record per call. CalculAsync accepts only
 * DatexpCarTCellsSuiviMcoOqnRaw input and converts its RawData with the TypeConverter registered
 * for the domain type. It places the result and the raw record on the shared Controles instance
 * and awaits Run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Threading.Tasks;
using CacheManager.Core;
using MsDatexpCarTCellsSuiviMcoOqn.Controls;
using MsDatexpCarTCellsSuiviMcoOqn.Domaine;
using Newtonsoft.Json;
using SharedDatexpCarTCellsSuiviMcoOqn.Messages;
using SharedCommon;
using SharedDatexpCarTCellsSuiviMcoOqn.Domaine;

namespace Datexp.SuiviSync
{
    class SuiviCacheLoader
    {
        private readonly Controles _controles = null;
        private readonly ICacheManager<object> cache;

        public SuiviCacheLoader(ICacheManager<object> cacheManager)
        {
        cache = cacheManager;
        _controles = new Controles(cache);
        // Called here, so construction fails when the list file is missing or unreadable.
        LoadSuivi();
        }


        public void LoadSuivi()
        {
            try
            {
                if (System.IO.File.Exists(@"Data/List_Finess_PMSI.json"))
                {
                    var utf8WithoutBom = new UTF8Encoding(false);
                    List<MsDatexpCarTCellsSuiviMcoOqn.Domaine.FinessRef> list = JsonConvert.DeserializeObject<List<MsDatexpCarTCellsSuiviMcoOqn.Domaine.FinessRef>>(System.IO.File.ReadAllText(@"Data/List_Finess_PMSI.json", utf8WithoutBom));
                    // The patient loader clears and fills this same region name from the same
                    // file, so when both share a cache, whichever is constructed last decides the
                    // contents.
                    cache.ClearRegion("Datexp_LFPMSI");
                    foreach (var o in list)
                    {
                        cache.Put(o.FinessPmsi, o, "Datexp_LFPMSI");
                    }
                }
                else
                {
                    throw new Exception(@"Impossible de trouver le fichier Data\List_Finess_PMSI");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public async Task<VerifStatus> CalculAsync(IFichPmsi fichier)
        {
            VerifStatus res = new VerifStatus();

            // Other inputs return the default VerifStatus without running any control.
            if (fichier is DatexpCarTCellsSuiviMcoOqnRaw f)
            {
                TypeConverter tc = TypeDescriptor.GetConverter(typeof(SharedDatexpCarTCellsSuiviMcoOqn.Domaine.DatexpCarTCellsSuiviMcoOqn));
                _controles.Data = new DatexpCarTCellsSuiviMcoOqnPub()
                {
                    UidTraitement = f.UidTraitement,
                    UidDossier = f.UidDossier,
                    UidRecord = f.UidRecord,
                    FinessEpmsi = f.FinessEpmsi,
                    AnneePeriode = f.AnneePeriode,
                    Data = tc.ConvertFrom(f.RawData) as SharedDatexpCarTCellsSuiviMcoOqn.Domaine.DatexpCarTCellsSuiviMcoOqn
                };
                _controles.Rawdata = f;
                res = await _controles.Run().ConfigureAwait(false);
            }

            return res;
        }
    }
}
