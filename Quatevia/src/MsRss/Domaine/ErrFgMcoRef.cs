/*
 * Carries an error code and its label, mapped to JSON by Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace MsRss.Domaine
{

    public class ErrFgMcoRef
    {
        [JsonProperty(PropertyName = "Code")]
        public string Code { get; set; }
        [JsonProperty(PropertyName = "Libelle")]
        public string Libelle { get; set; }
    }
}
