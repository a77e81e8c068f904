/*
 * Verifies follow-up records the same way as the other loaders. FINESS references from a JSON file
 * are cached under the follow-up verification region during construction. Each call to
 * VerifyCarTCellsSuiviAsync then converts the record's raw payload and runs one shared Controles
 * pass over it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using CacheManager.Core;
using MsDatexpCarTCellsSuiviMcoDgf;
using MsDatexpCarTCellsSuiviMcoDgf.Controls;
using MsDatexpCarTCellsSuiviMcoDgf.Domaine;
using Newtonsoft.Json;
using SharedCommon;
using SharedDatexpCarTCellsSuiviMcoDgf.Messages;

namespace DatexpCarTCellsSuiviLoading
{
    internal class DatexpCarTCellsSuiviFinessLoader
    {
        private readonly Controles controles;
        private readonly ICacheManager<object> cacheManager;

        public DatexpCarTCellsSuiviFinessLoader(ICacheManager<object> cache)
        {
            cacheManager = cache;
            // The Controles instance is created over the cache that the next line fills, so both
            // use one store.
            controles = new Controles(cacheManager);
            LoadCarTCellsSuiviFinessRefs();
        }

        public void LoadCarTCellsSuiviFinessRefs()
        {
            try
            {
                // A missing file goes to the else branch and throws. Construction therefore fails
                // rather than continuing with an empty region.
                if (File.Exists(@"FinessReferenceConfiguration/FinessReference.json"))
                {
                    var encoding = new UTF8Encoding(false);
                    var content = File.ReadAllText(@"FinessReferenceConfiguration/FinessReference.json", encoding);
                    var list = JsonConvert.DeserializeObject<List<FinessRef>>(content);
                    // The region is emptied before refilling, so reloading replaces the references
                    // instead of merging with old ones. When a FinessPmsi repeats, the later entry
                    // overwrites the earlier one.
                    cacheManager.ClearRegion("DatexpCarTCellsSuiviMcoDgf_Verification");
                    foreach (var item in list) cacheManager.Put(item.FinessPmsi, item, "DatexpCarTCellsSuiviMcoDgf_Verification");
                }
                else
                    throw new Exception("Le fichier de référence des adresses du service Finess n'est pas present?");
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public async Task<VerifStatus> VerifyCarTCellsSuiviAsync(IFichPmsi fichier)
        {
            var status = new VerifStatus();
            // Only DatexpCarTCellsSuiviMcoDgfRaw inputs are checked. Anything else, including
            // null, gets a default VerifStatus.
            var rawdata = fichier as DatexpCarTCellsSuiviMcoDgfRaw;
            if (rawdata != null)
            {
                // ConvertFrom relies on the converter registered for the follow-up domain type.
                // The as-cast yields null when the conversion returns another type.
                var tc = TypeDescriptor.GetConverter(typeof(SharedDatexpCarTCellsSuiviMcoDgf.Domaine.DatexpCarTCellsSuiviMcoDgf));
                controles.Data = new DatexpCarTCellsSuiviMcoDgfPub
                {
                    UidTraitement = rawdata.UidTraitement,
                    UidDossier = rawdata.UidDossier,
                    UidRecord = rawdata.UidRecord,
                    FinessEpmsi = rawdata.FinessEpmsi,
                    AnneePeriode = rawdata.AnneePeriode,
                    Data = tc.ConvertFrom(rawdata.RawData) as SharedDatexpCarTCellsSuiviMcoDgf.Domaine.DatexpCarTCellsSuiviMcoDgf
                };
                // Both properties are assigned before Run, and every call reuses this instance, so
                // each call overwrites them.
                controles.Rawdata = rawdata;
                status = await controles.Run().ConfigureAwait(false);
            }

            return status;
        }
    }
}
