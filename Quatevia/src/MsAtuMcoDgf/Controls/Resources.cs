// Error codes and texts of this check, written from its callers (the resource it came from is not in the tree).
// Codes follow the twin check MsAtuLamdaMcoDgf (anomalies 7320-7327); the cache region is the one MedicalCacheLoader fills.
using System.Collections.Generic;

namespace MsAtuMcoDgf.Controls
{
    public static class Resources
    {
        public enum Format { HYPHEN_JMA_DESIGN }

        private static readonly Dictionary<Format, string> FormatsDate = new Dictionary<Format, string> { { Format.HYPHEN_JMA_DESIGN, "ddMMyyyy" } };

        public static string GetFormatDate(Format format) => FormatsDate[format];

        public static string KeyCacheLpp => StringTable.StringLookup.Lookup(67702);

        public static readonly string[] ASI0500 = { "ASI0500", string.Empty };
        public const string ErrControls = "ControleData";
        public const string RegexMask5_2num = @"^\d{10}$";
        public const string RegexMask = "^[12]$";
        public const string FormatDate2 = "dd/MM/yyyy";
        public const string FormatCodeJidoka = "JJMMAAAA";
        public const string FormatQte5Num2 = "nombre sur 10 chiffres";
        public const string ErrRawdataInfo = "Valeur lue : ";
        public const string ErrPatterInfo = " ; format attendu : ";
        public const string ErrPatterInfoMedUcd = " ; format attendu : code UCD sur 7 ou 13 caractères";
        public const string ErrListRefInfo = " ; absent du référentiel ";
        public const string ErrDateInfo1 = " ; séjour du ";
        public const string ErrDateInfo2 = " au ";
        public const string ErrDateInfo3 = ".";
        public const string CodeErrorFormatPuAchat = "7320";
        public const string ErrorFormatPuAchat = "Prix unitaire d'achat invalide";
        public const string CodeErrorFormatDateAdminAtu = "7321";
        public const string ErrorFormatDateAdminAtu = "Date d'administration invalide";
        public const string CodeErrorFormatMedUcd = "7322";
        public const string ErrorFormatMedUcd = "Code UCD au mauvais format";
        public const string CodeErrorFormatvalidation = "7323";
        public const string ErrorFormatValidation = "Code de validation invalide";
        public const string CodeErrorUnknownMedUcd = "7324";
        public const string ErrorUnknownMedUcd = "Code UCD inconnu du référentiel ATU";
        public const string CodeErrorFormatQte = "7325";
        public const string ErrorFormatQte = "Nombre d'UCD administrées invalide";
        public const string CodeErrorListUcdAtu = "7326";
        public const string ErrorListUcdAtu = "Indication absente du référentiel pour ce code UCD";
        public const string CodeErrorDateHorsSejours = "7327";
        public const string ErrorDateHorsSejours = "Date d'administration en dehors du séjour";
    }
}
