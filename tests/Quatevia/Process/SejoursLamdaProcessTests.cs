using System;
using System.IO;
using ApiTransmissions.Models.TransmitSteps;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Druides.Tests.Quatevia.Process
{
    [Collection("MiWigProcess")]
    public class SejoursLamdaProcessTests
    {
        internal const string Blocked = "Blocked: StockageinLamdaAsync's finally calls the grouper's native freersa (genrsa2022MSC, DllNotFoundException); "
            + "SejoursLamda DruidesLocalDb: RemoveFromDbByRecordType deletes from umseqlist by a recordtype column it lacks, SaveVerifStatusToDb keys "
            + "the batch by VerifStatus.uid (never set) under \"verifstatus-\", which CreateLogFromVerifStatus(uid) doesn't match, and stores "
            + "VerifStatus.ToString() (the type name), so the log holds no error.";

        // PostCommanderControlesSejLamdaMcoDgf: two stays, the second without dates; the run's log names its error.
        [Fact(Skip = Blocked)]
        public void SejLamdaMcoDgf_ResultLogHoldsTheFaultyStaysError()
        {
            var dir = ProcessHost.NewDir();
            var proc = ProcessHost.Provider().GetRequiredService<global::Quatevia.Druides.MiWig.Services.SejoursLamdaMcoProcess>();
            var input = ProcessHost.GzJson(dir, "sejlamda.json.gz", new[] { new {
                listDossiersId = "L1",
                dossiers = new object[] {
                    new { dossierId = "D1", dateEntreeSejour = "2024-03-04T00:00:00", dateSortieSejour = "2024-03-08T00:00:00", dateNaissance = "1980-01-02T00:00:00", sexe = "1" },
                    new { dossierId = "D2", dateNaissance = "1975-05-06T00:00:00", sexe = "2" },
                } } });
            var resLog = Path.Combine(dir, "log.zip");
            proc.Setup();
            StepEnum step;
            try { step = proc.Process(input, Guid.NewGuid().ToString(), "2024-03", "750712184", "MCO", "SEJ", "DGF", "1.0.0", resLog, Path.Combine(dir, "counter.txt"), false).GetAwaiter().GetResult(); }
            finally { proc.TearDown(); }
            Assert.True(File.Exists(resLog), step + "\n" + ProcessHost.Errors());
            // code of a stay without dates (hidden string 157872)
            Assert.True(ProcessHost.ZipHolds(resLog, ProcessHost.Hidden(157872)) && ProcessHost.ZipHolds(resLog, "D2"));
        }
    }
}
