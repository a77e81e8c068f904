// Error codes and texts of this check, written from its callers (the resource it came from is not in the tree).
namespace MsAnoHospLamdaMco.Controls
{
    public static class TypeControlBordereau { public const string Alimentation = "Alimentation"; }
}
