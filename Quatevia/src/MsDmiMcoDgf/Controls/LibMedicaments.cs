// Formats shared by the DIP and DMI checks, written from their callers (library not in the tree).
namespace LibMedicaments
{
    public static class Constants
    {
        public const string DecimalRgx = @"^\d{1,17}$";
        public const string FormatDate = "ddMMyyyy";
    }
}
