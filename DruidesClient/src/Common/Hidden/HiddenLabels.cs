// Stand-in for the hidden string table the entry forms read as this.gl(n) (MonkeyPoxUI).
// Nothing is decoded: it returns the number it is given, as text.
namespace DruidesClient.UI
{
    internal static class HiddenLabels
    {
        internal static string gl(this System.Windows.Forms.Form form, int id) => id.ToString();
    }
}
