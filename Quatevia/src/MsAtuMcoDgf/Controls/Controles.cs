/*
 * Checks one input record of a product administration against format rules and a cached reference,
 * then returns either a fixed-layout flat line or the raw line unchanged. A caller sets Data and
 * Rawdata, then awaits Run. Run checks the administration date, the product code, the code's
 * presence in the cache, the quantity and unit price, the validation flag, the indication and the
 * stay dates, adding an Error for each failure. The local okVerif marks blocking failures, and
 * only those decide IsItOK. Identifiers copied from Data go into every VerifStatus returned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CacheManager.Core;
using MsAtuMcoDgf.Domaine;
using SharedAtuMcoDgf.Messages;
using SharedCommon;


namespace MsAtuMcoDgf.Controls
{
    /// <summary>
    /// Class of control
    /// </summary>
    public class Controles
    {
        /// <summary>
        /// Reference store read by Run, with the product code as key and Resources.KeyCacheLpp as
        /// region.
        /// </summary>
        private readonly ICacheManager<object> _cache;

        /// <summary>
        /// Parsed record under check; it must be set before Run, which reads its fields, stay dates
        /// and identifiers.
        /// </summary>
        public FichCompAtuMcoDgfPub Data { get; set; }
        
        /// <summary>
        /// Source line, returned unchanged in Data when the record fails a blocking check.
        /// </summary>
        public FichCompAtuMcoDgfRaw Rawdata { get; set; }


        public Controles(ICacheManager<object> cache)
        {
            _cache = cache;
        }

        /// <summary>
        /// Exec all specifics controls for dispatching
        /// </summary>
        /// <returns>Result cotnrol</returns>
        public async Task<VerifStatus> Run()
        {
            // okVerif becomes false only on a blocking failure (date, code, reference lookup,
            // quantity, price). inRef allows the lookup to run only after the code length has
            // passed.
            var listErr = new List<Error>();
            var okVerif = true;
            var inRef = true;
            RefAtuMcoDgf refAtu = null;
            // Left at its default when parsing fails; it is read later only when okVerif is true,
            // which means the parse succeeded.
            DateTime dtAdministration;
            var indication = string.Empty;
            
            //Verification de la date d'administration
            if (!DateTime.TryParseExact(Data.Data.DateAdministration, Resources.GetFormatDate(Resources.Format.HYPHEN_JMA_DESIGN), CultureInfo.InvariantCulture, DateTimeStyles.None, out dtAdministration))
            {
                // The date must match the hyphenated format exactly under the invariant culture,
                // so any other separator or order fails.
                okVerif = false;
                listErr.Add(
                    new Error
                    {
                        Type = Resources.ErrControls,
                        Code = Resources.CodeErrorFormatDateAdminAtu,
                        Message = Resources.ErrorFormatDateAdminAtu,
                        PlusInfos = string.Concat(
                            Resources.ErrRawdataInfo,
                            Data.Data.DateAdministration,
                            Resources.ErrPatterInfo + Resources.FormatCodeJidoka)
                    });
            }
            
            //Vérification de l'aimportation du champs code produit
            if (Data.Data.Code.Length != 7 && Data.Data.Code.Length != 13)
            {
                // Only lengths 7 and 13 pass, so a wrong length also skips the reference lookup.
                okVerif = false;
                inRef = false;
                listErr.Add(
                    new Error()
                    {
                        Type = Resources.ErrControls,
                        Code = Resources.CodeErrorFormatMedUcd,
                        Message = Resources.ErrorFormatMedUcd,
                        PlusInfos = string.Concat(Resources.ErrRawdataInfo, Data.Data.Code, Resources.ErrPatterInfoMedUcd)
                    });
            }

            //Recherche code produit dans referentiel
            if (inRef)
            {
                // The cast throws if the region holds another type under this key; a missing key
                // gives null and is handled below.
                refAtu = (RefAtuMcoDgf)_cache.Get(Data.Data.Code, Resources.KeyCacheLpp);
                
                if (refAtu == null)
                {
                    // Clearing the indication keeps a failed lookup from carrying any reference
                    // value forward.
                    indication = string.Empty;
                    okVerif = false;
                    inRef = false;
                    listErr.Add(
                        new Error()
                        {
                            Type = Resources.ErrControls,
                            Code = Resources.CodeErrorUnknownMedUcd,
                            Message = Resources.ErrorUnknownMedUcd,
                            PlusInfos = string.Concat(Resources.ErrRawdataInfo, Data.Data.Code,
                                Resources.ErrListRefInfo + Resources.KeyCacheLpp)
                        });
                }
                else
                {
                    // The 13-character form from the reference, not the input code, goes into the
                    // flat line.
                    indication = refAtu.MedAtu13;
                }
            }
           
            //Vérification de l'aimportation du champs Quantité
            if (!Regex.IsMatch(Data.Data.Quantite, Resources.RegexMask5_2num))
            {
                // Quantity and unit price use the same pattern; the quantity text is copied as-is
                // into the flat line, so its width depends on that pattern.
                okVerif = false;
                listErr.Add(
                    new Error()
                    {
                        Type = Resources.ErrControls,
                        Code = Resources.CodeErrorFormatQte,
                        Message = Resources.ErrorFormatQte,
                        PlusInfos = string.Concat(
                            Resources.ErrRawdataInfo, Data.Data.Quantite,
                            Resources.ErrPatterInfo + Resources.FormatQte5Num2)
                    });
            }

            //Vérification de l'aimportation du champs prix d'achat
            if (!Regex.IsMatch(Data.Data.PrixUnitaireAchat, Resources.RegexMask5_2num))
            {
                okVerif = false;
                listErr.Add(
                    new Error()
                    {
                        Type = Resources.ErrControls,
                        Code = Resources.CodeErrorFormatPuAchat,
                        Message = Resources.ErrorFormatPuAchat,
                        PlusInfos = string.Concat(Resources.ErrRawdataInfo,
                            Data.Data.PrixUnitaireAchat,
                            Resources.ErrPatterInfo + Resources.FormatQte5Num2)
                    });
            }

            // validé ou non

            if (!Regex.IsMatch(Data.Data.Validation, Resources.RegexMask))
            {
                // A bad validation flag is recorded without clearing okVerif, so the record can
                // still pass with this error listed.
                listErr.Add(
                    new Error()
                    {
                        Type = Resources.ErrControls,
                        Code = Resources.CodeErrorFormatvalidation,
                        Message = Resources.ErrorFormatValidation,
                        PlusInfos = string.Concat(Resources.ErrRawdataInfo, Data.Data.Validation, Resources.ErrPatterInfo)
                    });
            }
            
            // Running only when okVerif is true guarantees that refAtu is not null here. The
            // indication must equal an entry exactly, case included. A miss is listed but does not
            // clear okVerif.
            if (okVerif && refAtu.listIndications.Where(c => c.Indication == Data.Data.Indication).Count() == 0)
            {
                listErr.Add(new Error
                {
                    Type = Resources.ErrControls,
                    Code = Resources.CodeErrorListUcdAtu,
                    Message = Resources.ErrorListUcdAtu,
                    PlusInfos = Resources.ErrRawdataInfo + Data.Data.Indication +
                                Resources.ErrListRefInfo + Data.Data.Code + Resources.KeyCacheLpp
                });
            }

            if (okVerif)
            {
                // Only the date parts are compared, and both ends are inclusive: an administration
                // on the entry or exit day passes. Out-of-stay dates are listed but leave okVerif
                // true.
                if ((dtAdministration.Date < Data.DateEntree.Date) || (dtAdministration.Date > Data.DateSortie.Date))
                {
                    listErr.Add(new Error
                    {
                        Type = Resources.ErrControls,
                        Code = Resources.CodeErrorDateHorsSejours,
                        Message = Resources.ErrorDateHorsSejours,
                        PlusInfos = Resources.ErrRawdataInfo + Data.Data.DateAdministration + Resources.ErrDateInfo1 +
                                    Data.DateEntree.ToString(Resources.FormatDate2) +
                                    Resources.ErrDateInfo2 + Data.DateSortie.ToString(Resources.FormatDate2) +
                                    Resources.ErrDateInfo3
                    });
                }
            }
            
            if (okVerif)
            {
                // Task.FromResult wraps a result that is already computed, so no asynchronous work
                // happens in Run.
                return await Task.FromResult(new VerifStatus()
                {
                    IsItOK = true,
                    Type = Resources.ErrControls,
                    Id = Data.Id,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = listErr,
                    Data = new List<string>
                    {
                        //builder l'enregistrement plat et le mettre dans le champ Data
                        new string(' ', 8) +
                        Resources.ASI0500[1].PadLeft(6, '0') +
                        indication +
                        Data.Data.Quantite +
                        Data.Data.PrixUnitaireAchat +
                        dtAdministration.Month.ToString().PadLeft(2, '0') +
                        dtAdministration.Year.ToString().PadLeft(4, '0') +
                        Math.Min(Math.Max((dtAdministration.Date - Data.DateEntree.Date).Days, 0), 9999).ToString().PadLeft(4, '0') +
                        Data.Data.Validation +
                        Resources.ASI0500[1] +    //on met ASI0500 car valeur à vide non controlée mais pas utilisée
                        Data.Data.Indication
                        + string.Empty.PadLeft(18)//CodeDiagnosticAssociéindications
                    }
                }).ConfigureAwait(false);
            }

            // On any blocking failure the raw source line is sent back in place of a built one,
            // along with every collected error.
            return await Task.FromResult(new VerifStatus()
            {
                IsItOK = false,
                Type = Resources.ErrControls,
                Id = Data.Id,
                UidTraitement = Data.UidTraitement,
                UidDossier = Data.UidDossier,
                UidRecord = Data.UidRecord,
                Errors = listErr,
                Data = new List<string> { Rawdata.RawData }
            }).ConfigureAwait(false);
        }
    }
}
