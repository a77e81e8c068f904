/*
 * Describes a JSON object whose Code and Title members Newtonsoft.Json binds to string properties.
 */
using Newtonsoft.Json;
using System;

namespace MsTransmit.Transmit
{
    public class JSonHttpResponse
    {
        [JsonProperty(PropertyName = "Code")]
        public String Code { get; set; }

        [JsonProperty(PropertyName = "Title")]
        public String Title { get; set; }
    }
}
