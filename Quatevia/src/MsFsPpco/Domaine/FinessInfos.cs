// Written for the build: one establishment row of the FINESS reference file, as in the other fichsup parts.
using Newtonsoft.Json;

namespace MsFsPpco.Domaine
{
    public class FinessInfos
    {
        [JsonProperty(PropertyName = "FinessJuridique")] public string FinessJuridique { get; set; }
        [JsonProperty(PropertyName = "FinessGeo")] public string FinessGeo { get; set; }
        [JsonProperty(PropertyName = "RaisonSociale")] public string RaisonSociale { get; set; }
        [JsonProperty(PropertyName = "Mco")] public string Mco { get; set; }
        [JsonProperty(PropertyName = "McoAce")] public string McoAce { get; set; }
        [JsonProperty(PropertyName = "McoSmur")] public string McoSmur { get; set; }
        [JsonProperty(PropertyName = "Ssr")] public string Ssr { get; set; }
        [JsonProperty(PropertyName = "Had")] public string Had { get; set; }
        [JsonProperty(PropertyName = "Psy")] public string Psy { get; set; }
        [JsonProperty(PropertyName = "Ides")] public string Ides { get; set; }
        [JsonProperty(PropertyName = "Niveau")] public string Niveau { get; set; }
        [JsonProperty(PropertyName = "Annee")] public string Annee { get; set; }
    }
}
