/*
 * Holds one authorization record as plain string fields, each mapped by a Json.NET attribute to a
 * lowercase JSON property name. The TypeConverter attribute lets a raw fixed-width string be
 * converted into an instance through IumMcoOqnTypeConverter.
 */
using Newtonsoft.Json;
using SharedIumMcoOqn.Models;
using System.ComponentModel;

namespace SharedIumMcoOqn.Domaine
{
    [TypeConverter(typeof(IumMcoOqnTypeConverter))]
    public class HospitalAuthorization
    {

        [JsonProperty(PropertyName = "numum")]
        public string NumUM { get; set; }
        [JsonProperty(PropertyName = "finessgeo")]
        public string FinessGeo { get; set; }
        [JsonProperty(PropertyName = "typeautorisation")]
        public string TypeAutorisation { get; set; }
        [JsonProperty(PropertyName = "dateeffet")]
        public string DateEffet { get; set; }
        [JsonProperty(PropertyName = "nblits")]
        public string NbLits { get; set; }
        [JsonProperty(PropertyName = "modehospit")]
        public string ModeHospit { get; set; }
    }
}
