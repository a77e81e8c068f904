/*
 * Checks patient records against FINESS reference data that is read from a JSON file into a named
 * cache region, keyed by FinessPmsi. The constructor loads the references, so they are in the
 * cache before any verification runs. Each call to VerifyCarTCellsPatientAsync converts the raw
 * payload and reuses the one Controles instance, which is built over the same cache.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using CacheManager.Core;
using MsDatexpCarTCellsPatientMcoDgf;
using MsDatexpCarTCellsPatientMcoDgf.Controls;
using MsDatexpCarTCellsPatientMcoDgf.Domaine;
using Newtonsoft.Json;
using SharedCommon;
using SharedDatexpCarTCellsPatientMcoDgf.Messages;

namespace DatexpCarTCellsPatientLoading
{
    internal class DatexpCarTCellsPatientFinessLoader
    {
        private readonly Controles controles;
        private readonly ICacheManager<object> cacheManager;

        public DatexpCarTCellsPatientFinessLoader(ICacheManager<object> cache)
        {
            cacheManager = cache;
            controles = new Controles(cacheManager);
            // Because the load runs here, a missing or malformed reference file makes construction
            // itself throw.
            LoadCarTCellsPatientFinessRefs();
        }

        public void LoadCarTCellsPatientFinessRefs()
        {
            try
            {
                // The relative path is resolved against the process's current working directory.
                if (File.Exists(@"FinessReferenceConfiguration/FinessReference.json"))
                {
                    var encoding = new UTF8Encoding(false);
                    var content = File.ReadAllText(@"FinessReferenceConfiguration/FinessReference.json", encoding);
                    var list = JsonConvert.DeserializeObject<List<FinessRef>>(content);
                    // Clearing the region first drops entries from any earlier load, so codes
                    // removed from the file stop matching. Duplicate FinessPmsi values overwrite
                    // each other, so the last one in the list wins.
                    cacheManager.ClearRegion("DatexpCarTCellsPatientMcoDgf_Verification");
                    foreach (var item in list) cacheManager.Put(item.FinessPmsi, item, "DatexpCarTCellsPatientMcoDgf_Verification");
                }
                else
                    throw new Exception("Le fichier de référence des adresses du service Finess n'est pas present?");
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public async Task<VerifStatus> VerifyCarTCellsPatientAsync(IFichPmsi fichier)
        {
            var status = new VerifStatus();
            // Any other IFichPmsi type, or null, casts to null, and the method then returns a
            // fresh VerifStatus without running the controls.
            var rawdata = fichier as DatexpCarTCellsPatientMcoDgfRaw;
            if (rawdata != null)
            {
                // The converter registered for the domain type parses RawData. If its result is
                // not that type, the as-cast leaves Data null.
                var tc = TypeDescriptor.GetConverter(typeof(SharedDatexpCarTCellsPatientMcoDgf.Domaine.DatexpCarTCellsPatientMcoDgf));
                controles.Data = new DatexpCarTCellsPatientMcoDgfPub
                {
                    UidTraitement = rawdata.UidTraitement,
                    UidDossier = rawdata.UidDossier,
                    UidRecord = rawdata.UidRecord,
                    FinessEpmsi = rawdata.FinessEpmsi,
                    AnneePeriode = rawdata.AnneePeriode,
                    Data = tc.ConvertFrom(rawdata.RawData) as SharedDatexpCarTCellsPatientMcoDgf.Domaine.DatexpCarTCellsPatientMcoDgf
                };
                // Data and Rawdata are set on the shared instance before Run is awaited, replacing
                // the values from the previous call.
                controles.Rawdata = rawdata;
                status = await controles.Run().ConfigureAwait(false);
            }

            return status;
        }
    }
}
