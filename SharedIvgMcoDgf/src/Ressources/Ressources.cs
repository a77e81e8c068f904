// Written for the build: the patterns, error type, codes and texts the IVG (DGF) controls read
// from SharedIvgMcoDgf.Ressources.
namespace SharedIvgMcoDgf.Ressources
{
    public static class Res
    {
        public const string ControleCoherence = "ControleCoherence";
    }

    public static class RegEx
    {
        public const string Entier2 = "^[0-9]{2}$";
        public const string Annee = "^[0-9]{4}$";
    }

    public static class Errors
    {
        public const string NombreIvg = "IVG001";
        public const string AnneeIvgPrecedent = "IVG002";
        public const string NbEnfantVivant = "IVG003";
    }

    public static class Errors_Libelle
    {
        public const string NombreIvg = "Nombre d'IVG antérieures invalide";
        public const string AnneeIvgPrecedent = "Année de la dernière IVG invalide";
        public const string NbEnfantVivant = "Nombre d'enfants nés vivants antérieurs invalide";
    }

    public static class Errors_Format
    {
        public const string Entier2 = "nombre sur 2 chiffres attendu";
    }
}
