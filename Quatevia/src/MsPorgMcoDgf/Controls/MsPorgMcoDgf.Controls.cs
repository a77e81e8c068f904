/*
 * Checks a single record in Data against format rules and a tariff reference read from the cache.
 * It then cross-checks a list of VerifStatus results for repeated codes and for codes with no
 * partner. Run is called after Data and Rawdata are set, and it gathers every failed rule into one
 * error list instead of stopping at the first. Its result carries either a 13-character key on
 * success or the raw line on failure. CoherenceRun reads a code back out of each entry's first
 * Data string in LstVerifStatusCohe and appends errors to those entries in place.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using CacheManager.Core;
using SharedCommon;
using SharedPorgMcoDgf.Messages;
using MsPorgMcoDgf.Domaine;
using SharedPorgMcoDgf.Utils;

namespace MsPorgMcoDgf.Controls
{
    public class Controles
    {
        /// <summary>
        /// Reference lookup source: Run reads a RefPorgMcoDgf by the record's three-character code
        /// from the RefPorgMcoDgf.RegionName region, and a miss counts as an unknown code.
        /// </summary>
        private readonly ICacheManager<object> _cache;
        /// <summary>
        /// Record checked by Run, which must be set before Run is called; its Code, DatePrelevement
        /// and Quantite are read on every call.
        /// </summary>
        public FichCompPorgMcoDgfPub Data { get; set; }
        /// <summary>
        /// Used only on the failure path, where its RawData becomes the single Data entry of the
        /// returned VerifStatus.
        /// </summary>
        public FichCompPorgMcoDgfRaw Rawdata { get; set; }
        /// <summary>
        /// Input for CoherenceRun; the same list object is modified and returned, so anyone holding
        /// it sees the added errors.
        /// </summary>
        public List<VerifStatus> LstVerifStatusCohe { get; set; }
        public Controles(ICacheManager<object> cache)
        {
            _cache = cache;
        }
        /// <summary>
        /// Evaluates every rule even after one fails, so a single call can report several errors;
        /// isItOk only records whether any failed. No asynchronous work happens, and the result is
        /// wrapped with Task.FromResult.
        /// </summary>
        public async Task<VerifStatus> Run()
        {
            var errors = new List<Error>();
            var isItOk = true;

            var isCodUmValid = true;
            RefPorgMcoDgf tarifPorg = null;

            if (Data.EstDecede == false)
            {
                isItOk = false;
                errors.Add(new Error
                {
                    Type = "ERROR",
                    Code = ErrorCode.ERR_CONTROL,
                    Message = "Cette fiche n’est pas associée à des données RSS ATU. Elle ne peut pas être prise en compte dans la valorisation. Veuillez la retirer du dossier et la transmettre au plus vite.",
                    PlusInfos = "Cette fiche n’est pas associée à des données RSS ATU. Elle ne peut pas être prise en compte dans la valorisation. Veuillez la retirer du dossier et la transmettre au plus vite."
                });
            }

            // Date prélév. doit être renseignée et valide

            var isDatePrelevValide = DateTime.TryParseExact(Data.Data.DatePrelevement,
                "ddMMyyyy"
                , CultureInfo.InvariantCulture, DateTimeStyles.None,
                out var datePrelev);
            // When parsing fails, datePrelev stays at DateTime.MinValue; the tariff check, the
            // entry-date check and the success key are all guarded so that value is never used.
            if (isDatePrelevValide == false)
            {
                isItOk = false;
                errors.Add(new Error
                {
                    Type = "ERROR",
                    Code = ErrorCode.ERR_DATECONSIS,
                    Message = "La date de prélèvement fournie n\u2019est pas valide au format JJMMAAAA.",
                    PlusInfos = "La date " + Data.Data.DatePrelevement +
                                " fournie n\u2019est pas valide au format JJMMAAAA."
                });
            }

            // A code that is not exactly three characters skips the cache lookup, and isCodUmValid
            // records that tarifPorg cannot be used.
            if (Data.Data.Code.Length != 3)
            {
                isCodUmValid = false;
                isItOk = false;
                errors.Add(new Error
                {
                    Type = "ERROR",
                    Code = ErrorCode.ERR_ARG_ERR,
                    Message = "Le code source est invalide.",
                    PlusInfos = "Le code " + Data.Data.Code +
                                " fournit dans le RUM n\u2019est pas un code pour les prestations de type Facturables codées (PFCs)."
                });
            }
            else
            {
                // A cache miss returns null and is reported as an unknown code.
                tarifPorg = (RefPorgMcoDgf)_cache.Get(Data.Data.Code, RefPorgMcoDgf.RegionName);
                if (tarifPorg == null)
                {
                    isCodUmValid = false;
                    isItOk = false;
                    errors.Add(new Error
                    {
                        Type = "ERROR",
                        Code = ErrorCode.ERR_ARG_ERR,
                        Message = "Le code source est inconnu dans le référentiel..",
                        PlusInfos = "Le code " + Data.Data.Code +
                                    " fournit dans le RUM est inconnu dans le référentiel du FIDES."
                    });
                }
            }

            // Both flags must hold, so tarifPorg is non-null and datePrelev is a parsed date
            // before the period lookup.
            if (isDatePrelevValide && isCodUmValid)
            {
                // Counts tariff periods whose range, inclusive at both ends and compared on the
                // date part only, contains the sampling date; zero matches means no tariff applies
                // on that day.
                var isExistTarif =
                    tarifPorg.listTarifs.Where(c =>
                        c.DateDebut.Date <= datePrelev.Date && c.DateFin.Date >= datePrelev.Date).Count();
                if (isExistTarif == 0)
                {
                    isItOk = false;
                    errors.Add(new Error
                    {
                        Type = SharedCommon.SharedCommon.TypeError,
                        Code = ErrorCode.ERR_PRESTA,
                        Message = "La prestation est inconnue dans le référentiel.",
                        PlusInfos = "Le code " + Data.Data.Code +
                                    " du " + Data.Data.DatePrelevement +
                                    " fournit dans le RUM est inconnu dans le référentiel des prestations."
                    });
                }
            }

            // Quantite must parse as a whole number and equal exactly 1; a non-numeric value and a
            // wrong number produce two different ERR_VALUE messages.
            if (long.TryParse(Data.Data.Quantite, out var quantite))
            {
                if (quantite != 1)
                {
                    isItOk = false;
                    errors.Add(new Error
                    {
                        Type = SharedCommon.SharedCommon.TypeError,
                        Code = ErrorCode.ERR_VALUE,
                        Message = "La quantité doit être égale à 1.",
                        PlusInfos = "La quantité " + Data.Data.Quantite +
                                    " fournie dans le RUM doit être égale à 1."
                    });
                }
            }
            else
            {
                isItOk = false;
                errors.Add(new Error
                {
                    Type = SharedCommon.SharedCommon.TypeError,
                    Code = ErrorCode.ERR_VALUE,
                    Message = "La valeur donnée en argument (Nombre) est invalide.",
                    PlusInfos = "La quantité " + Data.Data.Quantite +
                                " fournie dans le RUM n\u2019est pas un nombre valide."
                });
            }

            // Gestion des blocs d'erreurs si date entree > date de prelevement
            if (isItOk && datePrelev.Date < Data.DateEntree.Date)
            {
                // Reached only when nothing else failed, so the comparison never uses an unparsed
                // date; a sampling date on the same day as DateEntree passes.
                isItOk = false;
                errors.Add(new Error
                {
                    Type = SharedCommon.SharedCommon.TypeError,
                    Code = ErrorCode.ERR_START_DATE,
                    Message = ErrorMessageAndType.DateSortieBeforeStartDateRule,
                    PlusInfos = "La date " + Data.Data.DatePrelevement +
                                " de prélèvement ne peut être inférieur à la date d'entrée (" + Data.DateEntree.ToString(MessageResource.DateFormatSlash) + ")."
                });
            }

            // The key is the code, a two-digit month, a four-digit year, and the days from
            // DateEntree to the sampling date, clamped to 0–9999 and padded to four digits. For
            // example, code "ABC", month 7 and a 12-day gap give "ABC" + "07" + year + "0012",
            // which is 13 characters.
            if (isItOk)
                return await Task.FromResult(new VerifStatus
                {
                    IsItOK = true,
                    Type = SharedCommon.SharedCommon.TypeError,
                    Id = Data.Id,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = errors,
                    Data = new List<string>
                    {
                        Data.Data.Code
                        + datePrelev.Month.ToString().PadLeft(2, '0')
                        + datePrelev.Year.ToString().PadLeft(4, '0')
                        + Math.Max(Math.Min((datePrelev - Data.DateEntree).Days, 9999), 0).ToString().PadLeft(4, '0')
                    }
                }).ConfigureAwait(false);
            // On any failure, the raw input line is passed on instead of the key, together with
            // every collected error.
            return await Task.FromResult(new VerifStatus
            {
                IsItOK = false,
                Type = SharedCommon.SharedCommon.TypeError,
                Id = Data.Id,
                UidTraitement = Data.UidTraitement,
                UidDossier = Data.UidDossier,
                UidRecord = Data.UidRecord,
                Errors = errors,
                Data = new List<string>
                {
                    Rawdata.RawData
                }
            }).ConfigureAwait(false);
        }
        /// <summary>
        /// For each entry, flags later entries with the same code as duplicates. It then checks
        /// whether the entry's code has a partner from the opposite group of SHN and SGN anywhere
        /// in the list. Entries with null or empty Data are not taken as the subject of a pass.
        /// </summary>
        public async Task<List<VerifStatus>> CoherenceRun()
        {
            var lstPrestaCode = LstVerifStatusCohe;

            // The two code groups that must pair: a code from one group is coherent only if some
            // entry in the list carries a code from the other group.
            List<string> SHN = new List<string> { "9Z343", "9Z363", "9Z449", "9Z475" };
            List<string> SGN = new List<string> { "9Z113", "9Z119", "9Z126", "9Z136", "9Z156", "9Z162" };

            var bool1 = true;

            var isPresta = string.Empty;
            var nextPresta = string.Empty;
            var isSNK = false;
            // isPresta, nextPresta and isSNK are reused across passes, and isSNK is reset at the
            // start of each outer pass.
            for (var cntElt = 0; cntElt < lstPrestaCode.Count; cntElt++)
            {
                isSNK = false;
                if (lstPrestaCode.ElementAt(cntElt).Data != null && lstPrestaCode.ElementAt(cntElt).Data.Count != 0)
                {
                    // A first Data string of exactly 92 characters yields the 15 characters
                    // starting at PositionPorgMcoDgf.CodePo(), trimmed. Any other length yields
                    // its first three characters, which is the code prefix of the key built by
                    // Run.
                    if (lstPrestaCode.ElementAt(cntElt).Data.First().Count() == 92)
                        isPresta = lstPrestaCode.ElementAt(cntElt).Data.First()
                            .Substring(PositionPorgMcoDgf.CodePo(), 15).Trim();
                    else
                        isPresta = lstPrestaCode.ElementAt(cntElt).Data.First().Substring(0, 3).Trim();

                    // Only later entries are compared, so the first occurrence of a code is not
                    // flagged and each later repeat is. With three entries all coded A, the second
                    // gets one ERR_CLO_SNK error and the third gets two, one from each earlier
                    // pass.
                    if (cntElt < lstPrestaCode.Count - 1)
                        for (var cnt = cntElt + 1; cnt < lstPrestaCode.Count; cnt++)
                        {
                            if (lstPrestaCode.ElementAt(cnt).Data.First().Count() == 92)
                                nextPresta = lstPrestaCode.ElementAt(cnt).Data.First()
                                    .Substring(PositionPorgMcoDgf.CodePo(), 15).Trim();
                            else
                                nextPresta = lstPrestaCode.ElementAt(cnt).Data.First().Substring(0, 3).Trim();

                            if (isPresta == nextPresta)
                            {
                                // A duplicate is marked as failed, and an error list is created
                                // for it if it had none.
                                lstPrestaCode.ElementAt(cnt).IsItOK = false;
                                if (lstPrestaCode.ElementAt(cnt).Errors == null)
                                    lstPrestaCode.ElementAt(cnt).Errors = new List<Error>();

                                lstPrestaCode.ElementAt(cnt).Errors.Add(new Error
                                {
                                    Type = SharedCommon.SharedCommon.TypeError,
                                    Code = ErrorCode.ERR_CLO_SNK,
                                    Message = "La prestation SNK ou SGN est déjà présente sur le RSA.",
                                    PlusInfos = "Le code " + nextPresta + " déclaré au RSS a déjà été fourni dans le présent RSA."
                                });
                            }
                        }

                    // Scans the whole list, including the current entry, but a code cannot be in
                    // both groups, so an entry never pairs with itself.
                    for (var cnt = 0; cnt < lstPrestaCode.Count; cnt++)
                    {
                        if (lstPrestaCode.ElementAt(cnt).Data.First().Count() == 92)
                            nextPresta = lstPrestaCode.ElementAt(cnt).Data.First()
                                .Substring(PositionPorgMcoDgf.CodePo(), 15).Trim();
                        else
                            nextPresta = lstPrestaCode.ElementAt(cnt).Data.First().Substring(0, 3).Trim();

                        if ((SHN.Contains(isPresta) && SGN.Contains(nextPresta)) || (SGN.Contains(isPresta) && SHN.Contains(nextPresta)))
                        {
                            isSNK |= bool1;
                        }
                    }

                    // A code in neither group can never pair, so it always gets ERR_CLO_SXX; this
                    // error is added without changing IsItOK.
                    if (!isSNK)
                    {
                        if (lstPrestaCode.ElementAt(cntElt).Errors == null)
                            lstPrestaCode.ElementAt(cntElt).Errors = new List<Error>();
                        lstPrestaCode.ElementAt(cntElt).Errors.Add(new Error
                        {
                            Type = SharedCommon.SharedCommon.TypeError,
                            Code = ErrorCode.ERR_CLO_SXX,
                            Message = "La prestation doit avoir sa cohérence sur les RSP.",
                            PlusInfos = "Le code " + isPresta + " déclaré au RSS n'est pas cohérent avec l'ensemble des RSP."
                        });
                    }
                }
            }
            // Returns the same list that came in through LstVerifStatusCohe, now carrying the
            // added errors.
            return await Task.FromResult(lstPrestaCode);
        }
    }
}
