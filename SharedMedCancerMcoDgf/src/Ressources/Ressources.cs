// Written for the build: the formats, patterns, error codes and texts the MED cancer (DGF)
// controls read from SharedMedCancerMcoDgf.Ressources.
namespace SharedMedCancerMcoDgf.Ressources
{
    public static class Formats
    {
        public const string Format_date_time_dateonly = "ddMMyyyy";
    }

    public static class Res
    {
        public const string ControleCoherence = "ControleCoherence";
        public const string KeyRefMedCancerMcoDgf = "RefMedCancerMcoDgf";
    }

    public static class RegEx
    {
        public const string Quantite = @"^\d+$";
        public const string MedCommentaireValidation = "^[0-9 ]$";
        public const string MedCommentaireIndication26 = "^[1-3 ]*$";
    }

    public static class Errors
    {
        public const string DateAdministration = "MEDCAN001";
        public const string CodeMedicament = "MEDCAN002";
        public const string CodeMedicamentNonReferenceTarif = "MEDCAN003";
        public const string Quantite = "MEDCAN004";
        public const string PrixUnitaireAchat = "MEDCAN005";
        public const string ValidationTherapeutique = "MEDCAN006";
        public const string IndicationTherapeutique = "MEDCAN007";
        public const string DateAdministrationSejour = "MEDCAN008";
    }

    public static class Errors_Libelle
    {
        public const string DateAdministration = "Date d'administration invalide";
        public const string CodeMedicament = "Code UCD ni UCD7 ni UCD13";
        public const string CodeMedicamentNonReferenceTarif = "Code UCD absent du référentiel";
        public const string Quantite = "Quantité invalide";
        public const string PrixUnitaireAchat = "Prix unitaire d'achat invalide";
        public const string ValidationTherapeutique = "Validation invalide";
        public const string IndicationTherapeutique = "Indication invalide";
        public const string DateAdministrationSejour = "Date d'administration hors du séjour";
    }

    public static class Errors_Format
    {
        public const string DateAdministration = "format JJMMAAAA attendu";
        public const string Code = "7 ou 13 caractères attendus";
        public const string CodeMedicamentNonReferenceTarif = "code non référencé";
        public const string Quantite = "nombre entier positif attendu";
        public const string MedCommentaireValidation = "un chiffre ou un blanc attendu";
        public const string MedCommentaireIndication26 = "chiffres 1 à 3 ou blancs attendus";
        public const string DateAdministrationSejour = "la date doit être comprise dans le séjour";
    }

    public static class Codes13Obligatoires
    {
        public const string TextDateEntree = " - Date d'entrée : ";
        public const string TextDateSortie = " - Date de sortie : ";
        /// <summary>Fixed code written into the export line (as the lamda and OQN controls write 500).</summary>
        public const string VideTarif = "500";
    }
}
