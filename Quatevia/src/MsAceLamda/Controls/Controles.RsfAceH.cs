/*
 * Validates one H record of an RSF ACE file field by field and returns false if any check failed,
 * adding an Error to the shared list for each failure found here. Checks do not stop at the first
 * failure: each result is combined into a running flag, so one pass collects every error. Some
 * checks depend on earlier ones. The PMSI FINESS referential lookup runs only after its format
 * passes. The geographic attachment check needs both FINESS values valid and pbAccessGeoT false.
 * The UCD activity-period check needs a parsed start date and a UCD found in at least one of two
 * cached DGF referentials.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using static MsAceLamda.Domaine.ControlesParam;
using System.Globalization;
using MsAceLamda.Domaine;
using SharedAce.Domaine;
using SharedCommon;
using ConstRefMco = MsAceLamda.Domaine.ControlesParam;
using System.Globalization;
using System.Text.RegularExpressions;
using SharedAnoHosp;
using System.Reflection;
using System.Reflection.Emit;
using SharedRss;
using SharedTransMcoDgf;
using SharedPieMcoDgf;
using SharedMedMcoDgf;
using SharedMedCancerMcoDgf;
using SharedAtuMcoDgf;
using SharedIvgMcoDgf;
using SharedIumMcoDgf;
using SharedDmiMcoDgf;
using SharedDipMcoDgf;
using SharedDatexpCarTCellsSuiviMcoDgf;
using SharedDatexpCarTCellsPatientMcoDgf;
using SharedDatexpImmunoMcoDgf;
using SharedFsMonkeyPox;
using SharedMedMcoOqn;
using SharedPorgMcoDgf;

namespace MsAceLamda.Controls
{
    public partial class Controles
    {
        //+++++++++++++++++++++++++++++ Controls ACE ++++++++++++++++++++++++++++++++++++
        private bool ValidateRecord(RsfAceH rsf_ACE_H, bool pbAccessGeoT, ref List<Error> pLstErrors)
        {
            // tboolReturnRef starts true and is cleared only when the UCD code is missing or
            // absent from both caches; together with tboolReturnDate it gates the activity-period
            // check further down.
            bool tboolReturn = true, tboolReturnFinessPmsi, tboolReturnFinessGeo, tboolReturnDate, tboolReturnRef = true;
            DateTime tDateDebSej;
            RefMedMcoDgf tRefMedMcoDgf = null; RefAtuMcoDgf tRefAtuMcoDgf = null;

            // Every check receives this method's name as the error Code and the same list, so
            // errors from delegated checks and inline checks accumulate side by side.
            tboolReturnFinessPmsi = ControleRsfAceFormatFinessPmsi(rsf_ACE_H.FinessPmsi, rsf_ACE_H.TypeEnrgt, MethodBase.GetCurrentMethod().Name, pLstErrors);
            tboolReturn &= tboolReturnFinessPmsi;
            if (tboolReturnFinessPmsi)
            {
                // The format result is overwritten by the referential result, so the attachment
                // check below runs only when the PMSI FINESS is both well formed and known to the
                // referential.
                tboolReturnFinessPmsi = ControleRsfAceFinessPmsiReferentiel(rsf_ACE_H.FinessPmsi, rsf_ACE_H.TypeEnrgt, MethodBase.GetCurrentMethod().Name, pLstErrors);
                tboolReturn &= tboolReturnFinessPmsi;
            }

            tboolReturnFinessGeo = ControleRsfAceFormatFinessGeo(rsf_ACE_H.FinessGeo, rsf_ACE_H.TypeEnrgt, MethodBase.GetCurrentMethod().Name, pLstErrors);
            tboolReturn &= tboolReturnFinessGeo;
            // When pbAccessGeoT is true the geographic FINESS is still format-checked, but its
            // attachment to the PMSI FINESS is not verified.
            if (tboolReturnFinessPmsi & tboolReturnFinessGeo & !pbAccessGeoT)
            {
                tboolReturn &= ControleRsfAceRattachFinessGeo(rsf_ACE_H.FinessGeo, rsf_ACE_H.FinessPmsi, rsf_ACE_H.TypeEnrgt, MethodBase.GetCurrentMethod().Name, pLstErrors);
            }

            // A compound &= on bool always evaluates its right side, so these checks run even
            // after an earlier failure and each can report its own error.
            tboolReturn &= ControleRsfAceNumImmatAss(rsf_ACE_H.NumImmatAss, rsf_ACE_H.TypeEnrgt, MethodBase.GetCurrentMethod().Name, pLstErrors);

            tboolReturn &= ControleRsfAceCleImmatAss(rsf_ACE_H.CleNumImmat, rsf_ACE_H.TypeEnrgt, MethodBase.GetCurrentMethod().Name, pLstErrors);

            tboolReturn &= ControleRsfAceRangBenef(rsf_ACE_H.RgBenef, rsf_ACE_H.TypeEnrgt, MethodBase.GetCurrentMethod().Name, pLstErrors);

            tboolReturn &= ControleRsfAceNumEntree(rsf_ACE_H.NumEnt, rsf_ACE_H.TypeEnrgt, MethodBase.GetCurrentMethod().Name, pLstErrors);

            tboolReturn &= ControleRsfAceNumImmatIndivid(rsf_ACE_H.NumImmatInd, rsf_ACE_H.TypeEnrgt, MethodBase.GetCurrentMethod().Name, pLstErrors);

            tboolReturn &= ControleRsfAceCleImmatIndivid(rsf_ACE_H.CleNumImmatInd, rsf_ACE_H.TypeEnrgt, MethodBase.GetCurrentMethod().Name, pLstErrors);

            //DateDebSej
            if (string.IsNullOrWhiteSpace(rsf_ACE_H.DateDebSej))
            {
                tboolReturn = false;
                pLstErrors.Add(new Error { Type = ConstantCommon.ERROR_TYPE_CONTROLE, Code = MethodBase.GetCurrentMethod().Name, Message = "H" + rsf_ACE_H.TypeEnrgt + " : " + "Date début séjour absent ou vide.", PlusInfos = "H" + rsf_ACE_H.TypeEnrgt + " : " + "Date début séjour absent ou vide." });
            }
            // Parsing runs even when the field is empty. TryParseExact returns false for null or
            // empty input, which is why the next test excludes the empty case; an empty date
            // therefore yields one "absent" error rather than two.
            tboolReturnDate = DateTime.TryParseExact(rsf_ACE_H.DateDebSej, constFormatDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out tDateDebSej);
            if (!string.IsNullOrWhiteSpace(rsf_ACE_H.DateDebSej) && !tboolReturnDate)
            {
                tboolReturn = false;
                pLstErrors.Add(new Error { Type = ConstantCommon.ERROR_TYPE_CONTROLE, Code = MethodBase.GetCurrentMethod().Name, Message = "H" + rsf_ACE_H.TypeEnrgt + " : " + "Date de début de séjour incorrecte.", PlusInfos = "H" + rsf_ACE_H.TypeEnrgt + " : " + "Impossible de controler la date de début de séjour. Le champ Date de début de séjour (DateDebSej) [" + rsf_ACE_H.DateDebSej + "] n'a pas le format " + constFormatDate + "." });
            }

            // A missing UCD clears tboolReturnRef as well, so the period check below is skipped
            // instead of running with no referential entry.
            if (string.IsNullOrWhiteSpace(rsf_ACE_H.CodeUCD))
            {
                tboolReturn = false;
                tboolReturnRef = false;
                pLstErrors.Add(new Error { Type = ConstantCommon.ERROR_TYPE_CONTROLE, Code = MethodBase.GetCurrentMethod().Name, Message = "H" + rsf_ACE_H.TypeEnrgt + " : " + "Code UCD absent ou vide.", PlusInfos = "H" + rsf_ACE_H.TypeEnrgt + " : " + "Impossible de controler le code UCD. Le code UCD [" + rsf_ACE_H.CodeUCD + "] est absent ou vide." });
            }
            else
            {
                // The same UCD key is looked up in two separate cache tables, and the record is
                // accepted if either one holds it.
                tRefMedMcoDgf = (RefMedMcoDgf)cacheManager.Get(rsf_ACE_H.CodeUCD, Invariables.NomTableMemCacheMedMcoDgf);
                tRefAtuMcoDgf = (RefAtuMcoDgf)cacheManager.Get(rsf_ACE_H.CodeUCD, Invariables.NomTableMemCacheAtuMcoDgf);

                if (tRefMedMcoDgf == null && tRefAtuMcoDgf == null)
                {
                    tboolReturn = false;
                    tboolReturnRef = false;
                    pLstErrors.Add(new Error { Type = ConstantCommon.ERROR_TYPE_CONTROLE, Code = MethodBase.GetCurrentMethod().Name, Message = "H" + rsf_ACE_H.TypeEnrgt + " : " + "Code UCD non trouvé dans les référentiels DGF fournis.", PlusInfos = "H" + rsf_ACE_H.TypeEnrgt + " : " + "Impossible de controler le code UCD. Le code UCD [" + rsf_ACE_H.CodeUCD + "] n'a pas été trouvé dans les référentiels dans les référentiels DGF [" + Invariables.RefDgfMedecambMcoDgf + "] et [" + Invariables.RefDgfAtuMcoDgf + "] fournis." });
                }
            }

            if (tboolReturnDate & tboolReturnRef)
            {
                // Bounds are inclusive and compared against the date part of the stay start. When
                // both referentials hold the UCD, the stay must fall inside both ranges. A stay
                // starting after the ATU end date but within the medication range still fails.
                if ((tRefMedMcoDgf != null && (tDateDebSej.Date < tRefMedMcoDgf.DateDebut || tDateDebSej.Date > tRefMedMcoDgf.DateFin)) ||
                   (tRefAtuMcoDgf != null && (tDateDebSej.Date < tRefAtuMcoDgf.DateDebut || tDateDebSej.Date > tRefAtuMcoDgf.DateFin)))
                {
                    tboolReturn = false;
                    pLstErrors.Add(new Error { Type = ConstantCommon.ERROR_TYPE_CONTROLE, Code = MethodBase.GetCurrentMethod().Name, Message = "H" + rsf_ACE_H.TypeEnrgt + " : " + "Localisation de l'UCD par rapport au séjour.", PlusInfos = "H" + rsf_ACE_H.TypeEnrgt + " : " + "Le Code UCD [" + rsf_ACE_H.CodeUCD + "] n'est pas actif sur le séjour du [" + rsf_ACE_H.DateDebSej + "]." });
                }
            }

            // The fractionation coefficient must match the shared integer pattern. Regex.IsMatch
            // throws on a null input, so this field and the amount fields below must arrive as
            // strings, possibly empty.
            if (!Regex.IsMatch(rsf_ACE_H.CoeffFract, constRegexEntier))
            {
                tboolReturn = false;
                pLstErrors.Add(new Error { Type = ConstantCommon.ERROR_TYPE_CONTROLE, Code = MethodBase.GetCurrentMethod().Name, Message = "H" + rsf_ACE_H.TypeEnrgt + " : " + "Coefficient de fractionnement incorrect.", PlusInfos = "H" + rsf_ACE_H.TypeEnrgt + " : " + "Le Coefficient de fractionnement [" + rsf_ACE_H.CoeffFract + "] doit être vide ou un entier." });
            }

            // Unit purchase price validation is delegated, like the identifier checks above, and
            // only its boolean outcome is combined here.
            tboolReturn &= ControleRsfAcePrixUnit(rsf_ACE_H.PrixAchatUnit, rsf_ACE_H.TypeEnrgt, MethodBase.GetCurrentMethod().Name, pLstErrors);

            // Unit and total indemnity-gap amounts are checked independently. No consistency
            // between them, or with the quantity, is enforced in this method.
            if (!Regex.IsMatch(rsf_ACE_H.MntUnitEcartIndemn, constRegexEntier))
            {
                tboolReturn = false;
                pLstErrors.Add(new Error { Type = ConstantCommon.ERROR_TYPE_CONTROLE, Code = MethodBase.GetCurrentMethod().Name, Message = "H" + rsf_ACE_H.TypeEnrgt + " : " + "Montant unitaire écart d'indemnisation incorrect.", PlusInfos = "H" + rsf_ACE_H.TypeEnrgt + " : " + "Le montant écart d'indemnisation unitaire [" + rsf_ACE_H.MntUnitEcartIndemn + "] doit être vide ou un entier." });
            }

            if (!Regex.IsMatch(rsf_ACE_H.MntTotEcartIndemn, constRegexEntier))
            {
                tboolReturn = false;
                pLstErrors.Add(new Error { Type = ConstantCommon.ERROR_TYPE_CONTROLE, Code = MethodBase.GetCurrentMethod().Name, Message = "H" + rsf_ACE_H.TypeEnrgt + " : " + "Montant total écart d'indemnisation incorrect.", PlusInfos = "H" + rsf_ACE_H.TypeEnrgt + " : " + "Le montant écart d'indemnisation total [" + rsf_ACE_H.MntTotEcartIndemn + "] doit être vide ou un entier." });
            }

            // Quantity is delegated with an extra argument of 3 alongside the usual record type,
            // method name and error list.
            tboolReturn &= ControleRsfAceQuantite(rsf_ACE_H.Qte, rsf_ACE_H.TypeEnrgt, MethodBase.GetCurrentMethod().Name, 3, pLstErrors);

            // The total invoiced amount uses the same integer pattern as the other amount fields.
            if (!Regex.IsMatch(rsf_ACE_H.MntTotFact, constRegexEntier))
            {
                tboolReturn = false;
                pLstErrors.Add(new Error { Type = ConstantCommon.ERROR_TYPE_CONTROLE, Code = MethodBase.GetCurrentMethod().Name, Message = "H" + rsf_ACE_H.TypeEnrgt + " : " + "Montant total facturé incorrect.", PlusInfos = "H" + rsf_ACE_H.TypeEnrgt + " : " + "Le montant total facturé [" + rsf_ACE_H.MntTotFact + "] doit être vide ou un entier." });
            }

            // A "$" is appended to the shared format here, so any trailing characters after an
            // otherwise valid indication make the match fail.
            if (!Regex.IsMatch(rsf_ACE_H.Indication, ConstRefMco.constFormatRefNVDate + "$"))
            {
                tboolReturn = false;
                pLstErrors.Add(new Error { Type = ConstantCommon.ERROR_TYPE_CONTROLE, Code = MethodBase.GetCurrentMethod().Name, Message = "H" + rsf_ACE_H.TypeEnrgt + " : " + "Indication du produit ACE incorrecte.", PlusInfos = "H" + rsf_ACE_H.TypeEnrgt + " : " + "L'indication du produit ACE [" + rsf_ACE_H.Indication + "] doit respecter le format " + ConstRefMco.constFormatRefNVDate + "." });
            }
            // The list passed by ref is only appended to, never reassigned, so the caller sees
            // every error added during this pass. The result is true only if no check set the flag
            // to false.
            return tboolReturn;
        }
    }
}
