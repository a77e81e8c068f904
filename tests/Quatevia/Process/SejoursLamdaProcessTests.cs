using System;
using System.IO;
using ApiTransmissions.Models.TransmitSteps;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using Proc = Quatevia.Druides.MiWig.Services.SejoursLamdaMcoProcess;

namespace Druides.Tests.Quatevia.Process
{
    [Collection("MiWigProcess")]
    public class SejoursLamdaProcessTests
    {
        private static readonly object StayD1 = new { dossierId = "D1", dateEntreeSejour = "2024-03-04T00:00:00", dateSortieSejour = "2024-03-08T00:00:00", dateNaissance = "1980-01-02T00:00:00", sexe = "1" };

        // As PostCommanderControlesSejLamdaMcoDgf runs it: Setup, Process, TearDown; returns the result log.
        private static string Run(Proc proc, params object[] dossiers)
        {
            var dir = ProcessHost.NewDir();
            var input = ProcessHost.GzJson(dir, "sejlamda.json.gz", new[] { new { listDossiersId = "L1", dossiers } });
            var resLog = Path.Combine(dir, "log.zip");
            proc.Setup();
            StepEnum step;
            try { step = proc.Process(input, Guid.NewGuid().ToString(), "2024-03", "750712184", "MCO", "SEJ", "DGF", "1.0.0", resLog, Path.Combine(dir, "counter.txt"), false).GetAwaiter().GetResult(); }
            finally { proc.TearDown(); }
            Assert.True(File.Exists(resLog), step + "\n" + ProcessHost.Errors());
            return resLog;
        }

        // Two stays, the second without dates; the run's log names its error (code: hidden string 157872).
        [Fact]
        public void SejLamdaMcoDgf_ResultLogHoldsTheFaultyStaysError()
        {
            var resLog = Run(ProcessHost.Provider().GetRequiredService<Proc>(), StayD1, new { dossierId = "D2", dateNaissance = "1975-05-06T00:00:00", sexe = "2" });
            Assert.True(ProcessHost.ZipHolds(resLog, ProcessHost.Hidden(157872)) && ProcessHost.ZipHolds(resLog, "D2"));
        }

        // A second run of the same (singleton) process: its log names its own faulty stay, and not the first run's.
        [Theory]
        [InlineData("2024-03-20T00:00:00", "D2", 157802)] // leaves before it enters
        [InlineData("2024-03-04T00:00:00", "D1", 157736)] // same stay id twice
        public void SecondRun_LogHoldsOnlyItsOwnErrors(string entry, string id, int code)
        {
            var proc = ProcessHost.Provider().GetRequiredService<Proc>();
            Run(proc, StayD1, new { dossierId = "D2", dateNaissance = "1975-05-06T00:00:00", sexe = "2" });
            var resLog = Run(proc, StayD1, new { dossierId = id, dateEntreeSejour = entry, dateSortieSejour = "2024-03-10T00:00:00", dateNaissance = "1975-05-06T00:00:00", sexe = "2" });
            Assert.True(ProcessHost.ZipHolds(resLog, ProcessHost.Hidden(code)));
            Assert.False(ProcessHost.ZipHolds(resLog, ProcessHost.Hidden(157872)));
        }
    }
}
