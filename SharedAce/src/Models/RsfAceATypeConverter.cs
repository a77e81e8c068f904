/*
 * Turns one fixed-width text line into an RsfAceA record through the standard TypeConverter
 * mechanism. ConvertFrom cuts every field with Substring. It takes the start offset from a
 * PositionRsfAceA method that receives the whole line length, and the width from a LongueurRsfAceA
 * constant, so one converter handles line layouts of different total lengths. Lines exactly
 * LG_ENREG_2021 characters long leave the INS, Art51 and NumFacture fields empty, while every
 * other length reads them from the line. Nothing is kept between calls: each conversion builds and
 * returns a new record.
 */
using SharedAce.Domaine;
using SharedAce.Utils;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace SharedAce.Models
{
    /// <summary>
    /// Holds no fields, so a single instance can serve any number of conversions. Each call depends
    /// only on the string passed in and the offset and width tables.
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
            // Strings are the only source this class parses itself. Other source types are
            // answered by TypeConverter's default rule, so the converter still reports whatever
            // the framework base accepts.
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
                // Any non-string value, null included, goes to TypeConverter's default conversion,
                // which raises NotSupportedException for values it cannot handle. String input
                // never reaches that path. Instead, a line shorter than some field's offset plus
                // width makes Substring throw ArgumentOutOfRangeException partway through, and no
                // partial record is returned.
                return base.ConvertFrom(context, culture, value);
            }

            /// Génération d'un enregistrement A
            var result = new RsfAceA
            {

                TypeEnrgt = ss.Substring(PositionRsfAceA.TypeEnreg(ss.Length), LongueurRsfAceA.LG_TYPEENRGT),
                FinessPmsi = ss.Substring(PositionRsfAceA.FinessPmsi(ss.Length), LongueurRsfAceA.LG_FINESSPMSI),
                FinessGeo = ss.Substring(PositionRsfAceA.FinessGeo(ss.Length), LongueurRsfAceA.LG_FINESSGEO),
                Sexe = ss.Substring(PositionRsfAceA.Sexe(ss.Length), LongueurRsfAceA.LG_SEXE),
                CodeCivil = ss.Substring(PositionRsfAceA.CodeCivil(ss.Length), LongueurRsfAceA.LG_CODECIVIL),
                NumImmatAss = ss.Substring(PositionRsfAceA.NumImmat(ss.Length), LongueurRsfAceA.LG_NUMIMMATASS),
                CleNumImmat = ss.Substring(PositionRsfAceA.CleNumImmat(ss.Length), LongueurRsfAceA.LG_CLENUMIMMAT),
                RgBenef = ss.Substring(PositionRsfAceA.RangBenef(ss.Length), LongueurRsfAceA.LG_RGBENEF),
                NumEnt = ss.Substring(PositionRsfAceA.NumEntree(ss.Length), LongueurRsfAceA.LG_NUMENT),
                NumImmatInd = ss.Substring(PositionRsfAceA.NumImmatIndivid(ss.Length), LongueurRsfAceA.LG_NUMIMMATIND),
                CleNumImmatInd = ss.Substring(PositionRsfAceA.CleNumImmatIndivid(ss.Length), LongueurRsfAceA.LG_CLENUMIMMATIND),
                IndParcourSoins = ss.Substring(PositionRsfAceA.IndicParcoursSoin(ss.Length), LongueurRsfAceA.LG_INDPARCOURSOINS),
                NatOpe = ss.Substring(PositionRsfAceA.NatureOpe(ss.Length), LongueurRsfAceA.LG_NATOPE),
                NatAss = ss.Substring(PositionRsfAceA.NatureAssur(ss.Length), LongueurRsfAceA.LG_NATASS),
                TypeContratCompl = ss.Substring(PositionRsfAceA.TypeContratCompl(ss.Length), LongueurRsfAceA.LG_TYPECONTRATCOMPL),
                JustifExoTM = ss.Substring(PositionRsfAceA.JustifExoTM(ss.Length), LongueurRsfAceA.LG_JUSTIFEXOTM),
                SejFactAss = ss.Substring(PositionRsfAceA.SejourFact(ss.Length), LongueurRsfAceA.LG_SEJFACTASS),
                MotifNonFactAss = ss.Substring(PositionRsfAceA.MotifNonFact(ss.Length), LongueurRsfAceA.LG_MOTIFNONFACTASS),
                CodeGdRegime = ss.Substring(PositionRsfAceA.CodeGdRegime(ss.Length), LongueurRsfAceA.LG_CODEGDREGIME),
                DateNaiss = ss.Substring(PositionRsfAceA.DateNaissance(ss.Length), LongueurRsfAceA.LG_DATENAISS),
                RangNaiss = ss.Substring(PositionRsfAceA.RangNaissance(ss.Length), LongueurRsfAceA.LG_RANGNAISS),
                DateEntree = ss.Substring(PositionRsfAceA.DateEntree(ss.Length), LongueurRsfAceA.LG_DATEENTREE),
                DateSortie = ss.Substring(PositionRsfAceA.DateSortie(ss.Length), LongueurRsfAceA.LG_DATESORTIE),
                CodePostal = ss.Substring(PositionRsfAceA.CodePostal(ss.Length), LongueurRsfAceA.LG_CODEPOSTAL),
                TotBaseRemb = ss.Substring(PositionRsfAceA.TotBaseRemb(ss.Length), LongueurRsfAceA.LG_TOTBASEREMB),
                TotRembAMO = ss.Substring(PositionRsfAceA.TotRembAmo(ss.Length), LongueurRsfAceA.LG_TOTREMBAMO),
                TotHonoFact = ss.Substring(PositionRsfAceA.TotHonoFact(ss.Length), LongueurRsfAceA.LG_TOTHONOFACT),
                TotHonoRembAM = ss.Substring(PositionRsfAceA.TotHonoRembAm(ss.Length), LongueurRsfAceA.LG_TOTHONOREMBAM),
                TotPartAvtOC = ss.Substring(PositionRsfAceA.TotPartAvtOc(ss.Length), LongueurRsfAceA.LG_TOTPARTAVTOC),
                TotRembOCPourPH = ss.Substring(PositionRsfAceA.TotRembOcPourPh(ss.Length), LongueurRsfAceA.LG_TOTREMBOCPOURPH),
                TotRembOCPourHono = ss.Substring(PositionRsfAceA.TotRembOcPourHono(ss.Length), LongueurRsfAceA.LG_TOTREMBOCPOURHONO),
                MntTotFactPH = ss.Substring(PositionRsfAceA.MontantTotFactPh(ss.Length), LongueurRsfAceA.LG_MNTTOTFACTPH),
                BenefCMU = ss.Substring(PositionRsfAceA.BenefCMU(ss.Length), LongueurRsfAceA.LG_BENEFCMU),
                ValFides = ss.Substring(PositionRsfAceA.ValoFIDES(ss.Length), LongueurRsfAceA.LG_VALFIDES),
                CodeGestion = ss.Substring(PositionRsfAceA.CodeGestion(ss.Length), LongueurRsfAceA.LG_CODEGESTION),
                NumOrgCompl = ss.Substring(PositionRsfAceA.NumOrgCompl(ss.Length), LongueurRsfAceA.LG_NUMORGCOMPL),
                NumAcc = ss.Substring(PositionRsfAceA.NumAcc(ss.Length), LongueurRsfAceA.LG_NUMACC),
                MntTotSejFact = ss.Substring(PositionRsfAceA.MontantTotSejFact(ss.Length), LongueurRsfAceA.LG_MNTTOTSEJFACT),
                RejetAMO = ss.Substring(PositionRsfAceA.RejetAmo(ss.Length), LongueurRsfAceA.LG_REJETAMO),
                DateFactAMO = ss.Substring(PositionRsfAceA.DateFactAMO(ss.Length), LongueurRsfAceA.LG_DATEFACTAMO),
                DateFactAMC = ss.Substring(PositionRsfAceA.DateFactAMC(ss.Length), LongueurRsfAceA.LG_DATEFACTAMC),
                DateFactPat = ss.Substring(PositionRsfAceA.DateFactPatient(ss.Length), LongueurRsfAceA.LG_DATEFACTPAT),
                DatePaiementAMO = ss.Substring(PositionRsfAceA.DatePaiementAMO(ss.Length), LongueurRsfAceA.LG_DATEPAIEMENTAMO),
                DatePaiementAMC = ss.Substring(PositionRsfAceA.DatePaiementAMC(ss.Length), LongueurRsfAceA.LG_DATEPAIEMENTAMC),
                DatePaiementPat = ss.Substring(PositionRsfAceA.DatePaiementPatient(ss.Length), LongueurRsfAceA.LG_DATEPAIEMENTPAT),
                StatutAMO = ss.Substring(PositionRsfAceA.StatutAMO(ss.Length), LongueurRsfAceA.LG_STATUTAMO),
                StatutAMC = ss.Substring(PositionRsfAceA.StatutAMC(ss.Length), LongueurRsfAceA.LG_STATUTAMC),
                StatutPat = ss.Substring(PositionRsfAceA.StatutPatient(ss.Length), LongueurRsfAceA.LG_STATUTPAT),
                PaysAss = ss.Substring(PositionRsfAceA.PaysAss(ss.Length) , LongueurRsfAceA.LG_PAYSASS),
                IPP = ss.Substring(PositionRsfAceA.Ipp(ss.Length), LongueurRsfAceA.LG_IPP).Trim().PadRight(LongueurRsfAceA.LG_IPP), /// la référence est IPP mais pas toujours"NIP" ou "IPP&NumLocaux"
                INS = ss.Length != LongueurRsfAceA.LG_ENREG_2021 ? ss.Substring(PositionRsfAceA.Ins(ss.Length), LongueurRsfAceA.LG_INS) : string.Empty, /// "285 Enregistrement A version 2012v1" (-> valeur PositionRsfAceA.Version.V2012V1)
                Art51 = ss.Length != LongueurRsfAceA.LG_ENREG_2021 ? ss.Substring(PositionRsfAceA.Art51(ss.Length), LongueurRsfAceA.LG_ART51) : string.Empty, /// "285 Enregistrement A version 2012v1" (-> valeur PositionRsfAceA.Version.V2012V1)
                NumFacture = ss.Length != LongueurRsfAceA.LG_ENREG_2021 ? ss.Substring(PositionRsfAceA.NumFacture(ss.Length), LongueurRsfAceA.LG_NUMFACT) : string.Empty  /// "285 Enregistrement A version 2012v1" (-> valeur PositionRsfAceA.Version.V2012V1)
            };
            // The record comes back typed as object, so callers cast it to RsfAceA. Apart from
            // IPP, every field is the raw slice of the line, spaces included, and amounts and
            // dates stay as text. IPP is trimmed and then padded back to LG_IPP. With a width of
            // 8, the slice "  AB12  " becomes "AB12" followed by four spaces, so the value is
            // left-aligned but keeps its fixed width. For a line of exactly LG_ENREG_2021
            // characters, INS, Art51 and NumFacture are string.Empty rather than blank-filled
            // slices. Code that compares these fields must therefore allow for both forms.
            return result;
        }
    }
}
