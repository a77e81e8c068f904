using System;
using System.Configuration;
using System.Drawing;
using System.Threading;
using JR.Utils.GUI.Forms;
using DruidesClient.Models;
using static DruidesClient.Models.Cst.MCO;
using DruidesClient.Services;
using DruidesClient.UI.UC;
using ucMco = DruidesClient.UI.UC.ucMco;
using DruidesClient.Properties;
using System.Threading.Tasks;
using System.Windows.Forms;
using DruidesClient.UI.DruidesColor;

namespace DruidesClient.UI
{
    public partial class DruidesUI : Form
    {
        #region attributs UserControl
        private ucMco _ucMco1;

        /// <summary>
        /// Created on first access so every handler shares one instance; it is added to panelMain
        /// only in Afficher_UC_MCO.
        /// </summary>
        private ucMco ucMco1
        {
            get
            {
                if (_ucMco1 == null)
                {
                    _ucMco1 = new ucMco
                    {
                        AutoScroll = true,
                        BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (239)))), ((int) (((byte) (240)))), ((int) (((byte) (255))))),
                        Dock = System.Windows.Forms.DockStyle.Fill,
                        ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (95)))), ((int) (((byte) (88)))), ((int) (((byte) (112))))),
                        Location = new System.Drawing.Point(0, 0),
                        Margin = new System.Windows.Forms.Padding(4),
                        Name = "ucMco1",
                        TabIndex = 0
                    };
                }

                return _ucMco1;
            }
            
        }

        private static TracesUI tracesUI;

        private ucMcoFichsup _ucFichSup;

        /// <summary>
        /// Built lazily on first access like ucMco1.
        /// </summary>
        private ucMcoFichsup UcFichSup
        {
            get
            {
                if (_ucFichSup == null)
                {
                    _ucFichSup = new ucMcoFichsup
                    {
                        AutoScroll = true,
                        BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (239)))), ((int) (((byte) (240)))), ((int) (((byte) (255))))),
                        Dock = System.Windows.Forms.DockStyle.Fill,
                        ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (95)))), ((int) (((byte) (88)))), ((int) (((byte) (112))))),
                        Location = new System.Drawing.Point(0, 0),
                        Margin = new System.Windows.Forms.Padding(4),
                        Name = "UcFichSup",
                        TabIndex = 0
                    };
                }

                return _ucFichSup;
            }
            
        }
        #endregion

        #region attributs
        private readonly SynchronizationContext synchronizationContext;
        private DateTime previousTime;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox cbPeriode;
        private System.Windows.Forms.ComboBox cbAnnee;
        private System.Windows.Forms.Button btnOngletMCO;
        private System.Windows.Forms.Button btnOngletSSR;
        private System.Windows.Forms.Button btnOngletHAD;
        private System.Windows.Forms.Button btnOngletPSY;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Button btnQuitter;
        private System.Windows.Forms.Button btnResultatsOvalide;
        private System.Windows.Forms.Label lblPeriode;
        private System.Windows.Forms.Button btnSelectMCO;
        private System.Windows.Forms.Button btnSelectSSR;
        private System.Windows.Forms.Button btnSelectHAD;
        private System.Windows.Forms.Button btnSelectPSY;
        private System.Windows.Forms.Button btnParam;
        private System.Windows.Forms.Button btnAPropos;
        private System.Windows.Forms.ToolTip infoBulle;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Button btnValiderDonnees;
        private System.Windows.Forms.Button btnDeconnexion;
        private System.Windows.Forms.Timer timer1;
        private DruidesColorExtenderProvider druidesColorExtenderProvider1;
        private System.Windows.Forms.Panel panelAnneePeriode;
        private System.Windows.Forms.Button btnTraces;
        private System.Windows.Forms.Panel panelBouton;
        private System.Windows.Forms.CheckBox chkPeriodeTestM0;
        private System.Windows.Forms.Button btnChgFiness;
        #endregion

        #region methodes

        public DruidesUI()
        {
            previousTime = DateTime.Now;
            InitializeComponent();
            // Captured after InitializeComponent, on the UI thread that builds the form.
            synchronizationContext = SynchronizationContext.Current;
        }

        

        /// <summary>
        /// gère l'affichage sécurisé de l'UC MCO
        /// </summary>
        private void Afficher_UC_MCO()
        {
            panelMain.Controls.Add(ucMco1);
            ucMco1.RechargerLoad();
            ucMco1.Visible = true;
            btnOngletMCO.Visible = true;
            btnSelectMCO.Visible = true;
        }

        /// <summary>
        /// renseigne les deux dernières années
        /// </summary>
        public void RenseigneAnnee()
        {
            try
            {
                cbAnnee.Items.Add(DruidesInfos.Annee);
                cbAnnee.Items.Add(DruidesInfos.AnneePrecedente);
                // Selecting an item raises cbAnnee_SelectedIndexChanged, which saves the setting
                // and rebuilds AnneePeriode. If the saved year is not one of the two entries,
                // nothing is selected.
                cbAnnee.SelectedItem = Settings.Default.Annee;
            }
            catch (Exception ex)
            {
                // Only the message and the inner exception of the caught error are kept; its own
                // stack trace is lost.
                throw new Exception($"Impossible de renseigner la liste des Années :" + Environment.NewLine + ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// alimente les périodes 
        /// </summary>
        public void RenseignePeriode()
        {
            try
            {
                foreach (string periode in DruidesInfosSrv.GetPeriodesListe())
                {
                    cbPeriode.Items.Add(periode);
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"Controler l'alimentation de la classe : ListePeriode" + Environment.NewLine + ex.Message, ex.InnerException);
                
            }
        }

        /// <summary>
        /// permet de connaitre l'année sélectionner
        /// </summary>
        /// <param name="cbAnnee"></param>
        /// <returns></returns>
        public string RenvoiAnnee(ComboBox cbAnnee)
        {
            string an = cbAnnee.Text;

            //si aucune sélection d'années retourner périodes en cours
            if (cbAnnee.SelectedIndex < 0)
            {
                // With no selection the first entry, the current year as added by RenseigneAnnee,
                // is returned; throws if the list is empty.
                return cbAnnee.Items[0].ToString();
            }

            // IndexOf returns -1 for text typed into the box that is not an item, and indexing
            // with -1 then throws.
            return cbAnnee.Items[cbAnnee.Items.IndexOf(an)].ToString();
        }
        /// <summary>
        /// permet de connaitre la période qui a été sélectionné
        /// </summary>
        /// <param name="cbPeriode"></param>
        /// <returns>la période en cours</returns>
        public string RenvoiPer(ComboBox cbPeriode)
        {
            string item = cbPeriode.Text;
            //si aucune sélection retourner périodes en cours
            if (cbPeriode.SelectedIndex < 0)
                return "00";

            // The last entry of the list stands for the test period and maps to "00" like an empty
            // selection; other entries map to their 1-based position, e.g. index 2 gives "3".
            if (cbPeriode.SelectedIndex == cbPeriode.Items.Count - 1)
            {
                return "00";
            }

            // The result is not zero-padded, so the third entry gives "3", not "03".
            return (cbPeriode.Items.IndexOf(item) + 1).ToString();
        }

        /// <summary>
        /// Méthode d'acceptation ou non de la saisie.
        /// </summary>
        /// <returns>boolean correspondant à une saisie valide ou non</returns>
        public bool ControlerSaisie()
        {
            bool result = true;

            errorProvider.Clear();
            // Only the acute-care field has entry checks; the other fields rely on the period and
            // year checks below.
            switch (DruidesInfos.champSelect)
            {
                case Champs.MCO:
                    result &= ucMco1.ValiderSaisies();
                    break;
                case Champs.SSR:
                    break;
                case Champs.PSY:
                    break;
                case Champs.HAD:
                    break;
            }

            // Both combos are always checked, so every missing choice gets its error icon at once,
            // not just the first.
            if (cbPeriode.SelectedIndex == -1)
            {
                errorProvider.SetError(cbPeriode, "Veuillez choisir une période");
                result = false;
            }

            if (cbAnnee.SelectedIndex == -1)
            {
                errorProvider.SetError(cbAnnee, "Veuillez choisir une année");
                result = false;
            }

            return result;
        }

        /// <summary>
        /// méthode gère la cascade d'action de la méthode 
        /// globale de contrôle
        /// </summary>
        /// <param name="anneeperiode"></param>
        /// <param name="finessData"></param>
        /// <returns></returns>
        public async Task Valider(string anneeperiode, string finessData)
        {
            try
            {
                bool isAvailable = false;
                // Polls until the pipeline for this year, period and facility is available,
                // waiting between tries; there is no retry limit, so the task runs until it
                // becomes available or an exception is thrown.
                while (!isAvailable)
                {
                    if (await DruidesInfosSrv.isAvailablePipeLineFinesses(anneeperiode, finessData))
                    {
                        DruidesControlerController.ValidationData(finessData);
                        DruidesInfos.ResultOvalideSrv = new ValidationValoSrv();
                        isAvailable = true;
                    }
                    else
                    {
                        await DruidesControlerController.wait20Seconds();
                    }
                }
            }
            catch (Exception ex)
            {
                // Not awaited, so the message box can appear before the buttons are re-enabled.
                GererAccessibiliteBoutons(true, true, EtatTraitement.INDETERMINE);
                FlexibleMessageBox.Show(ex.Message + "Le contrôle ne peut pas être réalisé", "Validation des données", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Méthode d'initialisation de la période
        /// </summary>
        private void InitPeriode()
        {
            DruidesInfos.Periode = Settings.Default.Periode;
            if (DruidesInfos.Periode == "0")
            {
                DruidesInfos.PeriodeForM0 = Settings.Default.PeriodeForM0;
                if (DruidesInfos.PeriodeForM0 == null || string.IsNullOrEmpty(DruidesInfos.PeriodeForM0))
                {
                    DruidesInfos.PeriodeForM0 = "1";
                }

                // "1" (January) only applies when no saved test period exists; the saved setting
                // holds a month number such as "03", which selects index 2.
                cbPeriode.SelectedIndex = Convert.ToInt32(DruidesInfos.PeriodeForM0) - 1;
                chkPeriodeTestM0.Checked = true;
            }
            else
            {
                // Periode is a 1-based month number stored as text: "04" selects index 3. A value
                // outside the list range makes SelectedIndex throw.
                cbPeriode.SelectedIndex = Convert.ToInt32(DruidesInfos.Periode) - 1;
            }

            DruidesInfos.PeriodeLibelle = cbPeriode.Text;
            // Builds the key as year, dash, two-digit period, e.g. "2024" and "4" give
            // "2024-04"; the test period "0" gives "2024-00".
            DruidesInfos.AnneePeriode = DruidesInfos.Annee + "-" + DruidesInfos.Periode.PadLeft(2, '0');
        }

        /// <summary>
        /// Méthode d'initialisation de la période quand on passe en simul avec le checkbox et ça remet ce qu'il faut pour que ça fonctionne
        /// Dans l'objectif d'être repasser en simulation pour une autre période si besoin
        /// </summary>
        private void InitPeriodeForM0()
        {
            // Unlike InitPeriode, this only restores the period values and never touches the combo
            // box, so it can run before the period list is filled.
            DruidesInfos.Periode = Settings.Default.Periode;
            if (DruidesInfos.Periode == "0")
            {
                DruidesInfos.PeriodeForM0 = Settings.Default.PeriodeForM0;
                if (DruidesInfos.PeriodeForM0 == null || string.IsNullOrEmpty(DruidesInfos.PeriodeForM0))
                {
                    DruidesInfos.PeriodeForM0 = "1";
                }
            }
        }

        /// <summary>
        /// Méthode d'initialisation du timer
        /// </summary>
        private void InitializeTimer()
        {
            timer1.Interval = 30000;
            timer1.Enabled = true;
            timer1.Tick += timer1_Tick;
        }

        /// <summary>
        /// Méthode de refresh toutes les 30 sec qui permet de vérifier si le token doit être rafraichi
        /// S'il l'est, une nouvelle connexion au serveur va permettre de rafraîchir le token
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void timer1_Tick(object sender, EventArgs e)
        {
            DateTime currentTime = DateTime.Now;
            // Fires every 30 s but refreshes the connection only once 780 s (13 min) have passed
            // since the last refresh; previousTime is reset only after GetConnected completes, so
            // a slow call may let a later tick start a second one.
            if (currentTime - previousTime >= TimeSpan.FromSeconds(780))
            { 
                await ConnexionSrv.GetConnected(false);
                previousTime = DateTime.Now;
            }
        }

        /// <summary>
        /// méthode qui rafraichie la druide en fonction du mode 
        /// MCO, HAD, SRR, PSY
        /// </summary>
        /// <returns></returns>
        public async Task RefreshDruideUI()
        {
            // Loads the shared settings off the UI thread; everything after the await runs back on
            // the UI thread because it touches controls.
            DruidesInfos.ParametrageCommun = await Task.Run(() => new ParametrageCommunDAO().GetData());
            ucMco1.RechargerLoadCache();
            ucMco1.ucMcoEval1.BorderStyle = BorderStyle.None;
            ucMco1.ucMcoEval1.BackColor = DruidesColor.DruidesColor.Bleu.Color;
            ucMco1.ucMcoEval1.ForeColor = DruidesColor.DruidesColor.Blanc.Color;
            // A chained assignment: all eight checkboxes get the same blue background.
            ucMco1.ucMcoEval1.chkEval.BackColor =
                ucMco1.ucMcoEval1.chkEval1.BackColor =
                    ucMco1.ucMcoEval1.chkEval2.BackColor =
                        ucMco1.ucMcoEval1.chkEval3.BackColor =
                            ucMco1.ucMcoEval1.chkEval4.BackColor =
                                ucMco1.ucMcoEval1.chkEval5.BackColor =
                                    ucMco1.ucMcoEval1.chkEval6.BackColor =
                                        ucMco1.ucMcoEval1.chkEval7.BackColor =
                                            DruidesColor.DruidesColor.Bleu.Color;
            ucMco1.pnlAge.Enabled = true;
            ucMco1.lblAge.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            ucMco1.lblAge.ForeColor = System.Drawing.Color.DarkOrange;
            ucMco1.pnlCasemix.Enabled = true;
            ucMco1.lblCasemix.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            ucMco1.lblCasemix.ForeColor = System.Drawing.Color.DarkOrange;
        }

        #endregion

        #region evenements

        /// <summary>
        /// au clique sur le module MCO affichage UC MCO
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOngletMCO_Click(object sender, EventArgs e)
        {
            ucMco1.Visible = true;
            btnSelectMCO.Visible = true;
            DruidesInfos.champSelect = Champs.MCO;
        }

        /// <summary>
        /// au clique sur l'onglet SSR
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOngletSSR_Click(object sender, EventArgs e)
        {
            //permet de désactiver tous les ongletsur barre tout en haut
            btnSelectMCO.Visible = false;
            btnSelectSSR.Visible = true;
            btnSelectHAD.Visible = false;
            btnSelectPSY.Visible = false;

            DruidesInfos.champSelect = Champs.SSR;
            DruidesInfos.categorieSelect = Categories.AUCUNE;
        }

        /// <summary>
        /// au clique sur l'onglet HAD
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOngletHAD_Click(object sender, EventArgs e)
        {
            btnSelectMCO.Visible = false;
            btnSelectSSR.Visible = false;
            btnSelectHAD.Visible = true;
            btnSelectPSY.Visible = false;

            DruidesInfos.champSelect = Champs.HAD;
            DruidesInfos.categorieSelect = Categories.SEJOURS;
        }

        /// <summary>
        /// au clique sur l'onglet Psy
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOngletPSY_Click(object sender, EventArgs e)
        {
            btnSelectMCO.Visible = false;
            btnSelectSSR.Visible = false;
            btnSelectHAD.Visible = false;
            btnSelectPSY.Visible = true;

            DruidesInfos.champSelect = Champs.PSY;
            DruidesInfos.categorieSelect = Categories.AUCUNE;
        }

        /// <summary>
        /// au clique sur le bouton param
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnParam_Click(object sender, EventArgs e)
        {
            ParamUI paramUi = new ParamUI();
            paramUi.ShowDialog();
        }

        /// <summary>
        /// au clique sur le bouton apropos
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAPropos_Click(object sender, EventArgs e)
        {
            AProposUI apropos = new AProposUI();
            apropos.ShowDialog();
        }
        
        /// <summary>
        /// a l'initialisation du UI Druides
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DruidesUI_Load(object sender, EventArgs e)
        {
            // Window title combines app settings and the facility number; a missing key adds an
            // empty string instead of throwing.
            this.Text = ConfigurationManager.AppSettings["nom"] + " " +
                        ConfigurationManager.AppSettings["version"] + " FINESS : " +
                        DruidesInfos.FinessPmsi + " ("  + ConfigurationManager.AppSettings["env"];

            //renseigne la combo année
            RenseigneAnnee();

            //renseigne la combo période spécifique
            InitPeriodeForM0();

            //affiche l'usercontrol d'accueil
            Afficher_UC_MCO();

            //renseigne la combo période 
            RenseignePeriode();

            //gestion particulière si on retrouve les paramètres horslignes
            InitPeriode();

            //désactive si mode hors-ligne les boutons résultats OVALIDE et validation des données
            btnResultatsOvalide.Enabled = !DruidesInfos.ModeHorsLigne;
            btnValiderDonnees.Enabled = !DruidesInfos.ModeHorsLigne;
            if (chkPeriodeTestM0.Checked)
            {
                chkPeriodeTestM0.BackColor = Color.DarkOrange;
                panelAnneePeriode.BackColor = Color.DarkOrange;
            }
            else
            {
                chkPeriodeTestM0.BackColor = DruidesColor.DruidesColor.Bleu.Color;
                panelAnneePeriode.BackColor = DruidesColor.DruidesColor.Bleu.Color;
            }
            infoBulle.SetToolTip(btnParam, "Paramètres de l'application");
            infoBulle.SetToolTip(btnAPropos, "A propos de l'application");
            infoBulle.SetToolTip(btnDeconnexion, "Déconnexion");
            infoBulle.SetToolTip(btnChgFiness, "Changement de FINESS");
            infoBulle.SetToolTip(btnTraces, "Consulter les traces");
            // Not awaited, because the Load handler is synchronous; exceptions from the refresh
            // are not observed here.
            RefreshDruideUI();
        }

        //sur le changement d'année
        private void cbAnnee_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Throws if the selection is cleared, because SelectedItem is then null.
            DruidesInfos.Annee = cbAnnee.SelectedItem.ToString();
            Settings.Default.Annee = DruidesInfos.Annee;
            Settings.Default.Save();
            DruidesInfos.AnneePeriode = DruidesInfos.Annee + "-" + DruidesInfos.Periode.PadLeft(2, '0');
        }

        /// <summary>
        /// enregistre la période choisie
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void cbPeriode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same saved period: only the metadata is reloaded. Otherwise the control dates are
            // reinitialised before the screen is refreshed.
            if (Settings.Default.Periode == DruidesInfos.Periode)
            {
                ucMco1.InitializeMeta();
                await RefreshDruideUI();
            }
            else
            {
                await InitializeDateControles();
                await RefreshDruideUI();
            }
        }

        /// <summary>
        /// Applique tout le contrôle et affiche la vue d'analyse contextuelle de validité
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnResultatsOvalide_Click(object sender, EventArgs e)
        {
            if (DruidesInfosSrv.ValiderParamRep(true, true, false, true))
            {
                TelechargeTabOvalideUI tabOvalideUi = new TelechargeTabOvalideUI(DruidesInfos.ResultOvalideSrv, DruidesInfos.VisualValoSrv);
                tabOvalideUi.ShowDialog();
            }
        }

        /// <summary>
        /// applique tout le contrôle et lance l'affichage des données
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void btnValiderDonnees_Click(object sender, EventArgs e)
        {
            await DruidesInfosSrv.OpenFileTxtGpmeta();
        }

        /// <summary>
        /// Quand on quitte le mode Druide
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnQuitter_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// fermeture de l'UI ( retourne sur l'accueil)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DruidesUI_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The home form is looked up by name; if it is not open the indexer returns null and
            // Dispose throws.
            Application.OpenForms["ConnexionUI"].Dispose();
        }
        /// <summary>
        /// au clique sur le bouton déconnexion
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDeconnexion_Click(object sender, EventArgs e)
        {
            // Refused while a token check is running, so the session is not cleared in the middle
            // of that check.
            if (!DruidesInfos.TokenControleEnCours)
            {
                DruidesInfos.FinessPmsi = string.Empty;
                DruidesInfos.categorieSelect = Categories.AUCUNE;
                DruidesInfos.champSelect = Champs.MCO;

                ConnexionInfos.TypeDeconnexion = TypeDeconnexion.DECONNEXION;
                // The stored credentials are cleared only on sign-out; a facility change keeps
                // them.
                ConnexionInfos.EncodeLoginPwd = string.Empty;

                Application.OpenForms["ConnexionUI"].Show();
                // The form is hidden, not closed, so FormClosed does not dispose the home form
                // being shown again.
                this.Hide();

                // tracesUI is static and shared across instances. It is disposed only if visible;
                // a hidden window stays referenced and is reused by btnTraces_Click.
                if (tracesUI != null && tracesUI.Visible)
                {
                    tracesUI.Dispose();
                    tracesUI = null;
                }
            }
            else
            {
                FlexibleMessageBox.Show("Un traitement est en cours. " + Environment.NewLine + "Veuillez repatienter avant toute opération", "Déconnexion",
                    MessageBoxButtons.OK);

            }
        }

        /// <summary>
        /// action appliquer des que l'on change de FINESS
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnChgFiness_Click(object sender, EventArgs e)
        {
            if (!DruidesInfos.TokenControleEnCours)
            {
                DruidesInfos.FinessPmsi = string.Empty;
                DruidesInfos.categorieSelect = Categories.AUCUNE;
                DruidesInfos.champSelect = Champs.MCO;

                ConnexionInfos.TypeDeconnexion = TypeDeconnexion.CHANGING_FINESS;

                Application.OpenForms["ConnexionUI"].Show();
                this.Hide();

                if (tracesUI != null && tracesUI.Visible)
                {
                    tracesUI.Dispose();
                    tracesUI = null;
                }
            }
            else
            {
                FlexibleMessageBox.Show("Un traitement est en cours. " + Environment.NewLine + "Veuillez repatienter avant toute opération", "Changement de FINESS",
                    MessageBoxButtons.OK);

            }
        }

        /// <summary>
        /// méthode qui ouvre l'écran des traces
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTraces_Click(object sender, EventArgs e)
        {
            // One traces window is kept and shown again. If it was closed by the user it may
            // already be disposed and Show would throw.
            if (tracesUI == null)
                tracesUI = new TracesUI();
            tracesUI.Show();
        }

        #endregion

        /// <summary>
        /// libère les ressources utilisées
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components, e.g. the timer; the lazily created user controls
            // are released through panelMain's controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
