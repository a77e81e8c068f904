using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.Extensions.Configuration;
using Xunit;

namespace Druides.Tests.Api
{
    public class ResultatsAddressTests
    {
        // A result export on the DMI platform, at the program's own address (no ApiResultats.BaseUrl setting):
        // the form that carries the user name and password goes over https.
        [Fact]
        public void DmiResultExport_SendsTheCredentialsOverHttps()
        {
            var bin = Path.GetDirectoryName(typeof(ResultatsAddressTests).Assembly.Location);
            var cfg = XDocument.Load(typeof(ResultatsAddressTests).Assembly.Location + ".config");
            cfg.Root.Element("appSettings")?.Elements("add").Where(e => (string)e.Attribute("key") == "ApiResultats.BaseUrl").Remove();
            var cfgFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".config");
            cfg.Save(cfgFile);
            var domain = AppDomain.CreateDomain("resultats", null, new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = cfgFile });
            try
            {
                domain.DoCallBack(ExportDmiResult);
                Assert.Equal("https", domain.GetData("scheme"));
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(cfgFile);
            }
        }

        private static void ExportDmiResult()
        {
            var sent = new Recorder();
            var config = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> { ["Druides:Environnement"] = "DMI" }).Build();
            new ApiResultats.Services.DruidesEPmsi(new HttpClient(sent), config).ProcessResultGet(2024, 5, "010000016", "mco", "pub", "demo", "demo", "Error", "1").Wait();
            AppDomain.CurrentDomain.SetData("scheme", sent.Uri?.Scheme);
        }

        private sealed class Recorder : HttpMessageHandler
        {
            public Uri Uri;

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Uri = request.RequestUri;
                return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(new byte[0]) });
            }
        }
    }
}
