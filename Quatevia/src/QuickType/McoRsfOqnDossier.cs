/*
 * Describes one stay as a JSON object. Admission, discharge and birth dates go through
 * Common.JSon.JsonDateTimeConverter, and the other members map by their JSON names to strings, a
 * flag and lists of strings. No serializer settings are bound to this type, so callers supply
 * them.
 */
namespace QuickType
{
    using System;
    using System.Collections.Generic;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    public class McoRsfOqnDossier
    {
        /// <summary>
        /// These nullable date fields stay null when their JSON member is absent, because Json.NET
        /// only assigns members it finds.
        /// </summary>
        [JsonProperty(PropertyName = "dateEntreeSejour")]
        [JsonConverter(typeof(Common.JSon.JsonDateTimeConverter))]
        public DateTime? DateEntreeSejour;

        [JsonProperty(PropertyName = "dateSortieSejour")]
        [JsonConverter(typeof(Common.JSon.JsonDateTimeConverter))]
        public DateTime? DateSortieSejour;

        [JsonProperty(PropertyName = "sexe")]
        public string Sexe { get; set; }

        [JsonProperty(PropertyName = "codePostal")]
        public string CodePostal { get; set; }

        [JsonConverter(typeof(Common.JSon.JsonDateTimeConverter))]
        [JsonProperty(PropertyName = "dateNaissance")]
        public DateTime? DateNaissance;


        [JsonProperty(PropertyName = "numAdminSej")]
        public string NumAdminSej { get; set; } 

        /// <summary>
        /// This is a non-nullable bool, so a missing "topTransposeSU" leaves it false.
        /// </summary>
        [JsonProperty(PropertyName = "topTransposeSU")]
        public bool TopTransposeSU;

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
