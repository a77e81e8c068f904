using Newtonsoft.Json;

namespace MsIumLamdaMcoDgf.Domaine
{
    /// <summary>
    /// Medical unit authorisation record. Both values are plain strings taken from JSON unchanged,
    /// and ListeModesHospit is never split or validated in this class.
    /// </summary>
    public class TypeUMRef
    {
        /// <summary>
        /// Type d'autorisation de l'unite médicale (11/13/14)
        /// </summary>
        [JsonProperty(PropertyName = "TypeAutorisation")]
        public string TypeAutorisation { get; set; }
        /// <summary>
        /// Liste des modes d'hospitalisation autorisables pour l'unité médicale
        /// </summary>
        [JsonProperty(PropertyName = "ListeModesHospit")]
        public string ListeModesHospit { get; set; }
    }
}
