// Written for the build: the field patterns, error type, codes and texts the IVG (lamda)
// controls read.
namespace MsIvgLamdaMcoDgf
{
    public static class Fmt
    {
        /// <summary>The count fields are two characters wide, zero-padded.</summary>
        public const string RegleAnneeIvg1chiffre = "^[0-9]{1,2}$";
        public const string RegleAnneeIvg4chiffres = "^[0-9]{4}$";
    }

    public static class MessagesConsts
    {
        public const string TYP_ERR_INT = "IVG";
    }

    public static class Anomalie7329
    {
        public const string NombreIVGAnterieuresInvalide = "7329";
        public const string LabelNombreIVGAnterieuresInvalide = "Nombre d'IVG antérieures invalide";
        public const string NbEnfantAnterieursVivantsInvalide = "7330";
        public const string LabelNbEnfantAnterieursVivantsInvalide = "Nombre d'enfants nés vivants antérieurs invalide";
        public const string LabelInfoNombreIvgAnter1 = "Nombre d'IVG antérieures : ";
        public const string LabelAnneeDernIvg1 = "Année de la dernière IVG : ";
        public const string LabelInfoNbEnfantANt = "Nombre d'enfants nés vivants : ";
        public const string LabelFormatOctetN1 = " (format numérique attendu)";
    }

    public static class Anomalie7321
    {
        public const string AnneeDerniereIVGInvalide = "7321";
        public const string LabelAnneDerniereIVGInvalide = "Année de la dernière IVG invalide";
    }
}
