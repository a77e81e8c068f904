using System;
using System.Collections.Generic;
using SharedCommon;
using System.Text.RegularExpressions;
using MsAceLamda.Domaine;
using System.Linq;
using CacheManager.Core;
using System.Runtime.CompilerServices;

namespace MsAceLamda.Controls
{
    public partial class Controles
    {
        #region ControleRsfAceFormatFinessPmsi

        /// <summary>
        /// Contrôle de la validité du format du champ FINESS
        /// </summary>
        /// <param name="finessPmsi"> Valeur à contrôler</param>
        /// <param name="typeEnrgt"> Type de l'enregistrement</param>
        /// <param name="codeErreur"> Code de l'erreur</param>
        /// <param name="listeMsgErr"> Liste des messages erreurs</param>
        /// <returns> La valeur est elle correcte ?</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean ControleRsfAceFormatFinessPmsi(String finessPmsi, String typeEnrgt, String codeErreur, List<Error> listeMsgErr)
        {
            // Each check follows the same contract: it returns true when the value is accepted.
            // Otherwise it returns false and appends exactly one ControlFlux error carrying the
            // caller's error code. listeMsgErr must not be null, and passing a null value to
            // Regex.IsMatch throws rather than adding an error. Because the checks never stop at
            // the first failure on their own, the caller decides whether to keep running later
            // checks after one returns false.
            Boolean isValueCorrect = true;

            //vérif format
            if (!Regex.IsMatch(finessPmsi, @"^[0-9]{9}$"))
            {
                isValueCorrect = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "ControlFlux",
                    Code = codeErreur,
                    Message = "FINESS PMSI sur " + typeEnrgt + " doit être sur 9 chiffres",
                    PlusInfos = "FINESS PMSI sur " + typeEnrgt + " valorisé à '" + finessPmsi + "' ne respecte pas le format attendu sur 9 chiffres"
                });
            }

            return isValueCorrect;
        }
        #endregion

        #region ControleRsfAceFinessPmsiReferentiel

        /// <summary>
        /// Contrôle de la valeur du champ FINESS PMSI dans le référentiel
        /// </summary>
        /// <param name="finessPmsi"> Valeur à contrôler</param>
        /// <param name="typeEnrgt"> Type de l'enregistrement</param>
        /// <param name="codeErreur"> Code de l'erreur</param>
        /// <param name="listeMsgErr"> Liste des messages erreurs</param>
        /// <returns> La valeur est elle correcte ?</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean ControleRsfAceFinessPmsiReferentiel(String finessPmsi, String typeEnrgt, String codeErreur, List<Error> listeMsgErr)
        {
            Boolean isValueCorrect = true;

            // The lookup uses the FINESS PMSI value as the key in the "Finess" region of the
            // cache. A null result means no registry entry exists under that key for any vintage.
            FinessRef finessRef = (FinessRef)cacheManager.Get(finessPmsi, "Finess");

            if (finessRef == null)
            {
                isValueCorrect = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "ControlFlux",
                    Code = codeErreur,
                    Message = "FINESS PMSI sur " + typeEnrgt + " doit appartenir au référentiel",
                    PlusInfos = "FINESS PMSI sur " + typeEnrgt + " valorisé à '" + finessPmsi + "' n'existe pas dans le référentiel pour le millésime " + this.contextSuffix
                });
            }
            else if (Enumerable.Where(finessRef.listFinessInfos, item => item.Annee == this.contextSuffix).ToList().Count() == 0)
            {
                // The key exists, but none of its entries carry the current vintage held in
                // contextSuffix. This gives the same message as a missing key, so the error list
                // cannot tell the two cases apart.
                isValueCorrect = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "ControlFlux",
                    Code = codeErreur,
                    Message = "FINESS PMSI sur " + typeEnrgt + " doit appartenir au référentiel",
                    PlusInfos = "FINESS PMSI sur " + typeEnrgt + " valorisé à '" + finessPmsi + "' n'existe pas dans le référentiel pour le millésime " + this.contextSuffix
                });
            }

            return isValueCorrect;
        }

        #endregion

        #region ControleRsfAceFormatFinessGeo

        /// <summary>
        /// Contrôle de la valeur du champ FINESS GEO
        /// </summary>
        /// <param name="finessGeo"> Valeur à contrôler</param>
        /// <param name="typeEnrgt"> Type de l'enregistrement</param>
        /// <param name="codeErreur"> Code de l'erreur</param>
        /// <param name="listeMsgErr"> Liste des messages erreurs</param>
        /// <returns> La valeur est elle correcte ?</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean ControleRsfAceFormatFinessGeo(String finessGeo, String typeEnrgt, String codeErreur, List<Error> listeMsgErr)
        {
            Boolean isValueCorrect = true;

            // This check uses the same nine-digit rule as the PMSI number, with no trimming, so a
            // padded value is rejected. Running it before the attachment check keeps malformed
            // numbers out of the registry comparison.
            if (!Regex.IsMatch(finessGeo, @"^[0-9]{9}$"))
            {
                isValueCorrect = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "ControlFlux",
                    Code = codeErreur,
                    Message = "FINESS GEO sur " + typeEnrgt + " doit être sur 9 chiffres",
                    PlusInfos = "FINESS GEO sur " + typeEnrgt + " valorisé à '" + finessGeo + "' ne respecte pas le format attendu sur 9 chiffres"
                });
            }

            return isValueCorrect;
        }
        #endregion

        #region ControleRsfAceRattachFinessGeo

        /// <summary>
        /// Contrôle de la valeur du champ FINESS GEO sur le FINESS PMSI dans le référentiel
        /// </summary>
        /// <param name="finessGeo"></param>
        /// <param name="finessPmsi"></param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages erreurs</param>
        /// <returns> La valeur est elle correcte ?</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean ControleRsfAceRattachFinessGeo(String finessGeo, String finessPmsi, String typeEnrgt, String codeErreur, List<Error> listeMsgErr)
        {
            Boolean isValueCorrect = true;

            // The GEO number is looked up among the FinessGeo values of the entries under the
            // PMSI key. No vintage filter is applied here, so an entry from any vintage counts as
            // attached. This check relies on the PMSI key already having a cached entry.
            if (Enumerable.Where
                (
                    ((FinessRef)cacheManager.Get(finessPmsi, "Finess")).listFinessInfos,
                    item => item.FinessGeo == finessGeo
                ).ToList().Count() == 0)
            {
                isValueCorrect = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "ControlFlux",
                    Code = codeErreur,
                    Message = "FINESS GEO sur " + typeEnrgt + " doit être rattaché au FINESS PMSI dans le référentiel",
                    PlusInfos = "FINESS GEO sur " + typeEnrgt + " valorisé à '" + finessGeo + "' n'est pas rattaché au FINESS PMSI '" + finessPmsi + "' dans le référentiel pour le millésime " + this.contextSuffix
                });
            }

            return isValueCorrect;
        }

        #endregion

        #region ControleRsfAceNumImmatAss

        /// <summary>
        /// Contrôle de la valeur du champ Numéro immatriculation de l'assuré
        /// </summary>
        /// <param name="numImmatAss">Valeur à contrôler</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages erreurs</param>
        /// <returns> La valeur est elle correcte ?</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean ControleRsfAceNumImmatAss(String numImmatAss, String typeEnrgt, String codeErreur, List<Error> listeMsgErr)
        {
            Boolean isValueCorrect = true;

            // The pattern reads as: a first digit 0, 1 or 2; then either two digits followed by
            // 00, 01, 06, 08, 09, 10, 11 or 12, or a 3, 7, 8 or 9 followed by three digits; then
            // three more digits; a space or A–D; one to six digits; and a final space or A–D. For
            // example "18506751 123456 " matches: 1, 85, 06, 75, 1, a space, 123456, a space. The
            // value is not trimmed, so padding spaces are only accepted where the pattern allows a
            // space.
            if (!Regex.IsMatch(numImmatAss, @"^[012]([0-9]{2}(0[01689]|1[0-2])|[37-9]\d{3})\d{2}[0-9][ ABCD]\d{1,6}[ ABCD]$"))
            {
                isValueCorrect = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "ControlFlux",
                    Code = codeErreur,
                    Message = "Numéro immatriculation de l'assuré sur " + typeEnrgt + " doit être sur 15 caractères",
                    PlusInfos = "Numéro immatriculation de l'assuré sur " + typeEnrgt + " valorisé à '" + numImmatAss + "' ne respecte pas le format attendu sur 15 caractères"
                });
            }

            return isValueCorrect;
        }
        #endregion

        #region ControleRsfAceCleImmatAss

        /// <summary>
        /// Contrôle de la valeur du champ Clé immatriculation de l'assuré
        /// </summary>
        /// <param name="cleNumImmat">Valeur à contrôler</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages erreurs</param>
        /// <returns> La valeur est elle correcte ?</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean ControleRsfAceCleImmatAss(String cleNumImmat, String typeEnrgt, String codeErreur, List<Error> listeMsgErr)
        {
            Boolean isValueCorrect = true;

            // No trimming is done. A padded key such as " 7" or "07 " is rejected; exactly two
            // digits are required, so a single-digit key needs a leading zero ("07").
            if (!Regex.IsMatch(cleNumImmat, @"^[0-9]{2}$"))
            {
                isValueCorrect = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "ControlFlux",
                    Code = codeErreur,
                    Message = "Clé Numéro immatriculation de l'assuré sur " + typeEnrgt + " doit être sur 2 chiffres",
                    PlusInfos = "Clé Numéro immatriculation de l'assuré sur " + typeEnrgt + " valorisé à '" + cleNumImmat + "' ne respecte pas le format attendu sur 2 chiffres"
                });
            }

            return isValueCorrect;
        }
        #endregion

        #region ControleRsfAceRangBenef

        /// <summary>
        /// Contrôle de la valeur du champ Rang bénéficiaire
        /// </summary>
        /// <param name="rgBenef">>Valeur à contrôler</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages erreurs</param>
        /// <returns> La valeur est elle correcte ?</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean ControleRsfAceRangBenef(String rgBenef, String typeEnrgt, String codeErreur, List<Error> listeMsgErr)
        {
            Boolean isValueCorrect = true;

            if (!Regex.IsMatch(rgBenef, @"[1-9]"))
            {
                isValueCorrect = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "ControlFlux",
                    Code = codeErreur,
                    Message = "Rang bénéficiaire sur " + typeEnrgt + " doit être compris entre 1 et 9",
                    PlusInfos = "Rang bénéficiaire sur " + typeEnrgt + " valorisé à '" + rgBenef + "' ne respecte pas la valeur de rang doit être compris entre 1 et 9"
                });
            }

            return isValueCorrect;
        }
        #endregion

        #region ControleRsfAceNumEntree

        /// <summary>
        /// Contrôle de la valeur du champ Numéro d'entrée
        /// </summary>
        /// <param name="numEnt">Valeur à contrôler</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages erreurs</param>
        /// <returns> La valeur est elle correcte ?</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean ControleRsfAceNumEntree(String numEnt, String typeEnrgt, String codeErreur, List<Error> listeMsgErr)
        {
            Boolean isValueCorrect = true;

            // Any eight characters are accepted, spaces included, so an all-blank entry number of
            // eight spaces passes. The dot does not match a newline, so a value containing one is
            // rejected.
            if (!Regex.IsMatch(numEnt, @"^.{8}$"))
            {
                isValueCorrect = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "ControlFlux",
                    Code = codeErreur,
                    Message = "Numéro d'entrée sur " + typeEnrgt + " doit être sur 8 caractères",
                    PlusInfos = "Numéro d'entrée sur " + typeEnrgt + " valorisé à '" + numEnt + "' ne respecte pas le format attendu sur 8 caractères"
                });
            }

            return isValueCorrect;
        }
        #endregion

        #region ControleRsfAceNumImmatIndivid

        /// <summary>
        /// Contrôle de la valeur du champ Numéro immatriculation de l'individu
        /// </summary>
        /// <param name="numImmatInd">Valeur à contrôler</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages erreurs</param>
        /// <returns> La valeur est elle correcte ?</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean ControleRsfAceNumImmatIndivid(String numImmatInd, String typeEnrgt, String codeErreur, List<Error> listeMsgErr)
        {
            Boolean isValueCorrect = true;

            // The value is trimmed before matching, so leading or trailing padding does not cause
            // a rejection. After trimming it needs at least two characters, and the first must be
            // 0, 1 or 2. Only the first character is constrained. A null value fails at Trim
            // before the match is tried.
            if (!Regex.IsMatch(numImmatInd.Trim(), @"^[012].+$"))
            {
                isValueCorrect = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "ControlFlux",
                    Code = codeErreur,
                    Message = "Numéro immatriculation de l'individu sur " + typeEnrgt + " doit commencer par 1 ou 2",
                    PlusInfos = "Numéro immatriculation de l'individu sur " + typeEnrgt + " valorisé à '" + numImmatInd + "' ne respecte pas le format attendu car ils commence par 1 ou 2"
                });
            }

            return isValueCorrect;
        }
        #endregion

        #region ControleRsfAceCleImmatIndivid

        /// <summary>
        /// Contrôle de la valeur du champ Clé immatriculation de l'individu
        /// </summary>
        /// <param name="cleNumImmatInd">Valeur à contrôler</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages erreurs</param>
        /// <returns> La valeur est elle correcte ?</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean ControleRsfAceCleImmatIndivid(String cleNumImmatInd, String typeEnrgt, String codeErreur, List<Error> listeMsgErr)
        {
            Boolean isValueCorrect = true;

            // The key is trimmed here, so " 12 " passes. The insured key check on the same kind of
            // field does not trim.
            if (!Regex.IsMatch(cleNumImmatInd.Trim(), @"^[0-9]{2}$"))
            {
                isValueCorrect = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "ControlFlux",
                    Code = codeErreur,
                    Message = "Clé Numéro immatriculation de l'individu sur " + typeEnrgt + " doit être sur 2 chiffres",
                    PlusInfos = "Clé Numéro immatriculation de l'individu sur " + typeEnrgt + " valorisé à '" + cleNumImmatInd + "' ne respecte pas le format attendu sur 2 chiffres"
                });
            }

            return isValueCorrect;
        }
        #endregion

        #region ControleRsfAceJustifExoTM

        /// <summary>
        /// Contrôle de la valeur du champ Justification exonération TM
        /// </summary>
        /// <param name="justifExoTM">Valeur à contrôler</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages erreurs</param>
        /// <returns> La valeur est elle correcte ?</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean ControleRsfAceJustifExoTM(String justifExoTM, String typeEnrgt, String codeErreur, List<Error> listeMsgErr)
        {
            Boolean isValueCorrect = true;

            // The character class accepts exactly one character out of 0, 1, 2, 3, 5, 6, 9, B, C,
            // D and S. The match is case-sensitive, so "b" or "s" is rejected, as are "4", "7",
            // "8" and an empty string.
            if (!Regex.IsMatch(justifExoTM, @"^[0-3569BCDS]$"))
            {
                isValueCorrect = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "ControlFlux",
                    Code = codeErreur,
                    Message = "Justification exonération TM sur " + typeEnrgt + " doit appartenir à la liste de valeur '0','1','2','3','5','6','9','B','C','D','S' : '" + justifExoTM + "'",
                    PlusInfos = "Justification exonération TM sur " + typeEnrgt + " valorisé à '" + justifExoTM + "' n'appartient pas à la liste des valeurs '0','1','2','3','5','6','9','B','C','D','S'"
                });
            }

            return isValueCorrect;
        }
        #endregion

        #region ControleRsfAceModeTrait

        /// <summary>
        /// Contrôle de la valeur du champ Mode de traitement
        /// </summary>
        /// <param name="modeTrait">Valeur à contrôler</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages erreurs</param>
        /// <returns> La valeur est elle correcte ?</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean ControleRsfAceModeTrait(String modeTrait, String typeEnrgt, String codeErreur, List<Error> listeMsgErr)
        {
            Boolean isValueCorrect = true;

            // Only a single character 2, 3 or 4 is accepted. Values like "02" or "2 " fail because
            // of the anchors.
            if (!Regex.IsMatch(modeTrait, @"^[234]$"))
            {
                isValueCorrect = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "ControlFlux",
                    Code = codeErreur,
                    Message = "Mode de traitement sur " + typeEnrgt + " doit appartenir à la liste de valeur  '2','3','4'",
                    PlusInfos = "Mode de traitement sur " + typeEnrgt + " valorisé à '" + modeTrait + "' de retouve pas la valeur dans la liste des valeurs  '2','3','4'"
                });
            }

            return isValueCorrect;
        }
        #endregion

        #region ControleRsfAceDisciplPrest

        /// <summary>
        /// Contrôle de la valeur du champ Discipline prestation
        /// </summary>
        /// <param name="disciplPrest">Valeur à contrôler</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages erreurs</param>
        /// <returns> La valeur est elle correcte ?</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean ControleRsfAceDisciplPrest(String disciplPrest, String typeEnrgt, String codeErreur, List<Error> listeMsgErr)
        {
            Boolean isValueCorrect = true;

            if (!Regex.IsMatch(disciplPrest, @"[1-6]"))
            {
                isValueCorrect = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "ControlFlux",
                    Code = codeErreur,
                    Message = "Discipline prestation sur " + typeEnrgt + " doit appartenir à la liste de valeur  '1','2','3','4','5','6'",
                    PlusInfos = "Discipline prestation sur " + typeEnrgt + " valorisé à '" + disciplPrest + "' ne respecte pas le format attendu car '" + disciplPrest + "' n'appartient pas à la liste de valeur  '1','2','3','4','5','6'"
                });
            }

            return isValueCorrect;
        }
        #endregion

        #region ControleRsfAceDateActePrest

        /// <summary>
        /// Contrôle de la valeur du champ Date de l'acte
        /// </summary>
        /// <param name="dateSoins">Valeur à contrôler</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages erreurs</param>
        /// <returns> La valeur est elle correcte ?</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean ControleRsfAceDateSoins(string dateSoins, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            bool isValueCorrect = true;

            // An exact parse with the invariant culture requires eight digits laid out as year,
            // month and day with no separators. Calendar-invalid values, such as day 31 in a
            // 30-day month or month 13, fail even though they have the right shape. The parsed
            // date is discarded; only its validity matters.
            if (!DateTime.TryParseExact(dateSoins, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out _))
            {
                isValueCorrect = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "ControlFlux",
                    Code = codeErreur,
                    Message = "Date de l'acte sur " + typeEnrgt + " doit respecter le format 'YYYYMMDD'",
                    PlusInfos = "Date de l'acte sur " + typeEnrgt + " valorisé à '" + dateSoins + "' ne respecte pas le format attendu 'YYYYMMDD'"
                });
            }

            return isValueCorrect;
        }
        #endregion

        #region ControleRsfAceCodeActe

        /// <summary>
        /// Contrôle de la valeur du champ Code de l'acte
        /// </summary>
        /// <param name="codeActe">Valeur à contrôler</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages erreurs</param>
        /// <returns> La valeur est elle correcte ?</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean ControleRsfAceCodeActe(String codeActe, String typeEnrgt, String codeErreur, List<Error> listeMsgErr)
        {
            Boolean isValueCorrect = true;

            // The pattern requires the prefix ACM followed by either three digits or one uppercase
            // letter and two digits. Trailing whitespace of any length is tolerated, so a code
            // padded to a fixed field width, such as "ACMB12   ", passes. Leading spaces and
            // lowercase letters are rejected: "acm123" and " ACM123" both fail.
            if (!Regex.IsMatch(codeActe, @"^(ACM([0-9]{3}|[A-Z][0-9]{2}))(\s*)$"))
            {
                isValueCorrect = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "ControlFlux",
                    Code = codeErreur,
                    Message = "Code de l'acte sur " + typeEnrgt + " ne respecte pas le format attendu 'ACMXXX' ou 'ACMXYY'",
                    PlusInfos = "Code de l'acte sur " + typeEnrgt + " valorisé à '" + codeActe + "' ne respecte pas le format attendu 'ACMXXX' ou 'ACMXYY'"
                });
            }

            return isValueCorrect;
        }
        #endregion

        #region ControleRsfAceQuantite

        /// <summary>
        /// Contrôle de la valeur du champ Quantité de l'élément
        /// </summary>
        /// <param name="qte">Valeur à contrôler</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages erreurs</param>
        /// <returns> La valeur est elle correcte ?</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean ControleRsfAceQuantite(String qte, String typeEnrgt, String codeErreur, int digit, List<Error> listeMsgErr)
        {
            Boolean isValueCorrect = true;
            // The upper bound of the pattern comes from digit. With digit = 3 the pattern is
            // ^[0-9]{1,3}$, which accepts "7" and "042" but rejects "1234", "" and "-1". digit
            // must be at least 1: a value of 0 would give {1,0}, which Regex refuses with an
            // ArgumentException when the pattern is built.
            String regExpression = @"^[0-9]{1," + digit.ToString() + "}$";
            if (!Regex.IsMatch(qte, regExpression))
            {
                isValueCorrect = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "ControlFlux",
                    Code = codeErreur,
                    Message = "Quantité sur " + typeEnrgt + " doit être un entier 'digit'",
                    PlusInfos = "Quantité sur " + typeEnrgt + " valorisée à '" + qte + "' ne respecte pas le format attendu. doit être un entier 'digit' max"
                });
            }

            return isValueCorrect;
        }
        #endregion

        #region ControleRsfAceCoeff

        /// <summary>
        /// Contrôle de la valeur du champ Coefficient
        /// </summary>
        /// <param name="coeff">Valeur à contrôler</param>
        /// <param name="typeEnrgt">Type de l'enregistrement</param>
        /// <param name="codeErreur">Code de l'erreur</param>
        /// <param name="listeMsgErr">Liste des messages erreurs</param>
        /// <returns> La valeur est elle correcte ?</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean ControleRsfAceCoeff(String coeff, String typeEnrgt, String codeErreur, List<Error> listeMsgErr)
        {
            Boolean isValueCorrect = true;

            // Exactly four digits are required, with no sign, decimal separator or padding. A
            // small coefficient must carry leading zeros, for example "0150". How the four digits
            // are scaled is not decided here.
            if (!Regex.IsMatch(coeff, @"^[0-9]{4}$"))
            {
                isValueCorrect = false;
                listeMsgErr.Add(new Error()
                {
                    Type = "ControlFlux",
                    Code = codeErreur,
                    Message = "Coefficient sur " + typeEnrgt + " doit être sur 4 chiffres",
                    PlusInfos = "Coefficient sur " + typeEnrgt + " valorisé à '" + coeff + "' ne respecte pas le format attendu sur 4 chiffres"
                });
            }

            return isValueCorrect;
        }
        #endregion
    }
}
