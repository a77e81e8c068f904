/*
 * Talks to a remote validation web service through HTTP form posts, and resolves process types
 * from two JSON dictionaries held in a shared cache. The constructor picks a base address from the
 * environment name or an app setting. It then loads both dictionaries into separate cache regions,
 * so TryGetProcessType works as soon as an instance exists. ProcessValidGet reads a validation
 * state and ProcessValid submits one. Both send the same credentials and period fields to the same
 * relative path, and both turn any failure into an ERROR response instead of throwing.
 */
using ApiValidation.Models.Customized;
using CacheManager.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using SharedCommon.Utils;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ApiValidation.Services
{
    public class DruidesEPmsi
    {
        private readonly HttpClient _httpClient;
        private readonly ICacheManager<object> _cacheManager;
        private readonly IConfiguration _config;
        /// <summary>
        /// UTF-8 without a byte order mark, used to read both dictionary files.
        /// </summary>
        private Encoding _encoding = new UTF8Encoding(false);
        public DruidesEPmsi(HttpClient client, IConfiguration config, ICacheManager<object> cache)
        {
            _config = config;
            _httpClient = client;
            _cacheManager = cache;
           
            // A missing ENV_NAME counts as DEV, the comparisons below ignore case through ToUpper,
            // and any value other than DEV or TEST selects the production address.
            var env = _config["Environment:ENV_NAME"] ?? "DEV";
            string url = string.Empty;
            if (env.ToUpper() == "DEV")
            {
                url = "https://ws-pp.validation.example/ipcapi";
            }
            else if (env.ToUpper() == "TEST")
            {
                url = "https://ws-test.validation.example/ipcapi";
            }
            else
            {
                url = "https://ws.validation.example/ipcapi";
            }
            // A non-null ApiValidation.BaseUrl app setting wins over the environment-based
            // address; it must be set here, before any request, because HttpClient rejects
            // BaseAddress changes once it has sent a request.
            _httpClient.BaseAddress = new Uri(System.Configuration.ConfigurationManager.AppSettings["ApiValidation.BaseUrl"] ?? url);
            // Both dictionaries load during construction, so a missing config key, an unreadable
            // file or bad JSON throws from the constructor.
            ResetProcessTypeDictionaryCache();
            ResetProcessTypeRssDictionaryCache();
        }

        private void ResetProcessTypeDictionaryCache()
        {
            // The path comes from configuration, and the file holds a JSON array of
            // ProcessTypeInfos keyed by Code.
            var processList = JsonConvert.DeserializeObject<List<ProcessTypeInfos>>(System.IO.File.ReadAllText(_config["common:dictionaries:processType"], _encoding));
            // Clearing the region first drops codes that were removed from the file; if a Code
            // appears twice, the later entry's ProcessType is kept because Put overwrites.
            _cacheManager.ClearRegion("Processus_E-PMSI");
            foreach (var item in processList)
            {
                _cacheManager.Put(item.Code, item.ProcessType, "Processus_E-PMSI");
            }
        }
        private void ResetProcessTypeRssDictionaryCache()
        {
            var processList = JsonConvert.DeserializeObject<List<ProcessTypeInfos>>(System.IO.File.ReadAllText(_config["common:dictionaries:processTypeRss"], _encoding));
            _cacheManager.ClearRegion("Processus_E-PMSI_RSS");
            foreach (var item in processList)
            {
                _cacheManager.Put(item.Code, item.ProcessType, "Processus_E-PMSI_RSS");
            }
        }


        /// <summary>
        /// Returns true only when champs is SE, statut is MEN or PRO, and archtype is a cached code
        /// with a non-empty process type; MEN reads the processType dictionary region and PRO reads
        /// the processTypeRss one. For example, champs SE with statut PRO looks archtype up in
        /// Processus_E-PMSI_RSS, while any other champs leaves ptype empty and returns false.
        /// </summary>
        public bool TryGetProcessType(string archtype, string champs, string statut, out string ptype)
        {
            ptype = String.Empty;  
            if (champs == "SE")
            {
                if (statut == "MEN")
                    ptype = _cacheManager.Get<string>(archtype, "Processus_E-PMSI");
                else if (statut == "PRO")
                    ptype = _cacheManager.Get<string>(archtype, "Processus_E-PMSI_RSS");
            }
            // A missing key makes Get return null, which also counts as not found here.
            return ! String.IsNullOrEmpty(ptype);
        }



        /// <summary>
        /// Fetches the validation state for one period and finess, sending no etat field. On
        /// outcome OK it returns the deserialized state object itself; otherwise it returns a new
        /// EpmsiResponse with code ERROR and errorMessage as title.
        /// </summary>
        public async Task<iEpmsiResponse> ProcessValidGet(int year, int period, string finess, string champs, string statut, string username, string password)
        {
            try
            {
                // This sets the protocol for the whole process through the static
                // ServicePointManager, not just for this client.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var tparams = new Dictionary<string, string>
                {
                    { "action", "validation" },
                    { "annee", string.Format("{0}", year) },
                    { "mois", string.Format("{0}", period) },
                    { "statut", statut ?? "" },
                    { "champs", champs ?? "" },
                    { "finess", finess },                   
                    { "username", username },
                    { "password", password }
                };
                var formContent = new FormUrlEncodedContent(tparams);
                // The path is resolved against the BaseAddress set in the constructor, and no
                // cancellation token is passed, so the call is bounded only by the client's
                // timeout.
                using (var response = await this._httpClient.PostAsync("devapi", formContent, CancellationToken.None).ConfigureAwait(continueOnCapturedContext: false))
                {
                    // A non-success HTTP status throws here, and the catch below turns it into an
                    // ERROR response.
                    response.EnsureSuccessStatusCode();
                    var reponse = await response.Content.ReadAsStreamAsync().ConfigureAwait(continueOnCapturedContext: false);
                    var myobj = JsonUtils.DeserializeJsonFromStream<EpmsiValidationStateInfo>(reponse);
                    if (myobj.outcome == "OK")
                    {                       
                        return myobj;
                    }
                    else
                    {
                        return new EpmsiResponse() { code = "ERROR", title = myobj.errorMessage };
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, whether from the network, the status check or JSON parsing, is
                // reported with its message as title, so callers must check code rather than
                // catch.
                return new EpmsiResponse() { code = "ERROR", title = ex.Message };
            }
        }

        /// <summary>
        /// Submits validationState as etat along with the same fields that ProcessValidGet sends.
        /// The reply must deserialize as EpmsiResponse, and any reply whose code is not OK is
        /// rebuilt with code ERROR and the service's title.
        /// </summary>
        public async Task<EpmsiResponse> ProcessValid(int year, int period, string finess, string champs, string statut, string username, string password, string validationState)
        {
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var tparams = new Dictionary<string, string>
                {
                    { "action", "validation" },
                    { "etat",validationState??"" },
                    { "annee", string.Format("{0}", year) },
                    { "mois", string.Format("{0}", period) },
                    { "statut", statut ?? "" },
                    { "champs", champs ?? "" },
                    { "finess", finess },
                    { "username", username },
                    { "password", password }
                };
                var formContent = new FormUrlEncodedContent(tparams);
                using (var response = await this._httpClient.PostAsync("devapi", formContent, CancellationToken.None).ConfigureAwait(continueOnCapturedContext: false))
                {
                    response.EnsureSuccessStatusCode();
                    var reponse = await response.Content.ReadAsStreamAsync().ConfigureAwait(continueOnCapturedContext: false);
                    var myobj = JsonUtils.DeserializeJsonFromStream<EpmsiResponse>(reponse);
                    if (myobj.code == "OK")
                    {
                        return myobj;
                    }
                    else
                    {
                        return new EpmsiResponse() { code = "ERROR", title = myobj.title };
                    }
                }
            }
            catch (Exception ex)
            {
                return new EpmsiResponse() { code = "ERROR", title = ex.Message };
            }
        }


    }
}
