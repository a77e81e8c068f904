/*
 * Newtonsoft converter that reads a date by passing the token's text to DateTime.Parse and writes
 * a date as a string using a format taken from the string table.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Runtime.CompilerServices;

#nullable disable
namespace Common.JSon;

public class JsonDateTimeConverter : DateTimeConverterBase
{
  [MethodImpl(MethodImplOptions.NoInlining)]
  public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
  {
    return (object) DateTime.Parse(reader.Value.ToString());
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
  {
    // The value must be a DateTime, otherwise the cast throws.
    writer.WriteValue(((DateTime) value).ToString(EncodedStrings.StringTable.Get(282)));
  }
}
