/*
 * Holds one drug administration read from a fixed-width text line, with every field kept as a
 * string. The JsonProperty attributes set the JSON names, and string conversion goes through
 * MedMcoOqnTypeConverter.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using SharedMedMcoOqn.Models;

namespace SharedMedMcoOqn.Domaine
{
    [TypeConverter(typeof(MedMcoOqnTypeConverter))]
    public class DrugAdministration
    {
        [JsonProperty(PropertyName = "dateadministration")]
        public string DateAdministration { get; set; }
        
        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }
        
        /// <summary>
        /// The converter left-pads quantity and price with zeros to their field width, so they stay
        /// text rather than numbers.
        /// </summary>
        [JsonProperty(PropertyName = "quantite")]
        public string Quantite { get; set; }
        
        [JsonProperty(PropertyName = "prixunitaireachat")]
        public string PrixUnitaireAchat { get; set; }
        
        [JsonProperty(PropertyName = "validation")]
        public string Validation { get; set; }
        
        [JsonProperty(PropertyName = "indication")]
        public string Indication { get; set; }
        
    }
}
