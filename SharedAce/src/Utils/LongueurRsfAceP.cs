/*
 * Field widths and per-year record lengths for the P layout, held as consts that are compiled into
 * callers.
 */
namespace SharedAce.Utils
{
  public static class LongueurRsfAceP
  {
    public const int LG_TYPEENRGT = 1;
    public const int LG_FINESSPMSI = 9;
    public const int LG_FINESSGEO = 9;
    public const int LG_NUMIMMATASS = 13;
    public const int LG_CLENUMIMMAT = 2;
    public const int LG_RGBENEF = 3;
    public const int LG_NUMENT = 9;
    public const int LG_NUMIMMATIND = 13;
    public const int LG_CLENUMIMMATIND = 2;
    public const int LG_DATEDEBSEJ = 8;
    /// <summary>
    /// LG_CODELPP (13) and LG_TARIFLPP (7) appear only in this class; LG_QTE is 2 here but 3 in the
    /// H class.
    /// </summary>
    public const int LG_CODELPP = 13;
    public const int LG_QTE = 2;
    public const int LG_TARIFLPP = 7;
    public const int LG_MNTTOTFACT = 7;
    public const int LG_PRIXACHATUNIT = 7;
    public const int LG_MNTUNITINDEM = 7;
    public const int LG_MNTTOTINDEM = 7;
    public const int LG_NUMFACT = 9;
    /// <summary>
    /// These are the same lengths as in the H class (119, then 128 from 2022); the rise of 9 equals
    /// LG_NUMFACT.
    /// </summary>
    public const int LG_ENREG_2021 = 119;
    public const int LG_ENREG_2022 = 128;
    public const int LG_ENREG_2023 = 128;
    public const int LG_ENREG_2024 = 128;
  }
}
