/*
 * Converts DateTime values to and from JSON strings in the dd/MM/yyyy HH:mm:ss pattern. Writing
 * formats with the current culture, so '/' becomes that culture's date separator. Reading first
 * tries an exact invariant parse of the pattern, then falls back to DateTime.Parse with the
 * current culture.
 */
using System;
using System.Globalization;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace DruidesClient.Common
{
    public class JsonDateTimeConverter : Newtonsoft.Json.Converters.DateTimeConverterBase
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            string text = reader.Value.ToString();
            DateTime result;
            if (DateTime.TryParseExact(text, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
            {
                return result;
            }
            return DateTime.Parse(text);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(((DateTime)value).ToString("dd/MM/yyyy HH:mm:ss"));
        }
    }
}
