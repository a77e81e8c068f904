/*
 * Holds the three text fields of one record, written to JSON under the lowercase names below. The
 * TypeConverter attribute lets a string be turned into an instance through
 * PorgMcoDgfTypeConverter.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using SharedPorgMcoDgf.Models;

namespace SharedPorgMcoDgf.Domaine
{
    [TypeConverter(typeof(PorgMcoDgfTypeConverter))]
    public class PorgMcoDgf
    {
        [JsonProperty(PropertyName = "dateprelevement")]
        public string DatePrelevement { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [JsonProperty(PropertyName = "code")]
        public string Code { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Kept as text. The converter trims it and left-pads it with zeros to a fixed width.
        /// </summary>
        [JsonProperty(PropertyName = "quantite")]
        public string Quantite { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
