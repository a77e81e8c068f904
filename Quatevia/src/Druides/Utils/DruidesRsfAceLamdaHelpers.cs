/*
 * Creates a ".ver" signature file for a data set and streams records out of a gzip-compressed JSON
 * file. CreateVerForRsfAce names the file finess_year_periode.ver under pathpattern. It writes, in
 * UTF-8 without a BOM, a keyed SHA-256 hash of uid, an application signature hash, a Fichier
 * descriptor and the software version. GetDataFromJonFile opens the file for asynchronous reading,
 * decompresses it with SharpZipLib and yields each JSON object as an InfosRsfAceLamdaMco. The
 * methods share no fields and can be called in either order.
 */
using ICSharpCode.SharpZipLib.GZip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuickType;
using SharedAceLamdaDispatch.Utils;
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
    public class DruidesRsfAceLamdaHelpers
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateVerForRsfAce(string uid,string finess,string year,string periode,string categorie,string versionAppli, string pathpattern)
        {
            try
            {
                // An existing file with this name is truncated and rewritten.
                using (FileStream fs = new FileStream(pathpattern + "/" + finess + "_" + year + "_" + periode + ".ver", FileMode.Create, FileAccess.Write, FileShare.Write))
                {
                    using (StreamWriter writer = new StreamWriter(fs, new UTF8Encoding(false)))
                    {
                        // The uid hash is keyed with the DATASIGN_SECRET constant from
                        // SharedAceLamdaDispatch.
                        writer.Write(Crypto.ComputeSha256Hash(uid, SharedAceLamdaDispatch.Utils.Constants.DATASIGN_SECRET) + "\r\n");
                        writer.Write("ApplicationGenSign = " + Crypto.ComputeSha256Hash(SharedCommon.Utils.Constants.SIGNATUREAPPLICATIONGENERATRICE, "APPLICATIONGEN") + "\r\n");
                        // The descriptor joins finess, year, periode, categorie, categorie again
                        // and uid with underscores.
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
        public async IAsyncEnumerable<InfosRsfAceLamdaMco> GetDataFromJonFile(string filename)
        {
            var utf8WithoutBom = new UTF8Encoding(false);
            JsonSerializer serializer = new JsonSerializer();
            using (FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read, 12288, true))
            using (GZipInputStream gzip = new GZipInputStream(fileStream))
            using (var sr = new StreamReader(gzip, utf8WithoutBom))
            using (JsonTextReader reader = new JsonTextReader(sr)) 
            {
                // Each ReadAsync call moves to the next token. The loop ends when the decompressed
                // stream has no more tokens.
                while (await reader.ReadAsync().ConfigureAwait(false))
                {
                    reader.SupportMultipleContent = true;

                    // Only object starts are handled. Array brackets, bare values and property
                    // names outside an object are skipped.
                    if (reader.TokenType == JsonToken.StartObject)
                    {
                        // Deserialization leaves the reader on the object's closing brace, so the
                        // next read begins after the object. The enumeration is lazy, so nothing
                        // is read until the caller asks for the next item.
                        yield return serializer.Deserialize<InfosRsfAceLamdaMco>(reader);
                    }
                }
            }
        }
    }
}
