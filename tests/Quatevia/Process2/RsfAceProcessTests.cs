using System.IO;
using System.Linq;
using ApiTransmissions.Models.TransmitSteps;
using Quatevia.Druides.MiWig.Services;
using SharedAce.Utils;
using Xunit;
using static Druides.Tests.Ace.AceTestData;

namespace Druides.Tests.Process2
{
    [Collection("MiWig processes")]
    public class RsfAceProcessTests
    {
        const string Hidden = "blocked: its DruidesLocalDb takes the connection string and the schema from the hidden string table (InitDb fails)";
        readonly ControlerFixture fx;
        public RsfAceProcessTests(ControlerFixture fx) { this.fx = fx; }

        // Two invoices, the second with a B line of 100 characters (155 or 164 expected).
        static string Input(string dir) => ControlerFixture.InputGz(dir, new object[] {
            new { IdentFacture = "F1", RsfAces = new[] { Line(LongueurRsfAceP.LG_ENREG_2022, "P", PosP, ValidP()) } },
            new { IdentFacture = "F2", RsfAces = new[] { "B" + new string(' ', 99) } } });

        static Newtonsoft.Json.Linq.JToken Faulty(string log, string code) =>
            ControlerFixture.ReadLog(log).Single(s => s["Errors"] != null && s["Errors"].Any(e => (string)e["Code"] == code));

        [Fact(Skip = "RsfAceMcoProcess " + Hidden)]
        public void RsfAce_run_logs_the_line_of_wrong_length()
        {
            fx.AssertBuilt<RsfAceMcoProcess>();
            var dir = ControlerFixture.NewDir();
            string input = Input(dir), log = Path.Combine(dir, "log.gz");
            var step = fx.Run(api => api.PostCommanderControlesRsfAce("2024-03", "2024-03", input, ControlerFixture.LoginPwd("750000001"),
                System.Guid.NewGuid().ToString(), "MCO", "RsfAce", "DGF", "1.0", log, Path.Combine(dir, "counter.json")));
            Assert.NotEqual(StepEnum.CONTROLS_FAULTED, step);
            Assert.Contains("Longueur constatée : 100 (155 ou", (string)Faulty(log, "WG-660001-28")["Errors"][0]["PlusInfos"]);
        }

        [Fact(Skip = "RsfAceLamdaMcoProcess " + Hidden)]
        public void RsfAceLamda_run_logs_the_line_of_wrong_length()
        {
            fx.AssertBuilt<RsfAceLamdaMcoProcess>();
            var dir = ControlerFixture.NewDir();
            string input = Input(dir), log = Path.Combine(dir, "log.gz");
            var step = fx.Run(api => api.PostCommanderControlesRsfAceLamda("2024-03", "2024-03", input, ControlerFixture.LoginPwd("750000001"),
                System.Guid.NewGuid().ToString(), "MCO", "RsfAceLamda", "DGF", "1.0", log, Path.Combine(dir, "counter.json"), false));
            Assert.NotEqual(StepEnum.CONTROLS_FAULTED, step);
            Assert.Contains("=100 ", (string)Faulty(log, "ace1")["Errors"][0]["PlusInfos"]);
        }
    }
}
