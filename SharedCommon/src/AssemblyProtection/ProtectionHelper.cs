/*
 * Gives ProtectionHelper empty members marked NoInlining, so every call to them remains a separate
 * real call rather than being merged into its caller.
 */
using System.Runtime.CompilerServices;

namespace AssemblyProtection
{
    internal class ProtectionHelper
    {
        private static bool initialized;

        /// <summary>
        /// Touch does nothing itself, but because the class has an explicit static constructor, the
        /// first call runs that constructor beforehand.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Touch()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ProtectionHelper()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static ProtectionHelper()
        {
        }
    }
}
