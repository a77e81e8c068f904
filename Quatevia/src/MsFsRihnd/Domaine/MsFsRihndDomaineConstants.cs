// Written for the build: the cache regions the RIHN loader fills for the demandeur controls,
// which read them as "FINESS" and "RIHN".
namespace MsFsRihnd.Domaine
{
    public static class MsFsRihndDomaineConstants
    {
        public const string CACHE_REGION_FINESRS = "FINESS";
        public const string CACHE_REGION_RIHNLC_DEMANDEURS = "RIHN";
    }
}
