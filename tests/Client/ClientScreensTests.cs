using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Druides.Tests.Process2;
using DruidesClient.Models;
using DruidesClient.Services;
using DruidesClient.UI;
using DruidesClient.UI.UC;
using Newtonsoft.Json.Linq;
using Xunit;
using static Druides.Tests.Client.ScreenDriver;

namespace Druides.Tests.Client
{
    /// <summary>
    /// The jobs run through the program's screens, their buttons' handlers called as a click calls them (xvfb gives the
    /// windows a screen). The screens share DruidesInfos and the controller of 002: they run one at a time, in the
    /// collection of the controller's tests.
    /// </summary>
    [Collection("MiWig processes")]
    public class ClientScreensTests
    {
        readonly ControlerFixture fx;
        public ClientScreensTests(ControlerFixture fx) { this.fx = fx; }

        // Offline login: the entries are checked first, then offline mode asks for confirmation; "No" stops before any
        // authentication. (Past "Yes", ConnexionSrv.Authentifier first sets the AES key from hidden string 2290, which
        // the stand-in table gives as a key of the wrong size: the check of the local Users table is not reached.)
        [Fact]
        public void Login_ChecksTheEntriesAndAsksBeforeGoingOffline()
        {
            using (var d = new ScreenDriver())
            using (var ui = new ConnexionUI())
            {
                var err = Get<ErrorProvider>(ui, "errorProvider");
                TextBox ident = Get<TextBox>(ui, "tbIdent"), mdp = Get<TextBox>(ui, "tbMdp");
                Click(ui, "btnConnexion_Click");
                Assert.NotEmpty(err.GetError(ident));
                Assert.NotEmpty(err.GetError(mdp));
                Assert.Empty(d.Seen);

                ident.Text = "jdupont";
                mdp.Text = "secret";
                Get<CheckBox>(ui, "cbModeHorsLigne").Checked = true;
                d.Answer = DialogResult.No;
                Click(ui, "btnConnexion_Click");
                Assert.True(d.SawText("Confirmez-vous la connexion hors-ligne"));
                Assert.True(DruidesInfos.ModeHorsLigne);
                Assert.Equal("", err.GetError(ident));
                Assert.False(Get<Panel>(ui, "pnChoixFiness").Enabled);
                Assert.Empty(Get<ComboBox>(ui, "cbFinessPMSI").Items);
            }
        }

        // The main window opened with the test period saved and no test month yet: it opens on January, the test period
        // ticked, instead of failing to read the month.
        [Fact]
        public void MainWindow_OpensOnTheTestPeriodWithNoMonthSaved()
        {
            var settings = (System.Configuration.ApplicationSettingsBase)typeof(DruidesUI).Assembly.GetType("DruidesClient.Properties.Settings").GetProperty("Default").GetValue(null);
            using (new ScreenDriver())
            {
                DruidesInfos.Annee = "2024"; DruidesInfos.AnneePrecedente = "2023";
                settings["Periode"] = "0"; settings["PeriodeForM0"] = "";
                try
                {
                    using (var main = new DruidesUI())
                    using (Show(main))
                    {
                        Assert.Equal(0, Get<ComboBox>(main, "cbPeriode").SelectedIndex);
                        Assert.True(Get<CheckBox>(main, "chkPeriodeTestM0").Checked);
                        Assert.Equal(("0", "1"), (DruidesInfos.Periode, DruidesInfos.PeriodeForM0));
                    }
                }
                finally { settings["Periode"] = "1"; settings["PeriodeForM0"] = ""; settings.Save(); }
            }
        }

        // Main window, supplementary files (DGF or OQN) chosen, the transmission service failing: the refresh of their
        // states shows them indeterminate, in place of the state shown before, instead of ending the program.
        [Theory]
        [InlineData(Categories.FICHSUP, "ucFichsupMCO")]
        [InlineData(Categories.FICHSUPOQN, "ucFichsupoqnMCO")]
        public void MainWindowRefresh_ShowsIndeterminateSupplementaryStatesWhenTheServiceFails(Categories categorie, string hote)
        {
            using (new ScreenDriver())
            {
                DruidesInfos.AnneePrecedente = "2022";
                using (var main = new DruidesUI())
                using (Show(main))
                {
                    var ppco = (ucEtatTransmission)main.Controls.Find(hote, true)[0].Controls.Find("ucEtatTransmissionLacPpco", true)[0];
                    ppco.EtatTransmission = EtatTransmission.AUTORISEE;
                    DruidesInfos.champSelect = Champs.MCO; DruidesInfos.categorieSelect = categorie;
                    DruidesInfos.TransSrv = null;
                    Click(main, "btnAccueil_Click");
                    Pump(500);
                    Assert.Equal(EtatTransmission.INDETERMINE, ppco.EtatTransmission);
                }
            }
        }

        // A state window whose validation panel cannot load (no validation service) still hands its process and data types
        // to the transmission and processing panel, which its refresh loads.
        [Fact]
        public void StateWindow_KeepsItsProcessWhenTheValidationPanelFails()
        {
            using (new ScreenDriver())
            using (var ui = new EtatePmsiSimpleUI(Cst.MCO.ProcessType.Rsface, "T", "P"))
            {
                DruidesInfos.ValidSrv = null;
                Show(ui);
                var simple = Get<ucEtatePMSISimple>(ui, "ucEtatePMSISimple1");
                Assert.Equal((Cst.MCO.ProcessType.Rsface, "T", "P"), (simple.processType, simple.datatypeTrans, simple.datatypeTrait));
            }
        }

        // Each FICHSUP screen with what it keeps of its PCR, vaccine and monkeypox files: whether each is chosen, and
        // their names.
        public static TheoryData<Type, Func<bool[]>, Func<string>> FichsupScreens => new TheoryData<Type, Func<bool[]>, Func<string>> {
            { typeof(ucMcoFichsupOqn), () => new[] { McoInfos.FichsupOqn.PcrSelected, McoInfos.FichsupOqn.VaccinSelected, McoInfos.FichsupOqn.MonkeyPoxSelected },
                () => McoInfos.FichsupOqn.FichierPcr + McoInfos.FichsupOqn.FichierVaccin + McoInfos.FichsupOqn.FichierMonkeyPox },
            { typeof(ucMcoFichsup), () => new[] { McoInfos.Fichsup.PcrSelected, McoInfos.Fichsup.VaccinSelected, McoInfos.Fichsup.MonkeyPoxSelected },
                () => McoInfos.Fichsup.FichierPcr + McoInfos.Fichsup.FichierVaccin + McoInfos.Fichsup.FichierMonkeyPox } };

        // FICHSUP and FICHSUP OQN screens, PCR, vaccine and monkeypox files chosen: "clear all" unticks and empties them
        // as the others.
        [Theory]
        [MemberData(nameof(FichsupScreens))]
        public void FichsupClearAll_UnticksThePcrVaccineAndMonkeypoxFiles(Type ecran, Func<bool[]> choisis, Func<string> fichiers)
        {
            using (var d = new ScreenDriver())
            {
                var uc = (UserControl)Activator.CreateInstance(ecran);
                using (Show(uc))
                {
                    foreach (var champ in new[] { "ucImportFichierPCR_TAG", "ucImportFichierVaccin", "ucImportFichierMonkeyPox" })
                    {
                        var imp = Get<ucImportFichier>(uc, champ);
                        imp.NomFichier = Path.Combine(d.Rep, champ + ".txt");
                        File.WriteAllText(imp.NomFichier, "x\r\n");
                        Call(uc, "ucImportFichier_btnSelectFichierClick", imp, EventArgs.Empty);
                    }
                    Assert.True(choisis().All(c => c));
                    Click(uc, "btnClearAll_Click");
                    Assert.False(choisis().Any(c => c));
                    Assert.Equal("", fichiers());
                    Assert.False(Get<ucImportFichier>(uc, "ucImportFichierVaccin").cbFic.Checked);
                }
            }
        }

        // FICHSUP and FICHSUP OQN screens shown again (the main window reloads them each time the category is chosen):
        // each file's buttons still run their handler once.
        [Theory]
        [InlineData(typeof(ucMcoFichsup), "ucImportFichierLac", "ucEtatTransmissionLac")]
        [InlineData(typeof(ucMcoFichsupOqn), "ucImportFichierPpco", "ucEtatTransmissionPPCO")]
        public void FichsupReload_WiresEachButtonOnce(Type ecran, string fichier, string etat)
        {
            using (new ScreenDriver())
            {
                var uc = (UserControl)Activator.CreateInstance(ecran);
                using (Show(uc))
                {
                    Call(uc, "RechargerLoad");
                    Assert.Single(Get<EventHandler>(Get<ucImportFichier>(uc, fichier), "btnSelectFichierClick").GetInvocationList());
                    Assert.Single(Get<EventHandler>(Get<ucEtatTransmission>(uc, etat), "btnRefreshEtatClick").GetInvocationList());
                }
            }
        }

        // An authorised facility whose FINESS starts with zero (departments 01 to 09), chosen from the list, passes the
        // FINESS check.
        [Fact]
        public void Login_AcceptsAnAuthorisedFinessStartingWithZero()
        {
            using (new ScreenDriver())
            using (var ui = new ConnexionUI())
            {
                var cb = Get<ComboBox>(ui, "cbFinessPMSI");
                cb.Items.Add(new ConnexionUI.ComboBoxItem<Profil>("010008407", "CH", new Profil { Finess = "010008407" }));
                cb.Text = "010008407";
                Assert.True((bool)Call(ui, "ValiderSaisieFinessPmsi"));
                Assert.Equal("", Get<ErrorProvider>(ui, "errorProvider").GetError(cb));
            }
        }

        [Fact]
        public void FolderSettings_AreSavedOnlyWhenEveryEntryIsValid()
        {
            using (var d = new ScreenDriver())
            {
                string travail = Path.Combine(d.Rep, "w"), sauv = Path.Combine(d.Rep, "s"), log = Path.Combine(d.Rep, "l"), tele = Path.Combine(d.Rep, "t");
                foreach (var r in new[] { sauv, log, tele }) Directory.CreateDirectory(r);
                var ui = new ParamUI();
                void Saisir(string t, string max)
                {
                    Get<TextBox>(ui, "tbRepTravail").Text = t;
                    Get<TextBox>(ui, "tbRepSauv").Text = sauv;
                    Get<TextBox>(ui, "tbRepRapports").Text = log;
                    Get<TextBox>(ui, "tbRepTelecharge").Text = tele;
                    Get<TextBox>(ui, "tbMaxErr").Text = max;
                    Click(ui, "btnEnregistrer_Click");
                }
                var srv = new ParamRepertoiresSrv();
                string Lu(ParamRep p) => srv.ChargerParamRepertoiresByKeys(Environment.UserName, p.ToString()).Value;
                string avant = Lu(ParamRep.TRAVAIL);

                Saisir(travail, "0");
                var err = Get<ErrorProvider>(ui, "errorProvider");
                Assert.Contains("n'existe pas", err.GetError(Get<TextBox>(ui, "tbRepTravail")));
                Assert.NotEmpty(err.GetError(Get<TextBox>(ui, "tbMaxErr")));
                Assert.Equal(avant, Lu(ParamRep.TRAVAIL));
                Assert.Equal("1000", Lu(ParamRep.NB_MAX_ERR_AGREG));
                Assert.False(ui.IsDisposed);

                Directory.CreateDirectory(travail);
                Saisir(travail, "250");
                Assert.True(ui.IsDisposed);
                Assert.Equal(travail, Lu(ParamRep.TRAVAIL));
                Assert.Equal(sauv, Lu(ParamRep.SAUVEGARDE));
                Assert.Equal(log, Lu(ParamRep.RAPPORT));
                Assert.Equal(tele, Lu(ParamRep.TELECHARGE));
                Assert.Equal("250", Lu(ParamRep.NB_MAX_ERR_AGREG));
                Assert.Equal(false.ToString(), Lu(ParamRep.AFFICHE_PARAM));
                Assert.Equal(250, DruidesInfos.NbErrAgregMax);
                // The facility's folders are made under the chosen ones
                Assert.True(Directory.Exists(Path.Combine(travail, Finess)));
                Assert.True(Directory.Exists(Path.Combine(log, Finess)));
            }
        }

        // A USMP entry typed in the entry form, saved, then exported for the period: the file holds the line the FICHSUP
        // screen takes (finess, type, year, period, UCD code, amount in cents).
        [Fact]
        public void FichsupEntry_IsSavedAndExportedAsTheFileOfThePeriod()
        {
            using (var d = new ScreenDriver())
            using (var ui = new USMP_UI(""))
            {
                // The row the grid adds (Mono's grid cannot add one while bound: the form's list is not bound yet)
                USMP u = Get<BindingList<USMP>>(ui, "_liste").AddNew();
                u.Finess = Finess; u.Annee = "2023"; u.Periode = "3"; u.CodeUCD = "9000001"; u.Montant = "12.5";
                Call(ui, "Enregistrer");

                USMP lu = Assert.Single(new USMPSrv().ChargerListeParPeriode("3", "2023"));
                Assert.True(lu.Id > 0);
                Assert.Equal("9000001", lu.CodeUCD);

                Call(ui, "Exporter");
                Assert.Equal(McoInfos.Fichsup.FichierUsmp, ui.FichierExport);
                Assert.Equal(new[] { Finess + USMPSrv.TYPE_FICHIER + "202303" + "      9000001" + "000001250" }, File.ReadAllLines(ui.FichierExport));
                Assert.True(d.SawText("1 ligne(s) exportée(s)"));
                Assert.DoesNotContain(d.Seen, s => s.Contains("Erreur"));
            }
        }

        // Each category screen's check refuses to start while its required files are not chosen (nothing ticked on the
        // FICHSUP screens), marking each of them, and leaves the screen usable.
        [Theory]
        [InlineData(typeof(ucMcoSejours), "btnControler_Click", "ucImportFichierRSS,ucImportFichierANOHOSP,ucImportFichierUM")]
        [InlineData(typeof(ucMcoSejoursLamda), "btn_Controler_Click", "ucImportFichierRSS,ucImportFichierANOHOSP,ucImportFichierUM")]
        [InlineData(typeof(ucMcoRsfAce), "btnControler_Click", "ucImportFichierRSFACE")]
        [InlineData(typeof(ucMcoRsfAceLamda), "btnControler_Click", "ucImportFichierRSFACE")]
        [InlineData(typeof(ucMcoRsfOqn), "btnControler_Click", "ucImportFichierRSF,ucImportFichierRSS,ucImportFichierUM")]
        [InlineData(typeof(ucMcoFichsup), "btnControler_Click", "ucImportFichierLac,ucImportFichierSmur,ucImportFichierUsmp")]
        [InlineData(typeof(ucMcoFichsupOqn), "btnControler_Click", "ucImportFichierPpco,ucImportFichierPCR_TAG")]
        public void Check_WaitsForTheRequiredFiles(Type ecran, string handler, string requis)
        {
            using (var d = new ScreenDriver())
            {
                var uc = (UserControl)Activator.CreateInstance(ecran);
                using (Show(uc))
                {
                    Click(uc, handler);
                    Pump(300);
                    var err = Get<ErrorProvider>(uc, "errorProvider");
                    foreach (var champ in requis.Split(','))
                        Assert.NotEmpty(err.GetError(Get<ucImportFichier>(uc, champ)));
                    Assert.True(Get<Button>(uc, "btnControler").Enabled);
                    Assert.False(DruidesInfos.TokenControleEnCours);
                }
            }
        }

        // RSF-ACE and RSF-ACE LAMDA screens, lots of two facilities recorded with their addresses: the In-Out generation
        // leaves an archive per lot in the chosen folder, not only the last lot's.
        [Theory]
        [InlineData(typeof(ucMcoRsfAce), Categories.RSFACE, "*_In.zip")]
        [InlineData(typeof(ucMcoRsfAceLamda), Categories.RSFACE_LAMDA, "*lot?.out.zip")]
        public void RsfAceInOut_OfTwoLots_LeavesAnArchivePerLot(Type ecran, Categories categorie, string archives)
        {
            using (var d = new ScreenDriver())
            {
                DruidesInfos.TransSrv = new TransmissionSrv(fx.Api);
                DruidesInfos.champSelect = Champs.MCO; DruidesInfos.statutSelect = Statuts.DGF; DruidesInfos.categorieSelect = categorie;
                Directory.CreateDirectory(Path.Combine(DruidesInfos.RepTravail, Finess));
                File.WriteAllText(McoInfos.RsfAce.FichierRegroupRsfAce, "[]");
                File.WriteAllText(McoInfos.RsfAceLamda.FichierRegroupRsfAceLamda, "[]");
                foreach (var origine in new[] { McoInfos.RsfAce.FichierOrigineRsfAceZip, McoInfos.RsfAceLamda.FichierOrigineRsfAceLamdaZip })
                    using (var z = System.IO.Compression.ZipFile.Open(origine, System.IO.Compression.ZipArchiveMode.Create)) z.CreateEntry("rsface.txt");
                foreach (var (finessData, lot) in new[] { (Finess, "lot1"), ("987654321", "lot2") })
                    new TransmissionUrlSrv().Enregistrer(new TransmissionUrl { Finess = Finess, Annee = "2023", Periode = "3", Champ = "MCO", Categorie = categorie.ToString(),
                        SousCategorie = categorie.ToString(), FinessData = finessData, Url = lot, DateHeureGene = "20230401" });
                string rep = Directory.CreateDirectory(Path.Combine(d.Rep, "inout")).FullName;
                var uc = (UserControl)Activator.CreateInstance(ecran);
                using (Show(uc))
                {
                    var t = System.Threading.Tasks.Task.Run(() => (System.Threading.Tasks.Task<bool>)Call(uc, "GenererInOut", rep));
                    Assert.True(Until(() => t.IsCompleted, 60));
                    Assert.Equal(2, Directory.GetFiles(rep, archives).Length);
                }
            }
        }

        // Stays LAMDA screen, a lot recorded with its address: the submission is refused (the platform's relay answers a
        // failure), and the progress text ends on the HS message, not on an OK one.
        [Fact]
        public void SejoursLamdaTransmit_OfARefusedLot_EndsOnTheHsMessage()
        {
            using (var d = new ScreenDriver())
            {
                DruidesInfos.TransSrv = new TransmissionSrv(fx.Api);
                DruidesInfos.champSelect = Champs.MCO; DruidesInfos.statutSelect = Statuts.DGF; DruidesInfos.categorieSelect = Categories.SEJOURS_LAMDA;
                Directory.CreateDirectory(Path.Combine(DruidesInfos.RepTravail, Finess));
                File.WriteAllText(McoInfos.SejoursLamda.FichierRegroupSejourLamdaGZip, "x");
                File.WriteAllText(McoInfos.SejoursLamda.FichierOrigineSejourLamdaZip, "x");
                new TransmissionUrlSrv().Enregistrer(new TransmissionUrl { Finess = Finess, Annee = "2023", Periode = "3", Champ = "MCO", Categorie = "SEJOURS_LAMDA",
                    SousCategorie = "SEJOURS_LAMDA", FinessData = Finess, Url = "lot1", DateHeureGene = "20230401" });
                var uc = new ucMcoSejoursLamda();
                using (Show(uc))
                {
                    Click(uc, "btnTransmettre_Click");
                    Assert.True(Until(() => Get<Button>(uc, "btnInOut").Enabled, 60));
                    Assert.Equal("Fin du traitement de soumission (HS).", Get<ucTextProgressBar>(uc, "ucTextProgressBar1").Message);
                }
            }
        }

        // Stays LAMDA screen, the three folders chosen and their lines gathered in the working folder: the control request
        // fails, and the screen says so without telling that the result went to the server.
        [Fact]
        public void SejoursLamdaCheck_ThatFails_IsNotToldAsSent()
        {
            using (var d = new ScreenDriver())
            {
                DruidesInfos.TransSrv = new TransmissionSrv(fx.Api);
                ConnexionInfos.EncodeLoginPwd = ControlerFixture.LoginPwd(Finess);
                DruidesInfos.champSelect = Champs.MCO; DruidesInfos.statutSelect = Statuts.DGF; DruidesInfos.categorieSelect = Categories.SEJOURS_LAMDA;
                Directory.CreateDirectory(Path.Combine(DruidesInfos.RepTravail, Finess));
                File.WriteAllText(McoInfos.SejoursLamda.FichierRss, "");
                File.WriteAllText(McoInfos.SejoursLamda.FichierAnoHosp, "");
                var uc = new ucMcoSejoursLamda();
                using (Show(uc))
                {
                    foreach (var champ in new[] { "ucImportFichierRSS", "ucImportFichierANOHOSP", "ucImportFichierUM" })
                    {
                        var imp = Get<ucImportFichier>(uc, champ);
                        imp.NomFichier = Directory.CreateDirectory(Path.Combine(d.Rep, champ)).FullName;
                        File.WriteAllText(Path.Combine(imp.NomFichier, "f.txt"), "x");
                        Call(uc, "ucImportFichier_btnSelectFichierClick", imp, EventArgs.Empty);
                    }
                    Click(uc, "btn_Controler_Click");
                    Assert.True(Until(() => DruidesInfos.TokenControleEnCours, 30));
                    Assert.True(Until(() => !DruidesInfos.TokenControleEnCours));
                    Assert.True(d.SawText(Cst.Strings.TEXTE_ETAPE31), string.Join("\n", d.Seen));
                    Assert.False(d.SawText("envoyé au serveur de résultat"));
                }
            }
        }

        // FICHSUP screen, lactarium file chosen: the check groups the facility's lines of the right length, posts them to
        // the controller of 002 (which writes its result log) and reports the lines left out.
        [Fact]
        public void FichsupCheck_GroupsTheFileAndPostsItToTheController()
        {
            using (var d = new ScreenDriver())
            {
                DruidesInfos.TransSrv = new TransmissionSrv(fx.Api);
                ConnexionInfos.EncodeLoginPwd = ControlerFixture.LoginPwd(Finess);
                DruidesInfos.champSelect = Champs.MCO; DruidesInfos.statutSelect = Statuts.DGF; DruidesInfos.categorieSelect = Categories.FICHSUP;
                string Lac(string finess, string geo) => (finess + geo + "G54202303").PadRight(83, '0');
                string fic = Path.Combine(d.Rep, "lac.txt");
                File.WriteAllLines(fic, new[] { Lac(Finess, "987654321"), Lac("987654320", "987654321"), Lac(Finess, "987654322").Substring(0, 80) });
                // The application signature sent with the check hashes the executable and the checksum file named by the
                // setting NomFichierChecksum (absent from the runner's settings, so read under that name); the HTML report
                // takes its style sheet from Source beside the executable
                var uc = new ucMcoFichsup();
                using (BesideExecutable("NomFichierChecksum", "x"))
                using (BesideExecutable(Path.Combine("Source", "StyleC4Druides.css"), "body {}"))
                using (Show(uc))
                {
                    var imp = Get<ucImportFichier>(uc, "ucImportFichierLac");
                    imp.NomFichier = fic;
                    Call(uc, "ucImportFichier_btnSelectFichierClick", imp, EventArgs.Empty);
                    Assert.True(imp.cbFic.Checked);

                    Click(uc, "btnControler_Click");
                    Assert.True(Until(() => DruidesInfos.TokenControleEnCours, 30));
                    Assert.True(Until(() => !DruidesInfos.TokenControleEnCours));
                    Pump(500);

                    Assert.True(File.Exists(McoInfos.Fichsup.FichierRegroupLac), string.Join("\n", d.Seen));
                    JArray lignes = (JArray)JObject.Parse(File.ReadAllText(McoInfos.Fichsup.FichierRegroupLac))["fichsups"];
                    Assert.Equal(new[] { Lac(Finess, "987654321") }, lignes.Select(l => (string)l));
                    // The line reaches the lactarium check (its type is named as the control reads it), which refuses the
                    // facility absent from the shipped reference
                    var statut = Assert.Single(ControlerFixture.ReadLog(McoInfos.Fichsup.FichierResultLogLacGZip));
                    Assert.NotEqual("20", (string)statut["Errors"][0]["Code"]);
                    string detail = File.ReadAllText(McoInfos.Fichsup.FichierRapportFsLacAgregDetailCsv);
                    Assert.Contains("987654320", detail);
                    Assert.Contains("longueur actuelle 80", detail);
                    Assert.True(File.Exists(McoInfos.Fichsup.FichierRapportFsLacGlobal));
                    Assert.DoesNotContain(d.Seen, s => s.Contains("Erreur"));

                    // Ended TRANSMIT_IMPOSSIBLE: the lot is recorded without an address, and transmit sends nothing
                    Assert.False(Assert.Single(new TransmissionUrlSrv().ChargerTransmissionUrlByKeys(Finess, "2023", "3", "MCO", "FICHSUP", "LACTARIUM")).EstRattachee);
                    Click(uc, "BtnTransmettreFichsup_Click");
                    Assert.True(Until(() => d.SawText("Aucune URL trouvée pour la sous-catégorie 'LACTARIUM'"), 30));
                }
            }
        }

        /// <summary>The references a RIHN check reads: the facility Finess, producer code P001, requester code D001.</summary>
        internal static readonly (string, string)[] RihnReferences = new[] { (@"Fichiers\FINESS.json", "[{\"FinessPmsi\":\"" + Finess + "\",\"FinessInfos\":[]}]"),
            (@"Fichiers\RIHNLC_PRODUCTEUR.json", RihnCode("P001")), (@"Fichiers\RIHNLC_DEMANDEUR.json", RihnCode("D001")) };
        static string RihnCode(string c) => "[{\"CodeRihn\":\"" + c + "\",\"Libelle\":\"x\",\"Tarif\":\"1\",\"DateDebut\":\"2020-01-01T00:00:00\",\"DateFin\":\"2030-12-31T00:00:00\"}]";

        // FICHSUP screen, April 2023 chosen in the main window (RIHN files are taken in April and December 2023 only), RIHN
        // producer and requester files of a facility in the reference: the check ends TRANSMIT_POSSIBLE and records the lot
        // with its address, the run under which the control keeps the archive it built from both lines. (Transmit then hands
        // that lot to GenerateAndSendM0, whose branches compare the type with hidden strings: it stops there, before the
        // platform.)
        [Fact]
        public void FichsupCheck_OfAValidRihnFile_RecordsTheLotWithTheAddressOfItsArchive()
        {
            string rihnp = Shared.SharedRecordLine.Build(61, 0, Finess, 9, "RIH", 12, "2023", 16, "04", 18, "BENEF0001", 27, "P001", 31, "         1", 41, "         1", 51, "       100");
            string rihnd = Shared.SharedRecordLine.Build(51, 0, Finess, 9, "RIH", 12, "2023", 16, "04", 18, Finess, 27, "D001", 31, "         1", 41, "       100");
            var refs = RihnReferences;
            var avant = refs.Select(r => File.ReadAllText(Path.Combine(ControlerFixture.Output, r.Item1.Replace('\\', '/')))).ToArray();
            var process = fx.Get<global::Quatevia.Druides.MiWig.FichSupMcoProcess>();
            using (var d = new ScreenDriver())
            using (BesideExecutable("NomFichierChecksum", "x"))
            using (BesideExecutable(Path.Combine("Source", "StyleC4Druides.css"), "body {}"))
            {
                try
                {
                    // The control's loaders read their references when they are made: made again at the check
                    foreach (var r in refs) Quatevia.Loaders.FichsupLoaderTests.WriteRef(r.Item1, r.Item2);
                    process.TearDown();
                    DruidesInfos.TransSrv = new TransmissionSrv(fx.Api);
                    ConnexionInfos.EncodeLoginPwd = ControlerFixture.LoginPwd(Finess);
                    DruidesInfos.champSelect = Champs.MCO; DruidesInfos.statutSelect = Statuts.DGF; DruidesInfos.categorieSelect = Categories.FICHSUP;
                    // The main window opened as sign-in opens it, at a first start (nothing saved), April 2023 chosen there
                    var settings = (System.Configuration.ApplicationSettingsBase)typeof(DruidesUI).Assembly.GetType("DruidesClient.Properties.Settings").GetProperty("Default").GetValue(null);
                    foreach (var f in Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "user.config", SearchOption.AllDirectories))
                        if (File.ReadAllText(f).Contains("DruidesClient.Properties.Settings")) File.Delete(f);
                    settings.Reload();
                    DruidesInfos.Periode = (string)settings["Periode"];
                    // What GetAnnee reads from the program's settings (the runner's own are loaded here)
                    DruidesInfos.Annee = "2024"; DruidesInfos.AnneePrecedente = "2023";
                    var uc = new ucMcoFichsup();
                    using (var main = new DruidesUI())
                    using (Show(main))
                    using (Show(uc))
                    {
                        Assert.Equal("2024-01", DruidesInfos.AnneePeriode);
                        // Each choice saved for the next start
                        Get<ComboBox>(main, "cbAnnee").SelectedItem = "2023";
                        settings.Reload();
                        Assert.Equal("1", settings["Periode"]);
                        Get<ComboBox>(main, "cbPeriode").SelectedIndex = 3;
                        Pump(500);
                        settings.Reload();
                        Assert.Equal("4", settings["Periode"]);
                        foreach (var (champ, ligne) in new[] { ("ucImportFichierRihnProd", rihnp), ("ucImportFichierRihnDemand", rihnd) })
                        {
                            var imp = Get<ucImportFichier>(uc, champ);
                            imp.NomFichier = Path.Combine(d.Rep, champ + ".txt");
                            File.WriteAllText(imp.NomFichier, ligne + "\r\n");
                            Call(uc, "ucImportFichier_btnSelectFichierClick", imp, EventArgs.Empty);
                        }
                        Click(uc, "btnControler_Click");
                        Assert.True(Until(() => DruidesInfos.TokenControleEnCours, 30));
                        Assert.True(Until(() => !DruidesInfos.TokenControleEnCours));
                        Pump(500);

                        Assert.All(ControlerFixture.ReadLog(McoInfos.Fichsup.FichierResultLogRihnGZip), s => Assert.True((bool)s["IsItOK"]));
                        var lot = Assert.Single(new TransmissionUrlSrv().ChargerTransmissionUrlByKeys(Finess, "2023", "4", "MCO", "FICHSUP", "RIHN"));
                        Assert.True(lot.EstRattachee, string.Join("\n", d.Seen));
                        string arch = Path.Combine(d.Rep, "arch.zip");
                        Assert.True(System.Threading.Tasks.Task.Run(() => process.GetArchInBytes(lot.Url, arch)).Result);
                        Assert.True(ControlerFixture.ZipHolds(arch, rihnp) && ControlerFixture.ZipHolds(arch, rihnd));
                        Assert.True(File.Exists(McoInfos.Fichsup.FichierResultCounterRihn));

                        // The test period: ticked, the key takes it and April is kept; it survives the next start's Load
                        Get<CheckBox>(main, "chkPeriodeTestM0").Checked = true;
                        Pump(500);
                        Assert.Equal("2023-00", DruidesInfos.AnneePeriode);
                        using (var next = new DruidesUI())
                        using (Show(next))
                        {
                            settings.Reload();
                            Assert.Equal(("2023-00", "0", "4"), (DruidesInfos.AnneePeriode, settings["Periode"], settings["PeriodeForM0"]));
                        }
                    }
                }
                finally
                {
                    for (int i = 0; i < refs.Length; i++) Quatevia.Loaders.FichsupLoaderTests.WriteRef(refs[i].Item1, avant[i]);
                    process.TearDown();
                }
            }
        }

        // FICHSUP OQN screen, PCR file of a facility in the reference: the line reaches the PCR check under the name its
        // control reads (fs_pcr), joins the run's set of correct lines, and the check ends TRANSMIT_POSSIBLE and records the
        // lot with the address of its archive.
        [Fact]
        public void FichsupOqnCheck_OfAValidPcrFile_RecordsTheLotWithTheAddressOfItsArchive()
        {
            string pcr = Shared.SharedRecordLine.Build(31, 0, Finess, 9, "001", 12, "X9998020X", 21, "1");
            string reference = Path.Combine(ControlerFixture.Output, "Fichiers", "FINESS.json"), avant = File.ReadAllText(reference);
            var process = fx.Get<global::Quatevia.Druides.MiWig.FichSupOqnMcoProcess>();
            using (var d = new ScreenDriver())
            using (BesideExecutable("NomFichierChecksum", "x"))
            using (BesideExecutable(Path.Combine("Source", "StyleC4Druides.css"), "body {}"))
            {
                try
                {
                    Quatevia.Loaders.FichsupLoaderTests.WriteRef(@"Fichiers\FINESS.json", "[{\"FinessPmsi\":\"" + Finess + "\",\"FinessInfos\":[]}]");
                    process.TearDown();
                    DruidesInfos.TransSrv = new TransmissionSrv(fx.Api);
                    ConnexionInfos.EncodeLoginPwd = ControlerFixture.LoginPwd(Finess);
                    DruidesInfos.champSelect = Champs.MCO; DruidesInfos.statutSelect = Statuts.OQN; DruidesInfos.categorieSelect = Categories.FICHSUPOQN;
                    var uc = new ucMcoFichsupOqn();
                    using (Show(uc))
                    {
                        var imp = Get<ucImportFichier>(uc, "ucImportFichierPCR_TAG");
                        imp.NomFichier = Path.Combine(d.Rep, "pcr.txt");
                        File.WriteAllText(imp.NomFichier, pcr + "\r\n");
                        Call(uc, "ucImportFichier_btnSelectFichierClick", imp, EventArgs.Empty);
                        Click(uc, "btnControler_Click");
                        Assert.True(Until(() => DruidesInfos.TokenControleEnCours, 30));
                        Assert.True(Until(() => !DruidesInfos.TokenControleEnCours));
                        Pump(500);

                        Assert.True((bool)Assert.Single(ControlerFixture.ReadLog(McoInfos.FichsupOqn.FichierResultLogPcrGZip))["IsItOK"], string.Join("\n", d.Seen));
                        var lot = Assert.Single(new TransmissionUrlSrv().ChargerTransmissionUrlByKeys(Finess, "2023", "3", "MCO", "FICHSUPOQN", "PCR"));
                        Assert.True(lot.EstRattachee, string.Join("\n", d.Seen));
                        // The archive kept under that address holds the line as the check rewrote it
                        string arch = Path.Combine(d.Rep, "arch.zip");
                        Assert.True(System.Threading.Tasks.Task.Run(() => process.GetArchInBytes(lot.Url, arch)).Result);
                        Assert.True(ControlerFixture.ZipHolds(arch, Finess + " 202303X9998020X1"));
                    }
                }
                finally
                {
                    Quatevia.Loaders.FichsupLoaderTests.WriteRef(@"Fichiers\FINESS.json", avant);
                    process.TearDown();
                }
            }
        }

        // The UM window loads the units file, checks each line against the facility's sites and the authorisation types,
        // and exports the corrected list as the fixed-width file the stays screen takes.
        [Fact]
        public void UmFile_IsLoadedCheckedAndExported()
        {
            using (var d = new ScreenDriver())
            {
                string cwd = Directory.GetCurrentDirectory();
                string refs = Path.Combine(d.Rep, "Configurations", "Guide", "Pages", "UMMCO");
                Directory.CreateDirectory(refs);
                File.WriteAllText(Path.Combine(refs, "A_QUATEVIA_TypeAutorisation.json"), "[{\"TypeAutorisation\":\"101\",\"Libelle\":\"Rea\",\"ListeModesHospit\":\"9M\"}]");
                File.WriteAllText(Path.Combine(refs, "FINESS_Amendement.json"), "[{\"FinessPmsi\":\"" + Finess + "\",\"FinessInfos\":[{\"FinessGeo\":\"987654321\"}]}]");
                string fic = Path.Combine(d.Rep, "um.txt");
                File.WriteAllLines(fic, new[] {
                    "1001987654321101202301010109",
                    "1002987654321101202301010059",
                    "1002987654321101202301010209",
                    "1003111111111101202313990109",
                    "100498765432110120230101" });
                Directory.SetCurrentDirectory(d.Rep);
                try
                {
                    using (var ui = new UmMcoUI(fic))
                    {
                        Show(ui);
                        var liste = Get<BindingList<UmMco>>(ui, "_liste");
                        Assert.Equal(new[] { "1001", "1002", "1002", "1003" }, liste.Select(u => u.NumUM));

                        Assert.False((bool)Call(ui, "Controler"));
                        Assert.Equal("", liste[0].PourAffichageErreur);
                        Assert.Contains("en double", liste[1].PourAffichageErreur);
                        Assert.Contains("Finess géographique", liste[3].PourAffichageErreur);
                        Assert.Contains("Date d'effet", liste[3].PourAffichageErreur);

                        liste.RemoveAt(3);
                        liste.RemoveAt(2);
                        Call(ui, "Exporter");
                        Assert.Equal(fic, ui.FichierExport);
                        Assert.Equal(new[] { "1001987654321101202301010109", "1002987654321101202301010059" }, File.ReadAllLines(fic));
                    }
                }
                finally { Directory.SetCurrentDirectory(cwd); }
            }
        }
    }
}
