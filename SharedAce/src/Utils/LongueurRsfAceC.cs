/*
 * Field widths and per-year record lengths for the C layout, close to the B layout, held as consts
 * that are compiled into callers.
 */
namespace SharedAce.Utils
{
  public static class LongueurRsfAceC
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
    public const int LG_JUSTIFEXOTM = 1;
    public const int LG_SPECEXEC = 2;
    public const int LG_DATESOINS = 8;
    public const int LG_CODEACTE = 5;
    public const int LG_QTE = 3;
    public const int LG_COEFF = 6;
    public const int LG_DENBMNT = 2;
    public const int LG_PRIXUNIT = 7;
    public const int LG_MNTBASEREMB = 8;
    public const int LG_TAUXPREST = 3;
    public const int LG_MNTREMBAMO = 8;
    public const int LG_MNTTOTDEP = 8;
    public const int LG_MNTREMBAMC = 7;
    /// <summary>
    /// Only this class declares LG_TYPEUNITCONSULT (2), and it has no LG_TYPEPRESTA; LG_COEFFMCO
    /// keeps width 5 as in B.
    /// </summary>
    public const int LG_TYPEUNITCONSULT = 2;
    public const int LG_COEFFMCO = 5;
    public const int LG_NUMFACT = 9;
    /// <summary>
    /// Each year's length is 3 below B's (152 vs 155, 161 vs 164), and the rise of 9 in 2022 equals
    /// LG_NUMFACT.
    /// </summary>
    public const int LG_ENREG_2021 = 152;
    public const int LG_ENREG_2022 = 161;
    public const int LG_ENREG_2023 = 161;
    public const int LG_ENREG_2024 = 161;
  }
}
