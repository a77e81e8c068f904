/*
 * Converts objects to and from JSON streams using a default Newtonsoft serializer.
 * CreateHttpContent builds an HTTP body by serializing into a MemoryStream through
 * SerializeJsonIntoStream, rewinding it, and setting a content type from the string table.
 */
using Newtonsoft.Json;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Text;

#nullable disable
namespace SharedCommon.Utils;

public static class JsonUtils
{
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static T DeserializeJsonFromStream<T>(Stream stream)
  {
    // A null or unreadable stream yields default(T) instead of throwing; otherwise the readers
    // dispose the stream.
    if (stream == null || !stream.CanRead)
      return default (T);
    using (StreamReader streamReader = new StreamReader(stream))
    {
      using (JsonTextReader reader = new JsonTextReader(streamReader))
        return new JsonSerializer().Deserialize<T>(reader);
    }
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public static void SerializeJsonIntoStream(object value, Stream stream)
  {
    UTF8Encoding utF8Encoding = new UTF8Encoding(false);
    // Passing true leaves the caller's stream open after disposal; UTF-8 is used without a
    // byte-order mark.
    using (StreamWriter streamWriter = new StreamWriter(stream, utF8Encoding, 1024, true))
    {
      JsonTextWriter jsonTextWriter = new JsonTextWriter(streamWriter);
      jsonTextWriter.Formatting = Formatting.None;
      using (JsonTextWriter writer = jsonTextWriter)
      {
        new JsonSerializer().Serialize(writer, value);
        writer.Flush();
      }
    }
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public static HttpContent CreateHttpContent(object content)
  {
    HttpContent httpContent = null;
    if (content != null)
    {
      MemoryStream stream = new MemoryStream();
      JsonUtils.SerializeJsonIntoStream(content, stream);
      // Serializing leaves the position at the end, so without this the content would be empty.
      stream.Seek(0L, SeekOrigin.Begin);
      httpContent = new StreamContent(stream);
      httpContent.Headers.ContentType = new MediaTypeHeaderValue(EncodedStrings.StringTable.Get(246));
    }
    return httpContent;
  }
}
