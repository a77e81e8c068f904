/*
 * Holds a code and its label as a plain data object, each property bound to the JSON key of the
 * same name by Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace MsRssLamda.Domaine
#pragma warning disable CS3008 // Seuls les identificateurs conformes CLS doivent être utilisés
{
    public class ErrFgMcoRef
    {
        [JsonProperty("Code")]
        public string Code { get; set; }

        [JsonProperty("Libelle")]
        public string Libelle { get; set; }
    }
}
#pragma warning restore CS3008 // Seuls les identificateurs conformes CLS doivent être utilisés
