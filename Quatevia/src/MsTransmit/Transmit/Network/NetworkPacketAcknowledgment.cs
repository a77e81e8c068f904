namespace MsTransmit.Transmit.Network
{
	using System;
	using System.Text;
	using System.Runtime.Serialization;
    
	/// <summary>
	/// Accusé de réception sérialisable d'un paquet réseau.
	/// </summary>
	[Serializable()]
	public class NetworkPacketAcknowledgment : ISerializable
	{
		/// <summary>
		/// Holds the id of the packet being acknowledged, matching NetworkPacket.Id.
		/// </summary>
		int id;

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Id", id);
		}

		public NetworkPacketAcknowledgment(SerializationInfo info, StreamingContext context)
		{
			id = (int) info.GetValue("Id", typeof(int));
		}

		/// <summary>
		/// Constructeur de la classe.
		/// </summary>
		/// <param name="_id">Identifiant du paquet.</param>
		public NetworkPacketAcknowledgment(int _id)
		{
			this.id = _id;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append ("[DATA-ACK ");
			sb.Append (id);
			sb.Append ("] ");
			// The id is printed twice, e.g. "[DATA-ACK 7] 7".
			sb.Append (id.ToString());
			sb.Append ("\r\n");
			return sb.ToString ();
		}

		/// <summary>
		/// Retourne ou positionne l'index du paquet courant.
		/// </summary>
		public int Id
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
			}
		}
	}
}
