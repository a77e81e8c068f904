/*
 * JSON model of one processed record with its identifiers, a status flag, an error list and raw
 * data strings; being partial, other declarations can add members.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DruidesClient.Models
{
    public partial class Record
    {
        [JsonProperty(PropertyName = "Type")]
        public string Type;

        /// <summary>
        /// If the key is missing, deserialization leaves this at false.
        /// </summary>
        [JsonProperty(PropertyName = "IsItOK")]
        public bool IsItOK;

        [JsonProperty(PropertyName = "Id")]
        public string Id;

        [JsonProperty(PropertyName = "UidTraitement")]
        public string UidTraitement;

        [JsonProperty(PropertyName = "UidDossier")]
        public string UidDossier;

        [JsonProperty(PropertyName = "UidRecord")]
        public string UidRecord;

        [JsonProperty(PropertyName = "Errors")]
        public List<RecordError> Errors;

        [JsonProperty(PropertyName = "Data")]
        public List<string> Data;
    }
}
