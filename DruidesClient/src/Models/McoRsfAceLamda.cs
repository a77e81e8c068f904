/*
 * Same shape as McoRsfAce: an identfacture string and a list of rsfaces strings, bound by
 * Newtonsoft.Json to those keys, with both members null until set.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace DruidesClient.Models
{
    public class McoRsfAceLamda
    {
        public McoRsfAceLamda()
        {
        }
        private string _identfacture;
        [JsonProperty(PropertyName = "identfacture")]
        public string identfacture { get => _identfacture; set => _identfacture = value; }
        private List<string> _rsfaces;
        [JsonProperty(PropertyName = "rsfaces")]
        public List<string> rsfaces { get => _rsfaces; set => _rsfaces = value; }
    }
}
