/*
 * Wraps the transmission workflow of a WinForms client: sending files, exporting a basket,
 * building an output zip, ordering controls, reading transmission state and downloading zip files.
 * Most public methods forward their arguments to the injected DruidesApiControler and add values
 * read at call time from the static DruidesInfos and ConnexionInfos, namely the encoded
 * credentials and the selected champ, statut and categorie. ControlePostRequest sends a control
 * through the private ProcessControl dispatcher. On certain finished steps it extracts the result
 * archive into a directory and records a TransmissionUrl through TransmissionUrlSrv. The methods
 * that issue HTTP requests themselves each build a fresh client from
 * Common.Utils.GetConnectionInfos, force TLS 1.2, disable the timeout and parse JSON with
 * Newtonsoft. Failure handling differs per method: some return a default object, some rethrow, and
 * one shows a message box.
 */
using System;
using ApiResponse = IO.Swagger.Models.ApiResponse;
using System.Configuration;
using System.Net;
using System.Windows.Forms;
using System.IO.Compression;

using ApiTransmissions.Models.TransmitSteps;
using DruidesClient.Models;
using DruidesClient.Common;
using Quatevia.Druides.MiWig.API;
using static DruidesClient.Models.Cst.MCO;
using System.Threading.Tasks;

namespace DruidesClient.Services
{
    /// <summary>
    /// Apart from the injected controller the class keeps no state, so the static DruidesInfos and
    /// ConnexionInfos settings must already be filled before any method is called.
    /// </summary>
    public class TransmissionSrv
    {
        /// <summary>
        /// Controller behind most calls. It is never null-checked, so a null from the constructor
        /// shows up as a NullReferenceException inside each method's try block; in
        /// TransmissionPostRequest, for example, that becomes an ERR_JSON_INVALID response.
        /// </summary>
        private readonly DruidesApiControler _druidesapi;

        public TransmissionSrv(DruidesApiControler druidesapi)
        {
            _druidesapi = druidesapi;
        }

        /// <summary>
        /// Forwards to PostSendToePmsi and adds the encoded login/password, champSelect and
        /// statutSelect. annee, periode and finessData keep their defaults of 0, 0 and "" unless
        /// the caller sets them.
        /// </summary>
        public async Task<ApiResponse> TransmissionPostRequest(string uid, string jsoninfile, string originefile, System.Collections.Generic.List<string> crfiles, string archdir, string archfilenamepattern, string datatype, string periodForM0, int annee = 0, int periode = 0, string finessData = "")
        {
            try
            {
                return await _druidesapi.PostSendToePmsi(ConnexionInfos.EncodeLoginPwd, uid, jsoninfile, originefile, crfiles, archdir, archfilenamepattern, datatype, DruidesInfos.champSelect.ToString(), DruidesInfos.statutSelect.ToString(), periodForM0, annee, periode, finessData).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Every exception, not only a JSON problem, ends up here as a response with status
                // ERR_JSON_INVALID and the exception message. Callers therefore check Status
                // instead of catching.
                return new ApiResponse { Status = Druides.Err.ERR_JSON_INVALID, Message = ex.Message ?? "" };
            }
        }

        /// <summary>
        /// Forwards to the controller's ExportPanier with statutSelect added. dialyse defaults to
        /// true here, while ControlePostRequest defaults it to false.
        /// </summary>
        public async Task<ApiResponse> ExportPanier(string uid, string jsoninfile, string originefile, System.Collections.Generic.List<string> crfiles, string archdir, string exportdir, string archfilenamepattern, string datatype, bool dialyse = true)
        {
            try
            {
                return await _druidesapi.ExportPanier(uid, jsoninfile, originefile, crfiles, archdir, exportdir, archfilenamepattern, datatype, DruidesInfos.statutSelect.ToString(), dialyse).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Errors go back to the caller unchanged instead of being turned into an
                // ApiResponse as in TransmissionPostRequest.
                throw ex;
            }
        }

        /// <summary>
        /// Forwards to the controller's GenerationOutZip with statutSelect added; dialyse again
        /// defaults to true.
        /// </summary>
        public async Task<ApiResponse> GenerationOutZip(string uid, string outzipfile, System.Collections.Generic.List<string> crfiles, string filepattern, string extTra, string extUmCorresp, string datatype, bool dialyse = true)
        {
            try
            {
                return await _druidesapi.GenerationOutZip(uid, outzipfile, crfiles, filepattern, extTra, extUmCorresp, datatype, DruidesInfos.statutSelect.ToString(), dialyse).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // As in ExportPanier, exceptions reach the caller.
                throw ex;
            }
        }

        /// <summary>
        /// anneePeriode must have the form "yyyy-MM" because it is split on '-' below. The method
        /// returns the step reached, or 0 after any failure that this method or ProcessControl
        /// catches.
        /// </summary>
        public async Task<ApiTransmissions.Models.TransmitSteps.StepEnum> ControlePostRequest(ProcessType processType,
                            string anneePeriode, // "2020-03",
                            string periodeForM0, // "m3" ou "m12"
                            string hatuid,
                            string uid,
                            string inputfileGZip,
                            string inputfileDatexpGZip,
                            string resLogGZip,
                            string resFileCounter,
                            string RepResLog,
                            Champs champs,
                            Categories categorie,
                            SousCategories sousCategorie,
                            string datatype,
                            string finessData,
                            bool fusion,
                            bool dialyse = false)
        {
            try
            {
                // Copies the application signature into the static DruidesApiGlobal before
                // dispatching, so the global holds the current value while the control request
                // runs.
                DruidesApiGlobal.SignatureAppliGen = DruidesInfos.SignatureAppli;
                ApiTransmissions.Models.TransmitSteps.StepEnum step = await ProcessControl(processType, anneePeriode, periodeForM0, datatype, inputfileGZip, inputfileDatexpGZip, hatuid, uid, resLogGZip, resFileCounter, finessData, dialyse, fusion).ConfigureAwait(false);
                // Only these three finished steps lead to extraction and recording. Every other
                // step, including 0 from a failed dispatch, is returned without touching the disk.
                if ((step == StepEnum.ControleEnCours_fini || step == StepEnum.ControleTermine_fini || step == StepEnum.TarificationFini_fini))
                {
                    // For RsfOqn without dialysis, files directly inside RepResLog are deleted
                    // first and subdirectories are kept. The ZipFile.ExtractToDirectory(string,
                    // string) overload throws IOException when a target file already exists, so
                    // leftover files with the same names would otherwise stop the extraction.
                    if (datatype == Cst.MCO.CodeTypeProcessRsfOqn && dialyse == false && System.IO.Directory.Exists(RepResLog)) // traitement specifique pour les RsfOqn
                    {
                        // Avant, Nettoyage du répertoire de résultat
                        foreach (string file in System.IO.Directory.GetFiles(RepResLog, "*.*", System.IO.SearchOption.TopDirectoryOnly))
                        {
                            System.IO.File.Delete(file);
                        }
                    }
                    // resLogGZip is read as a zip archive. RepResLog is created if it does not
                    // exist, and any extraction error is caught below and shown to the user.
                    ZipFile.ExtractToDirectory(resLogGZip, RepResLog);
                    var transmissionUrlSrv = new TransmissionUrlSrv();
                    // Worked example: "2020-03" gives Annee "2020" and, through Convert.ToInt32,
                    // Periode "3" without the leading zero. A value without '-' throws
                    // IndexOutOfRangeException. Url receives uid only for TarificationFini_fini
                    // and is empty for the two control steps.
                    var turl = new TransmissionUrl
                    {
                        Finess = DruidesInfos.FinessPmsi,
                        Annee = anneePeriode.Split('-')[0],
                        Periode = Convert.ToInt32(anneePeriode.Split('-')[1]).ToString(),
                        Champ = champs.ToString(),
                        Categorie = categorie.ToString(),
                        SousCategorie = sousCategorie.ToString(),
                        FinessData = finessData,
                        Dialyse = dialyse,
                        HatUid = hatuid,
                        Url = (step == ApiTransmissions.Models.TransmitSteps.StepEnum.TarificationFini_fini) ? uid : string.Empty
                    };
                    // Saves the record that describes this finished control.
                    transmissionUrlSrv.Enregistrer(turl);
                }
                return step;
            }
            catch (Exception ex)
            {
                // Both the message and the stack trace are shown to the user, and execution then
                // falls through to return 0.
                MessageBox.Show($"{ex.Message}\n\n{ex.StackTrace}");
            }

            // 0 is the default StepEnum value, so callers cannot tell a caught exception apart
            // from other outcomes that map to 0.
            return 0;
        }

        /// <summary>
        /// Posts a multipart form holding the gzip file to urlService and returns the TrackingUrl
        /// field of the JSON Transmission response. Errors propagate to the caller.
        /// </summary>
        private async Task<string> ProcessControl(string urlService, string inputfileGZip, string inputfileDatexpGZip, string finessData, bool dialyse)
        {
            string url = string.Empty;
            // ServicePointManager is process-wide, so this limits every later connection in the
            // application to TLS 1.2, not just this request.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            try
            {
                using (var httpClient = Common.Utils.GetConnectionInfos())
                {
                    // With an infinite timeout the await lasts until the server answers or the
                    // connection fails.
                    httpClient.Timeout = System.Threading.Timeout.InfiniteTimeSpan;

                    var mediaType = new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json");
                    httpClient.DefaultRequestHeaders.Accept.Add(mediaType);
                    httpClient.DefaultRequestHeaders.AcceptEncoding.Add(new System.Net.Http.Headers.StringWithQualityHeaderValue("deflate"));
                    httpClient.DefaultRequestHeaders.AcceptEncoding.Add(new System.Net.Http.Headers.StringWithQualityHeaderValue("gzip"));
                    // A relative urlService is resolved against this base, which ends in "/api/".
                    httpClient.BaseAddress = new Uri(DruidesInfos.BaseUrl + "/api/");

                    var content = new System.Net.Http.MultipartFormDataContent();
                    // The first form part is named finessData and holds the fixed text
                    // "finessData". The variable is then reused for the file part.
                    System.Net.Http.HttpContent fileContent = new System.Net.Http.StringContent("finessData");
                    content.Add(fileContent, "finessData");
                    // FileMode.Open throws if the file is missing. The stream must stay open until
                    // SendAsync has finished, which is why the send happens inside this using
                    // block.
                    using (var fileStream = new System.IO.FileStream(inputfileGZip, System.IO.FileMode.Open))
                    {
                        fileContent = new System.Net.Http.StreamContent(fileStream);
                        fileContent.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data")
                        {
                            Name = "finessData",
                            FileName = System.IO.Path.GetFileName(inputfileGZip).Replace(".gz", "")
                        };
                        // No name is passed to Add here; the part name comes from the
                        // ContentDisposition set just above.
                        content.Add(fileContent);

                        // The encoded credentials are sent under the API_KEY scheme, as in
                        // GetEtatTransmission and TrackTaskCompletion.
                        httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("API_KEY", ConnexionInfos.EncodeLoginPwd);
                        using (var httpRequestMessage = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Post, urlService)
                        {
                            Version = System.Net.HttpVersion.Version11,
                            Content = content
                        })
                        {
                            using (var httpResponseMessage = await httpClient.SendAsync(httpRequestMessage).ConfigureAwait(false))
                            {
                                // A non-2xx status throws HttpRequestException, which the catch
                                // rethrows.
                                httpResponseMessage.EnsureSuccessStatusCode();
                                // If the body deserializes to null, reading TrackingUrl throws
                                // NullReferenceException.
                                url = Newtonsoft.Json.JsonConvert.DeserializeObject<Transmission>(await httpResponseMessage.Content.ReadAsStringAsync().ConfigureAwait(false)).TrackingUrl;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return url;
        }

        /// <summary>
        /// Calls the controller method that matches processType, and each one takes a different set
        /// of arguments. FichSup and FichSupOqn send datatype instead of categorie and signature.
        /// Only RsfOqn passes hatuid, finessData and dialyse. The two Lamda types pass fusion. Only
        /// Sejours and RsfOqn pass inputfileDatexpGZip.
        /// </summary>
        private async Task<ApiTransmissions.Models.TransmitSteps.StepEnum> ProcessControl(ProcessType processType,
                                                                              string anneePeriode, // "2020-03",
                                                                              string periodeForM0, // "m3" ou "m12"
                                                                              string datatype,
                                                                              string inputfileGZip,
                                                                              string inputfileDatexpGZip,
                                                                              string hatuid,
                                                                              string uid,
                                                                              string resLogGZip,
                                                                              string resFileCounter,
                                                                              string finessData,
                                                                              bool dialyse,
                                                                              bool fusion)
        {
            try
            {
                ApiTransmissions.Models.TransmitSteps.StepEnum retcmd = StepEnum.Null;
                // This signature is read from the SignatureApplication app setting, separately
                // from the DruidesInfos value stored at the start of ControlePostRequest, and it
                // is null if the key is absent.
                string SignatureAppli = System.Configuration.ConfigurationManager.AppSettings["SignatureApplication"];
                switch (processType)
                {
                    case ProcessType.Sejours:
                        retcmd = await _druidesapi.PostCommanderControlesSejMcoDgf(anneePeriode, periodeForM0, inputfileGZip, inputfileDatexpGZip,
                        ConnexionInfos.EncodeLoginPwd, uid,
                        DruidesInfos.champSelect.ToString(),
                        processType.ToString(), DruidesInfos.categorieSelect.ToString(), SignatureAppli, resLogGZip, resFileCounter).ConfigureAwait(false);
                        break;
                    case ProcessType.Rsface:
                        retcmd = await _druidesapi.PostCommanderControlesRsfAce(anneePeriode, periodeForM0, inputfileGZip,
                              ConnexionInfos.EncodeLoginPwd, uid,
                              DruidesInfos.champSelect.ToString(),
                              processType.ToString(), DruidesInfos.categorieSelect.ToString(), SignatureAppli, resLogGZip, resFileCounter).ConfigureAwait(false);
                        break;
                    case ProcessType.FichSup:
                        retcmd = await _druidesapi.PostCommanderControlesFichsup(anneePeriode, periodeForM0, inputfileGZip,
                                    ConnexionInfos.EncodeLoginPwd, uid,
                                    DruidesInfos.champSelect.ToString(),
                                    processType.ToString(), datatype, resLogGZip, resFileCounter).ConfigureAwait(false);
                        break;

                    case ProcessType.RsfOqn:
                        retcmd = await _druidesapi.PostCommanderControlesRsfOqn(anneePeriode, periodeForM0, inputfileGZip, inputfileDatexpGZip,
                        ConnexionInfos.EncodeLoginPwd, hatuid, uid,
                        DruidesInfos.champSelect.ToString(),
                        processType.ToString(), DruidesInfos.categorieSelect.ToString(), SignatureAppli, resLogGZip, resFileCounter, finessData, dialyse).ConfigureAwait(false);
                        break;
                    case ProcessType.SejoursLamda:
                        retcmd = await _druidesapi.PostCommanderControlesSejLamdaMcoDgf(anneePeriode, periodeForM0, inputfileGZip,
                        ConnexionInfos.EncodeLoginPwd, uid,
                        DruidesInfos.champSelect.ToString(),
                        processType.ToString(), DruidesInfos.categorieSelect.ToString(), SignatureAppli, resLogGZip, resFileCounter, fusion).ConfigureAwait(false);
                        break;
                    case ProcessType.RsfaceLamda:
                        retcmd = await _druidesapi.PostCommanderControlesRsfAceLamda(anneePeriode, periodeForM0, inputfileGZip,
                              ConnexionInfos.EncodeLoginPwd, uid,
                              DruidesInfos.champSelect.ToString(),
                              processType.ToString(), DruidesInfos.categorieSelect.ToString(), SignatureAppli, resLogGZip, resFileCounter, fusion).ConfigureAwait(false);
                        break;
                    case ProcessType.FichSupOqn:
                        retcmd = await _druidesapi.PostCommanderControlesFichsupOqn(anneePeriode, periodeForM0, inputfileGZip,
                                    ConnexionInfos.EncodeLoginPwd, uid,
                                    DruidesInfos.champSelect.ToString(),
                                    processType.ToString(), datatype, resLogGZip, resFileCounter).ConfigureAwait(false);
                        break;

                    default:
                        // An unlisted process type throws here, but the catch below turns it into
                        // 0.
                        throw new System.ArgumentException("Ce type de controle n'est pas valide", "processType");
                }

                return retcmd;
            }
            catch (Exception)
            {
                // Every failure, including the invalid-type ArgumentException, becomes 0, the same
                // value ControlePostRequest returns after its own catch.
                return 0;
            }
        }

        /// <summary>
        /// Sends a GET to the absolute url with API_KEY credentials and deserializes the body as
        /// TransmissionStatut. Any failure, whether network, non-success status or JSON error, is
        /// swallowed and a new default TransmissionStatut is returned, so callers must read a
        /// default object as an unknown state.
        /// </summary>
        public async Task<TransmissionStatut> GetEtatTransmission(string url)
        {
            try
            {
                // Same process-wide TLS 1.2 setting as in ProcessControl.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                using (var httpClient = Common.Utils.GetConnectionInfos())
                {
                    httpClient.Timeout = System.Threading.Timeout.InfiniteTimeSpan;
                    httpClient.DefaultRequestHeaders.AcceptEncoding.Add(new System.Net.Http.Headers.StringWithQualityHeaderValue("deflate"));
                    httpClient.DefaultRequestHeaders.AcceptEncoding.Add(new System.Net.Http.Headers.StringWithQualityHeaderValue("gzip"));
                    httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("API_KEY", ConnexionInfos.EncodeLoginPwd);
                    var httpRequestMessage = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, url)
                    {
                        Version = System.Net.HttpVersion.Version11
                    };
                    var httpResponseMessage = await httpClient.SendAsync(httpRequestMessage).ConfigureAwait(false);
                    httpResponseMessage.EnsureSuccessStatusCode();
                    // A body of literal JSON null deserializes to null, and that null is returned
                    // instead of the default object.
                    return await Task<TransmissionStatut>.FromResult(Newtonsoft.Json.JsonConvert.DeserializeObject<TransmissionStatut>(await httpResponseMessage.Content.ReadAsStringAsync().ConfigureAwait(false)));
                }
            }
            catch
            {
            }

            return await Task<TransmissionStatut>.FromResult(new TransmissionStatut());
        }

        /// <summary>
        /// Asks the controller for the state by period, datatype and finessData, adding champSelect
        /// and statutSelect. A null result is replaced by an empty TransmissionStatut. Exceptions,
        /// including an InvalidCastException if the result is of another type, reach the caller.
        /// </summary>
        public async Task<TransmissionStatut> GetEtatTransmission(ProcessType processType, string datatype, string anneePeriode, string finessData)
        {
            try
            {
                TransmissionStatut obj = (TransmissionStatut)await _druidesapi.GetEtatTransmission(anneePeriode, datatype, ConnexionInfos.EncodeLoginPwd, finessData, DruidesInfos.champSelect.ToString(), DruidesInfos.statutSelect.ToString()).ConfigureAwait(false);
                return (obj != null) ? obj : new TransmissionStatut();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Downloads Url and writes the body to zipfile. This is the only request here that uses
        /// the "bearer" scheme instead of API_KEY. Without ConfigureAwait(false), the continuations
        /// resume on the captured context, which is the UI thread when called from a form.
        /// </summary>
        public async Task GetZipFile(string Url, string zipfile)
        {
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                using (var httpClient = Common.Utils.GetConnectionInfos())
                {
                    httpClient.Timeout = System.Threading.Timeout.InfiniteTimeSpan;
                    httpClient.DefaultRequestHeaders.AcceptEncoding.Add(new System.Net.Http.Headers.StringWithQualityHeaderValue("deflate"));
                    httpClient.DefaultRequestHeaders.AcceptEncoding.Add(new System.Net.Http.Headers.StringWithQualityHeaderValue("gzip"));
                    httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("bearer", ConnexionInfos.EncodeLoginPwd);
                    using (var httpRequestMessage = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, Url)
                    {
                        Version = System.Net.HttpVersion.Version11
                    })
                    using (var httpResponseMessage = await httpClient.SendAsync(httpRequestMessage, System.Threading.CancellationToken.None))
                    {
                        httpResponseMessage.EnsureSuccessStatusCode();
                        // The whole body is held in memory before anything is written, so the
                        // archive size is limited by available memory.
                        var content = await httpResponseMessage.Content.ReadAsByteArrayAsync();
                        // WriteAllBytes creates zipfile or overwrites an existing file completely.
                        System.IO.File.WriteAllBytes(zipfile, content);
                    }
                }
            }
            catch (Exception ex)
            {
                // Download and write errors reach the caller.
                throw ex;
            }
        }

        /// <summary>
        /// Returns the bool from the controller's GetLog, which is given uid and the target zipfile
        /// path.
        /// </summary>
        public async Task<bool> GetLogZipFile(string uid, string zipfile)
        {
            try
            {
                return await _druidesapi.GetLog(uid, zipfile).ConfigureAwait(false);
            }
            catch (Exception)
            {
                // A bare throw passes the exception on unchanged.
                throw;
            }
        }

        /// <summary>
        /// Sends a GET to url and deserializes the body as TaskResult. No exception leaves this
        /// method, because every failure becomes a TaskResult carrying an error Status.
        /// </summary>
        private async Task<TaskResult> TrackTaskCompletion(string url)
        {
            try
            {
                // Same process-wide TLS 1.2 setting as the other HTTP methods.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                using (var httpClient = Common.Utils.GetConnectionInfos())
                {
                    httpClient.Timeout = System.Threading.Timeout.InfiniteTimeSpan;
                    httpClient.DefaultRequestHeaders.AcceptEncoding.Add(new System.Net.Http.Headers.StringWithQualityHeaderValue("deflate"));
                    httpClient.DefaultRequestHeaders.AcceptEncoding.Add(new System.Net.Http.Headers.StringWithQualityHeaderValue("gzip"));
                    httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("API_KEY", ConnexionInfos.EncodeLoginPwd);
                    using (var httpRequestMessage = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, url)
                    {
                        Version = System.Net.HttpVersion.Version11
                    })
                    using (var httpResponseMessage = await httpClient.SendAsync(httpRequestMessage, System.Threading.CancellationToken.None).ConfigureAwait(false))
                    {
                        httpResponseMessage.EnsureSuccessStatusCode();
                        // Task.FromResult just wraps the deserialized object, so awaiting it
                        // returns that object at once; a JSON null body yields null.
                        return await Task.FromResult(Newtonsoft.Json.JsonConvert.DeserializeObject<TaskResult>(await httpResponseMessage.Content.ReadAsStringAsync().ConfigureAwait(false)));

                    }
                }
            }
            catch
            {
                // Non-success status codes and JSON errors end up here too, so this "disconnected
                // or unreachable" Status also covers server-side errors, not only lost
                // connections.
                return await Task.FromResult(new TaskResult
                {
                    Status = "Erreur !!! Déconnecté ou impossible de joindre le serveur"
                });
            }
        }
    }
}
