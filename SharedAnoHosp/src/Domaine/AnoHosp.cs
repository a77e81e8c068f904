/*
 * Holds the pieces cut from a fixed-layout string, and the attribute lets TypeDescriptor-based
 * conversion build one from text.
 */
using System.ComponentModel;
using SharedAnoHosp.Models;

namespace SharedAnoHosp.Domaine
{
    [TypeConverterAttribute(typeof(AnoHospTypeConverter))]
    public class AnoHosp
    {
        public string NumAdmLocalSejour { get; set; }
        public string IntegrityCheckString { get; set; }
        public string AnoHospStr { get; set; }
        
    }
}
