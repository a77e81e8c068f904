/*
 * Holds one record as string properties: the first nine match RsfI by name, then come ModeTrait,
 * DisciplPrest and five slots of date, quantity and code. No value is parsed or checked here, and
 * TypeDescriptor sends conversions to RsfLTypeConverter.
 */
using SharedRsfMcoOqn.Models;

namespace SharedRsfMcoOqn.Domaine
{
    [System.ComponentModel.TypeConverter(typeof(RsfLTypeConverter))]
    public class RsfL : IRsf
    {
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
        /// <summary>
        /// The date, quantity and code groups are numbered properties, not a collection, so one
        /// record carries at most five; code reading them must visit each suffix from 1 to 5.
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
    }
}
