/*
 * Loads the identification reference list from disk into one cache region and runs the
 * medical-cancer Controles on single raw records. The constructor builds Controles on the same
 * cache and loads the list before returning, so a missing file makes construction throw. A
 * verification converts the raw record, sets it and the raw input on Controles, and returns what
 * Run reports.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.ComponentModel;
using System.Threading.Tasks;

using CacheManager.Core;
using SharedCommon;


using SharedDatexpMedCancerMcoOqn.Messages;

using Newtonsoft.Json;
using MsDatexpMedCancerMcoOqn.Domaine;

namespace Pmsi.DatexpMedCancerVerification
{
    class DatexpMedCancerReferenceService
    {
        private readonly MsDatexpMedCancerMcoOqn.Controls.Controles controles;
        private readonly ICacheManager<object> cacheRef;

        public DatexpMedCancerReferenceService(ICacheManager<object> cache)
        {
            cacheRef = cache;
            controles = new MsDatexpMedCancerMcoOqn.Controls.Controles(cacheRef);

            LoadFinessReferences();
        }


        public void LoadFinessReferences()
        {
            try
            {
                // The cache region is cleared and refilled keyed by FinessPmsi, so a reload
                // replaces all entries and a repeated FinessPmsi keeps the last one read.
                if (File.Exists(@"RefExtractMco2021/ref_refIdentification.json"))
                {
                    Encoding encod = new UTF8Encoding(false);
                    var listRef = JsonConvert.DeserializeObject<List<FinessRef>>(File.ReadAllText(@"RefExtractMco2021\ref_refIdentification.json", encod));
                    cacheRef.ClearRegion(@"refIdentificationDatexp");
                    foreach (var r in listRef)
                    {
                        cacheRef.Put(r.FinessPmsi, r, @"refIdentificationDatexp");
                    }
                }
                else
                {
                    throw new Exception(@"Erreur fichier json refIdentification non trouvé");
                }
            }
            catch (Exception e)
            {
                // Any failure, including a missing file or a JSON error, reaches the caller.
                throw e;
            }
        }

        public async Task<VerifStatus> VerifyDatexpMedCancerRawAsync(IFichPmsi fidcPmsi)
        {
            var _retour = new VerifStatus();
            // Inputs of any other type skip the controls and get an empty VerifStatus.
            if (fidcPmsi is DatexpMedCancerMcoOqnRaw cast)
            {
                var converter = TypeDescriptor.GetConverter(typeof(SharedDatexpMedCancerMcoOqn.Domaine.DatexpMedCancerMcoOqn));

                controles.Data = new DatexpMedCancerMcoOqnPub
                {
                    UidTraitement = cast.UidTraitement,
                    UidDossier = cast.UidDossier,
                    UidRecord = cast.UidRecord,
                    FinessEpmsi = cast.FinessEpmsi,
                    AnneePeriode = cast.AnneePeriode,
                    Data = converter.ConvertFrom(cast.RawData) as SharedDatexpMedCancerMcoOqn.Domaine.DatexpMedCancerMcoOqn
                };
                // Controles reads both the converted Data and this raw record, so both are set
                // before Run on the one shared instance.
                controles.Rawdata = cast;
                _retour = await controles.Run().ConfigureAwait(false);
            }
            return _retour;
        }
    }
}
