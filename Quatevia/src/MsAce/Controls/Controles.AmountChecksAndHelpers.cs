/*
 * Validates fixed-width fields of the act file records and supplies generic formatting helpers for
 * dates, flags and organization codes. Each Controle method tests one raw field against a
 * digits-or-spaces pattern of a set length; on failure it appends a single Error built from
 * resource fragments to the caller's list and returns false, so one shared list can gather the
 * errors of many calls. The date helpers read ddMMyyyy strings and return fixed-width text: six
 * characters for an age and five for a day count. The methods keep no state between calls and only
 * read resources and the string lookup table.
 */
using SharedCommon;
using SharedDipMcoDgf;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;

namespace MsAce.Controls
{
    public partial class Controles
    {
        #region fichier des actes du RSFAcE

        #region prix unit
        /// <summary>
        /// contrôle du prix unitaire
        /// </summary>
        /// <param name="prixUnit">prix unitaire</param>
        /// <param name="typeEnrgt">type d'enregistrement</param>
        /// <param name="codeErreur">code de l'erreur</param>
        /// <param name="listeMsgErr">liste des erreurs</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAcePrixUnit(string prixUnit, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            bool estValide = true;
            // The field must be exactly six characters, each a digit or a space: "001250" and "
            // 1250" pass, while "1250" (too short) and "12.50 " (dot) fail. Regex.IsMatch throws
            // ArgumentNullException on a null value, so the caller must pass a string.
            if (!Regex.IsMatch(prixUnit, @"^(0| |[0-9]){6}$"))
            {
                estValide = false;
                // Message names the record type and the field at fault; PlusInfos repeats the
                // record type and inserts the rejected raw value between resource fragments, so
                // the report shows exactly what was read.
                listeMsgErr.Add(new Error
                {
                    Type = "Error",
                    Code = codeErreur,
                    Message = cRessources.ResourceManager.GetString("MesartDeb") + typeEnrgt + cRessources.ResourceManager.GetString("MesPrixUnit"),
                    PlusInfos = cRessources.ResourceManager.GetString("MesartDeb") + typeEnrgt + cRessources.ResourceManager.GetString("MesQualif") + prixUnit + cRessources.ResourceManager.GetString("MesPT")
                });
            }
            return (estValide);
        }
        #endregion

        #region mnt base remb
        /// <summary>
        /// contrôle du montant de la base de remboursement
        /// </summary>
        /// <param name="mntBaseRemb">montant de la base de remboursement</param>
        /// <param name="typeEnrgt">type d'enregistrement</param>
        /// <param name="codeErreur">code de l'erreur</param>
        /// <param name="listeMsgErr">liste des erreurs</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceMntBaseRemb(string mntBaseRemb, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            bool estValide = true;
            // Nine characters of digits or spaces: "000012345" passes, and "12345" fails on length
            // alone.
            if (!Regex.IsMatch(mntBaseRemb, @"^(0| |[0-9]){9}$"))
            {
                estValide = false;
                listeMsgErr.Add(new Error
                {
                    Type = "Error",
                    Code = codeErreur,
                    Message = cRessources.ResourceManager.GetString("MesartDeb") + typeEnrgt + cRessources.ResourceManager.GetString("MesBaseRemb"),
                    PlusInfos = cRessources.ResourceManager.GetString("MesartDeb") + typeEnrgt + cRessources.ResourceManager.GetString("MesQualif") + mntBaseRemb + cRessources.ResourceManager.GetString("MesPT")
                });
            }
            return (estValide);
        }
        #endregion

        #region taux prest
        /// <summary>
        /// contrôle du taux de prestation
        /// </summary>
        /// <param name="tauxPrest">taux de prestation</param>
        /// <param name="typeEnrgt">type d'enregistrement</param>
        /// <param name="codeErreur">code de l'erreur</param>
        /// <param name="listeMsgErr">liste des erreurs</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceTauxPrest(string tauxPrest, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            bool estValide = true;
            // Three characters of digits or spaces, so "100" and " 80" pass, while "1000" or "8%"
            // fail.
            if (!Regex.IsMatch(tauxPrest, @"^(0| |[0-9]){3}$"))
            {
                estValide = false;
                listeMsgErr.Add(new Error
                {
                    Type = "Error",
                    Code = codeErreur,
                    Message = cRessources.ResourceManager.GetString("MesartDeb") + typeEnrgt + cRessources.ResourceManager.GetString("MesTaux"),
                    PlusInfos = cRessources.ResourceManager.GetString("MesartDeb") + typeEnrgt + cRessources.ResourceManager.GetString("MesQualif") + tauxPrest + cRessources.ResourceManager.GetString("MesPT")
                });
            }
            return (estValide);
        }
        #endregion

        #region mnt rembAmo
        /// <summary>
        /// contrôle du montant remboursé AMO
        /// </summary>
        /// <param name="mntRembAMO">montant remboursé AMO</param>
        /// <param name="typeEnrgt">type d'enregistrement</param>
        /// <param name="codeErreur">code de l'erreur</param>
        /// <param name="listeMsgErr">liste des erreurs</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceMntRembAMO(string mntRembAMO, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            bool estValide = true;
            // Same nine-character rule as the reimbursement base, checked on the AMO amount.
            if (!Regex.IsMatch(mntRembAMO, @"^(0| |[0-9]){9}$"))
            {
                estValide = false;
                listeMsgErr.Add(new Error
                {
                    Type = "Error",
                    Code = codeErreur,
                    Message = cRessources.ResourceManager.GetString("MesartDeb") + typeEnrgt + cRessources.ResourceManager.GetString("MesMntRembAMO"),
                    PlusInfos = cRessources.ResourceManager.GetString("MesartDeb") + typeEnrgt + cRessources.ResourceManager.GetString("MesQualif") + mntRembAMO + cRessources.ResourceManager.GetString("MesPT")
                });
            }
            return (estValide);
        }
        #endregion

        #region mnt tot dep
        /// <summary>
        /// contrôle du montant total des dépenses
        /// </summary>
        /// <param name="mntTotDep">montant total des dépenses</param>
        /// <param name="typeEnrgt">type d'enregistrement</param>
        /// <param name="codeErreur">code de l'erreur</param>
        /// <param name="listeMsgErr">liste des erreurs</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceMntTotDep(string mntTotDep, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            bool estValide = true;
            // Same nine-character digits-or-spaces rule, applied to the total expense amount.
            if (!Regex.IsMatch(mntTotDep, @"^(0| |[0-9]){9}$"))
            {
                estValide = false;
                listeMsgErr.Add(new Error
                {
                    Type = "Error",
                    Code = codeErreur,
                    Message = cRessources.ResourceManager.GetString("MesartDeb") + typeEnrgt + cRessources.ResourceManager.GetString("MesMntTotDep"),
                    PlusInfos = cRessources.ResourceManager.GetString("MesartDeb") + typeEnrgt + cRessources.ResourceManager.GetString("MesQualif") + mntTotDep + cRessources.ResourceManager.GetString("MesPT")
                });
            }
            return (estValide);
        }
        #endregion

        #region mnt rembAMC
        /// <summary>
        /// contrôle du montant remboursé AMC
        /// </summary>
        /// <param name="mntRembAMC">montant remboursé AMC</param>
        /// <param name="typeEnrgt">type d'enregistrement</param>
        /// <param name="codeErreur">code de l'erreur</param>
        /// <param name="listeMsgErr">liste des erreurs</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceMntRembAMC(string mntRembAMC, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            bool estValide = true;
            // The AMC amount allows six characters, not the nine of the other amounts, so a
            // nine-character value such as "000012345" is rejected here.
            if (!Regex.IsMatch(mntRembAMC, @"^(0| |[0-9]){6}$"))
            {
                estValide = false;
                listeMsgErr.Add(new Error
                {
                    Type = "Error",
                    Code = codeErreur,
                    Message = cRessources.ResourceManager.GetString("MesartDeb") + typeEnrgt + cRessources.ResourceManager.GetString("MesMntRembAMC"),
                    PlusInfos = cRessources.ResourceManager.GetString("MesartDeb") + typeEnrgt + cRessources.ResourceManager.GetString("MesQualif") + mntRembAMC + cRessources.ResourceManager.GetString("MesPT")
                });
            }
            return (estValide);
        }
        #endregion
        #endregion

        #region génériques
        #region age
        /// <summary>
        /// calcule l'âge du patient entre 2 dates
        /// </summary>
        /// <param name="date1">date de référence (ddMMyyyy)</param>
        /// <param name="date2">date de naissance (ddMMyyyy)</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FormatAgeBetweenDates(string date1, string date2)
        {
            string age = string.Empty;
            try
            {
                // Both inputs are cut as ddMMyyyy: characters 4–7 give the year, 2–3 the month and
                // 0–1 the day. A short, non-numeric or impossible date throws, and the catch then
                // returns six zeros.
                DateTime DtDeNaiss = new DateTime(Convert.ToInt32(date2.Substring(4, 4)), Convert.ToInt32(date2.Substring(2, 2)), Convert.ToInt32(date2.Substring(0, 2)));
                DateTime DtDuJour = new DateTime(Convert.ToInt32(date1.Substring(4, 4)), Convert.ToInt32(date1.Substring(2, 2)), Convert.ToInt32(date1.Substring(0, 2)));
                // The year difference is lowered by one when the anniversary is not yet reached.
                // With date1 15032024 and date2 20061990: 2024 − 1990 = 34, and March comes before
                // June, so the age is 33 and the result is "033000".
                int v_Age = DtDuJour.Year - DtDeNaiss.Year;
                if (DtDuJour.Month < DtDeNaiss.Month || (DtDuJour.Month == DtDeNaiss.Month && DtDuJour.Day < DtDeNaiss.Day))
                {
                    v_Age--;
                }
                // Over 999 years, the resource text is followed by three zeros; the total width
                // depends on that resource's length.
                if (v_Age > 999) //"999 ans"
                {
                    age = cRessources.ResourceManager.GetString("Mes999ANS") + string.Empty.PadLeft(3, '0');
                }
                else if (v_Age < 0)
                {
                    // A negative age, meaning the birth date is after the reference date, gives
                    // "000000".
                    age = string.Empty.PadLeft(6, '0');
                }
                else if (v_Age > 0)
                {
                    // The first three characters carry the years and the last three stay "000"; 7
                    // years gives "007000".
                    age = v_Age.ToString().PadLeft(3, '0') + string.Empty.PadLeft(3, '0');   //(3 caractères) + (3 caractères)
                }
                else //v_Age = 0
                {
                    // Under one year, the result is given in days. Duration makes the sign of the
                    // subtraction irrelevant, so the order of the two dates does not matter here.
                    TimeSpan interval = DtDeNaiss.Subtract(DtDuJour);
                    if (interval.Duration().TotalDays > 999) //"999 jours"
                    {
                        age = string.Empty.PadLeft(3, '0') + cRessources.ResourceManager.GetString("Mes999JOURS");
                    }
                    else
                    {
                        // The dates have no time part, so TotalDays is a whole number and prints
                        // without decimals: 45 days gives "000045", and the same day twice gives
                        // "000000".
                        age = string.Empty.PadLeft(3, '0') + interval.Duration().TotalDays.ToString().PadLeft(3, '0');
                    }
                }
            }
            catch
            {
                age = string.Empty.PadLeft(6, '0');
            }
            return (age);
        }
        #endregion

        #region  NbJoursEntre2Dates
        /// <summary>
        /// Returns the signed number of days from date1 to date2 as exactly five characters,
        /// right-aligned with spaces. If either date does not parse exactly as ddMMyyyy in the
        /// invariant culture, it returns five spaces.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string NbJoursEntre2Dates(string date1, string date2) //le format des 2 dates en entrée doit être "ddmmyyyy"
        {
            if (DateTime.TryParseExact(date1, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateBis1)
                && DateTime.TryParseExact(date2, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateBis2))
            {
                // The difference is positive when date2 is later: 01012024 to 31012024 gives 30,
                // returned as "   30".
                TimeSpan interval = dateBis2 - dateBis1;
                int resultat = 0;
                // The value is clamped to the range −9999 to 99999, so that both "-9999" and
                // "99999" fill the five-character width exactly.
                if (interval.Days < -9999) { resultat = -9999; }
                else if (interval.Days > 99999) { resultat = 99999; }
                else resultat = interval.Days;
                return resultat.ToString().PadLeft(5);
            }
            else
                return "".PadLeft(5);
        }
        #endregion

        #region cesarRenvCle
        /// <summary>
        /// renvoie la valeur normalisée de l'enregistrement ou, à défaut, la clé
        /// </summary>
        /// <param name="enrgt">valeur de l'enregistrement</param>
        /// <param name="Cle">clé renvoyée par défaut</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string cesarRenvCle(string enrgt, string Cle)
        {
            // Values "n", "0" and "1" pass through unchanged. "O" or "o" becomes "n". Any other
            // value, including uppercase "N", is replaced by Cle: "o" gives "n", and "N" or "X"
            // gives Cle. A null value fails at ToUpper and is raised again from the catch as a new
            // Exception.
            string reponse = enrgt;
            try
            {
                if (enrgt != "n" && enrgt != "0" && enrgt != "1")
                {
                    if (enrgt.ToUpper() != "O" && enrgt.ToUpper() != "1")
                        reponse = Cle;
                    else if (enrgt.ToUpper() == "O")
                        reponse = "n";
                    else
                        reponse = "0";
                }
                return (reponse);
            }
            catch (Exception ex)
            {
                throw new Exception("ERREUR - DEMO - " + Environment.NewLine, ex.InnerException);
            }
        }
        #endregion

        #region MapCodeToCategory
        /// <summary>
        /// calcule le code AMC
        /// </summary>
        /// <param name="codeOrg"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string MapCodeToCategory(string codeOrg)
        {
            // Prefixes are tested in order and the first match returns, so a code matching several
            // prefixes gets the earliest result. Several prefixes share the same category. When no
            // prefix matches, the result is the code's first two characters followed by a fixed
            // suffix. A code shorter than two characters then throws in Substring, and a null code
            // throws at StartsWith.
            if (codeOrg.StartsWith(StringTable.StringLookup.Lookup(6372)) || codeOrg.StartsWith(StringTable.StringLookup.Lookup(6382))) { return StringTable.StringLookup.Lookup(6392); }
            else if (codeOrg.StartsWith(StringTable.StringLookup.Lookup(6406)) || codeOrg.StartsWith(StringTable.StringLookup.Lookup(6416))) { return StringTable.StringLookup.Lookup(6426); }
            else if (codeOrg.StartsWith(StringTable.StringLookup.Lookup(6440))) { return StringTable.StringLookup.Lookup(6450); }
            else if (codeOrg.StartsWith(StringTable.StringLookup.Lookup(6464))) { return StringTable.StringLookup.Lookup(6474); }
            else if (codeOrg.StartsWith(StringTable.StringLookup.Lookup(6488))) { return StringTable.StringLookup.Lookup(6498); }
            else if (codeOrg.StartsWith(StringTable.StringLookup.Lookup(6512))) { return StringTable.StringLookup.Lookup(6522); }
            else if (codeOrg.StartsWith(StringTable.StringLookup.Lookup(6536))) { return StringTable.StringLookup.Lookup(6546); }
            else if (codeOrg.StartsWith(StringTable.StringLookup.Lookup(6560))) { return StringTable.StringLookup.Lookup(6570); }
            else if (codeOrg.StartsWith(StringTable.StringLookup.Lookup(6584))) { return StringTable.StringLookup.Lookup(6594); }
            else if (codeOrg.StartsWith(StringTable.StringLookup.Lookup(6608))) { return StringTable.StringLookup.Lookup(6618); }
            else if (codeOrg.StartsWith(StringTable.StringLookup.Lookup(6632))) { return StringTable.StringLookup.Lookup(6642); }
            else if (codeOrg.StartsWith(StringTable.StringLookup.Lookup(6656))) { return StringTable.StringLookup.Lookup(6664); }
            else if (codeOrg.StartsWith(StringTable.StringLookup.Lookup(6678))) { return StringTable.StringLookup.Lookup(6664); }
            else if (codeOrg.StartsWith(StringTable.StringLookup.Lookup(6686))) { return StringTable.StringLookup.Lookup(6664); }
            else return (codeOrg.Substring(0, 2) + StringTable.StringLookup.Lookup(6284));
        }
        #endregion
        #endregion
    }
}
