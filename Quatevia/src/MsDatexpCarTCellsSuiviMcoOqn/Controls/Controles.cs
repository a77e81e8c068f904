/*
 * Validates one semicolon-separated follow-up record and, when it passes, rebuilds it into output
 * lines. Callers must set Data and Rawdata before calling Run. Run splits Data.Data.CarTCellsSuivi
 * and checks the field count. It then checks the legal-entity entry from the cache, the geographic
 * registration, the record identifiers, the patient identifier and four optional dates, collecting
 * each failed rule as an Error. Field positions come from Constants.Position keyed by
 * Data.AnneePeriode. A passing record is rebuilt from Rawdata.RawData by ParseInfos, while a
 * failing one is returned with its errors and the raw line unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Quatevia.Outils.Crypto;
using Quatevia.Security.Cryptography;
using CacheManager.Core;
using MsDatexpCarTCellsSuiviMcoOqn.Domaine;
using Newtonsoft.Json;
using SharedCommon;
using SharedDatexpCarTCellsSuiviMcoOqn.Messages;
using SharedDatexpCarTCellsSuiviMcoOqn.Utils;
using System.Globalization;

namespace MsDatexpCarTCellsSuiviMcoOqn.Controls
{
    /// <summary>
    /// Classe de contrôle des fichiers datex.
    /// </summary>
    public class Controles
    {
        /// <summary>
        /// The Cache
        /// </summary>
        private readonly ICacheManager<object> _cache;

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        public DatexpCarTCellsSuiviMcoOqnPub Data { get; set; }

        /// <summary>
        /// Gets or sets the rawdata.
        /// </summary>
        /// <value>The rawdata.</value>
        public DatexpCarTCellsSuiviMcoOqnRaw Rawdata { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Controles" /> class.
        /// </summary>
        /// <param name="cache">Le cache.</param>
        public Controles(ICacheManager<object> cache)
        {
            // Run reads the legal-entity entries from this cache, so it must already hold them
            // under the "Datexp_LFPMSI" region.
            _cache = cache;
        }

        /// <summary>
        /// Method pour controle le fichier datex.
        /// </summary>
        /// <returns>renvoi le statut de la vérification.
        ///
        /// </returns>
        public async Task<VerifStatus> Run()
        {
            // Errors accumulate instead of stopping at the first failure, so one record can report
            // several codes at once.
            var errors = new List<Error>();
            var retour = true;
            var retourFiness = true;
            var retourFinessGeo = true;
            // Empty fields are kept by Split, so a line with 46 semicolons yields exactly 47
            // fields even when some are blank.
            var infosGenerales = Data.Data.CarTCellsSuivi.Split(';');

            // A wrong count, such as 45 fields, adds GEN01 with the values 45 and 47. It also
            // clears retour, so none of the position-based checks below run against a line of the
            // wrong shape.
            if (infosGenerales.Length != 47)
            {
                retour = false;
                errors.Add(new Error
                {
                    Type = "Semantique",
                    Code = "GEN01",
                    Message = ErrorMessages.ErrorGEN01,
                    PlusInfos = string.Format(ErrorMessages.ErrorGEN01Plus, infosGenerales.Length, 47)
                });
            }

            if (retour)
            {
                // The legal-entity registration is read from the "Datexp_LFPMSI" cache region; a
                // null result means the entity is unknown and blocks acceptance.
                var finess = (FinessRef)_cache.Get(Data.FinessEpmsi, "Datexp_LFPMSI");
                if (finess == null)
                {
                    retourFiness = false;
                    retour = false;
                    errors.Add(new Error
                    {
                        Type = "Semantique",
                        Code = "FINESS01",
                        Message = ErrorMessages.ErrorFinesseps01,
                        PlusInfos = $"{ErrorMessages.ErrorFinesseps01Plus} : {Data.FinessEpmsi}"
                    });
                }

                // Only reached with a non-null finess: when the lookup fails retourFiness is false
                // and short-circuits before listFinessInfos is read. A missing geographic
                // registration adds FINESS02 and sets retour to false, so the record is
                // rejected.
                if (retourFinessGeo && retourFiness && finess.listFinessInfos.Where(c => c.Mco == "MCO" && c.Annee == Data.AnneePeriode.Substring(0, 4) && c.FinessGeo == infosGenerales[Constants.Position.finess_geo(Data.AnneePeriode)]).Count() == 0)
                {
                    retour = false;
                    errors.Add(new Error
                    {
                        Type = "Semantique",
                        Code = "FINESS02",
                        Message = ErrorMessages.ErrorFinessgeo1,
                        PlusInfos = $"Pas de finessGéographique ({infosGenerales[Constants.Position.finess_geo(Data.AnneePeriode)]}) pour l'entité juridique : {Data.FinessEpmsi} et l'année : {Data.AnneePeriode.Substring(0, 4)} 00:00:00.0"
                    });
                }
                
                // Both fields must equal "DATEXP" and "CARTC" exactly, with case and surrounding
                // spaces kept. A mismatch in either one gives a single EXP01 whose details join
                // the two values found.
                if (infosGenerales[Constants.Position.id_exp(Data.AnneePeriode)] != "DATEXP" || infosGenerales[Constants.Position.id_ord(Data.AnneePeriode)] != "CARTC")
                {
                    retour = false;
                    errors.Add(new Error
                    {
                        Type = "Semantique",
                        Code = "EXP01",
                        Message = ErrorMessages.ErrorEXP01,
                        PlusInfos = $"{ErrorMessages.ErrorEXP01Plus}. Dans ce fichier : {infosGenerales[Constants.Position.id_exp(Data.AnneePeriode)]}{infosGenerales[Constants.Position.id_ord(Data.AnneePeriode)]}."
                    });
                }

                // A field that is empty or holds only spaces fails. The value is trimmed before
                // the comparison.
                if (infosGenerales[Constants.Position.ipp(Data.AnneePeriode)].Trim() == string.Empty)
                {
                    retour = false;
                    errors.Add(new Error
                    {
                        Type = "Semantique",
                        Code = "IPP01",
                        Message = ErrorMessages.ErrorIPP01,
                        PlusInfos = ErrorMessages.ErrorIPP01
                    });
                }
     
                // A blank date counts as absent and passes. A filled one must parse as exactly
                // yyyyMMdd without trimming, so "20240230" fails (no 30 February) and " 20240115"
                // fails because of the leading space.
                if (infosGenerales[Constants.Position.date_suivi(Data.AnneePeriode)].Trim().Length > 0 && !DateTime.TryParseExact(infosGenerales[Constants.Position.date_suivi(Data.AnneePeriode)], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
                {
                    retour = false;
                    errors.Add(new Error
                    {
                        Type = "Semantique",
                        Code = "DatefacturationFormat01",
                        Message = ErrorMessages.ErrorDatefacturationFormat01,
                        PlusInfos = $"{ErrorMessages.ErrorDatefacturationFormat01Plus} : {infosGenerales[Constants.Position.date_suivi(Data.AnneePeriode)]}. Au format CCYYMMDD. 00010101 == Null."
                    });
                }                

                // Same rule as the previous date. It reports the same DatefacturationFormat01
                // code, so only the quoted value tells the two failures apart.
                if (infosGenerales[Constants.Position.dc_date(Data.AnneePeriode)].Trim().Length > 0 && !DateTime.TryParseExact(infosGenerales[Constants.Position.dc_date(Data.AnneePeriode)], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
                {
                    retour = false;
                    errors.Add(new Error
                    {
                        Type = "Semantique",
                        Code = "DatefacturationFormat01",
                        Message = ErrorMessages.ErrorDatefacturationFormat01,
                        PlusInfos = $"{ErrorMessages.ErrorDatefacturationFormat01Plus} : {infosGenerales[Constants.Position.dc_date(Data.AnneePeriode)]}. Au format CCYYMMDD. 00010101 == Null."
                    });
                }

                // Same blank-or-yyyyMMdd rule, with the same error code.
                if (infosGenerales[Constants.Position.remission_compl_date(Data.AnneePeriode)].Trim().Length > 0 && !DateTime.TryParseExact(infosGenerales[Constants.Position.remission_compl_date(Data.AnneePeriode)], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
                {
                    retour = false;
                    errors.Add(new Error
                    {
                        Type = "Semantique",
                        Code = "DatefacturationFormat01",
                        Message = ErrorMessages.ErrorDatefacturationFormat01,
                        PlusInfos = $"{ErrorMessages.ErrorDatefacturationFormat01Plus} : {infosGenerales[Constants.Position.remission_compl_date(Data.AnneePeriode)]}. Au format CCYYMMDD. 00010101 == Null."
                    });
                }

                // Same blank-or-yyyyMMdd rule, with the same error code.
                if (infosGenerales[Constants.Position.remission_partielle_date(Data.AnneePeriode)].Trim().Length > 0 && !DateTime.TryParseExact(infosGenerales[Constants.Position.remission_partielle_date(Data.AnneePeriode)], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
                {
                    retour = false;
                    errors.Add(new Error
                    {
                        Type = "Semantique",
                        Code = "DatefacturationFormat01",
                        Message = ErrorMessages.ErrorDatefacturationFormat01,
                        PlusInfos = $"{ErrorMessages.ErrorDatefacturationFormat01Plus} : {infosGenerales[Constants.Position.remission_partielle_date(Data.AnneePeriode)]}. Au format CCYYMMDD. 00010101 == Null."
                    });
                }
            }

            // Both branches wrap an already-built result in Task.FromResult, so Run does all its
            // work synchronously before returning.
            if (retour == true)
            {
                // The output is built from Rawdata.RawData, not from the Data string that was just
                // validated.
                return await Task.FromResult(new VerifStatus { IsItOK = true, Type = "Semantique", UidTraitement = Data.UidTraitement, UidDossier = Data.UidDossier, UidRecord = Data.UidRecord, Data = ParseInfos(Rawdata.RawData, Data.FinessEpmsi, Data.AnneePeriode) }).ConfigureAwait(false);
            }
            else
            {
                // A rejected record carries every collected error and a one-item list holding the
                // raw line as received.
                return await Task.FromResult(new VerifStatus { IsItOK = false, Type = "Semantique", UidTraitement = Data.UidTraitement, UidDossier = Data.UidDossier, UidRecord = Data.UidRecord, Errors = errors, Data = new List<string> { Rawdata.RawData } }).ConfigureAwait(false);
            }

        }

        /// <summary>
        /// Parses the infos.
        /// </summary>
        /// <param name="data">Le data</param>
        /// <param name="finess">Le finess</param>
        /// <param name="AnneePeriode">L'année et la période</param>
        /// <returns></returns>
        private List<string> ParseInfos(string data, string finess, string AnneePeriode)
        {
            // The result holds three entries in fixed order: the rebuilt record, the IPP line and
            // the INS line.
            var retour = new List<string>();
            // The same generated value prefixes the rebuilt record and both identifier lines.
            var idAlgorithme = SecurityUtilsQuatevia.IdxLiaisonGen();
            var arrayInfos = data.Split(';');
            // The header is id | entity | id_exp | id_ord | year | period | geographic entity. The
            // year and period come from the AnneePeriode argument, so "202403" gives "2024" and
            // "03".
            var result = idAlgorithme + "|" + finess + "|" + arrayInfos[Constants.Position.id_exp(Data.AnneePeriode)] + "|" + arrayInfos[Constants.Position.id_ord(Data.AnneePeriode)] + "|" + AnneePeriode.Substring(0, 4) + "|" + AnneePeriode.Substring(4, 2) + "|" + arrayInfos[Constants.Position.finess_geo(Data.AnneePeriode)];

            // Every field from the no_trait position through index 46 is appended with commas
            // turned into dots, so a value "12,5" is written as "12.5".
            for (int i = Constants.Position.no_trait(Data.AnneePeriode); i < 47; i++)
            {
                result += "|" + arrayInfos[i].Replace(',', '.');
            }

            retour.Add(result);

            //ipp
            if (!string.IsNullOrEmpty(arrayInfos[Constants.Position.ipp(Data.AnneePeriode)]))
            {
                // The IPP is trimmed, right-padded with spaces to 20 characters, hashed by
                // CryptPMSI.hashIPP and then AES-encrypted. The resulting line is key id |
                // generated value | ciphertext. A field of spaces only still passes IsNullOrEmpty
                // and gets hashed.
                retour.Add(SecurityUtilsQuatevia.AesKeyId + "|" + idAlgorithme.ToString() + "|" + SecurityUtilsQuatevia.EncryptString_AES(CryptPMSI.hashIPP(arrayInfos[Constants.Position.ipp(Data.AnneePeriode)].Trim().PadRight(20, ' '))));
            }
            else
            {
                // An empty entry keeps the positions fixed, so index 1 is always the IPP slot and
                // index 2 the INS slot.
                retour.Add(string.Empty);
            }

            //ins
            if (!string.IsNullOrEmpty(arrayInfos[Constants.Position.ins(Data.AnneePeriode)]))
            {
                // The INS is trimmed, right-padded with spaces to 128 characters, hashed with
                // SHA-256 and then AES-encrypted. The line uses the same key id and generated
                // value prefix as the IPP line.
                retour.Add(SecurityUtilsQuatevia.AesKeyId + "|" + idAlgorithme.ToString() + "|" + SecurityUtilsQuatevia.EncryptString_AES(SecurityUtilsQuatevia.HashString_SHA256(arrayInfos[Constants.Position.ins(Data.AnneePeriode)].Trim().PadRight(128, ' '))));
            }
            else
            {
                retour.Add(string.Empty);
            }


            return retour;
        }
    }
}
