/*
 * Holds one record as plain string properties, including five repeated date, quantity and code
 * groups, and routes System.ComponentModel conversions of this type through RsfAceLTypeConverter.
 */
using System.ComponentModel;
using SharedAce.Models;

namespace SharedAce.Domaine
{
    /// <summary>
    /// The attribute makes TypeDescriptor.GetConverter return RsfAceLTypeConverter for this type.
    /// </summary>
    [TypeConverter(typeof(RsfAceLTypeConverter))]
    public class RsfAceL : IRsfAce
    {
        /// <summary>
        /// Values are stored as strings with no parsing or validation, so empty or malformed input
        /// passes through unchanged.
        /// </summary>
        public string TypeEnrgt { get; set; }
        public string FinessPmsi { get; set; }
        public string FinessGeo { get; set; }
        public string NumImmatAss { get; set; }
        public string CleNumImmat { get; set; }
        public string RgBenef { get; set; }
        public string NumEnt { get; set; }
        public string NumImmatInd { get; set; }
        public string CleNumImmatInd { get; set; }
        public string ModeTrait { get; set; }
        public string DisciplPrest { get; set; }
        /// <summary>
        /// The five groups are independent slots, and any slot left unset stays null.
        /// </summary>
        public string DateActe1 { get; set; }
        public string Qte1 { get; set; }
        public string CodeActe1 { get; set; }
        public string DateActe2 { get; set; }
        public string Qte2 { get; set; }
        public string CodeActe2 { get; set; }
        public string DateActe3 { get; set; }
        public string Qte3 { get; set; }
        public string CodeActe3 { get; set; }
        public string DateActe4 { get; set; }
        public string Qte4 { get; set; }
        public string CodeActe4 { get; set; }
        public string DateActe5 { get; set; }
        public string Qte5 { get; set; }
        public string CodeActe5 { get; set; }
        public string NumFacture { get; set; }
    }
}
