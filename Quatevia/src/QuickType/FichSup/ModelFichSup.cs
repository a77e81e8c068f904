/*
 * Maps a JSON object whose "fichsups" member is a list of strings, and reads or writes it with one
 * settings object, so both directions handle the JSON the same way.
 */
namespace QuickType.FichSup
{
    using System.Collections.Generic;

    using System.Globalization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    public class FichSup
    {
        [JsonProperty("fichsups")]
        public List<string> Fichsups { get; set; }

        public static FichSup FromJson(string json) => JsonConvert.DeserializeObject<FichSup>(json, FichSupJson.FichSupJsonSettings.Settings);
    }

    public static class Serialize
    {
        public static string ToJson(this FichSup self) => JsonConvert.SerializeObject(self, FichSupJson.FichSupJsonSettings.Settings);
    }
}

namespace FichSupJson
{
    using System.Globalization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    internal static class FichSupJsonSettings
    {
        /// <summary>
        /// Ignore leaves members such as "$type" or "$id" as ordinary names rather than type or
        /// reference instructions. DateParseHandling.None keeps date-like strings as strings while
        /// reading, and the ISO converter treats timestamps without a zone as UTC.
        /// </summary>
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
