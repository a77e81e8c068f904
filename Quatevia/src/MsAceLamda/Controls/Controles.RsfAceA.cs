/*
 * Checks one RSF-ACE record against the fixed field rules of its format and returns true only when
 * every rule holds. It is one part of the partial Controles class. Identifier fields go to helper
 * checks, each given the field, the record type and its own error code. The other fields are
 * tested inline with anchored regular expressions, exact yyyyMMdd date parsing and a lookup in a
 * fixed list. Each failing rule adds an Error whose Message and PlusInfos name the record type
 * held in TypeEnrgt. Only the FINESS checks depend on one another, and the apercu flag turns off
 * the attachment check in previews.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace MsAceLamda.Controls
{
    /// <summary>
    /// Classe de contrôles d'un nouvel import
    /// </summary>
    public partial class Controles
    {
        /// <summary>
        /// Contrôle du fichier RSF-ACE (format Annexe II Circ 2288)
        /// </summary>
        /// <param name="record">Fichier RSF-ACE</param>
        /// <param name="apercu">TRUE si aperçu, FALSE si import</param>
        /// <param name="errors">Liste des messages d'erreurs</param>
        /// <returns>TRUE si le contrôle s'est correctement réalisé, FALSE si erreur</returns>
        private bool ControleRsfAceAnnexeIi(SharedAce.Domaine.RsfAceA record, bool apercu, ref List<SharedCommon.Error> errors)
        {
            // Validates one RSF-ACE record field by field. It never stops at the first failure:
            // each failed rule appends one Error carrying its own code to errors, so a single record
            // can yield many entries. Regex.IsMatch throws on a null input, so every field passed
            // to a regex must be non-null, at least an empty string.
            var isValid = true;

            // Certains contrôles ne peuvent se réaliser qu'en import

            var result = ControleRsfAceFormatFinessPmsi(record.FinessPmsi, record.TypeEnrgt, "2002", errors);
            // `&=` on bool always evaluates its right side, so every sub-check runs and appends
            // its own errors even after an earlier failure. Rewriting these as `isValid = isValid
            // && ...` would stop later checks from running and lose their messages from errors.
            isValid &= result;

            // A FINESS PMSI value is looked up in the reference data (code 20002) only if its
            // format check passed. A badly formed value therefore yields one format error instead
            // of two.
            if (result)
            {
                // Reassigning result makes it carry the reference outcome from here on. It is true
                // only when both the format and the reference checks passed, and the attachment
                // check below relies on that combined meaning.
                result = ControleRsfAceFinessPmsiReferentiel(record.FinessPmsi, record.TypeEnrgt, "20002", errors);
                isValid &= result;
            }

            // The geographic FINESS format (code 2003) is checked whatever the PMSI outcome, so
            // one record can report both format errors.
            var resultGeo = ControleRsfAceFormatFinessGeo(record.FinessGeo, record.TypeEnrgt, "2003", errors);
            isValid &= resultGeo;

            // The attachment of the geographic FINESS to the PMSI one (code 22003) needs three
            // things: a PMSI value that is well formed and found in the reference data, a
            // well-formed geographic value, and an import rather than a preview. With apercu true
            // this check never runs, so a preview can pass where an import of the same record
            // fails.
            if (result && resultGeo && !apercu)
            {
                isValid &= ControleRsfAceRattachFinessGeo(record.FinessGeo, record.FinessPmsi, record.TypeEnrgt, "22003", errors);
            }

            // The six beneficiary identification fields each go to their own helper with a
            // distinct code from 2004 to 2009. None of these calls uses the result of another, so
            // reordering them changes only the order of entries in errors.
            isValid &= ControleRsfAceNumImmatAss(record.NumImmatAss, record.TypeEnrgt, "2004", errors);
            isValid &= ControleRsfAceCleImmatAss(record.CleNumImmat, record.TypeEnrgt, "2005", errors);
            isValid &= ControleRsfAceRangBenef(record.RgBenef, record.TypeEnrgt, "2006", errors);
            isValid &= ControleRsfAceNumEntree(record.NumEnt, record.TypeEnrgt, "2007", errors);
            isValid &= ControleRsfAceNumImmatIndivid(record.NumImmatInd, record.TypeEnrgt, "2008", errors);
            isValid &= ControleRsfAceCleImmatIndivid(record.CleNumImmatInd, record.TypeEnrgt, "2009", errors);

            // The pattern ^$ accepts only the empty string, so Sexe must be left blank in this
            // format. A single space or any letter is reported under code 2010.
            if (!Regex.IsMatch(record.Sexe, "^$"))
            {
                isValid = false;
                // Each inline rule clears isValid and adds one Error of type "Erreur". Message
                // names the checked field in brackets, and PlusInfos repeats the record type
                // together with the rejected value.
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2010",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Sexe]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.Sexe + "]"
                });
            }

            // Same empty-only rule as Sexe, reported under code 2011.
            if (!Regex.IsMatch(record.CodeCivil, "^$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2011",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Code Civil]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.CodeCivil + "]"
                });
            }

            // Only the single characters 0 or 1 pass. Because the anchors force the whole field to
            // match, an empty value, "00" or "2" all fail.
            if (!Regex.IsMatch(record.IndParcourSoins, "^(0|1)$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2012",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Indicatif parcours de soins]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.IndParcourSoins + "]"
                });
            }

            // The operation nature has one allowed value, exactly "30". Values such as " 30" or
            // "030" fail.
            if (!Regex.IsMatch(record.NatOpe, "^30$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2013",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Nature opération]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.NatOpe + "]"
                });
            }

            // Only two-digit codes from a set of four pass: "01" passes, but "1" and "03" fail.
            if (!Regex.IsMatch(record.NatAss, "^(01|02|04|06)$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2014",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Nature assurance]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.NatAss + "]"
                });
            }

            // The empty alternative at the start of the group lets a blank field pass. Any other
            // value must be one of the listed two-digit codes, so "06" or "8" fail.
            if (!Regex.IsMatch(record.TypeContratCompl, "^(|80|00|01|02|03|04|05|88)$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2015",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Type de contrat complémentaire]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.TypeContratCompl + "]"
                });
            }

            // The exoneration justification goes to a helper under code 2020, placed between the
            // inline checks. Its result is combined the same way as the earlier helpers.
            isValid &= ControleRsfAceJustifExoTM(record.JustifExoTM, record.TypeEnrgt, "2020", errors);

            // Empty, "O" or "N" pass. The match is case-sensitive, so "o" or "n" fail.
            if (!Regex.IsMatch(record.SejFactAss, "^(|O|N)$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2022",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Type de contrat complémentaire]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.SejFactAss + "]"
                });
            }

            // The field must be empty or a two-digit code from 01 to 09. Both "1" and "10" fail.
            if (!Regex.IsMatch(record.MotifNonFactAss, "^(|01|02|03|04|05|06|07|08|09)$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2023",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Motif de non facturation AMO]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.MotifNonFactAss + "]"
                });
            }

            // Same empty-only rule as Sexe, reported under code 2024.
            if (!Regex.IsMatch(record.CodeGdRegime, "^$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2024",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Code grand régime AMO]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.CodeGdRegime + "]"
                });
            }

            // valid is reused for every date parse in the rest of the method, and datetmp is
            // reused as its out target.
            bool valid;
            var dateNaissManquante = false;
            // A blank birth date (null, empty or only spaces) is reported once under 2025. The
            // flag then stops the parse step from adding a second error for the same field.
            if (string.IsNullOrWhiteSpace(record.DateNaiss))
            {
                dateNaissManquante = true;
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2025",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Date de naissance patient]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Date de naissance patient]"
                });
            }

            // datetmp only receives the parsed value to satisfy the out parameter. No check here
            // reads it, so dates are checked for shape but never compared with one another.
            DateTime datetmp;

            // The parse runs even for a blank date, but its failure is reported under 2206 only
            // when the date was present. With "yyyyMMdd" and the invariant culture, the value must
            // be exactly eight digits forming a real calendar day. A month part of 13, a day 31 in
            // a 30-day month, separators or a two-digit year all fail.
            valid = DateTime.TryParseExact(record.DateNaiss, "yyyyMMdd", CultureInfo.InvariantCulture,
                DateTimeStyles.None, out datetmp);
            if (!dateNaissManquante && !valid)
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2206",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Date de naissance patient]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.DateNaiss + "]"
                });
            }

            // The value must be exactly one character: a digit 1 to 9 or T. A blank value is not
            // allowed here, and "0" or "10" fail.
            if (!Regex.IsMatch(record.RangNaiss, "^(1|2|3|4|5|6|7|8|9|T)$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2207",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Rang naissance patient]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée =" + record.RangNaiss + "]"
                });
            }

            // The entry date uses the same two-step rule as the birth date: 2208 when blank, 2209
            // when present but not a valid yyyyMMdd day, and never both for one record.
            var dateEntreeManquante = false;
            if (string.IsNullOrWhiteSpace(record.DateEntree))
            {
                dateEntreeManquante = true;
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2208",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Date d'entrée]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Date d'entrée]"
                });
            }

            valid = DateTime.TryParseExact(record.DateEntree, "yyyyMMdd", CultureInfo.InvariantCulture,
                DateTimeStyles.None, out datetmp);
            if (!dateEntreeManquante && !valid)
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2209",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Date d'entrée]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.DateEntree + "]"
                });
            }

            // The discharge date is optional. A blank value skips the parse entirely, and only a
            // present but unparsable value gives 2210.
            if (!string.IsNullOrWhiteSpace(record.DateSortie))
            {
                valid = DateTime.TryParseExact(record.DateSortie, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None,
                    out datetmp);
                if (!valid)
                {
                    isValid = false;
                    errors.Add(new SharedCommon.Error
                    {
                        Type = "Erreur",
                        Code = "2210",
                        Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Date de sortie]",
                        PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " +
                                    record.DateSortie + "]"
                    });
                }
            }

            // The postal code gets 2211 when blank and 2212 when present but ill formed. The two
            // conditions are opposite, so at most one of these errors is added per record.
            if (string.IsNullOrWhiteSpace(record.CodePostal))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2211",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Code postal lieu de résidence]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Code postal lieu de résidence]"
                });
            }

            if (!string.IsNullOrWhiteSpace(record.CodePostal))
            {
                // The value must be five digits whose first two lie between 01 and 95. "75011"
                // passes because 75 fits [1-8][0-9]; "96100" fails on 96, "00100" fails on 00, and
                // "2A004" or a value with surrounding spaces fails on non-digits.
                if (!Regex.IsMatch(record.CodePostal, "^(0[1-9]|[1-8][0-9]|9[0-5])(\\d)(\\d)(\\d)$"))
                {
                    isValid = false;
                    errors.Add(new SharedCommon.Error
                    {
                        Type = "Erreur",
                        Code = "2212",
                        Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Code postal lieu de résidence]",
                        PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " +
                                    record.CodePostal + "]"
                    });
                }
            }

            // Amounts are fixed width: exactly seven digits with an optional leading minus sign.
            // "0001250" and "-0001250" pass, while "1250", "12.50", "+0001250" and an empty field
            // fail. Every total and amount field below uses the same pattern under its own code.
            if (!Regex.IsMatch(record.TotBaseRemb, "^-?\\d{7}$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2213",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Total base de remboursement]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.TotBaseRemb + "]"
                });
            }

            if (!Regex.IsMatch(record.TotRembAMO, "^-?\\d{7}$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2214",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Total remboursement AMO]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.TotRembAMO + "]"
                });
            }

            if (!Regex.IsMatch(record.TotHonoFact, "^-?\\d{7}$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2215",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Total honoraires facturés]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.TotHonoFact + "]"
                });
            }

            if (!Regex.IsMatch(record.TotHonoRembAM, "^-?\\d{7}$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2216",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Total honoraires remboursés AMO]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.TotHonoRembAM + "]"
                });
            }

            if (!Regex.IsMatch(record.TotPartAvtOC, "^-?\\d{7}$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2217",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Total part AMO avant OC]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.TotPartAvtOC + "]"
                });
            }

            if (!Regex.IsMatch(record.TotRembOCPourPH, "^-?\\d{7}$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2218",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Total remboursement OC pour PH]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.TotRembOCPourPH + "]"
                });
            }

            if (!Regex.IsMatch(record.TotRembOCPourHono, "^-?\\d{7}$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2219",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Total remboursement OC pour honoraires]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " +
                                record.TotRembOCPourHono + "]"
                });
            }

            if (!Regex.IsMatch(record.MntTotFactPH, "^-?\\d{7}$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2220",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Montant total facturé pour PH]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.MntTotFactPH +
                                "]"
                });
            }

            // Same optional, case-sensitive O/N rule as the invoiced-stay flag above.
            if (!Regex.IsMatch(record.BenefCMU, "^(|O|N)$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2221",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Bénéficiaire CMU]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.BenefCMU + "]"
                });
            }

            if (!Regex.IsMatch(record.ValFides, "^(|O|N)$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2222",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Fides validé]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.ValFides + "]"
                });
            }

            // The value must be exactly one digit among 1, 2 and 3; a blank value fails.
            if (!Regex.IsMatch(record.CodeGestion, "^[123]$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2223",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Code gestion]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.CodeGestion + "]"
                });
            }

            // The complementary organisation number must equal one of eight fixed strings exactly,
            // and these strings differ in length and prefix. The anchors make a longer value that
            // merely starts with a listed string fail, and a blank field fails too.
            if (!Regex.IsMatch(record.NumOrgCompl, "^(021300115|021300123|021300131|021300279|D02130|C02130|D9021300528|021300180)$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2224",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Numéro organisme COMPL]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.NumOrgCompl + "]"
                });
            }

            // The value may hold zero to 64 ASCII letters or digits, so a blank value passes. A
            // 65-character value, spaces, dashes or accented letters fail.
            if (!Regex.IsMatch(record.NumAcc, "^[a-zA-Z0-9]{0,64}$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2225",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Numéro accident numérique]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.NumAcc + "]"
                });
            }

            // The total invoiced stay amount uses the same signed seven-digit format as the totals
            // above, under 2226.
            if (!Regex.IsMatch(record.MntTotSejFact, "^-?\\d{7}$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2226",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Montant facturé]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.MntTotSejFact + "]"
                });
            }

            // Same one-character set as the birth rank (1 to 9 or T), and this field is also
            // mandatory.
            if (!Regex.IsMatch(record.RejetAMO, "^(1|2|3|4|5|6|7|8|9|T)$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2227",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.RejetAMO + "]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.RejetAMO + "]"
                });
            }

            // Each of the six billing and payment dates is optional. Because && short-circuits,
            // the parse runs only for a non-blank value, and only a present value that is not a
            // valid yyyyMMdd day is reported, under its own code from 2228 to 2233.
            if (!string.IsNullOrWhiteSpace(record.DateFactAMO) && !DateTime.TryParseExact(record.DateFactAMO, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out datetmp))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2228",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Date de facturation AMO]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.DateFactAMO + "]"
                });
            }

            if (!string.IsNullOrWhiteSpace(record.DateFactAMC) && !DateTime.TryParseExact(record.DateFactAMC, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out datetmp))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2229",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Date de facturation AMC]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.DateFactAMC + "]"
                });
            }

            if (!string.IsNullOrWhiteSpace(record.DateFactPat) && !DateTime.TryParseExact(record.DateFactPat, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out datetmp))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2230",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Date de facturation patient]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.DateFactPat + "]"
                });
            }

            if (!string.IsNullOrWhiteSpace(record.DatePaiementAMO) && !DateTime.TryParseExact(record.DatePaiementAMO, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out datetmp))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2231",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Date de facturation AMO]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.DatePaiementAMO + "]"
                });
            }

            if (!string.IsNullOrWhiteSpace(record.DatePaiementAMC) && !DateTime.TryParseExact(record.DatePaiementAMC, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out datetmp))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2232",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Date de règlement AMC]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.DatePaiementAMC + "]"
                });
            }

            if (!string.IsNullOrWhiteSpace(record.DatePaiementPat) && !DateTime.TryParseExact(record.DatePaiementPat, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out datetmp))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2233",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Date de règlement patient]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.DatePaiementPat + "]"
                });
            }

            // The status must be one of the listed lowercase words, matched whole and
            // case-sensitive. "salarié" passes, but "Salarié" or "salarie" without the accent
            // fail, and "ct ip" is the only entry with an inner space. A blank value fails.
            if (!Regex.IsMatch(record.StatutAMO, "^(salarié|libéral|concordataire|fonctionnaire|ascl|lpa|rsi|mtpac|sncf|at|agricole|ca|c|cpamir|ct|ctiv|ct ip|douane|idf|ia|ienr|ie|ip|mc|mine|mcs|mspm|nr|ro|ventespresse|patient|oc|invalidité|non assuré|autre)$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2234",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.StatutAMO + "]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.StatutAMO + "]"
                });
            }

            // The AMC status uses the same list as the AMO status. All three status checks report
            // code 2234 with the same message layout, so only the rejected value inside the
            // message differs between them.
            if (!Regex.IsMatch(record.StatutAMC, "^(salarié|libéral|concordataire|fonctionnaire|ascl|lpa|rsi|mtpac|sncf|at|agricole|ca|c|cpamir|ct|ctiv|ct ip|douane|idf|ia|ienr|ie|ip|mc|mine|mcs|mspm|nr|ro|ventespresse|patient|oc|invalidité|non assuré|autre)$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2234",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.StatutAMC + "]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.StatutAMC + "]"
                });
            }

            // The patient status uses the same list and the same code as the two status checks
            // above.
            if (!Regex.IsMatch(record.StatutPat, "^(salarié|libéral|concordataire|fonctionnaire|ascl|lpa|rsi|mtpac|sncf|at|agricole|ca|c|cpamir|ct|ctiv|ct ip|douane|idf|ia|ienr|ie|ip|mc|mine|mcs|mspm|nr|ro|ventespresse|patient|oc|invalidité|non assuré|autre)$"))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2234",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.StatutPat + "]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.StatutPat + "]"
                });
            }

            // The insurance country must be one of a fixed list of two-letter uppercase codes.
            // List<string>.Contains uses ordinal equality, so a lowercase or space-padded form of
            // a listed code fails, as do an empty value and null. The list is built anew on every
            // call.
            if (!new List<string>
            {
                "AD", "AE", "AF", "AG", "AI", "AL", "AM", "AN", "AO", "AQ", "AR", "AS", "AT", "AU", "AW", "AX", "AZ", "BA", "BB", "BD", "BE", "BF", "BG", "BH", "BI", "BJ",
                "BL", "BM", "BN", "BO", "BQ", "BR", "BS", "BT", "BU", "BV", "BW", "BY", "BZ", "CA", "CC", "CD", "CE", "CF", "CG", "CH", "CI", "CK", "CL", "CM", "CN", "CO",
                "CP", "CR", "CS", "CT", "CU", "CV", "CW", "CX", "CY", "CZ", "DD", "DE", "DG", "DJ", "DK", "DM", "DO", "DU", "DX", "DY", "DZ", "EA", "EC", "EE", "EG", "EH",
                "EI", "EJ", "EK", "EL", "EM", "EN", "ES", "ET", "EX", "FA", "FB", "FC", "FI", "FL", "FN", "FO", "FQ", "FR", "GA", "GB", "GE", "GF", "GH", "GI", "GL", "GM",
                "GN", "GP", "GQ", "GR", "GS", "GT", "GU", "GW", "GY", "GZ", "HK", "HM", "HN", "HP", "HR", "HT", "HU", "ID", "IE", "IL", "IN", "IO", "IQ", "IR", "IS", "IT",
                "JE", "JM", "JO", "JP", "JT", "JV", "JW", "KE", "KG", "KH", "KI", "KM", "KN", "KP", "KR", "KT", "KV", "KW", "KY", "KZ", "LA", "LB", "LC", "LE", "LI", "LK",
                "LR", "LS", "LT", "LU", "LV", "LY", "MA", "MC", "MD", "MF", "MG", "MH", "MK", "ML", "MM", "MN", "MP", "MQ", "MR", "MS", "MT", "MU", "MV", "MW", "MX", "MY",
                "MZ", "NA", "NB", "NC", "NE", "NF", "NG", "NH", "NI", "NL", "NO", "NP", "NQ", "NR", "NS", "NT", "NU", "NY", "NZ", "OA", "OC", "OH", "OM", "OP", "PA", "PC",
                "PE", "PF", "PG", "PH", "PI", "PK", "PL", "PM", "PN", "PR", "PS", "PT", "PU", "PW", "PY", "QA", "QN", "QO", "QP", "QQ", "QS", "QT", "QU", "QW", "QX", "QY",
                "QZ", "RA", "RB", "RE", "RG", "RH", "RI", "RL", "RN", "RO", "RP", "RR", "RS", "RT", "RW", "SA", "SB", "SC", "SE", "SG", "SH", "SI", "SJ", "SK", "SL", "SM",
                "SN", "SO", "SP", "SR", "SS", "ST", "SU", "SV", "SX", "SY", "SZ", "TC", "TD", "TF", "TG", "TH", "TJ", "TK", "TL", "TM", "TN", "TO", "TP", "TQ", "TR", "TT",
                "TV", "TW", "TZ", "UA", "UG", "UI", "UK", "US", "UY", "UZ", "VA", "VC", "VD", "VE", "VG", "VI", "VN", "VS", "VU", "VV", "VY", "WA", "WF", "WI", "WK", "WL",
                "WN", "WO", "WP", "WQ", "WR", "WS", "WT", "WU", "WV", "WW", "WX", "WY", "XA", "XB", "XC", "XD", "XE", "XF", "XG", "XH", "XI", "XJ", "XK", "XL", "XM", "XN",
                "XO", "XP", "XQ", "XR", "XS", "XT", "XU", "XV", "XW", "XX", "XY", "XZ", "ZA", "ZN", "ZQ", "ZR", "ZZ"
            }.Contains(record.PaysAss))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = "Erreur",
                    Code = "2235",
                    Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Pays assurance]",
                    PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.PaysAss + "]"
                });
            }

            // Article 51 is checked only when the field is not exactly the empty string. An empty
            // value passes, while a value made only of spaces is checked and fails. Any value that
            // is checked must be "oui" or "non" in lowercase.
            if (record.Art51 != string.Empty)
            {
                if (!Regex.IsMatch(record.Art51, "^(oui|non)$"))
                {
                    isValid = false;
                    errors.Add(new SharedCommon.Error
                    {
                        Type = "Erreur",
                        Code = "2236",
                        Message = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Article 51]",
                        PlusInfos = "Erreur de contrôle sur le RSF ACE de type " + record.TypeEnrgt + " [Valeur contrôlée = " + record.Art51 + "]"
                    });
                }
            }

            // Returns true only when no inline rule set isValid to false and every helper call
            // returned true.
            return isValid;
        }
    }
}
