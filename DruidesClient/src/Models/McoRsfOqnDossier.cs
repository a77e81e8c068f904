/*
 * Describes one dossier for JSON: three dates, sexe, a topTransposeSU flag, codePostal,
 * numAdminSej and five string lists. With no constructor declared, the implicit one leaves every
 * string and list null.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace DruidesClient.Models
{
    public class McoRsfOqnDossier
    {
        /// <summary>
        /// Uses the global Common.JSon converter, not the
        /// DruidesClient.Common.JsonDateTimeConverter used by the McoSejour dossiers. A date
        /// missing from the JSON stays default(DateTime), 0001-01-01.
        /// </summary>
        [JsonConverter(typeof(global::Common.JSon.JsonDateTimeConverter))]
        [JsonProperty(PropertyName = "dateEntreeSejour")]
        public DateTime DateEntreeSejour;

        [JsonConverter(typeof(global::Common.JSon.JsonDateTimeConverter))]
        [JsonProperty(PropertyName = "dateSortieSejour")]
        public DateTime DateSortieSejour;

        [JsonConverter(typeof(global::Common.JSon.JsonDateTimeConverter))]
        [JsonProperty(PropertyName = "dateNaissance")]
        public DateTime DateNaissance;
        private string _Sexe;
        [JsonProperty(PropertyName = "sexe")]
        public string Sexe { get => _Sexe; set => _Sexe = value; }
        [JsonProperty(PropertyName = "topTransposeSU")]
        public bool toptransposesu;
        private string _CodePostal;
        [JsonProperty(PropertyName = "codePostal")]
        public string CodePostal { get => _CodePostal; set => _CodePostal = value; }
        private string _numAdminSej;
        [JsonProperty(PropertyName = "numAdminSej")]
        public string NumAdminSej { get => _numAdminSej; set => _numAdminSej = value; }

        /// <summary>
        /// Each list is null rather than empty when its key is absent, so readers must check before
        /// iterating.
        /// </summary>
        [JsonProperty(PropertyName = "rums")]
        public List<string> rums;
        [JsonProperty(PropertyName = "iums")]
        public List<string> iums;
        [JsonProperty(PropertyName = "rsfs")]
        public List<string> rsfs;
        [JsonProperty(PropertyName = "meds")]
        public List<string> meds;
        [JsonProperty(PropertyName = "dmintraghs")]
        public List<string> dmintraghs;
    }
}
