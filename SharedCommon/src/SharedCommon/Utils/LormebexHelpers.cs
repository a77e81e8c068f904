/*
 * Decompresses a GZip file into a new, randomly named file in the temp folder and returns its
 * path. Builds a WebProxy from a host, a port and optional credentials. When the port is missing
 * from the host, it is appended to it, and the address is normalized through Uri where possible.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

#nullable disable
namespace SharedCommon.Utils;

public static class LormebexHelpers
{
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static async Task<string> ExtractData(string file)
  {
    string tempFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    using (FileStream sourceStream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read, 8192, true))
    using (FileStream destinationStream = new FileStream(tempFile, FileMode.Create, FileAccess.Write, FileShare.Write, 8192, true))
    using (GZipStream gzipStream = new GZipStream(sourceStream, CompressionMode.Decompress))
    {
      await gzipStream.CopyToAsync(destinationStream).ConfigureAwait(false);
      return tempFile;
    }
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public static WebProxy CreateProxy(string _proxyHost, int _proxyPort, bool _useAuthentification, string _proxyUser, string _proxyPassword)
  {
    // The port is added only when it is positive and not already present with its separator;
    // trailing slashes and backslashes are trimmed first.
    if (_proxyPort > 0 && !_proxyHost.Contains(EncodedStrings.StringTable.Get(228) + (object) _proxyPort))
      _proxyHost = _proxyHost.TrimEnd('/').TrimEnd('\\') + EncodedStrings.StringTable.Get(228) + (object) _proxyPort;
    WebProxy webProxy;
    if (Uri.TryCreate(_proxyHost, UriKind.RelativeOrAbsolute, out Uri uri))
    {
      bool nonDefaultPort = false;
      try
      {
        // Reading Port throws for relative URIs, so the flag stays false in that case.
        nonDefaultPort = uri.Port != 80;
      }
      catch
      {
      }
      string address = uri.OriginalString;
      try
      {
        address = uri.AbsoluteUri;
      }
      catch
      {
      }
      // The separate port is passed only when the address carries no port other than 80.
      webProxy = _proxyPort == 0 || nonDefaultPort ? new WebProxy(address) : new WebProxy(address, _proxyPort);
    }
    else
      webProxy = new WebProxy(_proxyHost, _proxyPort);
    if (_useAuthentification)
    {
      _proxyUser = _proxyUser.Replace(EncodedStrings.StringTable.Get(234), EncodedStrings.StringTable.Get(240));
      if (_proxyUser.Contains(EncodedStrings.StringTable.Get(240)))
      {
        // The part before the backslash becomes the domain and the part after it the user name.
        string[] strArray = _proxyUser.Split('\\');
        webProxy.Credentials = (ICredentials) new NetworkCredential(strArray[1], _proxyPassword, strArray[0]);
      }
      else
        webProxy.Credentials = (ICredentials) new NetworkCredential(_proxyUser, _proxyPassword);
    }
    return webProxy;
  }
}
