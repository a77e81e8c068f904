/*
 * Three dialog states with fixed values; TerminatedNotCompleted marks a dialog that ended without
 * being completed.
 */
namespace MsTransmit.Transmit.Network
{
    public enum NetworkDialogState
	{
			Begun = 0,
			Terminated = 1,
			TerminatedNotCompleted = 2
	}
}
