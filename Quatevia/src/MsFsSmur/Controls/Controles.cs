/*
 * Validates one SMUR record held in Data against format rules and a FINESS reference cached per
 * legal-entity code, then wraps the outcome in a VerifStatus. Callers set Data and Rawdata before
 * calling Run. Run reads the parsed fields from Data and only copies the raw text of Rawdata into
 * the result. Each failed check appends a coded public error. The checks are ordered so that the
 * cached reference is dereferenced only once earlier flags show it was found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CacheManager.Core;
using SharedCommon;
using SharedFsSmur.Messages;
using MsFsSmur.Domaine;

namespace MsFsSmur.Controls
{
    public class Controles
    {
        /// <summary>
        /// Cache region holding FinessRef entries keyed by the legal-entity code read from
        /// FinessEpmsi.
        /// </summary>
        private const string CacheRegion = "SMUR_REF_FINESS";

        private readonly ICacheManager<object> _cache;

        private FichsupSmurPub _data { get; set; }
        private FichsupSmurRaw _rawdata { get; set; }

        public Controles(ICacheManager<object> cache)
        {
            _cache = cache;
        }

        /// <summary>
        /// Data and Rawdata must both be assigned before Run, which dereferences them without null
        /// checks.
        /// </summary>
        public FichsupSmurPub Data { get => _data; set => _data = value; }
        public FichsupSmurRaw Rawdata { get => _rawdata; set => _rawdata = value; }

        public async Task<VerifStatus> Run()
        {
            List<Error> verificationErrors = new List<Error>();
            //Vérification de validité de format du fichier
            bool anneeOk = true;
            bool periodeOk = true;
            bool suivOk = true;

            // Year must be exactly four digits starting with 20, e.g. 2023; failing this clears
            // suivOk, which later skips the geographic FINESS check.
            if (!Regex.IsMatch(_data.Data.Annee, @"^20[0-9]{2}$"))
            {
                anneeOk = false;
                suivOk = false;
                verificationErrors.Add(new Error() { Type = VerifErrorType.ErrorPublic, Code = "10001", Message = "Annee absente ou non valide", PlusInfos = "Annee : " + _data.Data.Annee + " n'est pas conforme au format attendu : 20xx" });
            }

            // Month accepts 01 to 12 with a leading zero, so 5 or 13 fail.
            if (!Regex.IsMatch(_data.Data.Periode, @"^(0[1-9]|1[0-2])$"))
            {
                anneeOk = false;
                verificationErrors.Add(new Error() { Type = VerifErrorType.ErrorPublic, Code = "10002", Message = "Période absente ou non valide", PlusInfos = "Periode : " + _data.Data.Periode + " n'est pas conforme au format attendu : 0x | 1x" });
            }

            // The identifier is read as year-month: 2023-05 splits into 2023 and 05, which must
            // equal Annee and Periode exactly.
            string[] suiv = _data.IdPeriode.Split('-');

            if (_data.Data.Annee != suiv[0] || _data.Data.Periode != suiv[1])
            {
                periodeOk = false;
                anneeOk = false;
                verificationErrors.Add(new Error() { Type = VerifErrorType.ErrorPublic, Code = "10003", Message = "Erreur dans le nommage du fichier : Annee - Periode", PlusInfos = "Annee : " + _data.Data.Annee + " " + "\nPeriode : " + _data.Data.Periode + " " + "\nIdentifiant : " + _data.IdPeriode + "." });
            }

            // Looks up the reference for the legal entity; a missing entry yields null and clears
            // periodeOk.
            FinessRef data = (FinessRef)_cache.Get(_data.Data.FinessEpmsi, CacheRegion);
            if (data == null)
            {
                periodeOk = false;
                anneeOk = false;
                verificationErrors.Add(new Error() { Type = VerifErrorType.ErrorPublic, Code = "10004", Message = "EJ non valide", PlusInfos = "EJ : " + _data.Data.FinessEpmsi + " non reference dans Finess Ae !" });
            }

            // periodeOk is false whenever data is null, so the short-circuit keeps data from being
            // dereferenced here; the check needs at least one reference row with Mco equal to 1,
            // the same year and the SMUR geographic code.
            if (suivOk && periodeOk && data.listFinessInfos.Where(c => c.Mco == "1" && c.Annee == _data.Data.Annee && c.FinessGeo == _data.Data.FinessSmur).Count() == 0)
            {
                anneeOk = false;
                verificationErrors.Add(new Error() { Type = VerifErrorType.ErrorPublic, Code = "10005", Message = "FINESS Géo non valide ou Mco non Actif", PlusInfos = "Finess Géo : " + _data.Data.FinessSmur + "\nEJ : " + _data.Data.FinessEpmsi + " \n Année : " + _data.Data.Annee + "." });
            }

            // Non-negative integer without leading zeros: 0 and 42 pass, while 042, empty text and
            // -1 fail; the two counters below use the same rule.
            if (!Regex.IsMatch(_data.Data.NbSortiesPrimaires, @"^(0|([1-9][0-9]*))$"))
            {
                anneeOk = false;
                verificationErrors.Add(new Error() { Type = VerifErrorType.ErrorPublic, Code = "10006", Message = "Erreur dans le format du champs NbSortiesPrimaires.", PlusInfos = "NbSortiesPrimaires : \"" + _data.Data.NbSortiesPrimaires + "\" n'est pas conforme au format Numérique." });
            }

            if (!Regex.IsMatch(_data.Data.NbSortiesSecondaires, @"^(0|([1-9][0-9]*))$"))
            {
                anneeOk = false;
                verificationErrors.Add(new Error() { Type = VerifErrorType.ErrorPublic, Code = "10007", Message = "Erreur dans le format du champs NbSortiesSecondaires.", PlusInfos = "NbSortiesPrimaires : \"" + _data.Data.NbSortiesSecondaires + "\" n'est pas conforme au format Numérique." });
            }

            if (!Regex.IsMatch(_data.Data.NbTiih, @"^(0|([1-9][0-9]*))$"))
            {
                anneeOk = false;
                verificationErrors.Add(new Error() { Type = VerifErrorType.ErrorPublic, Code = "10008", Message = "Erreur dans le format du champs NbTiih.", PlusInfos = "NbSortiesPrimaires : \"" + _data.Data.NbTiih + "\" n'est pas conforme au format Numérique." });
            }

            //REponse
            if (anneeOk)
            {
                // anneeOk acts as the overall result because every failed check clears it, so true
                // means no error was recorded; the awaited task is already complete, so Run
                // finishes synchronously.
                return await Task.FromResult(new VerifStatus() { IsItOK = true, Type = VerifErrorType.ErrorPublic, UidTraitement = _data.UidTraitement, UidDossier = _data.UidDossier, UidRecord = _data.UidRecord, Data = new List<string>() { _rawdata.RawData } }).ConfigureAwait(false);
            }

            // Failure returns the same identifiers and raw data plus the errors in the order the
            // checks ran.
            return await Task.FromResult(new VerifStatus() { IsItOK = false, Type = VerifErrorType.ErrorPublic, UidTraitement = _data.UidTraitement, UidDossier = _data.UidDossier, UidRecord = _data.UidRecord, Errors = verificationErrors, Data = new List<string>() { _rawdata.RawData } }).ConfigureAwait(false);
        }

    }
}
