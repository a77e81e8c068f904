/*
 * Field widths and per-year record lengths for the L layout, held as consts that are compiled into
 * callers.
 */
namespace SharedAce.Utils
{
  public static class LongueurRsfAceL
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
    /// Five slots follow, each LG_DATEACTEn 8 + LG_QTEn 2 + LG_CODEACTEn 8 = 18, so 90 in all. A
    /// width changed in one slot is not mirrored in the others.
    /// </summary>
    public const int LG_DATEACTE1 = 8;
    public const int LG_QTE1 = 2;
    public const int LG_CODEACTE1 = 8;
    public const int LG_DATEACTE2 = 8;
    public const int LG_QTE2 = 2;
    public const int LG_CODEACTE2 = 8;
    public const int LG_DATEACTE3 = 8;
    public const int LG_QTE3 = 2;
    public const int LG_CODEACTE3 = 8;
    public const int LG_DATEACTE4 = 8;
    public const int LG_QTE4 = 2;
    public const int LG_CODEACTE4 = 8;
    public const int LG_DATEACTE5 = 8;
    public const int LG_QTE5 = 2;
    public const int LG_CODEACTE5 = 8;
    public const int LG_NUMFACT = 9;
    /// <summary>
    /// The length is 156, then 165 from 2022; the rise of 9 equals LG_NUMFACT.
    /// </summary>
    public const int LG_ENREG_2021 = 156;
    public const int LG_ENREG_2022 = 165;
    public const int LG_ENREG_2023 = 165;
    public const int LG_ENREG_2024 = 165;
  }
}
