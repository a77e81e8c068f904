using Newtonsoft.Json;
using System.Collections.Generic;

namespace DruidesClient.Models
{
    /// <summary>
    /// Classe regroupant les informations utile au contrôle des dates d'exportations du fichiers Druides MCO.
    /// </summary>
    public class McoDatexps
    {
        /// <summary>
        /// Type de fichier
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public string type;

        /// <summary>
        /// Entête du fichier
        /// </summary>
        [JsonProperty(PropertyName = "entete")]
        public string entete;

        /// <summary>
        /// Lite des dates d'exportation
        /// </summary>
        [JsonProperty(PropertyName = "datexps")]
        public List<string> datexps;
    }
}
