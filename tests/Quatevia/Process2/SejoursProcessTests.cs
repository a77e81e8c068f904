using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ApiTransmissions.Models.TransmitSteps;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using SharedCommon;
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

        // A valid record of type 160/1 whose first line is shorter than 110 characters is stored, and so is the record
        // taken before it in the same save.
        [Fact]
        public void SaveStatuses_ShortValidStayLineKeepsTheSave()
        {
            var db = new global::Quatevia.Druides.MiWig.Sejours.Utils.DruidesLocalDb(NullLogger<global::Quatevia.Druides.MiWig.Sejours.Utils.DruidesLocalDb>.Instance);
            db.InitDbFile(ControlerFixture.NewDir()).GetAwaiter().GetResult();
            var bag = new ConcurrentBag<VerifStatus> {
                new VerifStatus { UidTraitement = "T1", UidDossier = "D1", UidRecord = "R1", Id = "1", Type = "160/1", IsItOK = true, Data = new List<string> { "0123456789" } },
                new VerifStatus { UidTraitement = "T1", UidDossier = "D2", UidRecord = "R2", Id = "2", Type = "76", IsItOK = true, Data = new List<string> { "131" } } };
            db.FillInWithRecords(bag, 0, true).GetAwaiter().GetResult();
            Assert.True(db.CheckLocalDbContainsKey("T1_D1_R1_1").GetAwaiter().GetResult());
            Assert.True(db.CheckLocalDbContainsKey("T1_D2_R2_2").GetAwaiter().GetResult());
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
