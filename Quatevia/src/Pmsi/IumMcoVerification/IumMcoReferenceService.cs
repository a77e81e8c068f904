/*
 * Loads two reference lists from JSON files on disk, establishment identification and unit types,
 * into separate cache regions, then verifies single raw IUM records through Controles. The
 * constructor builds Controles on the same cache and fills both regions before returning, so a
 * missing or malformed file makes construction throw. Verification converts the raw record into a
 * publication object, sets it with the raw input on Controles, and returns the status from Run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.ComponentModel;
using System.Threading.Tasks;
using Newtonsoft.Json;

using CacheManager.Core;
using SharedCommon;
using SharedIumMcoOqn.Messages;
using MsIumMcoOqn.Domaine;


namespace Pmsi.IumMcoVerification
{
    class IumMcoReferenceService
    {
        private readonly MsIumMcoOqn.Controls.Controles controles;
        /// <summary>
        /// Read by LoadTypeUmReferences, which is why the constructor assigns it before calling
        /// that method.
        /// </summary>
        private Encoding refEncod;
        private readonly ICacheManager<object> cacheRefManager;

        public IumMcoReferenceService(ICacheManager<object> cache)
        {
            refEncod = new UTF8Encoding(false);
            cacheRefManager = cache;
            controles = new MsIumMcoOqn.Controls.Controles(cacheRefManager);
            LoadFinessReferences();
            LoadTypeUmReferences();
        }

        public void LoadFinessReferences()
        {
            try
            {
                // Clears the refIdentification region and refills it keyed by FinessPmsi; a
                // repeated key keeps the last entry read.
                if (File.Exists(@"RefExtractMco2021/ref_refIdentification.json"))
                {
                    Encoding encod = new UTF8Encoding(false);
                    var listRef = JsonConvert.DeserializeObject<List<FinessRef>>(File.ReadAllText(@"RefExtractMco2021\ref_refIdentification.json", encod));
                    cacheRefManager.ClearRegion(@"refIdentification");
                    foreach (var r in listRef)
                    {
                        cacheRefManager.Put(r.FinessPmsi, r, @"refIdentification");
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
        /// Entries are keyed by TypeAutorisation in the typeUM region; clearing first means types
        /// dropped from the file disappear on reload, and an empty array leaves the region empty.
        /// </summary>
        public void LoadTypeUmReferences()
        {
            try
            {
                if (File.Exists(@"RefExtractMco2021/ref_typeUm.json"))
                {
                    var listRef = JsonConvert.DeserializeObject<List<TypeUMRef>>(File.ReadAllText(@"RefExtractMco2021\ref_typeUm.json", refEncod));
                    cacheRefManager.ClearRegion(@"typeUM");
                    foreach (var r in listRef)
                    {
                        cacheRefManager.Put(r.TypeAutorisation, r, @"typeUM");
                    }
                }
                else
                {
                    throw new Exception(@"Erreur fichier json typeuM non trouvé");
                }

            }
            catch (Exception e)
            {
                // Any failure, including a missing file or a JSON error, reaches the caller.
                throw e;
            }
        }

        /// <summary>
        /// Only a FicIumMcoOqnRaw runs the controls; any other input returns a fresh VerifStatus.
        /// </summary>
        public async Task<VerifStatus> VerifyIumMcoRawAsync(IFichPmsi fidcPmsi)
        {
            var _retour = new VerifStatus();
            {
                if (fidcPmsi is FicIumMcoOqnRaw cast)
                {
                    // The converter for HospitalAuthorization parses RawData; if its result is not
                    // that type, the as cast leaves Data null.
                    var converter = TypeDescriptor.GetConverter(typeof(SharedIumMcoOqn.Domaine.HospitalAuthorization));

                    controles.Data = new HospitalAuthorizationPublication
                    {
                        Id = cast.Id,
                        UidTraitement = cast.UidTraitement,
                        UidDossier = cast.UidDossier,
                        UidRecord = cast.UidRecord,
                        FinessEpmsi = cast.FinessEpmsi,
                        Annee = cast.Annee,
                        Data = converter.ConvertFrom(cast.RawData) as SharedIumMcoOqn.Domaine.HospitalAuthorization

                    };
                    // Each call overwrites Data and Rawdata on the one Controles instance, and
                    // both must be set before Run.
                    controles.Rawdata = cast;
                    _retour = await controles.Run().ConfigureAwait(false);
                }
            }
            return _retour;
        }
    }
}
