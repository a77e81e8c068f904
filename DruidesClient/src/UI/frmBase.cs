using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DruidesClient.UI
{
    /// <summary>
    /// Common base window giving derived screens error display, combo positioning and input reset.
    /// </summary>
    public class frmBase : Form
    {
        private DruidesColor.DruidesColorExtenderProvider druidesColorExtenderProvider1;

        #region Gestion des erreurs

        #region Affichage des erreurs

        /// <summary>
        /// Affichage des erreurs.
        /// Le libellé du titre de la fenêtre est construit à partir de la méthode à l'origine de l'erreur.
        /// </summary>
        public void AfficherErreur(Exception ex)
        {
            string titreFenetre = "";
            // TargetSite is null for an exception that was never thrown, and the title then stays
            // empty.
            if (ex != null && ex.TargetSite != null)
            {
                titreFenetre = ex.TargetSite.DeclaringType.Name + " - " + ex.TargetSite.Name;
            }
            AfficherErreur(ex, titreFenetre);
        }

        /// <summary>
        /// Affichage des erreurs.
        /// Le libellé du titre de la fenêtre correspond au paramètre de la méthode.
        /// </summary>
        public void AfficherErreur(Exception ex, string titreFenetre)
        {
            AfficherErreur(ex, titreFenetre, true);
        }

        /// <summary>
        /// Affichage des erreurs.
        /// Le Libellé du titre de la fenêtre correspond au paramètre de la méthode.
        /// Le paramètre afficherStackTrace indique si la pile d'appels est affichée.
        /// </summary>
        public void AfficherErreur(Exception ex, string titreFenetre, bool afficherStackTrace)
        {
            // An exception that was never thrown has no stack trace, so only its message is shown.
            if (string.IsNullOrEmpty(ex.StackTrace) || !afficherStackTrace)
            {
                MessageBox.Show(ex.Message, titreFenetre, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace, titreFenetre,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion Affichage des erreurs

        #endregion Gestion des erreurs

        #region Méthodes génériques

        #region Combobox

        /// <summary>
        /// Méthode permettant de positionner une combobox dont les items sont composés
        /// de code(6) - Libellé(*) en fonction du code (6) reçu en paramètre.
        /// </summary>
        /// <param name="combo">Pointeur sur la combobox à positionner.</param>
        /// <param name="code">Code de l'item de la combobox à afficher (code(6) Libellé).</param>
        protected void PositionnerCombo(ref ComboBox combo, string code)
        {
            // A null or empty code clears the selection instead of searching.
            if (string.IsNullOrEmpty(code))
            {
                combo.SelectedIndex = -1;
            }
            else
            {
                for (int i = 0; i < combo.Items.Count; i++)
                {
                    // Prefix match on the item text: the first item whose text begins with the
                    // trimmed code is selected. A code shorter than the usual six characters can
                    // therefore select an earlier item that merely shares that prefix. If no item
                    // matches, the current selection is left as it was.
                    if (combo.Items[i].ToString().StartsWith(code.Trim()))
                    {
                        combo.SelectedIndex = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Méthode permettant de positionner une combobox sur l'item
        /// correspondant à l'objet reçu en paramètre.
        /// </summary>
        /// <param name="combo">Pointeur sur la combobox à positionner.</param>
        /// <param name="code">Item de la combobox à afficher.</param>
        protected void PositionnerCombo(ref ComboBox combo, object code)
        {
            if (code == null)
            {
                combo.SelectedIndex = -1;
            }
            else
            {
                for (int i = 0; i < combo.Items.Count; i++)
                {
                    // This compares references, so only the very same object instance is found. An
                    // equal but distinct object does not match, and the current selection is then
                    // kept.
                    if (combo.Items[i] == code)
                    {
                        combo.SelectedIndex = i;
                        break;
                    }
                }
            }
        }

        #endregion Combobox

        /// <summary>
        /// Méthode permettant d'initialiser les saisies du controle paramètre
        /// (il peut s'agir d'un contenaire dans ce cas il est parcouru).
        /// </summary>
        /// <param name="c">Pointeur sur un contrôle.</param>
        /// <param name="valDefautTexte">Valeur par défaut pour les controles texte.</param>
        public void ViderControles(Control c, string valDefautTexte)
        {
            try
            {
                // Exact type tests: a control of a class derived from one of these types matches
                // none of the branches and is left untouched.
                if (c.GetType() == typeof(Button))
                {
                    return;
                }
                else if (c.GetType() == typeof(TextBox) || c.GetType() == typeof(MaskedTextBox))
                {
                    c.Text = valDefautTexte;
                }
                else if (c.GetType() == typeof(RichTextBox))
                {
                    // Read-only rich text boxes keep their content.
                    if (!((RichTextBox)c).ReadOnly)
                    {
                        c.Text = valDefautTexte;
                    }
                }
                else if (c.GetType() == typeof(CheckBox))
                {
                    ((CheckBox)c).Checked = false;
                }
                else if (c.GetType() == typeof(ComboBox))
                {
                    ((ComboBox)c).SelectedIndex = -1;
                }
                else if (c.GetType() == typeof(CheckedListBox))
                {
                    CheckedListBox ctrCheckedListBox = (CheckedListBox)c;
                    for (int i = 0; i < ctrCheckedListBox.Items.Count; i++)
                    {
                        ctrCheckedListBox.SetItemChecked(i, false);
                    }
                }
                else if (c.GetType() == typeof(RadioButton))
                {
                    ((RadioButton)c).Checked = false;
                }
                else if (c.GetType() == typeof(GroupBox) || c.GetType() == typeof(Panel) ||
                    c.GetType() == typeof(TabControl) || c.GetType() == typeof(TabPage))
                {
                    // Only these four container types are walked recursively; controls inside any
                    // other kind of container are not reset.
                    foreach (Control ctr in c.Controls)
                    {
                        ViderControles(ctr, valDefautTexte);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion Méthodes génériques

        #region Initialisation

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmBase));
            druidesColorExtenderProvider1 = new DruidesColor.DruidesColorExtenderProvider();
            this.SuspendLayout();
            ClientSize = new Size(284, 262);
            this.ForeColor = Color.FromArgb(95, 88, 112);
            FormBorderStyle = FormBorderStyle.Sizable;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            this.Name = "frmBase";
            this.ResumeLayout(false);
        }

        #endregion Initialisation
    }
}
