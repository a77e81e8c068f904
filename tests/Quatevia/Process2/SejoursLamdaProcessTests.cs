using System;
using System.Collections.Concurrent;
using System.IO;
using Microsoft.Extensions.Logging.Abstractions;
using SharedCommon;
using Xunit;
using Proc = Quatevia.Druides.MiWig.Services.SejoursLamdaMcoProcess;

namespace Druides.Tests.Process2
{
    [Collection("MiWig processes")]
    public class SejoursLamdaProcessTests
    {
        readonly ControlerFixture fx;
        public SejoursLamdaProcessTests(ControlerFixture fx) { this.fx = fx; }

        private static readonly object StayD1 = new { dossierId = "D1", dateEntreeSejour = "2024-03-04T00:00:00", dateSortieSejour = "2024-03-08T00:00:00", dateNaissance = "1980-01-02T00:00:00", sexe = "1" };

        // PostCommanderControlesSejLamdaMcoDgf on one list of stays; returns the result log.
        string Run(params object[] dossiers)
        {
            fx.AssertBuilt<Proc>();
            var dir = ControlerFixture.NewDir();
            string input = ControlerFixture.InputGz(dir, new object[] { new[] { new { listDossiersId = "L1", dossiers } } }), resLog = Path.Combine(dir, "log.zip");
            var step = fx.Run(api => api.PostCommanderControlesSejLamdaMcoDgf("2024-03", "2024-03", input, ControlerFixture.LoginPwd("750712184"),
                Guid.NewGuid().ToString(), "MCO", "SEJ", "DGF", "1.0.0", resLog, Path.Combine(dir, "counter.txt"), false));
            Assert.True(File.Exists(resLog), step.ToString());
            return resLog;
        }

        // Two stays, the second without dates; the run's log names its error (code: hidden string 157872).
        [Fact]
        public void SejLamdaMcoDgf_ResultLogHoldsTheFaultyStaysError()
        {
            var resLog = Run(StayD1, new { dossierId = "D2", dateNaissance = "1975-05-06T00:00:00", sexe = "2" });
            Assert.True(ControlerFixture.ZipHolds(resLog, ControlerFixture.Hidden(157872)) && ControlerFixture.ZipHolds(resLog, "D2"));
        }

        // A later run of the program's one process: its log names its own faulty stay, and not the first run's.
        [Theory]
        [InlineData("2024-03-20T00:00:00", "D2", 157802)] // leaves before it enters
        [InlineData("2024-03-04T00:00:00", "D1", 157736)] // same stay id twice
        public void SecondRun_LogHoldsOnlyItsOwnErrors(string entry, string id, int code)
        {
            Run(StayD1, new { dossierId = "D2", dateNaissance = "1975-05-06T00:00:00", sexe = "2" });
            var resLog = Run(StayD1, new { dossierId = id, dateEntreeSejour = entry, dateSortieSejour = "2024-03-10T00:00:00", dateNaissance = "1975-05-06T00:00:00", sexe = "2" });
            Assert.True(ControlerFixture.ZipHolds(resLog, ControlerFixture.Hidden(code)));
            Assert.False(ControlerFixture.ZipHolds(resLog, ControlerFixture.Hidden(157872)));
        }

        // A run whose statuses fill whole batches: the batch save empties the bag, and the run's last save then finds
        // it empty and stores nothing more.
        [Fact]
        public void LastSave_AfterWholeBatches_StoresNothingMore()
        {
            var db = new global::Quatevia.Druides.MiWig.SejoursLamda.Utils.DruidesLocalDb(NullLogger<global::Quatevia.Druides.MiWig.SejoursLamda.Utils.DruidesLocalDb>.Instance);
            db.InitDb(ControlerFixture.NewDir()).GetAwaiter().GetResult();
            var bag = new ConcurrentBag<VerifStatus> { new VerifStatus { UidTraitement = "T1", IsItOK = true } };
            db.SaveVerifStatusToDb(bag, 1, false).GetAwaiter().GetResult();
            db.SaveVerifStatusToDb(bag, 0, true).GetAwaiter().GetResult();
            Assert.Equal(1, db.CountVerifStatus("T1").GetAwaiter().GetResult());
        }
    }
}
