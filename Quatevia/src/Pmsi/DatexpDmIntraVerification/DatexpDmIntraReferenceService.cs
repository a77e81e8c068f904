/*
 * Loads two JSON reference lists from disk into named regions of a cache, then runs a Controles
 * check set on one incoming record at a time. The constructor builds Controles on the same cache
 * and fills both regions before returning, so a missing or unreadable file makes construction
 * throw. Each verification converts the raw record into a publication object, hands it and the raw
 * record to Controles, and returns the status that Run produces.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.ComponentModel;
using System.Threading.Tasks;

using CacheManager.Core;
using SharedCommon;


using SharedDatexpDmIntraGhsMcoOqn.Messages;

using Newtonsoft.Json;
using RefDatexpDmIntraMcoOqn = RefDmIntraGhsMcoOqn;
using MsDatexpDmIntraGhsMcoOqn.Domaine;

namespace Pmsi.DatexpDmIntraVerification
{
    class DatexpDmIntraReferenceService
    {
        private readonly MsDatexpDmIntraGhsMcoOqn.Controls.Controles controles;
        /// <summary>
        /// Passed to the Controles instance at construction, so the regions loaded here live in the
        /// cache that Controles was given.
        /// </summary>
        private readonly ICacheManager<object> cacheRef;

        public DatexpDmIntraReferenceService(ICacheManager<object> cache)
        {
            cacheRef = cache;
            controles = new MsDatexpDmIntraGhsMcoOqn.Controls.Controles(cacheRef);

            LoadFinessReferences();
            LoadRefDmIntraReferences();
        }

        /// <summary>
        /// Keys each activity entry by Code; an empty array leaves the region empty, and when two
        /// entries share a Code the later Put replaces the earlier one.
        /// </summary>
        public void LoadRefDmIntraReferences()
        {
            try
            {
                if (File.Exists(@"RefDatexpDmIntraGhsMcoOqn/ref_dmActivitesIntra.json"))
                {
                    Encoding encod = new UTF8Encoding(false);
                    var listRef = JsonConvert.DeserializeObject<List<RefDatexpDmIntraMcoOqn.Domaine.RefDmIntraMcoOqn>>(File.ReadAllText(@"RefDatexpDmIntraGhsMcoOqn\ref_dmActivitesIntra.json", encod));
                    // Clearing first drops codes no longer in the file; other regions of the cache
                    // are left as they are.
                    cacheRef.ClearRegion(@"refCodeDmIntraActiv");
                    foreach (var r in listRef)
                    {
                        cacheRef.Put(r.Code, r, @"refCodeDmIntraActiv");
                    }
                }
                else
                {
                    throw new Exception(@"Erreur fichier json ref_dmActivitesIntra non trouvé");
                }
            }
            catch (Exception e)
            {
                // Any failure, including the missing-file exception above or a JSON error, reaches
                // the caller.
                throw e;
            }
        }

        public void LoadFinessReferences()
        {
            try
            {
                if (File.Exists(@"RefExtractMco2021/ref_refIdentification.json"))
                {
                    Encoding encod = new UTF8Encoding(false);
                    var listRef = JsonConvert.DeserializeObject<List<FinessRef>>(File.ReadAllText(@"RefExtractMco2021\ref_refIdentification.json", encod));
                    // Same replace-the-region pattern, keyed by FinessPmsi in a region name used
                    // only by this service.
                    cacheRef.ClearRegion(@"refIdentificationDatexpDmIntra");
                    foreach (var r in listRef)
                    {
                        cacheRef.Put(r.FinessPmsi, r, @"refIdentificationDatexpDmIntra");
                    }
                }
                else
                {
                    throw new Exception(@"Erreur fichier json refIdentification non trouvé");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Returns a fresh VerifStatus without running any control when the input is not a
        /// DatexpDmIntraGhsMcoOqnRaw.
        /// </summary>
        public async Task<VerifStatus> VerifyDatexpDmIntraRawAsync(IFichPmsi fidcPmsi)
        {
            var _retour = new VerifStatus();
            if (fidcPmsi is DatexpDmIntraGhsMcoOqnRaw cast)
            {
                // The converter for the domain type turns RawData into the structured record; if
                // its result is not that type, the as cast leaves Data null.
                var converter = TypeDescriptor.GetConverter(typeof(SharedDatexpDmIntraGhsMcoOqn.Domaine.DatexpDmIntraGhsMcoOqn));

                controles.Data = new DatexpDmIntraGhsMcoOqnPub
                {
                    Id = cast.Id,
                    UidTraitement = cast.UidTraitement,
                    UidDossier = cast.UidDossier,
                    UidRecord = cast.UidRecord,
                    FinessEpmsi = cast.FinessEpmsi,
                    AnneePeriode = cast.AnneePeriode,
                    Data = converter.ConvertFrom(cast.RawData) as SharedDatexpDmIntraGhsMcoOqn.Domaine.DatexpDmIntraGhsMcoOqn
                };
                // Data and Rawdata must both be set on the single Controles instance before Run,
                // since each call overwrites what the previous one set.
                controles.Rawdata = cast;
                _retour = await controles.Run().ConfigureAwait(false);
            }
            return _retour;
        }
    }
}
