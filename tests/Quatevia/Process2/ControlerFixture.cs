using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using ApiTransmissions.Models.TransmitSteps;
using CacheManager.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Quatevia.Druides.MiWig;
using Quatevia.Druides.MiWig.API;
using Quatevia.Druides.MiWig.Services;
using Quatevia.Security.Cryptography;
using Xunit;
using Db = global::Quatevia.Druides.MiWig;

namespace Druides.Tests.Process2
{
    // The processes share the local SQLite files under the temp folder and read their reference files
    // from the working folder: they run alone, with the output folder as working folder.
    [CollectionDefinition("MiWig processes", DisableParallelization = true)]
    public class MiWigProcesses : ICollectionFixture<ControlerFixture> { }

    // DruidesApiControler with its services registered as 006 Program.ConfigureServices registers them.
    public sealed class ControlerFixture
    {
        public readonly DruidesApiControler Api;
        /// <summary>Why the program cannot build a process; the controller then holds it inert.</summary>
        public readonly Dictionary<Type, string> Blocked = new Dictionary<Type, string>();
        readonly Dictionary<Type, object> built = new Dictionary<Type, object>();
        public T Get<T>() => (T)built[typeof(T)];
        public static readonly string Output = Path.GetDirectoryName(typeof(ControlerFixture).Assembly.Location);

        public ControlerFixture()
        {
            Directory.SetCurrentDirectory(Output);
            // The loaders test File.Exists(@"Folder\X.json"): under Mono a file of that very name must
            // stand beside the folder (MONO_IOMAP maps the read, not the test).
            foreach (var f in Directory.GetFiles(Output, "*.json", SearchOption.AllDirectories).Where(f => Path.GetDirectoryName(f) != Output))
                global::Druides.Tests.Quatevia.Loaders.FichsupLoaderTests.WriteRef(f.Substring(Output.Length + 1).Replace('/', '\\'), File.ReadAllText(f));
            // Run without an app domain (-noappdomain), ConfigurationManager reads the runner's settings, not the program's
            // (Druides.Tests.dll.config, i.e. 006's App.config): its NAF_PARAM_/ARGPARSE_ settings go where the code reads them first.
            var program = System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(new System.Configuration.ExeConfigurationFileMap { ExeConfigFilename = typeof(ControlerFixture).Assembly.Location + ".config" }, System.Configuration.ConfigurationUserLevel.None);
            foreach (System.Configuration.KeyValueConfigurationElement kv in program.AppSettings.Settings)
                if ((kv.Key.StartsWith("NAF_PARAM_") || kv.Key.StartsWith("ARGPARSE_")) && Environment.GetEnvironmentVariable(kv.Key) == null)
                    Environment.SetEnvironmentVariable(kv.Key, kv.Value);
            var s = new ServiceCollection();
            s.AddSingleton<IConfiguration>(new ConfigurationBuilder().Build());
            s.AddSingleton(CacheFactory.Build(cb => cb.WithDictionaryHandle("handle1")));
            s.AddSingleton(new HttpClient());
            // Its constructor reads an RSA key the first commit ships as "RSA_KEY_PLACEHOLDER"; the controls never use it.
            s.AddSingleton((MsTransmit.Transmit.EPOPClientConfiguration)FormatterServices.GetUninitializedObject(typeof(MsTransmit.Transmit.EPOPClientConfiguration)));
            s.AddSingleton(sp => new ApiResultats.Services.DruidesEPmsi(sp.GetRequiredService<HttpClient>(), sp.GetRequiredService<IConfiguration>()));
            s.AddSingleton(sp => new ApiTraitement.Services.DruidesEPmsi(sp.GetRequiredService<HttpClient>(), sp.GetRequiredService<IConfiguration>(), sp.GetRequiredService<ICacheManager<object>>()));
            s.AddSingleton(sp => new ApiTransmissions.Services.DruidesEPmsi(sp.GetRequiredService<HttpClient>(), sp.GetRequiredService<IConfiguration>(), sp.GetRequiredService<ILogger<ApiTransmissions.Services.DruidesEPmsi>>(), sp.GetRequiredService<MsTransmit.Transmit.EPOPClientConfiguration>()));
            s.AddSingleton(sp => new ApiValidation.Services.DruidesEPmsi(sp.GetRequiredService<HttpClient>(), sp.GetRequiredService<IConfiguration>(), sp.GetRequiredService<ICacheManager<object>>()));
            s.AddSingleton(sp => new ApiVisualValoMcoDgf.Services.DruidesEPmsi(sp.GetRequiredService<HttpClient>(), sp.GetRequiredService<IConfiguration>(), sp.GetRequiredService<ICacheManager<object>>(), sp.GetRequiredService<ILogger<ApiVisualValoMcoDgf.Services.DruidesEPmsi>>()));
            s.AddSingleton(sp => new ApiVisualValoMcoOqn.Services.DruidesEPmsi(sp.GetRequiredService<HttpClient>(), sp.GetRequiredService<IConfiguration>(), sp.GetRequiredService<ICacheManager<object>>(), sp.GetRequiredService<ILogger<ApiVisualValoMcoOqn.Services.DruidesEPmsi>>()));
            s.AddSingleton<global::Druides.Utils.DruidesSejoursHelpers>();
            s.AddSingleton<MsFsMcoDgfDispatch.Utils.DruidesFichsupHelpers>();
            s.AddSingleton<global::Druides.Utils.DruidesRsfAceHelpers>();
            s.AddSingleton<global::Druides.Utils.DruidesRsfOqnHelpers>();
            s.AddSingleton<global::Druides.Utils.DruidesSejoursLamdaHelpers>();
            s.AddSingleton<global::Druides.Utils.DruidesRsfAceLamdaHelpers>();
            s.AddSingleton<MsFsMcoOqnDispatch.Utils.DruidesFichsupOqnHelpers>();
            s.AddSingleton<Db.FichSup.Utils.DruidesLocalDb>();
            s.AddSingleton<Db.FichSupOqn.Utils.DruidesLocalDb>();
            s.AddSingleton<Db.Sejours.Utils.DruidesLocalDb>();
            s.AddSingleton<Db.RsfAce.Utils.DruidesLocalDb>();
            s.AddSingleton<Db.RsfOqn.Utils.DruidesLocalDb>();
            s.AddSingleton<Db.SejoursLamda.Utils.DruidesLocalDb>();
            s.AddSingleton<Db.RsfAceLamda.Utils.DruidesLocalDb>();
            s.AddSingleton<Db.Transmit.Utils.DruidesLocalDb>();
            s.AddLogging();
            var sp0 = s.BuildServiceProvider();
            Api = new DruidesApiControler(sp0.GetRequiredService<HttpClient>(), sp0.GetRequiredService<ICacheManager<object>>(), sp0.GetRequiredService<IConfiguration>(),
                sp0.GetRequiredService<ILogger<DruidesApiControler>>(), Build<SejoursMcoProcess>(sp0), Build<FichSupMcoProcess>(sp0),
                Build<RsfAceMcoProcess>(sp0), Build<RsfOqnMcoProcess>(sp0), Build<SejoursLamdaMcoProcess>(sp0), Build<RsfAceLamdaMcoProcess>(sp0),
                Build<FichSupOqnMcoProcess>(sp0), Build<ApiResultats.Services.DruidesEPmsi>(sp0), Build<ApiTraitement.Services.DruidesEPmsi>(sp0),
                Build<ApiTransmissions.Services.DruidesEPmsi>(sp0), Build<ApiVisualValoMcoDgf.Services.DruidesEPmsi>(sp0),
                Build<ApiValidation.Services.DruidesEPmsi>(sp0), Build<ApiVisualValoMcoOqn.Services.DruidesEPmsi>(sp0));
        }

        // A service the program fails to build is handed to the controller with its members filled by
        // empty objects (so that SetupProcesses, which sets every process up, is a no-op for it): the
        // others still run as the controller runs them.
        T Build<T>(IServiceProvider sp) where T : class
        {
            try { var o = sp.GetService<T>() ?? ActivatorUtilities.CreateInstance<T>(sp); built[typeof(T)] = o; return o; }
            catch (Exception e)
            {
                Blocked[typeof(T)] = e.GetBaseException().Message;
                var o = (T)FormatterServices.GetUninitializedObject(typeof(T));
                foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                    if (f.FieldType.IsClass && !f.FieldType.IsAbstract && f.FieldType != typeof(string) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(o, FormatterServices.GetUninitializedObject(f.FieldType));
                return o;
            }
        }

        public void AssertBuilt<T>() => Assert.False(Blocked.ContainsKey(typeof(T)), typeof(T).Name + " cannot be built: " + (Blocked.TryGetValue(typeof(T), out var m) ? m : ""));

        /// <summary>The credentials the client sends: FinessUserPwd as JSON, UTF-8, Base64, AES (ConnexionUI).</summary>
        public static string LoginPwd(string finess) => SecurityUtilsQuatevia.EncryptString_AES(Convert.ToBase64String(Encoding.UTF8.GetBytes(
            JsonConvert.SerializeObject(new { Finess = finess, User = "user", Password = "pwd" }))));

        /// <summary>A gzip input file holding one JSON object per record, as the client writes it.</summary>
        public static string InputGz(string dir, IEnumerable<object> records)
        {
            var path = Path.Combine(dir, "in.json.gz");
            using (var gz = new GZipStream(File.Create(path), CompressionMode.Compress))
            using (var w = new StreamWriter(gz, new UTF8Encoding(false)))
                foreach (var r in records) w.WriteLine(JsonConvert.SerializeObject(r));
            return path;
        }

        /// <summary>The statuses of the result log: a zip whose single entry is a JSON array.</summary>
        public static JArray ReadLog(string resLogGZip)
        {
            using (var z = ZipFile.OpenRead(resLogGZip))
            using (var r = new StreamReader(z.Entries.Single().Open()))
                return JArray.Parse(r.ReadToEnd());
        }

        /// <summary>True when an entry of the zip at path holds text.</summary>
        public static bool ZipHolds(string path, string text)
        {
            using (var zip = ZipFile.OpenRead(path))
                return zip.Entries.Any(e => { using (var r = new StreamReader(e.Open(), Encoding.GetEncoding("ISO-8859-1"))) return r.ReadToEnd().Contains(text); });
        }

        /// <summary>The project's hidden string n, read through its own table.</summary>
        public static string Hidden(int n) => (string)typeof(SejoursMcoProcess).Assembly.GetType("StringTable.StringLookup")
            .GetMethod("Lookup", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { n });

        public static string NewDir()
        {
            var d = Path.Combine(Path.GetTempPath(), "process2_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            return d;
        }

        public StepEnum Run(Func<DruidesApiControler, Task<StepEnum>> post)
        {
            Directory.SetCurrentDirectory(Output);
            return post(Api).GetAwaiter().GetResult();
        }
    }
}
