// Written for the build: the date layout, error type, cache region (the one PmsiRecordRouter
// fills), patterns, error codes and texts the MED (lamda) controls read, and the helper that
// writes their PlusInfos as JSON.
using Newtonsoft.Json;

namespace MsMedLamdaMcoDgf
{
    public static class Constants
    {
        public const string FormatDate = "ddMMyyyy";
        public const string TypeTraitement = "Traitement";
        public const string CacheKey = "ListeMedDgf_MCO";
        public const string formatNumber = @"^\d+$";
        public const string formatChaine1Caractere = "^[12]$";

        public const string GHS_BIO_B01_DAD = "B01";
        public const string GHS_BIO_B01_DAD_MES = "Date d'administration invalide";
        public const string Fatal_Code_Processus_de_reference = "F01";
        public const string Fatal_Label_Refrence_Ucd7_Ucd13 = "Le code n'est ni une UCD7 ni une UCD13";
        public const string FATAL_REF_NOT_FOUND = "F02";
        public const string Fatal_Label_Ref_Not_Found = "UCD absente du référentiel";
        public const string GHS_MED_B11 = "B11";
        public const string GHS_MED_B11_MES = "Date d'administration hors du séjour";
        public const string GHS_MED_B12 = "B12";
        public const string GHS_MED_B12_MES = "UCD non utilisable à la date d'administration";
        public const string GHS_MED_B13 = "B13";
        public const string GHS_MED_B13_MES = "Indication non inscrite pour l'UCD";
        public const string GHS_MED_B14 = "B14";
        public const string GHS_MED_B14_MES = "Indication hors de sa période de validité";
        public const string MRY_B26 = "B26";
        public const string MRY_B26_MES = "Quantité non numérique";
        public const string MRY_B27 = "B27";
        public const string MRY_B27_MES = "Prix unitaire d'achat non numérique";
        public const string MRY_B28 = "B28";
        public const string MRY_B28_MES = "Validation invalide";
    }

    public static class Tools
    {
        public static class PlusInfos
        {
            public static string ToJson(object value) => JsonConvert.SerializeObject(value);
        }
    }
}
