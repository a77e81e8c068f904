using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DruidesClient.Models;
using DruidesClient.Services;
using Newtonsoft.Json.Linq;
using Xunit;
using Record = DruidesClient.Models.Record;

namespace Druides.Tests.Client
{
    /// <summary>
    /// Rules of the 006 services the jobs rest on, over a fresh working tree and fresh local
    /// databases (DruidesInfos is static, so every test of this class runs in one collection).
    /// </summary>
    public class ClientServicesTests : IDisposable
    {
        private readonly string _rep = Path.Combine(Path.GetTempPath(), "druides-client-" + Guid.NewGuid().ToString("N"));
        private const string Finess = "123456789";

        public ClientServicesTests()
        {
            Directory.CreateDirectory(_rep);
            DruidesInfos.FinessPmsi = Finess;
            DruidesInfos.Periode = "3";
            DruidesInfos.Annee = "2024";
            DruidesInfos.NbErrAgregMax = 1000;
            DruidesInfos.RepTravailFiness = _rep + Path.DirectorySeparatorChar;
            DruidesInfos.RepLogFiness = Path.Combine(_rep, "log") + Path.DirectorySeparatorChar;
            DruidesInfos.Fichier_BDD = Path.Combine(_rep, Cst.Nom_BDD);
            DruidesInfos.Fichier_BDD_User = Path.Combine(_rep, Cst.Nom_BDD_User);
            DruidesInfos.BaseDruides = null;
            DruidesInfos.BaseDruidesUser = null;
        }

        public void Dispose()
        {
            DruidesInfos.BaseDruides = null;
            DruidesInfos.BaseDruidesUser = null;
            try { Directory.Delete(_rep, true); } catch (IOException) { }
        }

        [Fact]
        public void FolderSettings_AreSavedUpdatedAndDeletedPerUserAndParameter()
        {
            var srv = new ParamRepertoiresSrv();
            ParamRepertoires absent = srv.ChargerParamRepertoiresByKeys("jdupont", ParamRep.TRAVAIL.ToString());
            Assert.Equal(-1, absent.Id);
            Assert.Equal("", absent.Value);

            absent.Value = @"D:\pmsi";
            srv.Enregistrer(ref absent);
            ParamRepertoires autre = new ParamRepertoires { Id = -1, WinUser = "autre", Param = ParamRep.TRAVAIL.ToString(), Value = @"E:\x" };
            srv.Enregistrer(ref autre);

            ParamRepertoires lu = srv.ChargerParamRepertoiresByKeys("jdupont", ParamRep.TRAVAIL.ToString());
            Assert.True(lu.Id > 0);
            Assert.Equal(@"D:\pmsi", lu.Value);

            lu.Value = @"D:\pmsi2";
            srv.Enregistrer(ref lu);
            srv.UpdateParamRepertoiresValue("autre", ParamRep.TRAVAIL.ToString(), @"E:\y");
            Assert.Equal(2, srv.ChargerParamRepertoiresTotal().Count);
            Assert.Equal(@"D:\pmsi2", srv.ChargerParamRepertoiresByKeys("jdupont", ParamRep.TRAVAIL.ToString()).Value);
            Assert.Equal(@"E:\y", srv.ChargerParamRepertoiresByKeys("autre", ParamRep.TRAVAIL.ToString()).Value);

            srv.SupprimerParamRepertoiresByKeys("jdupont", ParamRep.TRAVAIL.ToString());
            Assert.Equal(-1, srv.ChargerParamRepertoiresByKeys("jdupont", ParamRep.TRAVAIL.ToString()).Id);
            Assert.Single(srv.ChargerParamRepertoiresTotal());
        }

        [Fact]
        public void Users_StoredForTheOfflineCheck_AreReadBackAsStored()
        {
            var srv = new UserSrv();
            Assert.Empty(srv.ChargerUsersTotal());
            srv.Enregistrer(new Users { User = "u-chiffre", Password = "p-chiffre", ProfilsJSon = "[]" }, "jdupont");

            Users lu = Assert.Single(srv.ChargerUsersTotal());
            Assert.Equal("u-chiffre", lu.User);
            Assert.Equal("p-chiffre", lu.Password);
            Assert.Single(srv.ChargerUsersByKeys("u-chiffre"));
            Assert.Empty(srv.ChargerUsersByKeys("jdupont"));

            srv.UpdateUsersPassword("u-chiffre", "p2", "[{}]");
            Assert.Equal("p2", srv.ChargerUsersTotal().Single().Password);
        }

        [Fact]
        public void FichsupEntries_AreSavedAndReloadedByPeriod()
        {
            var srv = new USMPSrv();
            srv.Enregistrer(new USMP { Id = -1, Finess = Finess, TypeFichier = USMPSrv.TYPE_FICHIER, Annee = "2024", Periode = "3", CodeUCD = "9000001", Montant = "12.50" });
            srv.Enregistrer(new USMP { Id = -1, Finess = Finess, TypeFichier = USMPSrv.TYPE_FICHIER, Annee = "2024", Periode = "4", CodeUCD = "9000002", Montant = "1" });

            USMP lu = Assert.Single(srv.ChargerListeParPeriode("3", "2024"));
            Assert.Equal("9000001", lu.CodeUCD);
            Assert.Equal("12.50", lu.Montant);

            lu.Montant = "13";
            srv.Enregistrer(lu);
            Assert.Equal(2, srv.ChargerListe().Count);
            Assert.Equal("13", srv.ChargerListeParPeriode("3", "2024").Single().Montant);

            srv.SupprimerParAnneePeriode("3", "2024");
            Assert.Empty(srv.ChargerListeParPeriode("3", "2024"));
            Assert.Single(srv.ChargerListeParPeriode("4", "2024"));
        }

        [Fact]
        public void FichsupAggregation_KeepsTheFacilitysUniqueLinesAndReportsTheOthers()
        {
            string source = Path.Combine(_rep, "rihnp.txt");
            string Ligne(string finess, string cle) => (finess + "000" + cle).PadRight(61, '0');
            File.WriteAllLines(source, new[]
            {
                Ligne(Finess, "AAAA01CODE00001"),
                Ligne(Finess, "BBBB01CODE00002"),
                Ligne(Finess, "BBBB01CODE00002"),
                Ligne("987654321", "CCCC01CODE00003"),
                Ligne(Finess, "DDDD01") + "X",
            });
            McoInfos.Fichsup.FichierRihnProducteur = source;
            McoInfos.Fichsup.RihnProducteurSelected = true;
            McoInfos.Fichsup.RihnDemandeurSelected = McoInfos.Fichsup.LactariumSelected = McoInfos.Fichsup.PpcoSelected = McoInfos.Fichsup.SmurSelected
                = McoInfos.Fichsup.UsmpSelected = McoInfos.Fichsup.PcrSelected = McoInfos.Fichsup.VaccinSelected = McoInfos.Fichsup.MonkeyPoxSelected = false;

            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            List<Record> erreurs = new McoAgregerJsonSrv().Run().GetAwaiter().GetResult();

            // One record per duplicate after the first, one for the other facility, one for the length
            Assert.Equal(3, erreurs.Count);
            Assert.All(erreurs, r => Assert.False(r.IsItOK));
            JArray lignes = (JArray)JObject.Parse(File.ReadAllText(McoInfos.Fichsup.FichierRegroupRihn))["fichsups"];
            Assert.Equal(new[] { Ligne(Finess, "AAAA01CODE00001") }, lignes.Select(l => (string)l));
            Assert.True(File.Exists(McoInfos.Fichsup.FichierRegroupRihnGZip));
            Assert.False(File.Exists(McoInfos.Fichsup.FichierRihnProducteurAnsi));
        }

        [Fact]
        public void SmurEntries_AreSavedAndReloadedByPeriod()
        {
            var srv = new SMURSrv();
            srv.Enregistrer(new SMUR { Id = -1, Finess = Finess, TypeFichier = SMURSrv.TYPE_FICHIER, Annee = "2024", Periode = "3", FinessSMUR = "987654321", NbSortiesPrim = "4", NbSortiesSecond = "2", NbTIIH = "1" });

            SMUR lu = Assert.Single(srv.ChargerListeParPeriode("3", "2024"));
            Assert.Equal(Finess, lu.Finess);
            Assert.Equal("4", lu.NbSortiesPrim);
        }

        [Fact]
        public void FichsupAggregation_ReportsAShortPcrLineAsALengthError()
        {
            string source = Path.Combine(_rep, "pcr.txt");
            File.WriteAllLines(source, new[] { "123" });
            McoInfos.Fichsup.FichierPcr = source;
            McoInfos.Fichsup.PcrSelected = true;
            McoInfos.Fichsup.RihnProducteurSelected = McoInfos.Fichsup.RihnDemandeurSelected = McoInfos.Fichsup.LactariumSelected = McoInfos.Fichsup.PpcoSelected
                = McoInfos.Fichsup.SmurSelected = McoInfos.Fichsup.UsmpSelected = McoInfos.Fichsup.VaccinSelected = McoInfos.Fichsup.MonkeyPoxSelected = false;

            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            Record erreur = Assert.Single(new McoAgregerJsonSrv().Run().GetAwaiter().GetResult());
            Assert.False(erreur.IsItOK);
        }

        // A VACCIN line whose padded code holds an ordinary space keeps its 26 characters and is taken.
        [Fact]
        public void FichsupOqnConverters_KeepTheSpacesOfAPaddedField()
        {
            string source = Path.Combine(_rep, "vaccin.txt");
            string ligne = (Finess + "000AB 1").PadRight(26, '0');
            File.WriteAllLines(source, new[] { ligne });
            McoInfos.FichsupOqn.FichierVaccin = source;
            McoInfos.FichsupOqn.VaccinSelected = true;
            McoInfos.FichsupOqn.RihnProducteurSelected = McoInfos.FichsupOqn.RihnDemandeurSelected = McoInfos.FichsupOqn.PpcoSelected
                = McoInfos.FichsupOqn.PcrSelected = McoInfos.FichsupOqn.MonkeyPoxSelected = false;

            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            Assert.Empty(new McoAgregerJsonSrv().ConvertersAsync("", 0).GetAwaiter().GetResult());
            Assert.Equal(new[] { ligne }, File.ReadAllLines(McoInfos.FichsupOqn.FichierRegroupVaccin));
        }

        // An RSF-ACE A line whose exit date is a valid day-month-year date opens its invoice; the grouped file is compressed
        // under the name the screen sends.
        [Fact]
        public void RsfAceAggregation_TakesAnALineWithAValidExitDate()
        {
            char[] a = new string(' ', 285).ToCharArray();
            ("A" + Finess).CopyTo(0, a, SharedAce.Utils.PositionRsfAceA.TypeEnreg(285), 10);
            "15032024".CopyTo(0, a, SharedAce.Utils.PositionRsfAceA.DateSortie(285), 8);
            McoInfos.RsfAce.FichierRsfAce = Path.Combine(_rep, "rsface.txt");
            File.WriteAllLines(McoInfos.RsfAce.FichierRsfAce, new[] { new string(a) });

            Assert.Empty(new McoAgregerJsonSrv().AgregerRsfAceToJson());
            Assert.Single(JArray.Parse(File.ReadAllText(McoInfos.RsfAce.FichierRegroupRsfAce)));
            Assert.True(File.Exists(McoInfos.RsfAce.FichierRegroupRsfAceGZip));
        }

        // An A line of another facility between two taken A lines is reported, and the grouped file holds the two
        // invoices only, no empty element in their place.
        [Fact]
        public void RsfAceAggregation_ARejectedALineBetweenTwoInvoices_AddsNoEmptyInvoice()
        {
            string A(string finess)
            {
                char[] a = new string(' ', 285).ToCharArray();
                ("A" + finess).CopyTo(0, a, SharedAce.Utils.PositionRsfAceA.TypeEnreg(285), 10);
                "15032024".CopyTo(0, a, SharedAce.Utils.PositionRsfAceA.DateSortie(285), 8);
                return new string(a);
            }
            McoInfos.RsfAce.FichierRsfAce = Path.Combine(_rep, "rsface.txt");
            File.WriteAllLines(McoInfos.RsfAce.FichierRsfAce, new[] { A(Finess), A("987654321"), A(Finess) });

            Assert.Single(new McoAgregerJsonSrv().AgregerRsfAceToJson());
            JArray factures = JArray.Parse(File.ReadAllText(McoInfos.RsfAce.FichierRegroupRsfAce));
            Assert.Equal(new[] { "Object", "Object" }, factures.Select(f => f.Type.ToString()));
        }

        // Two DATEXP files of the RSF-OQN job give a grouped file that a JSON parser reads as an array of two objects.
        [Fact]
        public void RsfOqnDatexp_TwoFiles_GiveAValidJsonArray()
        {
            Directory.CreateDirectory(Path.Combine(_rep, Cst.MCO.NomRegroupRsfOqnBase));
            McoInfos.RsfOqn.Datexp.FichierCarTCellsPatient = Path.Combine(_rep, "cartpat.txt");
            File.WriteAllLines(McoInfos.RsfOqn.Datexp.FichierCarTCellsPatient, new[] { "FINESS;NIR;DATE", "123456789;1;20240301" });
            McoInfos.RsfOqn.Datexp.FichierCarTCellsSuivi = null;
            McoInfos.RsfOqn.Datexp.FichierMedCancer = Path.Combine(_rep, "medcancer.txt");
            File.WriteAllLines(McoInfos.RsfOqn.Datexp.FichierMedCancer, new[] { "FINESS;UCD;DATE", "123456789;9000001;20240302" });

            new McoAgregerJsonSrv().AgregerRsfOqnDatexpToJson();

            JArray groupe = JArray.Parse(File.ReadAllText(McoInfos.RsfOqn.FichierRegroupRsfDatexp));
            Assert.Equal(new[] { "CARTCELLS_PATIENT", "MEDCANCER" }, groupe.Select(o => (string)o["type"]));
        }

        [Fact]
        public void FichsupReport_CountsTheResultLogRecordsAndErrors()
        {
            Directory.CreateDirectory(McoInfos.Fichsup.RepResultLogRihn);
            Directory.CreateDirectory(McoInfos.Fichsup.RepResultLogRihnCrGlobaux);
            Directory.CreateDirectory(McoInfos.Fichsup.RepResultLogRihnCrDetail);
            var enregistrements = new[]
            {
                new Record { Type = "RIHN", Id = "1", IsItOK = true, Errors = new List<RecordError>(), Data = new List<string> { "l1" } },
                new Record { Type = "RIHN", Id = "2", IsItOK = false, Data = new List<string> { "l2" },
                    Errors = new List<RecordError> { new RecordError { Type = "E", Code = "R12", Message = "Code acte inconnu", PlusInfos = "X" } } },
                new Record { Type = "MONO", Id = "3", IsItOK = false, Data = new List<string> { "l3" },
                    Errors = new List<RecordError> { new RecordError { Type = "E", Code = "R12", Message = "Code acte inconnu", PlusInfos = "Y" } } },
            };
            File.WriteAllText(Path.Combine(McoInfos.Fichsup.RepResultLogRihn, "CTLRES_1.txt"), Newtonsoft.Json.JsonConvert.SerializeObject(enregistrements));
            McoInfos.Fichsup.RihnProducteurSelected = true;

            // The HTML page takes its style sheet from Source beside the executable
            string css = new FileInfo(System.Windows.Forms.Application.ExecutablePath).DirectoryName + @"\Source\StyleC4Druides.css";
            bool cssAjoute = !File.Exists(css);
            if (cssAjoute) { Directory.CreateDirectory(Path.GetDirectoryName(css)); File.WriteAllText(css, "body {}"); }
            try { new RapportMCOFichsupSrv().CreerRapportsMcoFsRihn(new List<Record>()); }
            finally { if (cssAjoute) File.Delete(css); }

            string detail = File.ReadAllText(McoInfos.Fichsup.FichierRapportFsRihnDetailCsv);
            Assert.StartsWith(Cst.MCO.EnteteRapportFsRihnDetail, detail);
            Assert.Contains("R12", detail);
            JToken rapport = JToken.Parse(File.ReadAllText(McoInfos.Fichsup.FichierRapportFsRihnGlobalJson));
            Assert.Contains("\"R12\"", rapport.ToString());
            Assert.Contains(">3<", File.ReadAllText(McoInfos.Fichsup.FichierRapportFsRihnGlobal).Replace(" ", ""));
        }

        [Fact]
        public void AnonymisationRows_AreFoundByAdmissionNumberAndDeletedById()
        {
            var srv = new AnoHospSrv();
            srv.ChargerListe();
            DruidesInfos.BaseDruides.ExecuterRequete("INSERT INTO MCO_ANOHOSP (NumAdminSej, LigneComplete) VALUES ('ADM001', 'ligne 1')");

            McoAnoHosp lu = srv.ChargerListeParNumAdminSej("adm001");
            Assert.Equal("ligne 1", lu.LigneComplete);
            srv.SupprimerParId(lu.Id);
            Assert.Empty(srv.ChargerListe());
        }

        [Fact]
        public void AnonymisationRows_AreSavedAndUpdated()
        {
            var srv = new AnoHospSrv();
            srv.Enregistrer(new McoAnoHosp { Id = -1, NumAdminSej = "ADM002", LigneComplete = "ligne 2" });
            McoAnoHosp lu = Assert.Single(srv.ChargerListe());
            Assert.Equal("ADM002", lu.NumAdminSej);

            lu.LigneComplete = "ligne 2 bis";
            srv.Enregistrer(lu);
            Assert.Equal("ligne 2 bis", Assert.Single(srv.ChargerListe()).LigneComplete);
        }

        [Fact]
        public void AnonymisationLookup_OfAnAdmissionNumberNotStored_FindsNothing()
        {
            Assert.Null(new AnoHospSrv().ChargerListeParNumAdminSej("ADM404"));
        }

        [Fact]
        public void ImportFileList_LoadsAnEntryWhoseKeyHasThreeParts()
        {
            var srv = new ImportFichierSrv();
            srv.ChargerListe();
            DruidesInfos.BaseDruides.ExecuterRequete("INSERT INTO ImportFichier (CleFichier, NomFichier, Coche) VALUES ('RSS|MCO|DGF', 'rss.txt', 1)");

            ImportFichier lu = Assert.Single(srv.ChargerListe());
            Assert.Equal("rss.txt", lu.NomFichierImport);
            Assert.Equal(TypeFichier.RSS, lu.TypeFichierImport);
        }
    }
}
