/*
 * Describes one stay record whose dates are nullable and whose coded sections arrive as string
 * arrays. StayJsonSettings is configured the same way as SupplementJsonSettings, and the Serialize
 * extension uses it to write a list of InfosSejoursLamda records as a JSON array.
 */
namespace QuickType.SejoursLamda
{
    using System;
    using System.Collections.Generic;

    using Newtonsoft.Json;
    using Serialization.Settings;

    public class Dossier
    {
        [JsonProperty("dossierId")]
        public string DossierId { get; set; }

        /// <summary>
        /// Stays null when the key is missing or null; when read with StayJsonSettings, a string
        /// without an offset is taken as UTC.
        /// </summary>
        [JsonProperty("dateEntreeSejour")]
        public DateTime? DateEntreeSejour { get; set; }

        [JsonProperty("dateSortieSejour")]
        public DateTime? DateSortieSejour { get; set; }

        [JsonProperty("dateNaissance")]
        public DateTime? DateNaissance { get; set; }

        [JsonProperty("sexe")]
        public string Sexe { get; set; }

        /// <summary>
        /// Non-nullable, so a missing key yields false, while a JSON null fails to convert.
        /// </summary>
        [JsonProperty("estDecede")]
        public bool EstDecede { get; set; }

        [JsonProperty("anohosp")]
        public string Anohosp { get; set; }

        [JsonProperty("rums")]
        public List<string> Rums { get; set; }

        [JsonProperty("iums")]
        public List<string> Iums { get; set; }

        /// <summary>
        /// A null list is left out of written JSON, and a JSON null on input leaves it null. Rums
        /// and Iums lack this setting, so they are written as null.
        /// </summary>
        [JsonProperty("meds", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Meds { get; set; }

        [JsonProperty("dmis", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Dmis { get; set; }

        [JsonProperty("porgs", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Porgs { get; set; }

        [JsonProperty("pies", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Pies { get; set; }

        [JsonProperty("transps", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Transps { get; set; }

        [JsonProperty("dips", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Dips { get; set; }

        [JsonProperty("ivgs", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Ivgs { get; set; }

        /// <summary>
        /// Being a bool it is never null, so it is always written, and it reads as false when
        /// absent.
        /// </summary>
        [JsonProperty("topmaisnais", NullValueHandling = NullValueHandling.Ignore)]
        public bool TopMaisnais { get; set; }

        [JsonProperty("immunos", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Immunos { get; set; }
    }
}

namespace Serialization.Settings
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using System;

    internal static class StayJsonSettings
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new IsoDateTimeConverter { DateTimeStyles = System.Globalization.DateTimeStyles.AssumeUniversal }
            },
        };
    }
}

namespace QuickType.SejoursLamda
{
    using Newtonsoft.Json;
    using Serialization.Settings;
    using System.Collections.Generic;

    public static class Serialize
    {
        /// <summary>
        /// Uses the shared settings, so DateTime values are written by IsoDateTimeConverter in ISO
        /// 8601 form.
        /// </summary>
        public static string ToJson(this List<InfosSejoursLamda> self) => JsonConvert.SerializeObject(self, StayJsonSettings.Settings);
    }
}
