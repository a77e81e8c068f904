/*
 * Validates one semicolon-separated extraction line and, if it passes, rewrites it into the
 * outgoing record layout. Run takes the line from Data and checks the field count first. It then
 * checks fields 0, 2, 3, 4 and 5, collecting every error instead of stopping at the first one, and
 * looks field 0 up in the injected cache. It returns a VerifStatus carrying the identifiers from
 * Data, the errors, and either the transformed line or the untouched Rawdata text. Data and
 * Rawdata must be set before Run is called.
 */
using CacheManager.Core;
using MsDatexpDmIntraGhsMcoOqn.Domaine;
using Newtonsoft.Json.Linq;
using Polly;
using SharedCommon;
using SharedDatexpDmIntraGhsMcoOqn.Messages;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace MsDatexpDmIntraGhsMcoOqn.Controls
{
    public class Controles
    {
        /// <summary>
        /// Holds the FinessRef reference entries; this class only reads from it.
        /// </summary>
        private readonly ICacheManager<object> _cache;
        public Controles(ICacheManager<object> cache)
        {
            _cache = cache;
        }
        /// <summary>
        /// Completes synchronously, because both branches wrap an already built result in
        /// Task.FromResult.
        /// </summary>
        public async Task<VerifStatus> Run()
        {
            List<Error> errors = new List<Error>();
            bool isOk = true;
            // Split keeps empty fields, so "a;;b" gives three entries.
            string[] champs = Data.Data.DmIntraGhs.Split(';');
            // A wrong count is reported on its own, since isOk=false skips the per-field checks
            // that would index past the array.
            if (champs.Length != 7)
            {
                isOk = false;
                errors.Add(new Error
                {
                    Type = "DATEXP_DM_INTRA_GHS_MCO_OQN",
                    Code = "DATA",
                    Message = "FORMAT",
                    PlusInfos = $"Attention le fichier contient {champs.Length} champs au lieu de {7.ToString()} sur la ligne 1.",
                });

            }
            if (isOk)
            {
                if (champs[0].Trim() != string.Empty)
                {
                    // The untrimmed field is the cache key in region "refIdentificationDatexpDmIntra", so surrounding
                    // spaces make a listed number miss and be reported as invalid.
                    if (_cache.Get<FinessRef>(champs[0], "refIdentificationDatexpDmIntra") == null)
                    {
                        isOk = false;
                        errors.Add(new Error
                        {
                            Type = "DATEXP_DM_INTRA_GHS_MCO_OQN",
                            Code = "CHAMP0",
                            Message = "FINESS_PMSI invalide",
                            PlusInfos = $"Attention le champ FINESS_PMSI= {champs[0]} n'est pas un n° FINESS valide sur la ligne 1."
                        });
                    }


                }
                else
                {
                    isOk = false;
                    errors.Add(new Error
                    {
                        Type = "DATEXP_DM_INTRA_GHS_MCO_OQN",
                        Code = "CHAMP0-VIDE",
                        Message = "FINESS_PMSI manquant",
                        PlusInfos = "FINESS_PMSI manquant"
                    });
                }
                // Exact comparison with no trimming, so " 31" or "031" fail.
                if (champs[2] != "31" || champs[3] != "531")
                {
                    isOk = false;
                    errors.Add(new Error
                    {
                        Type = "DATEXP_DM_INTRA_GHS_MCO_OQN",
                        Code = "CHAMP3-4-DATA",
                        Message = "FINESS_(OFFICIEL)_CDC_QUATEVIA/AUTO attendu 31/531",
                        PlusInfos = $"Attention les champs meta doivent être {champs[2]}{champs[3]} au lieu de 31/531 sur la ligne 1."
                    });
                }
                DateTime d;
                // A blank date is allowed, but a non-blank one must be a real yyyyMMdd date, so
                // "20230230" fails. The length test trims while the parse does not, so " 20230101"
                // is rejected.
                if (champs[4].Trim().Length > 0 && !DateTime.TryParseExact(champs[4], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                {
                    isOk = false;
                    errors.Add(new Error
                    {
                        Type = "DATEXP_DM_INTRA_GHS_MCO_OQN",
                        Code = "DATE-INVALIDE",
                        Message = "Date invalide dans le champ date d'éxécution de l'extraction",
                        PlusInfos = $"Le champ {champs[4]} choisi n'est pas une date valide au format AAAAMMJJ."
                    });
                }
                // Field 5 must be non-blank, while fields 1 and 6 are never checked.
                if (champs[5].Trim() == string.Empty)
                {
                    isOk = false;
                    errors.Add(new Error
                    {
                        Type = "DATEXP_DM_INTRA_GHS_MCO_OQN",
                        Code = "CHAMP6-VIDE",
                        Message = "Champ NUM_DI_INTRA_GHS_PATIENT est obligatoire",
                        PlusInfos = "Champ NUM_DI_INTRA_GHS_PATIENT est obligatoire"
                    });
                }
            }
            // On success the payload is the reshaped line, and on failure it is the raw text
            // unchanged.
            if (isOk)
            {
                return await Task.FromResult(new VerifStatus
                {
                    IsItOK = true,
                    Type = "DATEXP_DM_INTRA_GHS_MCO_OQN",
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = errors,
                    Data = new List<string>()
                    {
                        { TransformData(Rawdata.RawData, Data.FinessEpmsi, Data.AnneePeriode)}
                    }
                }).ConfigureAwait(false);
            }
            return await Task.FromResult(new VerifStatus
            {
                IsItOK = false,
                Type = "DATEXP_DM_INTRA_GHS_MCO_OQN",
                UidTraitement = Data.UidTraitement,
                UidDossier = Data.UidDossier,
                UidRecord = Data.UidRecord,
                Errors = errors,
                Data = new List<string>()
                {
                        { Rawdata.RawData}
                }
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Replaces fields 0 and 1 of data with finessEpmsi and keeps fields 2 and 3. It then adds
        /// v2's first four characters, the next two, eight empty fields, and fields 4 to 6. For
        /// example, v2 "202305" and data "a;b;31;531;20230601;X;Y" give
        /// F;31;531;2023;05;;;;;;;;;20230601;X;Y. It throws if data has fewer than seven fields or
        /// v2 fewer than six characters.
        /// </summary>
        private string TransformData(string data, string finessEpmsi, string v2)
        {
            string[] ligne = data.Split(';');
            return finessEpmsi + ";" + ligne[2] + ";" + ligne[3] + ";" + v2.Substring(0, 4) + ";" + v2.Substring(4, 2) + ";;;;;;;;;" + ligne[4] + ";" + ligne[5] + ";" + ligne[6];
        }
        /// <summary>
        /// Supplies DmIntraGhs, the line being validated, plus the identifiers, FinessEpmsi and
        /// AnneePeriode used in the result.
        /// </summary>
        public SharedDatexpDmIntraGhsMcoOqn.Messages.DatexpDmIntraGhsMcoOqnPub Data { get; set; }
        public SharedDatexpDmIntraGhsMcoOqn.Messages.DatexpDmIntraGhsMcoOqnRaw Rawdata { get; set; }
    }
}
