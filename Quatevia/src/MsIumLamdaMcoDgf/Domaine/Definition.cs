// Written for the build: the field patterns, date layout and cache regions (those the
// UmReferenceLoader fills) the IUM (lamda) controls read.
namespace MsIumLamdaMcoDgf.Domaine
{
    public static class Definition
    {
        public const string num_um = "^[0-9]{2,4}$";
        public const string SignedYear = "^[0-9]{4}$";
        /// <summary>Day, month, year, as the record's eight-character date field holds it.</summary>
        public const string DateFormat = "ddMMyyyy";

        public static class Tables
        {
            public static class Referentials
            {
                public const string Name = "ListeFinessRef_MCO";
            }

            public static class TypeUM
            {
                public const string Name = "ListeTypeUMNumAutorisation_MCO";
            }
        }
    }
}
