// Error codes and texts of this check, written from its callers (the resource it came from is not in the tree).
// The code of each anomaly is the number its class carries.
namespace MsAtuLamdaMcoDgf.Controls
{
    public static class MessagesConsts { public const string TYP_ERR_INT = "ControleData"; }

    public static class Fmt
    {
        public const string RegleDatAda = "ddMMyyyy";
        public const string RegleQuantiteAchat = @"^\d+$";
        public const string RegleValidation = "^[12]$";
        public const string DateLongWithSlash = "dd/MM/yyyy";
        public const string Filler = "";
    }

    public static class Anomalie7320
    {
        public const string ValeurPrixUnitaireAchatInvalide = "7320";
        public const string LabelValeurPrixUnitaireAchatInvalide = "Prix unitaire d'achat invalide";
        public const string LabelInfoPrixUnitaireAchatAttendu = "Prix unitaire d'achat : ";
    }

    public static class Anomalie7321
    {
        public const string DateAdministrationInvalide = "7321";
        public const string LabelDateAdministrationInvalide = "Date d'administration invalide";
        public const string LabelInfo1 = " (format attendu : entier positif)";
        public const string LabelInfo2 = " (format attendu : JJMMAAAA)";
        public const string LabelInfo3 = ")";
    }

    public static class Anomalie7322
    {
        public const string CodeAtu13Incorrect = "7322";
        public const string LabelCodeAtu13Incorrect = "Code UCD au mauvais format";
        public const string LabelInfoCode = "Code UCD : ";
        public const string LabelInfoCode2 = " (7 ou 13 caractères attendus)";
    }

    public static class Anomalie7323
    {
        public const string CodeValidationInvalide = "7323";
        public const string LabelCodeValidationInvalide = "Code de validation invalide";
        public const string LabelInfoCodeValidation = "Code de validation";
        public const string LabelInfoCodeValidation2 = " : ";
        public const string LabelInfoCodeValidation3 = " (1 ou 2 attendu)";
    }

    public static class Anomalie7324
    {
        public const string CodeAtu13MalRenseigne = "7324";
        public const string LabelCodeAtu13MalRenseigne = "Code UCD inconnu du référentiel ATU";
        public const string LabelInfoValidation = " (absent du référentiel ATU)";
    }

    public static class Anomalie7325
    {
        public const string NombreUCDDispenseeInvalide = "7325";
        public const string LabelNombreUCDDispenseeInvalide = "Nombre d'UCD dispensées invalide";
        public const string LabelInfoQuantiteAttendu = "Quantité : ";
    }

    public static class Anomalie7326
    {
        public const string IndicationAbsenteDeLarefTableIndication = "7326";
        public const string LabelIndicationAbsenteDeLarefTableIndication = "Indication absente du référentiel des indications";
        public const string LabelInfoIndication = "Indication : ";
        public const string LabelInfoIndiction2 = " (code UCD ";
    }

    public static class Anomalie7327
    {
        public const string DateAdministrationPosterieureDateEntreejourPostAvantDateSortieJourPost = "7327";
        public const string LabelDateAdministrationPosterieureDateEntreejourPostAvantDateSortieJourPost = "Date d'administration en dehors du séjour";
        public const string LabelInfoDateAdministration = "Date d'administration : ";
        public const string LabelInfoDateAdministration2 = " (séjour du ";
        public const string LabelInfoDateAdministration3 = " au ";
        public const string LabelInfoDateAdministration4 = ")";
    }
}
