/*
 * Holds one parsed record field, filled from fixed-width text by the attached type converter and
 * serialized to JSON.
 */
using Newtonsoft.Json;
using SharedMaisnaisMcoDgf.Models;
using System.ComponentModel;
using System.Diagnostics;

namespace SharedMaisnaisMcoDgf.Domaine
{
    [TypeConverter(typeof(MaisnaisMcoDgfTypeConverter))]
    public class MaisnaisMcoDgf
    {
        [JsonProperty(PropertyName = "NumAdmLocalSejour")]
        public string NumAdmLocalSejour { [DebuggerStepThrough] get; [DebuggerStepThrough] set; }
    }
}
