namespace MsTransmit.Transmit.Network
{
    /// <summary>
    /// Pairs one server-side object with the connection and object ids it is found by. All three
    /// are set only in the constructor and exposed read-only, so they never change afterwards.
    /// </summary>
    public class NetworkServerInstanciatedObject
    {
        // les identifiants de lien de connection et d'objet pour les retrouver rapidement
        private int connectionId;
        private int objectId;

        // l'objet c# instancie associé au couple des deux clés citées ci dessus
        private object instanciatedObject;

        /// <summary>
        /// Initialise une nouvelle instance de la classe avec l'identifiant de connection, l'identifiant de l'objet et l'objet associé
        /// </summary>
        /// <param name="_connectionId">l'identifiant de la connection</param>
        /// <param name="_objectId">l'identifiant de l'objet</param>
        /// <param name="_instanciatedObject">l'objet instancie c#</param>
        public NetworkServerInstanciatedObject(int _connectionId, int _objectId, object _instanciatedObject)
        {
            this.connectionId = _connectionId;
            this.objectId = _objectId;
            // No null check here, so a null object is stored as given.
            this.instanciatedObject = _instanciatedObject;
        }

        /// <summary>
        /// l'identifiant de la connection
        /// </summary>
        public int ConnectionId { get { return this.connectionId; } }

        /// <summary>
        /// l'identifiant de l'objet
        /// </summary>
        public int ObjectId { get { return this.objectId; } }

        /// <summary>
        /// l'objet instancie c#
        /// </summary>
        public object InstanciatedObject { get { return this.instanciatedObject; } }
    }
}
