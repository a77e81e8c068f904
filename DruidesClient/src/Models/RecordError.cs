/*
 * JSON model of one error attached to a Record through its Errors list; all four fields are plain
 * strings.
 */
using Newtonsoft.Json;

namespace DruidesClient.Models
{
    public class RecordError
    {
        [JsonProperty(PropertyName = "Type")]
        public string Type;

        [JsonProperty(PropertyName = "Code")]
        public string Code;

        [JsonProperty(PropertyName = "Message")]
        public string Message;

        [JsonProperty(PropertyName = "PlusInfos")]
        public string PlusInfos;
    }
}
