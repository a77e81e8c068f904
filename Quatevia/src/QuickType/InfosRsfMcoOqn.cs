/*
 * Wraps a McoRsfOqnDossier read from JSON key "dossier" together with its DossierId.
 */
using Newtonsoft.Json;

namespace QuickType
{
    public class InfosRsfMcoOqn
    {
        [JsonProperty(PropertyName = "dossier")]
        public McoRsfOqnDossier dossier;

        [JsonProperty("DossierId")]
        public string DossierId { get; set; }

    }
}
