/*
 * Validates one RsfAceP line field by field, adding one Error to a caller-supplied list for each
 * failed rule and returning whether no rule failed. Most identity checks are delegated to
 * ControleRsfAce helpers in the partial Controles class, while the start date, LPP code, LPP
 * validity period and five amount fields are checked inline. The LPP code is resolved through
 * cacheManager, and the reference record it returns then bounds the stay start date. A static
 * constructor sets three static fields before the class is first used. IsMatchingFiness supplies a
 * FinessInfos predicate keyed on contextSuffix.
 */
using System;
using CacheManager.Core;
using System.Collections.Generic;
using SharedCommon;
using System.Text.RegularExpressions;
using System.Linq;
using SharedRss;
using System.Globalization;
using MsAceLamda.Domaine;
using System.Security.Policy;
using SharedAce.Domaine;

namespace MsAceLamda.Controls
{
    public partial class Controles
    {
        /// <summary>
        /// Runs once, before the first use of Controles, so these static fields, shared by every
        /// instance, start from known values.
        /// </summary>
        static Controles()
        {
            exportStream = null;
            dataReader = null;
            AnonymizedHosp = string.Empty;
        }

        /// <summary>
        /// The method does not stop at the first failure: apart from the gated checks noted below,
        /// every rule runs, so one call reports all errors of the line. errors is only appended to,
        /// so entries already added by the caller are kept. fusion only decides whether the
        /// FinessGeo attachment check runs.
        /// </summary>
        private bool ValidateRsfAceP(RsfAceP refLigne, bool fusion, ref List<SharedCommon.Error> errors)
        {
            bool isOk = true;
            bool isCounfOk = true;
            bool isCodeLppOk = true;
            RefDmiMcoDgf refDmi = null;

            // This is a plain assignment rather than &= because it is the first rule and sets the
            // starting state for isOk.
            isOk = ControleRsfAceFormatFinessPmsi(refLigne.FinessPmsi, refLigne.TypeEnrgt, Resources.ComControllesAceLigneControllerISIControleRsfAceFormatFinessPmsi, errors);


            // The referential lookup runs only on a well-formed FinessPmsi, so a malformed value
            // yields one format error instead of two.
            if (isOk)
                isOk &= ControleRsfAceFinessPmsiReferentiel(refLigne.FinessPmsi, refLigne.TypeEnrgt, Resources.ComControllesAceLigneControllerISIControleRsfAceFinessPmsiReferentiel, errors);

            // isCounfOk keeps the FinessGeo format result separate, because isOk also carries the
            // FinessPmsi results.
            isCounfOk = ControleRsfAceFormatFinessGeo(refLigne.FinessGeo, refLigne.TypeEnrgt, Resources.ComControllesAceLigneControllerISIControleRsfAceFormatFinessGeo, errors);
            isOk &= isCounfOk;

            // The attachment check needs both identifiers valid. Because isOk already includes the
            // FinessPmsi checks, a bad FinessPmsi also skips this check, and in fusion mode it is
            // skipped entirely.
            if (isOk && isCounfOk && !fusion)
                isOk &= ControleRsfAceRattachFinessGeo(refLigne.FinessGeo, refLigne.FinessPmsi, refLigne.TypeEnrgt, Resources.ComControllesAceLigneControllerISIControleRsfAceRattachFinessGeo, errors);

            // From here the identity checks run unconditionally and only fold their result into
            // isOk.
            isOk &= ControleRsfAceNumImmatAss(refLigne.NumImmatAss, refLigne.TypeEnrgt, Resources.ComControllesAceLigneControllerISIControleRsfAceNumImmatAss, errors);

            isOk &= ControleRsfAceCleImmatAss(refLigne.CleNumImmat, refLigne.TypeEnrgt, Resources.ComControllesAceLigneControllerISIControleRsfAceCleImmatAss, errors);

            isOk &= ControleRsfAceRangBenef(refLigne.RgBenef, refLigne.TypeEnrgt, Resources.ComControllesAceLigneControllerISIControleRsfAceRangBenef, errors);

            isOk &= ControleRsfAceNumEntree(refLigne.NumEnt, refLigne.TypeEnrgt, Resources.ComControllesAceLigneControllerISIControleRsfAceNumEntree, errors);

            isOk &= ControleRsfAceNumImmatIndivid(refLigne.NumImmatInd, refLigne.TypeEnrgt, Resources.ComControllesAceLigneControllerISIControleRsfAceNumImmatIndivid, errors);

            isOk &= ControleRsfAceCleImmatIndivid(refLigne.CleNumImmatInd, refLigne.TypeEnrgt, Resources.ComControllesAceLigneControllerISIControleRsfAceCleImmatIndivid, errors);

            // A blank start date is reported only by this error; the format test below excludes
            // blanks so the same value is not reported twice.
            if (string.IsNullOrWhiteSpace(refLigne.DateDebSej))
            {
                isOk = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = Resources.ComControllesColErr,
                    Code = Resources.ComControllesAceLigneControllerISICode168,
                    Message = Resources.ComControllesAceLigneControllerISITypeEnregistrementColonne + refLigne.TypeEnrgt + Resources.ComControllesAceLigneControllerISIDateDebutSejourColonneEstVideC,
                    PlusInfos = Resources.ComControllesAceLigneControllerISITypeEnregistrementColonne + refLigne.TypeEnrgt + Resources.ComControllesAceLigneControllerISIDateDebutSejourColonneEstVideC
                });
            }
            // The date is parsed even when blank so that dateDebut is always assigned.
            // TryParseExact returns false on a blank value, and the invariant culture makes
            // parsing independent of the server's regional settings.
            bool isDateDebSejOk = DateTime.TryParseExact(refLigne.DateDebSej, Resources.ComPatternDateForGBAM, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateDebut);
            if (!string.IsNullOrWhiteSpace(refLigne.DateDebSej) && !isDateDebSejOk)
            {
                isOk = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = Resources.ComControllesColErr,
                    Code = Resources.ComControllesAceLigneControllerISICode169,
                    Message = Resources.ComControllesAceLigneControllerISITypeEnregistrementColonne + refLigne.TypeEnrgt + Resources.ComControllesAceLigneControllerISIDateDebutSejoutColonneFormatIncor,
                    PlusInfos = Resources.ComControllesAceLigneControllerISITypeEnregistrementColonne + refLigne.TypeEnrgt + Resources.ComControllesAceLigneControllerISIDateDebutSejoutColonneFormatIncor + refLigne.DateDebSej + Resources.ComControllesAceLigneControllerISIDateDebutSejoutColonneFormatIncor1
                });
            }
            // Only the length is tested here; whether the code actually exists is settled by the
            // cache lookup below.
            if (refLigne.CodeLPP.Length != 7)
            {
                isOk = false;
                isCodeLppOk = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = Resources.ComControllesColErr,
                    Code = Resources.ComControllesAceLigneControllerISICode170,
                    Message = Resources.ComControllesAceLigneControllerISITypeEnregistrementColonne + refLigne.TypeEnrgt + Resources.ComControllesAceLigneControllerISICodeLppColonneNestPasDe7C,
                    PlusInfos = Resources.ComControllesAceLigneControllerISITypeEnregistrementColonne + refLigne.TypeEnrgt + Resources.ComControllesAceLigneControllerISICodeLppColonneVaut + refLigne.CodeLPP + Resources.ComControllesAceLigneControllerISICodeLppColonneVaut1
                });
            }
            if (isCodeLppOk)
            {
                // The cache is searched with the code as key in the named region, and the cast
                // expects the stored item to be a RefDmiMcoDgf.
                refDmi = (RefDmiMcoDgf)cacheManager.Get(refLigne.CodeLPP, Resources.ComControllesAceLigneControllerISIDmiMcoDgfCache);
                // A missing entry also clears isCodeLppOk, which keeps the period check below from
                // reading a null refDmi.
                if (refDmi == null)
                {
                    isOk = false;
                    isCodeLppOk = false;
                    errors.Add(new SharedCommon.Error
                    {
                        Type = Resources.ComControllesColErr,
                        Code = Resources.ComControllesAceLigneControllerISICode171,
                        Message = Resources.ComControllesAceLigneControllerISITypeEnregistrementColonne + refLigne.TypeEnrgt + Resources.ComControllesAceLigneControllerISICodeLppColonneAbsentE,
                        PlusInfos = Resources.ComControllesAceLigneControllerISITypeEnregistrementColonne + refLigne.TypeEnrgt + Resources.ComControllesAceLigneControllerISICodeLppColonneVaut + refLigne.CodeLPP + Resources.ComControllesAceLigneControllerISICodeLppColonneVaut1
                    });
                }
            }
            // Both flags true means the date parsed and refDmi is non-null, so neither value is
            // used unset.
            if (isDateDebSejOk && isCodeLppOk)
            {
                // Only the date part of the start is compared, and both bounds are inclusive. A
                // start equal to DateFin passes, while a start one day after DateFin fails.
                if (dateDebut.Date < refDmi.DateDebut || dateDebut.Date > refDmi.DateFin)
                {
                    isOk = false;
                    errors.Add(new SharedCommon.Error
                    {
                        Type = Resources.ComControllesColErr,
                        Code = Resources.ComControllesCoherence9,
                        Message = Resources.ComControllesAceLigneControllerISITypeEnregistrementColonne + refLigne.TypeEnrgt + Resources.ComControllesAceLigneControllerISIDateDebutSejourNestPasComprAOh,
                        PlusInfos = Resources.ComControllesAceLigneControllerISITypeEnregistrementColonne + refLigne.TypeEnrgt + Resources.ComControllesAceLigneControllerISIDateDebutSejoutColonneVaut + refLigne.DateDebSej + Resources.ComControllesAceLigneControllerISIDateDebutSejoutColonneFormatIncor1
                    });
                }
            }

            // The quantity check is delegated; its extra integer argument, 2, is passed through
            // unchanged to the helper.
            isOk &= ControleRsfAceQuantite(refLigne.Qte, refLigne.TypeEnrgt, Resources.ComControllesAceLigneControllerISIControleRsfAceQuantite, 2, errors);

            // Each of the five amount fields below is matched against the same pattern taken from
            // the string table. Each failure gets its own code and messages, and PlusInfos embeds
            // the rejected value.
            if (!Regex.IsMatch(refLigne.TarifLPP, StringTable.StringLookup.Lookup(4772)))
            {
                isOk = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = Resources.ComControllesColErr,
                    Code = StringTable.StringLookup.Lookup(35988),
                    Message = Resources.ComControllesAceLigneControllerISITypeEnregistrementColonne + refLigne.TypeEnrgt + StringTable.StringLookup.Lookup(36000),
                    PlusInfos = Resources.ComControllesAceLigneControllerISITypeEnregistrementColonne + refLigne.TypeEnrgt + StringTable.StringLookup.Lookup(36142) + refLigne.TarifLPP + StringTable.StringLookup.Lookup(1178)
                });
            }

            // The total invoiced amount follows the same rule as TarifLPP, with its own error
            // code.
            if (!Regex.IsMatch(refLigne.MntTotFact, StringTable.StringLookup.Lookup(4772)))
            {
                isOk = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = Resources.ComControllesColErr,
                    Code = StringTable.StringLookup.Lookup(36268),
                    Message = Resources.ComControllesAceLigneControllerISITypeEnregistrementColonne + refLigne.TypeEnrgt + StringTable.StringLookup.Lookup(27910),
                    PlusInfos = Resources.ComControllesAceLigneControllerISITypeEnregistrementColonne + refLigne.TypeEnrgt + StringTable.StringLookup.Lookup(28002) + refLigne.MntTotFact + StringTable.StringLookup.Lookup(1178)
                });
            }

            // The unit purchase price follows the same rule, with its own error code.
            if (!Regex.IsMatch(refLigne.PrixAchatUnit, StringTable.StringLookup.Lookup(4772)))
            {
                isOk = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = Resources.ComControllesColErr,
                    Code = StringTable.StringLookup.Lookup(36280),
                    Message = Resources.ComControllesAceLigneControllerISITypeEnregistrementColonne + refLigne.TypeEnrgt + StringTable.StringLookup.Lookup(36292),
                    PlusInfos = Resources.ComControllesAceLigneControllerISITypeEnregistrementColonne + refLigne.TypeEnrgt + StringTable.StringLookup.Lookup(36384) + refLigne.PrixAchatUnit + StringTable.StringLookup.Lookup(1178)
                });
            }

            // The unit indemnity amount follows the same rule, with its own error code.
            if (!Regex.IsMatch(refLigne.MntUnitIndem, StringTable.StringLookup.Lookup(4772)))
            {
                isOk = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = Resources.ComControllesColErr,
                    Code = StringTable.StringLookup.Lookup(36460),
                    Message = Resources.ComControllesAceLigneControllerISITypeEnregistrementColonne + refLigne.TypeEnrgt + StringTable.StringLookup.Lookup(27398),
                    PlusInfos = Resources.ComControllesAceLigneControllerISITypeEnregistrementColonne + refLigne.TypeEnrgt + StringTable.StringLookup.Lookup(27528) + refLigne.MntUnitIndem + StringTable.StringLookup.Lookup(1178)
                });
            }

            // The total indemnity amount is the last rule; like the others, it only adds to errors
            // and clears isOk.
            if (!Regex.IsMatch(refLigne.MntTotIndem, StringTable.StringLookup.Lookup(4772)))
            {
                isOk = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = Resources.ComControllesColErr,
                    Code = StringTable.StringLookup.Lookup(36472),
                    Message = Resources.ComControllesAceLigneControllerISITypeEnregistrementColonne + refLigne.TypeEnrgt + StringTable.StringLookup.Lookup(27654),
                    PlusInfos = Resources.ComControllesAceLigneControllerISITypeEnregistrementColonne + refLigne.TypeEnrgt + StringTable.StringLookup.Lookup(27778) + refLigne.MntTotIndem + StringTable.StringLookup.Lookup(1178)
                });
            }

            // The result is true only when no rule above recorded a failure; skipped dependent
            // checks do not count against it.
            return isOk;
        }

        /// <summary>
        /// A FinessInfos matches when McoAce equals a fixed string-table value and Annee equals
        /// contextSuffix. The result therefore depends on the value contextSuffix holds at call
        /// time.
        /// </summary>
        private bool IsMatchingFiness(FinessInfos c)
        {
            return c.McoAce == StringTable.StringLookup.Lookup(442) && c.Annee == contextSuffix;
        }
    }
}
