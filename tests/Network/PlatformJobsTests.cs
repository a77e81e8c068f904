using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using IO.Swagger.Models;
using MsTransmit.Transmit;
using Xunit;
using P = Quatevia.Tests.Network.PlatformFixture;

namespace Quatevia.Tests.Network
{
    /// <summary>The jobs that cross the network, through the client's own services, against the running stand-in platform.</summary>
    public class PlatformJobsTests : IClassFixture<PlatformFixture>
    {
        private readonly PlatformFixture platform;

        public PlatformJobsTests(PlatformFixture platform) => this.platform = platform;

        private static string[] Entries(byte[] zip) => new ZipArchive(new MemoryStream(zip)).Entries.Select(e => e.Name).OrderBy(n => n).ToArray();

        [Fact]
        public void Transmission_UploadedArchiveIsReportedReceived()
        {
            var src = Path.Combine(platform.Dir, "src"); Directory.CreateDirectory(src);
            File.WriteAllText(Path.Combine(src, "Donnees.dat"), "ligne 1\r\n");
            ControlIntegrite.GenereManifeste(Path.Combine(src, "Donnees.dat"), Path.Combine(src, "Integrite.xml"));
            new ePOPArchive { RepertoireTemporaire = src, Finess = P.Dgf, Annee = "2024", Periode = "7", TypeArchive = "RSA", ApplicationGeneratrice = "DRUIDES", ArchiveID = "U7" }
                .genereDesc(Path.Combine(src, "Description.xml"), Path.Combine(src, "Description.xsd"));
            var archive = Path.Combine(platform.Dir, "panier.zip");
            ZipFile.CreateFromDirectory(src, archive);

            Assert.Equal("Transmission terminée.", platform.Call<string>((s, a) => s.Upload(a), archive));
            var rsa = platform.Call<List<TransmissionStatut>>((s, _) => s.Transmissions.GetTransmissionsStatus(2024, 7, P.Dgf, "mco", "pub", P.Login, P.Pwd).Result).Single(t => t.Type == "rsa");
            Assert.Equal("OK", rsa.Etat);
        }

        [Fact]
        public void TransmissionState_TellsHeldAskedAndUnaskedArchives()
        {
            var states = platform.Call<List<TransmissionStatut>>((s, _) => s.Transmissions.GetTransmissionsStatus(2024, 5, P.Dgf, "mco", "pub", P.Login, P.Pwd).Result).ToDictionary(t => t.Type);

            // RSA held for this FINESS, ANO asked (held elsewhere) but not sent, FICHCOMP not asked for the period
            Assert.Equal(new[] { "OK", "KO", "Non Livrable" }, new[] { states["rsa"].Etat, states["ano"].Etat, states["fc"].Etat });
            Assert.Equal("2024-04-01 10:00:00", states["rsa"].Dernieretrans);
        }

        [Fact]
        public void Processing_OrderedThenReportedDone()
        {
            var before = platform.Call<ApiTraitement.Models.Customized.ProcessStates>((s, _) => s.Traitement.ProcessStatesGet(2024, 3, P.Dgf, "mco", "hosp", P.Login, P.Pwd, "RETOUR").Result);
            Assert.Equal("FREE", before.ProcessStatesList[0].State);
            Assert.Equal("101", before.ProcessStatesList[0].RelatedArchiveFilesList[0].DruidesTransmissionId);

            var refused = platform.Call<ApiResponse>((s, _) => s.Traitement.ProcessCommand(2024, 3, P.Dgf, "mco", "hosp", P.Login, "wrong", "RETOUR", null).Result);
            Assert.Equal(ApiTraitement.Models.Customized.Status.Error, refused.Status);
            var ordered = platform.Call<ApiResponse>((s, _) => s.Traitement.ProcessCommand(2024, 3, P.Dgf, "mco", "hosp", P.Login, P.Pwd, "RETOUR", null).Result);
            Assert.Equal(ApiTraitement.Models.Customized.Status.Ok, ordered.Status);

            var after = platform.Call<ApiTraitement.Models.Customized.ProcessStates>((s, _) => s.Traitement.ProcessStatesGet(2024, 3, P.Dgf, "mco", "hosp", P.Login, P.Pwd, "RETOUR").Result);
            Assert.Equal("SUCCESS", after.ProcessStatesList[0].State);
            Assert.NotEqual("", after.ProcessStatesList[0].LastCommandTime);
        }

        [Fact]
        public void Validation_SetThenReadBack()
        {
            Assert.Equal("VALIDABLE", platform.Call<ApiValidation.Models.Customized.EpmsiValidationStateInfo>((s, _) => s.Validation.ProcessValidGet(2024, 4, P.Dgf, "SE", "MEN", P.Login, P.Pwd).Result).applicationStateCode);

            Assert.Equal("OK", platform.Call<ApiValidation.Models.Customized.EpmsiResponse>((s, _) => s.Validation.ProcessValid(2024, 4, P.Dgf, "SE", "MEN", P.Login, P.Pwd, "VALIDE").Result).code);
            var read = platform.Call<ApiValidation.Models.Customized.EpmsiValidationStateInfo>((s, _) => s.Validation.ProcessValidGet(2024, 4, P.Dgf, "SE", "MEN", P.Login, P.Pwd).Result);
            Assert.Equal(new[] { "OK", "VALIDE" }, new[] { read.outcome, read.applicationStateCode });
            Assert.NotEqual("", read.hospitalValidationDate);

            // no archive for the period: refused
            Assert.Equal("ERROR", platform.Call<ApiValidation.Models.Customized.EpmsiResponse>((s, _) => s.Validation.ProcessValid(2024, 6, P.Dgf, "SE", "MEN", P.Login, P.Pwd, "VALIDE").Result).code);
        }

        [Fact]
        public void Results_DownloadedForKnownReportsOnly()
        {
            var html = Encoding.UTF8.GetString(platform.Call<byte[]>((s, _) => s.Resultats.ProcessResultGet(2024, 5, P.Dgf, "mco", "pub", P.Login, P.Pwd, "Error", "1").Result));
            Assert.Contains("RHExcep", html);
            Assert.Contains("RSA.txt", html);

            Assert.Null(platform.Call<byte[]>((s, _) => s.Resultats.ProcessResultGet(2024, 5, P.Dgf, "mco", "pub", P.Login, "wrong", "Error", "1").Result));
            Assert.Null(platform.Call<byte[]>((s, _) => s.Resultats.ProcessResultGet(2024, 5, P.Dgf, "mco", "pub", P.Login, P.Pwd, "Warning", "2").Result));
        }

        [Fact]
        public void ValuationDgf_TransmissionIdAndFiles()
        {
            Assert.Equal("103", platform.Call<string>((s, _) => s.ValoDgf.GetTransmissionId(2024, 5, P.Dgf, "MCO", P.Login, P.Pwd).Result));
            Assert.Equal("0", platform.Call<string>((s, _) => s.ValoDgf.GetTransmissionId(2024, 5, P.Dgf, "MCO", P.Login, "wrong").Result));

            Assert.Equal(new[] { "RSA.txt", "VisualValo_MCO.csv" }, Entries(platform.Call<byte[]>((s, _) => s.ValoDgf.GetVisuaValoZip(2024, 5, P.Dgf, "MCO_DGF", P.Login, P.Pwd).Result)));
            Assert.Null(platform.Call<byte[]>((s, _) => s.ValoDgf.GetVisuaValoZip(2024, 6, P.Dgf, "MCO_DGF", P.Login, P.Pwd).Result));
        }

        [Fact]
        public void ValuationOqn_TransmissionIdOnceProcessed()
        {
            Assert.Equal("", platform.Call<string>((s, _) => s.ValoOqn.GetTransmissionId(2024, 3, P.Oqn, "RSF", P.Login, P.Pwd).Result));

            Assert.Equal(ApiTraitement.Models.Customized.Status.Ok, platform.Call<ApiResponse>((s, _) => s.Traitement.ProcessCommand(2024, 3, P.Oqn, "mco", "prod", P.Login, P.Pwd, "ENVOI", null).Result).Status);
            Assert.Equal("105", platform.Call<string>((s, _) => s.ValoOqn.GetTransmissionId(2024, 3, P.Oqn, "RSF", P.Login, P.Pwd).Result));

            Assert.Equal(new[] { "RSF.txt", "VisualValo_OQN.csv" }, Entries(platform.Call<byte[]>((s, _) => s.ValoOqn.GetVisuaValoZip(2024, 3, P.Oqn, "VISUAL_OQN", P.Login, P.Pwd).Result)));
        }
    }
}
