/*
 * Turns raw act, CCAM and LPP lines into fixed-width records and checks the format of single
 * fields. Each format method parses its line with the TypeConverter registered for a record type.
 * It then writes a common header: ten blanks, one blank, the record type, the RUM number
 * zero-padded to three characters, the FINESS and nine blanks. After the header come that record's
 * fields, with each act date followed by its day offset from a stay date computed by
 * NbJoursEntre2Dates. Each check method returns true when its value passes, and on failure adds
 * one Error of Type "F" with the caller's codeErreur to the caller's list and returns false, so
 * several checks can report into the same list.
 */
#region Controles

using MsRsfMcoOqn.Domaine;
using SharedCommon;
using SharedRsfMcoOqn.Domaine;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;

namespace MsRsfMcoOqn.Controls
{

    public partial class Controles
    {
        #region Formatage actes

        /// <summary>
        /// Ligne codes actes P+d            
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string FormatActeRecord(string ligneCodesActesP, string dateDebutSejour, int numRUM)
        {
            // The converter registered for RsfL splits the raw line into named fields.
            // If the conversion does not produce an RsfL, the "as" cast gives null and
            // the first field access below throws.
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(RsfL));
            // One builder per call, so concurrent calls never share output; it is emptied in the
            // finally block whatever happens.
            StringBuilder sb = new StringBuilder();

            try
            {
                // Parsing sits inside the try, so a converter exception goes to the catch below
                // and the finally still clears the builder.
                RsfL vRsfActes = converter.ConvertFrom(ligneCodesActesP) as RsfL;

                //Identifiant
                sb.Append("".PadLeft(10));

                //Zone habituellement réservée aux enregt flux ADMI
                sb.Append(" ");

                //Code allocation
                sb.Append(vRsfActes.TypeEnrgt);
                // PadLeft only widens and never cuts: RUM 7 gives "007", but 1234 stays "1234" and
                // moves every later field one character to the right.
                sb.Append(numRUM.ToString().PadLeft(3, '0'));
                sb.Append(vRsfActes.FinessPmsi);

                // Nine blanks come between the FINESS and the act fields.
                sb.Append("".PadLeft(9));
                sb.Append(vRsfActes.RgBenef);
                sb.Append(vRsfActes.ModeTrait);
                // Right-aligned in three characters with blanks, so "12" becomes " 12"; a longer
                // value is kept whole.
                sb.Append(vRsfActes.DisciplPrest.PadLeft(3, ' '));

                // An empty date becomes eight blanks, so the act slot keeps its width even when it
                // is not filled.
                sb.Append(vRsfActes.DateActe1.PadLeft(8, ' '));
                // The day offset is appended exactly as NbJoursEntre2Dates returns it, with no
                // padding of its own.
                sb.Append(this.NbJoursEntre2Dates(dateDebutSejour, vRsfActes.DateActe1));
                // A one-digit quantity gets a leading zero, so "5" becomes "05".
                sb.Append(vRsfActes.Qte1.PadLeft(2, '0'));
                // The act code is left-aligned, with trailing blanks filling eight characters.
                sb.Append(vRsfActes.CodeActe1.PadRight(8, ' '));

                // Acts two to four repeat the slot layout of act one: date, offset, quantity,
                // code.
                sb.Append(vRsfActes.DateActe2.PadLeft(8, ' '));
                sb.Append(this.NbJoursEntre2Dates(dateDebutSejour, vRsfActes.DateActe2));
                sb.Append(vRsfActes.Qte2.PadLeft(2, '0'));
                sb.Append(vRsfActes.CodeActe2.PadRight(8, ' '));

                sb.Append(vRsfActes.DateActe3.PadLeft(8, ' '));
                sb.Append(this.NbJoursEntre2Dates(dateDebutSejour, vRsfActes.DateActe3));
                sb.Append(vRsfActes.Qte3.PadLeft(2, '0'));
                sb.Append(vRsfActes.CodeActe3.PadRight(8, ' '));

                sb.Append(vRsfActes.DateActe4.PadLeft(8, ' '));
                sb.Append(this.NbJoursEntre2Dates(dateDebutSejour, vRsfActes.DateActe4));
                sb.Append(vRsfActes.Qte4.PadLeft(2, '0'));
                sb.Append(vRsfActes.CodeActe4.PadRight(8, ' '));

                sb.Append(vRsfActes.DateActe5.PadLeft(8, ' '));
                // This offset is zero-padded to five characters, so an offset of "3" is written as
                // "00003".
                sb.Append(this.NbJoursEntre2Dates(dateDebutSejour, vRsfActes.DateActe5).PadLeft(5, '0'));
                sb.Append(vRsfActes.Qte5.PadLeft(2, '0'));
                sb.Append(vRsfActes.CodeActe5.PadRight(8, ' '));

                // ToString returns a new string, so clearing the builder in finally does not
                // change the value returned.
                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The finally block runs after the return value is built and also when an
                // exception leaves the method.
                sb.Clear();
                sb = null;
            }
        }

        /// <summary>
        /// Ligne codes actes CCAM
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string FormatCcamRecord(string ligneCodesActesCCAM, string dateEntreeVenue, int numRUM)
        {
            // The converter registered for RsfM parses the CCAM line. A result of any
            // other type leaves vRsfCcam null.
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(RsfM));
            // The builder follows the same lifetime as in the act format: created per call and
            // cleared in finally.
            StringBuilder sb = new StringBuilder();

            try
            {
                // A line that converts to a type other than RsfM leaves vRsfCcam null, and the
                // first field access throws.
                RsfM vRsfCcam = converter.ConvertFrom(ligneCodesActesCCAM) as RsfM;

                //Identifiant
                sb.Append("".PadLeft(10));

                //Zone habituellement réservée aux enregt flux ADMI
                sb.Append(" ");

                //Code allocation
                sb.Append(vRsfCcam.TypeEnrgt);
                // Same zero-padding of the RUM number as the act record; numbers above 999 widen
                // the record.
                sb.Append(numRUM.ToString().PadLeft(3, '0'));
                sb.Append(vRsfCcam.FinessPmsi);

                sb.Append("".PadLeft(9));
                // The CCAM act date is written as parsed, without padding, and its day offset is
                // measured from dateEntreeVenue.
                sb.Append(vRsfCcam.DateActe);
                sb.Append(this.NbJoursEntre2Dates(dateEntreeVenue, vRsfCcam.DateActe));
                sb.Append(vRsfCcam.ModeTrait);
                sb.Append(vRsfCcam.DisciplPrest.PadLeft(3, ' '));
                // The CCAM code is left-aligned in thirteen characters with trailing blanks.
                sb.Append(vRsfCcam.CodeCCAM.PadRight(13, ' '));
                // PadLeft(1, ' ') only changes an empty value, which becomes one blank; any
                // non-empty value is kept as it is.
                sb.Append(vRsfCcam.ExtDoc.PadLeft(1, ' '));

                // Activity and phase are written raw, so their width depends only on what the
                // parser produced.
                sb.Append(vRsfCcam.Activite);
                sb.Append(vRsfCcam.Phase);
                // Each of the four modifiers takes at least one character, and an empty modifier
                // becomes a blank.
                sb.Append(vRsfCcam.Modif1.PadLeft(1, ' '));
                sb.Append(vRsfCcam.Modif2.PadLeft(1, ' '));
                sb.Append(vRsfCcam.Modif3.PadLeft(1, ' '));
                sb.Append(vRsfCcam.Modif4.PadLeft(1, ' '));
                sb.Append(vRsfCcam.CodeAssActeNonPrevu.PadLeft(1, ' '));
                sb.Append(vRsfCcam.CodeRembSousCond.PadLeft(1, ' '));

                // Each of the sixteen tooth fields is right-aligned in two characters: "8" gives "
                // 8", and empty gives two blanks.
                sb.Append(vRsfCcam.Dent1.PadLeft(2, ' '));
                sb.Append(vRsfCcam.Dent2.PadLeft(2, ' '));
                sb.Append(vRsfCcam.Dent3.PadLeft(2, ' '));
                sb.Append(vRsfCcam.Dent4.PadLeft(2, ' '));
                sb.Append(vRsfCcam.Dent5.PadLeft(2, ' '));
                sb.Append(vRsfCcam.Dent6.PadLeft(2, ' '));
                sb.Append(vRsfCcam.Dent7.PadLeft(2, ' '));
                sb.Append(vRsfCcam.Dent8.PadLeft(2, ' '));
                sb.Append(vRsfCcam.Dent9.PadLeft(2, ' '));
                sb.Append(vRsfCcam.Dent10.PadLeft(2, ' '));
                sb.Append(vRsfCcam.Dent11.PadLeft(2, ' '));
                sb.Append(vRsfCcam.Dent12.PadLeft(2, ' '));
                sb.Append(vRsfCcam.Dent13.PadLeft(2, ' '));
                sb.Append(vRsfCcam.Dent14.PadLeft(2, ' '));
                sb.Append(vRsfCcam.Dent15.PadLeft(2, ' '));
                sb.Append(vRsfCcam.Dent16.PadLeft(2, ' '));

                // The returned string is complete before the finally block clears the builder.
                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                sb.Clear();
                sb = null;
            }
        }
        #endregion

        #region Formatage LPP

        /// <summary>
        /// Builds the LPP record. After the common header it writes the LPP start date with its
        /// offset, the code, the quantity and the tariff, then four amounts, all parsed from the
        /// RsfP line.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string FormatLppRecord(string ligneCodesActesLPP, string dateDebutSejour, int numRUM)
        {
            // The converter registered for RsfP parses the LPP line, following the same
            // pattern as the act formats.
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(RsfP));
            // Same builder pattern as the act formats: one instance per call, cleared in finally.
            StringBuilder sb = new StringBuilder();

            try
            {
                // A result that is not an RsfP leaves vRsfLpp null, and the field accesses that
                // follow throw.
                RsfP vRsfLpp = converter.ConvertFrom(ligneCodesActesLPP) as RsfP;

                //Identifiant
                sb.Append("".PadLeft(10));

                //Zone habituellement réservée aux enregt flux ADMI
                sb.Append(" ");

                //Code allocation
                sb.Append(vRsfLpp.TypeEnrgt);
                sb.Append(numRUM.ToString().PadLeft(3, '0'));
                sb.Append(vRsfLpp.FinessPmsi);

                sb.Append("".PadLeft(9));
                // The date taken from the LPP line is followed by its day offset from the
                // dateDebutSejour argument; when both dates are the same, the offset describes a
                // zero-day gap.
                sb.Append(vRsfLpp.DateDebSej);
                sb.Append(this.NbJoursEntre2Dates(dateDebutSejour, vRsfLpp.DateDebSej));
                // Unlike the CCAM code, the LPP code is right-aligned, with leading blanks filling
                // thirteen characters.
                sb.Append(vRsfLpp.CodeLPP.PadLeft(13, ' '));
                // Quantity and tariff are written unpadded, so their width comes from the
                // converter.
                sb.Append(vRsfLpp.Qte);
                sb.Append(vRsfLpp.TarifLPP);

                // The four amounts are also appended raw, one after another, with no separators.
                sb.Append(vRsfLpp.MntTotFact);
                sb.Append(vRsfLpp.PrixAchatUnit);
                sb.Append(vRsfLpp.MntUnitIndem);
                sb.Append(vRsfLpp.MntTotIndem);

                // The record is returned before finally runs, so clearing the builder does not
                // affect it.
                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                sb.Clear();
                sb = null;
            }
        }
        #endregion

        #region Controles de format

        /// <summary>
        /// Contrôle du FINESS PMSI emetteur de la l'envoi
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnFormatFinessPmsi(string finessPmsi, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            // The flag starts true and is only set to false in the failure branch, so the method
            // returns true when no Error is added.
            bool isControleFormat = true;

            // Exactly nine ASCII digits are required: "12345678" and "1234567890" fail, and a null
            // value makes Regex.IsMatch throw ArgumentNullException.
            if (!Regex.IsMatch(finessPmsi, "^[0-9]{9,9}$"))
            {
                isControleFormat = false;
                // PlusInfos repeats the record type and the rejected value so the error can be
                // traced back to its line.
                listeMsgErr.Add(new Error()
                {
                    Type = "F",
                    Code = codeErreur,
                    Message = "Type enr. '" + typeEnrgt + "' : FINESS PMSI incoherent",
                    PlusInfos = "Type d'enregistrement : " + typeEnrgt + " | Finess PMSI : " + finessPmsi + " | Nb caractères attendus = 9, composé de chiffres uniquement."
                });
            }

            // The returned flag tells the caller whether an Error was added by this call.
            return isControleFormat;
        }

        /// <summary>
        /// Contrôle de l'existence du FINESS PMSI emetteur de la l'envoi dans le Referentiel
        /// Il s'agit ici du contrôle sur le Finess établissement PMSI et pour lequel l'activité le dernier jour s'est produit au cours de la période d'envoi
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnFinessPmsiReferentiel(string finessPmsi, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            // The lookup below reads the FINESS from the cache under the "Finess" key; a null
            // result means it is unknown there.
            bool isControleFormat = true;

            //Récupération de l'objet Finess concerné à partir du Finess en entrée
            FinessRef vFinessRef = (FinessRef)cacheManager.Get(finessPmsi, "Finess");

            //Controle Existence du Finess dans la liste des Finess du référentiel PMSI
            if (vFinessRef == null)
            {
                // When the FINESS is absent from the cache, the period check below is skipped and
                // one Error is added.
                isControleFormat = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "F",
                    Code = codeErreur,
                    Message = "Type enr. '" + typeEnrgt + "' : FINESS PMSI inexistant",
                    PlusInfos = "Type d'enregistrement : " + typeEnrgt + " | Finess PMSI non trouve dans le referentiel : " + finessPmsi + " !. " + currentYear
                });
            }
            else
            {
                //Controle de la période d'activité du Finess établissement PMSI
                List<FinessInfos> vListFinessInfos = vFinessRef.listFinessInfos.Where(IsMatchingFiness).ToList();
                // Only entries accepted by IsMatchingFiness count. When none match, the same
                // message as for a missing FINESS is added, so callers cannot tell the two cases
                // apart from the Error.
                if (vListFinessInfos.Count() == 0)
                {
                    // At most one Error is added per call, because the two failure branches
                    // exclude each other.
                    isControleFormat = false;
                    listeMsgErr.Add(new Error()
                    {
                        Type = "F",
                        Code = codeErreur,
                        Message = "Type enr. '" + typeEnrgt + "' : FINESS PMSI inexistant",
                        PlusInfos = "Type d'enregistrement : " + typeEnrgt + " | Finess PMSI non trouve dans le referentiel : " + finessPmsi + " !. " + currentYear
                    });
                }
            }

            // True only when the FINESS exists in the cache and has at least one matching entry.
            return isControleFormat;
        }

        /// <summary>
        /// Contrôle du format du NumRss
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnNumRss(string numRss, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            // Between one and twenty-two ASCII letters of either case or digits: an empty value
            // fails, and so do blanks or punctuation.
            bool isControleFormat = true;

            //Correspondance avec une expression rationnelle
            if (!Regex.IsMatch(numRss, "^[a-zA-Z0-9]{1,22}$"))
            {
                // On failure the untouched value is copied into PlusInfos.
                isControleFormat = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "F",
                    Code = codeErreur,
                    Message = "Type enr. '" + typeEnrgt + "' : NUM_RSS incoherent",
                    PlusInfos = "Type d'enregistrement : " + typeEnrgt + " | NUM_RSS = " + numRss + " | Nb caractères attendus = de 1 à 22, composé de chiffres et de lettres majuscule(s) uniquement."
                });
            }

            return isControleFormat;
        }

        /// <summary>
        /// Contrôle du format du NumImmatAss
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnNumImmatAss(string numImmatAss, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            // Same rule as NumRss: one to twenty-two letters of either case or digits, with no
            // trimming, so a trailing blank fails.
            bool isControleFormat = true;

            //Correspondance avec une expression rationnelle
            if (!Regex.IsMatch(numImmatAss, "^[a-zA-Z0-9]{1,22}$"))
            {
                isControleFormat = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "F",
                    Code = codeErreur,
                    Message = "Type enr. '" + typeEnrgt + "' : NUM_IMMAT_ASS incoherent",
                    PlusInfos = "Type d'enregistrement : " + typeEnrgt + " | NUM_IMMAT_ASS = " + numImmatAss + " | Nb caractères attendus = de 1 à 22, composé de chiffres et de lettres majuscule(s) uniquement."
                });
            }

            return isControleFormat;
        }

        /// <summary>
        /// Contrôle du format du CleImmatAss
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnCleImmatAss(string cleNumImmatAss, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            // The value is not trimmed and may be empty: "" and "07" pass, while " 7" and "123"
            // fail.
            bool isControleFormat = true;

            //Correspondance avec une expression rationnelle
            if (!Regex.IsMatch(cleNumImmatAss, "^[0-9]{0,2}$"))
            {
                isControleFormat = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "F",
                    Code = codeErreur,
                    Message = "Type enr. '" + typeEnrgt + "' : CLE_IMMAT_ASS incoherent",
                    PlusInfos = "Type d'enregistrement : " + typeEnrgt + " | CLE_IMMAT_ASS = " + cleNumImmatAss + " | Nb caractères attendus = de 0 à 2, composé de chiffres uniquement."
                });
            }

            return isControleFormat;
        }

        /// <summary>
        /// Contrôle du format du RangBenef
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnRangBenef(string rgBenef, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            // Empty or one digit: "" and "3" pass, while "12" and a blank fail.
            bool isControleFormat = true;

            //Correspondance avec une expression rationnelle
            if (!Regex.IsMatch(rgBenef, "^[0-9]{0,1}$"))
            {
                isControleFormat = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "F",
                    Code = codeErreur,
                    Message = "Type enr. '" + typeEnrgt + "' : Rang du Benef. incoherent. ",
                    PlusInfos = "Type d'enregistrement : " + typeEnrgt + " | Rang du Benef. = " + rgBenef + " | Nb caractères attendus = de 0 à 1, composé de chiffres uniquement."
                });
            }

            return isControleFormat;
        }

        /// <summary>
        /// Contrôle du format du NumFacture
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnNumFacture(string numFacture, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            bool isControleFormat = true;

            // Exactly ten letters, digits or blanks, but ten blanks are rejected first. "AB12
            // " passes, and when the value is all blanks the regex is not evaluated.
            if (numFacture == "          " || !Regex.IsMatch(numFacture, "^[a-zA-Z0-9 ]{10}$"))
            {
                isControleFormat = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "F",
                    Code = codeErreur,
                    Message = "Type enr. '" + typeEnrgt + "' : NUM_FACTURE incoherent.",
                    PlusInfos = "Type d'enregistrement : " + typeEnrgt + " | NUM_FACTURE = " + numFacture + " | Nb caractères attendus = 10, composé de chiffres et de lettres majuscule(s) uniquement."
                });
            }

            return isControleFormat;
        }

        /// <summary>
        /// Contrôle du format du NumImmatIndivid
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnNumImmatIndivid(string numImmatInd, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            // The value is trimmed before the match, so blank padding is ignored, but only
            // uppercase letters pass. A null value throws on Trim, and the message shows the
            // untrimmed value.
            bool isControleFormat = true;

            //Correspondance avec une expression rationnelle
            if (!Regex.IsMatch(numImmatInd.Trim(), "^[A-Z0-9]{1,13}$"))
            {
                isControleFormat = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "F",
                    Code = codeErreur,
                    Message = "Type enr. '" + typeEnrgt + "' : NUM_IMMAT_INDIVID incoherent",
                    PlusInfos = "Type d'enregistrement : " + typeEnrgt + " | NUM_IMMAT_INDIVID = " + numImmatInd + " | Nb caractères attendus = de 1 à 13, composé de chiffres et de lettres majuscule(s) uniquement."
                });
            }

            return isControleFormat;
        }

        /// <summary>
        /// Contrôle du format du CleImmatIndivid
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnCleImmatIndivid(string cleNumImmatInd, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            // Trimming first lets an all-blank key pass as empty, while "1 2" still fails because
            // of its inner blank.
            bool isControleFormat = true;

            //Correspondance avec une expression rationnelle
            if (!Regex.IsMatch(cleNumImmatInd.Trim(), "^[0-9]{0,2}$"))
            {
                isControleFormat = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "F",
                    Code = codeErreur,
                    Message = "Type enr. '" + typeEnrgt + "' : CLE_IMMAT_INDIVID incoherent",
                    PlusInfos = "Type d'enregistrement : " + typeEnrgt + " | CLE_IMMAT_INDIVID = " + cleNumImmatInd + " | Nb caractères attendus = de 0 à 2, composé de chiffres uniquement."
                });
            }

            return isControleFormat;
        }

        /// <summary>
        /// Contrôle du format du JustifExoTM
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnJustifExoTM(string justifExoTM, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            // The flag starts true and becomes false only when the pattern below rejects the
            // value.
            bool isControleFormat = true;

            // The value must be exactly two characters. Either the first is '0' or a blank and the
            // second is one of blank, 2, 4, 9, A, X or '-', or the first is one of 2, 4, 9, A, X or
            // '-' and the second is '0'. For example, "0A", "A0" and "  " match.
            if (!Regex.IsMatch(justifExoTM, "^([0 ][ 249AX-]{1}|[249AX-]0)$"))
            {
                isControleFormat = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "F",
                    Code = codeErreur,
                    Message = "Type enr. '" + typeEnrgt + "' : JUST_EXO_TM incoherente",
                    PlusInfos = "Type d'enregistrement : " + typeEnrgt + " | JUST_EXO_TM = " + justifExoTM + " | Valeurs autorisées : '0 ', '0 2', '0 4', '0 9', '0A', '0X', '0-', '  ', '20', '40', '90', 'A0', 'X0' ou '-0'"
                });
            }

            return isControleFormat;
        }

        // Contrôle du format du ModeTrait
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnModeTrait(string modeTrait, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            // Starts true and is cleared only when the value fails the single-letter pattern
            // below.
            bool isControleFormat = true;

            // Exactly one uppercase ASCII letter: "a", "" and "AB" fail.
            if (!Regex.IsMatch(modeTrait, "^[A-Z]{1}$"))
            {
                isControleFormat = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "F",
                    Code = codeErreur,
                    Message = "Type enr. '" + typeEnrgt + "' : Mode de traitem. incoherent",
                    PlusInfos = "Type d'enregistrement : " + typeEnrgt + " | Mode de traitem. = " + modeTrait + " | Nb caractères attendus = 1, composé d'une lettre majuscule uniquement."
                });
            }

            return isControleFormat;
        }

        // Contrôle du format de la DisciplPrest
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnDisciplPrest(string disciplPrest, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            // Starts true and is cleared only when the three-digit pattern below fails.
            bool isControleFormat = true;

            // Exactly three digits, with no trimming, so a blank-padded value such as " 12" fails.
            if (!Regex.IsMatch(disciplPrest, "^[0-9]{3}$"))
            {
                isControleFormat = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "F",
                    Code = codeErreur,
                    Message = "Type enr. '" + typeEnrgt + "' : Discipl. prest. incoherente",
                    PlusInfos = "Type d'enregistrement : " + typeEnrgt + " | Discipl. prest. = " + disciplPrest + " | Nb caractères attendus = 3, composé de chiffres uniquement."

                });
            }

            return isControleFormat;
        }

        /// <summary>
        /// Contrôle du format de la DateDebutSejour
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnDateDebutSejour(string dateDebSej, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            // The parsed date is discarded: only whether the text parses matters.
            bool isControleFormat = true;

            // The exact "yyyyMMdd" pattern with the invariant culture needs eight digits that form
            // a real calendar date. A separator or a day that its month does not have fails, and a
            // null value returns false instead of throwing.
            if (!DateTime.TryParseExact(dateDebSej, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime _))
            {
                isControleFormat = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "F",
                    Code = codeErreur,
                    Message = "Type enr. '" + typeEnrgt + "' : Date debut sejour incoherente",
                    PlusInfos = "Type d'enregistrement : " + typeEnrgt + " | Date debut sejour = " + dateDebSej + " | Format attendu : AAAAMMJJ"
                });
            }

            return isControleFormat;
        }

        /// <summary>
        /// Contrôle du format de la DateDebutSejour non renseignee (L02)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnDateDebutSejourNonRens(string dateDebSej, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            // Checks presence only; the date format is checked separately by
            // ControleRsfOqnDateDebutSejour.
            bool isControleFormat = true;

            // Null, empty and all-blank values are treated alike as not filled in.
            if (string.IsNullOrWhiteSpace(dateDebSej))
            {
                isControleFormat = false;
                // Message and PlusInfos carry the same text, since there is no value to report.
                listeMsgErr.Add(new Error()
                {
                    Type = "F",
                    Code = codeErreur,
                    Message = "Type enr. '" + typeEnrgt + "' : Date debut sejour non renseignée",
                    PlusInfos = "Type enr. '" + typeEnrgt + "' : Date debut sejour non renseignée"
                });
            }

            // True whenever any non-blank text is present, even if it is not a valid date.
            return isControleFormat;
        }
        #endregion
    }
}
#endregion
