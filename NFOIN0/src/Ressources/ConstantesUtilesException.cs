// Stand-in written for the build: type of the resource "NFOIN0.Ressources.ConstantesUtilesException"
// (ConstantesUtilesException.resx, the exception kinds read through ResourceManager).
namespace NFOIN0.Ressources
{
    public static class ConstantesUtilesException
    {
    }
}
