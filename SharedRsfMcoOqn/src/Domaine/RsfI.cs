/*
 * Holds one record as thirteen string properties that implement IRsf, with no parsing or checks of
 * any value. The TypeConverter attribute makes TypeDescriptor send conversions of RsfI to
 * RsfITypeConverter.
 */
using SharedRsfMcoOqn.Models;

namespace SharedRsfMcoOqn.Domaine
{
    [System.ComponentModel.TypeConverter(typeof(RsfITypeConverter))]
    public class RsfI : IRsf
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
        /// <summary>
        /// Stay dates as raw strings, so any comparison or ordering needs parsing elsewhere;
        /// nothing here checks their format.
        /// </summary>
        public string DateDebSej { get; set; }
        public string DateFinSej { get; set; }
        public string NatInterrup { get; set; }
        public string EtabTransfert { get; set; }
    }
}
