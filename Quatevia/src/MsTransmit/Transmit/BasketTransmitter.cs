using MsTransmit.Transmit.Network;
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Resources;
using Newtonsoft.Json;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using CacheManager.Core;
using MsTransmit.Transmit.Tools;
using Microsoft.Extensions.Configuration;

namespace MsTransmit.Transmit
{
    public partial class BasketTransmitter : IBasketTransmitterInterface
    {
        /// <summary>
        /// Process-wide defaults copied into each new transmitter by the constructor; changing them
        /// later affects only instances created afterwards.
        /// </summary>
        public static bool DefaultUseProxy = false;
        public static bool DefaultUseProxyAutentification = false;
        public static string DefaultProxyHost = string.Empty;
        public static Int32 DefaultProxyPort = 0;
        public static string DefaultProxyUser = string.Empty;
        public static string DefaultProxyPassword = string.Empty;
        public static string DefaultUrl = System.Configuration.ConfigurationManager.AppSettings["BasketTransmitter.Url"] ?? "http://test.fr";

        /// <summary>
        /// Writer over the outgoing request body; it must exist before AddAttachements is called,
        /// since that method writes through it and through its BaseStream.
        /// </summary>
        StreamWriter RequestWriter;
        /// <summary>
        /// Holds BasketItem entries in insertion order; Add never checks names, so duplicates are
        /// kept as separate entries.
        /// </summary>
        private ArrayList requestItems;
        private string Boundary;
        private string BoundaryBegin;
        private string BoundaryEnd;
        /// <summary>
        /// Set by Add with a FileInfo and reset only by Clear; AddAttachements throws while it is
        /// false.
        /// </summary>
        private bool HasAttachements = false;

        private bool m_useProxy;
        private bool m_useProxyAuthentification;
        private string m_proxyHost;
        private Int32 m_proxyPort;
        private string m_proxyUser;
        private string m_proxyPassword;
        private string m_url;

        /// <summary>
        /// Gets or sets a value indicating whether [use proxy].
        /// </summary>
        /// <value><c>true</c> if [use proxy]; otherwise, <c>false</c>.</value>
        public bool UseProxy
        {
            get { return m_useProxy; }
            set { m_useProxy = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use proxy autentification].
        /// </summary>
        /// <value>
        /// <c>true</c> if [use proxy autentification]; otherwise, <c>false</c>.
        /// </value>
        public bool UseProxyAutentification
        {
            get { return m_useProxyAuthentification; }
            set { m_useProxyAuthentification = value; }
        }

        /// <summary>
        /// Gets or sets the proxy host.
        /// </summary>
        /// <value>The proxy host.</value>
        public string ProxyHost
        {
            get { return m_proxyHost; }
            set { m_proxyHost = value; }
        }

        /// <summary>
        /// Gets or sets the proxy port.
        /// </summary>
        /// <value>The proxy port.</value>
        public Int32 ProxyPort
        {
            get { return m_proxyPort; }
            set { m_proxyPort = value; }
        }

        /// <summary>
        /// Gets or sets the proxy user.
        /// </summary>
        /// <value>The proxy user.</value>
        public string ProxyUser
        {
            get { return m_proxyUser; }
            set { m_proxyUser = value; }
        }

        /// <summary>
        /// Gets or sets the proxy password.
        /// </summary>
        /// <value>The proxy password.</value>
        public string ProxyPassword
        {
            get { return m_proxyPassword; }
            set { m_proxyPassword = value; }
        }

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>The URL.</value>
        public string Url
        {
            get { return m_url; }
            set { m_url = value; }
        }

        public HttpWebRequest Request;
        public CookieContainer Cookies;

        /// <summary>
        /// Starts from the static defaults and an empty cookie jar, so cookies are kept across
        /// requests made through the same instance.
        /// </summary>
        public BasketTransmitter()
        {
            m_useProxy = DefaultUseProxy;
            m_useProxyAuthentification = DefaultUseProxyAutentification;
            m_proxyHost = DefaultProxyHost;
            m_proxyPort = DefaultProxyPort;
            m_proxyUser = DefaultProxyUser;
            m_proxyPassword = DefaultProxyPassword;
            m_url = DefaultUrl;
            Cookies = new CookieContainer();
            Init();
        }

        /// <summary>
        /// Initialise la liste des paramètres de la requête
        /// </summary>
        private void Init()
        {
            requestItems = new ArrayList();
        }

        /// <summary>
        /// Creer le proxy dans le cas ou un proxy est utilisé par le client
        /// </summary>
        /// <returns>IWebProxy</returns>
        public IWebProxy CreerProxyEpop()
        {
            // The proxy settings are passed straight through, so whatever the current property
            // values are at call time is what the proxy uses.
            return Library.CreateProxy(m_useProxy, m_proxyHost, m_proxyPort, m_useProxyAuthentification, m_proxyUser, m_proxyPassword);
        }

        /// <summary>
        /// Generation du boundary
        /// </summary>
        private void GenerateBoundary()
        {
            // The boundary is a fixed string, not a random one, so a part whose content contains
            // this exact line would be cut short by the receiver.
            Boundary = "---------------------------";

            // Each part starts with CRLF plus the boundary and a CRLF, which ends the previous part's
            // content; BoundaryEnd closes the body with the boundary followed by two dashes.
            BoundaryBegin = "\r\n" + Boundary + "\r\n";
            BoundaryEnd = "\r\n" + Boundary + "--\r\n";
        }

        /// <summary>
        /// Ajout des paramètres à la requête
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void Add(string name, string value)
        {
            requestItems.Add(new BasketItem(name, value));
        }

        /// <summary>
        /// Ajout des paramètres à la requête
        /// </summary>
        /// <param name="name"></param>
        /// <param name="fileinfo"></param>
        public void Add(string name, FileInfo fileinfo)
        {
            // Marks the basket as carrying files so AddAttachements will accept writing them
            // later.
            HasAttachements = true;
            requestItems.Add(new BasketItem(name, fileinfo));
        }

        /// <summary>
        /// Ajout d'une pièce jointe au flux de la requête
        /// </summary>
        /// <param name="name"></param>
        /// <param name="fileinfo"></param>
        private void AddAttachements(string name, FileInfo fileinfo)
        {
            if (HasAttachements)
            {
                // The headers are split by a lone "\n" but closed by "\r\n\r\n", and every file is
                // declared as application/zip whatever its real type.
                string header = string.Format("{0}Content-Disposition: form-data; name=\"{1}\"; filename=\"{2}\"\nContent-Type: application/zip\r\n\r\n", BoundaryBegin, name, fileinfo.Name);

                RequestWriter.Write(header);
                // Flush before writing raw bytes to BaseStream; otherwise buffered header text
                // would land after the file content.
                RequestWriter.Flush();

                Stream stream = RequestWriter.BaseStream;

                byte[] bytes = new byte[4096];
                System.IO.FileStream fs = fileinfo.OpenRead();
                int readsize;

                // Copies in 4096-byte chunks so large files are never loaded whole into memory.
                while ((readsize = fs.Read(bytes, 0, 4096)) > 0)
                {
                    stream.Write(bytes, 0, readsize);
                }

                // The stream is closed only on success; if Read or Write throws, fs stays open
                // until collected.
                fs.Close();

                // Text written after the raw bytes goes back through RequestWriter's buffer, so it
                // reaches the stream only at its next flush.
                RequestWriter.Write(Environment.NewLine);
            }
            else
            {
                throw new Exception("HasAttachement = false");
            }
        }

        /// <summary>
        /// Kill request Items
        /// </summary>
        public void Clear()
        {
            // Empties the basket and clears the attachment flag so the next batch starts fresh.
            requestItems.Clear();
            HasAttachements = false;
        }

        /// <summary>
        /// Test l'url de l'interface
        /// </summary>
        public void TestURL()
        {
            // The address includes the current calendar year, so the probed service name changes
            // on January 1st.
            HttpWebRequest Request = (HttpWebRequest)WebRequest.Create(this.m_url + "/Modules/Fna/wservice/ServicesValidationNational" + DateTime.Now.Year.ToString() + ".asmx?WSDL");

            // A timeout of -1 means the call waits indefinitely if the platform never answers.
            Request.Timeout = -1;

            try
            {
                Request.Proxy = Library.CreateProxy(m_useProxy, m_proxyHost, m_proxyPort, m_useProxyAuthentification, m_proxyUser, m_proxyPassword);
            }
            catch (Exception ex)
            {
                // Proxy creation errors are wrapped separately so a bad proxy setup is told apart
                // from an unreachable platform.
                throw new MsTransmit.Transmit.Network.NetworkException("Impossible to create proxy : " + ex.Message, ex);
            }

            Request.Method = "GET";
            Request.ContentType = "text/html; charset=iso-8859-1";

            try
            {
                try
                {
                    // Getting the response is what forces the connection; the response is
                    // closed and the request is aborted right after.
                    WebResponse response = Request.GetResponse();
                    response.Close();
                }
                catch
                {
                    throw;
                }
                finally
                {
                    // Abort runs in all cases so the unsent request never stays pending.
                    Request.Abort();
                }
            }
            catch (System.Exception ex)
            {
                string exceptionMessage = "Impossible to connect to provider ESASAD : " + ex.Message;

                // The inner message is added because network errors often carry the real cause,
                // such as a DNS or socket failure, only there.
                if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message))
                {
                    exceptionMessage += Environment.NewLine + "Inner : " + ex.InnerException.Message;
                }

                throw new MsTransmit.Transmit.Network.NetworkException(exceptionMessage, ex);
            }
        }

        /// <summary>
        /// Class BasketItem
        /// </summary>
        private class BasketItem
        {
            string mName;
            /// <summary>
            /// Holds either a string or a FileInfo, matching the two Add overloads.
            /// </summary>
            object mValue; //string or FileInfo

            /// <summary>
            /// Initializes a new instance of the <see cref="BasketItem"/> class.
            /// </summary>
            /// <param name="Name">The name.</param>
            /// <param name="Val">The val.</param>
            public BasketItem(string Name, object Val)
            {
                SetName(Name);
                SetValue(Val);
            }

            /// <summary>
            /// Gets the name.
            /// </summary>
            /// <returns>The name.</returns>
            public string GetName()
            {
                return mName;
            }

            /// <summary>
            /// Sets the name.
            /// </summary>
            /// <param name="value">The name.</param>
            public void SetName(string value)
            {
                mName = value;
            }

            /// <summary>
            /// Gets the value.
            /// </summary>
            /// <returns>The value.</returns>
            public object GetValue()
            {
                return mValue;
            }

            /// <summary>
            /// Sets the value.
            /// </summary>
            /// <param name="value">The value.</param>
            public void SetValue(object value)
            {
                mValue = value;
            }
        }
    }
}
