/*
 * Shared shape for the format processors: callers set VidHospStr, call Process, which runs the
 * subclass's CreateAno, then read AnoHospStr. Both strings start empty.
 */
using System.Security.Cryptography;
using System.Runtime.CompilerServices;


namespace Quatevia.Magiclib
{
	public abstract class VidHospBase
	{
        public abstract void CreateAno();
		private string _vidHospStr;
		private string _anoHospStr;
		
		public VidHospBase()
		{
			VidHospStr = AnoHospStr = string.Empty;
		}
		public string VidHospStr { get => _vidHospStr; set => _vidHospStr = value; }
		public string AnoHospStr { get => _anoHospStr; set => _anoHospStr = value; }
        
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Process()
		{
			try
			{
                CreateAno();
            }
			catch
			{
				throw;
			}
		}
    }
}
