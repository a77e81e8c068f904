// Written for the build: the OQN fichsup identifiers (as FichSupOqnMcoProcess names them) and the
// e-PMSI archive types and file extensions they map to.
namespace MsFsMcoOqnDispatch.Models
{
    public static class Const
    {
        public static class Oqn
        {
            public const string Idfichsuptypage10 = "fs_ppco";
            public const string Idfichsuptypage10nominatif = "fs_pcr";
            public const string Idfichsuptypage15 = "fs_vaccin";
            public const string Idfichsuptypage30 = "fs_mo";
        }

        public static class Archtypes
        {
            public const string NominatifTypage10 = "dsc";
            public const string Typage15 = "vac";
            public const string Typage30 = "mkp";
        }

        public static class Ext
        {
            public const string Nominatif = "dsc";
            public const string Typage15 = "vac";
            public const string Typage30 = "mkp";
        }
    }
}
