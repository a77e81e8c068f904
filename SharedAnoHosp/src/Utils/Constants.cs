/*
 * Collects shared constant values: four three-digit format codes, two eight-character marker
 * strings, archive and extension names, a record type, two message topic names, three
 * eight-character signature values and one integer position.
 */
namespace SharedAnoHosp.Utils;

public static class Constants
{
	public const string NUM_FMT_ANO_013 = "013";

	public const string NUM_FMT_ANO_014 = "014";

	/// <summary>
	/// Differs from NUM_FMT_ANO_013 only in the leading digit, 1 instead of 0;
	/// NUM_FMT_ANO_DEFIS_014 pairs with NUM_FMT_ANO_014 the same way.
	/// </summary>
	public const string NUM_FMT_ANO_DEFIS_013 = "113";

	public const string NUM_FMT_ANO_DEFIS_014 = "114";

	public const string IAHWHENPARSERROR = "PERRPERR";

	public const string IAHWHENDATEPREMHOSPISLATER = "DEPHDEPH";

	public const string EPMSI_ARCHIVETYPE = "genrsa";

	public const string EPMSI_FILEEXT = "ano";

	public const string RECORD_TYPE = "ANOHOSP";

	public const string MESSAGE_ORIGINAL_TOPIC = "ANOHOSP.ORIGINAL";

	public const string MESSAGE_VERIFIED_TOPIC = "ANOHOSP.VERIFIED";

	public const string SIGN_MAGIC_58 = "0D46F01D";

	public const string SIGN_MAGIC_59 = "C417F933";

	public const string SIGN_MAGIC_510 = "8AAD00DD";

	public const int POS_FMT = 16;
}
