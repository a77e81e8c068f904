// Written from its callers (ImportFichierSrv, AnoHospSrv): field lengths given to ChampFormat.
namespace DruidesClient.DAL
{
    public static class Factory
    {
        public const int SIZE_0_WORD = 0;
        public const int SIZE_2_WORD = 2;
    }
}
