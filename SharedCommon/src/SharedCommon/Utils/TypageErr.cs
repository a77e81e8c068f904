// Written for the build (Quatevia's Sejours Lamda run names it): record types, codes and texts of the FICHCOMP
// rejections made before a line reaches its checks. The types are the FICHCOMP parts' RECORD_TYPE values.
namespace SharedCommon.Utils
{
    public static class TypageErr
    {
        public const string ErrDipMCODGF = "FICHCOMP.DIP.MCO.DGF";
        public const string ErrIvgMCODGF = "FICHCOMP.IVG.MCO.DGF";
        public const string ErrPieMCODGF = "FICHCOMP.PIE.MCO.DGF";
        public const string ErrTrsMCODGF = "FICHCOMP.TRANS.MCO.DGF";

        public const string CodeErrTypRecRejete = "TYPREC";
        public const string MessageErrTypRecRejete = "Type d'enregistrement rejeté";

        public const string CodeErrDipMcoDgf = "LGDIP";
        public const string MessageErrDipMcoDgf = "Longueur de l'enregistrement DIP MCO DGF non conforme";
        public const string CodeErrIvgMcoDgf = "LGIVG";
        public const string MessageErrIvgMcoDgf = "Longueur de l'enregistrement IVG MCO DGF non conforme";
        public const string CodeErrPieMcoDgf = "LGPIE";
        public const string MessageErrPieMcoDgf = "Longueur de l'enregistrement PIE MCO DGF non conforme";
        public const string CodeErrTransMcoDgf = "LGTRS";
        public const string MessageErrTransMcoDgf = "Longueur de l'enregistrement TRANS MCO DGF non conforme";
    }
}
