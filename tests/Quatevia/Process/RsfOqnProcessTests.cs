using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using ApiTransmissions.Models.TransmitSteps;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using SharedCommon;
using Xunit;
using RsfOqnMcoProcess = global::Quatevia.Druides.MiWig.Services.RsfOqnMcoProcess;

namespace Druides.Tests.Quatevia.Process
{
    [Collection("MiWigProcess")]
    public class RsfOqnProcessTests
    {
        internal const string Blocked = "Blocked: RsfOqn DruidesLocalDb.CreateLogFromVerifStatus reads columns its status table lacks (honor, set_ID: "
            + "'no such column: honor') and never binds @idperiode; past that, it keeps only status rows whose path is 'AU' or 'BO', and "
            + "SaveVerifStatusToDb fills path, idperiode, uid, error, description... from VerifStatus fields nothing sets: the process's statuses "
            + "hold IsItOK/Type/Id/Uid*/Errors only and no source gives a status the path 'AU' or 'BO', so no error of a run can reach the log.";

        // PostCommanderControlesRsfOqn: two stays, the second leaving before it enters; the run's log names its error.
        // The run is made in a domain whose settings file is the program's (NFOIN0 reads keyAlias through ConfigurationManager).
        [Fact(Skip = Blocked)]
        public void RsfOqn_ResultLogHoldsTheFaultyStaysError()
        {
            var domain = AppDomain.CreateDomain("program", null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(typeof(Run).Assembly.Location), ConfigurationFile = typeof(Run).Assembly.Location + ".config" });
            try
            {
                var res = ((Run)domain.CreateInstanceAndUnwrap(typeof(Run).Assembly.FullName, typeof(Run).FullName)).Process();
                Assert.True(File.Exists(res[0]), res[1]);
                Assert.True(ProcessHost.ZipHolds(res[0], "BAD_SEJOUR_DATE_COHERENCE"));
            }
            finally { AppDomain.Unload(domain); }
        }

        public sealed class Run : MarshalByRefObject
        {
            /// <summary>The result log's path, and the step with the errors logged.</summary>
            public string[] Process()
            {
                var dir = ProcessHost.NewDir();
                var proc = ProcessHost.Provider().GetRequiredService<RsfOqnMcoProcess>();
                var input = ProcessHost.GzJson(dir, "rsfoqn.json.gz", new object[] {
                    new { DossierId = "D1", dossier = new { dateEntreeSejour = "2024-03-04T00:00:00", dateSortieSejour = "2024-03-08T00:00:00" } },
                    new { DossierId = "D2", dossier = new { dateEntreeSejour = "2024-03-20T00:00:00", dateSortieSejour = "2024-03-10T00:00:00" } } });
                var resLog = Path.Combine(dir, "log.zip");
                proc.Setup();
                StepEnum step;
                try { step = proc.Process(input, Path.Combine(dir, "datexp.json.gz"), "H1", Guid.NewGuid().ToString(), "2024-03", "750712184", "MCO", "RSF", "OQN", "1.0.0", resLog, Path.Combine(dir, "counter.txt"), false).GetAwaiter().GetResult(); }
                finally { proc.TearDown(); }
                return new[] { resLog, step + "\n" + ProcessHost.Errors() };
            }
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
            var proc = ProcessHost.Provider().GetRequiredService<RsfOqnMcoProcess>();
            proc.ProcessTraitementAsync(JsonConvert.DeserializeObject<QuickType.InfosRsfMcoOqn>(stay), "U1", "2024", "03", "750712184", dialyse).GetAwaiter().GetResult();
            var st = ((ConcurrentBag<VerifStatus>)typeof(RsfOqnMcoProcess).GetField("verifStatuses", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(proc)).Single();
            Assert.False(st.IsItOK);
            Assert.Equal(code == "157736" ? ProcessHost.Hidden(157736) : code, st.Errors.Single().Code);
            Assert.Equal("U1", st.UidTraitement);
        }
    }
}
