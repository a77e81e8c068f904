// Written from its caller (ucMcoFichsup.GererEtatTransmissions): the titles of the FICHSUP state controls.
namespace DruidesClient.Models
{
    public static partial class Cst
    {
        public static partial class MCO
        {
            public static class FS
            {
                public static class RIHNPROD
                {
                    public const string JOURNALIER = "RIHN";
                }
                public const string LACTARIUM = "LACTARIUM";
                public const string PPCO = "PPCO";
                public const string SMUR = "SMUR";
                public const string USMP = "USMP";
                public const string PCR_TAG = "PCR / TAG";
                public const string VACCIN = "VACCIN";
                public const string MONKEYPOX = "MONKEYPOX";
            }
        }
    }
}
