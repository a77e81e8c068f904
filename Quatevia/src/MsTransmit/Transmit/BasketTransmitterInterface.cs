using System.IO;
using System.Net;

namespace MsTransmit.Transmit
{
    /// <summary>
    /// Progress levels reported while a package is sent. Done marks the end of a run rather than a
    /// severity.
    /// </summary>
    public enum BasketProgressionType
    {
        Information,
        Warning,
        Error,
        Done
    }
    /// <summary>Interface de l'Utilitaire de transmission des paquets.</summary>
    public interface IBasketTransmitterInterface
    {
        /// <summary>Effacer le panier.</summary>
        void Clear();
        /// <summary>Rajouter une valeur d'entéte au paquet (ex.: SEJ).</summary>
        /// <param name="name">Nom de l'entéte.</param>
        /// <param name="value">Valeur de l'entéte.</param>
        void Add(string name, string value);
        /// <summary>Rajouter un fichier au contenu du paquet.</summary>
        /// <param name="name">Nom de l'entéte du contenu.</param>
        /// <param name="fileinfo">Fichier à lier à l'entéte.</param>
        void Add(string name, FileInfo fileinfo);
        /// <summary>Développement</summary>
        void TestURL();

        /// <summary>Création du proxy.</summary>
        IWebProxy CreerProxyEpop();
    }

}
