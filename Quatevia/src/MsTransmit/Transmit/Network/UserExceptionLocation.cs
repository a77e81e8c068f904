namespace MsTransmit.Transmit.Network
{
	/// <summary>
	/// Énumération du lieu d'origine de l'exception sous-jacente
	/// </summary>
	public enum UserExceptionLocation
	{
		/// <summary>
		/// Side where the underlying exception was raised. Client is zero and is the default.
		/// </summary>
		Client,
		Server,
		Unknown
	}
}
