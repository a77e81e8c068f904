// Written for the build: the cache regions the RSS, PIE and PORG verifiers fill, as the lamda
// controls read them (RSS error labels in "DMI", PIE codes in "idx_dat_deb_fin", PORG tariffs in
// SharedPorgMcoDgf.Utils.ConstCacheLoadLibPorgMcoDgf.Region).
namespace SharedRss
{
    public static class Constants
    {
        public const string ERRFGMCOREF_CACHE_REGION = "DMI";
        public const string PIEMCODGF_CACHE_REGION = "idx_dat_deb_fin";
        public const string PORGMCODGF_CACHE_REGION = "PorgMcoDgf";
    }
}
