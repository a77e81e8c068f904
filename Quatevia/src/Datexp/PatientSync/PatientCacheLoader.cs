/*
 * Fills the Datexp_LFPMSI cache region from a JSON list of FinessRef records when constructed,
 * then checks patient records one at a time through a single Controles instance built over the
 * same cache. VerifyAsync wraps each raw record in a publication object whose Data comes from the
 * type converter registered for the domain type. It stores that object and the raw record on
 * Controles, then awaits Run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Threading.Tasks;
using CacheManager.Core;
using MsDatexpCarTCellsPatientMcoOqn.Controls;
using MsDatexpCarTCellsPatientMcoOqn.Domaine;
using Newtonsoft.Json;
using SharedDatexpCarTCellsPatientMcoOqn.Messages;
using SharedCommon;
using SharedDatexpCarTCellsPatientMcoOqn.Domaine;

namespace Datexp.PatientSync
{
    class PatientCacheLoader
    {
        private readonly Controles _controles = null;
        private readonly ICacheManager<object> cache;

        public PatientCacheLoader(ICacheManager<object> cacheManager)
        {
        cache = cacheManager;
        _controles = new Controles(cache);
        // Runs at construction, so a missing or unreadable list file makes the constructor throw.
        GetFinessList();
        }


        public void GetFinessList()
        {
            try
            {
                // The path is relative, so it is resolved against the process's current directory.
                if (System.IO.File.Exists(@"Data/List_Finess_PMSI.json"))
                {
                    var utf8WithoutBom = new UTF8Encoding(false);
                    List<MsDatexpCarTCellsPatientMcoOqn.Domaine.FinessRef> list = JsonConvert.DeserializeObject<List<MsDatexpCarTCellsPatientMcoOqn.Domaine.FinessRef>>(System.IO.File.ReadAllText(@"Data/List_Finess_PMSI.json", utf8WithoutBom));
                    // Clearing first drops entries that are not in the new file; if a FinessPmsi
                    // key repeats, the last record wins because Put replaces.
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

        public async Task<VerifStatus> VerifyAsync(IFichPmsi fichier)
        {
            VerifStatus res = new VerifStatus();

            // Any other file type skips the controls and returns a fresh VerifStatus.
            if (fichier is DatexpCarTCellsPatientMcoOqnRaw f)
            {
                TypeConverter tc = TypeDescriptor.GetConverter(typeof(SharedDatexpCarTCellsPatientMcoOqn.Domaine.DatexpCarTCellsPatientMcoOqn));
                _controles.Data = new DatexpCarTCellsPatientMcoOqnPub()
                {
                    UidTraitement = f.UidTraitement,
                    UidDossier = f.UidDossier,
                    UidRecord = f.UidRecord,
                    FinessEpmsi = f.FinessEpmsi,
                    AnneePeriode = f.AnneePeriode,
                    Data = tc.ConvertFrom(f.RawData) as SharedDatexpCarTCellsPatientMcoOqn.Domaine.DatexpCarTCellsPatientMcoOqn
                };
                _controles.Rawdata = f;
                res = await _controles.Run().ConfigureAwait(false);
            }

            return res;
        }
    }
}
