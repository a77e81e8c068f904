/*
 * Writes a signature file beside an output file, and streams typed records out of a
 * gzip-compressed JSON file. CreateVerForRsf appends a fixed extension to pathpattern and writes
 * four records: two SHA-256 hashes, a tab-separated identity line and the application version.
 * GetDataFromJonFile opens the file for async reads, decompresses it, decodes it as UTF-8 and
 * parses it lazily, so only the current object is held in memory. The two methods share no state.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace Druides.Utils
{
    public class DruidesRsfOqnHelpers
    {
        /// <summary>
        /// FileMode.Create replaces any existing file at the path; each record ends with a bare
        /// "\r" and no line feed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateVerForRsf(string uid
                    , string finess
                    , string year
                    , string periode
                    , string categorie
                    , string versionAppli
                    , string pathpattern)
        {
            try
            {
                using (FileStream fs = new FileStream(pathpattern + SharedRsfMcoOqnDispatch.Utils.Constants.EXTENSIONVERSIGNATURE, FileMode.Create, FileAccess.Write, FileShare.Write))
                {
                    using (var str = new StreamWriter(fs, new UTF8Encoding(false)))
                    {
                        str.Write(SharedCommon.Utils.Crypto.ComputeSha256Hash(uid, SharedRsfMcoOqnDispatch.Utils.Constants.DATASIGN_SECRET) + "\r");
                        str.Write("\t" + SharedCommon.Utils.Crypto.ComputeSha256Hash(SharedCommon.Utils.Constants.SIGNATUREAPPLICATIONGENERATRICE, "RIM-P") + "\r");
                        // categorie is written twice, so the line reads prefix+finess, year,
                        // periode, categorie, categorie, uid, separated by tabs.
                        str.Write(StringTable.StringLookup.Lookup(42252) + finess + "\t" + year + "\t" + periode + "\t" + categorie + "\t" + categorie + "\t" + uid + "\r");
                        str.Write("/" + versionAppli + "\r");
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async IAsyncEnumerable<TypeInfo> GetDataFromJonFile<TypeInfo>(string filename)
        {
            Encoding wenc = new UTF8Encoding(false);
            var serializer = new JsonSerializer();
            using (var s = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read,
            System.IO.FileShare.Read, 12288, true))
            using (var gzipSteam = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(s))
            using (var sr = new System.IO.StreamReader(gzipSteam, wenc))
            using (var reader = new JsonTextReader(sr))
            {
                while (await reader.ReadAsync().ConfigureAwait(false))
                {
                    // Set after the first read, this takes effect before the first top-level value
                    // ends, so the reader goes on to later concatenated objects instead of
                    // stopping.
                    reader.SupportMultipleContent = true;

                    // Deserialize consumes the whole object and leaves the reader on its
                    // EndObject. Given [{...},{...}], StartArray is skipped and each element
                    // yields one item.
                    if (reader.TokenType == JsonToken.StartObject)
                    {
                        var item = serializer.Deserialize<TypeInfo>(reader);
                        yield return item;
                    }
                }
            }
        }
    }
}
