using System;
using System.IO;
using System.Text;
using System.Xml;

using MsTransmit.Transmit.Tools;
using System.Net;

namespace MsTransmit.Transmit
{
    /// <summary>
    /// Represente l'ensemble des parametres relatif au fonctionnement de e-POP
    /// ces parametres sont sauvegardes dans le fichier xml dont le nom est passe en parametre constructeur
    /// </summary>
    public class EPOPClientConfiguration
    {
        /// <summary>
        /// Indique si on se connecte directement au serveur e-pop ou si l'on passe par les CLS (SEE)
        /// </summary>
        public bool DirectConnect { get; set; } = true;

        /// <summary>
        /// Port du serveur e-POP
        /// </summary>
        public int EpopServerPort { get; set; } = 3358;

        /// <summary>
        /// IP du serveur e-POP
        /// </summary>
        public string EpopServerIP { get; set; } = string.Empty;

        /// <summary>
        /// Indique si on utilise un proxy
        /// </summary>
        public bool UseProxy { get; set; } = false;

        /// <summary>
        /// Le nom du DNS du proxy dans le cas ou l'on utilise un proxy
        /// </summary>
        public string ProxyHost { get; set; } = string.Empty;

        /// <summary>
        /// Le port du DNS du proxy dans le cas ou l'on utilise un proxy
        /// </summary>
        public int ProxyPort { get; set; } = 0;

        /// <summary>
        /// Indique si l'on doit s'authentifier sur le proxy
        /// </summary>
        public bool UseProxyAutentification { get; set; } = false;

        /// <summary>
        /// Identifiant pour l'authentification sur le proxy
        /// </summary>
        public string ProxyUser { get; set; } = string.Empty;

        /// <summary>
        /// Mot de passe utilisé pour l'authentification sur le proxy
        /// </summary>
        public string ProxyPassword { get; set; } = string.Empty;

        /// <summary>
        /// Identifiant de connexion epmsi dans le cas ou l'on recupere les informations depuis cet webservice
        /// </summary>
        public string EpmsiUser { get; set; } = string.Empty;

        /// <summary>
        /// Mot de passe de connexion epmsi dans le cas ou l'on recupere les informations depuis cet webservice
        /// </summary>
        public string EpmsiPassword { get; set; } = string.Empty;

        /// <summary>
        /// L'url d'accès au webservice epmsi pour recuperer les informations d'init de l'EPOP
        /// </summary>
        public string EpmsiURL { get; set; } = string.Empty;

        public string TempPath { get; set; } = string.Empty;

        public bool EncryptTransmission { get; set; } = false;

        /// <summary>
        /// Nom du fichier ou le parametrage est sauvegarde
        /// </summary>
        public string FileName { get; set; } = string.Empty;

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="_fileName">Nom du fichier ou le parametrage sera sauvegarde</param>
        public EPOPClientConfiguration(string _fileName)
        {
            FileName = _fileName;
            if (System.IO.File.Exists(FileName))
            {
                LoadFromFile();
            }
        }

        /// <summary>
        /// Constructeur par defaut sauvegarde le fichier de parametre dans le repertoire standard de l'utilisateur
        /// </summary>
        public EPOPClientConfiguration()
        {
            try
            {
                FileName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\EPOPClientService.config.xml";
                if (System.IO.File.Exists(FileName))
                {
                    LoadFromFile();
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        #region Methodes

        /// <summary>
        /// Charge la configuration apres avoir recupere la configuration du proxy sur le systeme 
        /// </summary>
        public void ChargerAvecProxySystem()
        {

            LoadDefault();
            System.Net.WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
            IWebProxy myproxy = WebRequest.GetSystemWebProxy();
            if (myproxy != null && !myproxy.IsBypassed(new Uri("http://isntf-epop.quatevia.sante.fr/socket/")))
            {
                Uri myuri = myproxy.GetProxy(new Uri("http://isntf-epop.quatevia.sante.fr/socket/"));
                UseProxy = true;
                ProxyHost = myuri.AbsoluteUri.TrimEnd('/').TrimEnd(System.IO.Path.DirectorySeparatorChar).Replace(":" + myuri.Port.ToString(), "");
                ProxyPort = myuri.Port;
                if (System.Net.WebRequest.DefaultWebProxy.Credentials != null)
                {
                    System.Net.NetworkCredential cred = System.Net.WebRequest.DefaultWebProxy.Credentials.GetCredential(new Uri("http://isntf-epop.quatevia.sante.fr/socket/"), "Basic");
                    if (cred != null && cred.UserName != string.Empty)
                    {
                        UseProxyAutentification = true;
                        ProxyUser = cred.UserName;
                        ProxyPassword = cred.Password;
                    }
                }
            }
        }
        /// <summary>
        /// Initialise la configuration a partir des valeurs par defaut
        /// </summary>
        public void LoadDefault()
        {
            EpopServerIP = string.Empty;
            EpopServerPort = 3358;
            DirectConnect = true;
            UseProxy = false;
            ProxyHost = string.Empty;
            ProxyPort = 0;
            UseProxyAutentification = false;
            ProxyUser = string.Empty;
            ProxyPassword = string.Empty;
            EpmsiUser = string.Empty;
            EpmsiPassword = string.Empty;
            EpmsiURL = string.Empty;
            TempPath = string.Empty;
            EncryptTransmission = false;
        }

        /// <summary>
        /// Charge la parametrage depuis le fichier XML
        /// </summary>
        public void LoadFromFile()
        {
            if (System.IO.File.Exists(FileName))
            {
                try
                {
                    if (!Directory.Exists(System.IO.Path.GetDirectoryName(FileName))
                        )
                    {
                        Directory.CreateDirectory(System.IO.Path.GetDirectoryName(FileName));
                    }

                    XmlTextReader reader = new XmlTextReader(FileName);
                    if (reader.Read())
                    {
                        bool contentRead;
                        do
                        {
                            contentRead = true;
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    switch (reader.Name)
                                    {
                                        case "DirectConnect":
                                            DirectConnect = reader.ReadElementContentAsBoolean();
                                            break;
                                        case "EpopServerIP":
                                            EpopServerIP = reader.ReadElementContentAsString();
                                            break;
                                        case "EpopServerPort":
                                            EpopServerPort = reader.ReadElementContentAsInt();
                                            break;
                                        case "UseProxy":
                                            UseProxy = reader.ReadElementContentAsBoolean();
                                            break;
                                        case "ProxyHost":
                                            ProxyHost = reader.ReadElementContentAsString();
                                            break;
                                        case "ProxyPort":
                                            ProxyPort = reader.ReadElementContentAsInt();
                                            break;
                                        case "UseProxyAutentification":
                                            UseProxyAutentification = reader.ReadElementContentAsBoolean();
                                            break;
                                        case "ProxyUser":
                                            ProxyUser = reader.ReadElementContentAsString();
                                            break;
                                        case "ProxyPassword":
                                            ProxyPassword = _rsa.Decrypt(reader.ReadElementContentAsString());
                                            break;
                                        case "EpmsiUser":
                                            EpmsiUser = reader.ReadElementContentAsString();
                                            break;
                                        case "EpmsiPassword":
                                            EpmsiPassword = _rsa.Decrypt(reader.ReadElementContentAsString());
                                            break;
                                        case "EpmsiURL":
                                            EpmsiURL = reader.ReadElementContentAsString();
                                            break;
                                        case "TempPath":
                                            TempPath = reader.ReadElementContentAsString();
                                            break;
                                        case "EncryptTransmission":
                                            EncryptTransmission = reader.ReadElementContentAsBoolean();
                                            break;
                                        default:
                                            contentRead = false;
                                            break;
                                    }
                                    break;
                                default:
                                    contentRead = false;
                                    break;
                            }
                        } while (contentRead || reader.Read());
                    }
                    reader.Close();
                }
                catch (Exception exc)
                {
                    LoadDefault();
                    throw exc;
                }
            }
            else
            {
                LoadDefault();
            }
        }

        /// <summary>
        /// Sauvegarde le parametrage dans le fichier XML
        /// </summary>
        public void SaveToFile()
        {
            if (!Directory.Exists(System.IO.Path.GetDirectoryName(FileName))
                )
            {
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(FileName));
            }


            XmlTextWriter xmldoc = new XmlTextWriter(FileName, Encoding.Default);
            try
            {
                xmldoc.WriteStartDocument(true);
                xmldoc.WriteStartElement("ePOPConf");
                xmldoc.WriteStartElement("DirectConnect");
                xmldoc.WriteValue(DirectConnect);
                xmldoc.WriteEndElement();
                xmldoc.WriteStartElement("EpopServerIP");
                xmldoc.WriteValue(EpopServerIP);
                xmldoc.WriteEndElement();
                xmldoc.WriteStartElement("EpopServerPort");
                xmldoc.WriteValue(EpopServerPort);
                xmldoc.WriteEndElement();
                xmldoc.WriteStartElement("UseProxy");
                xmldoc.WriteValue(UseProxy);
                xmldoc.WriteEndElement();
                xmldoc.WriteStartElement("ProxyHost");
                xmldoc.WriteValue(ProxyHost);
                xmldoc.WriteEndElement();
                xmldoc.WriteStartElement("ProxyPort");
                xmldoc.WriteValue(ProxyPort);
                xmldoc.WriteEndElement();
                xmldoc.WriteStartElement("UseProxyAutentification");
                xmldoc.WriteValue(UseProxyAutentification);
                xmldoc.WriteEndElement();
                xmldoc.WriteStartElement("ProxyUser");
                xmldoc.WriteValue(ProxyUser);
                xmldoc.WriteEndElement();
                xmldoc.WriteStartElement("ProxyPassword");
                xmldoc.WriteValue(_rsa.Encrypt(ProxyPassword));
                xmldoc.WriteEndElement();
                xmldoc.WriteStartElement("EpmsiUser");
                xmldoc.WriteValue(EpmsiUser);
                xmldoc.WriteEndElement();
                xmldoc.WriteStartElement("EpmsiPassword");
                xmldoc.WriteValue(_rsa.Encrypt(EpmsiPassword));
                xmldoc.WriteEndElement();
                xmldoc.WriteStartElement("EpmsiURL");
                xmldoc.WriteValue(EpmsiURL);
                xmldoc.WriteEndElement();
                xmldoc.WriteStartElement("TempPath");
                xmldoc.WriteValue(TempPath);
                xmldoc.WriteEndElement();
                xmldoc.WriteStartElement("EncryptTransmission");
                xmldoc.WriteValue(EncryptTransmission);
                xmldoc.WriteEndElement();
                xmldoc.WriteEndElement();
                xmldoc.WriteEndDocument();
            }
            finally
            {
                xmldoc.Flush();
                xmldoc.Close();
            }
        }

        #endregion



        private RSA _rsa = new RSA(System.Configuration.ConfigurationManager.AppSettings["EPOPClientConfiguration.RsaKey"] ?? "RSA_KEY_PLACEHOLDER");
    }
}
