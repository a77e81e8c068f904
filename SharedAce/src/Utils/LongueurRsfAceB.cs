/*
 * Field widths and per-year record lengths for the B layout, held as consts that are compiled into
 * callers.
 */
namespace SharedAce.Utils
{
  public static class LongueurRsfAceB
  {
    /// <summary>
    /// These first nine widths, through LG_CLENUMIMMATIND, match those of the C, H, L, M and P
    /// classes and sum to 61 (1+9+9+13+2+3+9+13+2).
    /// </summary>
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
    public const int LG_JUSTIFEXOTM = 1;
    public const int LG_SPECEXEC = 2;
    public const int LG_DATESOINS = 8;
    public const int LG_CODEACTE = 5;
    public const int LG_QTE = 3;
    public const int LG_COEFF = 6;
    public const int LG_TYPEPRESTA = 1;
    public const int LG_COEFFMCO = 5;
    public const int LG_DENBMNT = 2;
    public const int LG_PRIXUNIT = 7;
    public const int LG_MNTBASEREMB = 8;
    public const int LG_TAUXPREST = 3;
    public const int LG_MNTREMBAMO = 8;
    public const int LG_MNTTOTDEP = 8;
    public const int LG_MNTREMBAMC = 7;
    public const int LG_NUMFACT = 9;
    /// <summary>
    /// From 2022 the record is 9 longer (155 to 164), the same as LG_NUMFACT; 2023 and 2024 keep
    /// 164.
    /// </summary>
    public const int LG_ENREG_2021 = 155;
    public const int LG_ENREG_2022 = 164;
    public const int LG_ENREG_2023 = 164;
    public const int LG_ENREG_2024 = 164;
  }
}
