// Written for the build: the cache region of the LAC FINESS references (filled by the loader,
// read by the controls as Referential.FINESS) and the MCO activity flag the controls match.
namespace MsFsLac.Domaine
{
    public static class MsFsLacDomaineConstants
    {
        public const string CACHE_REGION_FINESRS = "LAC_REF_FINESS";
    }

    public static class Referential
    {
        public const string FINESS = MsFsLacDomaineConstants.CACHE_REGION_FINESRS;
    }

    public static class VersionMco
    {
        /// <summary>FinessInfos.Mco value of an establishment with MCO activity.</summary>
        public const string Mco = "1";
    }
}
