/*
 * Field widths and whole-record lengths for the A layout. All are const, so callers get the
 * numbers compiled in and must be rebuilt after any change here.
 */
namespace SharedAce.Utils
{
  public static class LongueurRsfAceA
  {
    public const int LG_TYPEENRGT = 1;
    public const int LG_FINESSPMSI = 9;
    public const int LG_FINESSGEO = 9;
    /// <summary>
    /// LG_SEXE and LG_CODECIVIL appear only in this class; the other LongueurRsfAce classes go
    /// straight from LG_FINESSGEO to LG_NUMIMMATASS.
    /// </summary>
    public const int LG_SEXE = 1;
    public const int LG_CODECIVIL = 1;
    public const int LG_NUMIMMATASS = 13;
    public const int LG_CLENUMIMMAT = 2;
    public const int LG_RGBENEF = 3;
    public const int LG_NUMENT = 9;
    public const int LG_NUMIMMATIND = 13;
    public const int LG_CLENUMIMMATIND = 2;
    public const int LG_INDPARCOURSOINS = 1;
    public const int LG_NATOPE = 1;
    public const int LG_NATASS = 2;
    public const int LG_TYPECONTRATCOMPL = 2;
    public const int LG_JUSTIFEXOTM = 1;
    public const int LG_SEJFACTASS = 1;
    public const int LG_MOTIFNONFACTASS = 1;
    public const int LG_CODEGDREGIME = 2;
    public const int LG_DATENAISS = 8;
    public const int LG_RANGNAISS = 1;
    public const int LG_DATEENTREE = 8;
    public const int LG_DATESORTIE = 8;
    public const int LG_CODEPOSTAL = 5;
    /// <summary>
    /// Eight amount widths, LG_TOTBASEREMB through LG_MNTTOTFACTPH, each 8 wide, 64 together.
    /// </summary>
    public const int LG_TOTBASEREMB = 8;
    public const int LG_TOTREMBAMO = 8;
    public const int LG_TOTHONOFACT = 8;
    public const int LG_TOTHONOREMBAM = 8;
    public const int LG_TOTPARTAVTOC = 8;
    public const int LG_TOTREMBOCPOURPH = 8;
    public const int LG_TOTREMBOCPOURHONO = 8;
    public const int LG_MNTTOTFACTPH = 8;
    public const int LG_BENEFCMU = 1;
    public const int LG_VALFIDES = 1;
    public const int LG_CODEGESTION = 2;
    public const int LG_NUMORGCOMPL = 10;
    public const int LG_NUMACC = 9;
    public const int LG_MNTTOTSEJFACT = 8;
    public const int LG_REJETAMO = 1;
    /// <summary>
    /// Three LG_DATEFACT and three LG_DATEPAIEMENT widths, each 8, 48 together.
    /// </summary>
    public const int LG_DATEFACTAMO = 8;
    public const int LG_DATEFACTAMC = 8;
    public const int LG_DATEFACTPAT = 8;
    public const int LG_DATEPAIEMENTAMO = 8;
    public const int LG_DATEPAIEMENTAMC = 8;
    public const int LG_DATEPAIEMENTPAT = 8;
    public const int LG_STATUTAMO = 1;
    public const int LG_STATUTAMC = 1;
    public const int LG_STATUTPAT = 1;
    public const int LG_PAYSASS = 3;
    public const int LG_IPP = 20;
    public const int LG_INS = 15;
    public const int LG_ART51 = 1;
    public const int LG_NUMFACT = 9;
    /// <summary>
    /// Per-year record lengths are set by hand, not summed from the widths above, so editing a
    /// width does not change them. The length rises by 25 from 2021 to 2022 (285 to 310), and 2023
    /// and 2024 keep 310.
    /// </summary>
    public const int LG_ENREG_2021 = 285;
    public const int LG_ENREG_2022 = 310;
    public const int LG_ENREG_2023 = 310;
    public const int LG_ENREG_2024 = 310;
  }
}
