/*
 * Checks one published medication record field by field, looks its code up in a cache, and
 * produces a verification status for the ControleCoherence check. Data and Rawdata must be set
 * before Run; Rawdata is read only when the record fails. Failures on the date, code length, code
 * lookup, quantity and purchase price clear IsValid, while the validation and indication patterns
 * and the date-within-stay check only add errors. A passing record is rewritten into one
 * fixed-order output string built from the cached tarif, the received fields and values derived
 * from the administration date; a failing one returns its raw line.
 */
using CacheManager.Core;
using MsMedCancerMcoDgf.Domaine;
using SharedCommon;
using SharedMedCancerMcoDgf;
using SharedMedCancerMcoDgf.Messages;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace MsMedCancerMcoDgf.Controls
{
    public class Controles
    {
        private readonly ICacheManager<object> cache;
        private FichCompMedCancerMcoDgfPub _Data;
        private FichCompMedCancerMcoDgfRaw _Rawdata;

        public FichCompMedCancerMcoDgfPub Data
        {
            get
            {
                return _Data;
            }

            set
            {
                _Data = value;
            }
        }

        public FichCompMedCancerMcoDgfRaw Rawdata
        {
            get
            {
                return _Rawdata;
            }

            set
            {
                _Rawdata = value;
            }
        }


        public Controles(ICacheManager<object> cache)
        {
            this.cache = cache;
        }

        public async Task<VerifStatus> Run()
        {
            List<Error> lError = new List<Error>();
            // IsValid decides which result is returned; codeIsValid only gates the cache lookup,
            // so a code of the wrong length is never looked up.
            bool IsValid = true;
            bool codeIsValid = true;
            RefMedCancerMcoDgf refMedicament = null;
            // Only meaningful when TryParseExact succeeds; on failure IsValid is false, so the
            // later uses of ladate are never reached.
            DateTime ladate;

            string tarif = string.Empty;

            // The parse is exact and culture-invariant against the shared date-only format, so any
            // other layout, or surrounding spaces, fails.
            if (!DateTime.TryParseExact(Data.Data.DateAdministration, SharedMedCancerMcoDgf.Ressources.Formats.Format_date_time_dateonly, CultureInfo.InvariantCulture, DateTimeStyles.None, out ladate))
            {
                IsValid = false;
                lError.Add(new Error { Type = SharedMedCancerMcoDgf.Ressources.Res.ControleCoherence, Code = SharedMedCancerMcoDgf.Ressources.Errors.DateAdministration, Message = SharedMedCancerMcoDgf.Ressources.Errors_Libelle.DateAdministration, PlusInfos = "DateAdministration=" + Data.Data.DateAdministration + " : " + SharedMedCancerMcoDgf.Ressources.Errors_Format.DateAdministration });
            }

            // Only 7- or 13-character codes pass; just the length is checked here, not the
            // characters, and a null Code throws.
            if (Data.Data.Code.Length != 7 && Data.Data.Code.Length != 13)
            {
                IsValid = false;
                codeIsValid = false;
                lError.Add(new Error { Type = SharedMedCancerMcoDgf.Ressources.Res.ControleCoherence, Code = SharedMedCancerMcoDgf.Ressources.Errors.CodeMedicament, Message = SharedMedCancerMcoDgf.Ressources.Errors_Libelle.CodeMedicament, PlusInfos = "Code=" + Data.Data.Code + " : " + SharedMedCancerMcoDgf.Ressources.Errors_Format.Code });
            }

            if (codeIsValid)
            {
                // Looks the code up in the reference region of the cache; the cast throws if the
                // entry stored under that key is not a RefMedCancerMcoDgf.
                refMedicament = (RefMedCancerMcoDgf)cache.Get(Data.Data.Code, SharedMedCancerMcoDgf.Ressources.Res.KeyRefMedCancerMcoDgf);
                if (refMedicament == null)
                {
                    tarif = string.Empty;
                    IsValid = false;
                    codeIsValid = false;
                    lError.Add(new Error { Type = SharedMedCancerMcoDgf.Ressources.Res.ControleCoherence, Code = SharedMedCancerMcoDgf.Ressources.Errors.CodeMedicamentNonReferenceTarif, Message = SharedMedCancerMcoDgf.Ressources.Errors_Libelle.CodeMedicamentNonReferenceTarif, PlusInfos = "Code=" + Data.Data.Code + " : " + SharedMedCancerMcoDgf.Ressources.Errors_Format.CodeMedicamentNonReferenceTarif });
                }
                else
                {
                    // The reference's LongCode, not the received Code, is what goes into the
                    // output line.
                    tarif = refMedicament.LongCode;
                }
            }


            if (!Regex.IsMatch(Data.Data.Quantite, SharedMedCancerMcoDgf.Ressources.RegEx.Quantite))
            {
                IsValid = false;
                lError.Add(new Error { Type = SharedMedCancerMcoDgf.Ressources.Res.ControleCoherence, Code = SharedMedCancerMcoDgf.Ressources.Errors.Quantite, Message = SharedMedCancerMcoDgf.Ressources.Errors_Libelle.Quantite, PlusInfos = "Quantite=" + Data.Data.Quantite + " : " + SharedMedCancerMcoDgf.Ressources.Errors_Format.Quantite });
            }

            // The purchase price is checked with the same pattern and format text as the quantity.
            if (!Regex.IsMatch(Data.Data.PrixUnitaireAchat, SharedMedCancerMcoDgf.Ressources.RegEx.Quantite))
            {
                IsValid = false;
                lError.Add(new Error { Type = SharedMedCancerMcoDgf.Ressources.Res.ControleCoherence, Code = SharedMedCancerMcoDgf.Ressources.Errors.PrixUnitaireAchat, Message = SharedMedCancerMcoDgf.Ressources.Errors_Libelle.PrixUnitaireAchat, PlusInfos = "PrixUnitaireAchat=" + Data.Data.PrixUnitaireAchat + " : " + SharedMedCancerMcoDgf.Ressources.Errors_Format.Quantite });
            }

            // Validation and indication mismatches are recorded but leave IsValid unchanged, so
            // the record can still pass with these errors listed.
            if (!Regex.IsMatch(Data.Data.Validation, SharedMedCancerMcoDgf.Ressources.RegEx.MedCommentaireValidation))
            {
                lError.Add(new Error { Type = SharedMedCancerMcoDgf.Ressources.Res.ControleCoherence, Code = SharedMedCancerMcoDgf.Ressources.Errors.ValidationTherapeutique, Message = SharedMedCancerMcoDgf.Ressources.Errors_Libelle.ValidationTherapeutique, PlusInfos = "Validation=" + Data.Data.Validation + " : " + SharedMedCancerMcoDgf.Ressources.Errors_Format.MedCommentaireValidation });
            }

            if (!Regex.IsMatch(Data.Data.Indication, SharedMedCancerMcoDgf.Ressources.RegEx.MedCommentaireIndication26))
            {
                lError.Add(new Error { Type = SharedMedCancerMcoDgf.Ressources.Res.ControleCoherence, Code = SharedMedCancerMcoDgf.Ressources.Errors.IndicationTherapeutique, Message = SharedMedCancerMcoDgf.Ressources.Errors_Libelle.IndicationTherapeutique, PlusInfos = "Indication=" + Data.Data.Indication + " : " + SharedMedCancerMcoDgf.Ressources.Errors_Format.MedCommentaireIndication26 });
            }

            // Runs only when every blocking check passed, which guarantees ladate was parsed.
            // Dates are compared without time, so any day from entry to discharge inclusive is
            // accepted, and an out-of-range day is reported without failing the record.
            if (IsValid)
            {
                if (ladate.Date < Data.DateEntree.Date || ladate.Date > Data.DateSortie.Date)
                {
                    lError.Add(new Error { Type = SharedMedCancerMcoDgf.Ressources.Res.ControleCoherence, Code = SharedMedCancerMcoDgf.Ressources.Errors.DateAdministrationSejour, Message = SharedMedCancerMcoDgf.Ressources.Errors_Libelle.DateAdministrationSejour, PlusInfos = "DateAdministration=" + Data.Data.DateAdministration + SharedMedCancerMcoDgf.Ressources.Codes13Obligatoires.TextDateEntree + Data.DateEntree.ToString("yyMMdd") + SharedMedCancerMcoDgf.Ressources.Codes13Obligatoires.TextDateSortie + Data.DateSortie.ToString("yyMMdd") + " : " + SharedMedCancerMcoDgf.Ressources.Errors_Format.DateAdministrationSejour });
                }
            }


            if (IsValid)
            {
                VerifStatus vStatus = new VerifStatus
                {
                    IsItOK = true,
                    Type = SharedMedCancerMcoDgf.Ressources.Res.ControleCoherence,
                    Id = Data.Id,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = lError
                };

                // Fields follow in fixed order with no separators: 8 spaces, VideTarif left-padded
                // with zeros to 6, tarif, quantity, price, two-digit month, four-digit year, day
                // offset, validation, unpadded VideTarif, indication, then 18 spaces. The day
                // offset from entry is clamped to 0..9999 and zero-padded to 4; for example, an
                // administration 10 days after entry gives "0010", and one before entry becomes
                // "0000". The subtraction keeps DateEntree's time, and TimeSpan.Days truncates
                // toward zero.
                List<string> prefix = new List<string> {
                    new string(' ', 8) +
                    SharedMedCancerMcoDgf.Ressources.Codes13Obligatoires.VideTarif.PadLeft(6,'0') +
                    tarif +
                    Data.Data.Quantite +
                    Data.Data.PrixUnitaireAchat +
                    ladate.Month.ToString().PadLeft(2,'0') +
                    ladate.Year.ToString().PadLeft(4,'0') +
                    Math.Min(Math.Max((ladate - Data.DateEntree).Days, 0), 9999).ToString().PadLeft(4, '0') +
                    Data.Data.Validation +
                    SharedMedCancerMcoDgf.Ressources.Codes13Obligatoires.VideTarif +
                    Data.Data.Indication +
                    string.Empty.PadLeft(18)
                };

                vStatus.Data = prefix;
                return vStatus;
            }
            else
            {
                // The failure result returns the unmodified raw input line together with the
                // collected errors.
                return new VerifStatus
                {
                    IsItOK = false,
                    Type = SharedMedCancerMcoDgf.Ressources.Res.ControleCoherence,
                    Id = Data.Id,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = lError,
                    Data = new List<string> { Rawdata.RawData }
                };
            }

        }
    }
}
