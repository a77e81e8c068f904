// Written for the build from its callers (MCO screens): the font family the screens draw their titles and buttons with.
namespace DruidesClient.UI.Context
{
    public partial class DefaultUI
    {
        public static DefaultUI Instance { get; } = new DefaultUI();
        public string FontName { get; set; } = "Segoe UI";
    }
}
