/*
 * Validates the fields of type B and type C records from an ACE3 RSF file and reports whether each
 * record passed every check. Each method runs the same sequence of checks. It checks the FINESS
 * PMSI format, then looks that number up in the referential, then checks the FINESS geo format. It
 * checks the link between the two numbers only when both passed. A fixed run of field validators
 * follows, each given the record type and the descriptor returned by TraitementMsAce.GetFileInfo.
 * Results are combined with &=, so every check runs and all errors are added to the one shared
 * list instead of stopping at the first failure.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using SharedAce.Domaine;
using SharedCommon;

namespace MsAce.Controls
{
    /// <summary>
    ///     Controles sur les fichiers ACE3
    /// </summary>
    public partial class Controles
    {
        /// <summary>
        ///     Controle RSF ACE B
        /// </summary>
        /// <param name="value">Un enregistrement du fichier ACE3</param>
        /// <param name="listErreurs">Liste des erreurs du VALEUR</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ValidateRsfAceB(RsfAceB value, ref List<Error> listErreurs)
        {
            // Overall result; it starts true, so a record that fails no check returns true, and
            // any failure later turns it false for good.
            var isOk = true;

            // isOk1 holds the FINESS geo format result and isOk2 the FINESS PMSI result; both are
            // overwritten before they are read.
            var isOk1 = true;
            var isOk2 = true;

            // The PMSI format result is kept apart from isOk because the referential lookup and
            // the attachment check both depend on it.
            isOk2 = ControleRsfAceFormatFinessPmsi(value.FinessPmsi, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.FinessPmsi), listErreurs);
            isOk &= isOk2;

            // The referential lookup runs only on a well-formed number, so a malformed FINESS PMSI
            // produces its format error and no referential error on top of it.
            if (isOk2)
            {
                // isOk2 is reassigned here, so from now on it means the format and referential
                // checks both passed.
                isOk2 = ControleRsfAceFinessPmsiReferentiel(value.FinessPmsi, value.TypeEnrgt,
                    TraitementMsAce.GetFileInfo(DomaineMsAce.FinessPmsi), listErreurs);
                isOk &= isOk2;
            }

            isOk1 = ControleRsfAceFormatFinessGeo(value.FinessGeo, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.FinessGeo), listErreurs);
            isOk &= isOk1;

            // The geo-to-PMSI attachment is checked only when both numbers are valid. For example,
            // a well-formed PMSI that is missing from the referential sets isOk2 to false, so no
            // attachment error is added for that record.
            if (isOk2 && isOk1)
                isOk &= ControleRsfAceRattachFinessGeo(value.FinessGeo, value.FinessPmsi, value.TypeEnrgt,
                    TraitementMsAce.GetFileInfo(DomaineMsAce.FinessGeo), listErreurs);

            // From here on each validator is called unconditionally; &= on bool evaluates its
            // right side every time, so each validator adds its own errors even after an earlier
            // failure.
            isOk &= ControleRsfAceNumImmatAss(value.NumImmatAss, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.NumImmatAss), listErreurs);
            isOk &= ControleRsfAceCleImmatAss(value.CleNumImmat, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.CleNumImmat), listErreurs);
            isOk &= ControleRsfAceRangBenef(value.RgBenef, value.TypeEnrgt, TraitementMsAce.GetFileInfo(DomaineMsAce.RgBenef),
                listErreurs);
            isOk &= ControleRsfAceNumEntree(value.NumEnt, value.TypeEnrgt, TraitementMsAce.GetFileInfo(DomaineMsAce.NumEnt),
                listErreurs);
            isOk &= ControleRsfAceNumImmatIndivid(value.NumImmatInd, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.NumImmatIndiv), listErreurs);
            isOk &= ControleRsfAceCleImmatIndivid(value.CleNumImmatInd, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.CleNumImmatInd), listErreurs);
            isOk &= ControleRsfAceModeTrait(value.ModeTrait, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.ModeTraitAce), listErreurs);
            isOk &= ControleRsfAceDisciplPrest(value.DisciplPrest, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.DisciplinePrestation), listErreurs);
            isOk &= ControleRsfAceJustifExoTM(value.JustifExoTM, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.JustificationExoTM), listErreurs);
            isOk &= ControleRsfAceDateSoins(value.DateSoins, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.DateReal), listErreurs);
            isOk &= ControleRsfAceCodeActe(value.CodeActe, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.CodeActe), listErreurs);
            // The extra argument 3 is passed as it stands to the quantity validator, which defines
            // how it is used.
            isOk &= ControleRsfAceQuantite(value.Qte, value.TypeEnrgt, TraitementMsAce.GetFileInfo(DomaineMsAce.Quantite), 3,
                listErreurs);
            isOk &= ControleRsfAceCoeff(value.Coeff, value.TypeEnrgt, TraitementMsAce.GetFileInfo(DomaineMsAce.Coeff),
                listErreurs);

            // TypePresta must be exactly three uppercase letters or digits: "A1Z" passes, while
            // "a1z", "A1" or "A1Z " fail. Regex.IsMatch throws ArgumentNullException on a null
            // input rather than returning false.
            if (!Regex.IsMatch(value.TypePresta, "^[A-Z0-9]{3}$"))
            {
                // Plain assignment has the same effect as &= false here: the record can no longer
                // pass.
                isOk = false;
                // The error code comes from the TypePresta descriptor; Message names only the
                // record type, and PlusInfos adds the rejected value.
                listErreurs.Add(new Error
                {
                    Type = TypeError.Erreur,
                    Code = TraitementMsAce.GetFileInfo(DomaineMsAce.TypePresta).Code,
                    Message = "Erreur sur l'enregistrement de type " + value.TypeEnrgt,
                    PlusInfos = "Erreur sur l'enregistrement de type " + value.TypeEnrgt + " : le type de prestation " +
                                value.TypePresta + " n'est pas correct."
                });
            }

            // CoeffMCO is checked after TypePresta in B, while ControleRsfAceC checks it later, so
            // the two record types list their errors in different orders.
            isOk &= ControleRsfAceCoeffMCO(value.CoeffMCO, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.CoeffMco), listErreurs);
            isOk &= ControleRsfAcePrixUnit(value.PrixUnit, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.PrixUnit), listErreurs);
            isOk &= ControleRsfAceMntBaseRemb(value.MntBaseRemb, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.BaseRemboursement), listErreurs);
            isOk &= ControleRsfAceTauxPrest(value.TauxPrest, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.TauxPrestation), listErreurs);
            isOk &= ControleRsfAceMntRembAMO(value.MntRembAMO, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.MtRemboursementAmo), listErreurs);
            isOk &= ControleRsfAceMntTotDep(value.MntTotDep, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.MontantTotalDep), listErreurs);
            isOk &= ControleRsfAceMntRembAMC(value.MntRembAMC, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.MtRemboursementAmc), listErreurs);

            // True only if no check above failed; the details of each failure are in listErreurs.
            return isOk;
        }

        /// <summary>
        ///     Controle RSF ACE C
        /// </summary>
        /// <param name="value">Un enregistrement du fichier ACE3</param>
        /// <param name="listErreurs">Liste des erreurs du VALEUR</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ControleRsfAceC(RsfAceC value, ref List<Error> listErreurs)
        {
            // Same accumulation as in ValidateRsfAceB; the FINESS steps below follow the same
            // dependency order.
            var isOk = true;

            var isOk1 = true;
            var isOk2 = true;

            isOk2 = ControleRsfAceFormatFinessPmsi(value.FinessPmsi, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.FinessPmsi), listErreurs);
            isOk &= isOk2;

            if (isOk2)
            {
                // After this assignment, isOk2 means the PMSI format and referential checks both
                // passed, as in ValidateRsfAceB.
                isOk2 = ControleRsfAceFinessPmsiReferentiel(value.FinessPmsi, value.TypeEnrgt,
                    TraitementMsAce.GetFileInfo(DomaineMsAce.FinessPmsi), listErreurs);
                isOk &= isOk2;
            }

            isOk1 = ControleRsfAceFormatFinessGeo(value.FinessGeo, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.FinessGeo), listErreurs);
            isOk &= isOk1;

            // The attachment check is skipped when either FINESS number failed, so there is no
            // extra error for a record that is already rejected.
            if (isOk2 && isOk1)
                isOk &= ControleRsfAceRattachFinessGeo(value.FinessGeo, value.FinessPmsi, value.TypeEnrgt,
                    TraitementMsAce.GetFileInfo(DomaineMsAce.FinessGeo), listErreurs);

            // These validators run whatever the FINESS results were, because &= does not
            // short-circuit.
            isOk &= ControleRsfAceNumImmatAss(value.NumImmatAss, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.NumImmatAss), listErreurs);
            isOk &= ControleRsfAceCleImmatAss(value.CleNumImmat, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.CleNumImmat), listErreurs);
            isOk &= ControleRsfAceRangBenef(value.RgBenef, value.TypeEnrgt, TraitementMsAce.GetFileInfo(DomaineMsAce.RgBenef),
                listErreurs);
            isOk &= ControleRsfAceNumEntree(value.NumEnt, value.TypeEnrgt, TraitementMsAce.GetFileInfo(DomaineMsAce.NumEnt),
                listErreurs);
            isOk &= ControleRsfAceNumImmatIndivid(value.NumImmatInd, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.NumImmatIndiv), listErreurs);
            isOk &= ControleRsfAceCleImmatIndivid(value.CleNumImmatInd, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.CleNumImmatInd), listErreurs);
            isOk &= ControleRsfAceModeTrait(value.ModeTrait, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.ModeTraitAce), listErreurs);
            isOk &= ControleRsfAceDisciplPrest(value.DisciplPrest, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.DisciplinePrestation), listErreurs);
            isOk &= ControleRsfAceJustifExoTM(value.JustifExoTM, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.JustificationExoTM), listErreurs);
            isOk &= ControleRsfAceDateSoins(value.DateSoins, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.DateReal), listErreurs);
            isOk &= ControleRsfAceCodeActe(value.CodeActe, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.CodeActe), listErreurs);
            isOk &= ControleRsfAceQuantite(value.Qte, value.TypeEnrgt, TraitementMsAce.GetFileInfo(DomaineMsAce.Quantite), 3,
                listErreurs);
            isOk &= ControleRsfAceCoeff(value.Coeff, value.TypeEnrgt, TraitementMsAce.GetFileInfo(DomaineMsAce.Coeff),
                listErreurs);
            // Denbmnt must be exactly three digits: "100" passes, while "1000", "10" or " 10"
            // fail. The error is filed under the code of the TauxPrestation descriptor, not a
            // descriptor of its own.
            if (!Regex.IsMatch(value.Denbmnt, "^[0-9]{3}$"))
            {
                // Plain assignment has the same effect as &= false; later checks still run and can
                // add more errors.
                isOk = false;
                listErreurs.Add(new Error
                {
                    Type = TypeError.Erreur,
                    Code = TraitementMsAce.GetFileInfo(DomaineMsAce.TauxPrestation).Code,
                    Message = "Erreur sur l'enregistrement de type " + value.TypeEnrgt,
                    PlusInfos = "Erreur sur l'enregistrement de type " + value.TypeEnrgt + " : le d√©nominateur " +
                                value.Denbmnt + " n'est pas correct."
                });
            }

            // Unlike ValidateRsfAceB, CoeffMCO is not checked before PrixUnit here; it comes after
            // the consultation unit check below.
            isOk &= ControleRsfAcePrixUnit(value.PrixUnit, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.PrixUnit), listErreurs);
            isOk &= ControleRsfAceMntBaseRemb(value.MntBaseRemb, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.BaseRemboursement), listErreurs);
            isOk &= ControleRsfAceTauxPrest(value.TauxPrest, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.TauxPrestation), listErreurs);
            isOk &= ControleRsfAceMntRembAMO(value.MntRembAMO, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.MtRemboursementAmo), listErreurs);
            isOk &= ControleRsfAceMntTotDep(value.MntTotDep, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.MontantTotalDep), listErreurs);
            isOk &= ControleRsfAceMntRembAMC(value.MntRembAMC, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.MtRemboursementAmc), listErreurs);

            // C specifique
            if (!Regex.IsMatch(value.TypeUnitConsult, "^[0-9]{2}$"))
            {
                // TypeUnitConsult must be exactly two digits: "01" passes, while "1" or "1A" fail.
                // A failure adds an error with the TypeUnitConsult descriptor code.
                isOk = false;
                listErreurs.Add(new Error
                {
                    Type = TypeError.Erreur,
                    Code = TraitementMsAce.GetFileInfo(DomaineMsAce.TypeUnitConsult).Code,
                    Message = "Erreur sur l'enregistrement de type " + value.TypeEnrgt,
                    PlusInfos = "Erreur sur l'enregistrement de type " + value.TypeEnrgt +
                                " : le type d'unit√© de consultation " + value.TypeUnitConsult + " n'est pas correct."
                });
            }

            // CoeffMCO is checked at this point for type C, so its errors come after those of the
            // consultation unit type.
            isOk &= ControleRsfAceCoeffMCO(value.CoeffMCO, value.TypeEnrgt,
                TraitementMsAce.GetFileInfo(DomaineMsAce.CoeffMco), listErreurs);

            // SpecExec must be exactly three digits: "007" passes, while "07" or "7A0" fail. Like
            // the other regex checks, a null value throws instead of being reported.
            if (!Regex.IsMatch(value.SpecExec, "^[0-9]{3}$"))
            {
                // A failure here still returns false even if everything before it passed.
                isOk = false;
                listErreurs.Add(new Error
                {
                    Type = TypeError.Erreur,
                    Code = TraitementMsAce.GetFileInfo(DomaineMsAce.SpecExec).Code,
                    Message = "Erreur sur l'enregistrement de type " + value.TypeEnrgt,
                    PlusInfos = "Erreur sur l'enregistrement de type " + value.TypeEnrgt +
                                " : la sp√©cialit√© d'execution (D√©nominateur 2) " + value.SpecExec + " n'est pas correct."
                });
            }

            // True only when every common and type-specific check passed; each failure has added
            // its Error to listErreurs.
            return isOk;
        }
    }
}
