// Stand-in for the hidden label table read by EtatePmsiMultipleUI (Stringhelp.GetFormatLibelle(n)).
// Nothing is decoded: it returns the number it is given, as text.
namespace SharedCommon.HelpClass
{
    internal static class FunctionHelper
    {
        internal static string GetFormatLibelle(int id) => id.ToString();
    }
}
