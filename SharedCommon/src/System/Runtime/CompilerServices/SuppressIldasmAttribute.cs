/*
 * Defines an attribute whose only behaviour, on construction, is a kept, non-inlined call to
 * ProtectionHelper.Touch.
 */
namespace System.Runtime.CompilerServices
{
    public sealed class SuppressIldasmAttribute : Attribute
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SuppressIldasmAttribute()
        {
            AssemblyProtection.ProtectionHelper.Touch();
        }
    }
}
