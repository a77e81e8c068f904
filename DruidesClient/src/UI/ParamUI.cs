/*
 * A Windows Forms dialog where the user picks the working, backup, report and download folders and
 * the maximum error count, then checks and stores them. On load it fills the fields from
 * DruidesInfos and from per-user settings read through ParamRepertoiresSrv. The folder buttons
 * open a folder picker that writes into read-only text boxes. Saving runs ControlerSaisie, which
 * marks each invalid field with the ErrorProvider. Only when every check passes are the values
 * passed to DruidesInfosSrv.InitRepertoires, the per-user display flag set to False, and the form
 * disposed.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DruidesClient.Models;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace DruidesClient.UI
{
	/// <summary> Défini une fenêtre permettant de paramétrer les répertoires Druides </summary>
	public class ParamUI : Form
	{
		#region Variables privées

		/// <summary>
		/// Created in the constructor. The load handler and the repeat-checkbox handler read and
		/// write per-user key/value entries through it.
		/// </summary>
		private ParamRepertoiresSrv paramSrv;

		private IContainer components;
		private Panel panelRepertoire;
		private Label lblRepTravail;
		private TextBox tbRepTravail;
		private Label lblRepSauv;
		private Label lblRepRapports;
		private TextBox tbRepRapports;
		private TextBox tbRepSauv;
		private Label lblTitre;
		private Button btnEnregistrer;
		private Button btnQuitter;
		/// <summary>
		/// Holds the error icons placed by the validators. It is cleared only after a save in which
		/// every check passed.
		/// </summary>
		private ErrorProvider errorProvider;
		private Button btnOdRepTravail;
		private Button btnOdRepRapports;
		private Button btnOdRepSauv;
		private ToolTip InfoBulle;
		private Button btnInitDefaut;
		private CheckBox cbRepeatParam;
		private GroupBox gbRepertoires;
		private GroupBox gbTelechargement;
		private TextBox tbRepTelecharge;
		private Button btnOdRepTelecharge;
		private Label lblRepTelecharge;
		private CheckBox cbDemandEnregFichier;
		private DruidesColor.DruidesColorExtenderProvider druidesColorExtenderProvider1;
		private GroupBox gbNbErrMax;
		private TextBox tbMaxErr;
		private Label lblNbMaxErr;

		#endregion

		#region ctor

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ParamUI()
		{

			// Assigned before InitializeComponent, so the service already exists when the handlers
			// wired there can run.
			this.paramSrv = new ParamRepertoiresSrv();
			InitializeComponent();
		}

		#endregion ctor

		#region Méthodes protected/publiques

		/// <summary> Permet de contrôler la saisie des données par l'utilisateur </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool ControlerSaisie()
		{
			// Uses & rather than && so every validator runs even after one fails, and each invalid
			// field gets its own icon in one pass. For example, an empty work folder and an empty
			// max count both show errors, and the result is false.
			Boolean res = true;
			res = res & this.ValiderRepertoire(this.tbRepTravail, "de travail");
			res = res & this.ValiderRepertoire(this.tbRepSauv, "de sauvegarde");
			res = res & this.ValiderRepertoire(this.tbRepRapports, "de log");
			res = res & this.ValiderTelechargement();
			res = res & this.ValiderNbMaxErr();
			return res;
		}

		#endregion Méthodes protected/publiques

		#region Méthodes privées

		/// <summary> Permet de valider que le répertoire saisi par l'utilisateur existe et que Druides dispose des droits suffisant pour travailler dedans</summary>
		/// <param name="tb">Textbox saisi par l'utilisateur</param>
		/// <param name="suffixeMsg">Nom du répertoire</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool ValiderRepertoire(TextBox tb, String suffixeMsg)
		{
			// Used only when the box is empty; the other two failures build their own, more
			// specific text.
			var messageErreur = "Veuillez saisir un répertoire " + suffixeMsg;

			if (String.IsNullOrEmpty(tb.Text) != true)
			{
				// Existence is tested before the write test, so a missing folder gets the "does
				// not exist" message rather than the rights message.
				if (Directory.Exists(tb.Text) == false)
				{
					this.errorProvider.SetError(tb, "Le répertoire " + suffixeMsg + " spécifié n'existe pas. Veuillez en saisir un existant.");
					return false;
				}
				else
				{
					if (ParamUI.VerifAuthorisationRep(tb.Text) == false)
					{
						this.errorProvider.SetError(tb, "Le répertoire " + suffixeMsg + " spécifié ne vous autorise pas à travailler dans ce dossier. Veuillez en choisir un différent ou changer les droits du dossier actuel.");
						return false;
					}
				}
			}
			else
			{
				this.errorProvider.SetError(tb, messageErreur);
				return false;
			}
			return true;
		}

		/// <summary> Permet de valider que le répertoire de téléchargement saisi par l'utilisateur existe </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private Boolean ValiderTelechargement()
		{
			// Each branch tests the checkbox again. When "always ask" is checked, none of the
			// three conditions can hold, so the method returns true whatever the download box
			// contains, even an empty path.
			if (this.cbDemandEnregFichier.Checked == false && String.IsNullOrEmpty(this.tbRepTelecharge.Text) == true)
			{
				this.errorProvider.SetError(this.tbRepTelecharge, "Veuillez saisir un répertoire de téléchargement.");
				return false;
			}
			else
			{
				if (this.cbDemandEnregFichier.Checked == false && Directory.Exists(this.tbRepTelecharge.Text) == false)
				{
					this.errorProvider.SetError(this.tbRepTelecharge, "Le répertoire de téléchargement spécifié n'existe pas. Veuillez en saisir un existant.");
					return false;
				}
				else
				{
					if (this.cbDemandEnregFichier.Checked == false && ParamUI.VerifAuthorisationRep(this.tbRepTelecharge.Text) == false)
					{
						this.errorProvider.SetError(this.tbRepTelecharge, "Le répertoire de téléchargement spécifié ne vous autorise pas à travailler dans ce dossier. Veuillez en choisir un différent ou changer les droits du dossier actuel.");
						return false;
					}
				}
			}
			return true;
		}

		/// <summary> Permet de valider que le nombre max d'erreurs est compatible avec le MaxLength de la textbox concernée</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool ValiderNbMaxErr()
		{
			if (String.IsNullOrEmpty(this.tbMaxErr.Text) == true)
			{
				this.errorProvider.SetError(this.tbMaxErr, "Veuillez saisir un nombre max d'erreurs.");
				return false;
			}

			int nbMaxErr;
			// TryParse fails on non-numeric text or a value beyond Int32 range, and <= 0 rejects
			// zero. The upper bound shown in the message comes from MaxLength: with MaxLength 6,
			// 10^6 - 1 gives 999999.
			if (!Int32.TryParse(this.tbMaxErr.Text, out nbMaxErr) || nbMaxErr <= 0)
			{
				this.errorProvider.SetError(this.tbMaxErr, String.Format("Veuillez saisir un nombre max d'erreurs compris entre 1 et {0}", (Math.Pow(10, this.tbMaxErr.MaxLength) -1)));
				return false;
			}

			return true;
		}

		/// <summary>Permet d'initialiser les valeurs des zones correspondant au répertoire</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitZonesRepertoire()
		{
			// Copies the current DruidesInfos values into the fields, overwriting anything typed.
			// The download box and its button are enabled only when "always ask" is off, the same
			// rule as cbDemandEnregFichier_CheckedChanged.
			this.tbRepTravail.Text = DruidesInfos.RepTravail;
			this.tbRepSauv.Text = DruidesInfos.RepSauvegarde;
			this.tbRepRapports.Text = DruidesInfos.RepLog;
			this.cbDemandEnregFichier.Checked = DruidesInfos.DemandTelecharge;
			this.tbRepTelecharge.Enabled = !DruidesInfos.DemandTelecharge;
			this.btnOdRepTelecharge.Enabled = !DruidesInfos.DemandTelecharge;
			this.tbRepTelecharge.Text = DruidesInfos.RepTelecharge;
			this.tbMaxErr.Text = DruidesInfos.NbErrAgregMax.ToString();
		}

		/// <summary>Permet de savoir si Druides possède une autorisation d'écriture sur un répertoire</summary>
		/// <param name="Repertoire">le chemin d'un répertoire</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Boolean VerifAuthorisationRep(String Repertoire)
		{
			//Petit test d'écriture dans le répertoire de travail de Druides avec un fichier bidon pour être sûr d'avoir la permission d'écriture 
			var res = true;
			// A missing directory gives false without any write attempt.
			if (Directory.Exists(Repertoire) == true)
			{
				try
				{
					// FileMode.Create truncates any file already named fichierTest.txt in that
					// folder, and the Delete that follows removes it. The path is joined with a
					// backslash.
					var fs1 = new FileStream(Repertoire + "\\fichierTest.txt", FileMode.Create);
					fs1.Close();
					File.Delete(Repertoire + "\\fichierTest.txt");
				}
				catch (UnauthorizedAccessException)
				{
					res = false;
				}
				catch (Exception e)
				{
					// Any failure, not only access denial, leads to false, for example a locked
					// file or an I/O error.
					e.GetType();
					res = false;
				}
			}
			else
			{
				res = false;
			}
			return res;
		}

		/// <summary>
		/// Builds the layout and attaches every event handler used below. The four folder boxes are
		/// ReadOnly, so only the folder buttons or InitZonesRepertoire change them. tbMaxErr gets
		/// MaxLength 6 and the digit filter.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			this.components = new Container();
			var resources = new ComponentResourceManager(typeof(ParamUI));
			this.panelRepertoire = new Panel();
			this.gbNbErrMax = new GroupBox();
			this.tbMaxErr = new TextBox();
			this.lblNbMaxErr = new Label();
			this.gbTelechargement = new GroupBox();
			this.cbDemandEnregFichier = new CheckBox();
			this.tbRepTelecharge = new TextBox();
			this.btnOdRepTelecharge = new Button();
			this.lblRepTelecharge = new Label();
			this.gbRepertoires = new GroupBox();
			this.tbRepTravail = new TextBox();
			this.tbRepSauv = new TextBox();
			this.btnOdRepRapports = new Button();
			this.tbRepRapports = new TextBox();
			this.btnOdRepSauv = new Button();
			this.lblRepRapports = new Label();
			this.btnOdRepTravail = new Button();
			this.lblRepSauv = new Label();
			this.lblRepTravail = new Label();
			this.btnInitDefaut = new Button();
			this.lblTitre = new Label();
			this.btnEnregistrer = new Button();
			this.btnQuitter = new Button();
			this.errorProvider = new ErrorProvider(this.components);
			this.InfoBulle = new ToolTip(this.components);
			this.cbRepeatParam = new CheckBox();
			this.druidesColorExtenderProvider1 = new DruidesColor.DruidesColorExtenderProvider();
			this.panelRepertoire.SuspendLayout();
			this.gbNbErrMax.SuspendLayout();
			this.gbTelechargement.SuspendLayout();
			this.gbRepertoires.SuspendLayout();
			((ISupportInitialize)this.errorProvider).BeginInit();
			this.SuspendLayout();
			// 
			// panelRepertoire
			// 
			this.panelRepertoire.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.panelRepertoire.BackColor = Color.FromArgb(239, 240, 255);
			this.panelRepertoire.Controls.Add(this.gbNbErrMax);
			this.panelRepertoire.Controls.Add(this.gbTelechargement);
			this.panelRepertoire.Controls.Add(this.gbRepertoires);
			this.panelRepertoire.Controls.Add(this.btnInitDefaut);
			this.panelRepertoire.ForeColor = Color.FromArgb(95, 88, 112);
			this.panelRepertoire.Location = new Point(5, 37);
			this.panelRepertoire.Name = "panelRepertoire";
			this.panelRepertoire.Size = new Size(622, 340);
			this.panelRepertoire.TabIndex = 1;
			// 
			// gbNbErrMax
			// 
			this.gbNbErrMax.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.gbNbErrMax.Controls.Add(this.tbMaxErr);
			this.gbNbErrMax.Controls.Add(this.lblNbMaxErr);
			this.gbNbErrMax.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.gbNbErrMax.Location = new Point(7, 242);
			this.gbNbErrMax.Name = "gbNbErrMax";
			this.gbNbErrMax.Size = new Size(603, 60);
			this.gbNbErrMax.TabIndex = 24;
			this.gbNbErrMax.TabStop = false;
			this.gbNbErrMax.Text = "Agrégation des erreurs";
			// 
			// tbMaxErr
			// 
			this.tbMaxErr.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.tbMaxErr.ForeColor = Color.FromArgb(95, 88, 112);
			this.tbMaxErr.Location = new Point(174, 24);
			this.tbMaxErr.MaxLength = 6;
			this.tbMaxErr.Name = "tbMaxErr";
			this.tbMaxErr.Size = new Size(87, 23);
			this.tbMaxErr.TabIndex = 19;
			this.tbMaxErr.Text = "10000";
			this.tbMaxErr.TextAlign = HorizontalAlignment.Center;
			this.tbMaxErr.KeyPress += new KeyPressEventHandler(this.tbMaxErr_KeyPress);
			// 
			// lblNbMaxErr
			// 
			this.lblNbMaxErr.AutoSize = true;
			this.lblNbMaxErr.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblNbMaxErr.Location = new Point(10, 25);
			this.lblNbMaxErr.Name = "lblNbMaxErr";
			this.lblNbMaxErr.Size = new Size(135, 15);
			this.lblNbMaxErr.TabIndex = 21;
			this.lblNbMaxErr.Text = "Nombre max d'erreurs";
			// 
			// gbTelechargement
			// 
			this.gbTelechargement.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.gbTelechargement.Controls.Add(this.cbDemandEnregFichier);
			this.gbTelechargement.Controls.Add(this.tbRepTelecharge);
			this.gbTelechargement.Controls.Add(this.btnOdRepTelecharge);
			this.gbTelechargement.Controls.Add(this.lblRepTelecharge);
			this.gbTelechargement.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.gbTelechargement.Location = new Point(9, 9);
			this.gbTelechargement.Name = "gbTelechargement";
			this.gbTelechargement.Size = new Size(601, 86);
			this.gbTelechargement.TabIndex = 23;
			this.gbTelechargement.TabStop = false;
			this.gbTelechargement.Text = "Téléchargement";
			// 
			// cbDemandEnregFichier
			// 
			this.cbDemandEnregFichier.AutoSize = true;
			this.cbDemandEnregFichier.BackgroundImageLayout = ImageLayout.None;
			this.cbDemandEnregFichier.CheckAlign = ContentAlignment.MiddleRight;
			this.cbDemandEnregFichier.Checked = true;
			this.cbDemandEnregFichier.CheckState = CheckState.Checked;
			this.cbDemandEnregFichier.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.cbDemandEnregFichier.Location = new Point(14, 57);
			this.cbDemandEnregFichier.Name = "cbDemandEnregFichier";
			this.cbDemandEnregFichier.Size = new Size(278, 19);
			this.cbDemandEnregFichier.TabIndex = 23;
			this.cbDemandEnregFichier.Text = "Toujours demander où enregistrer les fichiers";
			this.cbDemandEnregFichier.UseVisualStyleBackColor = true;
			this.cbDemandEnregFichier.CheckedChanged += new EventHandler(this.cbDemandEnregFichier_CheckedChanged);
			// 
			// tbRepTelecharge
			// 
			this.tbRepTelecharge.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.tbRepTelecharge.ForeColor = Color.FromArgb(95, 88, 112);
			this.tbRepTelecharge.Location = new Point(174, 22);
			this.tbRepTelecharge.Name = "tbRepTelecharge";
			this.tbRepTelecharge.ReadOnly = true;
			this.tbRepTelecharge.Size = new Size(373, 23);
			this.tbRepTelecharge.TabIndex = 19;
			// 
			// btnOdRepTelecharge
			// 
			this.btnOdRepTelecharge.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnOdRepTelecharge.FlatAppearance.BorderColor = Color.Gainsboro;
			this.btnOdRepTelecharge.FlatStyle = FlatStyle.Flat;
			this.btnOdRepTelecharge.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnOdRepTelecharge.ForeColor = Color.Black;
			this.btnOdRepTelecharge.Image = Properties.Resources.OpenFolder;
			this.btnOdRepTelecharge.Location = new Point(558, 21);
			this.btnOdRepTelecharge.Name = "btnOdRepTelecharge";
			this.btnOdRepTelecharge.Size = new Size(31, 23);
			this.btnOdRepTelecharge.TabIndex = 20;
			this.btnOdRepTelecharge.UseVisualStyleBackColor = true;
			this.btnOdRepTelecharge.Click += new EventHandler(this.btnOdRepTelecharge_Click);
			// 
			// lblRepTelecharge
			// 
			this.lblRepTelecharge.AutoSize = true;
			this.lblRepTelecharge.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblRepTelecharge.Location = new Point(11, 25);
			this.lblRepTelecharge.Name = "lblRepTelecharge";
			this.lblRepTelecharge.Size = new Size(83, 15);
			this.lblRepTelecharge.TabIndex = 21;
			this.lblRepTelecharge.Text = "Répertoire :";
			// 
			// gbRepertoires
			// 
			this.gbRepertoires.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.gbRepertoires.Controls.Add(this.tbRepTravail);
			this.gbRepertoires.Controls.Add(this.tbRepSauv);
			this.gbRepertoires.Controls.Add(this.btnOdRepRapports);
			this.gbRepertoires.Controls.Add(this.tbRepRapports);
			this.gbRepertoires.Controls.Add(this.btnOdRepSauv);
			this.gbRepertoires.Controls.Add(this.lblRepRapports);
			this.gbRepertoires.Controls.Add(this.btnOdRepTravail);
			this.gbRepertoires.Controls.Add(this.lblRepSauv);
			this.gbRepertoires.Controls.Add(this.lblRepTravail);
			this.gbRepertoires.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.gbRepertoires.Location = new Point(9, 103);
			this.gbRepertoires.Name = "gbRepertoires";
			this.gbRepertoires.Size = new Size(601, 134);
			this.gbRepertoires.TabIndex = 22;
			this.gbRepertoires.TabStop = false;
			this.gbRepertoires.Text = "Répertoires";
			// 
			// tbRepTravail
			// 
			this.tbRepTravail.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.tbRepTravail.ForeColor = Color.FromArgb(95, 88, 112);
			this.tbRepTravail.Location = new Point(174, 22);
			this.tbRepTravail.Name = "tbRepTravail";
			this.tbRepTravail.ReadOnly = true;
			this.tbRepTravail.Size = new Size(373, 23);
			this.tbRepTravail.TabIndex = 1;
			// 
			// tbRepSauv
			// 
			this.tbRepSauv.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.tbRepSauv.ForeColor = Color.FromArgb(95, 88, 112);
			this.tbRepSauv.Location = new Point(174, 57);
			this.tbRepSauv.Name = "tbRepSauv";
			this.tbRepSauv.ReadOnly = true;
			this.tbRepSauv.Size = new Size(373, 23);
			this.tbRepSauv.TabIndex = 2;
			// 
			// btnOdRepRapports
			// 
			this.btnOdRepRapports.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnOdRepRapports.FlatAppearance.BorderColor = Color.Gainsboro;
			this.btnOdRepRapports.FlatStyle = FlatStyle.Flat;
			this.btnOdRepRapports.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnOdRepRapports.ForeColor = Color.Black;
			this.btnOdRepRapports.Image = Properties.Resources.OpenFolder;
			this.btnOdRepRapports.Location = new Point(558, 92);
			this.btnOdRepRapports.Name = "btnOdRepRapports";
			this.btnOdRepRapports.Size = new Size(31, 23);
			this.btnOdRepRapports.TabIndex = 20;
			this.btnOdRepRapports.UseVisualStyleBackColor = true;
			this.btnOdRepRapports.Click += new EventHandler(this.btnOdRepRapports_Click);
			// 
			// tbRepRapports
			// 
			this.tbRepRapports.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.tbRepRapports.ForeColor = Color.FromArgb(95, 88, 112);
			this.tbRepRapports.Location = new Point(174, 92);
			this.tbRepRapports.Name = "tbRepRapports";
			this.tbRepRapports.ReadOnly = true;
			this.tbRepRapports.Size = new Size(373, 23);
			this.tbRepRapports.TabIndex = 3;
			// 
			// btnOdRepSauv
			// 
			this.btnOdRepSauv.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnOdRepSauv.FlatAppearance.BorderColor = Color.Gainsboro;
			this.btnOdRepSauv.FlatStyle = FlatStyle.Flat;
			this.btnOdRepSauv.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnOdRepSauv.ForeColor = Color.Black;
			this.btnOdRepSauv.Image = Properties.Resources.OpenFolder;
			this.btnOdRepSauv.Location = new Point(558, 58);
			this.btnOdRepSauv.Name = "btnOdRepSauv";
			this.btnOdRepSauv.Size = new Size(31, 23);
			this.btnOdRepSauv.TabIndex = 19;
			this.btnOdRepSauv.UseVisualStyleBackColor = true;
			this.btnOdRepSauv.Click += new EventHandler(this.btnOdRepSauv_Click);
			// 
			// lblRepRapports
			// 
			this.lblRepRapports.AutoSize = true;
			this.lblRepRapports.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblRepRapports.Location = new Point(10, 93);
			this.lblRepRapports.Name = "lblRepRapports";
			this.lblRepRapports.Size = new Size(140, 15);
			this.lblRepRapports.TabIndex = 15;
			this.lblRepRapports.Text = "Répertoire des rapports";
			// 
			// btnOdRepTravail
			// 
			this.btnOdRepTravail.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnOdRepTravail.FlatAppearance.BorderColor = Color.Gainsboro;
			this.btnOdRepTravail.FlatStyle = FlatStyle.Flat;
			this.btnOdRepTravail.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnOdRepTravail.ForeColor = Color.Black;
			this.btnOdRepTravail.Image = Properties.Resources.OpenFolder;
			this.btnOdRepTravail.Location = new Point(558, 21);
			this.btnOdRepTravail.Name = "btnOdRepTravail";
			this.btnOdRepTravail.Size = new Size(31, 23);
			this.btnOdRepTravail.TabIndex = 9;
			this.btnOdRepTravail.UseVisualStyleBackColor = true;
			this.btnOdRepTravail.Click += new EventHandler(this.btnOdRepTravail_Click);
			// 
			// lblRepSauv
			// 
			this.lblRepSauv.AutoSize = true;
			this.lblRepSauv.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblRepSauv.Location = new Point(10, 58);
			this.lblRepSauv.Name = "lblRepSauv";
			this.lblRepSauv.Size = new Size(152, 15);
			this.lblRepSauv.TabIndex = 16;
			this.lblRepSauv.Text = "Répertoire de sauvegarde";
			// 
			// lblRepTravail
			// 
			this.lblRepTravail.AutoSize = true;
			this.lblRepTravail.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblRepTravail.Location = new Point(10, 23);
			this.lblRepTravail.Name = "lblRepTravail";
			this.lblRepTravail.Size = new Size(123, 15);
			this.lblRepTravail.TabIndex = 18;
			this.lblRepTravail.Text = "Répertoire de travail";
			// 
			// btnInitDefaut
			// 
			this.btnInitDefaut.FlatAppearance.BorderColor = Color.Gainsboro;
			this.btnInitDefaut.FlatStyle = FlatStyle.Flat;
			this.btnInitDefaut.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnInitDefaut.ForeColor = Color.FromArgb(95, 88, 112);
			this.btnInitDefaut.Location = new Point(196, 308);
			this.btnInitDefaut.Name = "btnInitDefaut";
			this.btnInitDefaut.Size = new Size(229, 23);
			this.btnInitDefaut.TabIndex = 21;
			this.btnInitDefaut.Text = "Réinitialiser les valeurs par défaut";
			this.btnInitDefaut.UseVisualStyleBackColor = true;
			this.btnInitDefaut.Click += new EventHandler(this.btnInitDefaut_Click);
			// 
			// lblTitre
			// 
			this.lblTitre.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblTitre.BackColor = Color.FromArgb(23, 161, 224);
			this.lblTitre.Font = new Font("Segoe UI", 18F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblTitre.ForeColor = Color.FromArgb(255, 255, 255);
			this.lblTitre.Location = new Point(0, 0);
			this.lblTitre.Name = "lblTitre";
			this.lblTitre.Size = new Size(630, 34);
			this.lblTitre.TabIndex = 11;
			this.lblTitre.Text = "Paramétrage de Druides";
			this.lblTitre.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// btnEnregistrer
			// 
			this.btnEnregistrer.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnEnregistrer.BackColor = Color.FromArgb(255, 255, 255);
			this.btnEnregistrer.FlatAppearance.BorderColor = Color.Silver;
			this.btnEnregistrer.FlatStyle = FlatStyle.Flat;
			this.btnEnregistrer.Font = new Font("Segoe UI", 11.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnEnregistrer.ForeColor = Color.FromArgb(95, 88, 112);
			this.btnEnregistrer.ImageAlign = ContentAlignment.MiddleLeft;
			this.btnEnregistrer.ImageIndex = 2;
			this.btnEnregistrer.Location = new Point(338, 383);
			this.btnEnregistrer.Name = "btnEnregistrer";
			this.btnEnregistrer.Size = new Size(134, 33);
			this.btnEnregistrer.TabIndex = 5;
			this.btnEnregistrer.Text = "Enregistrer";
			this.btnEnregistrer.UseCompatibleTextRendering = true;
			this.btnEnregistrer.UseVisualStyleBackColor = false;
			this.btnEnregistrer.Click += new EventHandler(this.btnEnregistrer_Click);
			// 
			// btnQuitter
			// 
			this.btnQuitter.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnQuitter.BackColor = Color.FromArgb(255, 255, 255);
			this.btnQuitter.FlatAppearance.BorderColor = Color.Silver;
			this.btnQuitter.FlatStyle = FlatStyle.Flat;
			this.btnQuitter.Font = new Font("Segoe UI", 11.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnQuitter.ForeColor = Color.FromArgb(95, 88, 112);
			this.btnQuitter.ImageAlign = ContentAlignment.MiddleLeft;
			this.btnQuitter.ImageIndex = 2;
			this.btnQuitter.Location = new Point(490, 383);
			this.btnQuitter.Name = "btnQuitter";
			this.btnQuitter.Size = new Size(134, 33);
			this.btnQuitter.TabIndex = 6;
			this.btnQuitter.Text = "Quitter";
			this.btnQuitter.UseCompatibleTextRendering = true;
			this.btnQuitter.UseVisualStyleBackColor = false;
			this.btnQuitter.Click += new EventHandler(this.btnQuitter_Click);
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// cbRepeatParam
			// 
			this.cbRepeatParam.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.cbRepeatParam.AutoSize = true;
			this.cbRepeatParam.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.cbRepeatParam.Location = new Point(5, 392);
			this.cbRepeatParam.Name = "cbRepeatParam";
			this.cbRepeatParam.Size = new Size(195, 19);
			this.cbRepeatParam.TabIndex = 22;
			this.cbRepeatParam.Text = "Ne pas afficher au démarrage";
			this.cbRepeatParam.UseVisualStyleBackColor = true;
			this.cbRepeatParam.CheckedChanged += new EventHandler(this.cbRepeatParam_CheckedChanged);
			// 
			// ParamUI
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = Color.White;
			this.ClientSize = new Size(630, 423);
			this.Controls.Add(this.cbRepeatParam);
			this.Controls.Add(this.btnQuitter);
			this.Controls.Add(this.btnEnregistrer);
			this.Controls.Add(this.panelRepertoire);
			this.Controls.Add(this.lblTitre);
			this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.ForeColor = Color.FromArgb(95, 88, 112);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.MaximizeBox = false;
			this.MinimumSize = new Size(575, 445);
			this.Name = "ParamUI";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Paramètres";
			this.Load += new EventHandler(this.ParamRepertoiresUI_Load);
			this.panelRepertoire.ResumeLayout(false);
			this.gbNbErrMax.ResumeLayout(false);
			this.gbNbErrMax.PerformLayout();
			this.gbTelechargement.ResumeLayout(false);
			this.gbTelechargement.PerformLayout();
			this.gbRepertoires.ResumeLayout(false);
			this.gbRepertoires.PerformLayout();
			((ISupportInitialize)this.errorProvider).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Méthodes privées

		#region Evènements

		#region Evènements du formulaire

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ParamRepertoiresUI_Load(object sender, EventArgs e)
		{
			// Concatenating a missing app setting, which is null, adds empty text rather than
			// failing.
			this.Text = ConfigurationManager.AppSettings["titre"] + " V" + ConfigurationManager.AppSettings["versionExe"] + " - Finess : " + DruidesInfos.FinessPmsi + " / " + ConfigurationManager.AppSettings["AnneeDonnees"];

			this.InfoBulle.SetToolTip(this.btnOdRepTravail, "Ouvre une boîte de dialogue permettant de sélectionner le répertoire de travail de Druides depuis l'explorateur de fichiers");
			this.InfoBulle.SetToolTip(this.btnOdRepSauv, "Ouvre une boîte de dialogue permettant de sélectionner le répertoire de sauvegarde de Druides depuis l'explorateur de fichiers");
			this.InfoBulle.SetToolTip(this.btnOdRepRapports, "Ouvre une boîte de dialogue permettant de sélectionner le répertoire des fichiers de log de Druides depuis l'explorateur de fichiers");
			this.InfoBulle.SetToolTip(this.btnOdRepTelecharge, "Ouvre une boîte de dialogue permettant de sélectionner le répertoire de téléchargement de Druides depuis l'explorateur de fichiers");

			// Stored values are strings, and an empty value means false. Otherwise
			// Convert.ToBoolean expects "True" or "False" (case-insensitive) and throws on any
			// other text.
			var checkTelecharge = this.paramSrv.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.CHECK_TELECHARGE.ToString()).Value;
			cbDemandEnregFichier.Checked = checkTelecharge != String.Empty && Convert.ToBoolean(checkTelecharge);

			var repeatParam = this.paramSrv.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.CHECK_REPEAT_PARAM.ToString()).Value;
			// Setting Checked raises cbRepeatParam_CheckedChanged when the value changes, so a
			// stored True is written back once during load.
			cbRepeatParam.Checked = repeatParam != String.Empty && Convert.ToBoolean(repeatParam);

			// Runs last, so the download checkbox ends up with DruidesInfos.DemandTelecharge
			// instead of the value set from the per-user setting, and the enabled state follows
			// it.
			this.InitZonesRepertoire();
		}

		#endregion Evènements du formulaire

		#region Evènements composants graphiques

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnOdRepTravail_Click(object sender, EventArgs e)
		{
			try
			{
				// In folder mode, FileName returns the chosen folder path. Any result other than
				// Ok, such as Cancel, leaves the text box unchanged.
				var dlg = new CommonOpenFileDialog {IsFolderPicker = true, Title = "Répertoire de travail Druides"};

				var result = dlg.ShowDialog();

				if (result == CommonFileDialogResult.Ok)
				{
					this.tbRepTravail.Text = dlg.FileName;
				}
			}
			catch (Exception etc)
			{
				// A failure while building or showing the dialog is reported in a message box
				// instead of propagating out of the click handler.
				FlexibleMessageBox.Show(etc.Message, ConfigurationManager.AppSettings["titre"], MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnOdRepSauv_Click(object sender, EventArgs e)
		{
			try
			{
				// Same pattern as the work folder button, writing into the backup box.
				var dlg = new CommonOpenFileDialog {IsFolderPicker = true, Title = "Répertoire de sauvegarde Druides"};

				var result = dlg.ShowDialog();

				if (result == CommonFileDialogResult.Ok)
				{
					this.tbRepSauv.Text = dlg.FileName;
				}
			}
			catch (Exception etc)
			{
				FlexibleMessageBox.Show(etc.Message, ConfigurationManager.AppSettings["titre"], MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnOdRepRapports_Click(object sender, EventArgs e)
		{
			try
			{
				// Same pattern, writing into the report folder box.
				var dlg = new CommonOpenFileDialog {IsFolderPicker = true, Title = "Répertoire des fichiers de log Druides"};

				var result = dlg.ShowDialog();

				if (result == CommonFileDialogResult.Ok)
				{
					this.tbRepRapports.Text = dlg.FileName;
				}
			}
			catch (Exception etc)
			{
				FlexibleMessageBox.Show(etc.Message, ConfigurationManager.AppSettings["titre"], MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnOdRepTelecharge_Click(object sender, EventArgs e)
		{
			try
			{
				// Same pattern, writing into the download box, which is only reachable while
				// "always ask" is unchecked.
				var dlg = new CommonOpenFileDialog {IsFolderPicker = true, Title = "Répertoire de téléchargement Druides"};

				var result = dlg.ShowDialog();

				if (result == CommonFileDialogResult.Ok)
				{
					this.tbRepTelecharge.Text = dlg.FileName;
				}
			}
			catch (Exception etc)
			{
				FlexibleMessageBox.Show(etc.Message, ConfigurationManager.AppSettings["titre"], MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnInitDefaut_Click(object sender, EventArgs e)
		{
			if (FlexibleMessageBox.Show("Voulez vous réinitialiser les paramètres des répertoires de Druides ?" + Environment.NewLine + Environment.NewLine 
									  + " Travail : " + DruidesInfos.RepTravailDefault + Environment.NewLine 
									  + " Sauvegarde : " + DruidesInfos.RepSauvegardeDefaut + Environment.NewLine 
									  + " Rapports : " + DruidesInfos.RepLogDefaut + Environment.NewLine
									  + " Téléchargements : " + DruidesInfos.RepTelechargeDefaut + Environment.NewLine
									  + " Nombre d'erreurs maximum : " + DruidesInfos.NbErrAgregMaxDefaut	+ Environment.NewLine, 
										ConfigurationManager.AppSettings["titre"], MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// On Yes, the defaults listed in the question are stored through DruidesInfosSrv
				// before the fields are refreshed.
				DruidesInfosSrv.InitRepertoiresDefaut();
			}

			// Runs on both answers. After No, it reloads the current saved values and discards any
			// edits not yet saved.
			this.InitZonesRepertoire();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void cbRepeatParam_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				// Loads the user's existing entry, replaces its value with "True" or "False", and
				// saves it at once, independently of the Enregistrer button.
				var parametresRepertoires = this.paramSrv.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.CHECK_REPEAT_PARAM.ToString());
				parametresRepertoires.Value = this.cbRepeatParam.Checked.ToString();
				this.paramSrv.Enregistrer(ref parametresRepertoires);
			}
			catch (Exception etc)
			{
				// Wraps the failure with a French message that includes the original message. The
				// inner exception passed is the original's own InnerException.
				throw new Exception("Erreur lors de l'enregistrement du paramètre de la checkbox ne plus afficher le pop up de paramétrage des répertoires au démarrage de Druides"+ Environment.NewLine + etc.Message, etc.InnerException);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void cbDemandEnregFichier_CheckedChanged(object sender, EventArgs e)
		{
			// While "always ask" is checked, the download path is greyed out; its text is kept but
			// no longer validated.
			this.tbRepTelecharge.Enabled = !this.cbDemandEnregFichier.Checked;
			this.btnOdRepTelecharge.Enabled = !this.cbDemandEnregFichier.Checked;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void tbMaxErr_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Control characters such as Backspace pass so the user can still edit. Any other
			// non-digit key is dropped, so typed input cannot contain a minus sign.
			if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
			{
				e.Handled = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnEnregistrer_Click(object sender, EventArgs e)
		{
			// Nothing is stored while any check fails, and the error icons stay visible.
			if (this.ControlerSaisie())
			{
				this.errorProvider.Clear();
				// Convert.ToInt32 cannot fail here because ValiderNbMaxErr already parsed the same
				// text. The download path is passed even when "always ask" is checked.
				DruidesInfosSrv.InitRepertoires(this.tbRepTravail.Text, this.tbRepSauv.Text, this.tbRepRapports.Text, this.tbRepTelecharge.Text, cbDemandEnregFichier.Checked, Convert.ToInt32(this.tbMaxErr.Text));
				
				// A separate service instance writes AFFICHE_PARAM as "False" for the current
				// user.
				var paramSrvParamAffiche = new ParamRepertoiresSrv();
				var afficheParam = paramSrvParamAffiche.ChargerParamRepertoiresByKeys(Environment.UserName, ParamRep.AFFICHE_PARAM.ToString());
				afficheParam.Value = false.ToString();
				paramSrvParamAffiche.Enregistrer(ref afficheParam);

				this.Dispose();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnQuitter_Click(object sender, EventArgs e)
		{
			// Closes without saving fields. A change to the repeat checkbox has already been
			// stored by its own handler.
			this.Dispose();
		}

		#endregion Evènements composants graphiques

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			// components owns the ErrorProvider and the ToolTip, so disposing it releases both;
			// the controls are released by base.Dispose.
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
	}
}
