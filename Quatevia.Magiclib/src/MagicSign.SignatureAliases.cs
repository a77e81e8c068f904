// Stand-in written for the build: the 8- and 32-character signatures that Quatevia/DruidesClient call on MagicSign
// (MagicSign_8 checks the record signature that Magic's seal writes with ComputeCrc32Hex).
namespace Quatevia.Magiclib
{
    public static partial class MagicSign
    {
        public static string MagicSign_8(string data) => ComputeCrc32Hex(data);

        public static string MagicSign_32(string data) => ComputeMd5Code(data);
    }
}
