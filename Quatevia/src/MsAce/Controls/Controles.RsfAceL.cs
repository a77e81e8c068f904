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
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ValidateRsfAceRecord(SharedAce.Domaine.RsfAceL c, ref List<SharedCommon.Error> d) {
            // Running result, ANDed with each check. Once false it stays false.
            bool e = true;

            #region Types
            bool m = true;
            // n holds the FinessPmsi outcome. It first holds the format check and is then
            // overwritten by the referential check, so the attachment check further down depends
            // on both.
            bool n = true;
            #endregion

            //Controle format FinessPmsi
            n = ControleRsfAceFormatFinessPmsi(c.FinessPmsi, c.TypeEnrgt, $"_{0}", d);
            e &= n;
            //Controle référentiel finess pmsi
            if (n) {
                // The referential lookup only runs on a well-formed FinessPmsi, which avoids a
                // second error for the same bad value.
                n = ControleRsfAceFinessPmsiReferentiel(c.FinessPmsi, c.TypeEnrgt, $"_{1}", d);
                e &= n;
            }
            //Controle format FinessGeo
            m = ControleRsfAceFormatFinessGeo(c.FinessGeo, c.TypeEnrgt, $"_{3}", d);
            // m holds the FinessGeo format result and is used only to gate the attachment check.
            e &= m;
            //Controle rattachement FinessGeo
            if (n & m) {
                // Attachment compares FinessGeo against FinessPmsi, so it needs both values to
                // have passed their own checks. Otherwise one bad identifier would also produce a
                // misleading attachment error.
                e &= ControleRsfAceRattachFinessGeo(c.FinessGeo, c.FinessPmsi, c.TypeEnrgt, $"_{4}", d);
            }
            //Controle format NumImmatAss
            e &= ControleRsfAceNumImmatAss(c.NumImmatAss, c.TypeEnrgt, $"_{5}", d);
            //Controle format CleNumImmat
            e &= ControleRsfAceCleImmatAss(c.CleNumImmat, c.TypeEnrgt, $"_{13}", d);
            //Controle format RgBenef
            e &= ControleRsfAceRangBenef(c.RgBenef, c.TypeEnrgt, $"_{14}", d);
            //Controle format NumEnt
            e &= ControleRsfAceNumEntree(c.NumEnt, c.TypeEnrgt, $"_{15}", d);
            //Controle format NumImmatInd
            e &= ControleRsfAceNumImmatIndivid(c.NumImmatInd, c.TypeEnrgt, $"_{16}", d);
            //Controle format CleNumImmatInd
            e &= ControleRsfAceCleImmatIndivid(c.CleNumImmatInd, c.TypeEnrgt, $"_{20}", d);
            //Controle format ModeTrait
            e &= ControleRsfAceModeTrait(c.ModeTrait, c.TypeEnrgt, $"_{33}", d);
            //Controle format DisciplPrest
            e &= ControleRsfAceDisciplPrest(c.DisciplPrest, c.TypeEnrgt, $"_{34}", d);
            #region Acte 1
            //Controle format date acte 1
            if (!DateTime.TryParseExact(c.DateActe1, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime datetime1)) {
                // Act 1 has no "00000000" exemption. Its date must always parse exactly as
                // dd/MM/yyyy, for example "05/03/2021".
                e = false;
                d.Add(new SharedCommon.Error { Type = "2", Code = $"_{104}", Message = $"Tag {c.TypeEnrgt}", PlusInfos = $"Tag {c.TypeEnrgt} value ({c.DateActe1}) : Attendu dd/MM/yyyy" });
            }
            //Controle format quantité ACTE 1
            if (!Regex.IsMatch(c.Qte1, @"^(\d{1,3})$")) {
                // The pattern accepts 1 to 3 digits only, so "0" and "007" pass while "1000", "-1"
                // and "" fail. Regex.IsMatch throws on a null input, so Qte1 must be non-null.
                e = false;
                d.Add(new SharedCommon.Error { Type = "2", Code = $"_{129}", Message = $"Tag {c.TypeEnrgt}", PlusInfos = $"Tag {c.TypeEnrgt} value ({c.Qte1}) : Attendu 0-999" });
            }

            //Controle référentiel code ACCAM/NABM ACTE 1
            if (!string.IsNullOrWhiteSpace(c.CodeActe1)) {
                // A code passes only if the "nabmCache" region returns an entry that casts to
                // RefNabm. A miss yields null.
                if (((MsAce.Domaine.RefNabm)(cacheManager.Get(c.CodeActe1, "nabmCache"))) == null) {
                    e = false;
                    d.Add(new SharedCommon.Error { Type = "2", Code = $"_{133}", Message = $"Tag {c.TypeEnrgt}", PlusInfos = $"Tag {c.TypeEnrgt} value ({c.CodeActe1}) : Manquant dans nomenclatures <NABM.Code>" });
                }
            } else {
                // Act 1's code is mandatory. A blank or whitespace code gets the same _133 entry
                // as an unknown code, with the empty value shown.
                e = false;
                d.Add(new SharedCommon.Error { Type = "2", Code = $"_{133}", Message = $"Tag {c.TypeEnrgt}", PlusInfos = $"Tag {c.TypeEnrgt} value ({c.CodeActe1}) : Manquant dans nomenclatures <NABM.Code>" });
            }
            #endregion
            #region Acte 2            
            //Controle format date acte 2
            if (string.CompareOrdinal(c.DateActe2, 0, "00000000", 0, 8) != 0 && !DateTime.TryParseExact(c.DateActe2, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime datetime2)) {
                // Acts 2 to 5 are optional. A date whose first 8 characters are "00000000" marks
                // an unused act and skips the format check. Any other value must parse as
                // dd/MM/yyyy.
                e = false;
                d.Add(new SharedCommon.Error { Type = "2", Code = $"_{138}", Message = $"Tag {c.TypeEnrgt}", PlusInfos = $"Tag {c.TypeEnrgt} value ({c.DateActe2}) : Attendu dd/MM/yyyy" });
            }
            //Controle format quantité ACTE 2
            if (!Regex.IsMatch(c.Qte2, @"^(\d{1,3})$")) {
                // The quantity is checked even for an unused act, so it still needs 1 to 3 digits,
                // for example "0".
                e = false;
                d.Add(new SharedCommon.Error { Type = "2", Code = $"_{142}", Message = $"Tag {c.TypeEnrgt}", PlusInfos = $"Tag {c.TypeEnrgt} value ({c.Qte2}) : Attendu 0-999" });
            }

            //Controle référentiel code ACCAM/NABM ACTE 2
            if (!string.IsNullOrWhiteSpace(c.CodeActe2) && ((MsAce.Domaine.RefNabm)(cacheManager.Get(c.CodeActe2, "nabmCache"))) == null) {
                // Unlike act 1, a blank code is accepted for acts 2 to 5. Only a non-blank code
                // that is absent from the cache is an error.
                e = false;
                d.Add(new SharedCommon.Error { Type = "2", Code = $"_{146}", Message = $"Tag {c.TypeEnrgt}", PlusInfos = $"Tag {c.TypeEnrgt} value ({c.CodeActe2}) : Manquant dans nomenclatures <NABM.Code>" });
            }
            #endregion
            #region Acte 3            
            //Controle format date acte 3
            if (string.CompareOrdinal(c.DateActe3, 0, "00000000", 0, 8) != 0 && !DateTime.TryParseExact(c.DateActe3, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime datetime3)) {
                e = false;
                d.Add(new SharedCommon.Error { Type = "2", Code = $"_{151}", Message = $"Tag {c.TypeEnrgt}", PlusInfos = $"Tag {c.TypeEnrgt} value ({c.DateActe3}) : Attendu dd/MM/yyyy" });
            }
            //Controle format quantité ACTE 3
            if (!Regex.IsMatch(c.Qte3, @"^(\d{1,3})$")) {
                e = false;
                d.Add(new SharedCommon.Error { Type = "2", Code = $"_{155}", Message = $"Tag {c.TypeEnrgt}", PlusInfos = $"Tag {c.TypeEnrgt} value ({c.Qte3}) : Attendu 0-999" });
            }

            //Controle référentiel code ACCAM/NABM ACTE 3
            if (!string.IsNullOrWhiteSpace(c.CodeActe3) && ((MsAce.Domaine.RefNabm)(cacheManager.Get(c.CodeActe3, "nabmCache"))) == null) {
                e = false;
                d.Add(new SharedCommon.Error { Type = "2", Code = $"_{159}", Message = $"Tag {c.TypeEnrgt}", PlusInfos = $"Tag {c.TypeEnrgt} value ({c.CodeActe3}) : Manquant dans nomenclatures <NABM.Code>" });
            }
            #endregion
            #region Acte 4            
            //Controle format date acte 4
            if (string.CompareOrdinal(c.DateActe4, 0, "00000000", 0, 8) != 0 && !DateTime.TryParseExact(c.DateActe4, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime datetime4)) {
                e = false;
                d.Add(new SharedCommon.Error { Type = "2", Code = $"_{164}", Message = $"Tag {c.TypeEnrgt}", PlusInfos = $"Tag {c.TypeEnrgt} value ({c.DateActe4}) : Attendu dd/MM/yyyy" });
            }
            //Controle format quantité ACTE 4
            if (!Regex.IsMatch(c.Qte4, @"^(\d{1,3})$")) {
                e = false;
                d.Add(new SharedCommon.Error { Type = "2", Code = $"_{168}", Message = $"Tag {c.TypeEnrgt}", PlusInfos = $"Tag {c.TypeEnrgt} value ({c.Qte4}) : Attendu 0-999" });
            }

            //Controle référentiel code ACCAM/NABM ACTE 4
            if (!string.IsNullOrWhiteSpace(c.CodeActe4) && ((MsAce.Domaine.RefNabm)(cacheManager.Get(c.CodeActe4, "nabmCache"))) == null) {
                e = false;
                d.Add(new SharedCommon.Error { Type = "2", Code = $"_{172}", Message = $"Tag {c.TypeEnrgt}", PlusInfos = $"Tag {c.TypeEnrgt} value ({c.CodeActe4}) : Manquant dans nomenclatures <NABM.Code>" });
            }
            #endregion
            #region Acte 5            
            //Controle format date acte 5
            if (string.CompareOrdinal(c.DateActe5, 0, "00000000", 0, 8) != 0 && !DateTime.TryParseExact(c.DateActe5, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime datetime5)) {
                e = false;
                d.Add(new SharedCommon.Error { Type = "2", Code = $"_{177}", Message = $"Tag {c.TypeEnrgt}", PlusInfos = $"Tag {c.TypeEnrgt} value ({c.DateActe5}) : Attendu dd/MM/yyyy" });
            }
            //Controle format quantité ACTE 5
            if (!Regex.IsMatch(c.Qte5, @"^(\d{1,3})$")) {
                e = false;
                d.Add(new SharedCommon.Error { Type = "2", Code = $"_{181}", Message = $"Tag {c.TypeEnrgt}", PlusInfos = $"Tag {c.TypeEnrgt} value ({c.Qte5}) : Attendu 0-999" });
            }

            //Controle référentiel code ACCAM/NABM ACTE 5
            if (!string.IsNullOrWhiteSpace(c.CodeActe5) && ((MsAce.Domaine.RefNabm)(cacheManager.Get(c.CodeActe5, "nabmCache"))) == null) {
                e = false;
                d.Add(new SharedCommon.Error { Type = "2", Code = $"_{185}", Message = $"Tag {c.TypeEnrgt}", PlusInfos = $"Tag {c.TypeEnrgt} value ({c.CodeActe5}) : Manquant dans nomenclatures <NABM.Code>" });
            }
            #endregion
            return e;
        }
    }
}
