/*
 * Holds fixed integer widths for ANOHOSP records: a total record length for each of formats 013
 * and 014, then the width of each field, including several LG_ZONE_CHIFFREE zones; nothing here
 * computes or checks them.
 */
namespace SharedAnoHosp.Utils;

public static class LongueurAnoHosp
{
	public const int LG_ANOHOSP_013 = 1802;

	/// <summary>
	/// A format 014 record is 131 longer than a format 013 record (1933 minus 1802).
	/// </summary>
	public const int LG_ANOHOSP_014 = 1933;

	/// <summary>
	/// Matches the three-digit format codes in Constants, such as "013" and "114".
	/// </summary>
	public const int LG_FMT = 3;

	/// <summary>
	/// Both signature widths equal the length of each eight-character SIGN_MAGIC value in
	/// Constants.
	/// </summary>
	public const int LG_SIGN_VERSION = 8;

	public const int LG_SIGN = 8;

	public const int LG_CR_NUM_IMMAT = 1;

	public const int LG_CR_DATE_NAISS = 1;

	public const int LG_CR_SEXE = 1;

	public const int LG_NUM_ADMIN = 20;

	public const int LG_FINESS_PMSI = 9;

	public const int LG_DATE = 8;

	public const int LG_SEXE = 1;

	public const int LG_SEJ_FACT_AM = 1;

	public const int LG_MOTIF_NON_FACT = 1;

	public const int LG_IPP = 20;

	public const int LG_NATURE_PC_JUSTIF = 1;

	public const int LG_CRNATURE_PC_JUSTIF = 1;

	public const int LG_CRGR_CRIMMATIND = 33;

	public const int LG_CRINS_CRART51 = 2;

	public const int LG_HOSPIT_NOUVEAU_NE = 1;

	public const int LG_HOSPIT_PO = 1;

	public const int LG_CR = 1;

	public const int LG_CRPEC_CRIPP = 20;

	public const int LG_CODEGR_PATCMU = 67;

	public const int LG_MONTANT_AMC = 10;

	public const int LG_CODE_PARTIP_ASS = 1;

	public const int LG_RANG_NAISS_PAYS = 134;

	public const int LG_ART51 = 1;

	public const int LG_ZONE_CHIFFREE_CNAM_RCT = 344;

	public const int LG_ZONE_CHIFFREE_PSEUDO_DATE = 12;

	public const int LG_ZONE_CHIFFREE_PSEUDO_F1_CHIFFRE = 64;

	public const int LG_ZONE_CHIFFREE_KEY_PAIRS = 361;

	public const int LG_ZONE_CHIFFREE_INS = 128;

	/// <summary>
	/// Same width as LG_ZONE_CHIFFREE_KEY_PAIRS, 361.
	/// </summary>
	public const int LG_ZONE_CHIFFREE_CNAM_KEY_PAIRS = 361;

	public const int LG_ZONE_CHIFFREE_CNAM_INFO_PSEUDO_CHIFFRE = 94;

	public const int LG_ZONE_CHIFFREE_CNAM_ID_CLE = 40;

	public const int LG_ZONE_CHIFFREE_CNAM_CLE_SESSION = 344;

	public const int LG_ZONE_CHIFFREE_CNAM_NP0_TEMOIN = 24;
}
