/*
 * Validates one RSF-ACE record and records every failure instead of stopping at the first one.
 * Identifier fields go to the ControleRsfAce* helpers, and each helper's bool is folded into the
 * result. The dates, quantities and NABM codes of up to five acts are checked inline, and each
 * failed inline check adds one Error to the shared list. The FinessPmsi format check gates its
 * referential check, and both FinessPmsi and FinessGeo must pass before the attachment check runs.
 * Act 1 needs a parsable date and a known code, while acts 2 to 5 may carry an "00000000" date and
 * a blank code.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace MsAce.Controls {
    public partial class Controles {
        /// <summary>
        /// Returns true only when every check passes. The errors list is only appended to and is
        /// never reassigned here, so the caller reads the details from the same list it passed in.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ValidateRsfAceRecord(SharedAce.Domaine.RsfAceL record, ref List<SharedCommon.Error> errors) {
            // isValid starts true and is only ever cleared, either with &= or by direct assignment
            // of false, so one failure anywhere keeps the result false.
            bool isValid = true;

            #region Types
            bool isFinessGeoValid = true;
            // isFinessPmsiValid holds the FinessPmsi outcome. It first holds the format check and is then
            // overwritten by the referential check, so the attachment check further down depends
            // on both.
            bool isFinessPmsiValid = true;
            #endregion

            //Controle format FinessPmsi
            isFinessPmsiValid = ControleRsfAceFormatFinessPmsi(record.FinessPmsi, record.TypeEnrgt, $"_{0}", errors);
            // The format result is folded in before the flag is overwritten on the next step, so a
            // format failure still counts even though the referential check is then skipped.
            isValid &= isFinessPmsiValid;
            //Controle référentiel finess pmsi
            if (isFinessPmsiValid) {
                // This runs only when the format passed, so the referential lookup never receives
                // a malformed value; its result replaces the flag.
                isFinessPmsiValid = ControleRsfAceFinessPmsiReferentiel(record.FinessPmsi, record.TypeEnrgt, $"_{1}", errors);
                isValid &= isFinessPmsiValid;
            }
            //Controle format FinessGeo
            isFinessGeoValid = ControleRsfAceFormatFinessGeo(record.FinessGeo, record.TypeEnrgt, $"_{3}", errors);
            // isFinessGeoValid holds the FinessGeo format result and is used only to gate the attachment check.
            isValid &= isFinessGeoValid;
            //Controle rattachement FinessGeo
            if (isFinessPmsiValid & isFinessGeoValid) {
                // If FinessPmsi is well formed but missing from the referential, the flag is false
                // and this check is skipped, so the record gets one error rather than two. Both
                // flags are already computed, so the non-short-circuit & behaves the same as &&.
                isValid &= ControleRsfAceRattachFinessGeo(record.FinessGeo, record.FinessPmsi, record.TypeEnrgt, $"_{4}", errors);
            }
            //Controle format NumImmatAss
            isValid &= ControleRsfAceNumImmatAss(record.NumImmatAss, record.TypeEnrgt, $"_{5}", errors);
            //Controle format CleNumImmat
            isValid &= ControleRsfAceCleImmatAss(record.CleNumImmat, record.TypeEnrgt, $"_{13}", errors);
            //Controle format RgBenef
            isValid &= ControleRsfAceRangBenef(record.RgBenef, record.TypeEnrgt, $"_{14}", errors);
            //Controle format NumEnt
            isValid &= ControleRsfAceNumEntree(record.NumEnt, record.TypeEnrgt, $"_{15}", errors);
            //Controle format NumImmatInd
            isValid &= ControleRsfAceNumImmatIndivid(record.NumImmatInd, record.TypeEnrgt, $"_{16}", errors);
            //Controle format CleNumImmatInd
            isValid &= ControleRsfAceCleImmatIndivid(record.CleNumImmatInd, record.TypeEnrgt, $"_{20}", errors);
            //Controle format ModeTrait
            isValid &= ControleRsfAceModeTrait(record.ModeTrait, record.TypeEnrgt, $"_{33}", errors);
            //Controle format DisciplPrest
            isValid &= ControleRsfAceDisciplPrest(record.DisciplPrest, record.TypeEnrgt, $"_{34}", errors);
            #region Acte 1
            //Controle format date acte 1
            if (!DateTime.TryParseExact(record.DateActe1, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime datetime1)) {
                isValid = false;
                // The exact pattern with the invariant culture needs two-digit day and month and a
                // four-digit year. A single-digit day fails, and so does a day that does not exist
                // in its month. Act 1 has no "00000000" escape, so its date is always required.
                errors.Add(new SharedCommon.Error { Type = "2", Code = $"_{104}", Message = $"Tag {record.TypeEnrgt}", PlusInfos = $"Tag {record.TypeEnrgt} value ({record.DateActe1}) : Attendu dd/MM/yyyy" });
            }
            //Controle format quantité ACTE 1
            if (!Regex.IsMatch(record.Qte1, @"^(\d{1,3})$")) {
                // The pattern accepts one to three digits, such as "7", "042" or "999". It rejects
                // an empty string, "1000", "-1" and "1.5", which gives the 0-999 range named in
                // the message.
                isValid = false;
                errors.Add(new SharedCommon.Error { Type = "2", Code = $"_{129}", Message = $"Tag {record.TypeEnrgt}", PlusInfos = $"Tag {record.TypeEnrgt} value ({record.Qte1}) : Attendu 0-999" });
            }

            //Controle référentiel code ACCAM/NABM ACTE 1
            if (!string.IsNullOrWhiteSpace(record.CodeActe1)) {
                // The code is looked up in the "nabmCache" region of cacheManager, and a null
                // result means the code is unknown.
                if (((MsAce.Domaine.RefNabm)(cacheManager.Get(record.CodeActe1, "nabmCache"))) == null) {
                    isValid = false;
                    errors.Add(new SharedCommon.Error { Type = "2", Code = $"_{133}", Message = $"Tag {record.TypeEnrgt}", PlusInfos = $"Tag {record.TypeEnrgt} value ({record.CodeActe1}) : Manquant dans nomenclatures <NABM.Code>" });
                }
            } else {
                // A blank or whitespace-only act 1 code is reported with the same error code _133
                // as an unknown code, so the act 1 code is mandatory.
                isValid = false;
                errors.Add(new SharedCommon.Error { Type = "2", Code = $"_{133}", Message = $"Tag {record.TypeEnrgt}", PlusInfos = $"Tag {record.TypeEnrgt} value ({record.CodeActe1}) : Manquant dans nomenclatures <NABM.Code>" });
            }
            #endregion
            #region Acte 2            
            //Controle format date acte 2
            if (string.CompareOrdinal(record.DateActe2, 0, "00000000", 0, 8) != 0 && !DateTime.TryParseExact(record.DateActe2, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime datetime2)) {
                // CompareOrdinal compares at most the first 8 characters, so a date starting with
                // "00000000" marks an absent act and skips parsing. Any other value must parse as
                // dd/MM/yyyy.
                isValid = false;
                errors.Add(new SharedCommon.Error { Type = "2", Code = $"_{138}", Message = $"Tag {record.TypeEnrgt}", PlusInfos = $"Tag {record.TypeEnrgt} value ({record.DateActe2}) : Attendu dd/MM/yyyy" });
            }
            //Controle format quantité ACTE 2
            if (!Regex.IsMatch(record.Qte2, @"^(\d{1,3})$")) {
                // The quantity is checked even when the date marks the act as absent, so an unused
                // act still needs a value of 1 to 3 digits, for example "0".
                isValid = false;
                errors.Add(new SharedCommon.Error { Type = "2", Code = $"_{142}", Message = $"Tag {record.TypeEnrgt}", PlusInfos = $"Tag {record.TypeEnrgt} value ({record.Qte2}) : Attendu 0-999" });
            }

            //Controle référentiel code ACCAM/NABM ACTE 2
            if (!string.IsNullOrWhiteSpace(record.CodeActe2) && ((MsAce.Domaine.RefNabm)(cacheManager.Get(record.CodeActe2, "nabmCache"))) == null) {
                // Unlike act 1, a blank code passes here, and only a non-blank code must exist in
                // the cache. Date and code are checked independently, so a dated act with a blank
                // code raises no error here.
                isValid = false;
                errors.Add(new SharedCommon.Error { Type = "2", Code = $"_{146}", Message = $"Tag {record.TypeEnrgt}", PlusInfos = $"Tag {record.TypeEnrgt} value ({record.CodeActe2}) : Manquant dans nomenclatures <NABM.Code>" });
            }
            #endregion
            #region Acte 3            
            //Controle format date acte 3
            if (string.CompareOrdinal(record.DateActe3, 0, "00000000", 0, 8) != 0 && !DateTime.TryParseExact(record.DateActe3, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime datetime3)) {
                // Act 3 repeats the act 2 rules with its own error codes: _151 for the date, _155
                // for the quantity and _159 for the code.
                isValid = false;
                errors.Add(new SharedCommon.Error { Type = "2", Code = $"_{151}", Message = $"Tag {record.TypeEnrgt}", PlusInfos = $"Tag {record.TypeEnrgt} value ({record.DateActe3}) : Attendu dd/MM/yyyy" });
            }
            //Controle format quantité ACTE 3
            if (!Regex.IsMatch(record.Qte3, @"^(\d{1,3})$")) {
                isValid = false;
                errors.Add(new SharedCommon.Error { Type = "2", Code = $"_{155}", Message = $"Tag {record.TypeEnrgt}", PlusInfos = $"Tag {record.TypeEnrgt} value ({record.Qte3}) : Attendu 0-999" });
            }

            //Controle référentiel code ACCAM/NABM ACTE 3
            if (!string.IsNullOrWhiteSpace(record.CodeActe3) && ((MsAce.Domaine.RefNabm)(cacheManager.Get(record.CodeActe3, "nabmCache"))) == null) {
                isValid = false;
                errors.Add(new SharedCommon.Error { Type = "2", Code = $"_{159}", Message = $"Tag {record.TypeEnrgt}", PlusInfos = $"Tag {record.TypeEnrgt} value ({record.CodeActe3}) : Manquant dans nomenclatures <NABM.Code>" });
            }
            #endregion
            #region Acte 4            
            //Controle format date acte 4
            if (string.CompareOrdinal(record.DateActe4, 0, "00000000", 0, 8) != 0 && !DateTime.TryParseExact(record.DateActe4, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime datetime4)) {
                // Act 4 follows the same optional-act pattern, with error codes _164, _168 and
                // _172.
                isValid = false;
                errors.Add(new SharedCommon.Error { Type = "2", Code = $"_{164}", Message = $"Tag {record.TypeEnrgt}", PlusInfos = $"Tag {record.TypeEnrgt} value ({record.DateActe4}) : Attendu dd/MM/yyyy" });
            }
            //Controle format quantité ACTE 4
            if (!Regex.IsMatch(record.Qte4, @"^(\d{1,3})$")) {
                isValid = false;
                errors.Add(new SharedCommon.Error { Type = "2", Code = $"_{168}", Message = $"Tag {record.TypeEnrgt}", PlusInfos = $"Tag {record.TypeEnrgt} value ({record.Qte4}) : Attendu 0-999" });
            }

            //Controle référentiel code ACCAM/NABM ACTE 4
            if (!string.IsNullOrWhiteSpace(record.CodeActe4) && ((MsAce.Domaine.RefNabm)(cacheManager.Get(record.CodeActe4, "nabmCache"))) == null) {
                isValid = false;
                errors.Add(new SharedCommon.Error { Type = "2", Code = $"_{172}", Message = $"Tag {record.TypeEnrgt}", PlusInfos = $"Tag {record.TypeEnrgt} value ({record.CodeActe4}) : Manquant dans nomenclatures <NABM.Code>" });
            }
            #endregion
            #region Acte 5            
            //Controle format date acte 5
            if (string.CompareOrdinal(record.DateActe5, 0, "00000000", 0, 8) != 0 && !DateTime.TryParseExact(record.DateActe5, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime datetime5)) {
                // Act 5 is the last optional act and uses error codes _177, _181 and _185.
                isValid = false;
                errors.Add(new SharedCommon.Error { Type = "2", Code = $"_{177}", Message = $"Tag {record.TypeEnrgt}", PlusInfos = $"Tag {record.TypeEnrgt} value ({record.DateActe5}) : Attendu dd/MM/yyyy" });
            }
            //Controle format quantité ACTE 5
            if (!Regex.IsMatch(record.Qte5, @"^(\d{1,3})$")) {
                isValid = false;
                errors.Add(new SharedCommon.Error { Type = "2", Code = $"_{181}", Message = $"Tag {record.TypeEnrgt}", PlusInfos = $"Tag {record.TypeEnrgt} value ({record.Qte5}) : Attendu 0-999" });
            }

            //Controle référentiel code ACCAM/NABM ACTE 5
            if (!string.IsNullOrWhiteSpace(record.CodeActe5) && ((MsAce.Domaine.RefNabm)(cacheManager.Get(record.CodeActe5, "nabmCache"))) == null) {
                isValid = false;
                errors.Add(new SharedCommon.Error { Type = "2", Code = $"_{185}", Message = $"Tag {record.TypeEnrgt}", PlusInfos = $"Tag {record.TypeEnrgt} value ({record.CodeActe5}) : Manquant dans nomenclatures <NABM.Code>" });
            }
            #endregion
            // The result is the conjunction of all checks above; the reasons for a false result
            // are in errors, one entry per failed inline check.
            return isValid;
        }
    }
}
