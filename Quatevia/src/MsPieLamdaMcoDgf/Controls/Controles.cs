/*
 * Validates one MCO private supplement record and turns it into either a fixed-layout output line
 * or a rejection that carries the raw input. Data and Rawdata must be set before Run is called.
 * Run reads the parsed fields from Data and looks the supplement code up in the shared cache. It
 * returns Rawdata only when a check fails. Each failed check appends an Error and clears a shared
 * ok flag, so every problem in a record is reported together instead of stopping at the first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CacheManager.Core;
using SharedCommon;
using SharedPieMcoDgf.Messages;

namespace MsPieLamdaMcoDgf.Controls
{
    public class Controles
    {
        /// <summary>
        /// Reference cache holding supplement rows keyed by code, injected through the constructor.
        /// </summary>
        private readonly ICacheManager<object> _cache;

        public FichCompPieMcoDgfPub Data { get; set; }

        /// <summary>
        /// Raw input line, returned unchanged as the output data when the record is rejected.
        /// </summary>
        public FichCompPieMcoDgfRaw Rawdata { get; set; }

        public Controles(ICacheManager<object> cache)
        {
            _cache = cache;
        }

        public async Task<VerifStatus> Run()
        {
            // Collects every error found. It is returned in both the success status and the
            // failure status.
            List<Error> errors = new List<Error>();
            bool ok = true;
            // datesOk and codeOk gate the reference-period check further down. ok decides which
            // status is built at the end.
            bool datesOk = true;
            bool codeOk = true;
            MsPieLamdaMcoDgf.Domaine.RefPieMcoDgf refc = null;

            DateTime start;
            // The date must be exactly eight digits in year-month-day order with no separators,
            // e.g. 20200305. A value like 2020-03-05, or a nonexistent day like 20200230, fails
            // and yields ERR_DTELDEBSP01.
            bool startOk = DateTime.TryParseExact(Data.Data.DateDebutPresta, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out start);
            if (!startOk) //verification format DateDebutPresta
            {
                ok = false;
                errors.Add(new Error
                {
                    Type = "RET_CERR2_PROG_GEN",
                    Code = "ERR_DTELDEBSP01",
                    Message = Data.Data.DateDebutPresta + " est une date de début de fiche supplément invalide. C'est une date qui est positionnée dans le futur ou l'année affichée est inférieure à 2014. Il est également possible que la date saisie soit inexistante.",
                    PlusInfos = "Date fausse: " + Data.Data.DateDebutPresta + "."
                });
            }

            DateTime end;
            bool endOk = DateTime.TryParseExact(Data.Data.DateFinPresta, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out end);

            if (!endOk) //verification format DateFinPresta
            {
                ok = false;
                errors.Add(new Error
                {
                    Type = "RET_CERR2_PROG_GEN",
                    Code = "ERR_DTELFINSP01",
                    Message = Data.Data.DateFinPresta + " est une date de fin de fiche supplément invalide. C'est une date qui est positionnée dans le futur ou l'année affichée est inférieure à 2014. Il est également possible que la date saisie soit inexistante.",
                    PlusInfos = "Date fausse: " + Data.Data.DateFinPresta + "."
                });
            }
            if (startOk && endOk)
            {
                // Both dates are taken without their time part, so the difference is a whole
                // number of days.
                TimeSpan ts = (end.Date - start.Date);
                // Only 0 or 1 day is accepted, and the one-day case allows for a stay that crosses
                // midnight. A negative difference (end before start) is also rejected. Note that
                // this failure clears both datesOk and ok.
                if (ts.Days != 0 && ts.Days != 1)
                {
                    datesOk = false;
                    ok = false;
                    errors.Add(new Error
                    {
                        Type = "RET_CERR2_PROG_GEN",
                        Code = "ERR_DTEUNSSP01",
                        Message  = "Une date de prise en charge au forfait hospitalier ne peut concerner qu'un seul jour.",
                        PlusInfos = "Il est seulement toléré de saisir une différence d'un jour entre les dates de début et de fin de prise en charge au forfait hospitalier pour prendre en compte les séjours au moment du passage à minuit. La différence saisie est de :" + (end.Date - start.Date).Days
                    });
                }
            }
            if (string.IsNullOrEmpty(Data.Data.Code))
            {
                codeOk = false;
                ok = false;
                errors.Add(new Error
                {
                    Type = "RET_CERR2_PROG_GEN",
                    Code = "ERR_REFERENCE06",
                    Message = "Code pas spécifié",
                    PlusInfos = "La valeur du code du supplément privé MCO est vide."
                });
            }
            else
            {
                // Looks the code up in the cache region idx_dat_deb_fin. A missing entry gives
                // null and is reported as MSG_REFERENCE02. An entry of another type would make the
                // cast throw.
                refc = (MsPieLamdaMcoDgf.Domaine.RefPieMcoDgf)_cache.Get(Data.Data.Code, "idx_dat_deb_fin");
                if (refc == null)
                {
                    codeOk = false;
                    ok = false;
                    errors.Add(new Error
                    {
                        Type = "RET_CERR2_PROG_GEN",
                        Code = "MSG_REFERENCE02",
                        Message = "Code non trouvé dans la table des suppléments privé MCO",
                        PlusInfos = "La valeur " + Data.Data.Code + " de code du supplément privé MCO est pas présent dans la table."
                    });
                }
            }

            // This check needs the reference row found above. Both bounds are inclusive and
            // compared by date. For example, a row valid from 20200101 to 20201231 rejects a start
            // of 20191231 or an end of 20210101 with ERR_PERSUPP11.
            if (datesOk && codeOk)
            {
                if (start.Date < refc.DateDebut.Date || end.Date > refc.DateFin.Date)
                {
                    ok = false;
                    errors.Add(new Error
                    {
                        Type = "RET_CERR2_PROG_GEN",
                        Code = "ERR_PERSUPP11",
                        Message = "Code personnalisé '" + Data.Data.Code + "' incompatible avec les dates de prise en charges",
                        PlusInfos = "Code : '" + Data.Data.Code + "' valide pour les dates : " + refc.DateDebut.ToString("yyyyMMdd") + " -> " + refc.DateFin.ToString("yyyyMMdd")+". Date de prestation de la fiche refusée : "+Data.Data.DateDebutPresta + " -> "+Data.Data.DateFinPresta+"."
                    });
                }
            }
            // Accepts one to five digits only, so 0 and 00012 pass, while an empty value, a sign
            // or 123456 fails. A null value would make Regex.IsMatch throw ArgumentNullException.
            if (!Regex.IsMatch(Data.Data.NbSuppPayes, @"^\d{1,5}$"))
            {
                ok = false;
                errors.Add(new Error
                {
                    Type = "RET_CERR2_PROG_GEN",
                    Code = "ERR_COMPVALCPE06",
                    Message = "Le CPE est incorrect ou non renseigné",
                    PlusInfos = "La valeur du nombre de suppléments privé MCO: '" + Data.Data.NbSuppPayes + "' n'est pas compatible sur la fiche de suppléments privé MCO. La valeur doit tenir sur 5 chiffres."
                });
            }
            if (ok)
            {
                // The service period must fall inside the stay, with the entry and exit dates
                // inclusive. This error is added without clearing ok, so the record still succeeds
                // and the error travels in the success status.
                if (start.Date < Data.DateEntree.Date || end.Date > Data.DateSortie.Date)
                {
                    errors.Add(new Error
                    {
                        Type = "RET_CERR2_PROG_GEN",
                        Code = "ERR_COMPTSPE02",
                        Message = "Les dates de prise en charge au suppleménts mcoc est incoherent avec la fiche de séjour mco.",
                        PlusInfos = $"la prise en charge pour les suppléments privé MCO {start.ToString("yyyyMMdd")} -> {end.ToString("yyyyMMdd")} sont incoherentes avec le séjour {Data.DateEntree.ToString("yyyyMMdd")} -> {Data.DateSortie.ToString("yyyyMMdd")} présent dans la fiche."
                    });

                }
                // Task.FromResult gives an already completed task, so Run finishes synchronously.
                // The line is built from six parts: the code right-padded to 9, the start month on
                // 2 digits, the start year on 4, NbSuppPayes as entered and unpadded, the days
                // from entry to start clamped to 0..9999 on 4 digits, and the days from start to
                // end on 4. Example: code ABC, start 20200305, end 20200306, count 2 and entry
                // 20200301 at midnight give ABC, six spaces, 03, 2020, 2, 0004, 0001.
                return await Task.FromResult(new VerifStatus()
                {
                    IsItOK = true,
                    Type = "RET_CERR2_PROG_GEN",
                    Id = Data.Id,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = errors,
                    Data = new List<string>() { Data.Data.Code.PadRight(9) + start.Month.ToString().PadLeft(2, '0') + start.Year.ToString().PadLeft(4, '0') + Data.Data.NbSuppPayes + Math.Min(Math.Max((start - Data.DateEntree).Days, 0), 9999).ToString().PadLeft(4, '0') + (end - start).Days.ToString().PadLeft(4, '0') }
                }).ConfigureAwait(false);
            }
            else
            {
                // Reached whenever a check cleared ok. The status reports failure and hands back
                // the raw input line with all collected errors.
                return await Task.FromResult(new VerifStatus()
                {
                    IsItOK = false,
                    Type = "RET_CERR2_PROG_GEN",
                    Id = Data.Id,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = errors,
                    Data = new List<string>() { Rawdata.RawData }
                }).ConfigureAwait(false);
            }
        }
    }
}
