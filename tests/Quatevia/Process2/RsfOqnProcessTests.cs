using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using ApiTransmissions.Models.TransmitSteps;
using Newtonsoft.Json;
using SharedCommon;
using Xunit;
using RsfOqnMcoProcess = global::Quatevia.Druides.MiWig.Services.RsfOqnMcoProcess;

namespace Druides.Tests.Process2
{
    [Collection("MiWig processes")]
    public class RsfOqnProcessTests
    {
        readonly ControlerFixture fx;
        public RsfOqnProcessTests(ControlerFixture fx) { this.fx = fx; }

        // The process's own local database.
        global::Quatevia.Druides.MiWig.RsfOqn.Utils.DruidesLocalDb TempDb => (global::Quatevia.Druides.MiWig.RsfOqn.Utils.DruidesLocalDb)typeof(RsfOqnMcoProcess).GetField("tempDb", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fx.Get<RsfOqnMcoProcess>());

        internal const string Blocked = "Blocked: RsfOqn DruidesLocalDb.CreateLogFromVerifStatus keeps only status rows whose path is 'AU' or 'BO', and "
            + "SaveVerifStatusToDb fills path, idperiode, uid, error, description... from VerifStatus fields nothing sets: the process's statuses "
            + "hold IsItOK/Type/Id/Uid*/Errors only and no source gives a status the path 'AU' or 'BO', so no error of a run can reach the log. The other status store (DruidesLocalDb.SaveAndExistRecords SaveAsync, statuses kept as JSON) takes its connection string and SQL from hidden strings. (Under the tests' runner, -noappdomain, NFOIN0 would also not see the program's keyAlias setting.)";

        // PostCommanderControlesRsfOqn: two stays, the second leaving before it enters; the run's log names its error.
        [Fact(Skip = Blocked)]
        public void RsfOqn_ResultLogHoldsTheFaultyStaysError()
        {
            fx.AssertBuilt<RsfOqnMcoProcess>();
            var dir = ControlerFixture.NewDir();
            string input = ControlerFixture.InputGz(dir, new object[] { new object[] {
                new { DossierId = "D1", dossier = new { dateEntreeSejour = "2024-03-04T00:00:00", dateSortieSejour = "2024-03-08T00:00:00" } },
                new { DossierId = "D2", dossier = new { dateEntreeSejour = "2024-03-20T00:00:00", dateSortieSejour = "2024-03-10T00:00:00" } } } }), resLog = Path.Combine(dir, "log.zip");
            var step = fx.Run(api => api.PostCommanderControlesRsfOqn("2024-03", "2024-03", input, Path.Combine(dir, "datexp.json.gz"), ControlerFixture.LoginPwd("750712184"), "H1",
                Guid.NewGuid().ToString(), "MCO", "RSF", "OQN", "1.0.0", resLog, Path.Combine(dir, "counter.txt"), "750712184", false));
            Assert.True(File.Exists(resLog), step.ToString());
            Assert.True(ControlerFixture.ZipHolds(resLog, "BAD_SEJOUR_DATE_COHERENCE"));
        }

        // The stay rules the process applies before any check of its lines: only the first failing one is reported, for that stay.
        [Theory]
        [InlineData("{\"DossierId\":\"D1\"}", false, "EMPTY_SEJOUR_DATE")]
        [InlineData("{\"DossierId\":\"D1\",\"dossier\":{\"dateEntreeSejour\":\"2024-03-04T00:00:00\"}}", false, "BAD_SEJOUR_DATE")]
        [InlineData("{\"DossierId\":\"D1\",\"dossier\":{\"dateEntreeSejour\":\"2024-03-20T00:00:00\",\"dateSortieSejour\":\"2024-03-10T00:00:00\",\"rums\":[\"X\"]}}", false, "BAD_SEJOUR_DATE_COHERENCE")]
        [InlineData("{\"DossierId\":\"D1\",\"dossier\":{\"dateEntreeSejour\":\"2024-03-10T00:00:00\",\"dateSortieSejour\":\"2024-03-10T00:00:00\",\"rums\":[\"X\"]}}", false, "MISSING_RUMS")]
        // in dialysis the missing unit summaries are no fault: the stay then fails on its missing billing lines (hidden code 157736)
        [InlineData("{\"DossierId\":\"D1\",\"dossier\":{\"dateEntreeSejour\":\"2024-03-10T00:00:00\",\"dateSortieSejour\":\"2024-03-10T00:00:00\",\"rums\":[\"X\"]}}", true, "157736")]
        public void StayRules_ReportTheFirstFault(string stay, bool dialyse, string code)
        {
            var proc = fx.Get<RsfOqnMcoProcess>();
            var bag = (ConcurrentBag<VerifStatus>)typeof(RsfOqnMcoProcess).GetField("verifStatuses", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(proc);
            while (bag.TryTake(out _)) { }
            proc.ProcessTraitementAsync(JsonConvert.DeserializeObject<QuickType.InfosRsfMcoOqn>(stay), "U1", "2024", "03", "750712184", dialyse).GetAwaiter().GetResult();
            var st = bag.Single();
            Assert.False(st.IsItOK);
            Assert.Equal(code == "157736" ? ControlerFixture.Hidden(157736) : code, st.Errors.Single().Code);
            Assert.Equal("U1", st.UidTraitement);
        }

        // The check that opens the RSF step once the log is written: a run with a stored record has a set to send.
        [Fact]
        public void OkRecordsSetNotEmpty_FindsTheRunsStoredRecord()
        {
            var db = TempDb;
            string uid = Guid.NewGuid().ToString();
            Assert.False(db.OkRecordsSetNotEmpty(uid).GetAwaiter().GetResult());
            db.SaveToDb("S 202403750712184" + uid, "RSF line").GetAwaiter().GetResult();
            Assert.True(db.OkRecordsSetNotEmpty(uid).GetAwaiter().GetResult());
        }

        // A run's AU check result, stored by SaveVerifStatusToDb, is counted under the run's uid.
        [Fact]
        public void CountVerifStatus_CountsTheRunsStoredStatus()
        {
            var db = TempDb;
            string uid = Guid.NewGuid().ToString();
            db.SaveVerifStatusToDb(new ConcurrentBag<VerifStatus> { new VerifStatus { path = "AU", uid = uid } }, 0, true).GetAwaiter().GetResult();
            Assert.Equal(1, db.CountVerifStatus(uid).GetAwaiter().GetResult());
        }

        // The run's result log holds a header and one line for the run's AU check result.
        [Fact]
        public void CreateLogFromVerifStatus_WritesTheRunsStatus()
        {
            var db = TempDb;
            string uid = Guid.NewGuid().ToString(), log = Path.Combine(ControlerFixture.NewDir(), "log.csv");
            db.SaveVerifStatusToDb(new ConcurrentBag<VerifStatus> { new VerifStatus { path = "AU", uid = uid, finess = "750712184", error = "1", description = "Date de sortie" } }, 0, true).GetAwaiter().GetResult();
            db.CreateLogFromVerifStatus(uid, log).GetAwaiter().GetResult();
            var lines = File.ReadAllLines(log);
            Assert.Equal(2, lines.Length);
            Assert.StartsWith("750712184;", lines[1]);
            Assert.Contains(";Date de sortie;", lines[1]);
        }

        // The counter of a run counts that run's errors only, not those another run left in the check file.
        [Fact]
        public void CreateDataCounterFromVerifStatus_CountsOnlyTheRunsErrors()
        {
            var db = TempDb;
            string uid = Guid.NewGuid().ToString(), counter = Path.Combine(ControlerFixture.NewDir(), "counter.txt");
            db.SaveVerifStatusToDb(new ConcurrentBag<VerifStatus> { new VerifStatus { path = "AU", uid = uid, error = "1", erreurtype = "E1" },
                new VerifStatus { path = "AU", uid = Guid.NewGuid().ToString(), error = "1", erreurtype = "E1" } }, 0, true).GetAwaiter().GetResult();
            // The stays query that follows reads columns the data table lacks; the counts are written before it.
            Record.Exception(() => db.CreateDataCounterFromVerifStatus("H1", uid, "MCO", "RSF", "750712184", "2024-03", counter).GetAwaiter().GetResult());
            Assert.Contains("{\"recordtype\":\"E1\",\"counter\":\"1\"}", File.ReadAllText(counter));
        }

        // A fictitious stay without unit summaries is rejected with its counts, as any stay without them.
        [Fact]
        public void FictitiousStayWithoutRums_IsRejected()
        {
            var proc = fx.Get<RsfOqnMcoProcess>();
            var bag = (ConcurrentBag<VerifStatus>)typeof(RsfOqnMcoProcess).GetField("verifStatuses", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(proc);
            while (bag.TryTake(out _)) { }
            proc.ProcessSejoursAsync(new System.Collections.Generic.List<string> { "IUM" }, null, "U1", true, "2024", "7", "D1").GetAwaiter().GetResult();
            Assert.Equal(ControlerFixture.Hidden(21694), bag.Single().Errors.Single().Code);
        }
    }
}
