/*
 * Returns fixed zero-based character offsets into the line, rising from 0 to 51.
 */
using System.Runtime.CompilerServices;

namespace SharedTransMcoDgf.Utils;

// Cette classe référencie les ordinaux décrivant les positions des attributs PMSI targeted. 
public static class PositionTransMcoDgf
{
    /// <summary>
    /// If the fields do not overlap, the next offset caps each width. For example, 9 to 11 leaves 2
    /// characters before NumAdmin.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] public static int FinessPmsi() { return 0; }
    [MethodImpl(MethodImplOptions.NoInlining)] public static int TypePresta() { return 9; }
    [MethodImpl(MethodImplOptions.NoInlining)] public static int NumAdmin() { return 11; }
    [MethodImpl(MethodImplOptions.NoInlining)] public static int FinessGeo() { return 31; }
    [MethodImpl(MethodImplOptions.NoInlining)] public static int DateTransportAller() { return 40; }
    [MethodImpl(MethodImplOptions.NoInlining)] public static int CodeForfait() { return 48; }
    [MethodImpl(MethodImplOptions.NoInlining)] public static int ClasseDist() { return 51; }
}
