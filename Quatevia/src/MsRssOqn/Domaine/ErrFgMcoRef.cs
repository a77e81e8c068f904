using Newtonsoft.Json;

namespace MsRssOqn.Domaine
{
    /// <summary>
    /// Document Mongo : ERRFGM_XX avec Code, Libelle
    /// </summary>
    public class ErrFgMcoRef
    {
        /// <summary>
        /// Maps the stored field named "Code" onto this property.
        /// </summary>
        [JsonProperty("Code")]
        public string Code { get; set; }
        [JsonProperty("Libelle")]
        public string Libelle { get; set; }
    }
}
