/*
 * Reads a JSON array of batches, each an identifier string plus a list of Dossier records. It
 * deserializes through the global StayJsonSettings rather than the Sejours settings.
 */
namespace QuickType.SejoursLamda
{ 
    using System.Collections.Generic;

	using Newtonsoft.Json;
	using Newtonsoft.Json.Converters;

    public class InfosSejoursLamda
    {
        [JsonProperty("listDossiersId")]
        public string ListDossiersId { get; set; }

        [JsonProperty("dossiers")]
        public List<Dossier> Dossiers { get; set; }

        public static List<InfosSejoursLamda> FromJson(string json) => JsonConvert.DeserializeObject<List<InfosSejoursLamda>>(json, global::Serialization.Settings.StayJsonSettings.Settings);
    }
}
