/*
 * Writes a four-line control file for a stay-data submission, and lazily reads typed records back
 * from a gzip-compressed JSON file. The two methods share no state and can be called in any order.
 * CreateVerForSejours writes the hashed uid, a control string and the pipe-separated submission
 * fields to one fixed file name. GetDataFromJonFile decompresses, decodes and deserializes objects
 * only as the caller enumerates them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using ICSharpCode.SharpZipLib.GZip;
using Newtonsoft.Json;
using static SharedSejDispatch.Utils.Constants;

namespace Druides.Utils
{
    public class DruidesSejoursHelpers
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateVerForSejours(string uid, string finess, string year, string periode, string categorie, string versionAppli, string pathpattern)
        {
            try
            {
                // Any existing file is overwritten, and pathpattern is prefixed as is, so "out/"
                // gives "out/PatternSejv01.ver". Lines end in an explicit "\r\n", and no byte
                // order mark is written, so the file starts directly with the uid hash.
                using (var fs = new FileStream(pathpattern + "PatternSejv01.ver", FileMode.Create, FileAccess.Write, FileShare.Write))
                using (var sw = new StreamWriter(fs, new UTF8Encoding(encoderShouldEmitUTF8Identifier: false)))
                {
                    // ligne 1 : identifiant unique
                    sw.Write(SharedCommon.Utils.Crypto.ComputeSha256Hash(uid, DATASIGN_SECRET) + "\r\n");

                    // ligne 2 : chaine de controle signée
                    sw.Write("c8fe2698b0f9b4c19a28c8ad666dfe97eb15c257" + SharedCommon.Utils.Crypto.ComputeSha256Hash(SharedCommon.Utils.Constants.SIGNATUREAPPLICATIONGENERATRICE, "tTZaMQ47Fx4CW2nOZwJD") + "\r\n");

                    // ligne 3 : finess + année + période + catégorie + catégorie + uid
                    sw.Write("0750784382" + "|" + finess + "|" + year + "|" + periode + "|" + categorie + "|" + categorie + "|" + uid + "\r\n");

                    // ligne 4 : version appli utilisée par le  portail pour son usage interne
                    sw.Write("2.2" + versionAppli + "\r\n");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Nothing is opened until enumeration starts. The streams stay open across yields and are
        /// disposed when enumeration ends or is abandoned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async IAsyncEnumerable<TypeInfo> GetDataFromJonFile<TypeInfo>(string filename)
        {
            System.Text.Encoding encoding = new System.Text.UTF8Encoding(false);

            JsonSerializer serializer = new JsonSerializer();

            using (System.IO.FileStream fileStreamReader = new System.IO.FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read, 12288, true))
            using (ICSharpCode.SharpZipLib.GZip.GZipInputStream gZipInputStream = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(fileStreamReader))
            using (System.IO.StreamReader streamReader = new System.IO.StreamReader(gZipInputStream, encoding))
            using (JsonTextReader reader = new JsonTextReader(streamReader))
            {
                while (await reader.ReadAsync().ConfigureAwait(false))
                {
                    // Lets the reader go on past the end of one top-level JSON value, so a file of
                    // concatenated objects yields each of them in turn.
                    reader.SupportMultipleContent = true;
                    if (reader.TokenType == JsonToken.StartObject)
                    {
                        // Deserialize consumes tokens up to the matching EndObject, so nested
                        // objects are returned inside their parent and never yielded separately; a
                        // top-level array yields each element.
                        yield return serializer.Deserialize<TypeInfo>(reader);
                    }
                }
            }
        }

    }
}
