// Written for the build: the error texts the vaccination controls read.
namespace SharedFsVaccin.Resources
{
    public static class ErrorResource
    {
        public const string ControlesMfvaccinF000000003 = "Etablissement inconnu";
        public const string ControlesMfvaccinF000000003Aide = "Le FINESS ";
        public const string ControlesMfvaccinF000000003AideB = " n'est pas référencé.";
        public const string ControlesMfvaccinF000000012ERROR = "Période invalide";
        public const string ControlesMfvaccinF000000012AideA = "La période ";
        public const string ControlesMfvaccinF0000000012Aide = " est invalide, 6 attendu.";
        public const string ControlesMfvaccinF00000017ERROR = "Prestation hors périmètre";
        public const string ControlesMfvaccinF00000017AideA = "La prestation ";
        public const string ControlesMfvaccinF00000017AideB = " n'appartient pas au périmètre vaccination.";
        public const string ControlesMfvaccinF000000019ERROR = "Nombre de prestations invalide";
        public const string ControlesMfvaccinF000000019AideA = "Le nombre de prestations ";
        public const string ControlesMfvaccinF000000019AideB = " doit tenir sur 3 chiffres.";
    }
}
