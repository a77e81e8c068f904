using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using ConfigurationManager = System.Configuration.ConfigurationManager;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using CacheManager.Core;
using Druides.Utils;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using MsFsMcoDgfDispatch.Utils;
using MsFsMcoOqnDispatch.Utils;
using MsTransmit.Transmit;
using Quatevia.Druides.MiWig;
using Quatevia.Druides.MiWig.API;
using Quatevia.Druides.MiWig.Services;
using Xunit;

namespace Druides.Tests.Quatevia.Process
{
    // The processes share the temp folder, the local databases and the working directory: their tests run one at a time.
    [CollectionDefinition("MiWigProcess", DisableParallelization = true)]
    public class MiWigProcessCollection { }

    /// <summary>
    /// The services as 006's Program wires them, run from the program's folder (the tests' output folder). The tests take the
    /// process from it and call what DruidesApiControler's PostCommanderControles* methods call (Setup, Process, TearDown):
    /// the controller itself can't be built, its constructor needs all seven processes and RsfAceMcoProcess's local database
    /// opens connection strings held as hidden strings.
    /// </summary>
    internal static class ProcessHost
    {
        public static readonly ConcurrentQueue<string> Log = new ConcurrentQueue<string>();

        public static ServiceProvider Provider()
        {
            var home = Path.GetDirectoryName(typeof(ProcessHost).Assembly.Location);
            Directory.SetCurrentDirectory(home);
            // Under Mono, File.Exists takes a loader's "Folder\file" path as one file name (reading maps it to the folder):
            // the shipped reference files are given that name too.
            if (Path.DirectorySeparatorChar == '/')
                foreach (var f in Directory.GetFiles(home, "*.json", SearchOption.AllDirectories).Where(f => Path.GetDirectoryName(f) != home))
                    VerifE2.FichsupLoaderTests.WriteRef(f.Substring(home.Length + 1).Replace('/', '\\'), File.ReadAllText(f));
            // Run without an app domain (-noappdomain), ConfigurationManager reads the runner's config, not the program's
            // (Druides.Tests.dll.config, i.e. 006's App.config): its NAF_PARAM_/ARGPARSE_ settings go where the code reads them first.
            var program = ConfigurationManager.OpenMappedExeConfiguration(new System.Configuration.ExeConfigurationFileMap { ExeConfigFilename = typeof(ProcessHost).Assembly.Location + ".config" }, System.Configuration.ConfigurationUserLevel.None);
            foreach (System.Configuration.KeyValueConfigurationElement kv in program.AppSettings.Settings)
                if ((kv.Key.StartsWith("NAF_PARAM_") || kv.Key.StartsWith("ARGPARSE_")) && Environment.GetEnvironmentVariable(kv.Key) == null)
                    Environment.SetEnvironmentVariable(kv.Key, kv.Value);
            var services = new ServiceCollection();
            var configuration = new Microsoft.Extensions.Configuration.ConfigurationBuilder().AddInMemoryCollection(new[] {
                new KeyValuePair<string, string>("pathExportCSV", ConfigurationManager.AppSettings["pathExportCSV"] ?? "D:/Soft") }).Build();
            services.AddSingleton<IConfiguration>(configuration);
            services.AddSingleton(CacheFactory.Build(cb => cb.WithDictionaryHandle("handle1")));
            services.AddSingleton(sv => new EPOPClientConfiguration(ConfigurationManager.AppSettings["pathTransmit"]));
            var httpClient = new HttpClient();
            services.AddSingleton(sp => new ApiResultats.Services.DruidesEPmsi(httpClient, sp.GetRequiredService<IConfiguration>()));
            services.AddSingleton(sp => new ApiTraitement.Services.DruidesEPmsi(httpClient, sp.GetRequiredService<IConfiguration>(), sp.GetRequiredService<ICacheManager<object>>()));
            services.AddSingleton(sp => new ApiTransmissions.Services.DruidesEPmsi(httpClient, sp.GetRequiredService<IConfiguration>(), sp.GetRequiredService<ILogger<ApiTransmissions.Services.DruidesEPmsi>>(), sp.GetRequiredService<EPOPClientConfiguration>()));
            services.AddSingleton(sp => new ApiValidation.Services.DruidesEPmsi(httpClient, sp.GetRequiredService<IConfiguration>(), sp.GetRequiredService<ICacheManager<object>>()));
            services.AddSingleton(sp => new ApiVisualValoMcoDgf.Services.DruidesEPmsi(httpClient, sp.GetRequiredService<IConfiguration>(), sp.GetRequiredService<ICacheManager<object>>(), sp.GetRequiredService<ILogger<ApiVisualValoMcoDgf.Services.DruidesEPmsi>>()));
            services.AddSingleton(sp => new ApiVisualValoMcoOqn.Services.DruidesEPmsi(httpClient, sp.GetRequiredService<IConfiguration>(), sp.GetRequiredService<ICacheManager<object>>(), sp.GetRequiredService<ILogger<ApiVisualValoMcoOqn.Services.DruidesEPmsi>>()));
            // Program: AddHttpClient<DruidesApiControler>(h => h.Timeout = InfiniteTimeSpan), a typed (transient) client.
            services.AddTransient(sp => ActivatorUtilities.CreateInstance<DruidesApiControler>(sp, new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan }));
            services.AddSingleton<DruidesSejoursHelpers>();
            services.AddSingleton<DruidesFichsupHelpers>();
            services.AddSingleton<DruidesRsfAceHelpers>();
            services.AddSingleton<DruidesRsfOqnHelpers>();
            services.AddSingleton<DruidesSejoursLamdaHelpers>();
            services.AddSingleton<DruidesRsfAceLamdaHelpers>();
            services.AddSingleton<DruidesFichsupOqnHelpers>();
            services.AddSingleton<global::Quatevia.Druides.MiWig.FichSup.Utils.DruidesLocalDb>();
            services.AddSingleton<global::Quatevia.Druides.MiWig.FichSupOqn.Utils.DruidesLocalDb>();
            services.AddSingleton<global::Quatevia.Druides.MiWig.Sejours.Utils.DruidesLocalDb>();
            services.AddSingleton<global::Quatevia.Druides.MiWig.RsfAce.Utils.DruidesLocalDb>();
            services.AddSingleton<global::Quatevia.Druides.MiWig.RsfOqn.Utils.DruidesLocalDb>();
            services.AddSingleton<global::Quatevia.Druides.MiWig.SejoursLamda.Utils.DruidesLocalDb>();
            services.AddSingleton<global::Quatevia.Druides.MiWig.RsfAceLamda.Utils.DruidesLocalDb>();
            services.AddSingleton<global::Quatevia.Druides.MiWig.Transmit.Utils.DruidesLocalDb>();
            services.AddSingleton<SejoursMcoProcess>();
            services.AddSingleton<FichSupMcoProcess>();
            services.AddSingleton<FichSupOqnMcoProcess>();
            services.AddSingleton<RsfAceMcoProcess>();
            services.AddSingleton<RsfOqnMcoProcess>();
            services.AddSingleton<SejoursLamdaMcoProcess>();
            services.AddSingleton<RsfAceLamdaMcoProcess>();
            services.AddLogging(x => { x.SetMinimumLevel(LogLevel.Information); x.AddProvider(new QueueLoggerProvider()); });
            return services.BuildServiceProvider();
        }

        /// <summary>A gzip JSON input file as the client hands it to the processes.</summary>
        public static string GzJson(string dir, string name, object content)
        {
            var path = Path.Combine(dir, name);
            using (var gz = new System.IO.Compression.GZipStream(File.Create(path), System.IO.Compression.CompressionMode.Compress))
            using (var sw = new StreamWriter(gz, new UTF8Encoding(false)))
                sw.Write(JsonConvert.SerializeObject(content));
            return path;
        }

        public static string NewDir()
        {
            var d = Path.Combine(Path.GetTempPath(), "miwigproc_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            return d;
        }

        public static string Errors() => string.Join("\n", Log.Where(l => l.StartsWith("Error") || l.StartsWith("Critical")));

        /// <summary>The project's hidden string n, read through its own table.</summary>
        public static string Hidden(int n) => (string)typeof(SejoursMcoProcess).Assembly.GetType("StringTable.StringLookup")
            .GetMethod("Lookup", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { n });

        /// <summary>True when an entry of the zip at path holds text.</summary>
        public static bool ZipHolds(string path, string text)
        {
            using (var zip = System.IO.Compression.ZipFile.OpenRead(path))
                foreach (var e in zip.Entries)
                    using (var r = new StreamReader(e.Open(), Encoding.GetEncoding("ISO-8859-1")))
                        if (r.ReadToEnd().Contains(text)) return true;
            return false;
        }

        private sealed class QueueLoggerProvider : ILoggerProvider, ILogger
        {
            public ILogger CreateLogger(string categoryName) => this;
            public void Dispose() { }
            public IDisposable BeginScope<TState>(TState state) => null;
            public bool IsEnabled(LogLevel logLevel) => true;
            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
                => ProcessHost.Log.Enqueue(logLevel + ": " + formatter(state, exception));
        }
    }
}
