/*
 * Validates one record carrying a product code, a date (DatePose), a quantity and a unit purchase
 * price, and turns it into either a fixed-layout output line or a list of blocking errors. Run
 * checks the date format and the code length, looks the code up in the shared cache, and checks
 * the date against the reference entry's validity window. It then checks the two numeric fields
 * against the decimal pattern and, only if everything so far passed, checks the date against the
 * stay. Each check runs whenever its inputs are usable, so one call reports several problems at
 * once. Data and Rawdata must be set before Run, and the cache must already hold the reference
 * entries under the named region.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

using CacheManager.Core;

using MsDmiMcoDgf.Domaine;

using SharedCommon;
using SharedDmiMcoDgf.Messages;

using Task_ = System.Threading.Tasks.Task;

namespace MsDmiMcoDgf.Controls
{

    public class Controles
    {
        private readonly ICacheManager<object> _cache;

        public FichCompDmiMcoDgfPub Data { get; set; }
        public FichCompDmiMcoDgfRaw Rawdata { get; set; }

        public Controles(ICacheManager<object> cache)
        {
            _cache = cache;
        }

        public async System.Threading.Tasks.Task<VerifStatus> Run()
        {
            List<Error> Errors = new List<Error> { };
            bool IsItOK = true;
            // Unlike IsItOK, OK tracks only whether the code had the right length and a reference
            // entry was found; it guards the use of deviceCat further down.
            bool OK = true;
            DateTime DatePose;
            RefDmiMcoDgf deviceCat = null;

            // Parsing is exact with the invariant culture, so any deviation from FormatDate fails;
            // on failure DatePose holds default(DateTime) and must not be relied on.
            bool IsDatePoseParsed = DateTime.TryParseExact(this.Data.Data.DatePose, LibMedicaments.Constants.FormatDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out DatePose);
            if (!IsDatePoseParsed)
            {
                IsItOK = false;
                Errors.Add(new Error
                {
                    Type = ConstantesCommon.ERR_TYPE_FONCTIONNEL_BLOCANT,
                    Code = ConstantesCommon.ERR_MICAFFMCODPRO_PARSING_DATAPOSE,
                    Message = ConstantesDmiMcoDgf.ERR_MICAFFMCODPRO_PARSING_DATAPOSE,
                    PlusInfos = $"DatePose={this.Data.Data.DatePose}"
                });
            }

            // A code of any other length skips the cache lookup, so the record gets a length error
            // but no not-found error.
            if (this.Data.Data.Code.Length != 7)
            {
                IsItOK = false;
                OK = false;
                Errors.Add(new Error
                {
                    Type = ConstantesCommon.ERR_TYPE_FONCTIONNEL_BLOCANT,
                    Code = ConstantesCommon.ERR_MICAFFMCODPRO_LENGTH_CODE,
                    Message = ConstantesDmiMcoDgf.ERR_MICAFFMCODPRO_LENGTH_CODE,
                    PlusInfos = $"Code={this.Data.Data.Code}"
                });
            }
            if (OK)
            {
                // The entry is read from the reference region of the cache; a missing key and an
                // entry of another type both come back as null through the as cast.
                deviceCat = _cache.Get(this.Data.Data.Code, ConstantesDmiMcoDgf.NomCacheRefMicAffMcoCodPro) as RefDmiMcoDgf;
                if (deviceCat == null)
                {
                    IsItOK = false;
                    OK = false;
                    Errors.Add(new Error
                    {
                        Type = ConstantesCommon.ERR_TYPE_FONCTIONNEL_BLOCANT,
                        Code = ConstantesCommon.ERR_MICAFFMCODPRO_NOT_FOUND_IN_CACHE,
                        Message = ConstantesDmiMcoDgf.ERR_MICAFFMCODPRO_NOT_FOUND_IN_CACHE,
                        PlusInfos = $"Code={this.Data.Data.Code}"
                    });
                }
            }
            if (IsDatePoseParsed && OK)
            {
                // Both bounds are inclusive, so a date equal to DateDebut or DateFin passes. Only
                // the date part of DatePose is taken, while the reference dates are compared as
                // stored.
                if (DatePose.Date < deviceCat.DateDebut || DatePose.Date > deviceCat.DateFin)
                {
                    IsItOK = false;
                    Errors.Add(new Error
                    {
                        Type = ConstantesCommon.ERR_TYPE_FONCTIONNEL_BLOCANT,
                        Code = ConstantesCommon.ERR_MICAFFMCODPRO_DATEPOSE_BEFORE_DATEBEGIN_DATEEND_CACHE,
                        Message = ConstantesDmiMcoDgf.ERR_MICAFFMCODPRO_DATEPOSE_BEFORE_DATEBEGIN_DATEEND_CACHE,
                        PlusInfos = $"Code={this.Data.Data.Code};DatePose={this.Data.Data.DatePose}"
                    });
                }
            }

            // The quantity and price checks run whatever happened above, so their errors add to
            // any date or code errors.
            if (!Regex.IsMatch(this.Data.Data.Quantite, LibMedicaments.Constants.DecimalRgx))
            {
                IsItOK = false;
                Errors.Add(new Error
                {
                    Type = ConstantesCommon.ERR_TYPE_FONCTIONNEL_BLOCANT,
                    Code = ConstantesCommon.ERR_MICAFFMCODPRO_PARSING_DATAQUANTITE,
                    Message = ConstantesDmiMcoDgf.ERR_MICAFFMCODPRO_PARSING_DATAQUANTITE,
                    PlusInfos = $"Quantite={this.Data.Data.Quantite};RegExp=^\\d{{1,17}}$"
                });
            }

            if (!Regex.IsMatch(this.Data.Data.PrixUnitaireAchat, LibMedicaments.Constants.DecimalRgx))
            {
                IsItOK = false;
                Errors.Add(new Error
                {
                    Type = ConstantesCommon.ERR_TYPE_FONCTIONNEL_BLOCANT,
                    Code = ConstantesCommon.ERR_MICAFFMCODPRO_PARSING_PUA,
                    Message = ConstantesDmiMcoDgf.ERR_MICAFFMCODPRO_PARSING_PUA,
                    PlusInfos = $"PrixUnitaireAchat={this.Data.Data.PrixUnitaireAchat};RegExp=^\\d{{1,17}}$"
                });
            }

            // IsItOK still being true implies the date parsed, so DatePose is real here. Without
            // this guard a default date would be compared with the stay. Both stay bounds are
            // inclusive and compared on date parts only.
            if (IsItOK)
            {
                if (DatePose.Date < this.Data.DateEntree.Date || DatePose.Date > this.Data.DateSortie.Date)
                {
                    IsItOK = false;
                    Errors.Add(new Error
                    {
                        Type = ConstantesCommon.ERR_TYPE_FONCTIONNEL_BLOCANT,
                        Code = ConstantesCommon.ERR_MICAFFMCODPRO_DATEPOSE_BEFORE_DATEENTREE_DATESORTIE,
                        Message = ConstantesDmiMcoDgf.ERR_MICAFFMCODPRO_DATEPOSE_BEFORE_DATEENTREE_DATESORTIE,
                        PlusInfos = $"DatePose={this.Data.Data.DatePose};DateEntree={this.Data.DateEntree:yyyyMMdd};DateSortie={this.Data.DateSortie:yyyyMMdd}"
                    });
                }
            }

            if (IsItOK)
            {
                // Reparses the same text and yields the same value as DatePose; it feeds only the
                // day offset below.
                var _datepose = DateTime.ParseExact(this.Data.Data.DatePose, LibMedicaments.Constants.FormatDate, CultureInfo.InvariantCulture, DateTimeStyles.None);
                // The line joins these parts in order: the code right-aligned with spaces to 9
                // characters, quantity and price as received, month as 2 digits, year as 4 digits,
                // and the day offset from entry clamped to 0..9999 as 4 digits. For code 1234567,
                // quantity 2, price 150 and a date in month 3 five days after entry, this gives "
                // 1234567" + "2" + "150" + "03" + year + "0005". Quantity and price have no fixed
                // width, so the line length varies with them.
                return await Task_.FromResult(new VerifStatus
                {
                    IsItOK = true,
                    Type = ConstantesCommon.ERR_TYPE_FONCTIONNEL_BLOCANT,
                    Id = this.Data.Id,
                    UidTraitement = this.Data.UidTraitement,
                    UidDossier = this.Data.UidDossier,
                    UidRecord = this.Data.UidRecord,
                    Errors = Errors,
                    Data = new List<string>
                    {
                        $"{this.Data.Data.Code.PadLeft(9)}{this.Data.Data.Quantite}{this.Data.Data.PrixUnitaireAchat}{DatePose.Month.ToString().PadLeft(2,'0')}{DatePose.Year.ToString().PadLeft(4,'0')}{Math.Min(Math.Max((_datepose - this.Data.DateEntree).Days, 0), 9999).ToString().PadLeft(4, '0')}"
                    }
                }).ConfigureAwait(false);
            }
            else
            {
                // On failure the raw input line is echoed back, next to the collected errors,
                // instead of a built line.
                return await Task_.FromResult(new VerifStatus
                {
                    IsItOK = false,
                    Type = ConstantesCommon.ERR_TYPE_FONCTIONNEL_BLOCANT,
                    Id = this.Data.Id,
                    UidTraitement = this.Data.UidTraitement,
                    UidDossier = this.Data.UidDossier,
                    UidRecord = this.Data.UidRecord,
                    Errors = Errors,
                    Data = new List<string> { Rawdata.RawData }
                }).ConfigureAwait(false);
            }
        }

    }

}
