/*
 * Deserializes a JSON array of entries, each with a type, a header string and a list of datexp
 * strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace QuickType
{
   public class InfosDatexpRsfMcoOqn
    {
        [JsonProperty(PropertyName = "type")]
        public string type;
        [JsonProperty(PropertyName = "entete")]
        public string entete;
        [JsonProperty(PropertyName = "datexps")]
        public List<string> datexps;


        // la méthode qui donne la liste des datexps 
        public static List<InfosDatexpRsfMcoOqn> FromJson(string json)
        {
            // Malformed JSON raises JsonReaderException, and a null argument throws; the literal
            // "null" returns null.
            return  JsonConvert.DeserializeObject<List<InfosDatexpRsfMcoOqn>> (json);
        }


    }
}
