/*
 * Wraps one Indication string; RefAtuMcoOqn keeps a list of these under its Indications JSON key.
 */
using System.Runtime.CompilerServices;

namespace MsAtuMcoOqn.Domaine
{
	public class IndicationUcd
	{
		private string _indication;

		public string Indication
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _indication;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_indication = value;
			}
		}
	}
}
