using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Xml.Linq;
using CacheManager.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging.Abstractions;
using MsTransmit.Transmit;
using Newtonsoft.Json;
using Quatevia.Tests.Transmit;

namespace Quatevia.Tests.Network
{
    /// <summary>
    /// Starts the stand-in platform (stubs/PlatformServer) on a free port with seeded archives, and a second AppDomain
    /// whose configuration file points the client's address settings at it (they are read from the config file, once).
    /// </summary>
    public sealed class PlatformFixture : IDisposable
    {
        public const string Login = "demo", Pwd = "demo", Dgf = "010000016", Oqn = "010000024";
        private static readonly string[] Keys = { "ENV_DEV_URI", "ENV_PREPROD_URI", "ENV_PROD_URI", "ApiTraitement.BaseUrl", "ApiValidation.BaseUrl",
            "ApiResultats.BaseUrl", "ApiVisualValoMcoDgf.BaseUrl", "ApiVisualValoMcoOqn.DevUrl", "BasketTransmitter.Url", "PortailUrl" };
        public readonly string Dir = TempWork.NewDir();
        private readonly Process server;
        private readonly AppDomain domain;
        private readonly Remote remote;

        public PlatformFixture()
        {
            var l = new TcpListener(IPAddress.Loopback, 0); l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            // archives held: FINESS, period, type, transmission id
            var held = new[] { (Dgf, 3, "RSA"), (Dgf, 4, "RSA"), (Dgf, 5, "RSA"), (Oqn, 5, "ANO"), (Oqn, 3, "RSF") }.Select((a, i) => new
            {
                Id = i + 1, Finess = a.Item1, Year = 2024, Period = a.Item2, Type = a.Item3, Uuid = "U" + i, TransmissionId = (101 + i).ToString(),
                Login, Received = "2024-04-01 10:00:00", File = (i + 1) + ".zip",
            }).ToList();
            var data = Path.Combine(Dir, "data", "archives"); Directory.CreateDirectory(data);
            foreach (var a in held)
                using (var z = ZipFile.Open(Path.Combine(data, a.File), ZipArchiveMode.Create))
                using (var w = new StreamWriter(z.CreateEntry(a.Type + ".txt").Open())) w.Write("ligne 1\r\nligne 2\r\n");
            File.WriteAllText(Path.Combine(Dir, "data", "state.json"), JsonConvert.SerializeObject(new { LastId = held.Count, Archives = held }));

            var bin = Path.GetDirectoryName(typeof(PlatformFixture).Assembly.Location);
            var exe = Path.GetFullPath(Path.Combine(bin, "../../../../stubs/PlatformServer/bin", Directory.GetParent(bin).Name, "net48/PlatformServer.exe"));
            bool mono = Type.GetType("Mono.Runtime") != null;
            server = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, $"{(mono ? $"\"{exe}\" " : "")}{port} \"{Path.Combine(Dir, "data")}\"")
            { UseShellExecute = false, RedirectStandardOutput = true });
            server.BeginOutputReadLine();
            for (int i = 0; ; i++)
                try { using (new TcpClient("127.0.0.1", port)) break; }
                catch (SocketException) when (i < 100 && !server.HasExited) { System.Threading.Thread.Sleep(200); }

            var cfgFile = typeof(PlatformFixture).Assembly.Location + ".config";
            var cfg = File.Exists(cfgFile) ? XDocument.Load(cfgFile) : new XDocument(new XElement("configuration"));
            var app = cfg.Root.Element("appSettings");
            if (app == null) cfg.Root.Add(app = new XElement("appSettings"));
            app.Elements("add").Where(e => Keys.Contains((string)e.Attribute("key"))).Remove();
            app.Add(Keys.Select(k => new XElement("add", new XAttribute("key", k), new XAttribute("value", $"http://127.0.0.1:{port}/"))));
            cfg.Save(Path.Combine(Dir, "client.config"));
            domain = AppDomain.CreateDomain("client", null, new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = Path.Combine(Dir, "client.config") });
            remote = (Remote)domain.CreateInstanceAndUnwrap(typeof(Remote).Assembly.FullName, typeof(Remote).FullName);

            var work = Path.Combine(Dir, "work");
            foreach (var f in new Dictionary<string, string>
            {
                ["autorarchinfos.json"] = "[{\"Code\":\"rsa\",\"CodeEPmsi\":\"RSA\",\"Tag\":\"mco\",\"PeriodDebut\":202401,\"PeriodFin\":202412},"
                    + "{\"Code\":\"ano\",\"CodeEPmsi\":\"ANO\",\"Tag\":\"mco\",\"PeriodDebut\":202401,\"PeriodFin\":202412},"
                    + "{\"Code\":\"fc\",\"CodeEPmsi\":\"FICHCOMP\",\"Tag\":\"fs\",\"PeriodDebut\":202401,\"PeriodFin\":202412}]",
                ["Data/Types_de_traitement_en_cours.json"] = "[{\"Code\":\"RSA\",\"ProcessType\":\"ENVOI\"}]",
                ["Data/Types_de_traitement_HOSP.json"] = "[{\"Code\":\"RSA\",\"ProcessType\":\"RETOUR\"}]",
                ["Data/Types_de_traitement_VisualValo.json"] = "[{\"Code\":\"RSF\",\"ProcessType\":\"VALO_OQN\"}]",
                ["Referentiels/CodePmsi.json"] = "[{\"Code\":\"RSA\",\"ProcessType\":\"VALO_DGF\"}]",
                ["valid.json"] = "[{\"Code\":\"RSA\",\"ProcessType\":\"VALID\"}]",
            })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(work, f.Key)));
                File.WriteAllText(Path.Combine(work, f.Key), f.Value);
            }
            TempWork.BuiltIn(work, () => { remote.Build(work); return 0; });
        }

        /// <summary>Runs a job on the client's services in the configured domain; the job must capture nothing.</summary>
        public T Call<T>(Func<Services, string, object> job, string arg = null) => JsonConvert.DeserializeObject<T>(remote.Run(job, arg));

        public void Dispose()
        {
            AppDomain.Unload(domain);
            server.Kill();
            server.WaitForExit();
            Directory.Delete(Dir, true);
        }

        public sealed class Remote : MarshalByRefObject
        {
            private Services services;

            public string Run(Func<Services, string, object> job, string arg) => JsonConvert.SerializeObject(job(services, arg));

            /// <summary>The services as 006 Program.ConfigureServices builds them: one HttpClient, one cache, in-memory settings.</summary>
            public void Build(string work)
            {
                var http = new HttpClient();
                var config = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
                {
                    ["pathExportCSV"] = "D:/Soft",
                    // ApiValidation reads its dictionaries from these settings, which the program does not give
                    ["common:dictionaries:processType"] = Path.Combine(work, "valid.json"), ["common:dictionaries:processTypeRss"] = Path.Combine(work, "valid.json"),
                }).Build();
                var cache = CacheFactory.Build(cb => cb.WithDictionaryHandle("handle1"));
                services = new Services
                {
                    Resultats = new ApiResultats.Services.DruidesEPmsi(http, config),
                    Traitement = new ApiTraitement.Services.DruidesEPmsi(http, config, cache),
                    // EPOPClientConfiguration can't be built (its RSA key is scrubbed), so none is given
                    Transmissions = new ApiTransmissions.Services.DruidesEPmsi(http, config, NullLogger<ApiTransmissions.Services.DruidesEPmsi>.Instance, null),
                    Validation = new ApiValidation.Services.DruidesEPmsi(http, config, cache),
                    ValoDgf = new ApiVisualValoMcoDgf.Services.DruidesEPmsi(http, config, cache, NullLogger<ApiVisualValoMcoDgf.Services.DruidesEPmsi>.Instance),
                    ValoOqn = new ApiVisualValoMcoOqn.Services.DruidesEPmsi(http, config, cache, NullLogger<ApiVisualValoMcoOqn.Services.DruidesEPmsi>.Instance),
                };
            }
        }

        public sealed class Services
        {
            public ApiResultats.Services.DruidesEPmsi Resultats;
            public ApiTraitement.Services.DruidesEPmsi Traitement;
            public ApiTransmissions.Services.DruidesEPmsi Transmissions;
            public ApiValidation.Services.DruidesEPmsi Validation;
            public ApiVisualValoMcoDgf.Services.DruidesEPmsi ValoDgf;
            public ApiVisualValoMcoOqn.Services.DruidesEPmsi ValoOqn;

            /// <summary>The MsTransmit upload as ClientTransmitter runs it in direct mode, to the e-PMSI address SendArchToePmsi uses.</summary>
            public string Upload(string archive)
            {
                var b = new Basket(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())) { Log = NullLogger.Instance, EpmsiLogin = Login, EpmsiPassword = Pwd };
                b.AddFile(archive);
                b.Connect(Quatevia.Druides.Utils.Helpers.Constantes.ENV_DEV_URI, Login, Pwd, false, "", 0, false, "", "");
                try { return b.TransmitPanierAsync().Result; }
                finally { b.Disconnect(); }
            }
        }
    }
}
