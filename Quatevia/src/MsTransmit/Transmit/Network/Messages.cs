/*
 * Holds the French user-facing texts of the network layer as string constants, grouped in three
 * nested static classes: Dispatcher for dialog and dispatcher errors and dialog names, Network for
 * message descriptions and connection or transfer errors, and NetworkErrors for endpoint setup.
 * Texts with {n} placeholders are templates that callers fill with string.Format, as the client
 * dialogs do with type names and indexes; the others are used as they stand. Callers read the
 * constants through the nested class names, so the constructor of Messages is never needed to
 * reach them.
 */
namespace MsTransmit.Transmit.Network
{
    /// <summary>
    /// Classe des chaines localisées
    /// </summary>
    public class Messages
    {
        /// <summary>
        /// Constructeur de la classe
        /// </summary>
        public Messages()
        {
        }

        // Classes de message
        public static class Dispatcher
        {
            /// <summary>
            /// Templates raised as DispatcherException text. Because these are const, their values
            /// are copied into calling assemblies at compile time, so editing a text only takes
            /// effect in callers that are rebuilt.
            /// </summary>
            public const string DispatcherInstanciatedObjetNotFound = "L'objet n° {0} n'a pas été trouvé dans la liste des objets instanciés";
            public const string DispatcherBadTypeForParameterValue = "Le paramètre n°{0} ({1}) de la méthode {2} de l'objet n°{3} n'est pas du bon type";
            public const string DispatcherMethodNotFound = "La méthode {0} de l'objet n° {1} ({2}) n'a pas été trouvée";
            public const string DispatcherPropertyNotFound = "La propriété {0} de l'objet n° {1} ({2}) n'a pas été trouvée";
            public const string DispatcherPropertyReadOnly = "La propriété {0} de l'objet n° {1} est en lecture seule et ne peut être assignée";
            public const string DispatcherPropertyWriteOnly = "La propriété {0} de l'objet n° {1} n'est pas accessible en écriture";
            public const string DispatcherBadTypeForPropertyValue = "La valeur {0} à assigner à la propriété {1} de l'objet n°{3} n'est pas du bon type";
            /// <summary>
            /// Filled by the client instanciation dialog with objectInstanciation.TypeName when the
            /// server rejects the type description.
            /// </summary>
            public const string DispatcherUninstanciableType = "Le type {0} n'est pas instanciable sur le serveur";
            /// <summary>
            /// {0} is the id of an object that another connection owns.
            /// </summary>
            public const string DispatcherInstanciateObjectWrongConnection = "L'objet n°{0} ne peut pas être manipulé car il appartient à une autre connexion";
            public const string DispatcherNoOpenedDialog = "Aucun dialogue n'est ouvert sur la connexion n°{0}";
            /// <summary>
            /// {0} is the type of the data received and {1} is the message type the dispatcher
            /// accepts.
            /// </summary>
            public const string DispatcherHandleMessagesOnly = "Le NetworkServerDispatcher ne peut pas traiter une donnée reçue de type {0}, veuillez envoyer uniquement des {1}";
            /// <summary>
            /// The client instanciation dialog fills this with its own class name, then the
            /// expected NetworkMessageValue name, then the received type name, e.g.
            /// NetworkClientObjectInstanciationDialog, NetworkMessageValue, NetworkMessageObjectId.
            /// </summary>
            public const string DispatcherBadMessageType = "Le dialogue {0} attend un message {1} mais a reçu un message {2}";
            public const string DispatcherBadMethodHeader = "La méthode {0} n'a pas été trouvée sur le serveur avec la signature fournie";
            /// <summary>
            /// Filled with the client dialog's class name when the server's first reply to a dialog
            /// start is not true.
            /// </summary>
            public const string DispatcherDialogRefused = "Le dialogue de type {0} a été refusé par le serveur";
            public const string DispatcherBadMethodParameter = "Le paramètre n°{0} dans l'appel de la méthode serveur {1} est invalide";
            public const string DispatcherConnectionClosed = "La connexion n°{0} a été fermée";
            public const string DispatcherNewDialogOpened = "Une tentative d'ouverture de dialogue a échoué sur la connexion {0} car il existe déjà un dialogue ouvert sur cette connexion";
            /// <summary>
            /// Contains no placeholder, so it can be used without string.Format.
            /// </summary>
            public const string DispatcherUserDialogClosing = "L'utilisateur a fermé ce dialogue manuellement";
            public const string DispatcherBadCallStackLevel = "Impossible de trouver la méthode de niveau {0} dans la pile d'appel";
            public const string DispatcherBadMethodName = "Impossible de trouver la méthode {0} dans l'objet local de type {1}";
            public const string DispatcherUnableToCallMethod = "Impossible d'appeler la méthode {0} car il n'existe ni dispatcher ni objet local";
            public const string DispatcherReceptionException = "Une exception s'est produite lors de la réception de données du {0} : {1}";
            public const string DispatcherUnknownDialogType = "Le dialogue de type {0} est inconnu";
            /// <summary>
            /// Display names assigned to the name field in dialog constructors: NetworkClientDialog
            /// takes the client-side base name, the method call dialog its own, and the object
            /// instanciation dialog its own. They contain no placeholders.
            /// </summary>
            public const string NetworkDialogName = "Dialogue client serveur de base";
            public const string NetworkServerDialogName = "Dialogue client serveur de base coté serveur";
            public const string NetworkClientDialogName = "Dialogue client serveur de base coté client";
            public const string NetworkServerDialogMethodCallName = "Dialogue client serveur d'appel de méthode coté serveur";
            public const string NetworkClientDialogMethodCallName = "Dialogue client serveur d'appel de méthode coté client";
            public const string NetworkClientDialogObjectInstanciationName = "Dialogue client serveur d'instanciation d'objet coté client";
            public const string NetworkServerDialogObjectInstanciationName = "Dialogue client serveur d'instanciation d'objet coté serveur";
            /// <summary>
            /// Contains no placeholder; it is the text for a dialog cut short by a closed
            /// connection.
            /// </summary>
            public const string NetworkDialogAbortForConnectionClose = "Dialogue a été annulé car la connexion réseau a été fermée";
            public const string DispatcherBadTypeToInstanciate = "Le type {0} ne peut pas être instancié sur le serveur";
            /// <summary>
            /// {0} receives the client dialog's zero-based parameterIndex, so a refusal of the
            /// second constructor argument reads as parameter 1. {1} is the type name.
            /// </summary>
            public const string DispatcherBadConstructorParameter = "Le paramètre n°{0} dans l'appel dans l'appel du constructeur du type {1} est invalide";
            /// <summary>
            /// {0} is the number of constructor parameters and {1} is the type name.
            /// </summary>
            public const string DispatcherBadConstructorHeader = "Le constructeur comportant {0} paramètres pour le type {1} n'a pas été trouvée sur le serveur avec la signature fournie";
            public const string DispatcherUnableToInstanciateObject = "Impossible de lancer l'instanciation distante du type {0} depuis le client";
            public const string DispatcherDialogOnUnknownConnection = "Vous avez tenté d'ouvrir un dialogue client-serveur sur une connexion qui n'existe pas (connexion n° {0})";
            public const string DispatcherDialogOnClosedConnection = "Vous avez tenté d'ouvrir un dialogue client-serveur sur une connexion qui est fermée (connexion n° {0})";
        }

        /// <summary>
        /// Texts for network messages and connections: the Description constants have no
        /// placeholders, while the error templates take connection ids, targets, file names or
        /// reasons.
        /// </summary>
        public static class Network
        {
            // Classes de message
            public const string NetworkMessageMethodHeaderDescription = "Signature de méthode";
            /// <summary>
            /// Plain labels naming each kind of network message. None of them contain placeholders.
            /// </summary>
            public const string NetworkMessageMethodParamsDescDescription = "Description des paramètres d'une méthode";
            public const string NetworkMessageMethodParamValueDescription = "Valeur d'un paramètre";
            public const string NetworkMessageMethodReturnDescription = "Valeur de retour d'une méthode";
            public const string NetworkMessagePropertyHeaderDescription = "Signature de propriété";
            public const string NetworkMessageValueDescription = "Valeur transmise via le réseau";
            public const string NetworkMessageObjectInstanciationDescription = "Instanciation d'objet";
            public const string NetworkMessageObjectReleaseDescription = "Destruction d'objet";
            public const string NetworkMessageDialogBeginDescription = "Démarrage d'un dialogue client - serveur";
            public const string NetworkMessageObjectIdDescription = "Id d'un objet instancié";
            public const string NetworkMessageDialogAbortDescription = "Abandon d'un dialogue client - serveur";
            public const string NetworkMessageCryptographyDescription = "Message clé pour cryptographie";
            public const string NetworkMessageConnectionAutorizationDescription = "Message d'autorisation d'une connction par le serveur";
            public const string NetworkMessageConnectionAbortDescription = "Interdiction d'une connexion client - serveur";
            public const string NetworkMessageConnectionShutdownDescription = "Fin normale d'une connexion client - serveur";
            public const string NetworkMessageDialogEndDescription = "Fin normale d'un dialogue client - serveur";
            /// <summary>
            /// {0} is the id of the connection that the data was sent on.
            /// </summary>
            public const string NetworkMessageUnknownConnection = "Vous avez tenté d'envoyer des données sur la connexion n°{0} qui est inconnue";
            public const string NetworkMessageClosedConnection = "Vous avez tenté d'envoyer des données sur la connexion n°{0} qui est fermée";
            public const string NetworkMessageForbiddenClient = "Le client {0} n'est pas autorisé à se connecter au serveur ePOP";
            /// <summary>
            /// {0} is the remote target whose connection wait ran out.
            /// </summary>
            public const string NetworkMessageConnectionTimeout = "Le temps d'attende de la connexion vers {0} a été dépassé";
            /// <summary>
            /// {0} is the target and {1} is the failure reason.
            /// </summary>
            public const string NetworkMessageConnectionFailed = "La connexion vers {0} a échoué pour la raison suivante : {1}";
            public const string NetworkMessageConnectionFailedForUnknownReason = "La connexion vers {0} a échoué pour une raison inconnue";
            public const string NetworkMessageUnallowedFileTransfert = "Une opération de transfert de données de fichier a été exécutée alors qu'aucun transfert n'a été débuté au préalable";
            /// <summary>
            /// {0} is the file name and {1} is the error text.
            /// </summary>
            public const string NetworkMessageFileTransfertError = "Une erreur s'est produite lors du transfert du fichier {0} : {1}";
            public const string NetworkMessageEmptyReceivedFile = "Le fichier reçu {0} est vide";
            public const string NetworkMessageFileSendBeginDescription = "Démarrage d'un transfert de fichier";
            public const string NetworkMessageFileSendEndDescription = "Fin d'un transfert de fichier";
            public const string NetworkMessageFileSendDescription = "Transfert de fichier";
            /// <summary>
            /// {0} is the error raised while deserializing received data.
            /// </summary>
            public const string NetworkMessageUnserializeError = "L'erreur suivant s'est produite lors de la désérialisation d'une donnée reçue : {0}";
            public const string NetworkMessageConnectionWhenClose = "Vous avez tenté une connexion à une station distante avec un listener à l'état 'fermé'";
            public const string NetworkMessageSendWhenClosed = "Vous avez tenté d'envoyer des données via un dispatcher à l'état 'fermé'";
            /// <summary>
            /// Contains no placeholder; it is used when a request tries to turn encryption off
            /// after it has been turned on.
            /// </summary>
            public const string NetworkEncryptionStopNotAllowed = "Il n'est pas possible de désactiver le cryptage de la communication une fois qu'il a été activé";
        }

        /// <summary>
        /// Holds a single constant for endpoint configuration errors.
        /// </summary>
        public static class NetworkErrors
        {
            /// <summary>
            /// Contains no placeholder; it reports that neither the IP address nor the listening
            /// port is set.
            /// </summary>
            public const string MessageEndPointNotDefined = "L'adresse IP et le port d'écoute ne sont pas définis";
        }
    }
}
