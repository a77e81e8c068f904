/*
 * Helpers for the client: an HttpClient routed through either the proxy from a local transmission
 * configuration or the system proxy, a login check against ConnexionInfos.Url, string-to-enum
 * parsing, a guess at whether a file is plain text, and removal of control characters from a text
 * file. CheckConnection and GetConnectionInfos make the same proxy choice. The first sends a login
 * request and returns a text log. The second hands the client to its caller, who then owns it and
 * must dispose it. CheckConnection installs CertificateValidationCallBackSilent process-wide
 * through ServicePointManager.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;

using DruidesClient.Models;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace DruidesClient.Common
{
    public static partial class Utils
    {
        /// <summary>
        /// Any policy error other than a chain error rejects the certificate, e.g. a host name
        /// mismatch alone returns false. When the chain-error flag is set, only the chain statuses
        /// decide: any status other than NoError returns false, and a null chain or an empty status
        /// list falls through to true.
        /// </summary>
        private static bool CertificateValidationCallBackSilent(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // If the certificate is a valid, signed certificate, return true.
            if (sslPolicyErrors == SslPolicyErrors.None)
                return true;
            else
            {
                if ((sslPolicyErrors & System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors) != 0)
                {
                    if (chain != null && chain.ChainStatus != null)
                    {
                        foreach (System.Security.Cryptography.X509Certificates.X509ChainStatus status in chain.ChainStatus)
                        {
                            if ((certificate.Subject == certificate.Issuer) && (status.Status == System.Security.Cryptography.X509Certificates.X509ChainStatusFlags.UntrustedRoot))
                            {
                                // Self-signed certificates with an untrusted root are invalid.
                                return false;
                            }
                            else
                            {
                                if (status.Status != System.Security.Cryptography.X509Certificates.X509ChainStatusFlags.NoError)
                                {
                                    // If there are any other errors in the certificate chain, the certificate is invalid,
                                    // so the method returns false.
                                    return false;
                                }
                            }
                        }
                    }

                    // When processing reaches this line, no error status remains in the certificate chain.
                    return true;
                }
                else
                {
                    // In all other cases, return false.
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns a multi-line log of each step rather than a success flag. The proxy choice, the
        /// server answer and any request error are all appended to retour. Errors inside the
        /// request block are written into the log and the method still returns normally. Only
        /// failures while reading the configuration or building the client are rethrown, wrapped in
        /// a new exception whose message is the log so far plus the stack trace.
        /// </summary>
        public static string CheckConnection(string id, string mdp)
        {
            // on se connecte au serveur pour récupérer les infos de Télétransmission
            HttpClient client = null;

            StringBuilder retour = new StringBuilder();
            string ret;
            try
            {
                retour.AppendLine("CheckConnection");
                //Recuperation du proxy :
                MsTransmit.Transmit.EPOPClientConfiguration config = new MsTransmit.Transmit.EPOPClientConfiguration();

                // A proxy set in the transmission configuration takes priority; otherwise the
                // system proxy is used. The WebProxy argument true makes local addresses bypass
                // the proxy.
                if (config.UseProxy == true)
                {
                    retour.AppendLine("Pas activé ???????????????");

                    retour.AppendLine("param proxy*********************************************************************");
                    retour.AppendLine(String.Format("proxyhost = {0} - Proxyport = {1} - Utilisation Autentification = {2}", config.ProxyHost, config.ProxyPort, config.UseProxyAutentification));

                    UriBuilder proxyUri = new UriBuilder(config.ProxyHost);
                    proxyUri.Port = config.ProxyPort;

                    if (config.UseProxyAutentification == true)
                    {
                        var credentialCache = new NetworkCredential(config.ProxyUser, config.ProxyPassword);
                        client = new HttpClient(new HttpClientHandler()
                        {
                            UseProxy = true,
                            AutomaticDecompression = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate,
                            Proxy = new WebProxy(proxyUri.Uri, true, null, credentialCache),
                        });
                    }
                    else
                    {
                        client = new HttpClient(new HttpClientHandler()
                        {
                            UseProxy = true,
                            AutomaticDecompression = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate,
                            Proxy = new WebProxy(proxyUri.Uri),
                        });
                    }
                }
                else
                {
                    // recupération du proxy de windows
                    retour.AppendLine("Pas activé");

                    retour.AppendLine("proxy system*********************************************************************");
                    Uri sampleUri = new Uri("http://eRappel.com"); // just pass whatever url you are trying to access in GetProxy method

                    // GetProxy returns the probe URI itself when no proxy applies to it, and the
                    // equality test below detects that case.
                    System.Uri systemProxy = System.Net.WebRequest.GetSystemWebProxy().GetProxy(sampleUri);

                    if (systemProxy == sampleUri)
                    {
                        retour.AppendLine("Pas de proxy detecté");
                        client = new HttpClient();
                    }
                    else
                    {
                        retour.AppendLine("Proxy detecté ==> " + JsonConvert.SerializeObject(systemProxy) + "<== Proxy detecté");
                        // The detected system proxy is authenticated with the logged-on user's
                        // default credentials.
                        client = new HttpClient(new HttpClientHandler()
                        {
                            UseProxy = true,
                            AutomaticDecompression = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate,
                            Proxy = new System.Net.WebProxy(systemProxy)
                            {
                                UseDefaultCredentials = true,
                            }
                        });
                    }
                }
                retour.AppendLine();

                retour.AppendLine("preparation contenu binaire");

                try
                {
                    // The login and password are posted as form fields, with the password under
                    // the key mdc.
                    var content = new FormUrlEncodedContent(new Dictionary<string, string>()
                    {
                        { "method", "CHECKLOGIN" }, { "id", id }, { "mdc", mdp },
                    });

                    // Both ServicePointManager settings are static and apply to the whole process,
                    // not only to this client.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CertificateValidationCallBackSilent);

                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json")); //ACCEPT header
                    // Requests are abandoned after 50 seconds, and the resulting exception is
                    // logged by the inner catch.
                    client.Timeout = new TimeSpan(0, 0, 50);
                    client.BaseAddress = new Uri(ConnexionInfos.Url);

                    using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, ConnexionInfos.Url))
                    {
                        request.Version = HttpVersion.Version11;
                        request.Content = content;

                        // .Result blocks the calling thread until the response arrives; a failure
                        // arrives wrapped in an AggregateException and goes to the inner catch.
                        using (HttpResponseMessage response = client.SendAsync(request, CancellationToken.None).Result)
                        {
                            response.EnsureSuccessStatusCode();

                            // The body is split on '\n' only. The first line is the status and,
                            // for OK, the second line is logged, e.g. "OK\nabc" logs "Connexion >>
                            // abc". A first line ending in '\r' matches neither OK nor KO and
                            // takes the default branch.
                            String[] retourServeur = response.Content.ReadAsStringAsync().Result.Split('\n');

                            if (retourServeur.Count() > 0)
                            {
                                switch (retourServeur[0])
                                {
                                    case "OK":
                                        retour.AppendLine("**********************************");
                                        // A body holding only the OK line has no second element,
                                        // so this index throws and the inner catch logs the error.
                                        retour.AppendLine("Connexion >> " + retourServeur[1]);
                                        break;
                                    // KO is logged without throwing, so the caller gets a normal
                                    // return and must read the log to tell it apart from OK.
                                    case "KO":
                                        retour.AppendLine("L'utilisateur spécifié n'est pas autorisé à utilisé Druides V4");
                                        break;
                                    default:
                                        retour.AppendLine("Connexion impossible sur portail zalvora");
                                        retour.AppendLine("Connexion >> " + retourServeur[0]);
                                        // This throw is caught by the inner catch just below, so
                                        // its only effect is to add its message to the log.
                                        throw new Exception("L'utilisateur spécifié n'est pas autorisé à utilisé Druides V4");
                                }
                            }
                            else
                                throw new Exception("L'utilisateur spécifié n'est pas autorisé à utilisé Druides V4");
                        }

                    }
                }
                catch (Exception ex)
                {
                    retour.AppendLine("Connexion impossible sur portail zalvora");
                    retour.AppendLine(" >> " + ex.Message);
                }

                ret = retour.ToString();
            }
            catch (Exception ex)
            {
                retour.AppendLine(ex.Message);
                retour.AppendLine(ex.StackTrace);
                throw new Exception(retour.ToString());
            }
            finally
            {
                // The client is disposed on every path, including after a normal return.
                if (client != null)
                    client.Dispose();
            }
            return ret;
        }

        /// <summary>
        /// Makes the same proxy choice as CheckConnection but sends nothing and sets no headers,
        /// base address or timeout. The configured proxy is built with bypassOnLocal false here, so
        /// local addresses also go through it. retour only serves as the message of the wrapping
        /// exception if something fails.
        /// </summary>
        public static HttpClient GetConnectionInfos()
        {
            HttpClient client = null;

            StringBuilder retour = new StringBuilder();
            try
            {
                retour.AppendLine("CheckConnection");
                //Recuperation du proxy :
                MsTransmit.Transmit.EPOPClientConfiguration config = new MsTransmit.Transmit.EPOPClientConfiguration();

                if (config.UseProxy == true)
                {
                    retour.AppendLine("Druides Proxy");
                    retour.AppendLine("param proxy*********************************************************************");
                    retour.AppendLine(String.Format("proxyhost = {0} - Proxyport = {1} - Utilisation Autentification = {2}", config.ProxyHost, config.ProxyPort, config.UseProxyAutentification));

                    UriBuilder proxyUri = new UriBuilder(config.ProxyHost);
                    proxyUri.Port = config.ProxyPort;

                    if (config.UseProxyAutentification == true)
                    {
                        var credentialCache = new NetworkCredential(config.ProxyUser, config.ProxyPassword);
                        client = new HttpClient(new HttpClientHandler()
                        {
                            UseProxy = true,
                            AutomaticDecompression = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate,
                            Proxy = new WebProxy(proxyUri.Uri, false, null, credentialCache),
                        });
                    }
                    else
                    {
                        client = new HttpClient(new HttpClientHandler()
                        {
                            UseProxy = true,
                            AutomaticDecompression = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate,
                            Proxy = new WebProxy(proxyUri.Uri, false, null),
                        });
                    }
                }
                else
                {
                    // recupération du proxy de windows
                    retour.AppendLine("Windows proxy");
                    retour.AppendLine("proxy system*********************************************************************");
                    Uri sampleUri = new Uri("http://eRappel.com"); // just pass whatever url you are trying to access in GetProxy method

                    System.Uri systemProxy = System.Net.WebRequest.GetSystemWebProxy().GetProxy(sampleUri);

                    if (systemProxy == sampleUri)
                    {
                        retour.AppendLine("Pas de proxy detecté");
                        client = new HttpClient();
                    }
                    else
                    {
                        retour.AppendLine("Proxy detecté ==> " + JsonConvert.SerializeObject(systemProxy) + "<== Proxy detecté");
                        client = new HttpClient(new HttpClientHandler()
                        {
                            UseProxy = true,
                            AutomaticDecompression = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate,
                            Proxy = new System.Net.WebProxy(systemProxy)
                            {
                                UseDefaultCredentials = true,
                            }
                        });
                    }
                }
                retour.AppendLine();
                return client;
            }
            catch (Exception ex)
            {
                retour.AppendLine(ex.Message);
                retour.AppendLine(ex.StackTrace);
                throw new Exception(retour.ToString());
            }
        }



        /// <summary>
        /// Permet de convertir un string en enum
        /// </summary>
        /// <typeparam name="TEnum"></typeparam>
        /// <param name="value"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static TEnum ToEnum<TEnum>(this string value, TEnum defaultValue)
        {
            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }

            TEnum result;

            try
            {
                // Case is ignored, and comma-separated flag names and numeric strings are
                // accepted, e.g. "7" gives the value 7 even when no member has it. Any parse
                // failure returns defaultValue, including a TEnum that is not an enum type.
                result = (TEnum)Enum.Parse(typeof(TEnum), value, true);
            }
            catch
            {
                return defaultValue;
            }
            return result;

        }

        /// <summary>
        /// A null or empty name returns true without opening anything. Otherwise at most ten lines
        /// are checked as text and the whole file is then tried as an image. Any one of the markers
        /// checked below makes the method return false.
        /// </summary>
        public static bool IsTextFile(string filename)
        {

            if (!String.IsNullOrEmpty(filename))
            {
                using (StreamReader reader = new StreamReader(filename))
                {
                    string fRead = String.Empty;
                    bool isFormNormalize = true;
                    bool isImage = false;
                    bool isXml = false;
                    bool isContainStringPDF = false;
                    int occurence = 0;

                    while ((fRead = reader.ReadLine()) != null && occurence < 10)
                    {
                        // Only the first line is checked for the marker, e.g. a file starting
                        // "%PDF-1.7" is rejected.
                        if (occurence == 0)
                            isContainStringPDF = fRead.Contains("%PDF");

                        // Each sampled line must already be in both composed and decomposed normal
                        // form, which plain ASCII always is. For example, "é" as one code point
                        // fails FormD, and e followed by a combining accent fails FormC.
                        isFormNormalize &= fRead.IsNormalized(NormalizationForm.FormD);
                        isFormNormalize &= fRead.IsNormalized(NormalizationForm.FormC);

                        try
                        {
                            // VerifyXmlChars throws on characters not allowed in XML, such as
                            // control characters below 0x20 other than tab, line feed and carriage
                            // return. isXml then records that a sampled line contains one.
                            XmlConvert.VerifyXmlChars(fRead);
                        }
                        catch
                        {
                            isXml = true;
                        }
                        occurence++;
                    }

                    try
                    {
                        // Loading succeeds only for formats System.Drawing can decode; any failure
                        // here, including in Graphics.FromImage, leaves isImage false.
                        using (Image im = Image.FromFile(filename))
                        using (Graphics v = Graphics.FromImage(im))
                        {
                            ImageFormat format = im.RawFormat;
                            isImage = true;
                        }
                    }
                    catch
                    {
                        isImage = false;
                    }

                    if (!isFormNormalize || isImage || isContainStringPDF || isXml)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Permet de récupérer le proxy de druides et savoir si il est actif
        /// </summary>
        /// <returns></returns>
        public static (WebProxy proxy, bool proxyEnable) GetDruidesProxy()
        {
            // Returns the configured proxy when it is enabled, with credentials if the
            // configuration requires them. Otherwise it returns the system proxy with default
            // credentials, or (null, false) when the probe URI is reached directly.
            bool proxyEnable = false;
            WebProxy proxy = null;

            try
            {
                // Unlike the two methods above, the configuration is read from a fixed file under
                // the user's roaming application data folder.
                MsTransmit.Transmit.EPOPClientConfiguration config = new MsTransmit.Transmit.EPOPClientConfiguration(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\Cegedim Santé\EPOP_Client_2_3\Delivery.cfg");

                if (config.UseProxy == true)
                {
                    proxyEnable = true;
                    //Recuperation du proxy :
                    UriBuilder proxyUri = new UriBuilder(config.ProxyHost);
                    proxyUri.Port = config.ProxyPort;

                    if (config.UseProxyAutentification == true)
                    {
                        var credentialCache = new NetworkCredential(config.ProxyUser, config.ProxyPassword);
                        proxy = new WebProxy(proxyUri.Uri, true, null, credentialCache);
                    }
                    else
                    {
                        proxy = new WebProxy(proxyUri.Uri);
                    }

                }
                else
                {
                    Uri sampleUri = new Uri("http://eRappel.com");
                    System.Uri systemProxy = System.Net.WebRequest.GetSystemWebProxy().GetProxy(sampleUri);

                    if (systemProxy == sampleUri)
                    {
                        proxyEnable = false;
                        proxy = null;
                    }
                    else
                    {
                        proxyEnable = true;
                        proxy = new WebProxy(systemProxy)
                        {
                            UseDefaultCredentials = true,
                        };
                    }
                }
                return (proxy, proxyEnable);

            }
            catch (Exception ex)
            {
                // Failures are rethrown as a plain Exception whose message joins the original
                // message and stack trace; the original is not attached as the inner exception.
                throw new Exception(ex.Message + "\r\n" + ex.StackTrace);
            }
        }



        /// <summary>
        /// Copies sFicEnt to sFicSor line by line, reading and writing with Encoding.Default and
        /// removing every run of Unicode "other" characters (control, format, private-use,
        /// surrogate, unassigned). For example, "A\tB" becomes "AB", and emoji, which are stored as
        /// surrogate pairs, disappear. Returns 0 on success, 1 when the input cannot be opened, and
        /// 2 when creating or writing the output or reading a line fails.
        /// </summary>
        public static int any2ansi(string sFicEnt, string sFicSor)
        {
            try
            {
                using (StreamReader smEntree = new StreamReader(sFicEnt, System.Text.Encoding.Default))
                {
                    try
                    {
                        StreamWriter smSortie = new StreamWriter(sFicSor, false, System.Text.Encoding.Default);
                        string strLigne;

                        while ((strLigne = smEntree.ReadLine()) != null)
                        {
                            // WriteLine ends every output line with the writer's newline, so a
                            // last input line with no line break gains one.
                            smSortie.WriteLine(Regex.Replace(strLigne, "\\p{C}+", string.Empty));
                        }

                        smSortie.Close();
                    }
                    catch
                    {
                        return 2;
                    }
                    finally
                    {
                        smEntree.Close();
                    }
                }
            }
            catch
            {
                return 1;
            }
            return 0;

        }
    }
}
