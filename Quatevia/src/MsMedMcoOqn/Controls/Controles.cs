/*
 * Checks one drug-administration record against format rules, a cached reference of drug codes and
 * the stay's entry and exit dates, then returns a VerifStatus. Data and Rawdata must be set before
 * Run is called. Run collects every failed check as an Error rather than stopping at the first,
 * and uses the flags dateIndicOk and ucdOk to skip checks that need a parsed date or a found
 * reference entry. A passing record yields one fixed-layout text line built from the input and the
 * reference; a failing one returns the raw input.
 */
namespace MsMedMcoOqn.Controls {
    using CacheManager.Core;
    using ICSharpCode.SharpZipLib.GZip;
    using MsMedMcoOqn.Domaine;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using SharedCommon;
    using SharedMedMcoOqn.Messages;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Dynamic;
    using System.Threading.Tasks;
    using System.Net.Http;
    using Polly;
    using System.Net.Http.Headers;
    using Microsoft.Extensions.Configuration;

    public class Controles {
        /// <summary>
        /// Cache holding reference entries in the region RefMed, keyed by drug code; Run only reads
        /// from it.
        /// </summary>
        private readonly CacheManager.Core.ICacheManager<object> _Cache;

        /// <summary>
        /// Données à contrôler
        /// </summary>
        public FichCompMedMcoOqnPub Data { get; set; }
        /// <summary>
        /// Original input line, returned as is in the result when a blocking check fails.
        /// </summary>
        public FichCompMedMcoOqnRaw Rawdata { get; set; }

        public Controles(CacheManager.Core.ICacheManager<object> cache) {
            this._Cache = cache;
        }

        /// <summary>
        /// isItok decides the outcome; ucdOk and dateIndicOk guard the later checks, so refMedMco
        /// and datesin are only read once they hold valid values.
        /// </summary>
        public async Task<VerifStatus> Run() {
            var erreurs = new List<SharedCommon.Error>();
            var isItok = true;
            DateTime datesin;
            var ucdOk = true;
            var dateIndicOk = true;
            string uniteComptage = string.Empty;
            RefMedMcoOqn refMedMco = null;

            //! Date d'administration
            dateIndicOk = DateTime.TryParseExact(Data.Data.DateAdministration, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out datesin);
            // On failure TryParseExact leaves datesin at DateTime.MinValue, so the stay-date check
            // further down also fails and adds a second error.
            if (!dateIndicOk) {
                isItok = false;
                erreurs.Add(new SharedCommon.Error() { Type = Constantes.TypeErreur, Code = "UHEFxxx", Message = "DateAdministration : Format incorrect (AAAAMMJJ)", PlusInfos = "Format incorrect (AAAAMMJJ) : " + Data.Data.DateAdministration });
            }
            //! Champ code du produit
            if (Data.Data.Code.Length != 7 && Data.Data.Code.Length != 13) {
                isItok = false;
                ucdOk = false;
                erreurs.Add(new SharedCommon.Error() { Type = Constantes.TypeErreur, Code = "UHEFxxx", Message = "Code : Longueur incorrect (7 ou 13 caractéres)", PlusInfos = "Longueur incorrect (7 ou 13 caractéres) : " + Data.Data.Code });
            }



            // The lookup uses the code exactly as received, so a 7-character and a 13-character
            // code are looked up under different keys.
            if (ucdOk) {
                //! Rechercher le code dans le fichier de ref
                refMedMco = (RefMedMcoOqn)_Cache.Get(Data.Data.Code, "RefMed");
                if (refMedMco == null) {
                    uniteComptage = string.Empty;
                    isItok = false;
                    ucdOk = false;
                    erreurs.Add(new SharedCommon.Error() { Type = Constantes.TypeErreur, Code = "UHECxxx", Message = "le code ucd n'est pas présent dans le fichier de référence", PlusInfos = "Code : " + Data.Data.Code + " Non présent dans le fichier de ref" });
                }
                else {
                    // The output line carries the reference's 13-character form, even when the
                    // input gave the 7-character code.
                    uniteComptage = refMedMco.Ucd13;
                }

            }

            // Both bounds are inclusive: an administration on DateDebut or DateFin itself is
            // accepted.
            if (dateIndicOk && ucdOk) {
                //! Vérification que la date d'administration est dans la plage de validité du code

                if (datesin.Date < refMedMco.DateDebut || datesin.Date > refMedMco.DateFin) {
                    isItok = false;
                    erreurs.Add(new SharedCommon.Error() { Type = Constantes.TypeErreur, Code = "UHEFxxx", Message = "DateAdministration : en dehors des dates de validité de l'UCD", PlusInfos = "Code : " + Data.Data.Code + " DateAdministration : " + Data.Data.DateAdministration });
                }
            }
            //! Vérification de la quantité
            if (!Regex.IsMatch(Data.Data.Quantite, @"^0*\d{1,6}(\.\d{1,2})?$")) {
                // Reached when the quantity doesn't match: the pattern allows leading zeros, then
                // one to six digits and an optional dot with one or two decimals, so 000012.5
                // passes while 1234567 and 12.345 fail.
                isItok = false;
                erreurs.Add(new SharedCommon.Error() { Type = Constantes.TypeErreur, Code = "UHEFxxx", Message = "Quantite : format incorrect", PlusInfos = "Format incorrect (ENTIER,décimales) : " + Data.Data.Quantite });
            }
            //! Vérification du prix
            if (!Regex.IsMatch(Data.Data.PrixUnitaireAchat, @"^0*\d{1,6}(\.\d{1,2})?$")) {
                // Same pattern as the quantity; a comma as decimal separator, as in 12,50, is
                // rejected.
                isItok = false;
                erreurs.Add(new SharedCommon.Error() { Type = Constantes.TypeErreur, Code = "UHEFxxx", Message = "PrixUnitaireAchat : format incorrect", PlusInfos = "Format incorrect (ENTIER.décimales) : " + Data.Data.PrixUnitaireAchat });
            }
            //! Vérification de la validation
            if (!Regex.IsMatch(Data.Data.Validation, @"^(0|1|3|5|7)$")) {
                // Reached unless Validation is exactly one of the single characters 0, 1, 3, 5 or
                // 7; 2 or 01 are rejected.
                isItok = false;
                erreurs.Add(new SharedCommon.Error() { Type = Constantes.TypeErreur, Code = "UHEFxxx", Message = "Validation : Valeur incorrecte", PlusInfos = "Valeurs possibles 0 1 3 5 7 : " + Data.Data.Validation });
            }
            //! Vérifier que l'indication est bonne à la bonne date
            if (dateIndicOk && ucdOk) {
                // The first test asks whether the indication appears at all for this code,
                // whatever its dates; only if it does, the second test looks for an entry with
                // that indication whose inclusive period contains the administration date. Neither
                // branch clears isItok, so these errors come back alongside a formatted line.
                if (refMedMco.listIndications.Where(c => c.Indication == Data.Data.Indication).Count() == 0)//!trouver l'indication
                {
                    erreurs.Add(new SharedCommon.Error() { Type = Constantes.TypeErreur, Code = "UHECxxx", Message = "L'indication ne se trouve pas dans l'ensemble définit dans le fichier de reference", PlusInfos = "indication : " + Data.Data.Indication + " ne se trouve pas dans l'ensemble définit du fichier de ref" });
                }
                else if (refMedMco.listIndications.Where(c => c.Indication == Data.Data.Indication && datesin.Date >= c.DateDebut.Date && datesin.Date <= c.DateFin.Date).Count() == 0) {
                    erreurs.Add(new SharedCommon.Error() {
                        Type = Constantes.TypeErreur,
                        Code = "UHECxxx",
                        Message = "Indication ne correspond pas à la bonne periode dans le fichier de reference",
                        PlusInfos = "Indication : " + Data.Data.Indication + " ne correspond pas à la bonne date Code " + Data.Data.Code + " Date " + Data.Data.DateAdministration + " dans le fichier de ref"
                    });
                }
            }
            //! Vérifier que la date d'administration est bien comprise entre le DateEntree et DateSortie du séjour
            if (datesin.Date < Data.DateEntree.Date || datesin.Date > Data.DateSortie.Date) {
                // Reached even when the date failed to parse; the comparison is on whole days, so
                // an administration on the entry or exit day is inside the stay.
                isItok = false;
                erreurs.Add(new SharedCommon.Error() {
                    Type = Constantes.TypeErreur,
                    Code = "UHEFxxx",
                    Message = "DateAdministration hors des dates d'entrées/sortie du séjour",
                    PlusInfos = "DateAdministration : " + Data.Data.DateAdministration + " est incorrecte elle est hors des datent d'entrées/sortie du séjour (" + Data.DateEntree.ToString("dd/MM/yyyy") + " " + Data.DateSortie.ToString("dd/MM/yyyy") + ")"
                });
            }

            if (isItok) {
                // The line is 8 spaces, then "00" and 4 spaces (PadLeft fills the four spaces to
                // six with two zeros), the reference Ucd13, quantity and price as received so
                // their widths follow the input, month on 2 digits, year on 4, then days since
                // entry clamped to 0..9999 and zero-padded (3 days gives 0003, a date before entry
                // gives 0000), the validation character, 4 spaces, the indication and 18 spaces.
                return await Task.FromResult(new VerifStatus() {
                    IsItOK = true,
                    Type = Constantes.TypeErreur,
                    Id = Data.Id,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = erreurs,
                    Data = new List<string>() { new string(' ', 8)
                    + "    ".PadLeft(6, '0')
                    + uniteComptage
                    + Data.Data.Quantite
                    + Data.Data.PrixUnitaireAchat
                    + datesin.Month.ToString().PadLeft(2,'0')
                    + datesin.Year.ToString().PadLeft(4,'0')
                    + Math.Min(Math.Max((datesin - Data.DateEntree).Days,0),9999).ToString().PadLeft(4,'0')
                    + Data.Data.Validation
                    + "    "
                    + Data.Data.Indication
                    + string.Empty.PadLeft(18)
                    }
                }).ConfigureAwait(false);
            }
            else {
                // Any blocking error returns the raw input line in Data instead of the formatted
                // one, together with the collected errors.
                return await Task.FromResult(new VerifStatus() {
                    IsItOK = false,
                    Type = Constantes.TypeErreur,
                    Id = Data.Id,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = erreurs,
                    Data = new List<string>() { Rawdata.RawData }
                }).ConfigureAwait(false);
            }
        }
    }
}
