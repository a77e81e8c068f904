/*
 * Serializes any object to JSON with Newtonsoft, leaving out null-valued members, and writes it to
 * the given file path. The output file is opened with FileMode.Create, which creates or truncates
 * it, before serialization starts. The JSON is first built in a pooled memory stream and only then
 * copied to the file.
 */
namespace DruidesClient.Services
{
    using Microsoft.IO;
    using Newtonsoft.Json;
    using System;
    using System.IO;
    using System.Threading.Tasks;

    public partial class McoAgregerJsonSrv
    {
        public static async Task EcrireFichierJsonAsync<T>(string ficEnSortie, T dataJson)
        {
            try
            {
                RecyclableMemoryStreamManager recyclableMemoryStreamManager = new RecyclableMemoryStreamManager();
                using (FileStream fileStream = File.Open(ficEnSortie, FileMode.Create))
                {
                    using (MemoryStream memoryStream = recyclableMemoryStreamManager.GetStream())
                    {
                        using (StreamWriter streamWriter = new StreamWriter(memoryStream))
                        {
                            JsonSerializer.Create(new JsonSerializerSettings
                            {
                                NullValueHandling = NullValueHandling.Ignore
                            }).Serialize(streamWriter, dataJson);
                            // StreamWriter buffers text, so it must be flushed before rewinding;
                            // otherwise the tail of the JSON would not yet be in the memory stream
                            // and would be missing from the copy.
                            await streamWriter.FlushAsync();
                            // The writer leaves the position at the end of the data, so without
                            // rewinding to 0 the copy below would read nothing and the file would
                            // stay empty.
                            memoryStream.Seek(0L, SeekOrigin.Begin);
                            await memoryStream.CopyToAsync(fileStream);
                        }
                    }
                    await fileStream.FlushAsync();
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }
    }
}
