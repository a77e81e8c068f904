/*
 * Maps a JSON array of stay batches: each batch holds an identifier string and its stay records.
 * Each record carries dates, sex, a death flag and lists of strings keyed by JSON name. FromJson
 * and ToJson both go through SejoursJsonSettings. The reader therefore leaves date strings
 * unparsed, the ISO converter turns them into the DateTime? properties, and a timestamp without a
 * zone counts as UTC.
 */
namespace QuickType.Sejours
{
    using System;
    using System.Collections.Generic;

    using System.Globalization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    public class InfosSejours
    {
        [JsonProperty("listDossiersId")]
        public string ListDossiersId { get; set; }

        [JsonProperty("dossiers")]
        public List<Dossier> Dossiers { get; set; }

        public static List<InfosSejours> FromJson(string json) => JsonConvert.DeserializeObject<List<InfosSejours>>(json, SejoursJson.SejoursJsonSettings.Settings);
    }

    public class Dossier
    {
        [JsonProperty("dossierId")]
        public string DossierId { get; set; }

        [JsonProperty("dateEntreeSejour")]
        public DateTime? DateEntreeSejour { get; set; }

        [JsonProperty("dateSortieSejour")]
        public DateTime? DateSortieSejour { get; set; }

        [JsonProperty("dateNaissance")]
        public DateTime? DateNaissance { get; set; }

        [JsonProperty("sexe")]
        public string Sexe { get; set; }

        [JsonProperty("estDecede")]
        public bool EstDecede { get; set; }

        [JsonProperty("anohosp")]
        public string Anohosp { get; set; }

        /// <summary>
        /// Rums and Iums have no null handling, so a null list is written out as "rums": null. The
        /// lists marked Ignore below are left out of the output instead.
        /// </summary>
        [JsonProperty("rums")]
        public List<string> Rums { get; set; }

        [JsonProperty("iums")]
        public List<string> Iums { get; set; }

        /// <summary>
        /// With NullValueHandling.Ignore, a JSON null is skipped while reading, so the property
        /// keeps its default of null. When writing, a null list is omitted entirely.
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

        /// <summary>
        /// On a non-nullable bool, Ignore only matters while reading. "topmaisnais": null is
        /// skipped instead of failing conversion to bool, and the value stays false.
        /// </summary>
        [JsonProperty("topmaisnais", NullValueHandling = NullValueHandling.Ignore)]
        public bool TopMaisnais { get; set; }

        [JsonProperty("immunos", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Immunos { get; set; }

        [JsonProperty(PropertyName = "dmintraghs", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Dmintraghs { get; set; }

        /// <summary>
        /// Topage pour la reprise des rsfs seuls ne déclenchant pas l'appel à l'OQN
        /// </summary>
        [JsonProperty(PropertyName = "topTransposeSU")]
        public bool TopTransposeSU;
    }

    /// <summary>
    /// This shares its name with QuickType.FichSup.Serialize. It extends List&lt;InfosSejours&gt;
    /// instead, so each ToJson binds to its own type and settings.
    /// </summary>
    public static class Serialize
    {
        public static string ToJson(this List<InfosSejours> self) => JsonConvert.SerializeObject(self, SejoursJson.SejoursJsonSettings.Settings);
    }
}

namespace SejoursJson
{
    using System.Globalization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    internal static class SejoursJsonSettings
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            }
        };
    }
}
