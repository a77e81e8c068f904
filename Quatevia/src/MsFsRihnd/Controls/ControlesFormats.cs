// Written for the build: the field patterns the RIHN (demandeur) controls match.
namespace MsFsRihnd.Controls
{
    public partial class Controles
    {
        private const string Id660SAnnee = @"^\d{4}$";
        private const string Id660SPeriode = "^(0[1-9]|1[0-2])$";
        private const string Id660SFinessprod = "^[0-9A-Z]{9}$";
        private const string Id660SNbr = "^[0-9]+$";
    }
}
