/*
 * Validates one lodging-expense record and turns it into a dispatch verdict. Run reads the record
 * from Data and checks three things: that its code is the single accepted letter, that the
 * quantity matches the decimal pattern, and that the quantity does not exceed the number of
 * calendar days of the stay. It collects every failure into one error list rather than stopping at
 * the first. A passing record yields the code letter followed by the quantity, and a failing one
 * yields the raw line from Rawdata. Both Data and Rawdata must be assigned before Run is called.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using CacheManager.Core;

using SharedCommon;
using SharedDipMcoDgf.Messages;

using Task_ = System.Threading.Tasks.Task;

namespace MsDipMcoDgf.Controls
{

    public class Controles
    {
        /// <summary>
        /// Only code value accepted on the record; it is also the prefix of the output string on
        /// success.
        /// </summary>
        private const string TypeCAAExpensesPublicAidedHD = "M";

        private readonly ICacheManager<object> _cache;

        public FichCompDipMcoDgfPub Data { get; set; }
        public FichCompDipMcoDgfRaw Rawdata { get; set; }

        public Controles(ICacheManager<object> cache)
        {
            _cache = cache;
        }

        public async System.Threading.Tasks.Task<VerifStatus> Run()
        {
            List<Error> Errors = new List<Error> { };
            bool IsItOK = true;

            // String inequality here is ordinal and case-sensitive, so a lowercase letter fails.
            if (this.Data.Data.Code != TypeCAAExpensesPublicAidedHD)
            {
                IsItOK = false;
                Errors.Add(new Error
                {
                    Type = ConstantesCommon.MesureSurActeTypeDispatch,
                    Code = ConstantesCommon.ERR_MICAFFIPCODPRO_LODGINGEXPENSES_CODE,
                    Message = ConstantesDipMcoDgf.ERR_MICAFFIPCODPRO_LODGINGEXPENSES_CODE,
                    PlusInfos = $"Code={this.Data.Data.Code}"
                });
            }

            // The result is kept because the day-count check below may only convert the quantity
            // once it is known to match the pattern.
            bool IsQuantityValid = Regex.IsMatch(this.Data.Data.Quantite, LibMedicaments.Constants.DecimalRgx);
            if (!IsQuantityValid)
            {
                IsItOK = false;
                Errors.Add(new Error
                {
                    Type = ConstantesCommon.MesureSurActeTypeDispatch,
                    Code = ConstantesCommon.ERR_MICAFFIPCODPRO_PARSING_QUANTITY,
                    Message = ConstantesDipMcoDgf.ERR_MICAFFIPCODPRO_PARSING_QUANTITY,
                    PlusInfos = $"Quantite={this.Data.Data.Quantite};RegExp=^\\d{{1,17}}$"
                });
            }

            // Converted to 64 bits because the 17-digit pattern allows digit strings above
            // int.MaxValue.
            if (IsQuantityValid)
            {
                long _quantity = Convert.ToInt64(this.Data.Data.Quantite);
                // Stay length ignores time of day and counts both ends. Entry and exit on the same
                // day give 0 + 1 = 1 allowed unit. Entry on day 1 and exit on day 3 give 2 + 1 =
                // 3, so a quantity of 3 passes and 4 fails.
                if (_quantity > (this.Data.DateSortie.Date - this.Data.DateEntree.Date).Days + 1)
                {
                    IsItOK = false;
                    Errors.Add(new Error
                    {
                        Type = ConstantesCommon.MesureSurActeTypeDispatch,
                        Code = ConstantesCommon.ERR_MICAFFIPCODPRO_PARSING_QUANTITY_MORE_THAN_HOSPITALRESIDENCE,
                        Message = ConstantesDipMcoDgf.ERR_MICAFFIPCODPRO_PARSING_QUANTITY_MORE_THAN_HOSPITALRESIDENCE,
                        PlusInfos = string.Format(ConstantesDipMcoDgf.ERR_MICAFFIPCODPRO_PARSING_QUANTITY_MORE_THAN_HOSPITALRESIDENCE_DESCRIPTION, this.Data.Data.Quantite, (this.Data.DateSortie.Date - this.Data.DateEntree.Date).Days + 1)
                    });
                }
            }

            // Every check above has already run, so a failing record reports all of its errors
            // together.
            if (IsItOK)
            {
                // The output string is the code letter followed by the quantity text as received:
                // quantity "3" gives "M3", and any leading zeros in the quantity are kept.
                return await Task_.FromResult(new VerifStatus
                {
                    IsItOK = true,
                    Type = ConstantesCommon.MesureSurActeTypeDispatch,
                    Id = this.Data.Id,
                    UidTraitement = this.Data.UidTraitement,
                    UidDossier = this.Data.UidDossier,
                    UidRecord = this.Data.UidRecord,
                    Data = new List<string> { $"{TypeCAAExpensesPublicAidedHD}{Data.Data.Quantite}" }
                }).ConfigureAwait(false);
            }
            else
            {
                // On failure the raw input line is echoed back, next to the collected errors,
                // instead of a built string.
                return await Task_.FromResult(new VerifStatus
                {
                    IsItOK = false,
                    Type = ConstantesCommon.MesureSurActeTypeDispatch,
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
