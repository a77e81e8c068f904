/*
 * Validates two kinds of fixed-field RSF records, H and I, field by field, adding an Error to the
 * caller's list for each failed check and returning whether every check passed. Each method runs
 * all of its checks even after a failure, folding the results into one flag with &=, so a single
 * record can report several errors at once. Field checks go either through shared ControleRsfOqn
 * helpers of the Controles class, which take the field, the record type, an error code from the
 * string table and the list, or through inline Regex tests that build their own Error. For H
 * records, the UCD code is checked for length, looked up in two cache regions and then used to
 * check the stay start date against its validity period.
 */
using CacheManager.Core;
using Microsoft.Extensions.Configuration;
using MsAtuMcoOqn.Domaine;
using MsRsfMcoOqn.Domaine;
using SharedAceDispatch;
using SharedAceLamdaDispatch;
using SharedCommon;
using SharedRsfMcoOqn.Domaine;
using SharedRsfMcoOqnDispatch;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace MsRsfMcoOqn.Controls
{
    public partial class Controles
    {
        /// <summary>
        /// Méthode de contrôle d'erreurs du Rsf H
        /// </summary>
        /// <param name="rsf">Les données du Rsf H à vérifier</param>
        /// <param name="erreurs">Liste d'erreurs</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool ValidateRsfH(RsfH rsf, ref List<SharedCommon.Error> erreurs)
        {
            // valide collects the overall outcome, while resultat and resultatUCD gate later
            // checks that depend on an earlier one passing.
            bool valide = true;
            bool resultat = true;
            bool resultatUCD = true;
            DateTime dt;
            // These stay null when the UCD code fails its length check, and the date-period test
            // below reads them only when resultatUCD is still true.
            RefMedMcoOqn refmed = null;
            RefAtuMcoOqn refatu = null;
            resultat = ControleRsfOqnFormatFinessPmsi(rsf.FinessPmsi, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(26026), erreurs);
            valide &= resultat;
            // The FINESS number is looked up in the referential only when its format passed, so a
            // malformed value produces one error, not two.
            if (resultat)
            {
                resultat = ControleRsfOqnFinessPmsiReferentiel(rsf.FinessPmsi, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(26038), erreurs);
                valide &= resultat;
            }
            valide &= ControleRsfOqnNumRss(rsf.NumRss, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(26050), erreurs);
            valide &= ControleRsfOqnNumImmatAss(rsf.NumImmatAss, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(26062), erreurs);
            valide &= ControleRsfOqnCleImmatAss(rsf.CleNumImmat, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(26074), erreurs);
            valide &= ControleRsfOqnRangBenef(rsf.RgBenef, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(26086), erreurs);
            valide &= ControleRsfOqnNumFacture(rsf.NumFact, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(26098), erreurs);
            valide &= ControleRsfOqnNumImmatIndivid(rsf.NumImmatInd, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(26110), erreurs);
            valide &= ControleRsfOqnCleImmatIndivid(rsf.CleNumImmatInd, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(26122), erreurs);
            // The start date goes through two helpers with different error codes, one named for
            // the unfilled case and one for the value itself, so an empty date may be reported by
            // both.
            valide &= ControleRsfOqnDateDebutSejourNonRens(rsf.DateDebSej, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(26134), erreurs);
            valide &= ControleRsfOqnDateDebutSejour(rsf.DateDebSej, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(26146), erreurs);
            // The code is trimmed before the length test, so "1234567 " passes while "123456 " (6
            // characters after trimming) fails and blocks the lookups below.
            if (rsf.CodeUCD.Trim().Length != 7)
            {
                valide = false;
                resultatUCD = false;
                erreurs.Add(new Error
                {
                    Type = "E",
                    Code = StringTable.StringLookup.Lookup(26262),
                    Message = "Sortie RssOqn " + rsf.TypeEnrgt + " : Code UCD non valide (7 caractères obligatoires).",
                    PlusInfos = "Sortie RssOqn " + rsf.TypeEnrgt + " : Code UCD = " + rsf.CodeUCD + " non valide (7 caractères obligatoires)."
                });
            }
            if (resultatUCD)
            {
                // The same UCD key is read from two cache regions, and the code is accepted if it
                // is found in at least one of them.
                refmed = (MsRsfMcoOqn.Domaine.RefMedMcoOqn)cacheManager.Get(rsf.CodeUCD, StringTable.StringLookup.Lookup(41154));
                refatu = (MsAtuMcoOqn.Domaine.RefAtuMcoOqn)cacheManager.Get(rsf.CodeUCD, StringTable.StringLookup.Lookup(41188));
                // Only when both lookups return null is the code reported missing; resultatUCD is
                // then cleared so the validity-period test is skipped.
                if (refmed == null && refatu == null)//Code non trouvé
                {
                    valide = false;
                    resultatUCD = false;
                    erreurs.Add(new Error
                    {
                        Type = "E",
                        Code = StringTable.StringLookup.Lookup(26460),
                        Message = "Sortie RssOqn " + rsf.TypeEnrgt + " : Code UCD non présent dans le référentiel Médicaments/Dispositifs MCO OQN.",
                        PlusInfos = "Sortie RssOqn " + rsf.TypeEnrgt + " : Code UCD = " + rsf.CodeUCD + " non présent dans le référentiel Médicaments/Dispositifs MCO OQN."
                    });
                }
            }
            // The period test needs both a start date that parses exactly in the string-table
            // format and a UCD code that was found; if either condition fails, the test is skipped
            // without adding its own error.
            if (DateTime.TryParseExact(rsf.DateDebSej, StringTable.StringLookup.Lookup(480),
                        CultureInfo.InvariantCulture,
                        DateTimeStyles.None, out dt) && resultatUCD)
            {
                // Bounds are inclusive and only the date part of the stay is compared: with
                // DateFin on 31 December, a stay starting that day passes and one starting 1
                // January fails. When both entries exist, falling outside either period is enough
                // to fail.
                if ((refmed != null && (dt.Date < refmed.DateDebut || dt.Date > refmed.DateFin))
                    || (refatu != null && (dt.Date < refatu.DateDebut || dt.Date > refatu.DateFin)))
                {
                    valide = false;
                    erreurs.Add(new Error
                    {
                        Type = "E",
                        Code = StringTable.StringLookup.Lookup(26734),
                        Message = "Sortie RssOqn " + rsf.TypeEnrgt + " : Date Début n'est pas comprise dans la période de validité du code UCD.",
                        PlusInfos = "Sortie RssOqn " + rsf.TypeEnrgt + " : Code UCD = " + rsf.CodeUCD + ", Date Début = " + rsf.DateDebSej + " non compris dans la période de validité du code UCD."
                    });
                }
            }
            // The fractioning coefficient is matched against a pattern from the string table, and
            // a mismatch adds its error inline instead of through a helper.
            if (!Regex.IsMatch(rsf.CoeffFract, StringTable.StringLookup.Lookup(4610)))
            {
                valide = false;
                erreurs.Add(new Error
                {
                    Type = "E",
                    Code = StringTable.StringLookup.Lookup(26936),
                    Message = "Sortie RssOqn " + rsf.TypeEnrgt + " : Coefficient de fractionnement non valide.",
                    PlusInfos = "Sortie RssOqn " + rsf.TypeEnrgt + " : Coefficient de fractionnement = " + rsf.CoeffFract + " non valide."
                });
            }
            // The unit purchase price goes through a helper, while the amount fields that follow
            // are checked with regular expressions.
            valide &= ControleRsfOqnPrixUnit(rsf.PrixAchatUnit, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(27174), erreurs);
            // The pattern looked up at 4772 is used here and for the two amount fields below, so
            // all three amounts must follow the same format.
            if (!Regex.IsMatch(rsf.MntUnitEcartIndemn, StringTable.StringLookup.Lookup(4772)))
            {
                valide = false;
                erreurs.Add(new Error
                {
                    Type = "E",
                    Code = StringTable.StringLookup.Lookup(27174),
                    Message = "Sortie RssOqn " + rsf.TypeEnrgt + " : Montant unitaire de l'écart à l'indemnité non valide.",
                    PlusInfos = "Sortie RssOqn " + rsf.TypeEnrgt + " : Montant unitaire de l'écart à l'indemnité = " + rsf.MntUnitEcartIndemn + " non valide."
                });
            }
            if (!Regex.IsMatch(rsf.MntTotEcartIndemn, StringTable.StringLookup.Lookup(4772)))
            {
                valide = false;
                erreurs.Add(new Error
                {
                    Type = "E",
                    Code = StringTable.StringLookup.Lookup(27386),
                    Message = "Sortie RssOqn " + rsf.TypeEnrgt + " : Montant total de l'écart à l'indemnité non valide.",
                    PlusInfos = "Sortie RssOqn " + rsf.TypeEnrgt + " : Montant total de l'écart à l'indemnité = " + rsf.MntTotEcartIndemn + " non valide."
                });
            }
            // Quantity is passed to its helper with an extra argument of 3, which only that helper
            // interprets.
            valide &= ControleRsfOqnQuantite(rsf.Qte, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(27642), 3, erreurs);
            if (!Regex.IsMatch(rsf.MntTotFact, StringTable.StringLookup.Lookup(4772)))
            {
                valide = false;
                erreurs.Add(new Error
                {
                    Type = "E",
                    Code = StringTable.StringLookup.Lookup(27886),
                    Message = "Sortie RssOqn " + rsf.TypeEnrgt + " : Montant total de facturation non valide.",
                    PlusInfos = "Sortie RssOqn " + rsf.TypeEnrgt + " : Montant total de facturation = " + rsf.MntTotFact + " non valide."
                });
            }
            // The subsidy-link indication has its own pattern but reports under a different
            // string-table code than the one used to fetch that pattern.
            if (!Regex.IsMatch(rsf.Indication, StringTable.StringLookup.Lookup(28078)))
            {
                valide = false;
                erreurs.Add(new Error
                {
                    Type = "E",
                    Code = StringTable.StringLookup.Lookup(27898),
                    Message = "Sortie RssOqn " + rsf.TypeEnrgt + " : Indication de lien avec subvention non valide.",
                    PlusInfos = "Sortie RssOqn " + rsf.TypeEnrgt + " : Indication de lien avec subvention = " + rsf.Indication + " non valide."
                });
            }
            // False means at least one check failed, and erreurs then holds one entry per failed
            // check in the order they ran.
            return valide;
        }

        /// <summary>
        /// Méthode de contrôle d'erreurs du Rsf I
        /// </summary>
        /// <param name="rsf">Les données du Rsf I à vérifier</param>
        /// <param name="erreurs">Liste d'erreurs</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool ValidateRsfI(RsfI rsf, ref List<SharedCommon.Error> erreurs)
        {
            // Follows the same layout as ValidateRsfH, with different error codes, no UCD or
            // amount checks, and both the start and the end date of the stay checked.
            bool valide = true;
            bool resultat = true;
            resultat = ControleRsfOqnFormatFinessPmsi(rsf.FinessPmsi, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(41222), erreurs);
            valide &= resultat;
            // As for H records, the referential check is reached only when the FINESS format is
            // valid.
            if (resultat)
            {
                resultat = ControleRsfOqnFinessPmsiReferentiel(rsf.FinessPmsi, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(41234), erreurs);
                valide &= resultat;
            }
            valide &= ControleRsfOqnNumRss(rsf.NumRss, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(41246), erreurs);
            valide &= ControleRsfOqnNumImmatAss(rsf.NumImmatAss, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(41258), erreurs);
            valide &= ControleRsfOqnCleImmatAss(rsf.CleNumImmat, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(41270), erreurs);
            valide &= ControleRsfOqnRangBenef(rsf.RgBenef, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(41282), erreurs);
            valide &= ControleRsfOqnNumFacture(rsf.NumFact, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(41294), erreurs);
            valide &= ControleRsfOqnNumImmatIndivid(rsf.NumImmatInd, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(41306), erreurs);
            valide &= ControleRsfOqnCleImmatIndivid(rsf.CleNumImmatInd, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(41318), erreurs);
            // Start and end dates are checked separately here, and their order relative to each
            // other is not compared in this method.
            valide &= ControleRsfOqnDateDebutSejour(rsf.DateDebSej, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(41330), erreurs);
            valide &= ControleRsfOqnDateFinSejour(rsf.DateFinSej, rsf.TypeEnrgt, StringTable.StringLookup.Lookup(41342), erreurs);
            // The nature of the stay interruption must match a pattern from the string table, and
            // a mismatch adds an error directly to the list.
            if (!Regex.IsMatch(rsf.NatInterrup, StringTable.StringLookup.Lookup(41354)))
            {
                valide = false;
                erreurs.Add(new Error
                {
                    Type = "E",
                    Code = StringTable.StringLookup.Lookup(41384),
                    Message = "Sortie RssOqn " + rsf.TypeEnrgt + " : nature de l'interruption du séjour non valide.",
                    PlusInfos = "Sortie RssOqn " + rsf.TypeEnrgt + " : nature de l'interruption du séjour = " + rsf.NatInterrup + " non valide."
                });
            }
            // The transfer entity number is matched against its own pattern, so the checks above
            // and this one pass or fail independently.
            if (!Regex.IsMatch(rsf.EtabTransfert, StringTable.StringLookup.Lookup(41656)))
            {
                valide = false;
                erreurs.Add(new Error
                {
                    Type = "E",
                    Code = StringTable.StringLookup.Lookup(41676),
                    Message = "Sortie RssOqn " + rsf.TypeEnrgt + " : numéro de l’entité pour le transfert non valide.",
                    PlusInfos = "Sortie RssOqn " + rsf.TypeEnrgt + " : numéro de l’entité pour le transfert = " + rsf.EtabTransfert + " non valide."
                });
            }
            // Same meaning as for H records: true only when no check in this method failed.
            return valide;
        }
    }
}
