using System.IO;
using System.Linq;
using ApiTransmissions.Models.TransmitSteps;
using Quatevia.Druides.MiWig;
using Xunit;
using static Druides.Tests.Shared.SharedRecordLine;

namespace Druides.Tests.Process2
{
    [Collection("MiWig processes")]
    public class FichSupProcessTests
    {
        readonly ControlerFixture fx;
        public FichSupProcessTests(ControlerFixture fx) { this.fx = fx; }

        // Each type's good lines reach its check (which rejects the FINESS absent from the shipped
        // reference) and only the line of wrong length gets code 1.
        [Theory]
        [InlineData("minr", 83, 18, "LAC")]
        [InlineData("minp", 45, 9, "SMU")]
        public void Fichsup_run_logs_the_record_of_wrong_length(string idfichsup, int length, int tagAt, string tag)
        {
            fx.AssertBuilt<FichSupMcoProcess>();
            var dir = ControlerFixture.NewDir();
            string Good(string geo) => Build(length, 0, "123456789", 12, "2023", 16, "03", 18, geo, tagAt, tag, 27, "     1");
            var bad = Good("987654321").Substring(0, length - 3);
            var input = ControlerFixture.InputGz(dir, new object[] {
                new { fichsups = new[] { Good("987654321") } }, new { fichsups = new[] { bad } }, new { fichsups = new[] { Good("987654322") } } });
            string log = Path.Combine(dir, "log.gz"), counter = Path.Combine(dir, "counter.json");
            var uid = System.Guid.NewGuid().ToString();

            var step = fx.Run(api => api.PostCommanderControlesFichsup("2023-03", "2023-03", input, ControlerFixture.LoginPwd("123456789"),
                uid, "MCO", "FichSup", idfichsup, log, counter));

            Assert.NotEqual(StepEnum.CONTROLS_FAULTED, step);
            var statuses = ControlerFixture.ReadLog(log);
            Assert.Equal(3, statuses.Count);
            var lengthErrors = statuses.Where(s => s["Errors"] != null && s["Errors"].Any(e => (string)e["Code"] == "1")).ToList();
            Assert.Single(lengthErrors);
            Assert.Equal(bad, (string)lengthErrors[0]["Data"][0]);
            Assert.Contains((length - 3) + " au lieu de " + length, (string)lengthErrors[0]["Errors"][0]["PlusInfos"]);
            // The export (ExportPanier) reads the stored log back.
            Assert.True(fx.Get<FichSupMcoProcess>().GetLogBytes(uid, Path.Combine(dir, "back.gz")).Result);
            Assert.Equal(File.ReadAllBytes(log), File.ReadAllBytes(Path.Combine(dir, "back.gz")));
        }

        // An input without records ends the run as faulted.
        [Theory]
        [InlineData(false, "minr")]
        [InlineData(true, "fs_ppco")]
        public void Fichsup_run_of_an_empty_input_is_faulted(bool oqn, string idfichsup)
        {
            var dir = ControlerFixture.NewDir();
            var input = ControlerFixture.InputGz(dir, new object[0]);
            string log = Path.Combine(dir, "log.gz"), counter = Path.Combine(dir, "counter.json"), uid = System.Guid.NewGuid().ToString();
            var step = fx.Run(api => oqn
                ? api.PostCommanderControlesFichsupOqn("2019-01", "2019-01", input, ControlerFixture.LoginPwd("123456789"), uid, "MCO", "FichSupOqn", idfichsup, log, counter)
                : api.PostCommanderControlesFichsup("2023-03", "2023-03", input, ControlerFixture.LoginPwd("123456789"), uid, "MCO", "FichSup", idfichsup, log, counter));
            Assert.Equal(StepEnum.CONTROLS_FAULTED, step);
        }

        [Fact]
        public void FichsupOqn_ppco_run_logs_the_record_of_unknown_folder_code()
        {
            fx.AssertBuilt<FichSupOqnMcoProcess>();
            var dir = ControlerFixture.NewDir();
            string Ppco(string dossier) => Build(238, 0, "123456789", 9, dossier, 12, "2019", 16, "01");
            var input = ControlerFixture.InputGz(dir, new object[] {
                new { fichsups = new[] { Ppco("001"), Ppco("002") } }, new { fichsups = new[] { Ppco("001") } } });
            string log = Path.Combine(dir, "log.gz"), counter = Path.Combine(dir, "counter.json");

            var uid = System.Guid.NewGuid().ToString();
            var step = fx.Run(api => api.PostCommanderControlesFichsupOqn("2019-01", "2019-01", input, ControlerFixture.LoginPwd("123456789"),
                uid, "MCO", "FichSupOqn", "fs_ppco", log, counter));

            Assert.NotEqual(StepEnum.CONTROLS_FAULTED, step);
            var statuses = ControlerFixture.ReadLog(log);
            Assert.Equal(3, statuses.Count);
            var folderErrors = statuses.Where(s => s["Errors"] != null && s["Errors"].Any(e => (string)e["Code"] == "_flatfile")).ToList();
            Assert.Single(folderErrors);
            Assert.Equal(Ppco("002"), (string)folderErrors[0]["Data"][0]);
            Assert.Contains("'002'", (string)folderErrors[0]["Errors"][0]["PlusInfos"]);
            Assert.True(fx.Get<FichSupOqnMcoProcess>().GetLogBytes(uid, Path.Combine(dir, "back.gz")).Result);
            Assert.Equal(File.ReadAllBytes(log), File.ReadAllBytes(Path.Combine(dir, "back.gz")));
        }

        // OQN RIHN file (what the OQN screen hands as fs_rihnp): a valid producer line (61) and requester line (51) of a
        // facility in the references both reach the archive kept under the run's uid, the lot's address.
        [Fact]
        public void FichsupOqn_rihn_run_archives_its_producer_and_requester_lines()
        {
            fx.AssertBuilt<FichSupOqnMcoProcess>();
            var dir = ControlerFixture.NewDir();
            const string finess = Client.ScreenDriver.Finess;
            string rihnp = Build(61, 0, finess, 9, "001", 12, "2023", 16, "04", 18, "BENEF0001", 27, "P001", 31, "         1", 41, "         1", 51, "       100");
            string rihnd = Build(51, 0, finess, 9, "001", 12, "2023", 16, "04", 18, finess, 27, "D001", 31, "         1", 41, "       100");
            var input = ControlerFixture.InputGz(dir, new object[] { new { fichsups = new[] { rihnp, rihnd } } });
            string log = Path.Combine(dir, "log.gz"), counter = Path.Combine(dir, "counter.json"), arch = Path.Combine(dir, "arch.zip");
            var refs = Client.ClientScreensTests.RihnReferences;
            var avant = refs.Select(r => File.ReadAllText(Path.Combine(ControlerFixture.Output, r.Item1.Replace('\\', '/')))).ToArray();
            var process = fx.Get<FichSupOqnMcoProcess>();
            try
            {
                foreach (var r in refs) Quatevia.Loaders.FichsupLoaderTests.WriteRef(r.Item1, r.Item2);
                process.TearDown();
                var uid = System.Guid.NewGuid().ToString();
                var step = fx.Run(api => api.PostCommanderControlesFichsupOqn("2023-04", "2023-04", input, ControlerFixture.LoginPwd(finess),
                    uid, "MCO", "FichSupOqn", "fs_rihnp", log, counter));

                Assert.Equal(StepEnum.TRANSMIT_POSSIBLE, step);
                Assert.All(ControlerFixture.ReadLog(log), s => Assert.True((bool)s["IsItOK"]));
                Assert.True(process.GetArchInBytes(uid, arch).Result);
                Assert.True(ControlerFixture.ZipHolds(arch, rihnp) && ControlerFixture.ZipHolds(arch, rihnd));
            }
            finally
            {
                for (int i = 0; i < refs.Length; i++) Quatevia.Loaders.FichsupLoaderTests.WriteRef(refs[i].Item1, avant[i]);
                process.TearDown();
            }
        }
    }
}
