using SharedCommon;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace MsRsfMcoOqn.Controls
{
    /// <summary>
    /// Controle unitaire de chmap RSFOQN
    /// </summary>
    public partial class Controles
    {       
        /// <summary>
        /// Controle de FIN_SEJ (non cloisonné ANO)
        /// </summary>
        /// <param name="dateFinSej">Date de fin de sejour</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages d'erreur</param>
        /// <returns>Vrai = ok Faux = Pb</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnDateFinSejour(string dateFinSej, string typeEnrgt, string codeErreur, List<SharedCommon.Error> listeMsgErr)
        {
            bool res = true;
            DateTime tmp;
            // Only MM/dd/yyyy with the invariant culture and no surrounding spaces is accepted;
            // the date must exist, so 02/30/2024 fails. A null value fails the parse instead of
            // throwing.
            if (!DateTime.TryParseExact(dateFinSej, "MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out tmp))
            {
                res = false;
                // On failure the method adds one error to the caller's list and returns false; it
                // never clears the list, so errors from several checks pile up in one list.
                listeMsgErr.Add(new SharedCommon.Error { Type = "R", Code = codeErreur, Message = "Le champ " + typeEnrgt + " est non conforme au format attendu (Format : 'MM/dd/yyyy')", PlusInfos = "Le champ " + typeEnrgt + " doit être au format :'MM/dd/yyyy' = " + dateFinSej + ".rb" });
            }
            return res;
        }

        /// <summary>
        /// Controle de COD_ACTE (non cloisonné ANO)
        /// </summary>
        /// <param name="codeActe">Code de l'acte</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages d'erreur</param>
        /// <returns>Vrai = ok Faux = Pb</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnCodeActe(string codeActe, string typeEnrgt, string codeErreur, List<SharedCommon.Error> listeMsgErr)
        {
            bool res = true;
            // Exactly 7 characters from upper-case letters, digits and braces. Lower-case letters
            // fail.
            if (!Regex.IsMatch(codeActe, @"^[A-Z0-9{}]{7}$"))
            {
                res = false;
                listeMsgErr.Add(new SharedCommon.Error { Type = "R", Code = codeErreur, Message = "Le champ " + typeEnrgt + " est non conforme au format attendu (Code alphanumerique 7 caractères)", PlusInfos = "Le champ " + typeEnrgt + " doit contenir 7 caractères alphanumériques Majuscules = " + codeActe + ".rb" });
            }
            return res;
        }

        /// <summary>
        /// Controle de QTE (non cloisonné ANO)
        /// </summary>
        /// <param name="qte">Quantité</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="digit">Nb digit autorisé</param>
        /// <param name="listeMsgErr">Liste des messages d'erreur</param>
        /// <returns>Vrai = ok Faux = Pb</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnQuantite(string qte, string typeEnrgt, string codeErreur, Int32 digit, List<SharedCommon.Error> listeMsgErr)
        {
            bool res = true;
            // The digit count sets how many characters may follow the leading 1–9, so the total
            // length is at most digit + 1 and zero is rejected: digit = 2 accepts "1" to "999".
            string champ = @"^[1-9][0-9]{0," + digit.ToString() + "}$";

            if (!Regex.IsMatch(qte, champ))
            {
                res = false;
                // The detail text puts the checked value itself after "entre 1 et", not an upper
                // bound.
                listeMsgErr.Add(new SharedCommon.Error { Type = "R", Code = codeErreur, Message = "Le champ " + typeEnrgt + " est non conforme au format attendu (Code numérique de longueur variable maxi 9 caractères)", PlusInfos = "Le champ " + typeEnrgt + " doit être un nombre numérique entier compris entre 1 et " + qte + ".rb" });
            }
            return res;
        }

        /// <summary>
        /// Controle de COEFD, COEFP (non cloisonné ANO)
        /// </summary>
        /// <param name="coeff">Coeff</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages d'erreur</param>
        /// <returns>Vrai = ok Faux = Pb</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnCoeff(string coeff, string typeEnrgt, string codeErreur, List<SharedCommon.Error> listeMsgErr)
        {
            bool res = true;
            string champ = string.Empty;
            // Only record types "836" and "834" get a pattern. Any other type leaves the empty
            // pattern, which matches any string, so the check passes.
            if (typeEnrgt == "836") //D
            {
                // Type 836 needs three digits not starting with 0 (100–999); type 834 below allows
                // 000–999.
                champ = @"^[1-9][0-9]{2}$";
            }
            else if (typeEnrgt == "834") //P
            {
                champ = @"^[0-9]{3}$";
            }
            if (!Regex.IsMatch(coeff, champ))
            {
                res = false;
                listeMsgErr.Add(new SharedCommon.Error { Type = "R", Code = codeErreur, Message = "Le champ " + typeEnrgt + " est non conforme au format attendu (Code numérique entier 3 caractères)", PlusInfos = "Le champ " + typeEnrgt + " doit être sur 3 caractères non signés = " + coeff + ".rb" });
            }
            return res;
        }

        /// <summary>
        /// Controle de COEF_MCO (non cloisonné ANO)
        /// </summary>
        /// <param name="coeffMCO">Coeff</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages d'erreur</param>
        /// <returns>Vrai = ok Faux = Pb</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnCoeffMCO(string coeffMCO, string typeEnrgt, string codeErreur, List<SharedCommon.Error> listeMsgErr)
        {
            bool res = true;            
            // Three digits with no leading zero, so 100–999 only, whatever the record type.
            if (!Regex.IsMatch(coeffMCO, @"^[1-9][0-9]{2}$"))
            {
                res = false;
                listeMsgErr.Add(new SharedCommon.Error { Type = "R", Code = codeErreur, Message = "Le champ " + typeEnrgt + " est non conforme au format attendu (Code numérique entier 3 caractères)", PlusInfos = "Le champ " + typeEnrgt + " doit être sur 3 caractères non signés = " + coeffMCO + ".rb" });
            }
            return res;
        }

        /// <summary>
        /// Controle de PRIX_UNIT (non cloisonné ANO)
        /// </summary>
        /// <param name="prixUnit">Prix unitaire</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages d'erreur</param>
        /// <returns>Vrai = ok Faux = Pb</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnPrixUnit(string prixUnit, string typeEnrgt, string codeErreur, List<SharedCommon.Error> listeMsgErr)
        {
            bool res = true;
            // A whole part of 0, or 1 to 9 digits with no leading zero, then a dot and exactly two
            // decimals: "0.50", "5.00" and "10.00" pass, "05.00" fails.
            if (!Regex.IsMatch(prixUnit, @"^([1-9][0-9]{0,8}|0)\.[0-9]{2}$"))
            {
                res = false;
                listeMsgErr.Add(new SharedCommon.Error { Type = "R", Code = codeErreur, Message = "Le champ " + typeEnrgt + " est non conforme au format attendu (Code numérique de longueur variable maxi 11 caractères)", PlusInfos = "Le champ " + typeEnrgt + " doit comporter entre 1 et 9 chiffres avant virgule puis suivi de 2 chiffres après la virgule = " + prixUnit + ".rb" });
            }
            return res;
        }

        /// <summary>
        /// Controle de MNT_BASE_REMB (non cloisonné ANO)
        /// </summary>
        /// <param name="mntBaseRemb">Montant base remboursement</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages d'erreur</param>
        /// <returns>Vrai = ok Faux = Pb</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnMntBaseRemb(string mntBaseRemb, string typeEnrgt, string codeErreur, List<SharedCommon.Error> listeMsgErr)
        {
            bool res = true;
            string champ = string.Empty;
            if (typeEnrgt == "836") //D
            {
                // Type 836 needs a minus sign, exactly 8 digits, a dot and 2 decimals:
                // "-00012345.67" (12 characters). A positive amount fails for this type.
                champ = @"^[-]{1}[0-9]{8}\.[0-9]{2}$";
            }
            else if (typeEnrgt == "834") //P
            {
                // Type 834 uses the same unsigned pattern as the unit price, so negative amounts
                // fail for it.
                champ = @"^([1-9][0-9]{0,8}|0)\.[0-9]{2}$";
            }
            // With a type other than 836 or 834 the pattern stays empty and every value passes.
            if (!Regex.IsMatch(mntBaseRemb, champ))
            {
                res = false;
                listeMsgErr.Add(new SharedCommon.Error { Type = "R", Code = codeErreur, Message = "Le champ " + typeEnrgt + " est non conforme au format attendu (Code numérique de longueur variable maxi 12 caractères)", PlusInfos = "Le champ " + typeEnrgt + " doit comporter entre 1 et 9 chiffres avant virgule puis suivi de 2 chiffres après la virgule (MNT_BASE_REMB= -9999999.00) = " + mntBaseRemb + ".rb" });
            }
            return res;
        }

        /// <summary>
        /// Controle de TAUX_PREST (non cloisonné ANO)
        /// </summary>
        /// <param name="tauxPrest">Taux prestation</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages d'erreur</param>
        /// <returns>Vrai = ok Faux = Pb</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnTauxPrest(string tauxPrest, string typeEnrgt, string codeErreur, List<SharedCommon.Error> listeMsgErr)
        {
            bool res = true;
            // Accepts 0.00 to 1.99 with exactly two decimals, e.g. "0.80" or "1.00"; "1" and ".80"
            // fail.
            if (!Regex.IsMatch(tauxPrest, @"^(1)\.[0-9]{2}$|^(0)\.[0-9]{2}$"))
            {
                res = false;
                listeMsgErr.Add(new SharedCommon.Error { Type = "R", Code = codeErreur, Message = "Le champ " + typeEnrgt + " est non conforme au format attendu (Code numérique 4 caractères)", PlusInfos = "Le champ " + typeEnrgt + " doit être de la forme 0 ou 1 virgule 2 decimales = " + tauxPrest + ".rb" });
            }
            return res;
        }

        /// <summary>
        /// Controle de MNT_REMB_AMO (non cloisonné ANO)
        /// </summary>
        /// <param name="mntRembAMO">Montant remboursement AMO</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages d'erreur</param>
        /// <returns>Vrai = ok Faux = Pb</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnMntRembAMO(string mntRembAMO, string typeEnrgt, string codeErreur, List<SharedCommon.Error> listeMsgErr)
        {
            bool res = true;
            string champ = string.Empty;
            if (typeEnrgt == "836") //D
            {
                // Same signed 8-digit pattern as the other 836 amounts: "-00012345.67".
                champ = @"^[-]{1}[0-9]{8}\.[0-9]{2}$";
            }
            else if (typeEnrgt == "834") //P
            {
                champ = @"^([1-9][0-9]{0,8}|0)\.[0-9]{2}$";
            }
            // Types other than 836 and 834 keep the empty pattern and always pass.
            if (!Regex.IsMatch(mntRembAMO, champ))
            {
                res = false;
                listeMsgErr.Add(new SharedCommon.Error { Type = "R", Code = codeErreur, Message = "Le champ " + typeEnrgt + " est non conforme au format attendu (Code numérique de longueur variable maxi 12 caractères)", PlusInfos = "Le champ " + typeEnrgt + " doit comporter entre 1 et 9 chiffres avant virgule puis suivi de 2 chiffres après la virgule (MNT_REMB_AMO= -9999999.00) = " + mntRembAMO + ".rb" });
            }
            return res;
        }

        /// <summary>
        /// Controle de MNT_TOT_DEP (non cloisonné ANO)
        /// </summary>
        /// <param name="mntTotDep">Montant total dépense</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages d'erreur</param>
        /// <returns>Vrai = ok Faux = Pb</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnMntTotDep(string mntTotDep, string typeEnrgt, string codeErreur, List<SharedCommon.Error> listeMsgErr)
        {
            bool res = true;
            string champ = string.Empty;
            if (typeEnrgt == "836") //D
            {
                // Same rule pair as the other amounts: signed fixed width for 836, unsigned for
                // 834.
                champ = @"^[-]{1}[0-9]{8}\.[0-9]{2}$";
            }
            else if (typeEnrgt == "834") //P
            {
                champ = @"^([1-9][0-9]{0,8}|0)\.[0-9]{2}$";
            }
            // Types other than 836 and 834 keep the empty pattern and always pass.
            if (!Regex.IsMatch(mntTotDep, champ))
            {
                res = false;
                listeMsgErr.Add(new SharedCommon.Error { Type = "R", Code = codeErreur, Message = "Le champ " + typeEnrgt + " est non conforme au format attendu (Code numérique de longueur variable maxi 12 caractères)", PlusInfos = "Le champ " + typeEnrgt + " doit comporter entre 1 et 9 chiffres avant virgule puis suivi de 2 chiffres après la virgule (MNT_TOT_DEP= -9999999.00) = " + mntTotDep + ".rb" });
            }
            return res;
        }

        /// <summary>
        /// Controle de MNT_REMB_AMC (non cloisonné ANO)
        /// </summary>
        /// <param name="mntRembAMC">Montant remboursement AMC</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages d'erreur</param>
        /// <returns>Vrai = ok Faux = Pb</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnMntRembAMC(string mntRembAMC, string typeEnrgt, string codeErreur, List<SharedCommon.Error> listeMsgErr)
        {
            bool res = true;
            string champ = string.Empty;
            if (typeEnrgt == "836") //D
            {
                // Here 836 takes an unsigned decimal amount, and 834 the same unsigned amount
                // as the other 834 amounts.
                champ = @"^([1-9][0-9]{1,8}|0)\.[0-9]{2}$";
            }
            else if (typeEnrgt == "834") //P
            {
                champ = @"^([1-9][0-9]{0,8}|0)\.[0-9]{2}$";
            }
            // Types other than 836 and 834 keep the empty pattern and always pass.
            if (!Regex.IsMatch(mntRembAMC, champ))
            {
                res = false;
                listeMsgErr.Add(new SharedCommon.Error { Type = "R", Code = codeErreur, Message = "Le champ " + typeEnrgt + " est non conforme au format attendu (Code numérique de longueur variable maxi 12 caractères)", PlusInfos = "Le champ " + typeEnrgt + " doit comporter entre 1 et 9 chiffres avant virgule puis suivi de 2 chiffres après la virgule (MNT_REMB_AMC= -9999999.00) = " + mntRembAMC + ".rb" });
            }
            return res;
        }

        /// <summary>
        /// Controle de MNT_REMB_NOEMIE_RET (non cloisonné ANO)
        /// </summary>
        /// <param name="MntRembNoemieRet">Montant remboursement Noemie retour (!pseudonymisé)</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages d'erreur</param>
        /// <returns>Vrai = ok Faux = Pb</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnMntRembNoemieRet(string MntRembNoemieRet, string typeEnrgt, string codeErreur, List<SharedCommon.Error> listeMsgErr)
        {
            bool res = true;            
            // Always the signed fixed-width form whatever the type: minus, 8 digits, dot, 2
            // decimals.
            if (!Regex.IsMatch(MntRembNoemieRet, @"^[-]{1}[0-9]{8}\.[0-9]{2}$"))
            {
                res = false;
                listeMsgErr.Add(new SharedCommon.Error { Type = "R", Code = codeErreur, Message = "Le champ " + typeEnrgt + " est non conforme au format attendu (Code numérique de longueur variable maxi 12 caractères)", PlusInfos = "Le champ " + typeEnrgt + " doit comporter entre 1 et 9 chiffres avant virgule puis suivi de 2 chiffres après la virgule (MNT_REMB_NOEMIE_RET= 999999999.99) = " + MntRembNoemieRet + ".rb" });
            }
            return res;
        }

        /// <summary>
        /// Controle de NAT_OPE_NOEMIE_RET (non cloisonné ANO)
        /// </summary>
        /// <param name="NatOpeNoemieRet">Nature opé noemie retour (!pseudonymisé)</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages d'erreur</param>
        /// <returns>Vrai = ok Faux = Pb</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnNatOpeNoemieRet(string NatOpeNoemieRet, string typeEnrgt, string codeErreur, List<SharedCommon.Error> listeMsgErr)
        {
            bool res = true;
            // A single character among '1', ',' and '2'; inside brackets the comma is a literal,
            // so "," also matches.
            if (!Regex.IsMatch(NatOpeNoemieRet, @"^[1,2]$"))
            {
                res = false;
                listeMsgErr.Add(new SharedCommon.Error { Type = "R", Code = codeErreur, Message = "Le champ " + typeEnrgt + " est non conforme au format attendu (Code appartient aux valeurs 1 ou 2)", PlusInfos = "Le champ " + typeEnrgt + " doit avoir comme valeurs 1 ou 2  = " + NatOpeNoemieRet + ".rb" });
            }
            return res;
        }

        /// <summary>
        /// ControleRsfOqnDateActe
        /// </summary>
        /// <param name="dateActe">date de l'acte</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages d'erreur</param>
        /// <returns>Vrai = ok Faux = Pb</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfOqnDateActe(string dateActe, string typeEnrgt, string codeErreur, List<SharedCommon.Error> listeMsgErr)
        {
            bool res = true;
            DateTime tmp;
            if (!DateTime.TryParseExact(dateActe, "MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out tmp))
            {
                res = false;
                listeMsgErr.Add(new SharedCommon.Error { Type = "R", Code = codeErreur, Message = "Le champ " + typeEnrgt + " est non conforme au format attendu (Format : 'MM/dd/yyyy')", PlusInfos = "Le champ " + typeEnrgt + " doit être au format :'MM/dd/yyyy' = " + dateActe + ".rb" });
            }
            return res;
        }

        /// <summary>
        /// Retourne l'âge entre 2 dates (ddMMyyyy) : années sur 3 caractères puis jours sur 5 caractères
        /// </summary>
        /// <param name="dateReference">date de référence</param>
        /// <param name="dateNaissance">date de naissance</param>
        /// <returns>l'âge en années ou, à défaut, en jours</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]        
        private static string ComputeAge(string dateReference, string dateNaissance)
        {
            // Returns 8 characters: 3 for whole years, then 5 for days, used only when the age in
            // whole years is zero. Both inputs are read as ddMMyyyy by position, so "15032020" is
            // day 15, month 3, year 2020.
            string nbJours = string.Empty;
            try
            {                
                // A string shorter than 8 characters, non-digit text or an impossible date such as
                // day 31 in month 2 throws here and falls to the catch, which returns "00000000".
                DateTime d1 = new DateTime(Convert.ToInt32(dateNaissance.Substring(4, 4)), Convert.ToInt32(dateNaissance.Substring(2, 2)), Convert.ToInt32(dateNaissance.Substring(0, 2)));
                DateTime d2 = new DateTime(Convert.ToInt32(dateReference.Substring(4, 4)), Convert.ToInt32(dateReference.Substring(2, 2)), Convert.ToInt32(dateReference.Substring(0, 2)));
                // Year difference, reduced by one below if the birthday has not yet come in the
                // reference year: born 20/06/2000, reference 10/06/2024 gives 24 - 1 = 23.
                int ageEnAnnee = d2.Year - d1.Year;
                if (d2.Month < d1.Month || (d2.Month == d1.Month && d2.Day < d1.Day))
                {
                    ageEnAnnee--;
                }
                // Caps the output at 999 years so the year part never passes three characters; the
                // result is "+99900000".
                if (ageEnAnnee > 999)
                { 
                    nbJours = "+999" + string.Empty.PadLeft(5, '0');
                }
                else if (ageEnAnnee < 0)
                {
                    nbJours = string.Empty.PadLeft(8, '0');
                }
                else if (ageEnAnnee > 0)
                { 
                    nbJours = ageEnAnnee.ToString().PadLeft(3, '0') + string.Empty.PadLeft(5, '0');
                }
                else
                {                
                    // Reached only when the age is zero whole years. Duration() makes the day
                    // count positive whatever the order of the two dates.
                    TimeSpan ts = d1.Subtract(d2);
                    // Fewer than one whole year can still exceed 999 days only when the dates are
                    // far apart the other way, so the day part is replaced by the fixed "+99999"
                    // marker.
                    if (ts.Duration().TotalDays > 999)
                    {
                        nbJours = string.Empty.PadLeft(3, '0') + "+99999"; //Année inconnu et plus de 999 jours
                    }
                    else
                    {
                        // Both dates have no time part, so TotalDays is a whole number and prints
                        // without decimals: 45 days gives "000" then "00045".
                        nbJours = string.Empty.PadLeft(3, '0') + ts.Duration().TotalDays.ToString().PadLeft(5, '0');
                    }
                }
            }
            catch
            {                                    
                // Any parse or construction failure gives eight zeros instead of propagating.
                nbJours = string.Empty.PadLeft(8, '0');
            }
            return nbJours;            
        }

        /// <summary>
        /// Retourne le nb de jours entre 2 dates
        /// </summary>
        /// <param name="date1">date 1</param>
        /// <param name="date2">date 2</param>
        /// <returns>Le nb de jours entre les deux dates</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]        
        public string NbJoursEntre2Dates(string date1, string date2)
        {
            // Both dates must be MM/dd/yyyy; if either fails, the result is five spaces instead of
            // a number.
            DateTime tmp, tmp2;
            if (DateTime.TryParseExact(date1, "MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture,
                                       System.Globalization.DateTimeStyles.None, out tmp) && DateTime.TryParseExact(date2, "MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out tmp2))
            {
                // Positive when date2 is after date1: 01/01/2024 to 01/31/2024 gives 30.
                TimeSpan ts = tmp2 - tmp;
                Int32 nbJours = 0;
                // Clamped so the text fits five characters: -9999 is five characters with its
                // sign, and 99999 is five digits.
                if (ts.Days < -9999)
                {
                    nbJours = -9999;
                }
                else if (ts.Days > 99999)
                {
                    nbJours = 99999;
                }
                else
                {
                    nbJours = ts.Days;
                }
                // Right-aligned with spaces to width 5: 30 gives "   30".
                return nbJours.ToString().PadLeft(5);
            }
            else
            {
                return "".PadLeft(5);
            }
        }

        /// <summary>
        /// Controle de COD_RET (non cloisonné ANO)
        /// </summary>
        /// <param name="code">Code à contrôler</param>
        /// <param name="valeurParDefaut">Valeur retournée si le code n'est pas reconnu</param>
        /// <returns>le resultat controle du champ contrôlé</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string NormalizeSexCode(string code, string valeurParDefaut)
        {

            // "0", "00" and "000" pass through unchanged; any other code is replaced, so the
            // output is always "0", "00" or the default.
            string codOut = code;
            try
            {
                if (code != "0" && code != "00" && code != "000")
                {
                    // Case-insensitive: "v" and "V" both map to "0", "f" and "F" to "00";
                    // everything else, empty included, gives valeurParDefaut.
                    if ((code.ToUpper() != "V" && code.ToUpper() != "F"))
                    {
                        codOut = valeurParDefaut;
                    }
                    else
                    {
                        if (code.ToUpper() == "V")
                            codOut = "0";
                        else
                            codOut = "00";
                    }
                }
                return codOut;
            }
            catch (Exception e)
            {

                // A null code throws on ToUpper and lands here. The rethrow passes the inner
                // exception of the caught one, not the caught one itself, so it may be null.
                throw new Exception("Erreur lors du contrôle du champ C_CODRET " + Environment.NewLine, e.InnerException);
            }

        }
    }

}
