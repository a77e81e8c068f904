/*
 * Writes a signature file beside an output file and streams InfosSejoursLamda records from a
 * gzip-compressed JSON file. It has the same layout as the RSF helpers, but it hashes uid with the
 * SharedSejLamdaDispatch secret and passes "RIM-S" for the second hash. The write and the read are
 * independent. The read yields each object lazily as the caller awaits the next item.
 */
using Newtonsoft.Json;
using QuickType.SejoursLamda;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace Druides.Utils
{
    public class DruidesSejoursLamdaHelpers
    {
        /// <summary>
        /// The output path is pathpattern plus EXTENSIONVERSIGNATURE, and any existing file is
        /// overwritten. The encoding writes no byte-order mark, and every record ends with "\r"
        /// only.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateVerForSejoursLamda(string uid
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
                        str.Write(SharedCommon.Utils.Crypto.ComputeSha256Hash(uid, SharedSejLamdaDispatch.Utils.Constants.DATASIGN_SECRET) + "\r");
                        // The second record starts with a tab before the application-signature
                        // hash.
                        str.Write("\t" + SharedCommon.Utils.Crypto.ComputeSha256Hash(SharedCommon.Utils.Constants.SIGNATUREAPPLICATIONGENERATRICE, "RIM-S") + "\r");
                        // Tab-separated identity record: prefix plus finess, then year, periode,
                        // categorie (twice) and uid.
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
        public async IAsyncEnumerable<InfosSejoursLamda> GetDataFromJonFile(string filename)
        {
            Encoding wenc = new UTF8Encoding(false);
            var serializer = new JsonSerializer();
            // A 12288-byte buffer is used, with async I/O enabled so ReadAsync does not block a
            // thread on the file.
            using (var s = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read,
            System.IO.FileShare.Read, 12288, true))
            using (var gzipSteam = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(s))
            using (var sr = new System.IO.StreamReader(gzipSteam, wenc))
            using (var reader = new JsonTextReader(sr))
            {
                while (await reader.ReadAsync().ConfigureAwait(false))
                {
                    reader.SupportMultipleContent = true;

                    if (reader.TokenType == JsonToken.StartObject)
                    {
                        // The object body is read by the synchronous Deserialize. Only object
                        // starts yield, so scalars or an enclosing array produce nothing
                        // themselves.
                        yield return serializer.Deserialize<InfosSejoursLamda>(reader);
                    }
                }
            }
        }
    }
}
