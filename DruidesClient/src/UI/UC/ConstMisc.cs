// Written from its caller (ucMcoFichsup.Controle): what the FICHSUP screen shows while a sub-category is checked.
namespace DruidesClient.UI.UC
{
    internal static class ConstMisc
    {
        public const string RihnOuvertsEncoursDeTraitement = "RIHN en cours de traitement";
        public const string EnCoursTraitementLactarium = "Lactarium en cours de traitement";
        public const string EnCoursTraitementPpco = "PPCO en cours de traitement";
        public const string EnCoursTraitementSmur = "SMUR en cours de traitement";
        public const string EnCoursTraitementUsmp = "USMP en cours de traitement";
        public const string EnCoursTraitementPcr = "PCR / TAG en cours de traitement";
        public const string EnCoursTraitementVaccin = "Vaccin en cours de traitement";
        public const string EnCoursTraitementMonkeyPox = "MonkeyPox en cours de traitement";
    }
}
