/*
 * Holds three fields cut from one fixed-width text line, kept as zero-padded strings rather than
 * numbers; the TypeConverter attribute lets TypeDescriptor build an instance from such a line, and
 * Json.NET writes the properties under the lowercase keys below.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using SharedIvgMcoDgf.Models;

namespace SharedIvgMcoDgf.Domaine
{
    /// <summary>
    /// Classe pour format JSON 
    /// </summary>
    [TypeConverter(typeof(IvgMcoDgfTypeConverter))]
    public class IvgMcoDgf
    {
        [JsonProperty(PropertyName = "nbivganter")]
        public string NbIvgAnter { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [JsonProperty(PropertyName = "anneedernivg")]
        public string AnneeDernIvg { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [JsonProperty(PropertyName = "nbnaisvivanter")]
        public string NbNaisVivAnter { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
