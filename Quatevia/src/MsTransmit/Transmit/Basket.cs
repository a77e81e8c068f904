/*
 * Builds a basket of archive files and uploads each one to a web service in two stages. AddFile
 * reads each archive's metadata through ePOPArchive into a BasketFileDesc. It does this in a
 * scratch tree under the temporary path and wipes that tree afterwards. One of the two Connect
 * overloads sets up the transmitter that Transmitter exposes, and Disconnect drops it.
 * TransmitPanierAsync then, for each file, posts the metadata to TransmitFile.ashx, unpacks the
 * archive into numbered parts and posts the parts in order to TransmitInSeparationFile.ashx with
 * retries, returning a message string that reports the first failure. Both posts read the web
 * transmitter's Url and log through _Log, so the web Connect overload and the Log property must be
 * set before transmitting.
 */
using MsTransmit.Transmit.Network;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using System;
using System.Diagnostics;
using System.Text;

namespace MsTransmit.Transmit
{
    /// <summary>
    /// Holds the file list, the credentials and the scratch paths for one basket. It also holds
    /// whichever transmitter the last Connect call created.
    /// </summary>
    public class Basket
    {
        /// <summary>
        /// Used directly by TransmitPanierAsync without a null check, so Log must be assigned
        /// before any transmission.
        /// </summary>
        private ILogger _Log;
        /// <summary>
        /// Static, so it is shared by every Basket instance.
        /// </summary>
        private static string CompilationNumber = string.Empty;
        /// <summary>
        /// Static list of paths that CalculateEpopSigning checks and hashes. It is shared by every
        /// instance, and nothing in this class adds to it.
        /// </summary>
        private static List<string> compilationFileList = new List<string>();
        private string _epmsiLogin;
        private string _epmsiPassword;
        /// <summary>
        /// Filled only by AddFile, in call order. FilesCount and the indexer read it, and
        /// TransmitPanierAsync sends the files in this order.
        /// </summary>
        private List<BasketFileDesc> _items;
        /// <summary>
        /// Counter behind BasketFileDesc.ID. It is incremented before use, so the first added file
        /// gets "1", the second "2", and so on for the life of the instance.
        /// </summary>
        private int _id;
        private string _temporaryPath;
        private string _basketPath;
        /// <summary>
        /// Folder that genereFichierePMSI unpacks an archive into. Its files become the parts
        /// uploaded one by one.
        /// </summary>
        private string _temporaryPathDepaquete;
        private string _periodForM0;
        private string _comments;
        /// <summary>
        /// Set only by the network Connect overload. Transmitter returns it when no web transmitter
        /// exists.
        /// </summary>
        private BasketTransmitterProxy _btp;
        private BasketTransmitter _wsBasket;
        private NetworkClientDispatcher _nhttpdis;
        /// <summary>
        /// Working folder handed to ePOPArchive as RepertoireTemporaire, both when reading metadata
        /// and when unpacking.
        /// </summary>
        private string _tempArchiveCreationPath;
        private NetworkEventLog eventLog;
        /// <summary>
        /// Passed to ePOPArchive as ePassCertifFileName when AddFile reads an archive. It stays
        /// null unless the Epmsibytecert property is set.
        /// </summary>
        private byte[] _epmsibytecert = null;

        public string EpmsiLogin
        {
            get { return _epmsiLogin; }
            set { _epmsiLogin = value; }
        }

        public string EpmsiPassword
        {
            get { return _epmsiPassword; }
            set { _epmsiPassword = value; }
        }

        public string PeriodForM0
        {
            get { return _periodForM0; }
            set { _periodForM0 = value; }
        }

        public string Comments
        {
            get { return _comments; }
            set { _comments = value; }
        }

        public int FilesCount
        {
            get { return _items.Count; }
        }

        public BasketFileDesc this[int _index]
        {
            get
            {
                // An out-of-range index returns null instead of throwing. A caller looping past
                // FilesCount gets null rather than an exception.
                if ((_index >= 0) && (_index < _items.Count))
                    return (_items.ElementAt(_index));
                return (null);
            }
        }

        public string BasketPath
        {
            get { return _basketPath; }
        }

        public IBasketTransmitterInterface Transmitter
        {
            get
            {
                // The web transmitter wins when set. Each Connect overload calls Disconnect first,
                // so at most one of the two fields is non-null and this returns the one the last
                // Connect created. It returns null after Disconnect or before any Connect.
                if (_wsBasket != null)
                {
                    return _wsBasket;
                }
                return _btp;
            }
        }

        public NetworkEventLog EventLog
        {
            get { return eventLog; }
            set { eventLog = value; }
        }

        /// <summary>
        /// Must be set before AddFile to affect how archives are read, because AddFile copies it
        /// into each new ePOPArchive.
        /// </summary>
        public byte[] Epmsibytecert
        {
            get { return _epmsibytecert; }
            set { _epmsibytecert = value; }
        }

        /// <summary>
        /// Logger service
        /// </summary>
        public ILogger Log { get => _Log; set => _Log = value; }

        /// <summary>
        /// Constructor called.
        /// </summary>
        /// <param name="_temporaryPath"></param>
        public Basket(string _temporaryPath)
        {
            // Every string field gets an empty value before the try block, so no field is left
            // null even if the path combination below throws.
            _items = new List<BasketFileDesc>();
            this._temporaryPath = string.Empty;
            _basketPath = string.Empty;
            _epmsiLogin = string.Empty;
            _epmsiPassword = string.Empty;
            _periodForM0 = string.Empty;
            _comments = string.Empty;
            _temporaryPathDepaquete = string.Empty;
            _tempArchiveCreationPath = string.Empty;
            try
            {
                this._temporaryPath = _temporaryPath;
                // Both work folders are children of the constructor's path and are named by
                // resources. CleanPeriodWorkspace later deletes the parent itself, removing both
                // folders together.
                _temporaryPathDepaquete = System.IO.Path.Combine(this._temporaryPath, Resources.basket_create_depaquetage);
                _tempArchiveCreationPath = System.IO.Path.Combine(this._temporaryPath, Resources.basket_create_creation);
            }
            catch (Exception ex)
            {
                // A null path makes Path.Combine throw ArgumentNullException, and the exception
                // leaves the constructor, so no instance is created.
                throw ex;
            }
        }

        /// <summary>
        /// Connect to the Network Serveur.
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="_port"></param>
        /// <param name="_epmsiUser"></param>
        /// <param name="_epmsiPassword"></param>
        /// <param name="_encryptTransmission"></param>
        public void Connect(string ipAddress, int _port, string _epmsiUser, string _epmsiPassword, bool _encryptTransmission)
        {
            try
            {
                // Closes any earlier dispatcher and clears both transmitters, so calling Connect
                // twice does not leave two connections open.
                Disconnect();
                _epmsiLogin = _epmsiUser;
                this._epmsiPassword = _epmsiPassword;
                _nhttpdis = new NetworkClientDispatcher();
                // The event log is copied to the listener only here. Setting EventLog after
                // Connect does not reach the listener until the next Connect.
                _nhttpdis.Listener.EventLog = eventLog;
                // The dispatcher listens before it connects, as this overload requires.
                _nhttpdis.Listen();
                // The returned value identifies the connection. It is used to find the connection
                // for encryption and to bind the proxy to it.
                int c = _nhttpdis.Connect(ipAddress, _port);
                // Encryption is switched on for this connection only and only after it is opened.
                // When the flag is false the connection keeps its default.
                if (_encryptTransmission)
                {
                    _nhttpdis.Listener.ConnectionById(c).EncryptTransmission = true;
                }
                // The proxy sends through the dispatcher over connection c, so later Transmitter
                // calls go over this link.
                _btp = new BasketTransmitterProxy(_nhttpdis, c);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Connect to Web Serveur.
        /// </summary>
        /// <param name="_epmsiURL"></param>
        /// <param name="_epmsiUser"></param>
        /// <param name="_epmsiPassword"></param>
        /// <param name="_useProxy"></param>
        /// <param name="_proxyHost"></param>
        /// <param name="_proxyPort"></param>
        /// <param name="_useProxyAutentification"></param>
        /// <param name="_proxyUser"></param>
        /// <param name="_proxyPassword"></param>
        public void Connect(string _epmsiURL, string _epmsiUser, string _epmsiPassword, bool _useProxy, string _proxyHost, int _proxyPort, bool _useProxyAutentification, string _proxyUser, string _proxyPassword)
        {
            try
            {
                // Closes any network dispatcher, so after this overload Transmitter returns only
                // the web transmitter.
                Disconnect();
                _epmsiLogin = _epmsiUser;
                this._epmsiPassword = _epmsiPassword;
                _wsBasket = new BasketTransmitter();
                // A null or empty URL leaves BasketTransmitter's own default Url in place. The
                // upload URLs in TransmitPanierAsync are built from that Url.
                if (_epmsiURL != null && _epmsiURL.Equals(string.Empty) == false)
                {
                    _wsBasket.Url = _epmsiURL;
                }
                // These proxy values are stored on the transmitter only. The HttpClient that
                // performs the uploads is configured by GetHttpClient from EPOPClientConfiguration
                // instead.
                _wsBasket.UseProxy = _useProxy;
                _wsBasket.ProxyHost = _proxyHost;
                _wsBasket.ProxyPort = _proxyPort;
                _wsBasket.UseProxyAutentification = _useProxyAutentification;
                _wsBasket.ProxyUser = _proxyUser;
                _wsBasket.ProxyPassword = _proxyPassword;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// DisConnect from the Web serveur or Network Serveur.
        /// </summary>
        public void Disconnect()
        {
            // Closes the dispatcher only if it is not already closed. Calling Disconnect with
            // nothing connected does nothing beyond clearing fields.
            if (_nhttpdis != null)
            {
                if (_nhttpdis.State != NetworkListenerState.Closed)
                    _nhttpdis.Close();
                _nhttpdis = null;
            }
            // Flushes the event log even when no network connection existed, so buffered entries
            // are written on every Disconnect.
            if (EventLog != null)
            {
                EventLog.Flush();
            }
            // With both cleared, Transmitter returns null until the next Connect.
            this._btp = null;
            this._wsBasket = null;
        }

        /// <summary>
        /// Add file to thr Basket.
        /// </summary>
        /// <param name="_filePath"></param>
        public void AddFile(string _filePath)
        {
            ePOPArchive epop = new ePOPArchive();
            // The certificate bytes must be set before recupereInfosArchive reads the archive.
            epop.ePassCertifFileName = this.Epmsibytecert;
            try
            {
                // Deletes and recreates both work folders, so metadata is read in empty folders
                // with no leftovers from an earlier archive.
                this.InitTempoWorkPath();
                epop.RepertoireTemporaire = _tempArchiveCreationPath;
                // A false result means the archive's metadata could not be read. The file is then
                // not added and a BasketException names the path.
                if (!epop.recupereInfosArchive(_filePath))
                {
                    throw new BasketException(
                        Resources.support_fs_archive + _filePath +
                        Resources.support_fs_archive_details);
                }

                BasketFileDesc bfd = new BasketFileDesc();
                // The ID is taken only after the archive has been read successfully. A failed
                // AddFile therefore does not use up a number.
                this._id++;
                bfd.ID = this._id.ToString();
                bfd.Finess = epop.Finess;
                bfd.Annee = epop.Annee;
                bfd.ApplicationGeneratrice = epop.ApplicationGeneratrice;
                bfd.SignatureApplicationGeneratrice = epop.SignatureApplicationGeneratrice;
                bfd.ChampPMSI = epop.ChampPMSI;
                bfd.ApplicationCible = epop.ApplicationCible;
                bfd.Periode = epop.Periode;
                // Builds the label year + separator + period. "99" maps to the annual label, and
                // other periods are padded to two digits: Periode "3" gives "03" and "12" stays
                // "12".
                bfd.PeriodeAffichage = epop.Annee + Resources.periode_separator + (epop.Periode.Equals("99") ? Resources.periode_annuel : epop.Periode.PadLeft(2, '0'));
                bfd.TypeArchive = epop.TypeArchive;
                bfd.ArchiveID = epop.ArchiveID;
                bfd.Statut = epop.Statut;
                bfd.FilePath = _filePath;
                // A SHA-256 hash of the archive file as it is on disk when added.
                bfd.SignatureFichier = ControlIntegrite.CalculSha256HashFile(_filePath);
                bfd.Commentaire = epop.Commentaire;
                bfd.DruidesTransmissionId = epop.DruidesTransmissionId;
                bfd.DruidesBasketSignature = epop.DruidesBasketSignature;
                bfd.OnlyHvi = epop.OnlyHvi;
                _items.Add(bfd);
                // Any file added clears BasketPath, which is only ever set to empty in this class.
                _basketPath = string.Empty;
            }
            catch
            {
                throw;
            }
            finally
            {
                epop = null;
                // Runs on success and on failure. It deletes the whole constructor path tree, so
                // nothing from reading metadata is left on disk.
                CleanPeriodWorkspace();
            }
        }

        /// <summary>
        /// Transmit the Basket.
        /// </summary>
        /// <returns></returns>
        public string TransmitPanier()
        {
            // Blocks on the async method. Every await inside uses ConfigureAwait(false), so the
            // continuations do not need the calling thread's synchronisation context.
            return TransmitPanierAsync().Result;
        }


        private HttpClient GetHttpClient()
        {
            // Returns a new HttpClient each call. Callers wrap it in using, so each upload stage
            // disposes its own client.
            HttpClient httpClient = null;
            // Collects a description of the proxy decision. It is surfaced only if an exception
            // occurs and is thrown away on success.
            StringBuilder proxyConfig = new StringBuilder();
            try
            {
                proxyConfig.AppendLine(Resources.transmit_info_proxy_system);

                // Proxy settings are read from a fresh EPOPClientConfiguration on every call, not
                // from the values passed to Connect.
                EPOPClientConfiguration epopConfig = new EPOPClientConfiguration();

                // Si la configuration utilise un proxy (on ignore le proxy système)
                if (epopConfig.UseProxy)
                {
                    proxyConfig.AppendLine(Resources.transmit_info_proxy_use_config);
                    proxyConfig.AppendLine(Resources.transmit_info_proxy_ignore_system);
                    proxyConfig.AppendLine(string.Format(Resources.transmit_info_proxy_settings, epopConfig.ProxyHost, epopConfig.ProxyPort, epopConfig.UseProxyAutentification));

                    var proxyUri = new UriBuilder(epopConfig.ProxyHost)
                    {
                        Port = epopConfig.ProxyPort
                    };
                    // With authentication, the configured user and password are attached to the
                    // proxy. Without it, the proxy is used with no credentials. The false argument
                    // means local addresses are not bypassed.
                    if (epopConfig.UseProxyAutentification)
                    {
                        var credentialCache = new NetworkCredential(epopConfig.ProxyUser, epopConfig.ProxyPassword);
                        httpClient = new HttpClient(new HttpClientHandler
                        {
                            UseProxy = true,
                            AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
                            Proxy = new WebProxy(proxyUri.Uri, false, null, credentialCache)
                        });

                    }
                    else
                    {
                        httpClient = new HttpClient(new HttpClientHandler
                        {
                            UseProxy = true,
                            AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
                            Proxy = new WebProxy(proxyUri.Uri, false, null)
                        });

                    }
                }
                else
                {
                    proxyConfig.AppendLine(Resources.transmit_info_proxy_config);
                    // Utilisation du proxy du système
                    proxyConfig.AppendLine(Resources.transmit_info_proxy_use_system);
                    // Sonde le proxy config système
                    var uriProxy = new Uri(Resources.epmsi_service_url);
                    // Asks the system proxy settings which proxy applies to the service URL
                    // resource.
                    var proxy = WebRequest.GetSystemWebProxy().GetProxy(uriProxy);
                    // GetProxy returns the same URI when no proxy applies. Uri equality compares
                    // values, so that case means a direct connection.
                    if (proxy == uriProxy)
                    {
                        proxyConfig.AppendLine(Resources.transmit_proxy_notfound);
                        // The direct client gets no custom handler, so unlike the proxy branches
                        // it has no automatic GZip/Deflate decompression set.
                        httpClient = new HttpClient();
                    }
                    else
                    {
                        proxyConfig.AppendLine(Resources.transmit_config_proxy_detected + JsonConvert.SerializeObject(proxy) + "'");
                        // The detected system proxy is used with the current user's default
                        // credentials.
                        httpClient = new HttpClient(new HttpClientHandler
                        {
                            UseProxy = true,
                            AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
                            Proxy = new WebProxy(proxy)
                            {
                                UseDefaultCredentials = true
                            }
                        });
                    }
                }
                proxyConfig.AppendLine();
                return httpClient;
            }
            catch (Exception ex)
            {
                // Any failure while building the client is rethrown as a new Exception. Its
                // message holds the proxy decisions so far plus the original message and stack
                // trace.
                proxyConfig.AppendLine(ex.Message);
                proxyConfig.AppendLine(ex.StackTrace);
                throw new Exception(proxyConfig.ToString());
            }
        }
        /// <summary>
        /// Envoie un panier ePMSI en transmission asynchrone
        /// </summary>
        /// <returns></returns>
        public async Task<string> TransmitPanierAsync()
        {
            // Never reassigned, so the final log line always appends an empty string.
            string retour = string.Empty;
            // Sends files in the order they were added. The first failing file returns an error
            // string, and later files are not sent. With no files the loop is skipped and
            // transmit_OK is returned without any request.
            for (int index = 0; index < FilesCount; index++)
            {
                var stopWatch = Stopwatch.StartNew();
                var fileDesc = this[index];
                try
                {
                    // Resets and refills the active transmitter's parameters for each file. A null
                    // Transmitter, with no Connect yet, throws here and is reported by the catch
                    // at the end of this loop body.
                    Transmitter.Clear();
                    Transmitter.Add(ePOP1_2.LOGIN, this._epmsiLogin);
                    Transmitter.Add(ePOP1_2.PASSWORD, this._epmsiPassword);
                    Transmitter.Add(ePOP1_2.FIELD_PMSI, fileDesc.ChampPMSI);
                    Transmitter.Add(ePOP1_2.FILE_YEAR, fileDesc.Annee);
                    Transmitter.Add(ePOP1_2.FROM_YEAR, fileDesc.Periode);
                    Transmitter.Add(ePOP1_2.FROM_MONTH, this._periodForM0);
                    Transmitter.Add(ePOP1_2.TARGET_APPLICATION, fileDesc.ApplicationCible);
                    Transmitter.Add(ePOP1_2.FILE_TYPE, fileDesc.TypeArchive);
                    Transmitter.Add(ePOP1_2.FILE_STATUS, fileDesc.Statut);
                    Transmitter.Add(ePOP1_2.FINESS, fileDesc.Finess);
                    // First stage: metadata only, no file content. The reply body is returned
                    // whatever the HTTP status, and an exception goes to the outer catch as a
                    // separation error.
                    string msg = await TransmitPanierAsync(fileDesc).ConfigureAwait(false);
                    // The first stage must answer exactly the OK token after trimming and
                    // upper-casing. Part uploads below only require the reply to start with it.
                    if (!msg.Trim().ToUpper().Equals(Resources.basket_send_OK))
                    {
                        // Envoie d'une erreur lors de la transmission
                        _Log.LogError(Resources.transmit_error_invalide_retour_ws + msg + "'");
                        return (Resources.transmit_error_sending + msg);
                    }
                    // Wipes and recreates both work folders, so the listing below contains only
                    // this archive's parts.
                    this.InitTempoWorkPath();
                    // Separation
                    try
                    {
                        var archive = new ePOPArchive();
                        archive.RepertoireTemporaire = _tempArchiveCreationPath;
                        // Name passed to genereFichierePMSI. For example, application "A", year
                        // "Y" and period "P" give <depaquetage>\.A.Y.P.
                        var s2 = _temporaryPathDepaquete + "\\." + fileDesc.ApplicationGeneratrice + "." + fileDesc.Annee + "." + fileDesc.Periode;
                        // A false result stops the whole transmission for this basket. The finally
                        // below still cleans the work tree.
                        if (!archive.genereFichierePMSI(fileDesc.FilePath, s2, false, _temporaryPathDepaquete))
                        {
                            _Log.LogError(Resources.transmit_log_depaquetage_error);
                            return Resources.transmit_xml_uncodified;
                        }
                        // Every file in the unpack folder is treated as a part to upload.
                        List<FileInfo> lfiles = new List<FileInfo>(new DirectoryInfo(_temporaryPathDepaquete).GetFiles());
                        // Parts must go in numeric order because the retry logic resumes by
                        // position in this sorted list.
                        lfiles.Sort(
                            delegate (FileInfo f1, FileInfo f2)
                            {
                                string[] tokens = System.IO.Path.GetFileName(f1.Name).Split('.');
                                string[] tokens2 = System.IO.Path.GetFileName(f2.Name).Split('.');
                                // Sorts by the third token from the end of the dot-split name. In
                                // a.b.7.c.d the token is 7, so it sorts before a.b.10.c.d, which a
                                // string sort would not do. A name with fewer than three dots, or
                                // a non-numeric token, makes the sort throw. That exception is
                                // caught by the outer handler.
                                return Int32.Parse(tokens[tokens.Length - 3]).CompareTo(Int32.Parse(tokens2[tokens2.Length - 3]));
                            }
                        );
                        // Only multi-part archives get this log entry, and a single part is sent
                        // silently.
                        if (lfiles.Count > 1)
                        {
                            _Log.LogInformation(string.Format(Resources.transmit_log_separation_find, lfiles.Count));
                        }
                        var filesCount = lfiles.Count;
                        // One-based position of the next part to send. It advances only after a
                        // confirmed reply, and each retry pass skips the parts already confirmed.
                        var fileProso = 1;
                        Stopwatch stopWatch2 = null;
                        var transmitUrl = "";
                        // Needs the web transmitter. The Url may or may not end with a slash, and
                        // exactly one slash is inserted before the handler name.
                        transmitUrl = this._wsBasket.Url + (this._wsBasket.Url.EndsWith("/") ? "" : "/") + "TransmitInSeparationFile.ashx";
                        // Sets TLS 1.2 on the process-wide ServicePointManager setting. This
                        // affects every connection that setting governs in the process, not only
                        // these uploads.
                        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                        // With zero parts nothing is sent and nothing throws, so passes repeat
                        // until counRetry reaches 4 and the loop ends as if successful.
                        var nbRetry = 3;
                        var isOk = false;
                        var counRetry = 0;
                        while (!isOk)
                        {
                            counRetry++;
                            // isOk is preset to true once counRetry exceeds nbRetry, so the loop
                            // makes at most four passes (counRetry 1 to 4). A pass that throws
                            // sets isOk back to false, so the loop retries.
                            isOk = counRetry > nbRetry;

                            // balayage des fichiers
                            try
                            {
                                // A new client is built and disposed for each pass, so a retry
                                // also picks up the current proxy configuration.
                                var httpClientConfig = GetHttpClient();

                                using (var handler = httpClientConfig)
                                {

                                    handler.DefaultRequestHeaders.Accept.Add(
                                        new MediaTypeWithQualityHeaderValue(Resources.transmit_content_type_json));// ACCEPT header
                                    // Each part request may take up to three minutes, compared
                                    // with one minute for the metadata post.
                                    handler.Timeout = new TimeSpan(0, 3, 0);

                                    // On a retry pass this resumes at the first unconfirmed part.
                                    // For example, with fileProso 3 the first two parts are
                                    // skipped.
                                    foreach (var fichier in lfiles.Skip(fileProso - 1))
                                    {
                                        stopWatch2 = Stopwatch.StartNew();
                                        MultipartFormDataContent form = new MultipartFormDataContent();
                                        // Null values are sent as empty fields. Unlike the
                                        // metadata post, this form also carries FROM_MONTH.
                                        form.Add(new StringContent(this._epmsiLogin ?? ""), ePOP1_2.LOGIN);
                                        form.Add(new StringContent(this._epmsiPassword ?? ""), ePOP1_2.PASSWORD);
                                        form.Add(new StringContent(fileDesc.Annee ?? ""), ePOP1_2.FILE_YEAR);
                                        form.Add(new StringContent(fileDesc.Periode ?? ""), ePOP1_2.FROM_YEAR);
                                        form.Add(new StringContent(this._periodForM0 ?? ""), ePOP1_2.FROM_MONTH);
                                        form.Add(new StringContent(fileDesc.Finess ?? ""), ePOP1_2.FINESS);
                                        form.Add(new StringContent(fileDesc.Statut ?? ""), ePOP1_2.FILE_STATUS);
                                        form.Add(new StringContent(fileDesc.ChampPMSI ?? ""), ePOP1_2.FIELD_PMSI);
                                        form.Add(new StringContent(fileDesc.ApplicationCible ?? ""), ePOP1_2.TARGET_APPLICATION);
                                        form.Add(new StringContent(fileDesc.TypeArchive ?? ""), ePOP1_2.FILE_TYPE);
                                        // A text field named EPOP_NETWORK_FILENAME is sent first.
                                        // The file content is then added under the same field
                                        // name.
                                        HttpContent fileStreamContentFilePath = new StringContent(ePOP1_2.EPOP_NETWORK_FILENAME);
                                        form.Add(fileStreamContentFilePath, ePOP1_2.EPOP_NETWORK_FILENAME);
                                        using (var fileStream = new FileStream(fichier.FullName, FileMode.Open))
                                        {
                                            // The buffer size is the file length. A zero-length
                                            // part makes StreamContent throw, which the retry
                                            // handling treats like any other exception.
                                            fileStreamContentFilePath = new StreamContent(fileStream, (int)fileStream.Length);
                                            fileStreamContentFilePath.Headers.ContentDisposition =
                                                new ContentDispositionHeaderValue("form-data")
                                                {
                                                    Name = ePOP1_2.EPOP_NETWORK_FILENAME,
                                                    FileName = fichier.Name ?? ""
                                                };

                                            form.Add(fileStreamContentFilePath);

                                            // file upload of application/zip or GZ file format 
                                            using (var message = new HttpRequestMessage(HttpMethod.Post, transmitUrl))
                                            {
                                                message.Version = HttpVersion.Version11;
                                                message.Content = form;
                                                // The reply body is read whatever the HTTP status.
                                                // Only its text decides success or failure.
                                                using (var res = await handler.SendAsync(message).ConfigureAwait(false))
                                                {
                                                    msg = await res.Content.ReadAsStringAsync().ConfigureAwait(false);
                                                    stopWatch2.Stop();
                                                    // A confirmed part sets isOk, resets counRetry and
                                                    // advances fileProso. After the last part, isOk
                                                    // stays true and the while loop ends.
                                                    if (msg.Trim().ToUpper().StartsWith(Resources.basket_send_OK))
                                                    {
                                                        _Log.LogInformation(string.Format(Resources.transmit_log_valid_separation, fileProso, lfiles.Count, (int)stopWatch2.Elapsed.TotalSeconds));
                                                        isOk = true;
                                                        // A confirmed part resets the retry count, so each
                                                        // part gets a fresh budget. A retry pass resumes at
                                                        // the first part not yet confirmed.
                                                        counRetry = 0;
                                                        fileProso++;
                                                    }
                                                    else
                                                    {
                                                        // A reply that is not OK stops the transmission at
                                                        // once, with no retry. The using blocks dispose the
                                                        // client and stream, and the finally cleans the work
                                                        // tree.
                                                        _Log.LogError(string.Format(Resources.transmit_log_invalide_retour_ws_bloc, fileProso, lfiles.Count, msg));
                                                        return string.Format(Resources.transmit_error_invalide_retour_ws_bloc, fileProso, lfiles.Count, msg);
                                                    }
                                                }
                                            }

                                        }
                                    }

                                }
                            }
                            catch (Exception ex)
                            {
                                // Exceptions, not bad replies, are retried. A failure on the last
                                // part returns at once. For any other part, each failure is logged
                                // and the pass repeats until counRetry reaches 3, then the
                                // exception goes to the outer catch. For example, if part 1
                                // succeeds in a pass (counRetry reset to 0) and part 2 throws,
                                // passes with counRetry 1, 2 and 3 retry part 2, and the third of
                                // these failures rethrows.
                                isOk = false;
                                // quand on est au dernier fichier on sort en erreur
                                if (fileProso == filesCount)
                                {
                                    // envoie en erreur
                                    _Log.LogError(string.Format(Resources.transmit_log_invalide_retour_ws_bloc_exception, fileProso, lfiles.Count, msg));
                                    return Resources.separation_error + ex.Message;
                                }
                                // envoie en erreur avec tentative de retry (log
                                _Log.LogInformation(string.Format(Resources.transmit_log_invalide_retour_ws_bloc_retry,
                                    fileProso, lfiles.Count, counRetry, nbRetry, ex.Message));
                                // on pertmet de sortir la dernière fois pour soulever correctement l'erreur temporaire
                                if (counRetry >= 3)
                                {
                                    throw ex;
                                }
                            }
                        }

                        lfiles = null;
                        stopWatch2 = null;
                        transmitUrl = null;
                    }
                    finally
                    {
                        // Runs on every exit from the part stage, including the early returns. It
                        // removes the unpacked parts and the rest of the temporary tree.
                        CleanPeriodWorkspace();
                    }
                    msg = null;
                }
                catch (Exception ex)
                {
                    _Log.LogError(Resources.transmit_log_error_exception + ex.Message);
                    // Every exception for this file, including a rethrown retry failure, ends the
                    // whole transmission with an error string instead of propagating.
                    return Resources.separation_error + ex.Message;
                }
                // Logs this file's elapsed time split into hours, minutes and seconds. It is
                // reached only when both stages succeed.
                var elapsedTime = string.Format(Resources.transmit_timeout, stopWatch.Elapsed.Hours, stopWatch.Elapsed.Minutes, stopWatch.Elapsed.Seconds);
                _Log.LogInformation(Resources.log_transmit_time + fileDesc.FilePath + elapsedTime);

                stopWatch = null;
                fileDesc = null;
            }
            _Log.LogInformation(Resources.log_transmit_time_package + retour);
            // Reached only when every file passed both stages.
            return (Resources.transmit_OK);
        }

        /// <summary>
        /// Envoie un panier ePMSI en transmission asynchrone
        /// </summary>
        /// <returns></returns>
        private async Task<string> TransmitPanierAsync(BasketFileDesc fileDesc)
        {
            HttpClient httpClient = null;
            // Needs the web transmitter's Url. The slash handling matches the part upload URL.
            string transmitUrl = this._wsBasket.Url + (this._wsBasket.Url.EndsWith("/") ? "" : "/") + "TransmitFile.ashx";
            // Sets the same process-wide TLS setting as the part stage.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            httpClient = GetHttpClient();
            using (var handler = httpClient)
            {
                handler.DefaultRequestHeaders.Accept.Add(
                    new MediaTypeWithQualityHeaderValue(Resources.transmit_content_type_json));// ACCEPT header
                // The metadata post gets a one-minute timeout. A timeout throws to the caller,
                // which reports it as a separation error.
                handler.Timeout = new TimeSpan(0, 1, 0);

                // Carries only the descriptive fields. The file itself is sent later as parts.
                MultipartFormDataContent form = new MultipartFormDataContent();

                form.Add(new StringContent(this._epmsiLogin ?? ""), ePOP1_2.LOGIN);
                form.Add(new StringContent(this._epmsiPassword ?? ""), ePOP1_2.PASSWORD);
                form.Add(new StringContent(fileDesc.Annee ?? ""), ePOP1_2.FILE_YEAR);
                form.Add(new StringContent(fileDesc.Periode ?? ""), ePOP1_2.FROM_YEAR);
                form.Add(new StringContent(fileDesc.Finess ?? ""), ePOP1_2.FINESS);
                form.Add(new StringContent(fileDesc.Statut ?? ""), ePOP1_2.FILE_STATUS);
                form.Add(new StringContent(fileDesc.ChampPMSI ?? ""), ePOP1_2.FIELD_PMSI);
                form.Add(new StringContent(fileDesc.ApplicationCible ?? ""), ePOP1_2.TARGET_APPLICATION);
                form.Add(new StringContent(fileDesc.TypeArchive ?? ""), ePOP1_2.FILE_TYPE);

                using (var message = new HttpRequestMessage(HttpMethod.Post, transmitUrl))
                {
                    message.Version = HttpVersion.Version11;
                    message.Content = form;
                    using (var res = await handler.SendAsync(message).ConfigureAwait(false))
                    {
                        // Returns the raw body, whatever the HTTP status. The caller compares it
                        // with the OK token.
                        return await res.Content.ReadAsStringAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Remove the basket before creation of the Temp path
        /// Otherwise create the basket and temp path.
        /// </summary>
        private void InitTempoWorkPath()
        {
            // Delete errors are ignored, so a locked folder is left in place. The next check then
            // sees it still exists and does not recreate it.
            if (Directory.Exists(_temporaryPathDepaquete))
            {
                try { Directory.Delete(_temporaryPathDepaquete, true); }
                catch { }
            }
            if (!Directory.Exists(_temporaryPathDepaquete))
            {
                try { Directory.CreateDirectory(_temporaryPathDepaquete); }
                catch { }
            }
            // Same reset for the archive working folder. Creation failures are also ignored, so
            // later archive calls may find no folder.
            if (Directory.Exists(_tempArchiveCreationPath))
            {
                try { Directory.Delete(_tempArchiveCreationPath, true); }
                catch { }
            }
            if (!Directory.Exists(_tempArchiveCreationPath))
            {
                try { Directory.CreateDirectory(_tempArchiveCreationPath); }
                catch { }
            }
        }

        private void CleanPeriodWorkspace()
        {
            // Deletes the whole constructor path recursively, not just its two work folders.
            // Errors are ignored.
            if (Directory.Exists(_temporaryPath))
            {
                try { Directory.Delete(_temporaryPath, true); }
                catch { }
            }
        }


        /// <summary>
        /// Build Epop Signing string with all composant files and signature
        /// </summary>
        /// <returns></returns>
        public static string CalculateEpopSigning()
        {
            // compilationFileList is static and starts out empty.
            foreach (string f in compilationFileList)
            {
                // Every listed path must exist. The first missing one stops the method with a
                // BasketException naming it, before any version is calculated.
                if (!System.IO.File.Exists(f))
                {
                    throw new BasketException(Resources.support_fs_archive + f +
                        Resources.support_fs_file_details);
                }
            }
            // The static CompilationNumber field is left unchanged.
            return ControlIntegrite.CalculVersion(compilationFileList.ToArray());
        }
    }
}
