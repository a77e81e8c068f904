using System;
using System.IO;
using System.Linq;
using ApiTransmissions.Models.TransmitSteps;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Druides.Tests.Process2
{
    [Collection("MiWig processes")]
    public class SejoursProcessTests
    {
        readonly ControlerFixture fx;
        public SejoursProcessTests(ControlerFixture fx) { this.fx = fx; }

        // PostCommanderControlesSejMcoDgf: two stays, the second leaving before it enters; the run's log names its error.
        [Fact]
        public void SejMcoDgf_ResultLogHoldsTheFaultyStaysError()
        {
            var (step, resLog) = Run(new[] { new {
                listDossiersId = "L1",
                dossiers = new object[] {
                    new { dossierId = "D1", dateEntreeSejour = "2024-03-04T00:00:00", dateSortieSejour = "2024-03-08T00:00:00", dateNaissance = "1980-01-02T00:00:00", sexe = "1" },
                    new { dossierId = "D2", dateEntreeSejour = "2024-03-20T00:00:00", dateSortieSejour = "2024-03-10T00:00:00", dateNaissance = "1975-05-06T00:00:00", sexe = "2" },
                } } });
            Assert.True(ControlerFixture.ZipHolds(resLog, "date_sejour_debut_apres_fin"));
            // No stay passed its checks: controls end, nothing is to transmit.
            Assert.Equal(StepEnum.TRANSMIT_IMPOSSIBLE, step);
        }

        // Launching's checks on a stays list: a list whose ids repeat forwards none of its stays, a stay needs both dates,
        // a same-day stay passes the date check, a list without stays is reported.
        [Theory]
        [InlineData("[{dossierId:'D1',dateEntreeSejour:'2024-03-04',dateSortieSejour:'2024-03-08'},{dossierId:'D1',dateEntreeSejour:'2024-03-05',dateSortieSejour:'2024-03-09'}]", "id_dossier_doublons", "pas_eds_ns_sexe")]
        [InlineData("[{dossierId:'D1',dateEntreeSejour:'2024-03-04'}]", "date_sejour_debut_fin_obligatoires", "pas_eds_ns_sexe")]
        [InlineData("[{dossierId:'D1',dateEntreeSejour:'2024-03-04',dateSortieSejour:'2024-03-04'}]", "pas_eds_ns_sexe_date_naissance", "date_sejour_debut_apres_fin")]
        [InlineData(null, "liste_dossier_vide_ou_null", "id_dossier_doublons")]
        public void SejMcoDgf_StaysListChecks(string dossiers, string expected, string absent)
        {
            var rec = new JObject { ["listDossiersId"] = "L1" };
            if (dossiers != null) rec["dossiers"] = JArray.Parse(dossiers);
            var (_, resLog) = Run(new JArray(rec));
            Assert.True(ControlerFixture.ZipHolds(resLog, expected));
            Assert.False(ControlerFixture.ZipHolds(resLog, absent));
        }

        // A unit index line shorter than 16 characters gets its length error like any line of wrong length.
        [Fact]
        public void SejMcoDgf_ShortIumLineGetsItsLengthError()
        {
            var proc = fx.Get<global::Quatevia.Druides.MiWig.Services.SejoursMcoProcess>();
            var bag = (System.Collections.Concurrent.ConcurrentBag<SharedCommon.VerifStatus>)proc.GetType().GetField("verifStatuses", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(proc);
            while (bag.TryTake(out _)) { }
            proc.SaveIumsAsync(new System.Collections.Generic.List<string> { "123456789" }, "T1", "7", "D1", "2024", "750712184").GetAwaiter().GetResult();
            Assert.Equal("ETEDET", Assert.Single(bag).Errors.Single().Code);
        }

        (StepEnum, string) Run(object stays)
        {
            fx.AssertBuilt<global::Quatevia.Druides.MiWig.Services.SejoursMcoProcess>();
            var dir = ControlerFixture.NewDir();
            string input = ControlerFixture.InputGz(dir, new[] { stays }), resLog = Path.Combine(dir, "log.zip");
            var step = fx.Run(api => api.PostCommanderControlesSejMcoDgf("2024-03", "2024-03", input, Path.Combine(dir, "datexp.json.gz"), ControlerFixture.LoginPwd("750712184"),
                Guid.NewGuid().ToString(), "MCO", "SEJ", "DGF", "1.0.0", resLog, Path.Combine(dir, "counter.txt")));
            Assert.True(File.Exists(resLog), step.ToString());
            return (step, resLog);
        }
    }
}
