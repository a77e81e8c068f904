/*
 * Holds two string values mapped to JSON keys that match their property names.
 */
using Newtonsoft.Json;

namespace MsIumMcoOqn.Domaine
{
    public class TypeUMRef
    {
        [JsonProperty(PropertyName = "TypeAutorisation")]
        public string TypeAutorisation { get; set; }
        [JsonProperty(PropertyName = "ListeModesHospit")]
        public string ListeModesHospit { get; set; }
    }
}
