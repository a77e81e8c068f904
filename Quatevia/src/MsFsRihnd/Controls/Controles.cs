/*
 * Validates one RIHN declaration record field by field and returns a VerifStatus for it. Run
 * checks the year, the period, that the period matches the flow's IdPeriode, the FINESS against
 * the cache, the producer FINESS, the RIHN code and its subscription window, the count and the
 * amount. Run does not stop at the first failure: each failed check adds an Error to one list and
 * clears the overall result, so a single call reports every problem. Data and Rawdata must both be
 * assigned before Run is called.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CacheManager.Core;
using MsFsRihnd.Interfaces;
using SharedCommon;

namespace MsFsRihnd.Controls
{
    // ReSharper disable once InconsistentNaming
    public partial class Controles
    {
        /// <summary>
        /// Shared reference cache, read in two regions: "FINESS" for establishments and "RIHN" for
        /// codes; a null from Get means the key is absent.
        /// </summary>
        private readonly ICacheManager<object> _cache;

        /// <summary>
        /// Parsed record that Run validates; Run dereferences it without a null check.
        /// </summary>
        public SharedFsRihnd.Messages.FichsupRihndPub Data { get; set; }
        /// <summary>
        /// Raw line returned untouched in the Data list of the result, whether validation passes or
        /// fails.
        /// </summary>
        public SharedFsRihnd.Messages.FichsupRihndRaw Rawdata { get; set; }
        public Controles(ICacheManager<object> cache)
        {
            _cache = cache;
        }

        /// <summary>
        /// Runs synchronously, although it returns a Task.
        /// </summary>
        public async Task<VerifStatus> Run()
        {

            var errors = new List<Error>();
            var result = true;
            // These three flags record whether year, period and code passed, because the
            // subscription date check further down needs all three to be valid.
            var isItOkCode = true;
            var isItOkAnnee = true;
            var isItOkPeriode = true;
            // Set only when the code is non-empty, and stays null when the code is not in the
            // cache.
            MsFsRihnd.Domaine.RihnLcDemandeurMcoDgfRef rihnLcDemandeurMcoDgfRef = null;

            if (!Regex.IsMatch(Data.Data.Annee, Id660SAnnee))
            {
                isItOkAnnee = false;
                result = false;
                errors.Add(new Error
                {
                    Type = GlobalErrorType.FIRST_LAYER,
                    Code = "ML660SANNEE",
                    Message = "L'année du RIHN est erronée",
                    PlusInfos = "La valeur n'est pas acceptée : " + Data.Data.Annee + "",
                });
            }

            if (!Regex.IsMatch(Data.Data.Periode, Id660SPeriode))
            {
                isItOkPeriode = false;
                result = false;
                errors.Add(new Error
                {
                    Type = GlobalErrorType.FIRST_LAYER,
                    Code = "ML660SPERIODE",
                    Message = "La période du RIHN est erroné",
                    PlusInfos = "La valeur n'est pas acceptée : " + Data.Data.Periode + " (attendu '01' à '12')",
                });
            }

            // Expects IdPeriode in the form year-period, e.g. "2021-03" gives split[0] "2021" and
            // split[1] "03"; each part is compared as a string, so "2021-3" would not match a
            // Periode of "03".
            var split = Data.IdPeriode.Split('-');
            if (Data.Data.Annee != split[0] ||
                Data.Data.Periode != split[1])
            {
                result = false;
                errors.Add(new Error
                {
                    Type = GlobalErrorType.FIRST_LAYER,
                    Code = "ML0000A1",
                    Message = "La périodicité du RIHN ne correspond pas",
                    PlusInfos = "La périodicité du RIHN " + Data.Data.Annee + "-" + Data.Data.Periode + " ne correspond pas à la période du flux " + Data.IdPeriode,
                });
            }

            // FINESS existence is checked only by the presence of a cache entry; the content of
            // the entry is not read.
            if ((MsFsRihnd.Domaine.FinessRef)_cache.Get(Data.Data.FinessEpmsi, "FINESS") == null)
            {
                result = false;
                errors.Add(new Error
                {
                    Type = GlobalErrorType.FIRST_LAYER,
                    Code = "ML660SFINEPSMI",
                    Message = "L'établissement n'existe pas",
                    PlusInfos = "La valeur n'est pas acceptée : " + Data.Data.FinessEpmsi + " (attendu)",
                });
            }

            // Contrôle du finess producteur
            if (!Regex.IsMatch(Data.Data.FinessProd, Id660SFinessprod))
            {
                result = false;
                errors.Add(new Error
                {
                    Type = GlobalErrorType.FIRST_LAYER,
                    Code = "ML000002",
                    Message = "Finess producteur Incorrect",
                    PlusInfos = "Le finess producteur" + Data.Data.FinessProd + " est erroné",
                });
            }

            // Code Rihn

            if (Data.Data.Code.Trim() != string.Empty)
            {
                // Kept for the subscription window check, which reads its DateDebut and DateFin.
                rihnLcDemandeurMcoDgfRef = (MsFsRihnd.Domaine.RihnLcDemandeurMcoDgfRef)_cache.Get(Data.Data.Code, "RIHN");
                if (rihnLcDemandeurMcoDgfRef == null)
                {
                    isItOkCode = false;
                    result = false;
                    errors.Add(new Error
                    {
                        Type = GlobalErrorType.FIRST_LAYER,
                        Code = "ML660SCODE",
                        Message = "Code RIHN non référencé",
                        PlusInfos = "Le code RIHN " + Data.Data.Code + " est non référencé",
                    });
                }
            }
            else
            {
                // A code that is empty or only whitespace fails here and never reaches the cache
                // lookup.
                isItOkCode = false;
                result = false;
                errors.Add(new Error
                {
                    Type = GlobalErrorType.FIRST_LAYER,
                    Code = "ML660SCODE002",
                    Message = "Code RIHN est vide",
                    PlusInfos = "Code RIHN est vide",
                });
            }

            // When isItOkCode is still true, the code was non-empty and found in the cache, so
            // rihnLcDemandeurMcoDgfRef is not null inside this block.
            if (isItOkAnnee && isItOkPeriode && isItOkCode)
            {
                // A period of zero skips the window check, because DateTime rejects month 0.
                if (Convert.ToInt32(Data.Data.Periode) != 0)
                {
                    // Builds the first day of the declared month, e.g. Annee "2021" and Periode
                    // "03" give 2021-03-01. Only the date parts are compared and both bounds are
                    // inclusive, so a window from 2021-03-01 to 2021-12-31 accepts March through
                    // December 2021.
                    var dt = new DateTime(Convert.ToInt32(Data.Data.Annee), Convert.ToInt32(Data.Data.Periode), 1);
                    if (dt.Date < rihnLcDemandeurMcoDgfRef.DateDebut.Date || dt.Date > rihnLcDemandeurMcoDgfRef.DateFin.Date)
                    {
                        result = false;
                        errors.Add(new Error
                        {
                            Type = GlobalErrorType.FIRST_LAYER,
                            Code = "ML660SCODE003",
                            Message = "Déclaration hors abonnement",
                            PlusInfos = "Le code RIHN " + Data.Data.Code + " sur la période de " + Data.Data.Periode + "-" + Data.Data.Annee + " est hors abonnement",
                        });
                    }
                }
            }

            // Nbr RIHN
            if (!Regex.IsMatch(Data.Data.Nombre, Id660SNbr))
            {
                result = false;
                errors.Add(new Error
                {
                    Type = GlobalErrorType.FIRST_LAYER,
                    Code = "ML660SNBRRIHN",
                    Message = "Le nombre de RIHN est erroné",
                    PlusInfos = "La valeur du champ " + Data.Data.Nombre+ " n'est pas un entier positif",
                });
            }

            // FAC Montant
            if (!Regex.IsMatch(Data.Data.Montant, Id660SNbr))
            {
                result = false;
                errors.Add(new Error
                {
                    Type = GlobalErrorType.FIRST_LAYER,
                    Code = "ML660SMONTANT",
                    Message = "Le montant est erroné",
                    PlusInfos = "La valeur du champ " + Data.Data.Montant + " n'est pas un entier positif",
                });
            }

            // On success no Errors list is set, so Errors is present only in a failing status.
            if (result)
            {
                return await Task.FromResult(new VerifStatus
                {
                    IsItOK = true,
                    Type = GlobalErrorType.FIRST_LAYER,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Data = new List<string> { Rawdata.RawData }
                }).ConfigureAwait(false);
            }

            return await Task.FromResult(new VerifStatus
            {
                IsItOK = false,
                Type = GlobalErrorType.FIRST_LAYER,
                UidTraitement = Data.UidTraitement,
                UidDossier = Data.UidDossier,
                UidRecord = Data.UidRecord,
                Errors = errors,
                Data = new List<string> { Rawdata.RawData }
            }).ConfigureAwait(false);
        }
    }
}
