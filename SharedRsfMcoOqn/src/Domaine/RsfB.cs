/*
 * Holds one B detail record as plain string properties behind the IRsf interface. The
 * TypeConverter attribute routes TypeDescriptor-based conversions of this type to
 * RsfBTypeConverter. No value is parsed, checked or formatted in this class.
 */
using SharedRsfMcoOqn.Models;

using System.ComponentModel;

namespace SharedRsfMcoOqn.Domaine
{
    /// <summary>
    /// Correspond à la champs B (ligne detail)
    /// </summary>
    [TypeConverter(typeof(RsfBTypeConverter))]
    public class RsfB : IRsf
    {

        /// <summary>
        /// Every field keeps raw text exactly as assigned, including null or empty, so any numeric
        /// or date use must parse it elsewhere.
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
        public string ModeTrait { get; set; }
        public string DisciplPrest { get; set; }
        public string JustifExoTM { get; set; }
        public string TypePrestaInter { get; set; }
        /// <summary>
        /// Nothing here requires DateDebSej to precede DateFinSej; both are unchecked strings.
        /// </summary>
        public string DateDebSej { get; set; }
        public string DateFinSej { get; set; }
        public string CodeActe { get; set; }
        public string Qte { get; set; }
        public string Coeff { get; set; }
        public string CodePecFJ { get; set; }
        public string CoeffMCO { get; set; }
        /// <summary>
        /// PrixUnit, Qte, Coeff and the amount fields are not linked by any computation, so setting
        /// one never updates another.
        /// </summary>
        public string PrixUnit { get; set; }
        public string MntBaseRemb { get; set; }
        public string TauxPrest { get; set; }
        public string MntRembAMO { get; set; }
        public string MntTotDep { get; set; }
        public string MntRembAMC { get; set; }
        public string NumGHS { get; set; }
        public string MntRembNoemieRet { get; set; }
        public string NatOpeNoemieRet { get; set; }
    }
}
