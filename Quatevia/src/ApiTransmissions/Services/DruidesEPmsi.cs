/*
 * Builds per-type transmission statuses for a year and period by merging a remote service's
 * transmit states (HTTP GET) and archive states (form POST) with a local reference list read from
 * autorarchinfos.json, and sends an archive file to the same service through a basket transmitter.
 * The constructor picks the service address from the environment setting and loads the reference
 * list once. The list-returning status methods call GetTransmitState and then GetArchiveState. The
 * single-type overloads filter that list. SendArchToePmsi reconfigures the injected transmitter
 * configuration on every call, then deletes the sent file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using ApiTransmissions.Models;
using IO.Swagger.Models;
using MsTransmit.Transmit;
using MsTransmit.Transmit.UI;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace ApiTransmissions.Services
{
    public class DruidesEPmsi
    {
        private readonly EPOPClientConfiguration _ePOPClientConfiguration;
        private readonly ILogger _logger;
        private readonly HttpClient _client;
        /// <summary>
        /// Reference entries, each carrying a period range (PeriodDebut to PeriodFin), a local
        /// Code, the CodeEPmsi matched against remote data, a Tag and a Libelle. The load step
        /// replaces this list rather than filling it.
        /// </summary>
        private List<AutoArchInfos> _autoarchinfos = new List<AutoArchInfos>();
        private readonly IConfiguration _config;
        /// <summary>
        /// UTF-8 without a byte order mark, used only to read the reference JSON file.
        /// </summary>
        private System.Text.Encoding encoding = new System.Text.UTF8Encoding(false);

        public DruidesEPmsi(HttpClient client, IConfiguration config, ILogger<DruidesEPmsi> log, EPOPClientConfiguration cfgePopClient)
        {
            _ePOPClientConfiguration = cfgePopClient;
              
            _logger = log;
            _config = config;
            _client = client;
            // A missing setting counts as dev. Any value that matches neither the dev nor the
            // preprod constant after upper-casing selects the production URI.
            var env = _config[Quatevia.Druides.Utils.Helpers.Constantes.APP_ENV] ?? Quatevia.Druides.Utils.Helpers.Constantes.ENV_DEV;
            var epmsiurl = string.Empty;
            if (env.ToUpper() == Quatevia.Druides.Utils.Helpers.Constantes.ENV_DEV)
                epmsiurl = Quatevia.Druides.Utils.Helpers.Constantes.ENV_DEV_URI;
            else if (env.ToUpper() == Quatevia.Druides.Utils.Helpers.Constantes.ENV_PREPROD)
                epmsiurl = Quatevia.Druides.Utils.Helpers.Constantes.ENV_PREPROD_URI;
            else
                epmsiurl = Quatevia.Druides.Utils.Helpers.Constantes.ENV_PROD_URI;

            // The relative paths used by GetTransmitState and GetArchiveState resolve against this
            // address.
            _client.BaseAddress = new Uri(epmsiurl);
             
            // Runs once per instance, so edits to the JSON file are not seen until a new instance
            // is built. A missing or unreadable file makes the constructor throw.
            LoadAutoArchInfosFromJson();
        }


        private void LoadAutoArchInfosFromJson()
        {
            _autoarchinfos.Clear();
            // The relative file name resolves against the process working directory.
            _autoarchinfos = JsonConvert.DeserializeObject<List<AutoArchInfos>>(File.ReadAllText("autorarchinfos.json",encoding));
        }
     
        private async Task<IEnumerable<TransmitState>> GetTransmitState(int year, int period, string champs, string statut)
        {
            IEnumerable<TransmitState> retour;
            // This sets the process-wide protocol for ServicePointManager on every call, not only
            // for this client.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
          
            // Year, period, status and champs are inserted into the path as given, with no URL
            // encoding.
            var response = await _client.GetAsync($"/v1/api/druides/dtransmit/years/{year}/periods/{period}/statuses/{statut}/champs/{champs}");

            // A non-success status throws HttpRequestException, which the status methods catch.
            response.EnsureSuccessStatusCode();
           
            var result =  await response.Content.ReadAsStringAsync().ConfigureAwait(false);
          
            // Only the list property of the deserialized wrapper is returned.
            retour = await Task.FromResult( JsonConvert.DeserializeObject<LofTransmitState>(result).list).ConfigureAwait(false);

            return retour;
        }

        private async Task<IEnumerable<ArchiveState>> GetArchiveState(int year, int period, string finess, string champs, string statut, string username, string password)
        {
            IEnumerable<ArchiveState> retour;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // A null statut or champs is sent as an empty string. The finess value travels under
            // the key typeueo, and the credentials are sent as plain form fields.
            var values = new Dictionary<string, string>
                {
                    {"request", "archives.getarchivestate" },
                    {"year", $"{year}" },
                    {"period", $"{period}"},
                    {"statuses", $"{statut??""}" },
                    {"champs", $"{champs??""}" },
                    {"typeueo", $"{finess}" },
                    {"username", $"{username}" },
                    {"password", $"{password}" },                    
                };
            
            var content = new FormUrlEncodedContent(values);

            using (HttpResponseMessage webResponse = await _client.PostAsync("/webservices/dtransmit/dtransmit.php", content))
            {
                webResponse.EnsureSuccessStatusCode();

                Stream responseStream = await webResponse.Content.ReadAsStreamAsync().ConfigureAwait(false);
                // The stream is read before the using block disposes the response.
                retour = SharedCommon.Utils.JsonUtils.DeserializeJsonFromStream<LofArchiveState>(responseStream).archiveStatesList;
            }
            return retour;
        }

        public async Task<TransmissionStatut> GetTransmissionStatut(int year, int period, string type, string finess, string champs, string statut, string username, string password)
        {
            // Returns the first status whose Type equals type, or null when none matches or the
            // period has no reference entries.
            return (await GetTransmissionsStatus(year, period, finess, champs, statut, username, password).ConfigureAwait(false)).Where(c=>c.Type==type).FirstOrDefault();
        }

        public async Task<IEnumerable<TransmissionStatut>> GetTransmissionsStatus(int year, int period, string finess, string champs, string statut, string username, string password)
        {
            List<TransmitState> transmitStates = new List<TransmitState>();
            List<ArchiveState> archiveStates = new List<ArchiveState>();
            IEnumerable<TransmissionStatut> transmissionState;

            // Packs year and period as YYYYPP to compare with the entry ranges, for example year
            // 2023 and period 4 give 202304.
            var per = (year * 100) + period;
           
            try
            {
                // The casts succeed only when the deserialized collections are List instances.
                transmitStates = ((List < TransmitState > ) await GetTransmitState(year, period, champs, statut).ConfigureAwait(false));

                archiveStates = ((List<ArchiveState>)await GetArchiveState(year, period, finess, champs, statut, username, password).ConfigureAwait(false));
            }
            catch (HttpRequestException)
            {
                transmitStates = null;

                archiveStates = null;
            }

            // Codes the remote service lists for the period, used to decide whether a type is
            // deliverable at all.
            var codelist = transmitStates.Select(c => c.code).ToList();
            // Archive states 1, 2 and 500 count as received here.
            var etatlist = new List<string>() { "1", "2", "500" };
            var finaletatlist = archiveStates.Where(c => etatlist.Contains(c.archiveFileState)).Select(c => c.archiveFileTypeSigle).ToList();
            var finalListLocal = archiveStates.ToList();

            // Keeps entries whose range contains per, with both ends inclusive. Etat is "Non
            // Livrable" when CodeEPmsi is not among the transmit codes. It is "OK" when that code
            // is also an archive sigle in an accepted state, and "KO" otherwise. For example, a
            // code that is present remotely but whose only archive has state 3 gives "KO".
            // Dernieretrans takes the first matching archive whatever its state, and Plusinfos
            // repeats Etat.
            transmissionState = await Task.FromResult(_autoarchinfos.Where(c => c.PeriodDebut <= per && per <= c.PeriodFin ).Select(c => new TransmissionStatut

            {
                ChampsPmsi = champs,
                Secteur = statut == "pub" ? "Hospitalisation Publique" : "Hospitalisation Privée",
                Type = c.Code,

                Annee = year,
                Periode = period,
                Etat = codelist.IndexOf(c.CodeEPmsi) >= 0 ? (finaletatlist.IndexOf(c.CodeEPmsi) >= 0 ? "OK" : "KO") : "Non Livrable",
                Libelle = c.Libelle,
                Dernieretrans = (finalListLocal.Where(d => d.archiveFileTypeSigle == c.CodeEPmsi).Select(d => d.lastTransmissionTime)).FirstOrDefault(),
                Plusinfos = codelist.IndexOf(c.CodeEPmsi) >= 0 ? (finaletatlist.IndexOf(c.CodeEPmsi) >= 0 ? "OK" : "KO") : "Non Livrable",
            })).ConfigureAwait(false);

            return transmissionState;
        }

        public async Task<TransmissionStatut> GetTransmissionsStatusReceived(string uid, int year, int period, string type, string finess, string champs, string statut, string username, string password)
        {
            // Same filtering as GetTransmissionStatut, applied to the uid-aware list.
            return (await GetTransmissionsStatusReceived(uid, year, period, finess, champs, statut, username, password).ConfigureAwait(false)).Where(c=>c.Type==type).FirstOrDefault();
        }
        public async Task<IEnumerable<TransmissionStatut>> GetTransmissionsStatusReceived(string uid, int year, int period, string finess, string champs, string statut, string username, string password)
        {
            List<TransmitState> transmitStates = new List<TransmitState>();
            List<ArchiveState> archiveStates = new List<ArchiveState>();
            IEnumerable<TransmissionStatut> transmissionState;
 
            var per = (year * 100) + period;

            try
            {
                transmitStates = ((List<TransmitState>)await GetTransmitState(year, period, champs, statut).ConfigureAwait(false));

                archiveStates = ((List<ArchiveState>)await GetArchiveState(year, period, finess, champs, statut, username, password).ConfigureAwait(false));
            }
            catch (HttpRequestException)
            {
                transmitStates = null;

                archiveStates = null;
            }

            var codelist = transmitStates.Select(c => c.code).ToList();
                     
            // Unlike GetTransmissionsStatus, state 500 is not accepted here.
            var etatlist = new List<string>() { "1", "2" };
            // An archive counts when its transmission id equals uid or has none. With uid "A1", an
            // accepted archive tagged "B2" is ignored, so its type reads "KO".
            var finaletatlist = archiveStates.Where(c => etatlist.Contains(c.archiveFileState) 
            && (c.DruidesTransmissionId == uid || c.DruidesTransmissionId==null) )

                .Select(c => c.archiveFileTypeSigle).ToList();
            // Dernieretrans still draws on all archives, including those tied to other
            // transmission ids.
            var finalListLocal = archiveStates.ToList();
             
            transmissionState = await Task.FromResult(_autoarchinfos.Where(c => c.PeriodDebut <= per && per <= c.PeriodFin).Select(c => new TransmissionStatut

            {
                ChampsPmsi = champs,
                Secteur = statut == "pub" ? "Hospitalisation Publique" : "Hospitalisation Privée",
                Type = c.Code,

                Annee = year,
                Periode = period,
                Etat = codelist.IndexOf(c.CodeEPmsi) >= 0 ? (finaletatlist.IndexOf(c.CodeEPmsi) >= 0 ? "OK" : "KO") : "Non Livrable",
                Libelle = c.Libelle,
                Dernieretrans = (finalListLocal.Where(d => d.archiveFileTypeSigle == c.CodeEPmsi).Select(d => d.lastTransmissionTime)).FirstOrDefault(),
                Plusinfos = codelist.IndexOf(c.CodeEPmsi) >= 0 ? (finaletatlist.IndexOf(c.CodeEPmsi) >= 0 ? "OK" : "KO") : "Non Livrable",
            })).ConfigureAwait(false);

            return transmissionState;
        }

        public async Task<IEnumerable<string>> GetAutosByTag(int year, int period, string tag)
        {
            try
            {
                // Uses the same YYYYPP range test as the status methods, plus an exact Tag match.
                // Any exception yields null rather than an empty list.
                return await Task.FromResult(_autoarchinfos.Where(c => c.PeriodDebut <= (year * 100 + period) && (year * 100 + period) <= c.PeriodFin && c.Tag == tag).Select(c => c.Code).ToList()).ConfigureAwait(false);
            }
            catch { return null; }
        }

        public async Task<ApiResponse> SendArchToePmsi(string destfile, string username, string password, string periodForM0)
        {
            try
            {

                string env = _config[Quatevia.Druides.Utils.Helpers.Constantes.APP_ENV] ?? Quatevia.Druides.Utils.Helpers.Constantes.ENV_DEV;

                // Values from the file are loaded first and then overridden below. Because this
                // configuration is injected, these changes persist on that shared object after the
                // call.
                _ePOPClientConfiguration.LoadFromFile();
                _ePOPClientConfiguration.DirectConnect = true;
                _ePOPClientConfiguration.EpmsiUser = username; 
                _ePOPClientConfiguration.EpmsiPassword = password;
                _ePOPClientConfiguration.TempPath = string.Empty;
                _ePOPClientConfiguration.EncryptTransmission = false;

                if (env.ToUpper() == Quatevia.Druides.Utils.Helpers.Constantes.ENV_DEV)
                    _ePOPClientConfiguration.EpmsiURL = Quatevia.Druides.Utils.Helpers.Constantes.ENV_DEV_URI;
                else  if (env.ToUpper() == Quatevia.Druides.Utils.Helpers.Constantes.ENV_PREPROD)
                    _ePOPClientConfiguration.EpmsiURL = Quatevia.Druides.Utils.Helpers.Constantes.ENV_PREPROD_URI;
                else
                    _ePOPClientConfiguration.EpmsiURL = Quatevia.Druides.Utils.Helpers.Constantes.ENV_PROD_URI;


                // Each call builds its basket under a new random name in the system temp folder.
                var b = new Basket(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()))
                {
                    Log = _logger,
                    EpmsiLogin = username,
                    EpmsiPassword = password,
                    PeriodForM0 = periodForM0,
                    Epmsibytecert =Quatevia.Druides.Utils.Helpers.LoadCertificate(),
                };



                b.AddFile(destfile);
                // The transmitter reports its outcome as text, which the branches below map to an
                // ApiResponse.
                var ret = await ClientTransmitter.TransmitBasket(b, _ePOPClientConfiguration).ConfigureAwait(false);


                // A non-empty result starting with "ERREUR", compared case-insensitively, is
                // reported as VALID_ERR. Any other non-empty text, other than the transmitter's
                // end-of-transmission text, is reported as AUTH_ERR, with the text as the message.
                if (!string.IsNullOrEmpty(ret) && ret != Resources.transmit_OK)
                {
                    if (ret.ToUpper().StartsWith("ERREUR"))
                        return new ApiResponse() { Status = "VALID_ERR", Message = ret ?? "" };
                    else
                        return new ApiResponse() { Status = "AUTH_ERR", Message = ret ?? "" };
                }

                // A completed transmission (or an empty result) maps to OK, with the message "Aucune erreur".
                return new ApiResponse() { Status = "OK", Message = "Aucune erreur" };
            }
            catch (Exception err)
            {
                // Any exception, including configuration, certificate or file errors, is reported
                // as AUTH_ERR with the exception message.
                return new ApiResponse() { Status = "AUTH_ERR", Message = err.Message };
            }
            finally
            {
                // Runs after success, error results and exceptions alike, so the caller's destfile
                // is always removed once this method returns.
                if (File.Exists(destfile))
                    File.Delete(destfile);
            }


        }




}
}
