/*
 * Windows versions with explicit codes; Uncalculated (0) is the default, apart from Unknown, and
 * Windows98SecondEdition (3) precedes Windows98 (4).
 */
namespace MsTransmit.Transmit.Tools
{
	public enum WindowsVersion
	{
		Uncalculated = 0,
		Unknown = 1,
		Windows95 = 2,
		Windows98SecondEdition = 3,
		Windows98 = 4,
		WindowsMe = 5,
		WindowsNT3_51 = 6,
		WindowsNT4 = 7,
		Windows2000 = 8,
		WindowsXP = 9
	}
}
