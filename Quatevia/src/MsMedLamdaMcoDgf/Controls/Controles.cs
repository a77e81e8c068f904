/*
 * Validates one parsed record and builds its outcome. Run checks the administration date format,
 * the code length, the cached reference for the code, the reference and indication validity
 * windows, the numeric and one-character fields, and the stay dates, and it records each failed
 * check as an error. Some checks clear the overall status, while others only add an error. Data
 * and Rawdata must be assigned before Run is called. A passing record yields a fixed-width output
 * line built partly from the reference, while a failing one returns the raw input line.
 */
using CacheManager.Core;
using MsMedLamdaMcoDgf.Domaine;
using SharedCommon;
using SharedMedMcoDgf.Messages;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace MsMedLamdaMcoDgf.Controls
{
    public class Controles
    {
        /// <summary>
        /// Parsed record plus its stay context (identifiers, entry and exit dates); Run reads it
        /// without null checks, so it must be set first.
        /// </summary>
        public FichCompMedMcoDgfPub Data { get; set; }
        /// <summary>
        /// Raw input line, read only when the record fails, and then returned as it is in the
        /// result.
        /// </summary>
        public FichCompMedMcoDgfRaw Rawdata { get; set; }

        /// <summary>
        /// Shared cache holding reference entries keyed by code within the Constants.CacheKey
        /// region; Run only reads from it.
        /// </summary>
        private readonly ICacheManager<object> mycache;

        public Controles(ICacheManager<object> cache)
        {
            mycache = cache;
        }

        /// <summary>
        /// Each check adds at most one error. _verifstat decides which result is returned, while
        /// _isdateok and _isreferenceok skip the later checks that need a parsed date or a found
        /// reference.
        /// </summary>
        public async Task<VerifStatus> Run()
        {
            //initialiation var local
            List<SharedCommon.Error> _errors = new List<SharedCommon.Error>();
            bool _verifstat = true;
            bool _isdateok = true;
            bool _isreferenceok = true;
            string _ucd13 = string.Empty;
            RefMedMcoDgf _ref = null;
            DateTime _dateadministration;

            //Parse date
            _isdateok = DateTime.TryParseExact(Data.Data.DateAdministration, Constants.FormatDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out _dateadministration);
            // A malformed date fails the record, but the remaining checks still run; those that
            // need the date are skipped through _isdateok.
            if (!_isdateok)
            {
                _verifstat = false;
                _errors.Add(new SharedCommon.Error() { Type = Constants.TypeTraitement, Code = Constants.GHS_BIO_B01_DAD, Message = Constants.GHS_BIO_B01_DAD_MES, PlusInfos = Tools.PlusInfos.ToJson(new { Date_Administration = Data.Data.DateAdministration }) });
            }

            //test ucd7 ou ucd13
            if (Data.Data.Code.Length != 7 && Data.Data.Code.Length != 13)
            {
                // Only 7- or 13-character codes are looked up; any other length skips the cache
                // lookup and every check that depends on the reference.
                _verifstat = false;
                _isreferenceok = false;
                _errors.Add(new SharedCommon.Error() { Type = Constants.TypeTraitement, Code = Constants.Fatal_Code_Processus_de_reference, Message = Constants.Fatal_Label_Refrence_Ucd7_Ucd13, PlusInfos = Tools.PlusInfos.ToJson(new { Code = Data.Data.Code }) });
            }

            //recupération ucd13
            if (_isreferenceok)
            {
                // The code is the key within the region; a miss returns null, which fails the
                // record and leaves _ucd13 empty.
                _ref = (RefMedMcoDgf)mycache.Get(Data.Data.Code, Constants.CacheKey);
                if (_ref == null)
                {
                    _ucd13 = string.Empty;
                    _verifstat = false;
                    _isreferenceok = false;
                    _errors.Add(new SharedCommon.Error() { Type = Constants.TypeTraitement, Code = Constants.FATAL_REF_NOT_FOUND, Message = Constants.Fatal_Label_Ref_Not_Found, PlusInfos = Tools.PlusInfos.ToJson(new { Code = Data.Data.Code }) });
                }
                else
                {
                    _ucd13 = _ref.Ucd13;
                }
            }

            //test date administration
            if (_isdateok && _isreferenceok)
            {
                // Only date parts are compared, so an administration on DateDebut or DateFin
                // itself is inside the window; the _isreferenceok guard keeps _ref non-null here.
                if (((_dateadministration.Date < _ref.DateDebut) || (_dateadministration.Date > _ref.DateFin)))
                {
                    _verifstat = false;
                    _errors.Add(new SharedCommon.Error() { Type = Constants.TypeTraitement, Code = Constants.GHS_MED_B12, Message = Constants.GHS_MED_B12_MES, PlusInfos = Tools.PlusInfos.ToJson(new { Code = Data.Data.Code, Date_Administration = Data.Data.DateAdministration }) });
                }
            }

            //test quantité
            if (!Regex.IsMatch(Data.Data.Quantite, Constants.formatNumber))
            {
                // Quantity and unit price must match Constants.formatNumber; they are later copied
                // verbatim into the output line, so their width comes straight from the input.
                _verifstat = false;
                _errors.Add(new SharedCommon.Error() { Type = Constants.TypeTraitement, Code = Constants.MRY_B26, Message = Constants.MRY_B26_MES, PlusInfos = Tools.PlusInfos.ToJson(new { Quantite = Data.Data.Quantite }) });
            }

            //test PU
            if (!Regex.IsMatch(Data.Data.PrixUnitaireAchat, Constants.formatNumber))
            {
                _verifstat = false;
                _errors.Add(new SharedCommon.Error() { Type = Constants.TypeTraitement, Code = Constants.MRY_B27, Message = Constants.MRY_B27_MES, PlusInfos = Tools.PlusInfos.ToJson(new { Prix_Unitaire_Achat = Data.Data.PrixUnitaireAchat }) });
            }

            //test Validation
            if (!Regex.IsMatch(Data.Data.Validation, Constants.formatChaine1Caractere))
            {
                // A bad Validation value is reported but does not clear _verifstat, so the record
                // can still pass with this error attached.
                _errors.Add(new SharedCommon.Error() { Type = Constants.TypeTraitement, Code = Constants.MRY_B28, Message = Constants.MRY_B28_MES, PlusInfos = Tools.PlusInfos.ToJson(new { Validation = Data.Data.Validation }) });
            }

            //test indication & date ucd7
            if ((_isdateok && _isreferenceok))
            {
                // A missing indication list, or one without this indication, gives one error; only
                // otherwise is the indication's own date window checked, so these two errors never
                // appear together, and neither clears _verifstat.
                if (_ref.listIndications == null || _ref.listIndications.Where(c => c.Indication == Data.Data.Indication).Count() == 0)
                {
                    _errors.Add(new SharedCommon.Error() { Type = Constants.TypeTraitement, Code = Constants.GHS_MED_B13, Message = Constants.GHS_MED_B13_MES, PlusInfos = string.Concat("Code : ", Data.Data.Code, " non indiqué comme traceur pour GHS 9999") });
                }
                else
                {
                    // Several entries may share an indication; any one whose inclusive range,
                    // compared on dates only, contains the administration date is enough.
                    if (_ref.listIndications.Where(c => c.Indication == Data.Data.Indication && _dateadministration.Date >= c.DateDebut.Date && _dateadministration.Date <= c.DateFin.Date).Count() == 0)
                    {
                        _errors.Add(new SharedCommon.Error() { Type = Constants.TypeTraitement, Code = Constants.GHS_MED_B14, Message = Constants.GHS_MED_B14_MES, PlusInfos = string.Concat(Data.Data.Indication, " séjour 1 code durée de vie retrouvé hors période de validité UCD, code : ", Data.Data.Code, " date administration : ", Data.Data.DateAdministration) });
                    }
                }
            }

            if (_verifstat)
            {
                // Reached only when _verifstat is true, which means the date parsed and the
                // reference was found; an administration outside the stay adds an error without
                // failing the record.
                if (_dateadministration.Date < Data.DateEntree.Date || _dateadministration.Date > Data.DateSortie.Date)
                {
                    _errors.Add(new SharedCommon.Error() { Type = Constants.TypeTraitement, Code = Constants.GHS_MED_B11, Message = Constants.GHS_MED_B11_MES, PlusInfos = string.Concat("date administration : ", Data.Data.DateAdministration, " hors dates Entree et Sortie du sejour ", Data.DateEntree.ToString("dd/MM/yyyy"), " ", Data.DateSortie.ToString("dd/MM/yyyy")) });
                }
            }

            VerifStatus _result;

            if (_verifstat)
            {
                // Output line: 8 spaces, "76" zero-padded to "000076", Ucd13, quantity and price
                // as given, two-digit month, four-digit year, days since stay entry clamped to
                // 0..9999 and padded to four digits, Validation, a literal N, the indication, then
                // 18 spaces. An administration three days after entry gives "0003"; one before
                // entry gives a negative count, clamped to "0000". Task.FromResult wraps the built
                // object, so the await completes at once.
                _result = await Task.FromResult(new VerifStatus
                {
                    IsItOK = true,
                    Type = Constants.TypeTraitement,
                    Id = Data.Id,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = _errors,
                    Data = new List<string>() { $"{string.Empty.PadLeft(8)}{"76".PadLeft(6, '0')}{_ucd13}{Data.Data.Quantite}{Data.Data.PrixUnitaireAchat}{_dateadministration.Month.ToString().PadLeft(2, '0')}{_dateadministration.Year.ToString().PadLeft(4, '0')}{Math.Min(Math.Max((_dateadministration - Data.DateEntree).Days, 0), 9999).ToString().PadLeft(4, '0')}{Data.Data.Validation}{"N"}{Data.Data.Indication}{string.Empty.PadLeft(18)}" }
                }).ConfigureAwait(false);
            }
            else
            {
                // A failed record returns the raw input line alongside every collected error,
                // including those that did not by themselves fail the record.
                _result = await Task.FromResult(new VerifStatus
                {
                    IsItOK = false,
                    Type = Constants.TypeTraitement,
                    Id = Data.Id,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = _errors,
                    Data = new List<string>() { Rawdata.RawData }
                }).ConfigureAwait(false);
            }

            return _result;
        }
    }
}
