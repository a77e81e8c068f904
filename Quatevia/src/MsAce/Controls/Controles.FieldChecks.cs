/*
 * Validates individual fields of RSF ACE records, each public method checking one value and
 * reporting whether it is acceptable. Most checks test the raw string against an anchored regular
 * expression, the date check parses with an exact pattern, and the two FINESS reference checks
 * look the PMSI FINESS up in cacheManager and test its listFinessInfos entries with a predicate.
 * Every method starts from true and, on failure, appends one Error built from typeEnrgt and
 * codeErreur to the caller-supplied listeMsgErr and returns false. A caller can therefore run many
 * checks against one shared list and combine the boolean results.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using CacheManager.Core;
using MsAce.Domaine;
using SharedCommon;

namespace MsAce.Controls
{
    public partial class Controles
    {
        /// <summary>
        /// Confirms that finessPmsi exists in the cached FINESS reference and has at least one
        /// listFinessInfos entry accepted by MatchesMcoAndYear. The cache key is finessPmsi itself,
        /// read from a region whose name comes from StringTable. The NoInlining attribute, repeated
        /// on every method here, stops the JIT from inlining the method into its callers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceFinessPmsiReferentiel(string finessPmsi, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            var isValid = true;

            // The cast requires whatever the cache holds under this key and region to be a
            // FinessRef; a value of another type would throw InvalidCastException, while a miss
            // yields null and is handled just below.
            var finess = (FinessRef) cacheManager.Get(finessPmsi, StringTable.StringLookup.Lookup(42756));

            // A cache miss and an entry with no matching infos produce identical Type, Code,
            // Message and PlusInfos, so the error text does not tell the two cases apart.
            if (finess == null)
            {
                isValid = false;
                // PlusInfos repeats Message and appends the quoted FINESS value and infoSuffix, so
                // it is the text that identifies the offending value.
                listeMsgErr.Add(new Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = codeErreur,
                    Message = "L'enregistrement " + typeEnrgt + " a une erreur de référentiel finess",
                    PlusInfos = "L'enregistrement " + typeEnrgt + " a une erreur de référentiel finess '" + finessPmsi + StringTable.StringLookup.Lookup(1378) + infoSuffix
                });
            }
            else if (finess.listFinessInfos.Where(MatchesMcoAndYear).ToList().Count == 0)
            {
                // Reached when Where keeps no entry, which also covers an empty listFinessInfos.
                isValid = false;
                listeMsgErr.Add(new Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = codeErreur,
                    Message = "L'enregistrement " + typeEnrgt + " a une erreur de référentiel finess",
                    PlusInfos = "L'enregistrement " + typeEnrgt + " a une erreur de référentiel finess '" + finessPmsi + StringTable.StringLookup.Lookup(1378) + infoSuffix
                });
            }

            // Returns false exactly when one Error was appended above; the list is only added to,
            // so errors recorded by earlier checks stay in place.
            return isValid;
        }

        /// <summary>
        /// Format check: finessGeo must be exactly nine digits, so "123456789" passes while
        /// "12345678" or "12345678A" fails; the value is not trimmed, so padded input fails too.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceFormatFinessGeo(string finessGeo, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            var isValid = true;
            var gex = new Regex(@"^\d{9}$");

            // Regex.IsMatch throws ArgumentNullException for a null input, so in this and the
            // other regex checks a null field surfaces as an exception rather than as an Error
            // entry.
            if (!gex.IsMatch(finessGeo))
            {
                isValid = false;
                listeMsgErr.Add(new Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = codeErreur,
                    Message = "L'enregistrement "+typeEnrgt+" a une erreur de formatage des données dans le(s) champs FINESS",
                    PlusInfos = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs FINESS '" + finessGeo + "'"
                });
            }

            return isValid;
        }

        /// <summary>
        /// Checks that finessGeo is attached to finessPmsi: the PMSI entry is read from the same
        /// cache region as in ControleRsfAceFinessPmsiReferentiel, and its listFinessInfos must
        /// contain at least one item accepted by FinessGeoFilter.MatchesFinessGeo.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceRattachFinessGeo(string finessGeo, string finessPmsi, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            // The filter object carries finessGeo and a reference to this instance so that its
            // MatchesFinessGeo method can be handed to Where as a predicate; the error text reads
            // finessGeo back from it.
            var filter = new FinessGeoFilter { owner = this, finessGeo = finessGeo };
            var isValid = true;
            // The cast result is dereferenced directly: on a cache miss Get returns null and the
            // member access throws NullReferenceException, so finessPmsi must already be present
            // in the cache when this runs.
            var finessGeoFileValid = ((FinessRef)cacheManager.Get(finessPmsi, StringTable.StringLookup.Lookup(42756))).listFinessInfos.Where(filter.MatchesFinessGeo).ToList().Count != 0;

            if (!finessGeoFileValid)
            {
                isValid = false;
                listeMsgErr.Add(new Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = codeErreur,
                    Message = "L'enregistrement "+ typeEnrgt + "a une erreur de rattachement de finess dans le dossier",
                    PlusInfos = "L'enregistrement "+ typeEnrgt + " a une erreur de rattachement de finessGéographique '" + filter.finessGeo + "' dans le dossier '" + finessPmsi + StringTable.StringLookup.Lookup(1828) + infoSuffix
                });
            }

            return isValid;
        }

        /// <summary>
        /// Insured-person registration number: one to fifteen letters or digits with no padding, so
        /// "AB12" passes, while "" or a sixteen-character value fails.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceNumImmatAss(string numImmatAss, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            var isValid = true;
            var gex = new Regex(@"^[\d|a-z|A-Z]{1,15}$");

            if (!gex.IsMatch(numImmatAss))
            {
                isValid = false;
                listeMsgErr.Add(new Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = codeErreur,
                    Message = "L'enregistrement "+typeEnrgt+" a une erreur de formatage des données dans le(s) champs Numéro d'Immatriculation de l'assuré",
                    PlusInfos = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs Numéro d'Immatriculation de l'assuré '" + numImmatAss + "'"
                });
            }
            return isValid;
        }

        /// <summary>
        /// The key must be exactly two digits: "07" passes, "7" and "123" fail.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceCleImmatAss(string cleNumImmat, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            var isValid = true;
            var gex = new Regex(@"^[\d]{2}$");

            if (!gex.IsMatch(cleNumImmat))
            {
                isValid = false;
                listeMsgErr.Add(new Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = codeErreur,
                    Message = "L'enregistrement "+typeEnrgt+" a une erreur de formatage des données dans le(s) champs Clé du numéro d'immatriculation de l'assuré",
                    PlusInfos = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs Clé du numéro d'immatriculation de l'assuré '" + cleNumImmat + "'"
                });
            }
            return isValid;
        }

        /// <summary>
        /// Beneficiary rank is a single digit, "0" to "9"; "10" or an empty string fails.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceRangBenef(string rgBenef, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            var isValid = true;
            var gex = new Regex(@"^[\d]{1}$");

            if (!gex.IsMatch(rgBenef))
            {
                isValid = false;
                listeMsgErr.Add(new Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = codeErreur,
                    Message = "L'enregistrement "+typeEnrgt+" a une erreur de formatage des données dans le(s) champs Rang du bénéficiaire",
                    PlusInfos = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs Rang du bénéficiaire '" + rgBenef + "'"
                });
            }

            return isValid;
        }

        /// <summary>
        /// Entry number must be exactly nine digits, the same shape as the geographic FINESS check.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceNumEntree(string numEnt, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            var isValid = true;
            var gex = new Regex(@"^[\d]{9}$");

            if (!gex.IsMatch(numEnt))
            {
                isValid = false;
                listeMsgErr.Add(new Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = codeErreur,
                    Message = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs Numéro entrée du sejour MCO",
                    PlusInfos = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs Numéro entrée du sejour MCO '" + numEnt + "'"
                });
            }

            return isValid;
        }

        /// <summary>
        /// NIR check: three word characters (letters, digits or underscore) followed by one to
        /// twelve digits, so "ABC123" passes and, because \w also matches digits, "123456" passes
        /// as well, while "AB1" fails.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceNumImmatIndivid(string numImmatInd, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            var isValid = true;
            var gex = new Regex(@"^\w{3}\d{1,12}$");
            // Trim applies only to the test, so surrounding spaces are tolerated here, unlike most
            // other checks, and the untrimmed value is what PlusInfos echoes; a null value makes
            // Trim throw NullReferenceException.
            if (!gex.IsMatch(numImmatInd.Trim()))
            {
                isValid = false;
                listeMsgErr.Add(new Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = codeErreur,
                    Message = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs NIR",
                    PlusInfos = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs NIR '" + numImmatInd + "'"
                });
            }

            return isValid;
        }

        /// <summary>
        /// NIR key, trimmed before testing: one or two digits, so " 7 " and "07" pass and "123"
        /// fails.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceCleImmatIndivid(string cleNumImmatInd, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            var isValid = true;
            var gex = new Regex(@"^(\d){1,2}$");
            if (!gex.IsMatch(cleNumImmatInd.Trim()))
            {
                isValid = false;
                listeMsgErr.Add(new Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = codeErreur,
                    Message = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs clé du NIR",
                    PlusInfos = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs clé du NIR '" + cleNumImmatInd + "'"
                });
            }

            return isValid;
        }

        /// <summary>
        /// Zero to two letters or digits: an empty value passes, so the field may be blank, while
        /// "ABC" fails.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceJustifExoTM(string justifExoTM, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            var isValid = true;
            var gex = new Regex(@"^[\d|a-z|A-Z]{0,2}$");

            if (!gex.IsMatch(justifExoTM))
            {
                isValid = false;
                listeMsgErr.Add(new Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = codeErreur,
                    Message = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs Code portabilité / ROC / CMUC (ancien code) '"+ justifExoTM + "' ou hors plages autorisées",
                    PlusInfos = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs Code portabilité / ROC / CMUC (ancien code) '" + justifExoTM + "' ou hors plages autorisées de 'https://www.ameli.fr/accueil-de-la-cpam-haut-garonne/remplacer-ma-carte/vous-ou-vos-proches-relevez-dun-regime-en-particulier/dans-quelle-situation-etes-vous/'",
                });
            }

            return isValid;
        }

        /// <summary>
        /// Exactly two letters or digits, such as "07" or "AB"; unlike the previous check, a blank
        /// value fails.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceModeTrait(string modeTrait, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            var isValid = true;
            var gex = new Regex(@"^[\d|a-z|A-Z]{2}$");

            if (!gex.IsMatch(modeTrait))
            {
                isValid = false;
                listeMsgErr.Add(new Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = codeErreur,
                    Message = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs Mode de traitement de la facture ou de l'acte",
                    PlusInfos = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs Mode de traitement de la facture ou de l'acte '" + modeTrait + "'"
                });
            }

            return isValid;
        }

        /// <summary>
        /// Exactly three digits: "012" passes, "12" fails.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceDisciplPrest(string disciplPrest, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            var isValid = true;
            var gex = new Regex(@"^[\d]{3}$");

            if (!gex.IsMatch(disciplPrest))
            {
                isValid = false;
                listeMsgErr.Add(new Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = codeErreur,
                    Message = "L'enregistrement "+typeEnrgt+" a une erreur de formatage des données dans le(s) champs Code discipline des soins",
                    PlusInfos = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs Code discipline des soins '" + disciplPrest + "'"
                });
            }

            return isValid;
        }

        /// <summary>
        /// TryParseExact with the pattern yyyyMMdd under the invariant culture, so only eight-digit
        /// dates in year, month, day order are accepted.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceDateSoins(string dateSoins, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            var isValid = true;
            // A null or empty value, month 13, a day past the end of its month, separators or any
            // surrounding whitespace (DateTimeStyles.None allows none) all make TryParseExact
            // return false and record the error.
            if (!DateTime.TryParseExact(dateSoins, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var dtSoin))
            {
                isValid = false;
                listeMsgErr.Add(new Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = codeErreur,
                    Message = "L'enregistrement "+typeEnrgt+" a une erreur de formatage des données dans le(s) champs Date de début d'exécution des soins",
                    PlusInfos = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs Date de début d'exécution des soins '" + dateSoins+"', le format attendu est 'AAAAMMJJ'"
                });
            }

            return isValid;
        }

        /// <summary>
        /// Up to seven word characters: an empty value and "ABCD123" pass, while a hyphen or an
        /// eighth character fails.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceCodeActe(string codeActe, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            var isValid = true;
            var gex = new Regex(@"^\w{0,7}$");

            if (!gex.IsMatch(codeActe))
            {
                isValid = false;
                listeMsgErr.Add(new Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = codeErreur,
                    Message = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs Nomenclature du codage des actes médicaux",
                    PlusInfos = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs Nomenclature du codage des actes médicaux '" + codeActe + "'"
                });
            }

            return isValid;
        }

        /// <summary>
        /// The maximum length comes from digit, which is spliced into the pattern, so digit = 3
        /// gives ^[\d]{1,3}$, under which "12" passes and "1234" or "" fails.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceQuantite(string qte, string typeEnrgt, string codeErreur, int digit, List<Error> listeMsgErr)
        {
            var isValid = true;
            // digit must be at least 1; with 0 the quantifier becomes {1,0}, and the Regex
            // constructor throws ArgumentException before any value is tested.
            var pattern = @"^[\d]{1," + digit.ToString() + @"}$";
            var gex = new Regex(pattern);

            if (!gex.IsMatch(qte))
            {
                isValid = false;
                listeMsgErr.Add(new Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = codeErreur,
                    Message = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs Quantité",
                    PlusInfos = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs Quantité '" + qte + "'"
                });
            }

            return isValid;
        }

        /// <summary>
        /// One to four digits, a comma, then exactly one digit: "12,5" passes, but "12.5", "12,50",
        /// "12345,0" and a value with no comma fail.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceCoeff(string coeff, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            var isValid = true;
            // The decimal separator is a literal comma, so values formatted with a point, as the
            // invariant culture prints them, are rejected.
            var gex = new Regex(@"^[\d|0]{1,4},[\d|0]{1}$");

            if (!gex.IsMatch(coeff))
            {
                isValid = false;
                listeMsgErr.Add(new Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = codeErreur,
                    Message = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs Coefficient ou montant des honoraires à 1 chiffre après la virgule (séparateur décimal = virgule)",
                    PlusInfos = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs Coefficient ou montant des honoraires à 1 chiffre après la virgule (séparateur décimal = virgule) '" + coeff + "'"
                });
            }

            return isValid;
        }

        /// <summary>
        /// Like the coefficient check but with one or two decimals: "1234,56" and "12,5" pass,
        /// while "1234,567", "12345,00" and "1234" fail.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceCoeffMCO(string coeffMCO, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            var isValid = true;
            var gex = new Regex(@"^[\d|0]{1,4},[\d|0]{1,2}$");

            if (!gex.IsMatch(coeffMCO))
            {
                isValid = false;
                listeMsgErr.Add(new Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = codeErreur,
                    Message = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs Recette MCO (Prix de vente HT de la spécialité) le format attendu est 'NNNN,CC'",
                    PlusInfos = "L'enregistrement " + typeEnrgt + " a une erreur de formatage des données dans le(s) champs Recette MCO (Prix de vente HT de la spécialité) '" + coeffMCO + "'"
                });
            }

            // Returns true unless the single format test above failed, in which case one Error has
            // been appended.
            return isValid;
        }
    }
}
