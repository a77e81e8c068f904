// Written for the build: the error codes and texts, date formats and cache region the PORG
// (lamda) controls read.
namespace SharedPorgMcoDgf.Utils
{
    public static class ConstErreursTypesSharedCommon
    {
        public const string ErrorBatch = "ERROR";
        public const string CodeErrorCoherence43 = "43";
        public const string CodeErrorCoherence44 = "44";
        public const string CodeErrorCoherence45 = "45";
        public const string CodeErrorCoherence46 = "46";
        public const string CodeErrorCoherence47 = "47";
        public const string CodeErrorCoherence48 = "48";
        public const string CodeErrorCoherence49 = "49";
        public const string CodeErrorCoherence50 = "50";
        public const string CodeErrorCoherence51 = "51";
        public const string CodeErrorCoherence52 = "52";
        public const string ErrorMsgCodeNotExist = "Fiche non associée à un patient décédé : elle ne peut pas être prise en compte.";
        public const string ErrorMsgMediType = "Date de prélèvement invalide.";
        public const string ErrorMsgMediTypeList = "Date de prélèvement ";
        public const string ErrorMsgMediTypeList2 = "format JJMMAAAA attendu.";
        public const string CodeErrorLibelleCoherence45 = "Le code doit comporter 3 caractères.";
        public const string ErrorMsgPorgMatchBAL = "Code";
        public const string ErrorMsgPorgMatchBAL2 = "Quantité";
        public const string ErrorMsgPorgMatchListBAL = "n'a pas 3 caractères.";
        public const string ErrorMSGCoherence46PRstokeNotExist = "Code inconnu du référentiel PORG.";
        public const string ErrorMSGCoherence46RstokeNotFound = "absent du référentiel.";
        public const string ErrorMSGCoherence49RefPorg = "Aucun tarif du référentiel PORG ne couvre la date de prélèvement.";
        public const string ErrorMSGCoherence49LibRefPorg = "sans tarif à la date ";
        public const string ErrorMSGCoherence52Long = "La quantité doit être égale à 1.";
        public const string ErrorMSGCoherence52LibLong = "différente de 1.";
        public const string ErrorMSGCoherence50Long = "La quantité n'est pas un nombre entier.";
        public const string ErrorMSGCoherence50LibLong = " n'est pas un nombre entier.";
        public const string ErrorMSGCoherence52Porg = "Date de prélèvement hors des dates du séjour.";
        public const string ErrorMSGCoherence52FS = "date d'entrée ";
        public const string ErrorMSGCoherence52FR = "date de sortie ";
        public const string ErrorMSGCoherence52FT = "hors séjour.";
        public const string CodeErrorLibelleCoherence47 = "Prestation PORG déjà présente sur le RSA.";
        public const string CodeErrorCoherence51Auminums = "Prestation PORG sans prestation complémentaire sur le RSA.";
        public const string ErrorMSGCoherence47Auminums = "code ";
    }

    public static class ConstFormatExtractDate
    {
        public const string FormatDateCsvSharedDatexp = "ddMMyyyy";
        public const string FormatDateYYYYMMDD = "yyyyMMdd";
    }

    public static class ConstCacheLoadLibPorgMcoDgf
    {
        public const string Region = "PorgMcoDgf";
    }
}
