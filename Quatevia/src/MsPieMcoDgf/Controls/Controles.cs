/*
 * Validates one PIE supplement record and turns it into a fixed-width output line. Run parses the
 * prestation dates, requires a span of at most one day, and looks the code up in the cache. It
 * then checks the dates against the code's validity and the stay, and checks the supplement count,
 * collecting each failure as an Error. Three flags carry the outcome between steps, so later
 * checks run only when their inputs are usable. Data and Rawdata must be set before Run is called.
 */
using CacheManager.Core;
using SharedCommon;
using SharedPieMcoDgf.Messages;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MsPieMcoDgf.Domaine;

namespace MsPieMcoDgf.Controls
{
    public class Controles
    {
        /// <summary>
        /// Holds RefPieMcoDgf entries keyed by PIE code in the region RefPieMcoDgf; Run only reads
        /// from it.
        /// </summary>
        readonly ICacheManager<object> _cache;

        /// <summary>
        /// Parsed record with its stay dates and identifiers; Run reads Data.Data for the
        /// prestation fields, so both must be non-null.
        /// </summary>
        public FichCompPieMcoDgfPub Data { get; set; }
        /// <summary>
        /// Raw text of the record, sent back unchanged as the output data when a blocking check
        /// fails.
        /// </summary>
        public FichCompPieMcoDgfRaw Rawdata { get; set; }

        public Controles(
               ICacheManager<object> cache
          )
        {
            _cache = cache;
        }

        public async Task<VerifStatus> Run()
        {
            List<Error> localErrors = new List<Error>();

            #region Contrôle Recevabilité sur la période de la fiche, Referencement, periode cohérente avec celle du FICHCOMP
            // Decides the final outcome: every blocking check clears it, while D005 leaves it set.
            bool CfCodesDates = true;
            // Stays true only when the code is present and found in the cache, which guards the
            // use of referencement below.
            bool CfCode = true;
            // Cleared only by the span check, so the validity comparison is skipped when the
            // period is too long.
            bool CfDates = true;
            RefPieMcoDgf referencement = null;

            // BUT : contrôler que le code se trouve bien dans la liste des codes PIE identifiés dans le référentiel
            // et que les Dates de Début et Fin de présence par la prestation soient bien inclue dans le référentiel
            DateTime DateDebutPresta;
            // A failed parse leaves the out value at DateTime.MinValue and records D001; D002
            // below works the same way for the end date.
            if (!DateTime.TryParseExact(this.Data.Data.DateDebutPresta, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateDebutPresta)) { CfCodesDates = false; localErrors.Add(new Error() { Type = "FlowError", Code = "D001", Message = "Date Début invalide (YYYYMMDD)", PlusInfos = "Date d'arrivée du patient dans le service invalide : " + this.Data.Data.DateDebutPresta + ". Doit correspondre au YYYYMMDD" }); }
            DateTime DateFinPresta;
            if (!DateTime.TryParseExact(this.Data.Data.DateFinPresta, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateFinPresta)) { CfCodesDates = false; localErrors.Add(new Error() { Type = "FlowError", Code = "D002", Message = "Date Fin invalide (YYYYMMDD)", PlusInfos = "Date de sortie du patient du service invalide : " + this.Data.Data.DateFinPresta + ". Doit correspondre au YYYYMMDD" }); }

            // vérif période > j de la prestation
            if(CfCodesDates && (DateFinPresta.Date - DateDebutPresta.Date).Days != 0 && (DateFinPresta.Date - DateDebutPresta.Date).Days != 1)
            {
                // Reached when the span is neither 0 nor 1 day, an end before the start included:
                // 20200101 to 20200103 gives 2 and raises D003.
                CfCodesDates = CfDates = false;
                localErrors.Add(new Error() { Type = "FlowError", Code = "D003", Message = "Période de prestation > 24h", PlusInfos = "Période de prestation de " + (DateFinPresta.Date - DateDebutPresta.Date).Days + " jours. Attendu : 1 jours" });
            }
            if (String.IsNullOrEmpty(this.Data.Data.Code)) { CfCodesDates = CfCode = false; localErrors.Add(new Error() { Type = "FlowError", Code = "P001", Message = "Code PIE obligatoire.", PlusInfos = "Code PIE absent" }); }
            else
            {
                // Lookup by code in the RefPieMcoDgf region; a missing entry comes back null and
                // is reported as P002.
                referencement = (RefPieMcoDgf)_cache.Get(this.Data.Data.Code, "RefPieMcoDgf");

                if (referencement == null)
                {
                    CfCodesDates = CfCode = false;
                    localErrors.Add(new Error() { Type = "FlowError", Code = "P002", Message = "Code PIE invalide.", PlusInfos = "Code PIE renseigné '" + this.Data.Data.Code + "' non trouvé dans le référentiel." });
                }
            }
            if (CfDates && CfCode)
            {
                // Both prestation dates must fall inside the code's validity period, bounds
                // included, compared on the date part only.
                if (DateDebutPresta.Date < referencement.DateDebut.Date || DateFinPresta.Date > referencement.DateFin.Date)
                {
                    CfCodesDates = false;
                    localErrors.Add(new Error() { Type = "FlowError", Code = "D004", Message = "Date de prestation non comprises dans les dates de validité du code PIE.", PlusInfos = "Code PIE renseigné '" + this.Data.Data.Code + "', date de validité '" + referencement.DateDebut.ToString("yyyyMMdd") + "' - '" + referencement.DateFin.ToString("yyyyMMdd") + "', dates de prestation '" + this.Data.Data.DateDebutPresta + "' - '" + this.Data.Data.DateFinPresta + "'" });
                }
            }
            // BUT : contrôler le nombre de suppléments de pension journalière
            if (!Regex.IsMatch(this.Data.Data.NbSuppPayes, @"^[0-9]{2}$")) { CfCodesDates = false; localErrors.Add(new Error() { Type = "FlowError", Code = "P003", Message = "Nombre de suppléments invalide (2 chiffres obligatoire, comprise entre 0 et 99).", PlusInfos = "Nombre de suppléments '" + this.Data.Data.NbSuppPayes + "' non compris dans 0 - 99" }); }

            // vérif dates de prestation dans résumé de séjour
            if (CfCodesDates)
            {
                // Runs only when all earlier checks passed. A prestation outside the stay adds
                // D005 without clearing CfCodesDates, so the result stays IsItOK with that error
                // listed.
                if (DateDebutPresta.Date < this.Data.DateEntree.Date || DateFinPresta.Date > this.Data.DateSortie.Date)
                {
                    localErrors.Add(new Error() { Type = "FlowError", Code = "D005", Message = "Date de prestation non comprises dans les dates du séjour.", PlusInfos = "Dates de prestation '" + DateDebutPresta.ToString("yyyyMMdd") + "' - '" + DateFinPresta.ToString("yyyyMMdd") + "', séjour '" + this.Data.DateEntree.ToString("yyyyMMdd") + "' - '" + this.Data.DateSortie.ToString("yyyyMMdd") + "'" });
                }
            }
            
            #endregion

            #region construction du retour
            // Any blocking error skips this branch and returns IsItOK false with the raw record
            // instead of a built line.
            if (CfCodesDates)
            {
                VerifStatus resPieMco = new VerifStatus()
                {
                    IsItOK = true,
                    Type = "FlowError",
                    Id = this.Data.Id,
                    UidTraitement = this.Data.UidTraitement,
                    UidDossier = this.Data.UidDossier,
                    UidRecord = this.Data.UidRecord,
                    Errors = localErrors
                };

                List<string> localData = new List<string>();
                // Fixed-width line: code padded right to 9 (a longer code is not cut), start month
                // on 2 digits, start year on 4, the two-digit supplement count, then days from
                // stay entry to start clamped to 0–9999 on 4 digits, and the prestation length on
                // 4. Code P05ZA02, start 20200315, end 20200316, entry 20200310 and count 01 give
                // "P05ZA02  0320200100050001".
                localData.Add(
                    this.Data.Data.Code.PadRight(9)
                    + DateDebutPresta.Month.ToString().PadLeft(2, '0')
                    + DateDebutPresta.Year.ToString().PadLeft(4, '0')
                    + this.Data.Data.NbSuppPayes
                    + Math.Min(Math.Max((DateDebutPresta - this.Data.DateEntree).Days, 0), 9999).ToString().PadLeft(4, '0')
                    + (DateFinPresta - DateDebutPresta).Days.ToString().PadLeft(4, '0')
                );

                resPieMco.Data = localData;

                return resPieMco;
            }
            // Cas en erreur
            return await Task.FromResult(
                new VerifStatus()
                {
                    IsItOK = false,
                    Type = "FlowError",
                    Id = this.Data.Id,
                    UidTraitement = this.Data.UidTraitement,
                    UidDossier = this.Data.UidDossier,
                    UidRecord = this.Data.UidRecord,
                    Errors = localErrors,
                    Data = new List<string>() { this.Rawdata.RawData }
                }
            );
            #endregion
        }
    }
}
