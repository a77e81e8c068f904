// Written for the checks of Controles.RsfAceH.cs (H record), which read these formats by name; the
// values follow the RSF ACE H layout (SharedAce LongueurRsfAceH): dates AAAAMMJJ, whole amounts,
// a 7-character indication.
namespace MsAceLamda.Domaine
{
    public static class ControlesParam
    {
        /// <summary>Date format of the RSF ACE date fields.</summary>
        public const string constFormatDate = "yyyyMMdd";
        /// <summary>An unsigned whole number.</summary>
        public const string constRegexEntier = @"^[0-9]+$";
        /// <summary>Start of the indication pattern (7 letters, digits or blanks); callers append "$".</summary>
        public const string constFormatRefNVDate = @"^[0-9A-Z ]{7}";
    }
}
