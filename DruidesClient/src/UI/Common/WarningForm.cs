// Written for the build from its callers (MCO screens): shows an information/warning message to the user.
using System.Windows.Forms;
using JR.Utils.GUI.Forms;

namespace DruidesClient.UI
{
    public partial class WarningForm
    {
        /// <summary>Shows the message under the title; with avecAnnuler an OK/Cancel choice is given. Returns true for OK.</summary>
        public bool Show(bool modal, string titre, string message, string libelleBouton, bool avecAnnuler)
        {
            return FlexibleMessageBox.Show(message, titre, avecAnnuler ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK,
                avecAnnuler ? MessageBoxIcon.Question : MessageBoxIcon.Information) == DialogResult.OK;
        }
    }
}
