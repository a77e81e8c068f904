/*
 * Validates one RsfAceM record field by field and reports every failure it finds instead of
 * stopping at the first. The FINESS, insured, entry, processing-mode and discipline fields are
 * checked by ControleRsfAce* helpers, each given the record type and its own error code. The act
 * date, CCAM code, documentary extension, activity, phase, modifiers, association code,
 * reimbursement code and the sixteen tooth fields are checked inline with DateTime.TryParseExact
 * or Regex.IsMatch. Each failing inline check appends one Fatal Error to the caller's list. The
 * caller gets back one boolean that is false if any check failed.
 */
using SharedAce.Domaine;
using SharedCommon;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace MsAceLamda.Controls
{
    public partial class Controles
    {
        /// <summary>
        /// Contrôle le contenu d'un enregistrement RsfAceM
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ValidateRsfAceRecord(RsfAceM record, bool skipRattachement, ref List<Error> errors)
        {
            // Running verdict. Each later check is folded in with &= or sets it to false, so it
            // can only go from true to false. No check is skipped after an earlier failure, so one
            // record can produce many errors. errors is taken by ref, but this method only calls
            // Add on it. The helpers receive it without ref, so none of them can replace the
            // caller's list.
            bool isValid = true; 
            // Both FINESS flags are set from helper results before they are read. They are kept
            // apart from isValid because the referential lookup and the attachment check depend on
            // them.
            bool finessGeoOk = true;
            bool finessPmsiOk = true;

            // The PMSI FINESS format is checked first. Its result feeds isValid and also decides
            // whether the referential lookup runs, so a malformed number yields an M-010 entry but
            // never an M-020 as well.
            finessPmsiOk = ControleRsfAceFormatFinessPmsi(record.FinessPmsi, record.TypeEnrgt, "M-010", errors);
            isValid &= finessPmsiOk;
            if (finessPmsiOk)
            {
                // On contrôle de l'existence de la finess peu importe le type d'enrgt
                finessPmsiOk = ControleRsfAceFinessPmsiReferentiel(record.FinessPmsi, record.TypeEnrgt, "M-020", errors);
                // finessPmsiOk is overwritten with the referential result. A well-formed number
                // that the lookup rejects therefore also blocks the attachment check below.
                isValid &= finessPmsiOk;
            }

            // The geographic FINESS only gets a format check here. A failure is recorded, but the
            // insured and act checks that follow still run.
            finessGeoOk = ControleRsfAceFormatFinessGeo(record.FinessGeo, record.TypeEnrgt, "M-030", errors);
            isValid &= finessGeoOk;

            // FINESS géographique et PMSI
            //===========================================
            if (finessPmsiOk & finessGeoOk && !skipRattachement)
            {
                // Attachment of the geographic FINESS to the PMSI FINESS is checked only when both
                // numbers passed their own checks and the caller did not set skipRattachement.
                // Otherwise M-040 can never appear for this record. For example, if the PMSI
                // format is fine but the referential lookup fails, finessPmsiOk is false and this
                // call is not made, even with a valid geographic number.
                isValid &= ControleRsfAceRattachFinessGeo(record.FinessGeo, record.FinessPmsi, record.TypeEnrgt, "M-040", errors);
            }

            // Numéro d'immatriculation de l'assuré
            //=====================================
            isValid &= ControleRsfAceNumImmatAss(record.NumImmatAss, record.TypeEnrgt, "M-050", errors);

            //clé numéro d'immatriculation
            //============================
            isValid &= ControleRsfAceCleImmatAss(record.CleNumImmat, record.TypeEnrgt, "M-060", errors);

            //rang du bénéficiaire
            //====================
            isValid &= ControleRsfAceRangBenef(record.RgBenef, record.TypeEnrgt, "M-070", errors);

            //numéro entrée
            //=============
            isValid &= ControleRsfAceNumEntree(record.NumEnt, record.TypeEnrgt, "M-080", errors);

            //Immatriculation individuelle
            //============================
            isValid &= ControleRsfAceNumImmatIndivid(record.NumImmatInd, record.TypeEnrgt, "M-090", errors);

            //Clé de l'immatriculation individuelle
            //=====================================
            isValid &= ControleRsfAceCleImmatIndivid(record.CleNumImmatInd, record.TypeEnrgt, "M-100", errors);

            //mode de traitement
            //==================
            isValid &= ControleRsfAceModeTrait(record.ModeTrait, record.TypeEnrgt, "M-110", errors);

            //discipline tarifaire
            //====================
            isValid &= ControleRsfAceDisciplPrest(record.DisciplPrest, record.TypeEnrgt, "M-120", errors);

            //date de l'acte - format date correct
            //=====================================
            if (!DateTime.TryParseExact(record.DateActe, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateActe))
            {
                // Exact parsing with the invariant culture and no styles requires exactly eight
                // digits in year, month, day order, with no surrounding blanks, forming a real
                // calendar day. A month part of 13 or a day part of 32 makes TryParseExact return
                // false and leads here.
                isValid = false;
                // Type holds the name of Enumere.Fatal via nameof, so every inline error here
                // carries the same severity text. Message stays generic per field, while PlusInfos
                // repeats it with the raw value for diagnosis.
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-130",
                    Message = "Enregistrement " + record.TypeEnrgt + " : la date de l'acte n'est pas une date",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : la date de l'acte n'est pas une date yyyyMMdd, valeur=" + record.DateActe + ")",
                });
            }

            //code acte CCAM
            //==============
            if (!Regex.IsMatch(record.CodeCCAM.Trim(), @"(^[A-Z]{7}[0-9]{3}$)|(^ADQP[0-9]{3}$)|(^[A-Z]{7}$)"))
            {
                // CodeCCAM is trimmed first, so trailing padding is tolerated, and it must not be
                // null because Trim is called on it. The pattern accepts seven uppercase letters
                // followed by three digits, ADQP followed by three digits, or seven uppercase
                // letters alone. So "ABCDEFG123" and "ABCDEFG" pass, while "ABCDEFG12" and
                // "abcdefg123" fail.
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-140",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format du code de l'acte CCAM est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format du code de l'acte CCAM est incorrect (spécification =7 lettres +3 chiffres, ADQP + 3 chiffres ou 7 lettres, valeur=" + record.CodeCCAM + ")",
                });
            }

            //extensions documentaires
            //========================
            if (!Regex.IsMatch(record.ExtDoc.Trim(), @"^[0-9]?$"))
            {
                // After trimming, the extension must be empty or a single digit. An all-blank
                // field becomes "" and passes, "5" passes, and "12" or "A" fail.
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-150",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format de l'extension documentaire associée à l'acte est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format de l'extension documentaire est incorrect (1 caractère numérique ou bloc vide, valeur=" + record.ExtDoc + ")",
                });
            }

            //activité
            //========
            if (!Regex.IsMatch(record.Activite, @"^[01]$"))
            {
                // Activity is not trimmed, so the value must be exactly the single character 0 or
                // 1. " 1" and the empty string both fail.
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-160",
                    Message = "Enregistrement " + record.TypeEnrgt + " : l'activité doit valoir 0 ou 1",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : l'activité doit valoir 0 ou 1 (valeur=" + record.Activite + ")",
                });
            }

            //phase d'anesthésie
            //==================
            if (!Regex.IsMatch(record.Phase, @"^[0-57-9]$"))
            {
                // The character class covers 0 to 5 and 7 to 9, so any single digit except 6 is
                // accepted. Empty and two-character values fail.
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-170",
                    Message = "Enregistrement " + record.TypeEnrgt + " : la phase doit valoir 0, 1, 2, 3, 4 ou 7 à 9",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : la phase doit valoir 0, 1, 2, 3, 4 ou 7 à 9 (valeur=" + record.Phase + ")",
                });
            }

            //modificateur 1
            //==============
            if (!Regex.IsMatch(record.Modif1, @"^[A-Z ]$"))
            {
                // Each modifier must be exactly one character, either an uppercase letter or a
                // space, so an absent modifier must be a single blank. The empty string, lowercase
                // letters and digits fail.
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-180",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format du modificateur 1 associé à l'acte est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format du modificateur 1 est incorrect (une lettre en majuscule ou BLANC, valeur=" + record.Modif1 + ")",
                });
            }

            //modificateur 2
            //==============
            if (!Regex.IsMatch(record.Modif2, @"^[A-Z ]$"))
            {
                // Modifiers 2 to 4 apply the same one-character pattern to their own fields. Only
                // the field read and the code differ (M-190, M-200, M-210), so a change to the
                // rule has to be made in all four blocks.
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-190",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format du modificateur 2 associé à l'acte est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format du modificateur 2 est incorrect (une lettre en majuscule ou BLANC, valeur=" + record.Modif2 + ")",
                });
            }

            //modificateur 3
            //==============
            if (!Regex.IsMatch(record.Modif3, @"^[A-Z ]$"))
            {
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-200",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format du modificateur 3 associé à l'acte est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format du modificateur 3 est incorrect (une lettre en majuscule ou BLANC, valeur=" + record.Modif3 + ")",
                });
            }

            //modificateur 4
            //==============
            if (!Regex.IsMatch(record.Modif4, @"^[A-Z ]$"))
            {
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-210",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format du modificateur 4 associé à l'acte est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format du modificateur 4 est incorrect (une lettre en majuscule ou BLANC, valeur=" + record.Modif4 + ")",
                });
            }

            //code association acte non prévu
            //===============================
            if (!Regex.IsMatch(record.CodeAssActeNonPrevu, @"(^[a-z]?$)|(^$)"))
            {
                // The value must be one lowercase letter or empty. Unlike the modifiers, it is not
                // trimmed and a space is not allowed: "a" and "" pass, while " " and "A" fail.
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-220",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format du code d'association d'actes d'un PS différent associé à l'acte est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format du code d'association d'actes d'un PS différent est incorrect (une lettre en minuscule ou bloc vide, valeur=" + record.CodeAssActeNonPrevu + ")",
                });
            }

            //code de remboursement sous condition
            //====================================
            if (!Regex.IsMatch(record.CodeRembSousCond, @"(^[0-9][0-9]$)|(^BB$)|(^$)"))
            {
                // Accepts exactly two digits, the literal BB, or an empty string. "07" and "BB"
                // pass. "7", "B" and a blank "  " fail because the value is not trimmed.
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-230",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format du code de remboursement sous condition associé à l'acte est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format du code de remboursement sous condition est incorrect (email à support { at } exemple.example, valeur=" + record.CodeRembSousCond + ")",
                });
            }

            // Dents 1 à 16
            //================================
            if (!Regex.IsMatch(record.Dent1, @"(^[0-9][0-9]$)|(^OO$)|(^$)"))
            {
                // Every tooth field must be two digits, the two capital letters OO, or empty. "11"
                // and "OO" pass, while "0O" (zero then letter) and "1" fail. Values are not
                // trimmed, so blank-padded entries fail.
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-240",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format de la dent associée à l'acte est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format de la dent est incorrect (valeur=" + record.Dent1 + ")",
                });
            }
            // The sixteen tooth blocks differ only in the field read and the code. The Message
            // text is identical for all of them, so the code alone tells which tooth failed.
            if (!Regex.IsMatch(record.Dent2, @"(^[0-9][0-9]$)|(^OO$)|(^$)"))
            {
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-250",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format de la dent associée à l'acte est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format de la dent est incorrect (valeur=" + record.Dent2 + ")",
                });
            }
            if (!Regex.IsMatch(record.Dent3, @"(^[0-9][0-9]$)|(^OO$)|(^$)"))
            {
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-260",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format de la dent associée à l'acte est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format de la dent est incorrect (valeur=" + record.Dent3 + ")",
                });
            }
            if (!Regex.IsMatch(record.Dent4, @"(^[0-9][0-9]$)|(^OO$)|(^$)"))
            {
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-270",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format de la dent associée à l'acte est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format de la dent est incorrect (valeur=" + record.Dent4 + ")",
                });
            }
            if (!Regex.IsMatch(record.Dent5, @"(^[0-9][0-9]$)|(^OO$)|(^$)"))
            {
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-280",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format de la dent associée à l'acte est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format de la dent est incorrect (valeur=" + record.Dent5 + ")",
                });
            }
            if (!Regex.IsMatch(record.Dent6, @"(^[0-9][0-9]$)|(^OO$)|(^$)"))
            {
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-290",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format de la dent associée à l'acte est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format de la dent est incorrect (valeur=" + record.Dent6 + ")",
                });
            }
            if (!Regex.IsMatch(record.Dent7, @"(^[0-9][0-9]$)|(^OO$)|(^$)"))
            {
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-300",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format de la dent associée à l'acte est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format de la dent est incorrect (valeur=" + record.Dent7 + ")",
                });
            }
            if (!Regex.IsMatch(record.Dent8, @"(^[0-9][0-9]$)|(^OO$)|(^$)"))
            {
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-310",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format de la dent associée à l'acte est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format de la dent est incorrect (valeur=" + record.Dent8 + ")",
                });
            }
            if (!Regex.IsMatch(record.Dent9, @"(^[0-9][0-9]$)|(^OO$)|(^$)"))
            {
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-320",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format de la dent associée à l'acte est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format de la dent est incorrect (valeur=" + record.Dent9 + ")",
                });
            }
            // The code follows M-240 plus ten per tooth after the first, so Dent10 gives 240 + 10
            // × 9 = M-330.
            if (!Regex.IsMatch(record.Dent10, @"(^[0-9][0-9]$)|(^OO$)|(^$)"))
            {
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-330",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format de la dent associée à l'acte est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format de la dent est incorrect (valeur=" + record.Dent10 + ")",
                });
            }
            if (!Regex.IsMatch(record.Dent11, @"(^[0-9][0-9]$)|(^OO$)|(^$)"))
            {
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-340",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format de la dent associée à l'acte est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format de la dent est incorrect (valeur=" + record.Dent11 + ")",
                });
            }
            if (!Regex.IsMatch(record.Dent12, @"(^[0-9][0-9]$)|(^OO$)|(^$)"))
            {
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-350",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format de la dent associée à l'acte est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format de la dent est incorrect (valeur=" + record.Dent12 + ")",
                });
            }
            if (!Regex.IsMatch(record.Dent13, @"(^[0-9][0-9]$)|(^OO$)|(^$)"))
            {
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-360",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format de la dent associée à l'acte est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format de la dent est incorrect (valeur=" + record.Dent13 + ")",
                });
            }
            if (!Regex.IsMatch(record.Dent14, @"(^[0-9][0-9]$)|(^OO$)|(^$)"))
            {
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-370",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format de la dent associée à l'acte est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format de la dent est incorrect (valeur=" + record.Dent14 + ")",
                });
            }
            if (!Regex.IsMatch(record.Dent15, @"(^[0-9][0-9]$)|(^OO$)|(^$)"))
            {
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-380",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format de la dent associée à l'acte est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format de la dent est incorrect (valeur=" + record.Dent15 + ")",
                });
            }
            // This is the last tooth check: Dent16 gives 240 + 10 × 15 = M-390, the highest code
            // this method can emit.
            if (!Regex.IsMatch(record.Dent16, @"(^[0-9][0-9]$)|(^OO$)|(^$)"))
            {
                isValid = false;
                errors.Add(new Error
                {
                    Type = nameof(Enumere.Fatal),
                    Code = "M-390",
                    Message = "Enregistrement " + record.TypeEnrgt + " : le format de la dent associée à l'acte est incorrect",
                    PlusInfos = "Enregistrement " + record.TypeEnrgt + " : le format de la dent est incorrect (valeur=" + record.Dent16 + ")",
                });
            }

            // Returns false when any helper returned false or any inline check failed. The list
            // then holds one entry per failed inline check plus whatever the helpers added.
            // Entries already in the list from earlier calls are left in place.
            return isValid;
        }
    }
}
