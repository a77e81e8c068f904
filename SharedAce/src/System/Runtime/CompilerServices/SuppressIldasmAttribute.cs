/*
 * Attribute whose constructor runs only when the attribute is read through reflection, and then
 * only calls the empty RuntimeInitializer.Initialize.
 */
namespace System.Runtime.CompilerServices
{
  using ProtectionRuntime;
  using System.Runtime.CompilerServices;

  public sealed class SuppressIldasmAttribute : Attribute
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public SuppressIldasmAttribute() => RuntimeInitializer.Initialize();
  }
}
