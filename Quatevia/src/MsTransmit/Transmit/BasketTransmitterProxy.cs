using MsTransmit.Transmit.Network;
using System.IO;
using System.Xml.Serialization;

namespace MsTransmit.Transmit
{
    public partial class BasketTransmitterProxy : NetworkClientProxy, IBasketTransmitterInterface
    {
        /// <summary>
        /// Instancie le BasketTransmitter distant sur la connexion
        /// </summary>
        public BasketTransmitterProxy(NetworkClientDispatcher _dispatcher, int _connectionId)
            : base(_dispatcher, _connectionId, typeof(BasketTransmitter).FullName, null, null)
        {
        }

        #region IBasketTransmitterInterface

        /// <summary>
        /// Vide les paramètres de la requête
        /// </summary>
        public void Clear()
        {
            // Each member forwards its own name and arguments through the base proxy and returns
            // whatever the remote call produced.
            HandleMethodCallResult(CallCurrentMethod(null), null);
        }

        /// <summary>
        /// Ajout des paramètres à la requête
        /// </summary>
        public void Add(string name, string value)
        {
            HandleMethodCallResult(CallCurrentMethod(new object[] { name, value }), null);
        }

        /// <summary>
        /// Ajout des paramètres à la requête
        /// </summary>
        /// <param name="name"></param>
        /// <param name="fileinfo"></param>
        public void Add(string name, FileInfo fileinfo)
        {
            HandleMethodCallResult(CallCurrentMethod(new object[] { name, fileinfo }), null);
        }

        /// <summary>
        /// Transmission des données
        /// </summary>
        /// <returns>string</returns>
        public string TransmitData(bool _testLogin)
        {
            // The remote result is read as a string; any other type comes back as null through the
            // as cast.
            return HandleMethodCallResult(CallCurrentMethod(new object[] { _testLogin }), typeof(string)) as string;
        }

        /// <summary>
        /// Test l'url de l'interface
        /// </summary>
        public void TestURL()
        {
            HandleMethodCallResult(CallCurrentMethod(null), null);
        }

        /// <summary>
        /// Création du proxy (appel distant, comme les autres membres)
        /// </summary>
        public System.Net.IWebProxy CreerProxyEpop()
        {
            return HandleMethodCallResult(CallCurrentMethod(null), typeof(System.Net.IWebProxy)) as System.Net.IWebProxy;
        }
        #endregion
    }
}
