/*
 * Front-ends the ePMSI transmission workflow. The constructor stores an injected HttpClient,
 * cache, configuration and logger, along with seven process objects and six DruidesEPmsi service
 * clients, then calls Setup on the processes. Most public methods are thin async wrappers: each
 * reorders its arguments into a same-named overload or a helper, and turns any ApiException into
 * the exception built by CreateWrappedException. Other exceptions pass through unchanged. The file
 * helpers work on a local directory: they peel nested TransmissionResults.* archives layer by
 * layer, filter the extracted files by name fragments, and pack result files into a zip alongside
 * a SHA-512 checksum file.
 */
namespace Quatevia.Druides.MiWig.API
{
	using Microsoft.Extensions.Logging;
	using Microsoft.Extensions.Configuration;
	using Quatevia.Druides.MiWig.Services;
	using CacheManager.Core;
	using System;
	using System.Threading.Tasks;
	using System.Collections.Generic;
	using System.Net.Http;
	using IO.Swagger.Models;
	using System.IO;
	using System.IO.Compression;
	using System.Security.Cryptography;
	using Polly;
	using Polly.Retry;

	using ApiTransmissions.Models;
	using ApiTransmissions.Models.TransmitSteps;

	using Quatevia.Magiclib.Security;

	using static ApiTransmissions.Models.Utils;

	using System.Text;

	public sealed partial class DruidesApiControler: IDisposable
	{
		private readonly Microsoft.Extensions.Configuration.IConfiguration configuration;
		private readonly HttpClient httpClient;
		private readonly Microsoft.Extensions.Logging.ILogger logger;
		private readonly CacheManager.Core.ICacheManager<object> cacheManager;
		/// <summary>
		/// Seven process objects, which SetupProcesses and TearDownProcesses call in this
		/// declaration order.
		/// </summary>
		private readonly SejoursMcoProcess sejoursMcoProcess;
		private readonly FichSupMcoProcess fichSupMcoProcess;
		private readonly RsfAceMcoProcess rsfAceMcoProcess;
		private readonly RsfOqnMcoProcess rsfOqnMcoProcess;
		private readonly SejoursLamdaMcoProcess sejoursLamdaMcoProcess;
		private readonly RsfAceLamdaMcoProcess rsfAceLamdaMcoProcess;
		private readonly FichSupOqnMcoProcess fichSupOqnMcoProcess;
		/// <summary>
		/// Service clients for the result, processing, validation, transmission and two
		/// valuation-visual APIs; their namespaces tell them apart, since every type is named
		/// DruidesEPmsi.
		/// </summary>
		private readonly ApiResultats.Services.DruidesEPmsi _apiresultats;
		private readonly ApiTraitement.Services.DruidesEPmsi traitementEPmsi;
		private readonly ApiValidation.Services.DruidesEPmsi validationEPmsi;
		private readonly ApiTransmissions.Services.DruidesEPmsi transmissionsEPmsi;
		private readonly ApiVisualValoMcoDgf.Services.DruidesEPmsi _apivisualvalomcodgf;
		private readonly ApiVisualValoMcoOqn.Services.DruidesEPmsi visualValoMcoOqnEPmsi;


/*******************************  private variables *********************************/
		private Encoding encoding;
/*******************************  constructor ***************************************/
		public DruidesApiControler(HttpClient client, ICacheManager<object> cache, IConfiguration config, ILogger<DruidesApiControler> log, SejoursMcoProcess sejmcoprocess, 
		                           FichSupMcoProcess fsmcoprocess, RsfAceMcoProcess acemcoprocess, RsfOqnMcoProcess rsfmcoprocess, SejoursLamdaMcoProcess sejlamdamcoprocess, RsfAceLamdaMcoProcess acelamdamcoprocess,  
															 FichSupOqnMcoProcess fsmcooqnprocess, ApiResultats.Services.DruidesEPmsi apiresultats, ApiTraitement.Services.DruidesEPmsi apitraitement, 
															 ApiTransmissions.Services.DruidesEPmsi apitransmissions, ApiVisualValoMcoDgf.Services.DruidesEPmsi apivisualvalomcodgf, ApiValidation.Services.DruidesEPmsi apivalidation,
															 ApiVisualValoMcoOqn.Services.DruidesEPmsi apivisualvalomcooqn)
		{
			encoding = Encoding.UTF8;
			logger = log;
			configuration = config;
			
			this.httpClient = client;
			this.cacheManager = cache;

			this.sejoursMcoProcess = sejmcoprocess;
			this.fichSupMcoProcess = fsmcoprocess;

			this.rsfAceMcoProcess = acemcoprocess;
			this.rsfOqnMcoProcess = rsfmcoprocess;

			this.sejoursLamdaMcoProcess = sejlamdamcoprocess;
			this.rsfAceLamdaMcoProcess = acelamdamcoprocess;

			this.fichSupOqnMcoProcess = fsmcooqnprocess;

			this._apiresultats = apiresultats;
			this.traitementEPmsi = apitraitement;
			this.validationEPmsi = apivalidation;
			this.transmissionsEPmsi = apitransmissions;
			this._apivisualvalomcodgf = apivisualvalomcodgf;
			this.visualValoMcoOqnEPmsi = apivisualvalomcooqn;

			// Runs last so every process field is already assigned; if any Setup throws, the
			// exception escapes the constructor and no controller is created.
			SetupProcesses();
		}
/*******************************  Dispose ***************************************/
    public void Dispose()
    {
        // The injected cache manager is shared with other services and the HttpClient belongs to
        // its factory: both are left to their owners.
    }
/*******************************  setup teardown ***************************************/
		private void SetupProcesses()
		{
			sejoursMcoProcess.Setup();
			fichSupMcoProcess.Setup();

			rsfAceMcoProcess.Setup();
			rsfOqnMcoProcess.Setup();

			sejoursLamdaMcoProcess.Setup();
			rsfAceLamdaMcoProcess.Setup();

			fichSupOqnMcoProcess.Setup();
		}

		/// <summary>
		/// Mirrors SetupProcesses with TearDown, in the same order rather than reversed.
		/// </summary>
		private void TearDownProcesses()
		{
			sejoursMcoProcess.TearDown();
			fichSupMcoProcess.TearDown();

			rsfAceMcoProcess.TearDown();
			rsfOqnMcoProcess.TearDown();

			sejoursLamdaMcoProcess.TearDown();
			rsfAceLamdaMcoProcess.TearDown();

			fichSupOqnMcoProcess.TearDown();
		}
/*******************************  GET ***************************************/
		// GetEtatTransmission, GetEtatTraitement, GetEtatValidation, PostEtatValidation and
		// PostCommanderTraitement stand in DruidesApiControler.Etats.cs.

		/****
		 * commander le controle groupage sej mco
		****/
		public async Task<ApiTransmissions.Models.TransmitSteps.StepEnum> PostCommanderControlesSejMcoDgf
			(string idPeriode, string periodeForM0, string inputfileGZip, string inputfileDatexpGZip, string encodeloginpwd, string uid, string champs,
			 string processType, string categorie, string versionAppli, string resLogGZip, string resFileCounter)
		{
			try
			{
				// The call passes eleven arguments against this method's twelve parameters, so it
				// binds to another overload instead of recursing; the wrappers below rely on the
				// same arity difference.
				return await PostCommanderControlesSejMcoDgf(encodeloginpwd, inputfileGZip, inputfileDatexpGZip, uid, idPeriode, champs,
										processType, categorie, versionAppli, resLogGZip, resFileCounter);
			}
			catch (ApiException e)
			{
				// Only ApiException is translated: the exception returned by
				// CreateWrappedException is thrown in its place, and every other exception type
				// propagates as is.
				throw CreateWrappedException(e);
			}
		}

		/****
		 * commander le controle groupage rsf ace mco
		****/
		public async Task<ApiTransmissions.Models.TransmitSteps.StepEnum> PostCommanderControlesRsfAce
			(string idPeriode, string periodeForM0, string inputfileGZip, string encodeloginpwd, string uid, string champs,
			 string processType, string categorie, string versionAppli, string resLogGZip, string resFileCounter)
		{
			try
			{
				return await PostCommanderControlesRsfAce(encodeloginpwd, inputfileGZip, uid, idPeriode, champs, 
										processType, categorie, versionAppli, resLogGZip, resFileCounter );
			}
			catch (ApiException e)
			{
				throw CreateWrappedException(e);
			}
		}

		/****
		 * commander le controle fichier supplémentaire
		****/
		public async Task<ApiTransmissions.Models.TransmitSteps.StepEnum> PostCommanderControlesFichsup
			(string idPeriode, string periodeForM0, string inputfileGZip, string encodeloginpwd, string uid, string champs, string processType, string idfichsup, string resLogGZip, string resFileCounter)
		{
			try
			{
				return await PostCommanderControlesFichsup(encodeloginpwd, inputfileGZip, uid, idfichsup, idPeriode, champs, processType, resLogGZip, resFileCounter);
			}
			catch (ApiException e)
			{
				throw CreateWrappedException(e);
			}
		}

		/****
		 * commander le controle fichier supplémentaire oqn
		****/
		public async Task<ApiTransmissions.Models.TransmitSteps.StepEnum> PostCommanderControlesFichsupOqn
			(string idPeriode, string periodeForM0, string inputfileGZip, string encodeloginpwd, string uid, string champs, string processType, string idfichsup, string resLogGZip, string resFileCounter)
		{
			try
			{
				return await PostCommanderControlesFichsupOqn(encodeloginpwd, inputfileGZip, uid, idfichsup, idPeriode, champs, processType, resLogGZip, resFileCounter);
			}
			catch (ApiException e)
			{
				throw CreateWrappedException(e);
			}
		}

		/****
		 * commander le controle rsf oqn
		****/
		public async Task<ApiTransmissions.Models.TransmitSteps.StepEnum> PostCommanderControlesRsfOqn
			(string idPeriode, string periodeForM0, string inputfileGZip, string inputfileDatexpGZip, string encodeloginpwd, string hatuid, string uid, string champs,
			 string processType, string categorie, string versionAppli, string resLogGZip, string resFileCounter, string finessData, bool dialyse)
		{
			try
			{
				// Unlike the other wrappers, this one forwards hatuid, finessData and dialyse, and
				// passes the input files first instead of the credentials.
				return await PostCommanderControlesRsfOqn(inputfileGZip, inputfileDatexpGZip, hatuid, uid, idPeriode, finessData, champs,
										processType, categorie, versionAppli, resLogGZip, resFileCounter, dialyse);
			}
			catch (ApiException e)
			{
				throw CreateWrappedException(e);
			}
		}


		/****
		 * commander le groupage LAMDA sej mco
		****/
		public async Task<ApiTransmissions.Models.TransmitSteps.StepEnum> PostCommanderControlesSejLamdaMcoDgf
			(string idPeriode, string periodeForM0, string inputfileGZip, string encodeloginpwd, string uid, string champs,
			 string processType, string categorie, string versionAppli, string resLogGZip, string resFileCounter, bool fusion)
		{
			try
			{
				// The fusion flag is passed last, after the result log and file counter.
				return await PostCommanderControlesSejLamdaMcoDgf(encodeloginpwd, inputfileGZip, uid, idPeriode, champs,
										processType, categorie, versionAppli, resLogGZip, resFileCounter, fusion);
			}
			catch (ApiException e)
			{
				throw CreateWrappedException(e);
			}
		}

		/****
		 * commander le groupage LAMDA rsf ace mco
		****/
		public async Task<ApiTransmissions.Models.TransmitSteps.StepEnum> PostCommanderControlesRsfAceLamda
			(string idPeriode, string periodeForM0, string inputfileGZip, string encodeloginpwd, string uid, string champs,
			 string processType, string categorie, string versionAppli, string resLogGZip, string resFileCounter, bool fusion)
		{
			try
			{
				return await PostCommanderControlesRsfAceLamda(encodeloginpwd, inputfileGZip, uid, idPeriode, champs,
										processType, categorie, versionAppli, resLogGZip, resFileCounter, fusion );
			}
			catch (ApiException e)
			{
				throw CreateWrappedException(e);
			}
		}


		/****
		 * récupérer le log d'un traitement
		 * *****/
		public async Task<bool> GetLog(string uid, string outputfile)
		{

			try
			{
				// The boolean comes straight from GetLogBytes for the given processing uid and
				// output path.
				return await GetLogBytes(uid, outputfile);
			}
			catch (ApiException e)
			{
				throw CreateWrappedException(e);
			}
		}

		/*****
		 * exporter (copier) le fichier json et fichiers de résultats de la périodeà partir du poste de transmission local
		 * ****/
		public async Task<ApiResponse> ExportPanier(string uid, string jsoninfile,  string originefile,  
		                                            List<string> crfiles, string archdir, string exportdir, string archfilenamepattern, 
																								string datatype, string statut, bool dialyse)
		{
			try
			{
				// dialyse is accepted but not forwarded to ArchiveFiles.
				return await ArchiveFiles(uid, datatype, statut, originefile, archfilenamepattern, exportdir, archdir, jsoninfile, crfiles);
			}
			catch (ApiException e)
			{
				throw CreateWrappedException(e);
			}
		}

		/*****
		 * produire un fichier zip avec les fichiers de retour de la période
		 * ******/
		public async Task<ApiResponse> GenerationOutZip(string uid, string outzipfile, 
																								List<string> crfiles, string filepattern, 
		                                            string extTra, string extUmCorresp, string datatype, string statut, bool dialyse)
		{
			try
			{
				// The work is done by UploadFilesAsync, which receives the uid, zip path, result
				// files, name pattern, both extensions and the data type.
				return await UploadFilesAsync(uid, outzipfile, crfiles, filepattern, extTra, extUmCorresp, datatype);
			}
			catch (ApiException e)
			{
				throw CreateWrappedException(e);
			}
		}


		/***
		 * déarchiver des fichiers zip et ne garder que les fichiers aux extensions données
		 * ***/
		public void GetFilesWithExtensions(string zipfile,
															string exportPath, 
															string[] extensions)
		{
			string[] xf;
			try
			{
				// Creating the folder first means GetFiles below never fails on a missing path; on
				// a new folder it finds nothing, so both loops are skipped.
				if (!Directory.Exists(exportPath))
				{
					Directory.CreateDirectory(exportPath);
				}

				// Each pass handles the archives currently named TransmissionResults.*. Extracting
				// one can drop a further TransmissionResults.* archive into the folder, so the
				// loop repeats until none is left.
				xf = Directory.GetFiles(exportPath, "TransmissionResults.*");
				while (xf.Length > 0)
				{
					foreach (var filename in xf)
					{
						System.IO.Compression.ZipFile.ExtractToDirectory(filename, exportPath);
						File.Delete(filename);

						// After each extraction, every file whose name contains none of the
						// fragments is deleted, except .zip files, which may be the next layer.
						// With extensions {".rsa"}, a.rsa stays, b.txt is deleted, and
						// TransmissionResults.2.zip stays to be opened on the next pass.
						var files = Directory.GetFiles(exportPath);
						foreach (var item2 in files)
						{
							if (!FileNameContainsAny(extensions, item2) && (Path.GetExtension(item2) != ".zip"))
							{
								File.Delete(item2);
							}
						}
					}
					xf = Directory.GetFiles(exportPath, "TransmissionResults.*");
				}
				// Final sweep once the layers are unpacked: any file still lacking a fragment is
				// removed, including leftover .zip files.
				var nfiles = Directory.GetFiles(exportPath);
				foreach (var t in nfiles)
				{
					if (!FileNameContainsAny(extensions, t))
					{
						File.Delete(t);
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Substring test on the file name only, using culture-sensitive, case-sensitive IndexOf.
		/// An empty fragment matches every name; an empty array matches none, so the callers then
		/// delete every file.
		/// </summary>
		private bool FileNameContainsAny(string[] ext, string s1)
		{
			foreach (var item in ext)
			{
				if (Path.GetFileName(s1).IndexOf(item) >= 0)
				{
					return true;
				}
			}
			return false;
		}

		private void ExtractZipFilesInDirectory(string zipfile,
															string exportPath)
		{
			string[] xf;
			try
			{
				// Unpacks TransmissionResults.* layers until the first listed file is the archive
				// named by zipfile, deleting every non-zip file after each extraction. That target
				// archive is then extracted last and deleted, so only its contents and any
				// remaining zips are left.
				xf = Directory.GetFiles(exportPath, "TransmissionResults.*");
				// Only xf[0] is compared, and against FileInfo.Name, so zipfile must be a bare
				// file name including its extension.
				while (xf.Length > 0 && (new FileInfo(xf[0]).Name != zipfile))
				{
					foreach (var filename in xf)
					{
						System.IO.Compression.ZipFile.ExtractToDirectory(filename, exportPath);
						File.Delete(filename);

						var files = Directory.GetFiles(exportPath);
						foreach (var item2 in files)
						{
							if (Path.GetExtension(item2) != ".zip")
							{
								File.Delete(item2);
							}
						}
					}
					xf = Directory.GetFiles(exportPath, "TransmissionResults.*");
				}
				// If the loop ended because no TransmissionResults.* file is left, xf is empty and
				// this index throws IndexOutOfRangeException, which the catch rethrows.
				System.IO.Compression.ZipFile.ExtractToDirectory(xf[0], exportPath);
				File.Delete(xf[0]);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		private async Task<bool> ExportFilesAsync(List<string> files, string originefile, string archfdir, string archfilenamepattern)
		{
			int lenarch = 0;
			if (originefile.Length > 256)
			{
				lenarch = 256;
			}
			else
			{
				lenarch = originefile.Length;
			}

			// The zip and its checksum file share the archfilenamepattern base name, differing
			// only by .zip and .SHA512, and both land in archfdir.
			var archivefile = Path.Combine(archfdir, archfilenamepattern + ".zip");
			var archivechksumfile = Path.Combine(archfdir, archfilenamepattern + ".SHA512");
			// The checksum is computed over the file list before anything is written; the first
			// item of the returned tuple is what gets stored as text.
			var chksum = await Quatevia.Magiclib.Security.Crypto.ComputeChecksTreeAsync(files, new SHA512CryptoServiceProvider());

			try
			{
				// The checksum file is written before the archive. ZipFile.Open in Create mode
				// fails if the zip already exists, and in that case the checksum file is left
				// behind.
				File.WriteAllText(archivechksumfile, chksum.Item1);
				using (var archive = System.IO.Compression.ZipFile.Open(archivefile, ZipArchiveMode.Create))
				{
					foreach (var file in files)
					{
						// Entries are named by file name alone, so folder structure is flattened
						// into the archive root.
						archive.CreateEntryFromFile(file, Path.GetFileName(file));
					}
				}
				// True only when both outputs exist on disk after writing; false means one of them
				// is missing.
				if (File.Exists(archivechksumfile) && File.Exists(archivefile))
				{
					return true;
				}
				return false;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}


		/*****
		 * déposer le fichier json et le(s) fichier(s) de résultat à transmettre à l'QUATEVIA via ePmsi
		 * ****/
		public async Task<ApiResponse> PostSendToePmsi
			(string encodeloginpwd, string uid, string jsoninfile, string originefile, 
			 List<string> crfiles, string archdir, string archfilenamepattern,
			 string datatype, string champs, string statut, string periodForM0, int annee = 0, int periode = 0, string finessData = "")
		{
			try
			{
				// GenerateAndSendM0 builds and sends the transmission; its ApiResponse is logged
				// and then returned unchanged to the caller.
				var result = await GenerateAndSendM0(encodeloginpwd, datatype, statut, uid, archfilenamepattern, crfiles, 
							jsoninfile, originefile, archdir, periodForM0);
				logger.LogInformation("SendTransmissionFinished", result, 1, " sortie: PostSendToePmsi");
				return result;
			}
			catch (ApiException e)
			{
				throw CreateWrappedException(e);
			}
		}


		/*****
		 * récupérer le fichier resultat d'un traitement (pourl'affichage front end)
		 * ****/
		public async Task<byte[]> GetResultBytes(string idPeriode, string idresultat, string typesortie, string encodeloginpwd, string champs, string statut, string finessData)
		{
			try
			{
				// ResultatGET takes the period, credentials, FINESS data, fields and status before
				// the result id and output type, hence the reordering here.
				var result = await ResultatGET(idPeriode, encodeloginpwd, finessData, champs, statut, idresultat, typesortie);
				logger.LogInformation("Get bytes response :", result, 1, " sortie: PostApiResultats");
				return result;
			}
			catch (ApiException e)
			{
				throw CreateWrappedException(e);
			}
		}

		/*****
		 * récupérer les visuels de la valo
		* ****/
		public async Task<ApiResponse> GetVisualValoBytes(string idPeriode, string fileTypeValo, 
																									string type, string repSauvegarde,
																									string resfile, string encodeloginpwd, 
																									string champ, string statut, string finessData)
		{
			try
			{
				// ValoPeriode takes the credentials, status and FINESS data right after the
				// period, then the valuation file type, type, save folder and result file, and
				// receives null for its last parameter.
				var result = await ValoPeriode(idPeriode, encodeloginpwd, statut, finessData, fileTypeValo, type, repSauvegarde, resfile, null);
				logger.LogInformation("Get bytes response :", result, 1, " sortie: PostApiVisualValoMcodgf");
				return result;
			}
			catch (ApiException e)
			{
				throw CreateWrappedException(e);
			}
		}
	}
}
