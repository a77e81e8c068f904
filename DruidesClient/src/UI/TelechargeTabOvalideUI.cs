/*
 * Lets the user choose which OVALIDE results to download for the field, category and status
 * currently held in DruidesInfos, then fetches them into a working directory. Load fills the
 * Finess combo from stored transmission URLs and shows, hides or ticks options according to the
 * status; the Finess chosen there feeds every file name and every request. The download button
 * checks that at least one box is ticked and gets the target directory. It then awaits four steps
 * in turn (dashboards, scores, arrêtés de versement, Visual Valo reports), each returning text
 * built from per-file results. That text is joined and shown in one message box.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DruidesClient.Services;
using DruidesClient.Models;
using Microsoft.WindowsAPICodePack.Dialogs;
using DruidesClient.Properties;
using System.IO.Compression;
using JR.Utils.GUI.Forms;
using ApiResponse = IO.Swagger.Models.ApiResponse;

namespace DruidesClient.UI

{
    public partial class TelechargeTabOvalideUI : Form
    {
        /// <summary>
        /// Performs the OVALIDE result downloads; every dashboard, score and arrêté request goes
        /// through its DownLoadResultats overloads.
        /// </summary>
        private readonly ResultatsOvalideSrv _resultSrv;
        /// <summary>
        /// Performs the Visual Valo report downloads, called from both RecupererVisualValo
        /// overloads.
        /// </summary>
        private readonly VisualValoSrv _visualvaloSrv;
        /// <summary>
        /// Directory prefixed to every output file name. It stays empty until the download button
        /// fills it, and an empty value stops the download before any request is made.
        /// </summary>
        private string repTelecharge;
        /// <summary>
        /// Finess used both in file names and as the data Finess sent to the services. It starts as
        /// DruidesInfos.FinessPmsi and then follows the combo selection.
        /// </summary>
        private string finessTab;

        #region Initialisation
        /// <summary>
        /// Both services are supplied by the caller and kept for the whole life of the form.
        /// </summary>
        public TelechargeTabOvalideUI(ResultatsOvalideSrv resultSrv, VisualValoSrv visualValoSrv)
        {
            repTelecharge = string.Empty;
            finessTab = DruidesInfos.FinessPmsi;
            _resultSrv = resultSrv;
            _visualvaloSrv = visualValoSrv;
            // Must run before the switch below, because the label it writes is created here.
            InitializeComponent();

            // Picks a descriptive subtitle for the MCO categories listed; other categories and
            // other fields keep the designer text. The Load handler runs after the constructor and
            // sets the same label to "champ - catégorie", for example "MCO - SEJOURS", so that is
            // the text visible once the form opens.
            if (DruidesInfos.champSelect == Champs.MCO)
            {
                switch (DruidesInfos.categorieSelect)
                {
                    case Categories.SEJOURS:
                        lblSousTitre2.Text = "Séjours MCO (Délégation de gestion)";
                        break;
                    case Categories.RSFACE:
                        lblSousTitre2.Text = "RSF (Données OVALIDE - Délégation de gestion)";
                        break;
                    case Categories.FICHSUP:
                        lblSousTitre2.Text = "Fichiers supplémentaires (Délégation de gestion)";
                        break;
                    case Categories.RSFOQN:
                        lblSousTitre2.Text = "RSF (Données OVALIDE - Ré AM)";
                        break;
                    case Categories.SEJOURS_LAMDA:
                        lblSousTitre2.Text = "Lamda (Délégation de gestion)";
                        break;
                    case Categories.RSFACE_LAMDA:
                        lblSousTitre2.Text = "Lamda (Données OVALIDE - Délégation de gestion)";
                        break;
                    case Categories.FICHSUPOQN:
                        lblSousTitre2.Text = "Fichiers supplémentaires (Ré AM)";
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Runs once when the form is first shown. It builds the Finess list, then makes the option
        /// boxes match the selected status, and it sets the tooltips.
        /// </summary>
        private void TelechargeTabOvalideUI_Load(object sender, EventArgs e)
        {
            // Ends up holding the Dialyse flag of the last entry read in the loop. When several
            // URLs exist, only that last entry decides whether the Visual Valo group is enabled.
            bool dialyse = false;
            lblSousTitre2.Text = DruidesInfos.champSelect.ToString() + " - " + DruidesInfos.categorieSelect.ToString();
            TransmissionUrlSrv TransSrv = new TransmissionUrlSrv();
            System.Collections.Generic.List<TransmissionUrl> lstTranUrl = new System.Collections.Generic.List<TransmissionUrl>();
            // Looks up stored transmission URLs for the current Finess, year, period, field and
            // category. The category string is passed twice, filling two separate key parameters.
            lstTranUrl = TransSrv.ChargerTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee,
                DruidesInfos.Periode, DruidesInfos.champSelect.ToString(), DruidesInfos.categorieSelect.ToString(), DruidesInfos.categorieSelect.ToString());
            // A null or empty lookup falls back to the requested Finess, so the combo always gets
            // at least one item.
            if (lstTranUrl == null || lstTranUrl.Count == 0)
                this.cbFiness.Items.Add(DruidesInfos.FinessPmsi);
            else
            {
                // Only entries with a non-null, non-empty URL add their data Finess. No duplicate
                // check is made, so two entries with the same FinessData give two identical items.
                foreach (TransmissionUrl tu in lstTranUrl.Where(f => f.Url != null && f.Url != string.Empty))
                {
                    this.cbFiness.Items.Add(tu.FinessData);
                    dialyse = tu.Dialyse;
                }
            }
            //Si pas d'Url avec les Finess Périodes champ catégorie.
            //On ajoute au moins le finess demandé
            if (cbFiness.Items.Count == 0)
                this.cbFiness.Items.Add(DruidesInfos.FinessPmsi);

            // Setting index 0 raises SelectedIndexChanged, which copies the item into finessTab.
            // With only the fallback item, finessTab is set again to DruidesInfos.FinessPmsi.
            cbFiness.SelectedIndex = 0;

            // The arrêtés group is shown only for DGF. Its boxes are also unchecked for any other
            // status, so the hidden options cannot pass the Checked tests in btnTelecharger_Click
            // and TelechargerArreteVersement.
            gbArretVers.Visible = DruidesInfos.statutSelect == Statuts.DGF;
            cbArretVersCSV.Checked = DruidesInfos.statutSelect == Statuts.DGF;
            cbArretVersXLS.Checked = DruidesInfos.statutSelect == Statuts.DGF;

            // The Séjours, Lamda and ACE reports are offered and pre-ticked only for DGF. Qualité
            // and non-valorisés keep their designer state, visible and checked, for every status;
            // these are the two reports TelechargerVisualValo also handles for OQN.
            cbVisualValoSejours.Checked = DruidesInfos.statutSelect == Statuts.DGF;
            cbVisualValoLamdaSej.Checked = DruidesInfos.statutSelect == Statuts.DGF;
            cbVisualValoAce.Checked = DruidesInfos.statutSelect == Statuts.DGF;
            cbVisualValoSejours.Visible = DruidesInfos.statutSelect == Statuts.DGF;
            cbVisualValoLamdaSej.Visible = DruidesInfos.statutSelect == Statuts.DGF;
            cbVisualValoAce.Visible = DruidesInfos.statutSelect == Statuts.DGF;
            // Disabling the group greys out its five boxes and both select-all icons, whatever
            // their check state.
            gbVisualValo.Enabled = !dialyse;

            // Tooltips for the tick-all and untick-all icons of the three groups that have them.
            InfoBulle.SetToolTip(this.pbCheckAllAR, "Cocher tout");
            InfoBulle.SetToolTip(this.pbUncheckAllAR, "Décocher tout");
            InfoBulle.SetToolTip(this.pbCheckAllTabOVALIDE, "Cocher tout");
            InfoBulle.SetToolTip(this.pbUncheckAllTabOVALIDE, "Décocher tout");
            InfoBulle.SetToolTip(this.pbCheckAllVisual, "Cocher tout");
            InfoBulle.SetToolTip(this.pbUncheckAllVisual, "Décocher tout");
        }


        #endregion

        #region Lancement du téléchargement
        /// <summary>
        /// Download handler. For example, with only the CSV dashboard box ticked, a non-empty
        /// directory and an MCO SEJOURS selection, only TelechargerTableauxOvalide makes a request.
        /// The other three steps add empty strings, and the message shows a single creation line.
        /// </summary>
        private async void btnTelecharger_Click(object sender, EventArgs e)
        {
            //Téléchargement des tableaux OVALIDE
            try
            {
                // Collects the text returned by each step. A step returns an empty string when
                // none of its boxes is ticked or the selection is outside what it handles.
                string result = string.Empty;
                // Removes the flags left by an earlier attempt that had no box ticked.
                errorProvider.Clear();
                // At least one of the eleven boxes must be ticked; if none is, the else branch
                // flags every box.
                if (cbTabOvalidFormatCSV.Checked || cbTabOvalidFormatHTML.Checked || cbTabOvalidFormatHTMLMultiple.Checked ||
                    cbScoresJSON.Checked || cbArretVersXLS.Checked || cbArretVersCSV.Checked ||
                    cbVisualValoSejours.Checked || cbVisualValoLamdaSej.Checked || cbVisualValoQualite.Checked || cbVisualValoAce.Checked || cbVisualValoNonValo.Checked)
                {
                    // The target directory comes from DruidesInfosSrv, not from this form's own
                    // RechercheRepTelechargement method.
                    repTelecharge = DruidesInfosSrv.RechercheRepTelechargement();
                    // The wait indicator stays up for the whole sequence; the finally block hides
                    // it on every path.
                    pbWait.Visible = true;

                    //Si un répertoire de travail existe, on lance les téléchargements de résultats OVALIDE
                    if (repTelecharge != string.Empty)
                    {
                        //Tableaux de bord
                        string resdownload = await TelechargerTableauxOvalide();
                        // The steps are awaited one at a time, and each also awaits its own files
                        // one by one. An exception in an early step skips every later step and
                        // goes to the catch.
                        result += resdownload;

                        //Scores
                        resdownload = await TelechargerScores();
                        result += resdownload;

                        //Arrêtés de versement
                        resdownload = await TelechargerArreteVersement();
                        result += resdownload;

                        //Visual valo
                        resdownload = await TelechargerVisualValo();
                        result += resdownload;

                        //Fin des téléchargements
                        pbWait.Visible = false;
                        // Each file line ends with two newlines, one from the Recuperer method and
                        // one added by the step. This leaves a blank line between entries in the
                        // message.
                        FlexibleMessageBox.Show(result, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        pbWait.Visible = false;
                        // An empty directory ends here without any request being made.
                        FlexibleMessageBox.Show("Aucun répertoire de travail trouvé !", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                else
                {
                    // Every box gets the same message. Changing any box whose CheckedChanged
                    // handler calls errorProvider.Clear removes all the flags at once.
                    errorProvider.SetError(cbTabOvalidFormatHTML, "Veuillez cocher la case qui vous intéresse !");
                    errorProvider.SetError(cbTabOvalidFormatHTMLMultiple, "Veuillez cocher la case qui vous intéresse !");
                    errorProvider.SetError(cbTabOvalidFormatCSV, "Veuillez cocher la case qui vous intéresse !");
                    errorProvider.SetError(cbScoresJSON, "Veuillez cocher la case qui vous intéresse !");
                    errorProvider.SetError(cbArretVersXLS, "Veuillez cocher la case qui vous intéresse !");
                    errorProvider.SetError(cbArretVersCSV, "Veuillez cocher la case qui vous intéresse !");
                    errorProvider.SetError(cbVisualValoSejours, "Veuillez cocher la case qui vous intéresse !");
                    errorProvider.SetError(cbVisualValoLamdaSej, "Veuillez cocher la case qui vous intéresse !");
                    errorProvider.SetError(cbVisualValoAce, "Veuillez cocher la case qui vous intéresse !");
                    errorProvider.SetError(cbVisualValoQualite, "Veuillez cocher la case qui vous intéresse !");
                    errorProvider.SetError(cbVisualValoNonValo, "Veuillez cocher la case qui vous intéresse !");
                }
            }
            catch (Exception ex)
            {
                // Shows a generic message, then rethrows. Because this handler is async void, the
                // rethrown exception is raised on the UI synchronization context rather than
                // returned to a caller.
                FlexibleMessageBox.Show("Téléchargement impossible, une erreur est survenue !", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Error);
                throw ex;
            }
            finally
            {
                // Runs after success, after the empty-directory branch and after the catch, so the
                // indicator never stays visible once the handler ends.
                pbWait.Visible = false;
            }
        }

        /// <summary>
        /// Clears every validation flag set by btnTelecharger_Click, not only the flag on this box.
        /// </summary>
        private void cbTabOvalideHTML_CheckedChanged(object sender, EventArgs e)
        {
            errorProvider.Clear();
        }

        private void cbTabOvalidFormatHTMLMultiple_CheckedChanged(object sender, EventArgs e)
        {
            errorProvider.Clear();
        }

        private void cbTabOvalideCSV_CheckedChanged(object sender, EventArgs e)
        {
            errorProvider.Clear();
        }

        private void cbScoresJSON_CheckedChanged(object sender, EventArgs e)
        {
            errorProvider.Clear();
        }

        private void cbArretVersXLS_CheckedChanged(object sender, EventArgs e)
        {
            errorProvider.Clear();
        }

        private void cbArretVersCSV_CheckedChanged(object sender, EventArgs e)
        {
            errorProvider.Clear();
        }

        private void cbVisualValoSejours_CheckedChanged(object sender, EventArgs e)
        {
            errorProvider.Clear();
        }

        private void cbVisualValoQualite_CheckedChanged(object sender, EventArgs e)
        {
            errorProvider.Clear();
        }

        private void cbVisualValoAce_CheckedChanged(object sender, EventArgs e)
        {
            errorProvider.Clear();
        }

        private void cbVisualValoLamdaSej_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void cbVisualValoNonValo_CheckedChanged(object sender, EventArgs e)
        {
            errorProvider.Clear();
        }


        #endregion

        #region Fermer la fenêtre
        /// <summary>
        /// Disposing the form closes and destroys its window. The designer's Dispose override also
        /// disposes the components container that owns the error provider and tooltip.
        /// </summary>
        private void btnQuitter_Click(object sender, EventArgs e)
        {
            Dispose();
        }

        /// <summary>
        /// Keeps finessTab in step with the combo. The item's ToString text is what goes into file
        /// names and requests.
        /// </summary>
        private void cbFiness_SelectedIndexChanged(object sender, EventArgs e)
        {
            finessTab = cbFiness.SelectedItem.ToString();
        }

        /// <summary>
        /// Only visible boxes are ticked, so options hidden for statuses other than DGF stay
        /// unchecked and cannot add downloads.
        /// </summary>
        private void pbCheckAllVisual_Click(object sender, EventArgs e)
        {
            if (cbVisualValoSejours.Visible)
                cbVisualValoSejours.Checked = true;
            if (cbVisualValoAce.Visible)
                cbVisualValoAce.Checked = true;
            if (cbVisualValoLamdaSej.Visible)
                cbVisualValoLamdaSej.Checked = true;
            if (cbVisualValoQualite.Visible)
                cbVisualValoQualite.Checked = true;
            if (cbVisualValoNonValo.Visible)
                cbVisualValoNonValo.Checked = true;
        }

        /// <summary>
        /// Same visibility rule as pbCheckAllVisual_Click, but it unticks.
        /// </summary>
        private void pbUncheckAllVisual_Click(object sender, EventArgs e)
        {
            if (cbVisualValoSejours.Visible)
                cbVisualValoSejours.Checked = false;
            if (cbVisualValoAce.Visible)
                cbVisualValoAce.Checked = false;
            if (cbVisualValoLamdaSej.Visible)
                cbVisualValoLamdaSej.Checked = false;
            if (cbVisualValoQualite.Visible)
                cbVisualValoQualite.Checked = false;
            if (cbVisualValoNonValo.Visible)
                cbVisualValoNonValo.Checked = false;
        }

        /// <summary>
        /// This form never hides the three dashboard boxes, so in practice this ticks all of them.
        /// </summary>
        private void pbCheckAllTabOVALIDE_Click(object sender, EventArgs e)
        {
            if (cbTabOvalidFormatHTML.Visible)
                cbTabOvalidFormatHTML.Checked = true;
            if (cbTabOvalidFormatHTMLMultiple.Visible)
                cbTabOvalidFormatHTMLMultiple.Checked = true;
            if (cbTabOvalidFormatCSV.Visible)
                cbTabOvalidFormatCSV.Checked = true;
        }

        private void pbUncheckAllTabOVALIDE_Click(object sender, EventArgs e)
        {
            if (cbTabOvalidFormatHTML.Visible)
                cbTabOvalidFormatHTML.Checked = false;
            if (cbTabOvalidFormatHTMLMultiple.Visible)
                cbTabOvalidFormatHTMLMultiple.Checked = false;
            if (cbTabOvalidFormatCSV.Visible)
                cbTabOvalidFormatCSV.Checked = false;
        }

        /// <summary>
        /// These boxes sit in gbArretVers, which is hidden for statuses other than DGF. Visible
        /// reports false for a child of a hidden group, so nothing changes then.
        /// </summary>
        private void pbCheckAllAR_Click(object sender, EventArgs e)
        {
            if (cbArretVersXLS.Visible)
                cbArretVersXLS.Checked = true;
            if (cbArretVersCSV.Visible)
                cbArretVersCSV.Checked = true;
        }

        private void pbUncheckAllAR_Click(object sender, EventArgs e)
        {
            if (cbArretVersXLS.Visible)
                cbArretVersXLS.Checked = false;
            if (cbArretVersCSV.Visible)
                cbArretVersCSV.Checked = false;
        }
        #endregion

        #region Téléchargement des résultats OVALIDE

        /// <summary>
        /// Overload taking a ready URL and output file. Being async void, it returns to the caller
        /// at its first await, and any exception is raised on the synchronization context instead
        /// of reaching the caller.
        /// </summary>
        public async void RecupererResultats(string url, string resFile)
        {
            try
            {
                await _resultSrv.DownLoadResultats(url, resFile);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Downloads one OVALIDE result and turns the service's boolean into a line of text. The id
        /// is sent in lower case (TABOVALIDE becomes "tabovalide"), and the format is shown in
        /// upper case ("html_multi" becomes "HTML_MULTI"). A successful CSV dashboard, for example,
        /// gives "Création du fichier Tableau de bord OVALIDE au format CSV effectuée." followed by
        /// a newline.
        /// </summary>
        public async Task<string> RecupererResultats(string idPeriode, IdResultatOvalide idresultat
            , string typesortie, string resfile, string champ, string statut, string finessData)
        {
            try
            {
                bool status = await _resultSrv.DownLoadResultats(idPeriode, idresultat.ToString().ToLower()
                    , typesortie, resfile, champ, statut, finessData);
                string libelleResult = GetLibelleResultat(idresultat);
                // A false status produces the "non trouvé" line rather than an exception, so the
                // remaining downloads still run.
                if (status)
                    return "Création du fichier " + libelleResult + " au format " + typesortie.ToUpper() + " effectuée." + System.Environment.NewLine;
                else
                    return "Création du fichier " + libelleResult + " au format " + typesortie.ToUpper() + " non trouvé !" + System.Environment.NewLine;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Labels for the three result kinds requested in this form. Any other value gives an empty
        /// string, which leaves a double space in the message.
        /// </summary>
        private string GetLibelleResultat(IdResultatOvalide isresult)
        {
            string result = string.Empty;
            switch (isresult)
            {
                case IdResultatOvalide.TABOVALIDE:
                    result = "Tableau de bord OVALIDE";
                    break;
                case IdResultatOvalide.SCORES:
                    result = "SCORES";
                    break;
                case IdResultatOvalide.ARRETVERS:
                    result = "Arrêtés de versements";
                    break;
            }
            return result;
        }
        #endregion

        #region Téléchargement des Tableaux de bord
        /// <summary>
        /// Fetches up to three dashboard formats, in the order single HTML, multi-file HTML, CSV.
        /// Only MCO is handled. Categories from SEJOURS to RSFACE_LAMDA use the public template
        /// with DGF status, while RSFOQN and FICHSUPOQN use the private template with OQN. The
        /// status sent therefore follows the category, not DruidesInfos.statutSelect.
        /// </summary>
        public async Task<string> TelechargerTableauxOvalide()
        {
            string result = string.Empty;
            try
            {
                if (cbTabOvalidFormatCSV.Checked || cbTabOvalidFormatHTML.Checked || cbTabOvalidFormatHTMLMultiple.Checked)
                {
                    switch (DruidesInfos.champSelect)
                    {
                        case Champs.MCO:
                            switch (DruidesInfos.categorieSelect)
                            {
                                case Categories.SEJOURS:
                                case Categories.RSFACE:
                                case Categories.FICHSUP:
                                case Categories.SEJOURS_LAMDA:
                                case Categories.RSFACE_LAMDA:
                                    if (cbTabOvalidFormatHTML.Checked)
                                    {
                                        // The output path is repTelecharge directly followed by
                                        // the formatted name, built from Finess, year-period,
                                        // category, result id and extension in that order. The
                                        // first download assigns with = because result is still
                                        // empty; the later ones append.
                                        result = await RecupererResultats(DruidesInfos.AnneePeriode
                                            , IdResultatOvalide.TABOVALIDE
                                            , ExtensionFichier.HTML.ToString().ToLower()
                                            , repTelecharge + String.Format(Cst.MCO.NomPubResultOvalidZip, finessTab, DruidesInfos.AnneePeriode
                                                    , DruidesInfos.categorieSelect.ToString(), IdResultatOvalide.TABOVALIDE, ExtensionFichier.HTML)
                                            , Champs.MCO.ToString().ToLower(), Statuts.DGF.ToString().ToLower(), finessTab) + System.Environment.NewLine;
                                    }

                                    if (cbTabOvalidFormatHTMLMultiple.Checked)
                                    {
                                        // Each call's text already ends with a newline, and
                                        // another one is added here.
                                        result += await RecupererResultats(DruidesInfos.AnneePeriode
                                            , IdResultatOvalide.TABOVALIDE
                                            , ExtensionFichier.HTML_MULTI.ToString().ToLower()
                                            , repTelecharge + String.Format(Cst.MCO.NomPubResultOvalidZip, finessTab, DruidesInfos.AnneePeriode
                                                    , DruidesInfos.categorieSelect.ToString(), IdResultatOvalide.TABOVALIDE, ExtensionFichier.HTML_MULTI)
                                            , Champs.MCO.ToString().ToLower(), Statuts.DGF.ToString().ToLower(), finessTab) + System.Environment.NewLine;
                                    }

                                    if (cbTabOvalidFormatCSV.Checked)
                                    {
                                        result += await RecupererResultats(DruidesInfos.AnneePeriode
                                            , IdResultatOvalide.TABOVALIDE
                                            , ExtensionFichier.CSV.ToString().ToLower()
                                            , repTelecharge + String.Format(Cst.MCO.NomPubResultOvalidZip, finessTab, DruidesInfos.AnneePeriode
                                                    , DruidesInfos.categorieSelect.ToString(), IdResultatOvalide.TABOVALIDE, ExtensionFichier.CSV)
                                            , Champs.MCO.ToString().ToLower(), Statuts.DGF.ToString().ToLower(), finessTab) + System.Environment.NewLine;
                                    }
                                    break;
                                case Categories.RSFOQN:
                                case Categories.FICHSUPOQN:
                                    if (cbTabOvalidFormatHTML.Checked)
                                    {
                                        // Same three downloads as the branch above, but with the
                                        // private name template and OQN sent as the status.
                                        result = await RecupererResultats(DruidesInfos.AnneePeriode
                                            , IdResultatOvalide.TABOVALIDE
                                            , ExtensionFichier.HTML.ToString().ToLower()
                                            , repTelecharge + String.Format(Cst.MCO.NomPrivResultOvalidZip, finessTab, DruidesInfos.AnneePeriode
                                                    , DruidesInfos.categorieSelect.ToString(), IdResultatOvalide.TABOVALIDE, ExtensionFichier.HTML)
                                            , Champs.MCO.ToString().ToLower(), Statuts.OQN.ToString().ToLower(), finessTab) + System.Environment.NewLine;
                                    }

                                    if (cbTabOvalidFormatHTMLMultiple.Checked)
                                    {
                                        result += await RecupererResultats(DruidesInfos.AnneePeriode
                                            , IdResultatOvalide.TABOVALIDE
                                            , ExtensionFichier.HTML_MULTI.ToString().ToLower()
                                            , repTelecharge + String.Format(Cst.MCO.NomPrivResultOvalidZip, finessTab, DruidesInfos.AnneePeriode
                                                    , DruidesInfos.categorieSelect.ToString(), IdResultatOvalide.TABOVALIDE, ExtensionFichier.HTML_MULTI)
                                            , Champs.MCO.ToString().ToLower(), Statuts.OQN.ToString().ToLower(), finessTab) + System.Environment.NewLine;
                                    }

                                    if (cbTabOvalidFormatCSV.Checked)
                                    {
                                        result += await RecupererResultats(DruidesInfos.AnneePeriode
                                            , IdResultatOvalide.TABOVALIDE
                                            , ExtensionFichier.CSV.ToString().ToLower()
                                            , repTelecharge + String.Format(Cst.MCO.NomPrivResultOvalidZip, finessTab, DruidesInfos.AnneePeriode
                                                    , DruidesInfos.categorieSelect.ToString(), IdResultatOvalide.TABOVALIDE, ExtensionFichier.CSV)
                                            , Champs.MCO.ToString().ToLower(), Statuts.OQN.ToString().ToLower(), finessTab) + System.Environment.NewLine;
                                    }
                                    break;
                                default:
                                    break;
                            }
                            break;
                        default:
                            break;
                    }
                }
                // Empty when no dashboard box is ticked or the field or category is not handled.
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Téléchargement des Scores
        /// <summary>
        /// At most one scores file, in JSON. The category is mapped to a template and status the
        /// same way as for dashboards, using the Json name templates.
        /// </summary>
        public async Task<string> TelechargerScores()
        {
            string result = string.Empty;
            try
            {
                if (cbScoresJSON.Checked)
                {
                    switch (DruidesInfos.champSelect)
                    {
                        case Champs.MCO:
                            switch (DruidesInfos.categorieSelect)
                            {
                                case Categories.SEJOURS:
                                case Categories.RSFACE:
                                case Categories.FICHSUP:
                                case Categories.SEJOURS_LAMDA:
                                case Categories.RSFACE_LAMDA:
                                    // Public categories use NomPubResultOvalidJson and send DGF.
                                    result = await RecupererResultats(DruidesInfos.AnneePeriode, IdResultatOvalide.SCORES
                                        , ExtensionFichier.JSON.ToString().ToLower()
                                        , repTelecharge + String.Format(Cst.MCO.NomPubResultOvalidJson, finessTab, DruidesInfos.AnneePeriode
                                                , DruidesInfos.categorieSelect.ToString(), IdResultatOvalide.SCORES, ExtensionFichier.JSON)
                                        , Champs.MCO.ToString().ToLower(), Statuts.DGF.ToString().ToLower(), finessTab) + System.Environment.NewLine;
                                    break;
                                case Categories.RSFOQN:
                                case Categories.FICHSUPOQN:
                                    // RSFOQN and FICHSUPOQN use NomPrivResultOvalidJson and send
                                    // OQN.
                                    result = await RecupererResultats(DruidesInfos.AnneePeriode, IdResultatOvalide.SCORES
                                        , ExtensionFichier.JSON.ToString().ToLower()
                                        , repTelecharge + String.Format(Cst.MCO.NomPrivResultOvalidJson, finessTab, DruidesInfos.AnneePeriode
                                                , DruidesInfos.categorieSelect.ToString(), IdResultatOvalide.SCORES, ExtensionFichier.JSON)
                                        , Champs.MCO.ToString().ToLower(), Statuts.OQN.ToString().ToLower(), finessTab) + System.Environment.NewLine;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        default:
                            break;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Téléchargement des Arrêté de versement
        /// <summary>
        /// Downloads the arrêtés de versement in XLS and then CSV, mapping categories to public or
        /// private templates and DGF or OQN status as the other result steps do. Load unchecks and
        /// hides both boxes outside DGF, so for other statuses this normally returns an empty
        /// string.
        /// </summary>
        public async Task<string> TelechargerArreteVersement()
        {
            string result = string.Empty;
            try
            {
                if (cbArretVersXLS.Checked || cbArretVersCSV.Checked)
                {
                    switch (DruidesInfos.champSelect)
                    {
                        case Champs.MCO:
                            switch (DruidesInfos.categorieSelect)
                            {
                                case Categories.SEJOURS:
                                case Categories.RSFACE:
                                case Categories.FICHSUP:
                                case Categories.SEJOURS_LAMDA:
                                case Categories.RSFACE_LAMDA:
                                    if (cbArretVersXLS.Checked)
                                    {
                                        // The XLS and CSV files use separate name templates,
                                        // NomPubResultOvalidXls and NomPubResultOvalidCsv.
                                        result = await RecupererResultats(DruidesInfos.AnneePeriode, IdResultatOvalide.ARRETVERS
                                            , ExtensionFichier.XLS.ToString().ToLower()
                                            , repTelecharge + String.Format(Cst.MCO.NomPubResultOvalidXls, finessTab, DruidesInfos.AnneePeriode
                                                    , DruidesInfos.categorieSelect.ToString(), IdResultatOvalide.ARRETVERS, ExtensionFichier.XLS)
                                            , Champs.MCO.ToString().ToLower(), Statuts.DGF.ToString().ToLower(), finessTab) + System.Environment.NewLine;
                                    }

                                    if (cbArretVersCSV.Checked)
                                    {
                                        result += await RecupererResultats(DruidesInfos.AnneePeriode, IdResultatOvalide.ARRETVERS
                                             , ExtensionFichier.CSV.ToString().ToLower()
                                             , repTelecharge + String.Format(Cst.MCO.NomPubResultOvalidCsv, finessTab, DruidesInfos.AnneePeriode
                                                     , DruidesInfos.categorieSelect.ToString(), IdResultatOvalide.ARRETVERS, ExtensionFichier.CSV)
                                             , Champs.MCO.ToString().ToLower(), Statuts.DGF.ToString().ToLower(), finessTab) + System.Environment.NewLine;
                                    }
                                    break;
                                case Categories.RSFOQN:
                                case Categories.FICHSUPOQN:
                                    if (cbArretVersXLS.Checked)
                                    {
                                        result = await RecupererResultats(DruidesInfos.AnneePeriode, IdResultatOvalide.ARRETVERS
                                            , ExtensionFichier.XLS.ToString().ToLower()
                                            , repTelecharge + String.Format(Cst.MCO.NomPrivResultOvalidXls, finessTab, DruidesInfos.AnneePeriode
                                                    , DruidesInfos.categorieSelect.ToString(), IdResultatOvalide.ARRETVERS, ExtensionFichier.XLS)
                                            , Champs.MCO.ToString().ToLower(), Statuts.OQN.ToString().ToLower(), finessTab) + System.Environment.NewLine;
                                    }

                                    if (cbArretVersCSV.Checked)
                                    {
                                        result += await RecupererResultats(DruidesInfos.AnneePeriode, IdResultatOvalide.ARRETVERS
                                             , ExtensionFichier.CSV.ToString().ToLower()
                                             , repTelecharge + String.Format(Cst.MCO.NomPrivResultOvalidXls, finessTab, DruidesInfos.AnneePeriode
                                                     , DruidesInfos.categorieSelect.ToString(), IdResultatOvalide.ARRETVERS, ExtensionFichier.CSV)
                                             , Champs.MCO.ToString().ToLower(), Statuts.OQN.ToString().ToLower(), finessTab) + System.Environment.NewLine;
                                    }
                                    break;
                                default:
                                    break;
                            }
                            break;
                        default:
                            break;
                    }
                }
                // Empty when neither format is ticked or the selection is not handled.
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion


        #region Recherche du répertoire de téléchargement

        /// <summary>
        /// Renvoi du répertoire de téléchargement choisi
        /// </summary>
        public void RechercheRepTelechargement()
        {
            //Mode manuel
            if (DruidesInfos.DemandTelecharge)
            {
                // Manual mode asks the user for a folder each time. Any exception from the dialog
                // is shown to the user and not rethrown.
                try
                {
                    var dlgSelectionner = new CommonOpenFileDialog
                    {
                        IsFolderPicker = true,
                        Title = "Support de sauvegarde"
                    };

                    // On cancel, repTelecharge keeps its previous value.
                    if (dlgSelectionner.ShowDialog() == CommonFileDialogResult.Ok)
                    {
                        repTelecharge = dlgSelectionner.FileName;
                    }
                }
                catch (Exception ex)
                {
                    FlexibleMessageBox.Show(ex.Message, "Attention", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            //Mode automatique
            else
            {
                // Automatic mode takes the directory stored in DruidesInfos without asking.
                repTelecharge = DruidesInfos.RepTelecharge;
            }
        }
        #endregion

        #region Téléchargement des Visual Valo
        /// <summary>
        /// Unlike the result steps, this step is driven by DruidesInfos.statutSelect. DGF allows up
        /// to five reports and OQN two; any other status returns an empty string. Names are
        /// formatted from Finess, year and period as separate values, and
        /// DruidesInfos.RepSauvegardeFiness is passed to the service with each request.
        /// </summary>
        public async Task<string> TelechargerVisualValo()
        {
            string result = string.Empty;
            try
            {
                if (DruidesInfos.statutSelect == Statuts.DGF)
                {
                    if (cbVisualValoSejours.Checked)
                    {
                        // Séjours report, requested with the séjour process code and DGF status.
                        result = await RecupererVisualValo(DruidesInfos.AnneePeriode, Cst.MCO.TypeFichierVisualValoSejour
                            , Cst.MCO.CodeTypeProcessSejour, DruidesInfos.RepSauvegardeFiness
                            , repTelecharge + String.Format(Cst.MCO.NomVisualValoSejour, finessTab, DruidesInfos.Annee, DruidesInfos.Periode)
                            , Champs.MCO.ToString().ToLower(), Statuts.DGF.ToString().ToLower(), finessTab) + System.Environment.NewLine;
                    }

                    if (cbVisualValoLamdaSej.Checked)
                    {
                        // Lamda report, with its own file type and process code.
                        result += await RecupererVisualValo(DruidesInfos.AnneePeriode, Cst.MCO.TypeFichierVisualValoSejourLamda
                            , Cst.MCO.CodeTypeProcessSejourLamda, DruidesInfos.RepSauvegardeFiness
                            , repTelecharge + String.Format(Cst.MCO.NomVisualValoSejourLamda, finessTab, DruidesInfos.Annee, DruidesInfos.Periode)
                            , Champs.MCO.ToString().ToLower(), Statuts.DGF.ToString().ToLower(), finessTab) + System.Environment.NewLine;
                    }

                    if (cbVisualValoAce.Checked)
                    {
                        // ACE report, requested with the RSF ACE process code.
                        result += await RecupererVisualValo(DruidesInfos.AnneePeriode, Cst.MCO.TypeFichierVisualValoAce
                            , Cst.MCO.CodeTypeProcessRsfAce, DruidesInfos.RepSauvegardeFiness
                            , repTelecharge + String.Format(Cst.MCO.NomVisualValoAce, finessTab, DruidesInfos.Annee, DruidesInfos.Periode)
                            , Champs.MCO.ToString().ToLower(), Statuts.DGF.ToString().ToLower(), finessTab) + System.Environment.NewLine;
                    }

                    if (cbVisualValoQualite.Checked)
                    {
                        // Under DGF, the Qualité and non-valorisés reports use the séjour process
                        // code. Under OQN, the same two file types use CodeTypeProcessRsfOqn.
                        result += await RecupererVisualValo(DruidesInfos.AnneePeriode, Cst.MCO.TypeFichierVisualValoQualite
                            , Cst.MCO.CodeTypeProcessSejour, DruidesInfos.RepSauvegardeFiness
                            , repTelecharge + String.Format(Cst.MCO.NomVisualValoQualite, finessTab, DruidesInfos.Annee, DruidesInfos.Periode)
                            , Champs.MCO.ToString().ToLower(), Statuts.DGF.ToString().ToLower(), finessTab) + System.Environment.NewLine;
                    }

                    if (cbVisualValoNonValo.Checked)
                    {
                        result += await RecupererVisualValo(DruidesInfos.AnneePeriode, Cst.MCO.TypeFichierVisualValoNonValo
                            , Cst.MCO.CodeTypeProcessSejour, DruidesInfos.RepSauvegardeFiness
                            , repTelecharge + String.Format(Cst.MCO.NomVisualValoNonValo, finessTab, DruidesInfos.Annee, DruidesInfos.Periode)
                            , Champs.MCO.ToString().ToLower(), Statuts.DGF.ToString().ToLower(), finessTab) + System.Environment.NewLine;
                    }

                }
                else if (DruidesInfos.statutSelect == Statuts.OQN)
                {
                    // OQN offers only these two reports. result starts empty, so the first +=
                    // behaves like an assignment.
                    if (cbVisualValoQualite.Checked)
                    {
                        result += await RecupererVisualValo(DruidesInfos.AnneePeriode, Cst.MCO.TypeFichierVisualValoQualite
                            , Cst.MCO.CodeTypeProcessRsfOqn, DruidesInfos.RepSauvegardeFiness
                            , repTelecharge + String.Format(Cst.MCO.NomVisualValoQualite, finessTab, DruidesInfos.Annee, DruidesInfos.Periode)
                            , Champs.MCO.ToString().ToLower(), Statuts.OQN.ToString().ToLower(), finessTab) + System.Environment.NewLine;
                    }

                    if (cbVisualValoNonValo.Checked)
                    {
                        result += await RecupererVisualValo(DruidesInfos.AnneePeriode, Cst.MCO.TypeFichierVisualValoNonValo
                            , Cst.MCO.CodeTypeProcessRsfOqn, DruidesInfos.RepSauvegardeFiness
                            , repTelecharge + String.Format(Cst.MCO.NomVisualValoNonValo, finessTab, DruidesInfos.Annee, DruidesInfos.Periode)
                            , Champs.MCO.ToString().ToLower(), Statuts.OQN.ToString().ToLower(), finessTab) + System.Environment.NewLine;
                    }
                }
                // Joined lines for all reports requested; empty if no applicable box is ticked.
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fire-and-forget overload. Being async void, it returns at its first await, and failures
        /// are raised on the synchronization context instead of reaching a caller.
        /// </summary>
        public async void RecupererVisualValo(string url, string resFile)
        {
            try
            {
                await _visualvaloSrv.DownLoadVisualValo(url, resFile);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Downloads one Visual Valo report and turns the API response into a line of text. Success
        /// requires Status to equal the exact text "True"; any other value, including other letter
        /// cases, counts as failure. On failure the service's Message is appended, giving for
        /// example "Création du fichier Rapport Contrôle qualité non trouvé !", a newline, then
        /// "Message d'erreur : " and that message.
        /// </summary>
        public async Task<string> RecupererVisualValo(string idPeriode, string fileType, string processType,
                                       string repSauvegarde, string resfile, string champ, string statut, string finessData)
        {
            try
            {
                ApiResponse result = await _visualvaloSrv.DownLoadVisualValo(idPeriode, fileType,
                     processType, repSauvegarde, resfile, champ, statut, finessData);
                // The label is looked up with the lower-case status passed in, which matches what
                // GetLibelleVisualValo compares against.
                string libelleVisual = GetLibelleVisualValo(fileType, statut);
                if (result.Status == "True")
                    return "Création du fichier " + libelleVisual + " effectuée." + System.Environment.NewLine;
                else
                    return "Création du fichier " + libelleVisual + " non trouvé !"
                        + System.Environment.NewLine + "Message d'erreur : " + result.Message + System.Environment.NewLine;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Tests run in order and the first match wins. Status is compared with lower-cased enum
        /// names, which is the form every caller in this file passes. For example,
        /// TypeFichierVisualValoNonValo with "oqn" gives the Ré AM label, while the ACE, Qualité
        /// and Lamda types ignore the status.
        /// </summary>
        private string GetLibelleVisualValo(string fileType, string statut)
        {
            if (fileType == Cst.MCO.TypeFichierVisualValoSejour && statut == Statuts.DGF.ToString().ToLower())
                return "Rapport Séjours MCO (Délégation de gestion)";

            if (fileType == Cst.MCO.TypeFichierVisualValoSejour && statut == Statuts.OQN.ToString().ToLower())
                return "Rapport RSF (Données OVALIDE) (Ré AM)";

            if (fileType == Cst.MCO.TypeFichierVisualValoAce)
                return "Rapport RSFAce (Délégation de gestion)";

            if (fileType == Cst.MCO.TypeFichierVisualValoQualite)
                return "Rapport Contrôle qualité";

            if (fileType == Cst.MCO.TypeFichierVisualValoSejourLamda)
                return "Rapport des séjours Lamda (Délégation de gestion)";

            if (fileType == Cst.MCO.TypeFichierVisualValoNonValo && statut == Statuts.DGF.ToString().ToLower())
                return "Rapport des séjours non valorisés (Délégation de gestion)";

            if (fileType == Cst.MCO.TypeFichierVisualValoNonValo && statut == Statuts.OQN.ToString().ToLower())
                return "Rapport des séjours non valorisés (Ré AM)";

            // Unmatched combinations give an empty label, so the message reads "Création du
            // fichier  effectuée." with a double space.
            return string.Empty;
        }
        #endregion
    }
}
