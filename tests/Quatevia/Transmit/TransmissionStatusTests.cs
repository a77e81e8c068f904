using System.IO;
using System.Linq;
using System.Net.Http;
using Microsoft.Extensions.Configuration;
using Xunit;

namespace Quatevia.Tests.Transmit
{
    public class TransmissionStatusTests : System.IDisposable
    {
        private readonly string dir = TempWork.NewDir();

        public void Dispose() => Directory.Delete(dir, true);

        // expected archives: RSA and RSS asked by the platform, FICHCOMP not asked, ANO out of the period
        private const string Autos = "[{\"Code\":\"rsa\",\"CodeEPmsi\":\"RSA\",\"Libelle\":\"RSA\",\"Tag\":\"mco\",\"PeriodDebut\":202401,\"PeriodFin\":202412},"
            + "{\"Code\":\"rss\",\"CodeEPmsi\":\"RSS\",\"Tag\":\"mco\",\"PeriodDebut\":202401,\"PeriodFin\":202412},"
            + "{\"Code\":\"fc\",\"CodeEPmsi\":\"FICHCOMP\",\"Tag\":\"fs\",\"PeriodDebut\":202301,\"PeriodFin\":202412},"
            + "{\"Code\":\"ano\",\"CodeEPmsi\":\"ANO\",\"Tag\":\"mco\",\"PeriodDebut\":202501,\"PeriodFin\":202512}]";
        private const string Expected = "{\"list\":[{\"code\":\"RSA\"},{\"code\":\"RSS\"},{\"code\":\"ANO\"}]}";

        private ApiTransmissions.Services.DruidesEPmsi Service(string archiveStates, out CannedHandler h)
        {
            File.WriteAllText(Path.Combine(dir, "autorarchinfos.json"), Autos);
            h = new CannedHandler().On("/champs/mco", Expected).On("/dtransmit.php", archiveStates);
            var client = new HttpClient(h);
            return TempWork.BuiltIn(dir, () => new ApiTransmissions.Services.DruidesEPmsi(client, new ConfigurationBuilder().Build(), null, null));
        }

        private static string States(string rssState, string rssTransmission) =>
            "{\"archiveStatesList\":[{\"archiveFileTypeSigle\":\"RSA\",\"archiveFileState\":\"1\",\"lastTransmissionTime\":\"2024-04-01 10:00\"},"
            + "{\"archiveFileTypeSigle\":\"RSS\",\"archiveFileState\":\"" + rssState + "\",\"DruidesTransmissionId\":" + rssTransmission + "}]}";

        [Theory]
        [InlineData("1", "null", "OK")]
        [InlineData("500", "null", "OK")]
        [InlineData("3", "null", "KO")]
        public void Status_MergesExpectedArchivesWithPlatformStates(string rssState, string rssTransmission, string rssEtat)
        {
            var svc = Service(States(rssState, rssTransmission), out var h);

            var all = svc.GetTransmissionsStatus(2024, 3, "750000001", "mco", "pub", "u", "p").Result.ToDictionary(s => s.Type);

            Assert.Equal(new[] { "fc", "rsa", "rss" }, all.Keys.OrderBy(k => k));
            Assert.Equal(new[] { "OK", rssEtat, "Non Livrable" }, new[] { all["rsa"].Etat, all["rss"].Etat, all["fc"].Etat });
            Assert.Equal(all["rss"].Etat, all["rss"].Plusinfos);
            Assert.Equal("2024-04-01 10:00", all["rsa"].Dernieretrans);
            Assert.Equal("Hospitalisation Publique", all["rsa"].Secteur);
            Assert.Contains(h.Requests, r => r.StartsWith("GET /v1/api/druides/dtransmit/years/2024/periods/3/statuses/pub/champs/mco"));
            Assert.Contains(h.Requests, r => r.Contains("request=archives.getarchivestate") && r.Contains("typeueo=750000001"));
            Assert.Equal(rssEtat, svc.GetTransmissionStatut(2024, 3, "rss", "750000001", "mco", "pub", "u", "p").Result.Etat);
        }

        [Theory]
        [InlineData("1", "\"T1\"", "OK")]
        [InlineData("1", "null", "OK")]
        [InlineData("1", "\"T2\"", "KO")]
        [InlineData("500", "\"T1\"", "KO")]
        public void StatusReceived_CountsOnlyThisTransmission(string rssState, string rssTransmission, string rssEtat)
        {
            var svc = Service(States(rssState, rssTransmission), out _);

            var rss = svc.GetTransmissionsStatusReceived("T1", 2024, 3, "rss", "750000001", "mco", "priv", "u", "p").Result;

            Assert.Equal(rssEtat, rss.Etat);
            Assert.Equal("Hospitalisation Privée", rss.Secteur);
        }

        [Fact]
        public void AutosByTag_KeepsTheTagWithinThePeriod()
        {
            var svc = Service(States("1", "null"), out _);
            Assert.Equal(new[] { "rsa", "rss" }, svc.GetAutosByTag(2024, 3, "mco").Result);
            Assert.Equal(new[] { "ano" }, svc.GetAutosByTag(2025, 1, "mco").Result);
        }
    }
}
