/*
 * Holds an identfacture string and a list of rsfaces strings. Newtonsoft.Json reads and writes
 * both under those same lowercase keys, and both start null.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace DruidesClient.Models
{
    public class McoRsfAce
    {
        public McoRsfAce()
        {
        }
        private string _identfacture;
        [JsonProperty(PropertyName = "identfacture")]
        public string identfacture { get => _identfacture; set => _identfacture = value; }
        /// <summary>
        /// Stays null until it is set or deserialized; nothing here creates an empty list.
        /// </summary>
        private List<string> _rsfaces;
        [JsonProperty(PropertyName = "rsfaces")]
        public List<string> rsfaces { get => _rsfaces; set => _rsfaces = value; }
    }
}
