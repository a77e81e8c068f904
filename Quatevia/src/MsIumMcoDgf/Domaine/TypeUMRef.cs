/*
 * Pairs an authorisation type with a list held as one string, both serialised by Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace MsIumMcoDgf.Domaine
{
    public class TypeUMRef
    {
        [JsonProperty("TypeAutorisation")]
        public string TypeAutorisation { get; set; }

        [JsonProperty("ListeModesHospit")]
        public string ListeModesHospit { get; set; }
    }
}
