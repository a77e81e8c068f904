/*
 * Field widths and per-year record lengths for the M layout, held as consts that are compiled into
 * callers.
 */
namespace SharedAce.Utils
{
  public static class LongueurRsfAceM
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
    public const int LG_MODETRAIT = 2;
    public const int LG_DISCIPLPREST = 3;
    /// <summary>
    /// LG_DATEACTE here is a single 8-wide date, unlike the five numbered date widths in the L
    /// class.
    /// </summary>
    public const int LG_DATEACTE = 8;
    public const int LG_CODECCAM = 13;
    public const int LG_EXTDOC = 1;
    public const int LG_ACTIVITE = 1;
    public const int LG_PHASE = 1;
    /// <summary>
    /// Four one-wide LG_MODIF slots, 4 together.
    /// </summary>
    public const int LG_MODIF1 = 1;
    public const int LG_MODIF2 = 1;
    public const int LG_MODIF3 = 1;
    public const int LG_MODIF4 = 1;
    public const int LG_CODEASSACTENONPREVU = 1;
    public const int LG_CODEREMBSOUSCOND = 1;
    /// <summary>
    /// Sixteen LG_DENT slots, each 2 wide, 32 in all. They are separate consts, so a width change
    /// must be made to each one.
    /// </summary>
    public const int LG_DENT1 = 2;
    public const int LG_DENT2 = 2;
    public const int LG_DENT3 = 2;
    public const int LG_DENT4 = 2;
    public const int LG_DENT5 = 2;
    public const int LG_DENT6 = 2;
    public const int LG_DENT7 = 2;
    public const int LG_DENT8 = 2;
    public const int LG_DENT9 = 2;
    public const int LG_DENT10 = 2;
    public const int LG_DENT11 = 2;
    public const int LG_DENT12 = 2;
    public const int LG_DENT13 = 2;
    public const int LG_DENT14 = 2;
    public const int LG_DENT15 = 2;
    public const int LG_DENT16 = 2;
    public const int LG_NUMFACT = 9;
    /// <summary>
    /// The length is 128, then 137 from 2022; the difference of 9 equals LG_NUMFACT, and 2023 and
    /// 2024 keep 137.
    /// </summary>
    public const int LG_ENREG_2021 = 128;
    public const int LG_ENREG_2022 = 137;
    public const int LG_ENREG_2023 = 137;
    public const int LG_ENREG_2024 = 137;
  }
}
