// Written for the build from its caller (DruidesUI): the window that shows the application's log events.
using System.Drawing;
using System.Windows.Forms;
using Serilog.Sinks.WinForms;

namespace DruidesClient.UI
{
    public class TracesUI : Form
    {
        public TracesUI()
        {
            Text = "Traces";
            Size = new Size(900, 500);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(new RichTextBoxLogControl { Dock = DockStyle.Fill, Name = "richTextBoxLogControl" });
        }
    }
}
