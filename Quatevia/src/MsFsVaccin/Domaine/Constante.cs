// Written for the build: the cache region (the one the vaccination loader fills), error type and
// error codes the vaccination controls read.
namespace MsFsVaccin.Domaine
{
    public static class Constante
    {
        public const string RegionFiness = SharedCommon.KeyStr.RefFinessRegName;
        public const string Vaccin = "Vaccin";
    }

    public static class Erreur
    {
        public static class Vaccin
        {
            public const string F00000003 = "F00000003";
            public const string F00000012 = "F00000012";
            public const string F00000017 = "F00000017";
            public const string F00000019 = "F00000019";
        }
    }
}
