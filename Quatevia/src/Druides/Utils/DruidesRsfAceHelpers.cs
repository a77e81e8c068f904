/*
 * Writes a short signature file for one data set and reads records back from a gzip-compressed
 * JSON file. CreateVerForRsfAce builds a ".ver" file named from finess, year and periode inside
 * pathpattern. It writes four CRLF-terminated lines: a keyed SHA-256 hash of uid, an application
 * signature hash, a descriptor of the data file and the software version. GetDataFromJonFile
 * decompresses the file as it is read and yields each JSON object as an InfosRsfAceMco. The two
 * methods share no state.
 */
using ICSharpCode.SharpZipLib.GZip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuickType;
using SharedAceDispatch.Utils;
using SharedCommon.Utils;

using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;

namespace Druides.Utils
{
    public class DruidesRsfAceHelpers
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateVerForRsfAce(string uid,string finess,string year,string periode,string categorie,string versionAppli, string pathpattern)
        {
            try
            {
                // FileMode.Create replaces any existing file with the same name, so a second call
                // for the same finess, year and periode overwrites the first.
                using (FileStream fs = new FileStream(pathpattern + "/" + finess + "_" + year + "_" + periode + ".ver", FileMode.Create, FileAccess.Write, FileShare.Write))
                {
                    using (StreamWriter writer = new StreamWriter(fs, new UTF8Encoding(false)))
                    {
                        // This first line has no label, unlike the three that follow.
                        writer.Write(Crypto.ComputeSha256Hash(uid, SharedAceDispatch.Utils.Constants.DATASIGN_SECRET) + "\r\n");
                        writer.Write("ApplicationGenSign = " + Crypto.ComputeSha256Hash(SharedCommon.Utils.Constants.SIGNATUREAPPLICATIONGENERATRICE, "APPLICATIONGENERATRICE") + "\r\n");
                        writer.Write("Fichier = " + finess + "_" + year + "_" + periode + "_" + categorie+"_"+categorie+ "_"+uid + "\r\n");
                        writer.Write("LogicielVersion = "+versionAppli + "\r\n");
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public async IAsyncEnumerable<InfosRsfAceMco> GetDataFromJonFile(string filename)
        {
            var utf8WithoutBom = new UTF8Encoding(false);
            JsonSerializer serializer = new JsonSerializer();
            // The 12288-byte buffer and the async flag let ReadAsync read the file without holding
            // a thread while it waits.
            using (FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read, 12288, true))
            using (GZipInputStream gzip = new GZipInputStream(fileStream))
            using (var sr = new StreamReader(gzip, utf8WithoutBom))
            using (JsonTextReader reader = new JsonTextReader(sr)) 
            {
                while (await reader.ReadAsync().ConfigureAwait(false))
                {
                    // This lets the reader continue past the end of the first root value, so a
                    // file of several concatenated objects is read to the end.
                    reader.SupportMultipleContent = true;

                    if (reader.TokenType == JsonToken.StartObject)
                    {
                        // Deserialize consumes the whole object, so objects nested inside it are
                        // never yielded on their own. The file stays open until the caller
                        // finishes or disposes the await foreach.
                        yield return serializer.Deserialize<InfosRsfAceMco>(reader);
                    }
                }
            }
        }
    }
}
