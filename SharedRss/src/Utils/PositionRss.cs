/*
 * Maps named record fields to fixed integer positions: each static method takes a format string
 * and returns a constant. The values rise in declaration order, from 2 for Cmd up to 184 for
 * PassStrucUrg.
 */
using System.Runtime.CompilerServices;

namespace SharedRss.Utils {
  public static class PositionRss {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int Cmd(string format) {
      return 2;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int FinessPmsi(string format) {
      return 15;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int NumRss(string format) {
      return 27;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int NumAdminSej(string format) {
      return 47;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int DateNaissance(string format) {
      return 77;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int Sexe(string format) {
      return 85;
    }

    /// <summary>
    /// 86 sits one above Sexe at 85; the only other adjacent values are ModeEntree 100, Provenance
    /// 101 and DateSortieUm 102.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int GetCareUnitCode(string format) {
      return 86;
    }

    /// <summary>
    /// The gap from 92 to ModeEntree at 100 is 8, the same as from DateNaissance 77 to Sexe 85 and
    /// from DateSortieUm 102 to ModeSortie 110.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int DateEntreeUm(string format) {
      return 92;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int ModeEntree(string format) {
      return 100;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int Provenance(string format) {
      return 101;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int DateSortieUm(string format) {
      return 102;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int ModeSortie(string format) {
      return 110;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int CodePostal(string format) {
      return 112;
    }

    /// <summary>
    /// 184 is the largest value in the class, 72 above CodePostal at 112.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int PassStrucUrg(string format) {
      return 184;
    }
  }
}
