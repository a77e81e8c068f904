/*
 * Shared string keys: archive names, file extensions, a record type with two message topics built
 * on it, and per-year date windows.
 */
namespace SharedAce.Utils
{
  public static class Constants
  {
    public const string EPMSI_ARCHIVETYPE = "rafael";
    public const string EPMSI_ARCHIVETYPE_LAMDA = "lamda-rafael";
    public const string EPMSI_FILEEXT_RSFA = "rsfa";
    public const string EPMSI_FILEEXT_ANOACE = "ano-ace";
    public const string RECORD_TYPE = "ACE.MCO.DGF";
    public const string MESSAGE_ORIGINAL_TOPIC = "ACE.MCO.DGF.ORIGINAL";
    public const string MESSAGE_VERIFIED_TOPIC = "ACE.MCO.DGF.VERIFIED";
    /// <summary>
    /// The dates are in yyyyMMdd form. Each year's window runs to the end of February of the next
    /// year, so consecutive windows overlap; for example, 20220101–20220228 falls in both the 2021
    /// and 2022 windows.
    /// </summary>
    public const string FORMAT_DATE_DEBUT_2021 = "20210101";
    public const string FORMAT_DATE_FIN_2021 = "20220228";
    public const string FORMAT_DATE_DEBUT_2022 = "20220101";
    public const string FORMAT_DATE_FIN_2022 = "20230228";
    public const string FORMAT_DATE_DEBUT_2023 = "20230101";
    public const string FORMAT_DATE_FIN_2023 = "20240228";
  }
}
