/*
 * Maps a supplementary-file id to an archive type and to a file extension, and streams records out
 * of a gzip-compressed JSON file. Both Try methods switch over the same four ids and fail the same
 * way, so a new id must be added to both. The reader yields each object lazily and keeps the file
 * open until enumeration ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using MsFsMcoOqnDispatch.Models;
using QuickType.FichSupOqn;
using Newtonsoft.Json;
using ICSharpCode.SharpZipLib.GZip;

namespace MsFsMcoOqnDispatch.Utils;

public class DruidesFichsupOqnHelpers
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool TryGetEpmsiArchType(string idfichsup, out string archtype)
    {
        var result = true;
        try
        {
            // The id is lowercased before matching. A null id throws NullReferenceException, which
            // the catch rethrows unchanged.
            switch (idfichsup.ToLower())
            {
                case Const.Oqn.Idfichsuptypage10:
                    // For this id the out value is the id constant itself, not an Archtypes entry.
                    archtype = Const.Oqn.Idfichsuptypage10;
                    break;
                case Const.Oqn.Idfichsuptypage10nominatif:
                    archtype = Const.Archtypes.NominatifTypage10;
                    break;
                case Const.Oqn.Idfichsuptypage15:
                    archtype = Const.Archtypes.Typage15;
                    break;
                case Const.Oqn.Idfichsuptypage30:
                    archtype = Const.Archtypes.Typage30;
                    break;
                default:
                    // An unknown id gives an empty string and false rather than throwing.
                    archtype = string.Empty;
                    result = false;
                    break;
            }
            return result;
        }
        catch (Exception)
        {
            throw;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool TryGetEpmsiFileExt(string idfichsup, out string ext)
    {
        var result = true;
        try
        {
            switch (idfichsup.ToLower())
            {
                case Const.Oqn.Idfichsuptypage10:
                    // As in the archive-type mapping, this id maps to itself.
                    ext = Const.Oqn.Idfichsuptypage10;
                    break;
                case Const.Oqn.Idfichsuptypage10nominatif:
                    ext = Const.Ext.Nominatif;
                    break;
                case Const.Oqn.Idfichsuptypage15:
                    ext = Const.Ext.Typage15;
                    break;
                case Const.Oqn.Idfichsuptypage30:
                    ext = Const.Ext.Typage30;
                    break;
                default:
                    ext = string.Empty;
                    result = false;
                    break;
            }
            return result;
        }
        catch (Exception)
        {
            throw;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public async IAsyncEnumerable<FichSup> GetDataFromJonFileAsync(string filename)
    {
        var enc = new UTF8Encoding(false);

        JsonSerializer serializer = new();
        // Uses a 12288-byte buffer with async I/O.
        using var fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read
                                                  , FileShare.Read, 12288, useAsync: true);
        using (var gzipStream = new GZipInputStream(fileStream))
        using (StreamReader streamReader = new(gzipStream, enc))
        using (JsonTextReader jsonTextReader = new(streamReader))
        {
            while (await jsonTextReader.ReadAsync().ConfigureAwait(false))
            {
                // Lets several root JSON values follow one another in the stream without the
                // reader failing after the first.
                jsonTextReader.SupportMultipleContent = true;
                // Only object starts are deserialized and other tokens are skipped, so a top-level
                // array of objects yields each element.
                if (jsonTextReader.TokenType != JsonToken.StartObject)
                    continue;

                // Deserialize reads the whole object, nested ones included, so those are not
                // yielded separately. This call is synchronous.
                FichSup f = serializer.Deserialize<FichSup>(jsonTextReader);
                yield return f;
            }
        }
    }
}
