/*
 * Starts the WinForms client, or, when run with the argument create_signature, only writes the
 * application signature into a file beside the executable and exits. In the normal path,
 * NormalDependencyInjection calls ConfigureServices, which builds a service container from
 * app.config values and publishes five resolved services into static DruidesInfos fields. It then
 * takes a named mutex so only one instance runs, checks the signature file when a debugger is
 * attached, and opens ConnexionUI. The signature written here is the same
 * DruidesInfos.SignatureAppli value that the debug check compares against.
 */
using Quatevia.Druides.MiWig;
using Quatevia.Druides.MiWig.Services;
using System;
using System.Collections.Generic;
using System.Configuration;
using ConfigurationManager = System.Configuration.ConfigurationManager;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ApiVisualValoMcoOqn.Services;
using ApiVisualValoMcoDgf.Services;
using ApiValidation.Services;
using ApiTransmissions.Services;
using ApiResultats.Services;
using ApiTraitement.Services;
using DruidesClient.Models;
using DruidesClient.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Serilog;
using Serilog.Extensions.Logging;
using Serilog.Filters.Expressions;
using Serilog.Sinks.WinForms;
using CacheManager.Core;
using Microsoft.Extensions.DependencyInjection.Extensions;
using System.Net.Http;
using MsTransmit.Transmit;
using Quatevia.Druides.MiWig.FichSup.Utils;
using Quatevia.Druides.MiWig.FichSupOqn.Utils;
using Quatevia.Druides.MiWig.Sejours.Utils;
using Quatevia.Druides.MiWig.RsfAce.Utils;
using Quatevia.Druides.MiWig.RsfOqn.Utils;
using Quatevia.Druides.MiWig.SejoursLamda.Utils;
using Quatevia.Druides.MiWig.RsfAceLamda.Utils;
using Druides.Utils;
using Quatevia.Druides.MiWig.Transmit.Utils;
using MsFsMcoDgfDispatch.Utils;
using MsFsMcoOqnDispatch.Utils;

namespace DruidesClient.UI
{
    internal static class Program
    {
        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            System.Text.UTF8Encoding utf8WithoutBom = new System.Text.UTF8Encoding(false);
            // The signature file always sits in the executable's directory, so creating and
            // checking it refer to the same path whatever the current working directory is.
            string path = new FileInfo(Application.ExecutablePath).DirectoryName + "\\e7aac5973d10de8aa6a96af5f731c62c.dat";
            // The argument is matched case-insensitively and only when it is the sole argument;
            // any other argument list, including none, starts the application.
            if (args.Length == 1 && args[0].ToLower() == "create_signature")
            {
                // Overwrites rather than appends and writes UTF-8 without a BOM; WriteLine adds a
                // line ending that ReadLine strips again, so the check reads back exactly
                // SignatureAppli.
                var sw = new StreamWriter(path, false, new System.Text.UTF8Encoding(false));
                sw.WriteLine(DruidesInfos.SignatureAppli);
                sw.Close();
            }
            else
            {
                NormalDependencyInjection(args);
            }

        }
        /// <summary>
        /// NoInlining keeps the JIT from inlining this method into its caller, so it stays a
        /// separate frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void ConfigureServices(ServiceCollection services)
        {
            // configure Serilog for Microsoft Logging

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Only pathExportCSV has a fallback, "D:/Soft"; the two dictionary keys stay null when
            // app.config lacks them.
            List<KeyValuePair<string, string>> myConfiguration = new List<KeyValuePair<string, string>>()
             {
               new KeyValuePair<string, string>( "pathExportCSV", ConfigurationManager.AppSettings["pathExportCSV"] ?? "D:/Soft" ),
               new KeyValuePair<string, string>( "common:dictionaries:processType", ConfigurationManager.AppSettings["common:dictionaries:processType"] ),
               new KeyValuePair<string, string>( "common:dictionaries:processTypeRss", ConfigurationManager.AppSettings["common:dictionaries:processTypeRss"] )
             };
            // IConfiguration exposes only these three in-memory keys; other app.config settings
            // are read directly through ConfigurationManager below.
            IConfigurationRoot configuration = new Microsoft.Extensions.Configuration.ConfigurationBuilder().AddInMemoryCollection(myConfiguration).Build();
            services.AddSingleton<ConnexionUI>();
            services.AddSingleton<IConfiguration>(configuration);
            services.AddSingleton<System.Windows.Forms.Application>();
            // One cache with a single dictionary handle is shared by every DruidesEPmsi variant
            // that takes ICacheManager.
            services.AddSingleton<CacheManager.Core.ICacheManager<object>>(CacheManager.Core.CacheFactory.Build(cb =>//new cache instance
            {
                cb.WithDictionaryHandle("handle1"); //default cache
            }));
            // The factory runs on first resolution, so pathTransmit is read only when the
            // transmissions client is first needed.
            services.AddSingleton<EPOPClientConfiguration>(sv => { return new EPOPClientConfiguration(ConfigurationManager.AppSettings["pathTransmit"]); });
            // One HttpClient instance is captured by all six DruidesEPmsi factories below, so they
            // share its connection settings.
            HttpClient httpClient = Common.Utils.GetConnectionInfos();
            services.AddSingleton(sp => new ApiResultats.Services.DruidesEPmsi(httpClient, sp.GetRequiredService<IConfiguration>()));
            services.AddSingleton(sp => new ApiTraitement.Services.DruidesEPmsi(httpClient, sp.GetRequiredService<IConfiguration>(), sp.GetRequiredService<CacheManager.Core.ICacheManager<object>>()));
            services.AddSingleton(sp => new ApiTransmissions.Services.DruidesEPmsi(httpClient, sp.GetRequiredService<IConfiguration>(), sp.GetRequiredService<Microsoft.Extensions.Logging.ILogger<ApiTransmissions.Services.DruidesEPmsi>>(), sp.GetRequiredService<EPOPClientConfiguration>()));
            services.AddSingleton(sp => new ApiValidation.Services.DruidesEPmsi(httpClient, sp.GetRequiredService<IConfiguration>(), sp.GetRequiredService<CacheManager.Core.ICacheManager<object>>()));
            services.AddSingleton(sp => new ApiVisualValoMcoDgf.Services.DruidesEPmsi(httpClient, sp.GetRequiredService<IConfiguration>(), sp.GetRequiredService<CacheManager.Core.ICacheManager<object>>(), sp.GetRequiredService<Microsoft.Extensions.Logging.ILogger<ApiVisualValoMcoDgf.Services.DruidesEPmsi>>()));
            services.AddSingleton(sp => new ApiVisualValoMcoOqn.Services.DruidesEPmsi(httpClient, sp.GetRequiredService<IConfiguration>(), sp.GetRequiredService<CacheManager.Core.ICacheManager<object>>(), sp.GetRequiredService<Microsoft.Extensions.Logging.ILogger<ApiVisualValoMcoOqn.Services.DruidesEPmsi>>()));
            // Registers a typed HttpClient for DruidesApiControler with no timeout, so long
            // requests are never cancelled by the client.
            services.AddHttpClient<Quatevia.Druides.MiWig.API.DruidesApiControler>(h => h.Timeout = System.Threading.Timeout.InfiniteTimeSpan);
            services.AddSingleton<TransmissionSrv>();
            services.AddSingleton<TraitementSrv>();
            services.AddSingleton<ResultatsOvalideSrv>();
            services.AddSingleton<ValidationSrv>();
            services.AddSingleton<VisualValoSrv>();
            services.AddSingleton<DruidesSejoursHelpers>();
            services.AddSingleton<DruidesFichsupHelpers>();
            services.AddSingleton<DruidesRsfAceHelpers>();
            services.AddSingleton<DruidesRsfOqnHelpers>();
            services.AddSingleton<DruidesSejoursLamdaHelpers>();
            services.AddSingleton<DruidesRsfAceLamdaHelpers>();
            services.AddSingleton<DruidesFichsupOqnHelpers>();
            services.AddSingleton<Quatevia.Druides.MiWig.FichSup.Utils.DruidesLocalDb>();
            services.AddSingleton<Quatevia.Druides.MiWig.FichSupOqn.Utils.DruidesLocalDb>();
            services.AddSingleton<Quatevia.Druides.MiWig.Sejours.Utils.DruidesLocalDb>();
            services.AddSingleton<Quatevia.Druides.MiWig.RsfAce.Utils.DruidesLocalDb>();
            services.AddSingleton<Quatevia.Druides.MiWig.RsfOqn.Utils.DruidesLocalDb>();
            services.AddSingleton<Quatevia.Druides.MiWig.SejoursLamda.Utils.DruidesLocalDb>();
            services.AddSingleton<Quatevia.Druides.MiWig.RsfAceLamda.Utils.DruidesLocalDb>();
            services.AddSingleton<Quatevia.Druides.MiWig.Transmit.Utils.DruidesLocalDb>();
            services.AddSingleton<SejoursMcoProcess>();
            services.AddSingleton<FichSupMcoProcess>();
            services.AddSingleton<FichSupOqnMcoProcess>();
            services.AddSingleton<RsfAceMcoProcess>();
            services.AddSingleton<RsfOqnMcoProcess>();
            services.AddSingleton<SejoursLamdaMcoProcess>();
            services.AddSingleton<RsfAceLamdaMcoProcess>();
                   
            // Logs go to the WinForms text box sink at Information level and above; events whose
            // RequestPath ends with a slash are dropped.
            Serilog.ILogger serilogLogger = new Serilog.LoggerConfiguration()
            .MinimumLevel.Information()
            .MinimumLevel.Override("Microsoft", Serilog.Events.LogEventLevel.Information)
            .Enrich.FromLogContext()
            .Filter.ByExcluding("EndsWith(RequestPath, '/')") // URLs terminant par un slash
            .WriteToSimpleAndRichTextBox()
            .CreateLogger();
            // Passing true hands ownership of the Serilog logger to the logging provider, which
            // disposes it with the container.
            services.AddLogging(x => { x.SetMinimumLevel(LogLevel.Information); x.AddSerilog(serilogLogger, true); });
            // Singletons are created on first GetService; storing them in static DruidesInfos
            // fields lets forms reach them without the container.
            ServiceProvider serviceProvider = services.BuildServiceProvider();
            DruidesInfos.TransSrv = serviceProvider.GetService<TransmissionSrv>();
            DruidesInfos.TraitSrv = serviceProvider.GetService<TraitementSrv>();
            DruidesInfos.ResultOvalideSrv = serviceProvider.GetService<ResultatsOvalideSrv>();
            DruidesInfos.ValidSrv = serviceProvider.GetService<ValidationSrv>();
            DruidesInfos.VisualValoSrv = serviceProvider.GetService<VisualValoSrv>();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void NormalDependencyInjection(string[] args)
        {
            UTF8Encoding utf8WithoutBom = new System.Text.UTF8Encoding(false);
            var services = new ServiceCollection();
            ConfigureServices(services);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            try
            {
                bool bAppMutex;
                // initiallyOwned is true and bAppMutex reports whether this call created the named
                // mutex; a second process gets false and shows the warning instead.
                var appMutex = new System.Threading.Mutex(true, "Druides_0FD952A36FBF4653A7DD2260C5C725C6", out bAppMutex);
                if (bAppMutex)
                {
                    string path = new FileInfo(Application.ExecutablePath).DirectoryName + "\\e7aac5973d10de8aa6a96af5f731c62c.dat";
                    // Lorsque l'on est en DEBUG, on vérifié le contenu du fichier de signature pour empêcher l'ouverture depuis l'exécutable
                    if (Debugger.IsAttached)
                    {
                        // Read with the same BOM-less encoding used when writing, so the first
                        // line compares equal to SignatureAppli.
                        using (System.IO.StreamReader sr = new System.IO.StreamReader(path, utf8WithoutBom))
                        {
                            string fileSignature = sr.ReadLine();
                            if (fileSignature != DruidesInfos.SignatureAppli)
                            {
                                MessageBox.Show("Cette application doit être exécutée depuis l'exécutable DruidesOfflineUI.exe.", "Druides Option Générale", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                    }

                    // Regex.CacheSize governs the cache used by the static Regex methods.
                    Regex.CacheSize = 200; // 200 expressions régulières gardées par défaut pour éviter la recompilation
                    // Run blocks until the form closes, so the mutex stays held for the whole
                    // session and is released only afterwards.
                    Application.Run(new ConnexionUI());
                    appMutex.ReleaseMutex();
                }
                else
                {
                    MessageBox.Show("Une instance de Druides est déjà lancée.", "Druides Option Générale", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (ObjectDisposedException ex)
            {
                MessageBox.Show(ex.Message, "Druides Option Générale - Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Druides Option Générale - Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
