/*
 * Checks one record of an anticancer-drug supplement against format rules and a cached drug
 * reference, and turns it into a status carrying either a rebuilt fixed-width line or the raw line
 * unchanged. The caller sets Data and Rawdata, then awaits Run. Each check in Run adds its own
 * error to a shared list. Some checks also clear a flag that decides the outcome, so some errors
 * block success and others only get reported.
 */
using CacheManager.Core;
using SharedCommon;
using SharedMedCancerMcoDgf;
using MsMedCancerLamdaMcoDgf.Domaine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
namespace MsMedCancerLamdaMcoDgf.Controls
{
    /// <summary>
    /// classe principale de contrôle des médicaments anticancéreux
    /// </summary>
    public class Controles
    {

        /// <summary>
        /// gestion de l'accès au cache
        /// </summary>
        private readonly ICacheManager<object> cache;

        /// <summary>
        /// Instanciation du contrôle
        /// </summary>
        /// <param name="cache">gestion de l'accès au cache</param>
        public Controles(ICacheManager<object> cache)
        {
            // The cache holds the drug reference entries that Run looks up by UCD code.
            this.cache = cache;
        }

        /// <summary>
        /// Run reads this without checking for null, so it must be set before Run is called.
        /// </summary>
        private SharedMedCancerMcoDgf.Messages.FichCompMedCancerMcoDgfPub data;
        /// <summary>
        /// Donnée à tester
        /// </summary>
        public SharedMedCancerMcoDgf.Messages.FichCompMedCancerMcoDgfPub Data { get => data; set => data = value; }

        /// <summary>
        /// This is only read when validation fails: its RawData becomes the status line unchanged.
        /// </summary>
        private SharedMedCancerMcoDgf.Messages.FichCompMedCancerMcoDgfRaw datasRaw;
        /// <summary>
        /// Donnée brute à tester
        /// </summary>
        public SharedMedCancerMcoDgf.Messages.FichCompMedCancerMcoDgfRaw Rawdata { get => datasRaw; set => datasRaw = value; }

        /// <summary>
        /// Réalise la gestion des controles
        /// </summary>
        /// <returns>Retourne un statut de validation</returns>
        public async Task<VerifStatus> Run()
        {
            // Every failed check appends here, and both outcomes return the full list.
            List<Error> errors = new List<Error>();
            #region Control initialisation
            // This flag is the overall success flag. Format, existence, quantity and price
            // failures clear it; validation and indication errors do not, so IsItOK can be true
            // while errors are present.
            bool verifChaineDateAdministration = true;
            // This stays true only while the code length is valid and the cache lookup succeeds,
            // so the lookup is skipped for a malformed code.
            bool verifChaineDateExiste = true;
            RefMedCancerMcoDgf refDataFromCacheMedicament = null;
            // If parsing fails, this keeps its default value, but the success flag is cleared at
            // the same time, so it is never used in that case.
            DateTime dateAdministrationConvertie;

            // This is filled from the reference's LongCode and written into the output line.
            string prixUnitaireAchat = string.Empty;
            #endregion
            #region Control date d'administration
            //Control de cohérence de la date d'administration
            if (!DateTime.TryParseExact(data.Data.DateAdministration, "OKZlNzyg", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateAdministrationConvertie))
            {
                verifChaineDateAdministration = false;
                errors.Add(new Error { Type = "Error", Code = "QkHWWPavT", Message = " La date d'administration doit être au format AAAAMMJJ.", PlusInfos = @"Date d'administration : " + data.Data.DateAdministration + " valeur(s) non conforme(s)" });
            }
            #endregion
            #region Control format code UCD
            // A wrong length also clears the existence flag, so no cache lookup is attempted with
            // a code that cannot match.
            if (data.Data.Code.Length != 7 && data.Data.Code.Length != 13)
            {
                verifChaineDateAdministration = false;
                verifChaineDateExiste = false;
                errors.Add(new Error { Type = "Error", Code = "nbaMXQvs7rm", Message = " Le code UCD doit être au format XXXXXXX ou XXXXXXXXXXXX.", PlusInfos = @"Code UCD: " + data.Data.Code + " valeur(s) non conforme(s)" });
            }
            #endregion
            #region Control existence code UCD
            if (verifChaineDateExiste)
            {
                // The code itself is the cache key in the "ListeMedCancerDgf_MCO" region. The cast
                // assumes anything stored there is of that type, and a missing entry gives null.
                refDataFromCacheMedicament = (RefMedCancerMcoDgf)cache.Get(data.Data.Code, "ListeMedCancerDgf_MCO");
                // A missing reference entry is a blocking error.
                if (refDataFromCacheMedicament == null)
                {
                    prixUnitaireAchat = string.Empty;
                    verifChaineDateAdministration = false;
                    verifChaineDateExiste = false;
                    errors.Add(new Error { Type = "Error", Code = "RuSPntOECMdJ", Message = " Le code UCD doit être identifié dans la liste disponible", PlusInfos = "Code UCD: " + data.Data.Code + " échec de la recherche" });
                }
                else
                {
                    prixUnitaireAchat = refDataFromCacheMedicament.LongCode;
                }
            }
            #endregion
            #region Control quantité
            // The anchored pattern needs at least one digit and nothing else, so an empty value, a
            // sign or a decimal point all fail.
            if (!Regex.IsMatch(data.Data.Quantite, @"^\d+$"))
            {
                verifChaineDateAdministration = false;
                errors.Add(new Error { Type = "Error", Code = "dwNORmo5Wk", Message = " La quantité doit être numérique entier positif.", PlusInfos = @"Quantité: " + data.Data.Quantite + " valeur(s) non conforme(s)" });
            }
            #endregion
            #region Control prix unitaire d'achat
            if (!Regex.IsMatch(data.Data.PrixUnitaireAchat, @"^\d+$"))
            {
                verifChaineDateAdministration = false;
                errors.Add(new Error { Type = "Error", Code = "sJzLkHZapP", Message = " Le prix unitaire d'achat doit être numérique entier positif.", PlusInfos = @"Prix unitaire d'achat: " + data.Data.PrixUnitaireAchat + " valeur(s) non conforme(s)" });
            }
            #endregion
            #region Control validation
            // The pattern uses *, so an empty or all-blank value passes.
            if (!Regex.IsMatch(data.Data.Validation, @"^[0-9 ]*$"))
            {
                errors.Add(new Error { Type = "Error", Code = "J0LblYFkmn", Message = " Les caractères autorisés pour la validation sont les chiffres entre 0 et 9 et le blanc.", PlusInfos = @"Validation: " + data.Data.Validation + " valeur(s) non supporté(s)" });
            }
            #endregion
            #region Control indication
            // Only the digits 1 to 3 and blanks are accepted here; any other digit fails.
            if (!Regex.IsMatch(data.Data.Indication, @"^[1-3 ]*$"))
            {
                errors.Add(new Error { Type = "Error", Code = "WbU8xeQ5BL", Message = " Les caractères autorisés pour l'indication sont les chiffres 1 2 3 et le blanc.", PlusInfos = @"Indication: " + data.Data.Indication + " valeur(s) non supporté(s)" });
            }
            #endregion
            #region Control date d'administration dans le séjour
            // This range check runs only when every blocking check passed. It compares the date
            // parts only, and both bounds are inclusive.
            if (verifChaineDateAdministration)
            {
                if (dateAdministrationConvertie.Date < data.DateEntree.Date || dateAdministrationConvertie.Date > data.DateSortie.Date) errors.Add(new Error { Type = "Error", Code = "jdhWjmMtkc", Message = " La date d'administration doit être entre la date d'entrée et la date de sortie du RSA.", PlusInfos = @"Date d'administration : " + data.Data.DateAdministration + " - Date d'entrée :" + data.DateEntree.ToString("dd/MM/yyyy") + " - Date de sortie : " + data.DateSortie.ToString("dd/MM/yyyy") });
            }
            #endregion
            #region Control résultat
            // Here the line is built field by field: 8 blanks, "000500", LongCode, quantity,
            // price, the month as 2 digits, the year as 4 digits, and then the days since entry,
            // clamped to 0..9999 and padded to 4 digits (14 days gives "0014"). After those come
            // validation, "500", indication and 18 blanks. Variable-width fields are not padded,
            // so the line length depends on the input.
            if (verifChaineDateAdministration)
            {
                return new VerifStatus
                {
                    IsItOK = true,
                    Type = "Error",
                    Id = data.Id,
                    UidTraitement = data.UidTraitement,
                    UidDossier = data.UidDossier,
                    UidRecord = data.UidRecord,
                    Errors = errors,
                    Data = new List<string>() {
                                new string(' ', 8)
                         +     $"{500.ToString().PadLeft(6, '0')}"
                         +     $"{prixUnitaireAchat}"
                         +     $"{data.Data.Quantite}"
                         +     $"{data.Data.PrixUnitaireAchat}"
                         +     $"{dateAdministrationConvertie.Month.ToString().PadLeft(2, '0')}"
                         +     $"{dateAdministrationConvertie.Year.ToString().PadLeft(4, '0')}"
                         +     $"{Math.Min(Math.Max((dateAdministrationConvertie - data.DateEntree).Days, 0), 9999).ToString().PadLeft(4, '0')}"
                         +     $"{data.Data.Validation}"
                         +     $"{500}"
                         +     $"{data.Data.Indication}"
                         +     $"{string.Empty.PadLeft(18)}",
                                }
                };
            }
            else
            {
                // On failure, the original raw line is passed through instead of a rebuilt one.
                return new VerifStatus
                {
                    IsItOK = false,
                    Type = "Error",
                    Id = data.Id,
                    UidTraitement = data.UidTraitement,
                    UidDossier = data.UidDossier,
                    UidRecord = data.UidRecord,
                    Errors = errors,
                    Data = new List<string>() {
                                datasRaw.RawData,
                         }
                };
            }
            #endregion
        }
    }
}
