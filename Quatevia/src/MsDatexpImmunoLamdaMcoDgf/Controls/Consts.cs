// Error codes and texts of this check, written from its callers (the resource it came from is not in the tree).
// The two markers are those of the DGF twin MsDatexpImmunoMcoDgf (CAR;MCO).
namespace MsDatexpImmunoLamdaMcoDgf.Controls
{
    public static class Consts
    {
        public const string TYPE_ERROR = "ControleData";
        public const string COLUMN_IMMUNO_2 = "CAR";
        public const string COLUMN_IMMUNO_3 = "MCO";
        public const string FILE_STRUCTURE_ERROR = "FILE_STRUCTURE_ERROR";
        public const string FILE_FINESS_UNKNOW = "FILE_FINESS_UNKNOW";
        public const string FILE_FINESS_MISSING = "FILE_FINESS_MISSING";
        public const string FILE_DELIMITER_INCORRECT = "FILE_DELIMITER_INCORRECT";
        public const string MSG_MSG_ERR_3 = "Format de données incorrect pour le fichier immuno.";
        public const string MSG_MSG_ERR_3_PI = "Nombre de catégories = {0}, Nombre de catégories attendu = {1}";
        public const string MSG_MSG_ERR_6 = "Etablissement non référencé dans FINESS.";
        public const string MSG_MSG_ERR_6_PI = "Finess Juridique non reconnu :";
        public const string MSG_MSG_ERR_7 = "Finess Juridique requis.";
        public const string MSG_MSG_ERR_8 = "Code de format invalide";
        public const string MSG_MSG_ERR_8_PI = "Code de format reçu : ";
        public const string MSG_MSG_ERR_8_PI_2 = " Code de format attendu = CAR;MCO.";
    }
}
