/*
 * Runs a two-stage sign-in. First, the identifier and password are checked locally, authenticated
 * through ConnexionSrv, and the returned profiles are reduced to those holding MCO and loaded into
 * the FINESS combo box. Then validating a FINESS stores the chosen profile and the encrypted
 * credentials in the static ConnexionInfos and DruidesInfos, hides this form and opens DruidesUI
 * modally. Toggling the Enabled state of the credentials panel, the FINESS panel and the logout
 * button switches between the stages. ConnexionInfos.TypeDeconnexion, read in Activated, decides
 * how the form rebuilds itself when it becomes active again.
 */
using Quatevia.Security.Cryptography;
using AutoUpdaterDotNET;
using DruidesClient.Common;
using DruidesClient.Models;
using DruidesClient.Properties;
using DruidesClient.Services;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using JR.Utils.GUI.Forms;


namespace DruidesClient.UI
{
    public partial class ConnexionUI : Form
    {

        /// <summary>
        /// Pairs a FINESS and a company name with a payload. ToString gives the combo box's display
        /// text, which is what btnValiderFiness_Click saves as FinessSaisi and what
        /// btnConnexion_Click compares it against on the next login.
        /// </summary>
        public class ComboBoxItem<T>
        {

            #region Constructeur
            /// <summary>
            /// instancie la comboboxitem
            /// </summary>
            public ComboBoxItem(string finess, string raisonsociale, T value)
            {
                this.Finess = finess;
                this.RaisonSociale = raisonsociale;
                this.Value = value;
            }
            #endregion

            #region Méthodes
            /// <summary>
            /// A null RaisonSociale becomes empty, so FINESS "123456789" with no name shows as
            /// "123456789 - ". C# concatenation of a null gives the same text in the comparison
            /// made in btnConnexion_Click, so the two formats stay identical.
            /// </summary>
            public override string ToString()
            {
                //retourner la raison sociale
                string raisonSociale = this.RaisonSociale == null ? string.Empty : this.RaisonSociale;
                return this.Finess + " - " + raisonSociale;
            }
            #endregion

            #region Propriétés
            /// <summary>
            /// These are public fields, not properties. Value carries the whole Profil, which
            /// btnValiderFiness_Click reads back from SelectedItem.
            /// </summary>
            public string Finess;
            public string RaisonSociale;
            public T Value;
            #endregion

        }

        #region Attributs
        /// <summary>
        /// Starts false, matching the masked password set in Load; picMdp_Click flips it on each
        /// click.
        /// </summary>
        private bool showMdp;
        /// <summary>
        /// Set to true before the first await of btnConnexion_Click and reset in its finally block.
        /// While authentication is awaited, the UI thread still handles key presses, and the Enter
        /// handlers check this flag to avoid starting a second attempt.
        /// </summary>
        private bool tokenCnx;
        /// <summary>
        /// Guards btnValiderFiness_Click the same way. That method is synchronous but opens modal
        /// dialogs, whose message loops can still deliver key events while the flag is true.
        /// </summary>
        private bool tokenFiness;
        /// <summary>
        /// UTF-8, the same encoding used to turn the JSON credentials into bytes in
        /// btnValiderFiness_Click, so Activated can decode them.
        /// </summary>
        private System.Text.Encoding encoding;
        private ConnexionSrv cnxSrv;
        /// <summary>
        /// Key text given to SecurityUtilsQuatevia.AesKeyString before the credentials are
        /// encrypted, and passed again to DecryptString_AES in Activated. Both sides must use the
        /// same value, or the round trip fails.
        /// </summary>
        private string TopSecret
        {
            get
            {
                return "AES_KEY_PLACEHOLDER";
            }
        }
        #endregion

        #region Constructeur
        /// <summary>
        /// The fields set here are only read by event handlers, which cannot run before the form is
        /// shown.
        /// </summary>
        public ConnexionUI()
        {
            encoding = Encoding.UTF8;
            InitializeComponent();
            cnxSrv = new ConnexionSrv();
        }
        #endregion

        #region Méthodes
        /// <summary>
        /// Permet de controler la saisie
        /// </summary>
        public bool ControlerSaisie()
        {
            bool blnRetour = true;
            // Removes every error mark, including one left on the FINESS combo box by an earlier
            // validation.
            this.errorProvider.Clear();
            // On bool operands, &= evaluates its right side even when blnRetour is already false.
            // Both validators therefore run, and an empty identifier and an empty password are
            // both marked at once.
            blnRetour &= this.ValiderSaisieIdentPlage();
            blnRetour &= this.ValiderSaisieMdpPlage();
            return blnRetour;
        }
        /// <summary>
        /// Permet de controler la connection
        /// </summary>
        public async Task<bool> ControlerConnexion()
        {
            try
            {
                this.errorProvider.Clear();
                // The bool from Authentifier is passed through unchanged. Any exception is turned
                // into false after it is shown to the user.
                return await this.cnxSrv.Authentifier(this.tbIdent.Text, this.tbMdp.Text);
            }
            catch (HttpRequestException exc)
            {
                // The inner exception's message, when there is one, is added on its own line, so
                // the underlying cause of the request failure is visible as well.
                string strMessageErreur = "Une erreur est survenue.\r\n" + exc.Message;
                if (exc.InnerException != null)
                {
                    strMessageErreur += "\r\n" + exc.InnerException.Message;
                }
                FlexibleMessageBox.Show(strMessageErreur, "Contacter Orvane", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.errorProvider.SetError(this.tbIdent, strMessageErreur);
                this.errorProvider.SetError(this.tbMdp, strMessageErreur);
                // Awaiting a completed task simply yields false; the error marks stay on both text
                // boxes.
                return await Task.FromResult(false);
            }
            catch (Exception exc)
            {
                FlexibleMessageBox.Show(exc.Message, "Contacter Orvane", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.errorProvider.SetError(this.tbIdent, exc.Message);
                this.errorProvider.SetError(this.tbMdp, exc.Message);
                return await Task.FromResult(false);
            }

        }

        /// <summary>
        /// Permet de récupérer les éléments de connexion
        /// </summary>
        public async Task<bool> RecupererProfils()
        {
            try
            {
                this.errorProvider.Clear();
                // Returns only whether the call succeeded. The caller then reads and filters the
                // static Profils.LstProfils.
                return await Task.FromResult(await this.cnxSrv.GetProfils(this.tbIdent.Text, this.tbMdp.Text));
            }
            catch (Exception exc)
            {
                FlexibleMessageBox.Show(exc.Message, "Druides", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.errorProvider.SetError(this.tbIdent, exc.Message);
                this.errorProvider.SetError(this.tbMdp, exc.Message);
                return await Task.FromResult(false);
            }
        }
        /// <summary>
        /// Permet de valider les informations FINESS
        /// </summary>
        private bool ValiderSaisieFinessPmsi()
        {
            bool blnRetour = true;

            // Clears all marks, not only the combo box's, so the FINESS error shown is the only
            // one left.
            this.errorProvider.Clear();
            // Text made only of spaces counts as empty. The length test below uses the untrimmed
            // text.
            if (this.cbFinessPMSI.Text.Trim() == string.Empty)
            {
                this.errorProvider.SetError(this.cbFinessPMSI, DruidesClient.Properties.Resources.ENTREZ_FINESS_PMSI);
                blnRetour &= false;
            }
            else if (this.cbFinessPMSI.Text.Length < 9)
            {
                this.errorProvider.SetError(this.cbFinessPMSI, DruidesClient.Properties.Resources.FINESS_PMSI_INCOMPLET);
                blnRetour &= false;
            }
            else
            {
                // FindString returns the first item whose text starts with the given prefix.
                // Typing only the nine-digit FINESS, for example "123456789", finds the item
                // "123456789 - Name".
                int index = this.cbFinessPMSI.FindString(this.cbFinessPMSI.Text.Substring(0, 9));
                if (index == -1)
                {
                    this.errorProvider.SetError(this.cbFinessPMSI, DruidesClient.Properties.Resources.FINESS_NON_AUTORISE);
                    blnRetour &= false;
                }
                else
                {
                    // Selecting the item replaces Text with the item's display text. It also
                    // guarantees a non-null SelectedItem for the cast in btnValiderFiness_Click,
                    // which only runs when this method returns true.
                    this.cbFinessPMSI.SelectedIndex = index;
                    // Runs after the selection, on the item's own first 9 characters. They must
                    // all be digits.
                    if (!Regex.IsMatch(this.cbFinessPMSI.Text.Substring(0, 9), @"^\d{9}$"))
                    {
                        this.errorProvider.SetError(this.cbFinessPMSI, DruidesClient.Properties.Resources.FINESS_PMSI_INCOMPLET);
                        blnRetour &= false;
                    }
                }
            }

            return blnRetour;
        }
        /// <summary>
        /// Permet de valider la saisie de l'identifiant
        /// </summary>
        private bool ValiderSaisieIdentPlage()
        {
            // Unlike ControlerSaisie, this does not clear other marks, so btnTesterCnx_Click can
            // call it directly without losing them.
            bool blnRetour = true;

            //je vérifie la saisie de l'identifiant
            if (this.tbIdent.Text.Trim() == string.Empty)
            {
                this.errorProvider.SetError(this.tbIdent, DruidesClient.Properties.Resources.ENTREZ_IDENT);
                blnRetour &= false;
            }
            else
            {
                // An empty error string removes the mark from this control only.
                this.errorProvider.SetError(this.tbIdent, "");
                blnRetour &= true;
            }

            return blnRetour;
        }
        /// <summary>
        /// Permet de valider la saisie du mot de passe
        /// </summary>
        private bool ValiderSaisieMdpPlage()
        {
            // Only the emptiness check trims. The password is sent with any surrounding spaces it
            // was typed with.
            bool blnRetour = true;

            //je vérifie la saisie du mot de passe
            if (this.tbMdp.Text.Trim() == string.Empty)
            {
                errorProvider.SetError(tbMdp, DruidesClient.Properties.Resources.ENTREZ_MDP);
                blnRetour &= false;
            }
            else
            {
                errorProvider.SetError(tbMdp, "");
                blnRetour &= true;
            }
            return blnRetour;
        }
        /// <summary>
        /// Récupération du OsName
        /// </summary>
        private string GetOsName(OperatingSystem os_info)
        {
            // The key is built as "major.minor": version 6.1 gives "6.1" and "Windows 7", and 10.0
            // gives "10.0" and "Windows 10". Any other pair falls to the default label.
            switch (os_info.Version.Major + "." + os_info.Version.Minor)
            {
                case "5.0":
                    return ("Windows 2000");
                case "5.1":
                    return ("Windows XP");
                case "5.2":
                    return ("Windows 2000");
                case "6.0":
                    return ("Windows Vista");
                case "6.1":
                    return ("Windows 7");
                case "6.2":
                    return ("Windows 8");
                case "6.3":
                    return ("Windows 8.1");
                case "10.0":
                    return ("Windows 10");
                default:
                    return ("Windows Inconnu");
            }
        }
        #endregion

        #region Evenements
        /// <summary>
        /// Stage one of the sign-in. It validates, authenticates, fetches and filters the profiles,
        /// then fills the FINESS combo box and locks the credentials panel. Failures leave the form
        /// in stage one with error marks or a message.
        /// </summary>
        private async void btnConnexion_Click(object sender, EventArgs e)
        {
            
            // Copies the environment from whichever radio button is checked. Load hides the group,
            // so this normally reflects the choice made there. If none is checked, the previous
            // value is kept.
            if (this.rbEnvPROD.Checked) { ConnexionInfos.EnvPmsi = TypeEnv.PROD; }
            else if (this.rbEnvVALID.Checked) { ConnexionInfos.EnvPmsi = TypeEnv.VALID; }
            else if (this.rbEnvDEVEL.Checked) { ConnexionInfos.EnvPmsi = TypeEnv.DEVEL; }

            OperatingSystem os_info = System.Environment.OSVersion;
            string sOSVer = os_info.VersionString;
            string sOSName = GetOsName(os_info);

            try
            {
                // Set inside the try block, so the finally block clears it on every return below,
                // including the early ones.
                this.tokenCnx = true;

                //Je réinitialise les informations en erreur
                this.errorProvider.Clear();
                bool bln = false;
                // On failure the error marks are all that happens; nothing is sent.
                if (ControlerSaisie() == true)
                {
                    DruidesClient.Models.DruidesInfos.ModeHorsLigne = this.cbModeHorsLigne.Checked;
                    // The confirmation appears only when offline mode is checked. Answering No
                    // returns before the wait cursor is shown and before any network call.
                    if (DruidesClient.Models.DruidesInfos.ModeHorsLigne && FlexibleMessageBox.Show("Attention : En mode hors-ligne, les règles de contrôles ne sont pas actualisées.\r\nConfirmez-vous la connexion hors-ligne ?", "ATTENTION : Mode hors-ligne", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        Application.UseWaitCursor = false;
                        return;
                    }
                    // Application-wide wait cursor, reset explicitly on each return path that
                    // follows.
                    Application.UseWaitCursor = true;
                    bln = await ControlerConnexion();
                    if (bln == true)
                    {
                        // The identifier is saved trimmed, and only after a successful
                        // authentication, so Load pre-fills it next time.
                        DruidesClient.Properties.Settings.Default.IdentPlage = this.tbIdent.Text.Trim();
                        DruidesClient.Properties.Settings.Default.Save();
                        bln = await RecupererProfils();
                        if (bln == true)
                        {
                            // Walks the list backwards because RemoveAt shifts the later items
                            // down. Only profiles whose LstChamps holds MCO are kept. All others
                            // are dropped before the combo box is filled.
                            for (int i = Profils.LstProfils.Count - 1; i >= 0; i--)
                            {
                                // Reset for each profile. A profile listing MCO more than once is
                                // still kept only once.
                                bool champMco = false;
                                foreach (Champs champ in Profils.LstProfils[i].LstChamps)
                                {
                                    if (champ == Champs.MCO)
                                    {
                                        champMco = true;
                                    }
                                }

                                if (!champMco)
                                {
                                    Profils.LstProfils.RemoveAt(i);
                                }
                            }

                            // When no profile holds MCO, the form stays in stage one and only a
                            // message is shown.
                            if (Profils.LstProfils == null || Profils.LstProfils.Count == 0)
                            {
                                Application.UseWaitCursor = false;
                                FlexibleMessageBox.Show("Vous n'avez aucun profil");
                                return;
                            }
                            else
                            {
                                // Cleared so that a new login does not add items after those of an
                                // earlier one.
                                this.cbFinessPMSI.Items.Clear();
                                ComboBoxItem<Profil> o = null;
                                foreach (Profil profil in Profils.LstProfils)
                                {
                                    o = new ComboBoxItem<Profil>(profil.Finess, profil.RaisonSociale, profil);
                                    
                                    cbFinessPMSI.Items.Add(o);
                                }

                                //je positionne le finess PMSI automatiquement sur le premier élément
                                if (this.cbFinessPMSI.Items.Count > 0)
                                {
                                    // The previous choice is restored only if its saved text still
                                    // equals, in the same "finess - name" form, a profile in the
                                    // current list. Otherwise the first item is selected.
                                    // ValiderSaisieFinessPmsi later resolves the text through its
                                    // first nine characters.
                                    if (!string.IsNullOrEmpty(Settings.Default.FinessSaisi) && Profils.LstProfils.Find(p => p.Finess + " - " + p.RaisonSociale == Settings.Default.FinessSaisi) != null)
                                    {
                                        this.cbFinessPMSI.Text = Settings.Default.FinessSaisi;
                                    }
                                    else
                                    {
                                        this.cbFinessPMSI.SelectedIndex = 0;
                                    }
                                    // Switches to stage two: FINESS choice on, credentials locked,
                                    // logout available.
                                    this.pnChoixFiness.Enabled = true;
                                    this.btnValiderFiness.Enabled = true;

                                    //On ne peut plus modifier l'identifiant ni le mot de passe tant que l'on a pas fait valider le choix FINESS
                                    this.pnCnxPlage.Enabled = false;
                                    //On active le bouton de déconnexion
                                    this.btnDeconnexion.Enabled = true;

                                    // The net effect of these five lines is that the offline icon
                                    // and DruidesInfos.ModeHorsLigne both end up equal to the
                                    // checkbox state.
                                    this.picModeHorsLigne.Visible = false;
                                    DruidesClient.Models.DruidesInfos.ModeHorsLigne = false;
                                    this.picModeHorsLigne.Visible = this.cbModeHorsLigne.Checked;
                                    this.picModeHorsLigne.Enabled = this.cbModeHorsLigne.Checked;
                                    DruidesClient.Models.DruidesInfos.ModeHorsLigne = this.cbModeHorsLigne.Checked;
                                }
                                else
                                {
                                    Application.UseWaitCursor = false;
                                    FlexibleMessageBox.Show("Vous n'avez pas de profil valide.\r\nVeuillez vous rapprocher du GRIF de votre ARS, de votre AES ou de assistance@editeur.example");
                                    return;
                                }
                            }
                        }
                    }
                    // Reached after success, and also when authentication or the profile fetch
                    // returned false; their errors were already shown.
                    Application.UseWaitCursor = false;
                }
            }
            finally
            {
                this.tokenCnx = false;
            }
        }

        /// <summary>
        /// Stage two. It stores the selected profile and the encrypted credentials, loads the
        /// shared display settings, resets the form to stage one, hides it and opens DruidesUI
        /// modally until DruidesUI is closed.
        /// </summary>
        private void btnValiderFiness_Click(object sender, EventArgs e)
        {
            // Used both for the fallback in the catch block and for reading the two display flags
            // further down.
            DruidesClient.Services.ParamRepertoiresSrv serviceParam = new Services.ParamRepertoiresSrv();
            try
            {
                this.tokenFiness = true;
                //je lance la validation de la saisie des finess
                if (ValiderSaisieFinessPmsi())
                {
                    //Je récupère l'objet profil sélectionné !!! attention se référer à la bonne version
                    ConnexionInfos.SelectedProfil = (cbFinessPMSI.SelectedItem as ComboBoxItem<Profil>).Value;

                    // The saved value is the display text, which btnConnexion_Click compares on
                    // the next login.
                    Settings.Default.FinessSaisi = this.cbFinessPMSI.Text.Trim();

                    Settings.Default.Save();

                    //On incrémente le finess en cours
                    DruidesInfos.FinessPmsi = ConnexionInfos.SelectedProfil.Finess;

                    // Must be set before EncryptString_AES below; Activated passes the key
                    // explicitly when decrypting.
                    SecurityUtilsQuatevia.AesKeyString = TopSecret;


                    FinessUserPwd objFinPwd = null;

                    // CHANGED_FINESS is set by Activated after it restores tbMdp from the stored
                    // credentials, whose password is already RSA-encrypted. That text is reused as
                    // is, while a freshly typed password is RSA-encrypted here.
                    if (ConnexionInfos.TypeDeconnexion == TypeDeconnexion.CHANGED_FINESS)
                    {
                        objFinPwd = new FinessUserPwd(DruidesInfos.FinessPmsi, this.tbIdent.Text, this.tbMdp.Text);
                    }
                    else
                    {
                        objFinPwd = new FinessUserPwd(DruidesInfos.FinessPmsi, this.tbIdent.Text, SecurityUtilsQuatevia.EncryptString_RSA(this.tbMdp.Text));
                    }
                    // Pipeline: object to JSON, then to UTF-8 bytes, then to Base64, then AES.
                    // Activated reverses exactly these steps, so any change here must be mirrored
                    // there.
                    ConnexionInfos.EncodeLoginPwd = SecurityUtilsQuatevia.EncryptString_AES(Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(objFinPwd))));


                    //On récupère les paramètres d'affichage
                    try
                    {
                        // If this throws, the AFFICHE_PARAM flag of the current Windows user is
                        // set to true, which makes ParamUI open below.
                        DruidesInfosSrv.InitDruidesInfos();
                    }
                    catch
                    {
                        //Sinon on affiche l'UI des paramètres
                        ParamRepertoires objRepertoire = serviceParam.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.AFFICHE_PARAM.ToString());
                        objRepertoire.Value = true.ToString();
                        serviceParam.Enregistrer(ref objRepertoire);                        
                    }

                    DruidesInfos.Periode = Settings.Default.Periode;
                    DruidesInfos.Annee = Settings.Default.Annee;

                    DruidesInfosSrv.GetAnnee();

                    //01/02/2015 - integrer periode et anne
                    if (DruidesInfos.Annee != null && DruidesInfos.Annee != String.Empty && DruidesInfos.Periode != null && DruidesInfos.Periode != String.Empty)
                    {
                        // Periode is padded to two digits: "3" becomes "03" and "12" stays "12",
                        // joined to Annee with a dash. If either value is null or empty, the
                        // result is empty.
                        DruidesInfos.AnneePeriode = DruidesInfos.Annee + "-" + DruidesInfos.Periode.PadLeft(2, '0');
                    }
                    else
                    {
                        DruidesInfos.AnneePeriode = string.Empty;
                    }

                    //On supprime la liste des profils
                    Profils.LstProfils.Clear();

                    //On efface les valeurs des champs login/mdp
                    this.tbIdent.Text = string.Empty;
                    // The password text is wiped before the form is hidden, so it does not remain
                    // in the hidden window.
                    this.tbMdp.Text = string.Empty;

                    //On désactive le bloc de choix FINESS
                    this.pnChoixFiness.Enabled = false;
                    this.btnValiderFiness.Enabled = false;
                    //On active à nouveau le bloc de login/mdp
                    this.pnCnxPlage.Enabled = true;
                    //On désactive le bouton de déconnexion
                    this.btnDeconnexion.Enabled = false;
                    this.picModeHorsLigne.Visible = false;

                    // Activated reads this value when the form becomes active again; NONE makes it
                    // do nothing.
                    ConnexionInfos.TypeDeconnexion = TypeDeconnexion.NONE;
                    //On cache la ConnexionUI
                    this.Hide();

                    // Both flags are read per Windows user, and either one being true opens
                    // ParamUI before DruidesUI. A value other than true/false text makes
                    // Convert.ToBoolean throw.
                    string affiche_param = serviceParam.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.AFFICHE_PARAM.ToString()).Value;
                    string checkR = serviceParam.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.CHECK_REPEAT_PARAM.ToString()).Value;
                    if ((!string.IsNullOrEmpty(affiche_param) && Convert.ToBoolean(affiche_param)) ||
                        (!string.IsNullOrEmpty(checkR) && Convert.ToBoolean(checkR)))
                    {

                        ParamUI objParam = new ParamUI();
                        objParam.ShowDialog();

                    }

                    //On affiche la DruidesUI
                    DruidesUI objDruides = new DruidesUI();

                    // ShowDialog blocks until DruidesUI closes. Until then tokenFiness stays true,
                    // and the finally block resets it afterwards.
                    objDruides.ShowDialog();
                    
                }
            }
            finally
            {
                this.tokenFiness = false;
            }

        }

        /// <summary>
        /// Leaves stage two without entering DruidesUI: it clears the shared FINESS and
        /// credentials, empties both text boxes and returns to stage one.
        /// </summary>
        private void btnDeconnexion_Click(object sender, EventArgs e)
        {
            //On réinitialise les ressources partagées
            DruidesInfos.FinessPmsi = string.Empty;
            ConnexionInfos.EncodeLoginPwd = string.Empty;
            ConnexionInfos.TypeDeconnexion = TypeDeconnexion.NONE;

            //On efface les valeurs du combobox FINESS
            this.cbFinessPMSI.SelectedIndex = -1;

            //On supprime la liste des profils
            Profils.LstProfils.Clear();

            //On efface les valeurs des champs login/mdp
            this.tbIdent.Text = string.Empty;
            // The identifier is cleared as well, unlike in Load, which restores the saved one.
            this.tbMdp.Text = string.Empty;

            //On désactive le bloc de choix FINESS
            this.pnChoixFiness.Enabled = false;
            this.btnValiderFiness.Enabled = false;
            //On active à nouveau le bloc de login/mdp
            this.pnCnxPlage.Enabled = true;
            //On désactive le bouton de déconnexion
            this.btnDeconnexion.Enabled = false;
            this.picModeHorsLigne.Visible = false;
            DruidesClient.Models.DruidesInfos.ModeHorsLigne = false;
            // Unchecking the box raises cbModeHorsLigne_CheckedChanged, which enables btnTesterCnx
            // again.
            this.cbModeHorsLigne.Checked = false;
        }

        /// <summary>
        /// Opens the connection settings dialog modally with the current login and password text.
        /// </summary>
        private void lnkParam_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ParamConnexionUI objParamConnexionUI = new ParamConnexionUI()
            {
                login = tbIdent.Text,
                pwd = tbMdp.Text
            };

            objParamConnexionUI.ShowDialog();
        }

        private void ConnexionUI_Load(object sender, EventArgs e)
        {


            // A missing appSettings key concatenates as empty text, so the title still builds.
            this.Text = ConfigurationManager.AppSettings["TitreFenetre"] + " - Version Application : " + ConfigurationManager.AppSettings["DruidesVersion"] + " - " + ConfigurationManager.AppSettings["DruidesKey"];
            (System.Net.WebProxy GetDruidesProxy, bool blnTrue) = DruidesClient.Common.Utils.GetDruidesProxy();

            WebProxy proxy = GetDruidesProxy;
            // The proxy is given to AutoUpdater only when the helper's second value is true;
            // otherwise AutoUpdater keeps its default.
            if(blnTrue) {AutoUpdater.Proxy = proxy; }

            //On décoche l'option d'installer en tant que superutilisateur
            AutoUpdater.RunUpdateAsAdmin = false;
            //On spécifie la taille de la fenêtre
            AutoUpdater.UpdateFormSize = new System.Drawing.Size(1000, 700);
            // The update is made mandatory before Start is called, so the update form opens with
            // these settings.
            AutoUpdater.Mandatory = true;

            //On lance la mise à jour
            AutoUpdater.Start(System.Configuration.ConfigurationManager.AppSettings["UpdateUrl"] ?? "https://mises-a-jour.example/app/Druides2024/DruidesClient/Install/UpdatedDruides2024.xml", null);


            //Je gère la gestion du login et mot de passe
            if (Settings.Default.IdentPlage == "")
            {
                // An empty saved identifier triggers Settings.Upgrade, which pulls values from the
                // settings of an earlier application version.
                Settings.Default.Upgrade();
            }

            this.tbIdent.Text = Settings.Default.IdentPlage;

            //On réinitialise zone de saisi du mot de passe
            this.tbMdp.Text = "";

            //Si l'identifiant de l'utilisateur est renseigné, on se place directement sur la saisie du mot de passe
            if (!string.IsNullOrEmpty(this.tbIdent.Text))
                this.tbMdp.Select();


            // A missing "env" key means PROD. Any other value, DEVEL included, selects VALID:
            // "DEVEL" ends up as TypeEnv.VALID.
            string typeEnv = ConfigurationManager.AppSettings["env"] ?? "PROD";

            //par défaut je choisi l'env PROD
            if (typeEnv == "PROD")
            {
                // The designer already checks PROD, so setting Checked again raises no change
                // event. The explicit assignment to EnvPmsi covers that case.
                this.rbEnvPROD.Checked = true;
                ConnexionInfos.EnvPmsi = TypeEnv.PROD;
            }
            else
            {
                this.rbEnvVALID.Checked = true;
                ConnexionInfos.EnvPmsi = TypeEnv.VALID;
            }

            // Hidden, so the environment comes only from configuration and the user cannot change
            // it.
            this.gbParamEnvPMSI.Visible = false;

            //Je masque le mot de passe avec pour icône l'oeil rouge
            this.picMdp.Image = Resources.ShowPwd;
            this.tbMdp.PasswordChar = '*';

            //Je mets les tooltips
            this.infoBulle.SetToolTip(this.btnDeconnexion, "Se déconnecter");
            this.infoBulle.SetToolTip(this.btnConnexion, Resources.Connexion);
            this.infoBulle.SetToolTip(this.btnValiderFiness, Resources.ValiderFiness);
            this.infoBulle.SetToolTip(this.picMdp, "Afficher le mot de passe");
            this.infoBulle.SetToolTip(this.picModeHorsLigne, Resources.Horsligne); ;

            // Per-user folder under LocalApplicationData, created if it is missing.
            string rebasePath = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Orvane"), "Druides2024");
            if (!System.IO.Directory.Exists(rebasePath))
            {
                System.IO.Directory.CreateDirectory(rebasePath);
            }

            if (System.IO.File.Exists(Path.Combine(Path.GetTempPath(), Cst.Nom_BDD_User)))
            {
                // A user database found in the temp folder overwrites the copy in the local
                // folder, then the temp file is deleted. The temp version therefore wins.
                System.IO.File.Copy(Path.Combine(Path.GetTempPath(), Cst.Nom_BDD_User), Path.Combine(rebasePath, Cst.Nom_BDD_User), true);
                System.IO.File.Delete(Path.Combine(Path.GetTempPath(), Cst.Nom_BDD_User));
            }

            // Both paths are set on every Load, before any profile is chosen.
            DruidesInfos.RepBddUser = rebasePath;
            DruidesInfos.Fichier_BDD_User = System.IO.Path.Combine(DruidesInfos.RepBddUser, Cst.Nom_BDD_User);

        }
        /// <summary>
        /// These handlers run on every change of the radio buttons. btnConnexion_Click re-derives
        /// EnvPmsi from the Checked states anyway before connecting.
        /// </summary>
        private void rbEnvPROD_CheckedChanged(object sender, EventArgs e)
        {
            //je positionne la variable envpmsi à PROD
            ConnexionInfos.EnvPmsi = TypeEnv.PROD;
        }

        private void rbEnvVALID_CheckedChanged(object sender, EventArgs e)
        {
            //je positionne la variable envpmsi à VALID
            ConnexionInfos.EnvPmsi = TypeEnv.VALID;
        }

        private void rbEnvDEVEL_CheckedChanged(object sender, EventArgs e)
        {
            //je positionne la variable envpmsi à DEVEL
            ConnexionInfos.EnvPmsi = TypeEnv.DEVEL;
        }


        private void tbMdp_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Convert.ToChar(Keys.Return) is '\r' (13), the character Enter produces. The async
            // void handler is started and not awaited.
            if (e.KeyChar == Convert.ToChar(Keys.Return) && !this.tokenCnx)
            {
                this.btnConnexion_Click(sender, e);
            }
        }


        private void tbIdent_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Same Enter shortcut from the identifier box, with the same tokenCnx guard.
            if (e.KeyChar == Convert.ToChar(Keys.Return) && !this.tokenCnx)
            {
                this.btnConnexion_Click(sender, e);
            }
        }


        private void tbFinessPMSI_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == Convert.ToChar(Keys.Return) && !this.tokenFiness)
            {
                this.btnValiderFiness_Click(sender, e);
            }
        }

        private void cbFinessPMSI_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyPress tests the character, while KeyDown below tests the key code. tokenFiness
            // stops a nested validation while one is still open.
            if (e.KeyChar == Convert.ToChar(Keys.Return) && !this.tokenFiness)
            {
                this.btnValiderFiness_Click(sender, e);
            }
        }

        private void cbFinessPMSI_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyDown is raised before KeyPress for the same key press.
            if (e.KeyCode == Keys.Return && !this.tokenFiness)
            {
                this.btnValiderFiness_Click(sender, e);
            }
        }

        private void picMdp_Click(object sender, EventArgs e)
        {
            //j'inverse la variable pour le switch
            showMdp = !showMdp;

            //affiche le mdp avec l'oeil barré
            if (showMdp)
            {
                this.picMdp.Image = Resources.HidePwd;
                // The '\0' password character shows the text in clear; '*' below masks it again.
                this.tbMdp.PasswordChar = '\0';
                this.infoBulle.SetToolTip(this.picMdp, "Masquer le mot de passe");
                return;
            }

            //sinon on masque le mdp
            this.picMdp.Image = Resources.ShowPwd;
            this.tbMdp.PasswordChar = '*';
            this.infoBulle.SetToolTip(this.picMdp, "Afficher le mot de passe");

        }

        private void tbMdp_EnabledChanged(object sender, EventArgs e)
        {
            // The eye icon is only visible while the password box is enabled.
            picMdp.Visible = tbMdp.Enabled;
        }

        private void btnTesterCnx_Click(object sender, EventArgs e)
        {
            
            // Cursor.Current changes the cursor only during this synchronous call and is restored
            // at the end.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            // The && short-circuits, so an empty identifier stops the check before the password is
            // looked at, and only one mark appears. The password is RSA-encrypted before being
            // sent, and the returned text is shown as is.
            if (ValiderSaisieIdentPlage() && ValiderSaisieMdpPlage())
                FlexibleMessageBox.Show(Common.Utils.CheckConnection(this.tbIdent.Text, SecurityUtilsQuatevia.EncryptString_RSA(this.tbMdp.Text)), "Contacter Orvane");

            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        private void cbModeHorsLigne_CheckedChanged(object sender, EventArgs e)
        {
            // Testing the connection is disabled while offline mode is checked.
            this.btnTesterCnx.Enabled = !this.cbModeHorsLigne.Checked;
        }

        private void ConnexionUI_Activated(object sender, EventArgs e)
        {
            // CHANGING_FINESS puts the form back into stage two with the credentials restored from
            // EncodeLoginPwd. Switching to CHANGED_FINESS means a later activation does not repeat
            // this, and btnValiderFiness_Click does not encrypt the password again.
            if (ConnexionInfos.TypeDeconnexion == TypeDeconnexion.CHANGING_FINESS)
            {
                // Combo box items are only cleared in btnConnexion_Click, so the profiles of the
                // earlier login are still listed here.
                this.pnChoixFiness.Enabled = true;
                this.btnValiderFiness.Enabled = true;

                //On ne peut plus modifier l'identifiant ni le mot de passe tant que l'on a pas fait valider le choix FINESS
                this.pnCnxPlage.Enabled = false;
                //On active le bouton de déconnexion
                this.btnDeconnexion.Enabled = true;
                this.cbModeHorsLigne.Checked = DruidesInfos.ModeHorsLigne;
                this.picModeHorsLigne.Visible = DruidesInfos.ModeHorsLigne;

                // Exact reverse of the pipeline in btnValiderFiness_Click: AES decrypt with
                // TopSecret, then Base64 decode, then UTF-8, then JSON.
                FinessUserPwd objFinessUser = JsonConvert.DeserializeObject<FinessUserPwd>(this.encoding.GetString(Convert.FromBase64String(SecurityUtilsQuatevia.DecryptString_AES(ConnexionInfos.EncodeLoginPwd, TopSecret))));
                this.tbIdent.Text = objFinessUser.User;
                this.tbMdp.Text = objFinessUser.Password;
                // No item is preselected, so a FINESS has to be chosen again.
                this.cbFinessPMSI.SelectedIndex = -1;
                ConnexionInfos.TypeDeconnexion = TypeDeconnexion.CHANGED_FINESS;
            }
            else if(ConnexionInfos.TypeDeconnexion == TypeDeconnexion.DECONNEXION)
            {
                // The panels were already reset before the form was hidden, so only the selection
                // and the flag need clearing here.
                this.cbFinessPMSI.SelectedIndex = -1;
                ConnexionInfos.TypeDeconnexion = TypeDeconnexion.NONE;
            }

        }
        #endregion
    }
}
