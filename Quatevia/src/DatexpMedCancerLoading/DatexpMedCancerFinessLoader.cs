/*
 * Caches FINESS references from a JSON file under the MedCancer verification region when the
 * loader is constructed. After that, VerifyMedCancerAsync converts a record's raw payload into the
 * typed form and runs one reused Controles pass against the same cache.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using CacheManager.Core;
using MsDatexpMedCancerMcoDgf;
using MsDatexpMedCancerMcoDgf.Controls;
using MsDatexpMedCancerMcoDgf.Domaine;
using Newtonsoft.Json;
using SharedCommon;
using SharedDatexpMedCancerMcoDgf.Messages;

namespace DatexpMedCancerLoading
{
    internal class DatexpMedCancerFinessLoader
    {
        private readonly Controles controles;
        private readonly ICacheManager<object> cacheManager;

        public DatexpMedCancerFinessLoader(ICacheManager<object> cache)
        {
            cacheManager = cache;
            controles = new Controles(cacheManager);
            // Loading in the constructor makes the references available before the first
            // verification. A missing or malformed file makes construction throw.
            LoadMedCancerFinessRefs();
        }

        public void LoadMedCancerFinessRefs()
        {
            try
            {
                // The file is looked up relative to the current working directory, not the
                // assembly's folder.
                if (File.Exists(@"FinessReferenceConfiguration/FinessReference.json"))
                {
                    var encoding = new UTF8Encoding(false);
                    var content = File.ReadAllText(@"FinessReferenceConfiguration/FinessReference.json", encoding);
                    var list = JsonConvert.DeserializeObject<List<FinessRef>>(content);
                    // Emptying the region first means that a reload leaves only what the current
                    // file lists. Duplicate FinessPmsi keys keep the last entry.
                    cacheManager.ClearRegion("DatexpMedCancerMcoDgf_Verification");
                    foreach (var item in list) cacheManager.Put(item.FinessPmsi, item, "DatexpMedCancerMcoDgf_Verification");
                }
                else
                    throw new Exception("Le fichier de référence des adresses du service Finess n'est pas present?");
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public async Task<VerifStatus> VerifyMedCancerAsync(IFichPmsi fichier)
        {
            var status = new VerifStatus();
            // A mismatched file type or null leaves rawdata null, so the default VerifStatus is
            // returned without running controls.
            var rawdata = fichier as DatexpMedCancerMcoDgfRaw;
            if (rawdata != null)
            {
                // TypeDescriptor picks the converter registered for the MedCancer domain type to
                // parse RawData. A result of another type becomes null through the as-cast.
                var tc = TypeDescriptor.GetConverter(typeof(SharedDatexpMedCancerMcoDgf.Domaine.DatexpMedCancerMcoDgf));
                controles.Data = new DatexpMedCancerMcoDgfPub
                {
                    UidTraitement = rawdata.UidTraitement,
                    UidDossier = rawdata.UidDossier,
                    UidRecord = rawdata.UidRecord,
                    FinessEpmsi = rawdata.FinessEpmsi,
                    AnneePeriode = rawdata.AnneePeriode,
                    Data = tc.ConvertFrom(rawdata.RawData) as SharedDatexpMedCancerMcoDgf.Domaine.DatexpMedCancerMcoDgf
                };
                // The shared Controles instance receives this record's values just before Run,
                // replacing those from the previous call.
                controles.Rawdata = rawdata;
                status = await controles.Run().ConfigureAwait(false);
            }

            return status;
        }
    }
}
