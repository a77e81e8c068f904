// Error codes and texts of this check, written from its callers (the resource it came from is not in the tree).
namespace MsDatexpMedCancerMcoDgf.Controls
{
    public static class TypeError { public const string REJECT = "REJET"; }

    public static class CodeError
    {
        public const string PRIMO_NB_COLONNE = "PRIMO_NB_COLONNE";
        public const string PRIMO_NB_COLONNE_MESS = "Nombre de colonnes incorrect";
        public const string FINESS_ERROR = "FINESS_ERROR";
        public const string FINESS_ERROR_MESS = "FINESS non référencé";
        public const string FINESS_ABSENCE = "FINESS_ABSENCE";
        public const string FINESS_ABSENCE_MESS = "FINESS absent";
        public const string QUALIF_ERROR_MEDCANCER = "QUALIF_ERROR_MEDCANCER";
        public const string QUALIF_ERROR_MEDCANCER_MESS = "Qualification du fichier incorrecte";
        public const string IPP_ABSENCE = "IPP_ABSENCE";
        public const string IPP_ABSENCE_MESS = "IPP absent";
        public const string DTENT_ERROR = "DTENT_ERROR";
        public const string DTENT_ERROR_MESS = "Date d'entrée invalide";
        public const string DTSORT_ERROR = "DTSORT_ERROR";
        public const string DTSORT_ERROR_MESS = "Date de sortie invalide";
        public const string DNAISSANCE_ERROR = "DNAISSANCE_ERROR";
        public const string DNAISSANCE_ERROR_MESS = "Date de naissance invalide";
    }
}
