// Written for the build from its callers (MCO screens): shows error messages to the user.
using System;
using System.Windows.Forms;
using JR.Utils.GUI.Forms;

namespace DruidesClient.UI
{
    public partial class ErrorForm
    {
        /// <summary>Shows the messages, one per line, in an error box.</summary>
        public void Show(string[] messages)
        {
            FlexibleMessageBox.Show(string.Join(Environment.NewLine, messages ?? new string[0]), "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
