using Newtonsoft.Json;
using System.Collections.Generic;

namespace DruidesClient.Models
{
    /// <summary>
    /// Classe regroupant les informations utile à l'envoi de l'attestation Druides MCO.
    /// </summary>
    public class McoFichsup
    {
        /// <summary>
        /// Liste des fichiers a envoyé
        /// </summary>
        [JsonProperty(PropertyName = "fichsups")]
        public List<string> fichsups;
    }
}
