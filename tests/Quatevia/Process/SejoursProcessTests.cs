using System;
using System.IO;
using ApiTransmissions.Models.TransmitSteps;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Druides.Tests.Quatevia.Process
{
    [Collection("MiWigProcess")]
    public class SejoursProcessTests
    {
        internal const string Blocked = "Blocked: funcInitialisationChries' finally calls the grouper's native freersa (genrsa2022MSC, DllNotFoundException); Sejours DruidesLocalDb "
            + "keeps no error (SaveVerifStatusToDb(bag, 0, true) returns at nbRec 0, stores only differenceList keys) and CreateLogFromVerifStatus "
            + "never writes the .sqlite log that FillTraitementLogsGzip zips.";

        // PostCommanderControlesSejMcoDgf: two stays, the second leaving before it enters; the run's log names its error.
        [Fact(Skip = Blocked)]
        public void SejMcoDgf_ResultLogHoldsTheFaultyStaysError()
        {
            var dir = ProcessHost.NewDir();
            var proc = ProcessHost.Provider().GetRequiredService<global::Quatevia.Druides.MiWig.Services.SejoursMcoProcess>();
            var input = ProcessHost.GzJson(dir, "sejours.json.gz", new[] { new {
                listDossiersId = "L1",
                dossiers = new object[] {
                    new { dossierId = "D1", dateEntreeSejour = "2024-03-04T00:00:00", dateSortieSejour = "2024-03-08T00:00:00", dateNaissance = "1980-01-02T00:00:00", sexe = "1" },
                    new { dossierId = "D2", dateEntreeSejour = "2024-03-20T00:00:00", dateSortieSejour = "2024-03-10T00:00:00", dateNaissance = "1975-05-06T00:00:00", sexe = "2" },
                } } });
            var resLog = Path.Combine(dir, "log.zip");
            proc.Setup();
            StepEnum step;
            try { step = proc.Process(input, Path.Combine(dir, "datexp.json.gz"), Guid.NewGuid().ToString(), "2024-03", "750712184", "MCO", "SEJ", "DGF", "1.0.0", resLog, Path.Combine(dir, "counter.txt")).GetAwaiter().GetResult(); }
            finally { proc.TearDown(); }
            Assert.True(File.Exists(resLog), step + "\n" + ProcessHost.Errors());
            Assert.True(ProcessHost.ZipHolds(resLog, "date_sejour_debut_apres_fin"));
        }
    }
}
