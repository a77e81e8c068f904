/*
 * Reads a JSON array into a list of objects, each holding a type string, an "entete" string and a
 * list of strings. It uses the same settings as the Sejours stay models.
 */
namespace QuickType.Sejours
{
    using System.Collections.Generic;

    using Newtonsoft.Json.Converters;
    using Newtonsoft.Json;

    public class InfosDatexpSejours
    {
        [JsonProperty(PropertyName = "type")]
        public string type;

        [JsonProperty(PropertyName = "entete")]
        public string entete;

        [JsonProperty(PropertyName = "datexps")]
        public List<string> datexps;

        public static List<InfosDatexpSejours> FromJson(string json) => JsonConvert.DeserializeObject<List<InfosDatexpSejours>>(json, SejoursJson.SejoursJsonSettings.Settings);
    }
}
