/*
 * Shared constants for the network transport: a default port, connection and listening timeouts,
 * reception and file-transfer buffer sizes, the listening thread name, a public key string and the
 * dialog message type codes.
 */
namespace MsTransmit.Transmit.Network
{
	public class Constants
	{
		public const int DefaultPort = 3358;
		public const int ConnectionTimeOut = 5;
		public const int ListeningTimeOut = 10;
		public const int ReceptionBufferSize = 256 * 1024;
		public const int FileTransfertBufferSize = 128450;
		public const string AsyncListeningTreadName = "Quatevia.Transmit.NetworkListening";
		public static class Cryptography
		{
			public const string PublicCryptographyKey = "RSA_KEY_XML_PLACEHOLDER";
		}

		public static class DialogTypes
		{
			public const int MethodCall = 1;
			public const int ObjetInstanciation = 2;
			public const int ObjectRelease = 3;
			public const int PropertySet = 4;
			public const int PropertyGet = 5;
		}
	}
}
