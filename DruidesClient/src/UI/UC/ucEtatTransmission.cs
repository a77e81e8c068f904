using DruidesClient.Models;
using DruidesClient.Properties;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace DruidesClient.UI.UC
{
    public partial class ucEtatTransmission : UserControl
    {
        #region Variables privées
        /// <summary>
        /// Le Conteneur principal des infos bulles
        /// </summary>
        private ToolTip? infoBulle = new();

        /// <summary>
        /// L'état de la transmission
        /// </summary>
        public EtatTransmission EtatTransmission
        {
            // The state is read back from the label text alone, so it only reflects what the
            // setter last wrote. A label showing "Etat TRANS INDISPONIBLE" matches none of the
            // tests and reads back as INDETERMINE.
            get
            {
                if (lblEtatTransmission.Text.Contains("AUTORISEE"))
                {
                    return EtatTransmission.AUTORISEE;
                }
                else if (lblEtatTransmission.Text.Contains("BLOQUEE"))
                {
                    return EtatTransmission.BLOQUEE;
                }
                else if (lblEtatTransmission.Text.Contains("FERMEE"))
                {
                    return EtatTransmission.FERMEE;
                }
                return EtatTransmission.INDETERMINE;
            }
            set
            {
                // Each branch sets the light image, the label text and the light's tooltip
                // together, so the three always agree. Any value not tested here, INDETERMINE
                // included, falls to the grey light with the retry hint.
                if (value == EtatTransmission.AUTORISEE)
                {
                    this.picEtatTransmission.Image = Resources.VoyantVert;
                    this.lblEtatTransmission.Text = "Etat TRANS AUTORISEE";
                    // The light's tooltip goes through the infoBulle field, a separate ToolTip
                    // from the designer's InfoBulle that holds the button tooltips.
                    infoBulle.SetToolTip(this.picEtatTransmission, "La Transmission est autorisée : il n’y a pas d’ "
                        + "ANOMALIE REGLEMENTAIRE BLOQUANTE ou Mentionnée dans le Rapport final");
                }
                else if (value == EtatTransmission.BLOQUEE)
                {
                    this.picEtatTransmission.Image = Resources.VoyantOrange;
                    this.lblEtatTransmission.Text = "Etat TRANS BLOQUEE";
                    infoBulle.SetToolTip(this.picEtatTransmission, "La Transmission est   bloquée à la première ANOMALIE "
                        + "REGLEMENTAIRE BLOQUANTE   à corriger dans le Logiciel PMSI die. Voir le détail Des controles dans le Rapport Final");
                }
                else if (value == EtatTransmission.FERMEE)
                {
                    this.picEtatTransmission.Image = Resources.VoyantRouge;
                    this.lblEtatTransmission.Text = "Etat TRANS FERMEE FATALE";
                    infoBulle.SetToolTip(this.picEtatTransmission, "La Transmission est fermée à l’envoi.Voir détail dans le Rapport final. Renouvelez le Contrôle PMSI depuis le logiciel die");
                }
                else if (value == EtatTransmission.INDISPONIBLE)
                {
                    this.picEtatTransmission.Image = Resources.VoyantGris;
                    this.lblEtatTransmission.Text = "Etat TRANS INDISPONIBLE";
                    infoBulle.SetToolTip(this.picEtatTransmission, "Echec lors de la vérification de l'état de la tranmission - [TRnnn]");
                }
                else
                {
                    this.picEtatTransmission.Image = Resources.VoyantGris;
                    this.lblEtatTransmission.Text = "Etat TRANS INDETERMINEE";
                    infoBulle.SetToolTip(this.picEtatTransmission, "Etat de la Transmission = Indéterminé. Relancez le contrôle cliquez sur le bouton Rafraichir");
                }

            }
        }

        public string TitreFichier
        {
            get { return lblTitreFichier.Text; }
            set { lblTitreFichier.Text = value; }
        }

        /// <summary>
        /// Le type écran PSMI
        /// </summary>
        private TypeFichier typeFichier;

        public TypeFichier TypeFichier
        {
            get { return typeFichier; }
            set { typeFichier = value; }
        }

        /// <summary>
        /// Le chemin du CR Global
        /// </summary>
        private string fichierRapportGlobal;

        /// <summary>
        /// Le rapport global de contrôle
        /// </summary>
        public string FichierRapportGlobal
        {
            get { return fichierRapportGlobal; }
            set { fichierRapportGlobal = value; }
        }

        /// <summary>
        /// Le chemin du Dossier exportDetail 
        ///  ou le fichier exportDétaillé.csv pour les bilans/requetes
        /// </summary>
        private string fichierRapportDetailCsv;

        /// <summary>
        /// Le fichier/répertoire détaillé du contrôle
        /// </summary>
        public string FichierRapportDetailCsv
        {
            get { return fichierRapportDetailCsv; }
            set { fichierRapportDetailCsv = value; }
        }

        #endregion

        #region Evènements
        /// <summary>
        /// Déclenche l'ouverture du Rapport Global des controles
        /// </summary>
        public event EventHandler? btnEditRapportGlobalClick;

        private void picEditCR_Click(object sender, EventArgs e)
        {
            // Subscribers run before the file is opened, so a handler can still set
            // FichierRapportGlobal in time for the check below.
            if (btnEditRapportGlobalClick != null)
            {
                btnEditRapportGlobalClick(this, e);
            }

            // File.Exists is false for a null or empty path, so nothing is opened until a report
            // path has been set.
            if (File.Exists(FichierRapportGlobal))
            {
                // On .NET Framework this path goes through the shell, which opens the report in
                // the application associated with its type.
                Process.Start(FichierRapportGlobal);
            }
        }

        /// <summary>
        /// Déclenche l'ouverture du Rapport Détaillé des controles
        /// </summary>
        public event EventHandler? btnEditRapportDetailClick;

        private void picEditCRDetailCsv_Click(object sender, EventArgs e)
        {
            // Subscribers run first, so they can set FichierRapportDetailCsv before it is tested.
            if (btnEditRapportDetailClick != null)
            {
                btnEditRapportDetailClick(this, e);
            }

            // Ouvrir le dossier du fichier s'il s'agit d'un fichier
            if(File.Exists(FichierRapportDetailCsv))
            {
                // For a file, only its containing folder is opened, not the file itself.
                FileInfo fileInfo = new (FichierRapportDetailCsv);
                Process.Start(fileInfo.DirectoryName);
            }
            // Ouvrir le dossier du premier fichier s'il s'agit d'un répertoire
            else if (Directory.Exists(FichierRapportDetailCsv))
            {
                // Liste des fichiers dans le répertoire
                string[] files = Directory.GetFiles(FichierRapportDetailCsv);

                // An empty directory opens nothing. When it holds files, DirectoryName of the
                // first one is the directory itself, so that directory is opened.
                if (files.Length > 0)
                {
                    FileInfo fileInfo = new(files[0]);
                    Process.Start(fileInfo.DirectoryName);
                }
            }
        }

        /// <summary>
        /// Déclenche Rafraichissement de l'état de la transmission
        /// </summary>
        public event EventHandler? btnRefreshEtatClick;

        private void picRefreshEtat_Click(object sender, EventArgs e)
        {
            // The subscriber runs synchronously, so the button stays disabled for the whole
            // refresh and cannot start a second one meanwhile.
            try
            {
                // Désactiver le bouton pendant le clic de l'utilisateur, pour éviter le double-clic
                // qui rajoute 2 invokes en parrallele ( et entraine des bugs d'affichage,alors qu'un seul invoke a la bonne valeur)
                picRefreshEtat.Enabled = false;

                // If a subscriber throws, the finally still re-enables the button and the
                // exception still propagates to the caller.
                if (btnRefreshEtatClick != null)
                {
                    btnRefreshEtatClick(this, e);
                }
            }
            finally
            {
                // Dans tous les cas, réactiver le bouton à la fin du click de l'utilisateur
                picRefreshEtat.Enabled = true;
            }
           

        }



        #endregion

        /// <summary>
        /// Constructeur
        /// </summary>
        public ucEtatTransmission()
        {
            InitializeComponent();
        }

        private void lblTitreFichier_TextChanged(object sender, EventArgs e)
        {
            // Messages d'aide contextuels sur les buttons
            if (TitreFichier != string.Empty)
            {
                InfoBulle.SetToolTip(this.picEditCR, "Ouvrir le Rapport de Contrôle Global du fichier " + TitreFichier);
                InfoBulle.SetToolTip(this.picEditCRDetailCsv, "Ouvrir Le dossier du Rapport Détaillé du fichier " + TitreFichier);
                InfoBulle.SetToolTip(this.picRefreshEtat, "Re-Vérifier l'Etat du controle Druides pour le fichier " + TitreFichier);
            }
        }
    }
}
