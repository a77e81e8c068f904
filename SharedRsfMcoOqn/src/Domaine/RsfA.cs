/*
 * Holds one record as a flat set of string properties and implements IRsf, with type conversion
 * handed to RsfATypeConverter through the TypeConverter attribute. No property parses, validates
 * or changes its value, so each field keeps exactly the text assigned to it.
 */
using System.ComponentModel;
using SharedRsfMcoOqn.Models;

namespace SharedRsfMcoOqn.Domaine
{
    /// <summary>
    /// TypeDescriptor.GetConverter for RsfA returns an RsfATypeConverter rather than the default
    /// converter, so component-model conversions of this type go through that class.
    /// </summary>
    [TypeConverter(typeof(RsfATypeConverter))]
    public class RsfA : IRsf
    {
        /// <summary>
        /// Every property is an auto-property with no initializer, so each starts as null until
        /// something assigns it.
        /// </summary>
        public string TypeEnrgt { get; set; }
        public string FinessPmsi { get; set; }
        public string NumRss { get; set; }
        public string NumImmatAss { get; set; }
        public string CleNumImmat { get; set; }
        public string RgBenef { get; set; }
        public string NumFact { get; set; }
        public string NumImmatInd { get; set; }
        public string CleNumImmatInd { get; set; }
        public string Sexe { get; set; }
        public string CodeCivil { get; set; }
        public string NatOpe { get; set; }
        public string NatAss { get; set; }
        public string TypeContratCompl { get; set; }
        public string JustifExoTM { get; set; }
        public string CodePec { get; set; }
        public string CodeGdRegime { get; set; }
        /// <summary>
        /// The date fields are plain text here, and callers must parse them before comparing them.
        /// </summary>
        public string DateNaiss { get; set; }
        public string RangNaiss { get; set; }
        public string DateEntree { get; set; }
        public string DateSortie { get; set; }
        public string CodePostal { get; set; }
        /// <summary>
        /// The totals and amounts are also text, so any arithmetic needs parsing first.
        /// </summary>
        public string TotBaseRemb { get; set; }
        public string TotRembAMO { get; set; }
        public string TotHonoFact { get; set; }
        public string TotHonoRembAM { get; set; }
        public string TotPartAvtOC { get; set; }
        public string TotRembOCPourPH { get; set; }
        public string TotRembOCPourHono { get; set; }
        public string MntTotFactPH { get; set; }
        public string EtatLiquidFact { get; set; }
        public string BenefCMU { get; set; }
        public string CodeGestion { get; set; }
        public string NumFactMere { get; set; }
        public string NumOrgCompl { get; set; }
        public string NumAcc { get; set; }
        public string IPP { get; set; }
        public string INS { get; set; }
        public string Art51 { get; set; }
    }
}
