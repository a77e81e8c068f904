/*
 * Newtonsoft.Json maps the camelCase JSON keys onto these public fields by name. A profile carries
 * three lists of labelled entries with start and end dates.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DruidesClient.Models
{
    public class ProfilIpeJson
    {
        [JsonProperty(PropertyName = "ipe")]
        public string ipe;
        [JsonProperty(PropertyName = "raisonSociale")]
        public string raisonSociale;
        /// <summary>
        /// A key that is missing from the JSON leaves its list null rather than empty.
        /// </summary>
        [JsonProperty(PropertyName = "finessPmsiList")]
        public List<InfoProfilIpeJson> finessPmsiList;
        [JsonProperty(PropertyName = "statutList")]
        public List<InfoProfilIpeJson> statutList;
        [JsonProperty(PropertyName = "champList")]
        public List<InfoProfilIpeJson> champList;
    }

    public class InfoProfilIpeJson
    {
        [JsonProperty(PropertyName = "label")]
        public string label;
        /// <summary>
        /// The dates stay as strings, and nothing here parses them.
        /// </summary>
        [JsonProperty(PropertyName = "startDate")]
        public string startDate;
        [JsonProperty(PropertyName = "endDate")]
        public string endDate;
    }
}
