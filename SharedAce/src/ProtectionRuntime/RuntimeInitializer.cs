/*
 * Initialize, the instance constructor and the static constructor all have empty bodies;
 * NoInlining keeps each one a real call instead of letting it be folded into callers.
 */
namespace ProtectionRuntime
{
  using System.Runtime.CompilerServices;

  internal class RuntimeInitializer
  {
    private static bool initialized;

    [MethodImpl(MethodImplOptions.NoInlining)] internal static void Initialize()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public RuntimeInitializer()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static RuntimeInitializer()
    {
    }
  }
}
