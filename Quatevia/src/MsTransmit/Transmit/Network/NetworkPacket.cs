namespace MsTransmit.Transmit.Network
{
	using System;
	using System.Text;
	using System.Runtime.Serialization;
    
	/// <summary>
	/// Paquet réseau sérialisable.
	/// </summary>
	[Serializable()]
	public class NetworkPacket : ISerializable
	{
		/// <summary>
		/// Static counter shared by all packets in the process, without locking; ids restart at 1
		/// when the process restarts.
		/// </summary>
		static int PacketCounter;
		ISerializable content;
		int id;

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Id", id);
			info.AddValue("Content", content);
		}

		/// <summary>
		/// Deserialization constructor; it keeps the sender's id and does not touch the local
		/// counter.
		/// </summary>
		public NetworkPacket(SerializationInfo info, StreamingContext context)
		{
			id = (int) info.GetValue("Id", typeof(int));
			content = (ISerializable) info.GetValue("Content", typeof(ISerializable));
		}

		/// <summary>
		/// Constructeur de la classe.
		/// </summary>
		/// <param name="_content">Objet sérialisable représentant le paquet.</param>
		public NetworkPacket(ISerializable _content)
		{
			// Pre-increment, so the first packet gets id 1.
			this.id = ++PacketCounter;
			content = _content;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append ("[DATA ");
			sb.Append (id);
			sb.Append ("] ");
			// A null content prints "null" instead of throwing.
			sb.Append (this.content == null ? "null" : this.content.ToString ());
			sb.Append ("\r\n");
			return sb.ToString ();
		}

		/// <summary>
		/// Retourne l'objet sérialisé représentant le paquet réseau.
		/// </summary>
		public ISerializable Content
		{
			get
			{
				return this.content;
			}
			set
			{
				this.content = value;
			}
		}

		/// <summary>
		/// Retourne l'index du paquet courant.
		/// </summary>
		/// <remarks>
		/// La valeur de cette propriété correspond au compteur global de paquets émis par le système.
		/// </remarks>
		public int Id
		{
			get
			{
				return this.id;
			}
		}
	}
}
