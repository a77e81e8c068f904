/*
 * Maps a JSON object whose "fichsups" key holds a string array to and from FichSup. Reading and
 * writing share one settings instance, so both directions treat dates and metadata keys the same
 * way.
 */
namespace QuickType.FichSupOqn
{
    using System.Collections.Generic;

    using Newtonsoft.Json;
    using Serialization.SupplementSettings;

    public class FichSup
    {
        [JsonProperty("fichsups")]
        public List<string> Fichsups { get; set; }

        /// <summary>
        /// A JSON literal null returns null, and a missing "fichsups" key leaves Fichsups null
        /// rather than empty.
        /// </summary>
        public static FichSup FromJson(string json) => JsonConvert.DeserializeObject<FichSup>(json, Serialization.SupplementSettings.SupplementJsonSettings.Settings);
    }
}

namespace Serialization.SupplementSettings
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    internal static class SupplementJsonSettings
    {
        /// <summary>
        /// Keys such as "$type" or "$id" are read as ordinary properties, not metadata, and a date
        /// string with no offset is taken as UTC.
        /// </summary>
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
namespace QuickType.FichSupOqn
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public static class Serialize
    {
        public static string ToJson(this FichSup self) => JsonConvert.SerializeObject(self, Serialization.SupplementSettings.SupplementJsonSettings.Settings);
    }
}
