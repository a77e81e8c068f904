// Written for the build: the cache region the MonkeyPox loader fills with the FINESS references
// (the controls read region "finess").
namespace MsFsMonkeyPox.Domaine
{
    public static class MsFsMonkeyPoxDomaineConstants
    {
        public const string CACHE_REGION_FINESRS = "finess";
    }
}
