/*
 * Returns the bytes of the first embedded resource in the executing assembly whose name contains
 * "P12Certificate". If no resource matches, resourceName is null and GetManifestResourceStream
 * throws.
 */
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Quatevia.Druides.Utils
{
    public static partial class Helpers
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] LoadCertificate()
        {
            var assembly = Assembly.GetExecutingAssembly();
            var resourceName = assembly.GetManifestResourceNames()
              .FirstOrDefault(x => x.Contains("P12Certificate"));

            var stream = assembly.GetManifestResourceStream(resourceName);

            // The array is sized to the full stream length before the single Read call.
            var certBytes = new byte[stream.Length];

            // Read the contents of the stream into the array
            stream.Read(certBytes, 0, certBytes.Length);

            return certBytes;
        }

    }
}
