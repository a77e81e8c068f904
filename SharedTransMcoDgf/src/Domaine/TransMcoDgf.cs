/*
 * Holds four text fields cut from one fixed-width line. The TypeConverter attribute lets
 * TypeDescriptor-based code turn such a string into this object through TransMcoDgfTypeConverter.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using SharedTransMcoDgf.Models;

namespace SharedTransMcoDgf.Domaine;

[TypeConverter(typeof(TransMcoDgfTypeConverter))]
public class TransMcoDgf
{
    /// <summary>
    /// Values are stored exactly as sliced, with no trimming or parsing.
    /// </summary>
    public string DateTransAller { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    public string CodeForfait { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    public string ClassDist { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    public string FinessGeo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
}
