/*
 * Fills two cache regions, RefMed and RefMedCancer, with drug reference entries read from JSON
 * files, then checks incoming PMSI records with one of two control sets. The constructor builds
 * both control sets on the shared cache before loading either region. VerifyData picks the control
 * set from the record's runtime type. It turns the raw payload into a typed object with that
 * type's TypeDescriptor converter, sets the control set's Data and Rawdata, and awaits its Run,
 * overwriting both properties on every call.
 */
using CacheManager.Core;
using MsMedMcoOqn.Controls;
using MsMedMcoOqn.Domaine;
using Newtonsoft.Json;
using SharedCommon;
using SharedMedMcoOqn.Domaine;
using SharedMedMcoOqn.Messages;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace HospitalDataLoaders
{
    internal class MedicalDataLoader
    {
        /// <summary>
        /// Built once in the constructor and reused for every medicine record; its Data and Rawdata
        /// are reset on each VerifyData call.
        /// </summary>
        private readonly Controles MedControls;
        private readonly MsMedCancerMcoOqn.Controls.Controles MedCancerControls;
        private readonly ICacheManager<object> _cache;
        private Encoding encoding = new UTF8Encoding(false);

        public MedicalDataLoader(ICacheManager<object> cache)
        {
            _cache = cache;
            MedControls = new Controles(_cache);
            MedCancerControls = new MsMedCancerMcoOqn.Controls.Controles(_cache);
            // Loading runs inside the constructor, so a missing or unreadable file makes
            // construction throw, and no loader exists without both regions filled.
            LoadMedRefs();
            LoadMedCancerRefs();
        }

        public void LoadMedRefs()
        {
            try
            {
                List<RefMedMcoOqn> refmedMcoOqns;
                if (File.Exists("DATA/REF_MED_MCO_2025.json"))
                {
                    // A file holding only the JSON literal null yields a null list, and the loop
                    // below then throws.
                    refmedMcoOqns = JsonConvert.DeserializeObject<List<RefMedMcoOqn>>(File.ReadAllText("DATA/REF_MED_MCO_2025.json", encoding));
                    // The region is cleared only after parsing succeeds, so a malformed file
                    // leaves the previously cached entries in place.
                    _cache.ClearRegion("RefMed");
                    foreach (var refMedMcoOqn in refmedMcoOqns)
                    {
                        // Each entry is stored twice, under Ucd7 and under Ucd13, so either code
                        // finds it; a later entry sharing a code replaces the earlier one.
                        _cache.Put(refMedMcoOqn.Ucd7, refMedMcoOqn, "RefMed");
                        _cache.Put(refMedMcoOqn.Ucd13, refMedMcoOqn, "RefMed");
                    }
                }
                else
                {
                    throw new Exception("Le fichier DATA/REF_MED_MCO_2025.json n'existe pas");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void LoadMedCancerRefs()
        {
            try
            {
                List<MsMedCancerMcoOqn.Domaine.RefMedCancerMcoOqn> refmedCancerMcoOqns;
                if (File.Exists("DATA/REF_MED_CANCER_MCO_2025.json"))
                {
                    refmedCancerMcoOqns = JsonConvert.DeserializeObject<List<MsMedCancerMcoOqn.Domaine.RefMedCancerMcoOqn>>(File.ReadAllText("DATA/REF_MED_CANCER_MCO_2025.json", encoding));
                    // Same clear-after-parse order, but into the separate RefMedCancer region,
                    // again keyed by both Ucd7 and Ucd13.
                    _cache.ClearRegion("RefMedCancer");
                    foreach (var refMedCancerMcoOqn in refmedCancerMcoOqns)
                    {
                        _cache.Put(refMedCancerMcoOqn.Ucd7, refMedCancerMcoOqn, "RefMedCancer");
                        _cache.Put(refMedCancerMcoOqn.Ucd13, refMedCancerMcoOqn, "RefMedCancer");
                    }
                }
                else
                {
                    throw new Exception("Le fichier DATA/REF_MED_CANCER_MCO_2025.json n'existe pas");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public async Task<VerifStatus> VerifyData(IFichPmsi fc)
        {
            VerifStatus verifStatus = new VerifStatus();
            // Any other record type skips both control sets and returns the freshly constructed
            // VerifStatus unchanged.
            if (fc is FichCompMedMcoOqnRaw data1)
            {
                var converter = TypeDescriptor.GetConverter(typeof(DrugAdministration));
                // Header fields are copied as they are; only RawData goes through the converter,
                // and the as cast leaves Data null if the converter yields another type.
                MedControls.Data = new FichCompMedMcoOqnPub()
                {
                    Id = data1.Id,
                    UidTraitement = data1.UidTraitement,
                    UidDossier = data1.UidDossier,
                    UidRecord = data1.UidRecord,
                    DateEntree = data1.DateEntree,
                    DateSortie = data1.DateSortie,
                    Data = converter.ConvertFrom(data1.RawData) as DrugAdministration,
                };
                MedControls.Rawdata = data1;
                verifStatus = await MedControls.Run().ConfigureAwait(false);
            }
            else if (fc is SharedMedCancerMcoOqn.Messages.FichCompMedCancerMcoOqnRaw data2)
            {
                var converter = TypeDescriptor.GetConverter(typeof(SharedMedCancerMcoOqn.Domaine.MedCancerMcoOqn));
                MedCancerControls.Data = new SharedMedCancerMcoOqn.Messages.FichCompMedCancerMcoOqnPub()
                {
                    Id = data2.Id,
                    UidTraitement = data2.UidTraitement,
                    UidDossier = data2.UidDossier,
                    UidRecord = data2.UidRecord,
                    DateEntree = data2.DateEntree,
                    DateSortie = data2.DateSortie,
                    Data = converter.ConvertFrom(data2.RawData) as SharedMedCancerMcoOqn.Domaine.MedCancerMcoOqn,
                };
                MedCancerControls.Rawdata = data2;
                verifStatus = await MedCancerControls.Run().ConfigureAwait(false);
            }
            return verifStatus;
        }
    }
}
