/*
 * Base for server-side dialogs: ties a dialog to a NetworkServerDispatcher and a connection id and
 * gives it a name from the string table.
 */
using System.Runtime.CompilerServices;
using StringTable;

namespace MsTransmit.Transmit.Network
{
	public class NetworkServerDialog : NetworkDialog
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkServerDialog(NetworkServerDispatcher _dispatcher, int _connexionId)
			: base(_dispatcher, _connexionId)
		{
			name = StringLookup.Lookup(61904);
		}

		public NetworkServerDispatcher ServerDispatcher
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return Dispatcher as NetworkServerDispatcher; }
		}
	}
}
