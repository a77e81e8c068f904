using SharedAce.Domaine;
using SharedAce.Utils;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace SharedAce.Models
{
    /// <summary>
    /// Builds an RsfAceA from one fixed-width line. Each start offset comes from PositionRsfAceA
    /// given the line length, so the layout is chosen by length; a length it does not cover, or a
    /// line too short for an offset plus its width, makes Substring throw.
    /// </summary>
    public class RsfAceATypeConverter : TypeConverter
    {

        /// <summary>
        /// Canconvert from
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sourceType"></param>
        /// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only strings are handled here; other source types fall back to the base converter.
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// convert from pour l'enregistrement A
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            /// transformation de l'entrée d'entré en string
            var ss = value as string;

            /// verification de la valeur d'entrée
            if (ss == null)
            {
                // Non-string input, including null, is left to the base converter, which throws
                // when it cannot convert.
                return base.ConvertFrom(context, culture, value);
            }

            /// Génération d'un enregistrement A
            var result = new RsfAceA
            {

                TypeEnrgt = ss.Substring(PositionRsfAceA.TypeEnreg(ss.Length), 1),
                FinessPmsi = ss.Substring(PositionRsfAceA.FinessPmsi(ss.Length), 9),
                FinessGeo = ss.Substring(PositionRsfAceA.FinessGeo(ss.Length), 9),
                Sexe = ss.Substring(PositionRsfAceA.Sexe(ss.Length), 1),
                CodeCivil = ss.Substring(PositionRsfAceA.CodeCivil(ss.Length), 1),
                NumImmatAss = ss.Substring(PositionRsfAceA.NumImmat(ss.Length), 13),
                CleNumImmat = ss.Substring(PositionRsfAceA.CleNumImmat(ss.Length), 2),
                RgBenef = ss.Substring(PositionRsfAceA.RangBenef(ss.Length), 3),
                NumEnt = ss.Substring(PositionRsfAceA.NumEntree(ss.Length), 9),
                NumImmatInd = ss.Substring(PositionRsfAceA.NumImmatIndivid(ss.Length), 13),
                CleNumImmatInd = ss.Substring(PositionRsfAceA.CleNumImmatIndivid(ss.Length), 2),
                IndParcourSoins = ss.Substring(PositionRsfAceA.IndicParcoursSoin(ss.Length), 1),
                NatOpe = ss.Substring(PositionRsfAceA.NatureOpe(ss.Length), 1),
                NatAss = ss.Substring(PositionRsfAceA.NatureAssur(ss.Length), 2),
                TypeContratCompl = ss.Substring(PositionRsfAceA.TypeContratCompl(ss.Length), 2),
                JustifExoTM = ss.Substring(PositionRsfAceA.JustifExoTM(ss.Length), 1),
                SejFactAss = ss.Substring(PositionRsfAceA.SejourFact(ss.Length), 1),
                MotifNonFactAss = ss.Substring(PositionRsfAceA.MotifNonFact(ss.Length), 1),
                CodeGdRegime = ss.Substring(PositionRsfAceA.CodeGdRegime(ss.Length), 2),
                DateNaiss = ss.Substring(PositionRsfAceA.DateNaissance(ss.Length), 8),
                RangNaiss = ss.Substring(PositionRsfAceA.RangNaissance(ss.Length), 1),
                DateEntree = ss.Substring(PositionRsfAceA.DateEntree(ss.Length), 8),
                DateSortie = ss.Substring(PositionRsfAceA.DateSortie(ss.Length), 8),
                CodePostal = ss.Substring(PositionRsfAceA.CodePostal(ss.Length), 5),
                TotBaseRemb = ss.Substring(PositionRsfAceA.TotBaseRemb(ss.Length), 8),
                TotRembAMO = ss.Substring(PositionRsfAceA.TotRembAmo(ss.Length), 8),
                TotHonoFact = ss.Substring(PositionRsfAceA.TotHonoFact(ss.Length), 8),
                TotHonoRembAM = ss.Substring(PositionRsfAceA.TotHonoRembAm(ss.Length), 8),
                TotPartAvtOC = ss.Substring(PositionRsfAceA.TotPartAvtOc(ss.Length), 8),
                TotRembOCPourPH = ss.Substring(PositionRsfAceA.TotRembOcPourPh(ss.Length), 8),
                TotRembOCPourHono = ss.Substring(PositionRsfAceA.TotRembOcPourHono(ss.Length), 8),
                MntTotFactPH = ss.Substring(PositionRsfAceA.MontantTotFactPh(ss.Length), 8),
                BenefCMU = ss.Substring(PositionRsfAceA.BenefCMU(ss.Length), 1),
                ValFides = ss.Substring(PositionRsfAceA.ValoFIDES(ss.Length), 1),
                CodeGestion = ss.Substring(PositionRsfAceA.CodeGestion(ss.Length), 2),
                NumOrgCompl = ss.Substring(PositionRsfAceA.NumOrgCompl(ss.Length), 10),
                NumAcc = ss.Substring(PositionRsfAceA.NumAcc(ss.Length), 9),
                MntTotSejFact = ss.Substring(PositionRsfAceA.MontantTotSejFact(ss.Length), 8),
                RejetAMO = ss.Substring(PositionRsfAceA.RejetAmo(ss.Length), 1),
                DateFactAMO = ss.Substring(PositionRsfAceA.DateFactAMO(ss.Length), 8),
                DateFactAMC = ss.Substring(PositionRsfAceA.DateFactAMC(ss.Length), 8),
                DateFactPat = ss.Substring(PositionRsfAceA.DateFactPatient(ss.Length), 8),
                DatePaiementAMO = ss.Substring(PositionRsfAceA.DatePaiementAMO(ss.Length), 8),
                DatePaiementAMC = ss.Substring(PositionRsfAceA.DatePaiementAMC(ss.Length), 8),
                DatePaiementPat = ss.Substring(PositionRsfAceA.DatePaiementPatient(ss.Length), 8),
                StatutAMO = ss.Substring(PositionRsfAceA.StatutAMO(ss.Length), 1),
                StatutAMC = ss.Substring(PositionRsfAceA.StatutAMC(ss.Length), 1),
                StatutPat = ss.Substring(PositionRsfAceA.StatutPatient(ss.Length), 1),
                PaysAss = ss.Substring(PositionRsfAceA.PaysAss(ss.Length) , 3),
                IPP = ss.Substring(PositionRsfAceA.Ipp(ss.Length), 20).Trim().PadRight(20), /// la référence est IPP mais pas toujours"NIP" ou "IPP&NumLocaux"
                INS = ss.Length != LongueurRsfAceA.LG_ENREG_2021 ? ss.Substring(PositionRsfAceA.Ins(ss.Length), 15) : string.Empty, /// "285 Enregistrement A version 2012v1" (-> valeur PositionRsfAceA.Version.V2012V1)
                Art51 = ss.Length != LongueurRsfAceA.LG_ENREG_2021 ? ss.Substring(PositionRsfAceA.Art51(ss.Length), 1) : string.Empty, /// "285 Enregistrement A version 2012v1" (-> valeur PositionRsfAceA.Version.V2012V1)
                NumFacture = ss.Length != LongueurRsfAceA.LG_ENREG_2021 ? ss.Substring(PositionRsfAceA.NumFacture(ss.Length), 9) : string.Empty  /// "285 Enregistrement A version 2012v1" (-> valeur PositionRsfAceA.Version.V2012V1)
            };
            // Every field of the result is a substring of the input, with no trimming except on
            // IPP.
            return result;
        }
    }
}
