using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using CacheManager.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Quatevia.Tests.Transmit
{
    public class PlatformAnswerTests : System.IDisposable
    {
        private readonly string dir = TempWork.NewDir();

        public void Dispose() => Directory.Delete(dir, true);

        private static ICacheManager<object> Cache() => CacheFactory.Build(cb => cb.WithDictionaryHandle("t"));

        private static HttpClient Client(CannedHandler h) => new HttpClient(h);

        private ApiValidation.Services.DruidesEPmsi Validation(CannedHandler h)
        {
            var types = Path.Combine(dir, "types.json");
            File.WriteAllText(types, "[{\"Code\":\"RSA\",\"ProcessType\":\"VALID\"}]");
            var config = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                ["common:dictionaries:processType"] = types, ["common:dictionaries:processTypeRss"] = types
            }).Build();
            return new ApiValidation.Services.DruidesEPmsi(Client(h), config, Cache());
        }

        [Fact]
        public void Validation_ReadsStateOrTurnsRefusalIntoError()
        {
            var ok = Validation(new CannedHandler().On("devapi", "{\"outcome\":\"OK\",\"applicationStateCode\":\"V\",\"arsValidationDate\":\"2024-04-01\"}"));
            var state = Assert.IsType<ApiValidation.Models.Customized.EpmsiValidationStateInfo>(ok.ProcessValidGet(2024, 3, "750000001", "SE", "MEN", "u", "p").Result);
            Assert.Equal("V", state.applicationStateCode);
            Assert.Equal("2024-04-01", state.arsValidationDate);

            var refused = Validation(new CannedHandler().On("devapi", "{\"outcome\":\"KO\",\"errorMessage\":\"période close\"}"));
            var err = Assert.IsType<ApiValidation.Models.Customized.EpmsiResponse>(refused.ProcessValidGet(2024, 3, "750000001", "SE", "MEN", "u", "p").Result);
            Assert.Equal(new[] { "ERROR", "période close" }, new[] { err.code, err.title });

            var down = Validation(new CannedHandler().On("devapi", "", HttpStatusCode.InternalServerError));
            Assert.Equal("ERROR", ((ApiValidation.Models.Customized.EpmsiResponse)down.ProcessValidGet(2024, 3, "f", "SE", "MEN", "u", "p").Result).code);

            var set = Validation(new CannedHandler().On("devapi", "{\"code\":\"OK\",\"title\":\"validé\"}")).ProcessValid(2024, 3, "f", "SE", "MEN", "u", "p", "V").Result;
            Assert.Equal(new[] { "OK", "validé" }, new[] { set.code, set.title });
            var notSet = Validation(new CannedHandler().On("devapi", "{\"code\":\"NOK\",\"title\":\"refus\"}")).ProcessValid(2024, 3, "f", "SE", "MEN", "u", "p", "V").Result;
            Assert.Equal(new[] { "ERROR", "refus" }, new[] { notSet.code, notSet.title });
        }

        private ApiTraitement.Services.DruidesEPmsi Traitement(CannedHandler h)
        {
            Directory.CreateDirectory(Path.Combine(dir, "Data"));
            File.WriteAllText(Path.Combine(dir, "Data", "Types_de_traitement_en_cours.json"), "[{\"Code\":\"RSA\",\"ProcessType\":\"ENVOI\"}]");
            File.WriteAllText(Path.Combine(dir, "Data", "Types_de_traitement_HOSP.json"), "[{\"Code\":\"RSA\",\"ProcessType\":\"RETOUR\"}]");
            return TempWork.BuiltIn(dir, () => new ApiTraitement.Services.DruidesEPmsi(Client(h), new ConfigurationBuilder().Build(), Cache()));
        }

        [Fact]
        public void Traitement_ReadsProcessStatesAndCommandAnswer()
        {
            const string json = "{\"Outcome\":\"OK\",\"ProcessStatesList\":[{\"State\":\"Completed\",\"Code\":\"RSA\",\"LastSuccesTime\":\"2024-04-02\","
                + "\"RelatedArchiveFilesList\":[{\"ArchiveFileState\":\"SendSuccessful\",\"DruidesTransmissionId\":\"T42\"}]}]}";
            var h = new CannedHandler().On("process", json);
            var svc = Traitement(h);

            Assert.True(svc.TryGetProcessType("RSA", "MCO", "HOSP", out var ptype));
            Assert.Equal("RETOUR", ptype);
            Assert.False(svc.TryGetProcessType("RSA", "HAD", "HOSP", out _));

            var states = svc.ProcessStatesGet(2024, 3, "750000001", "MCO", "HOSP", "u", "p", ptype).Result;
            var first = Assert.Single(states.ProcessStatesList);
            Assert.Equal(new[] { "OK", "Completed", "2024-04-02" }, new[] { states.Outcome, first.State, first.LastSuccesTime });
            Assert.Equal("T42", Assert.Single(first.RelatedArchiveFilesList).DruidesTransmissionId);
            Assert.Contains("typeTraitementSouhaite=RETOUR", h.Requests[0]);

            Assert.Null(Traitement(new CannedHandler()).ProcessStatesGet(2024, 3, "f", "MCO", "HOSP", "u", "p", "X").Result.ProcessStatesList);

            var accepted = Traitement(new CannedHandler().On("process", "{\"code\":\"0\",\"title\":\"lancé\"}")).ProcessCommand(2024, 3, "f", "mco", "prod", "u", "p", "ENVOI", null).Result;
            Assert.Equal(new[] { ApiTraitement.Models.Customized.Status.Ok, "lancé" }, new[] { accepted.Status, accepted.Message });
            var refused = Traitement(new CannedHandler().On("process", "{\"code\":\"12\",\"title\":\"refus\"}")).ProcessCommand(2024, 3, "f", "mco", "prod", "u", "p", "ENVOI", null).Result;
            Assert.Equal(new[] { ApiTraitement.Models.Customized.Status.Error, "refus" }, new[] { refused.Status, refused.Message });
        }

        /// <summary>The OQN valuation platform: its state for a form with processType, else its zip.</summary>
        private sealed class MiwigHandler : HttpMessageHandler
        {
            private readonly string states;
            private readonly byte[] zip;

            public MiwigHandler(string states, byte[] zip) { this.states = states; this.zip = zip; }

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken token) =>
                new HttpResponseMessage(HttpStatusCode.OK) { Content = (await request.Content.ReadAsStringAsync()).Contains("processType=") ? (HttpContent)new StringContent(states) : new ByteArrayContent(zip) };
        }

        // A valuation run where every step succeeds answers "True", the status the download screen reads as success;
        // also with the valuation file at the root of the platform's zip, as the platform stand-in sends it, and with
        // backup files the folder lists RSF before RSFR (as NTFS lists "a.RSF" and "a.RSFR").
        [Theory]
        [InlineData("VISUAL/VisualValo_OQN.csv", "750000001")]
        [InlineData("VisualValo_OQN.csv", "750000001")]
        [InlineData("VISUAL/VisualValo_OQN.csv", "a")]
        public void ValoOqn_ASuccessfulRunAnswersTrue(string csvEntry, string backupName)
        {
            Directory.CreateDirectory(Path.Combine(dir, "Data"));
            File.WriteAllText(Path.Combine(dir, "Data", "Types_de_traitement_VisualValo.json"), "[{\"Code\":\"MCO\",\"ProcessType\":\"VALO_OQN\"}]");
            var backup = Path.Combine(dir, "backup");
            Directory.CreateDirectory(backup);
            using (var z = ZipFile.Open(Path.Combine(backup, "VALO_T42.zip"), ZipArchiveMode.Create))
            {
                using (var w = new StreamWriter(z.CreateEntry(backupName + ".RSF").Open())) w.Write("1;750000001;S;2024;03;A;B\r\n");
                using (var w = new StreamWriter(z.CreateEntry(backupName + ".RSFR").Open())) w.Write("7500000010000000001\t1\tC1\r\n");
            }
            var answer = new MemoryStream();
            using (var z = new ZipArchive(answer, ZipArchiveMode.Create, true))
            using (var w = new StreamWriter(z.CreateEntry(csvEntry).Open())) w.Write("FINESS;RSA;CLE;LIBELLE\r\n750000001;1;C1;facturé\r\n");
            const string states = "{\"ProcessStatesList\":[{\"State\":\"Completed\",\"LastCommandTime\":\"2024-04-02\",\"LastSuccesTime\":\"2024-04-02\","
                + "\"RelatedArchiveFilesList\":[{\"ArchiveFileState\":\"SendSuccessful\",\"LastTransmissionTime\":\"2024-04-01\",\"DruidesTransmissionId\":\"T42\"}]}]}";
            var svc = TempWork.BuiltIn(dir, () => new ApiVisualValoMcoOqn.Services.DruidesEPmsi(new HttpClient(new MiwigHandler(states, answer.ToArray())),
                new ConfigurationBuilder().Build(), Cache(), NullLogger<ApiVisualValoMcoOqn.Services.DruidesEPmsi>.Instance));

            var resp = svc.ProcessVisualValoGet(2024, 3, "750000001", "VISUAL_OQN", "MCO", backup, Path.Combine(dir, "valoOQN.csv"), "u", "p").Result;
            Assert.Equal(new[] { "True", "OK" }, new[] { resp.Status, resp.Message });
        }
    }
}
