/*
 * Matches an idfichsup identifier against seven looked-up strings to give an archive type or a
 * file extension, and streams FichSup records out of a gzip-compressed JSON file. The two Try
 * methods share one table, and GetDataFromJonFileAsync parses lazily as the caller enumerates.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using QuickType.FichSup;
using System.Threading.Tasks;
using ICSharpCode.SharpZipLib.GZip;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using System.Xml.Serialization;
using StringTable;

namespace MsFsMcoDgfDispatch.Utils
{
    public class DruidesFichsupHelpers
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryGetEpmsiArchType(String idfichsup, out String archtype)
        {
            bool b = true;
            try
            {
                // A null idfichsup throws here, and the catch rethrows that exception unchanged to
                // the caller.
                string id = idfichsup.ToLower();
                // The first id and the last three map to themselves; the other three map to a
                // different looked-up value.
                if (id == StringLookup.Lookup(38492))
                    archtype = StringLookup.Lookup(38492);
                else if (id == StringLookup.Lookup(38504))
                    archtype = StringLookup.Lookup(38552);
                else if (id == StringLookup.Lookup(38514))
                    archtype = StringLookup.Lookup(38562);
                else if (id == StringLookup.Lookup(38530))
                    archtype = StringLookup.Lookup(38572);
                else if (id == StringLookup.Lookup(38582))
                    archtype = StringLookup.Lookup(38582);
                else if (id == StringLookup.Lookup(38592))
                    archtype = StringLookup.Lookup(38592);
                else if (id == StringLookup.Lookup(38604))
                    archtype = StringLookup.Lookup(38604);
                else
                {
                    // A miss returns false with an empty string, since the out value must be
                    // assigned on every path.
                    archtype = string.Empty;
                    b = false;
                }
                return b;
            }
            catch (Exception)
            {

                throw;
            }
            

        }

        /// <summary>
        /// Uses the same table as TryGetEpmsiArchType, so both methods give identical results for
        /// any id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryGetEpmsiFileExt(String idfichsup, out String ext)
        {
            bool b = true;
            try
            {
                string id = idfichsup.ToLower();
                if (id == StringLookup.Lookup(38492))
                    ext = StringLookup.Lookup(38492);
                else if (id == StringLookup.Lookup(38504))
                    ext = StringLookup.Lookup(38552);
                else if (id == StringLookup.Lookup(38514))
                    ext = StringLookup.Lookup(38562);
                else if (id == StringLookup.Lookup(38530))
                    ext = StringLookup.Lookup(38572);
                else if (id == StringLookup.Lookup(38582))
                    ext = StringLookup.Lookup(38582);
                else if (id == StringLookup.Lookup(38592))
                    ext = StringLookup.Lookup(38592);
                else if (id == StringLookup.Lookup(38604))
                    ext = StringLookup.Lookup(38604);
                else
                {
                    ext = string.Empty;
                    b = false;
                }
                return b;
            }
            catch (Exception)
            {

                throw;
            }
            

        }
        /// <summary>
        /// Nothing is opened until enumeration starts, and the streams are disposed when
        /// enumeration ends or is abandoned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async IAsyncEnumerable<FichSup> GetDataFromJonFileAsync(string filename)
        {
            UTF8Encoding encoding = new UTF8Encoding(false);

            JsonSerializer serializer = new JsonSerializer();
            // The final true requests asynchronous I/O; FileShare.Read lets others read the file
            // meanwhile but not write to it.
            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read, 12288, true))
            using (GZipInputStream s = new GZipInputStream(fs))
            using (StreamReader sr = new StreamReader(s, encoding))
            using (JsonReader reader = new JsonTextReader(sr))
            {
                while (await reader.ReadAsync().ConfigureAwait(false))
                {
                    // Allows reading past the first top-level value, so concatenated objects such
                    // as {...}{...} are all returned.
                    reader.SupportMultipleContent = true;

                    // For [{...},{...}] the StartArray is skipped and each element object is
                    // yielded, two FichSup in all.
                    if (reader.TokenType != JsonToken.StartObject)
                        continue;
                    // Deserialize consumes the whole object, so its nested objects are never
                    // yielded on their own.
                    yield return serializer.Deserialize<FichSup>(reader);
                }
            }


        }

    }


}
