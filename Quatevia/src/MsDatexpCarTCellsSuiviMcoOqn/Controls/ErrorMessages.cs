// Error codes and texts of this check, written from its callers (the resource it came from is not in the tree).
namespace MsDatexpCarTCellsSuiviMcoOqn.Controls
{
    public static class ErrorMessages
    {
        public const string ErrorGEN01 = "Nombre de champs incorrect";
        public const string ErrorGEN01Plus = "Le fichier envoyé a {0} champs au lieu de {1}.";
        public const string ErrorFinesseps01 = "Entité juridique inconnue";
        public const string ErrorFinesseps01Plus = "FINESS absent de la liste des établissements";
        public const string ErrorFinessgeo1 = "FINESS géographique non rattaché à l'entité juridique";
        public const string ErrorEXP01 = "Identifiant d'expérimentation invalide";
        public const string ErrorEXP01Plus = "Valeurs attendues : DATEXP et CARTC";
        public const string ErrorIPP01 = "IPP absent";
        public const string ErrorDatefacturationFormat01 = "Date au mauvais format";
        public const string ErrorDatefacturationFormat01Plus = "Date lue";
    }
}
