/*
 * Sends form-encoded POSTs to a remote "process" endpoint to start a process or read process
 * states, and maps archive types to process types using two local JSON data files. The constructor
 * chooses the base address and then fills two cache regions from those files. TryGetProcessType
 * reads only those regions, so it relies on the constructor having run. ProcessCommand asks for
 * the hb3zip format and turns the reply's code and title into an ApiResponse. ProcessStatesGet
 * asks for JSON and deserializes the reply directly. Both methods catch exceptions instead of
 * letting them propagate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using ApiTraitement.Models.Customized;
using CacheManager.Core;
using IO.Swagger.Models;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;

namespace ApiTraitement.Services
{
    public class DruidesEPmsi
    {
        private readonly HttpClient _httpDruides;
        private readonly ICacheManager<object> _cacheWigDruides;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Used to read the two data files; false means this encoding emits no byte order mark.
        /// </summary>
        private UTF8Encoding UTF8Encoding = new UTF8Encoding(false);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DruidesEPmsi(HttpClient client, IConfiguration config, ICacheManager<object> cache)
        {
            _configuration = config;
            _httpDruides = client;
            _cacheWigDruides = cache;
            // A missing setting becomes "Test", which matches neither name and falls through to
            // the last address. The comparisons use ToUpper, so "quatevia" also selects the first
            // branch.
            string druidesPlatform = _configuration["DruidesServicePlatform"] ?? "Test";
            string druidesUrl = string.Empty;
            if (druidesPlatform.ToUpper() == "QUATEVIA")
            {
                druidesUrl = "https://prod.example/druides.mi.wig_client.api/api/v1/";
            }
            else if (druidesPlatform.ToUpper() == "ATIHTEST")
            {
                druidesUrl = "https://test.example/druides.mi.wig_client.api/api/v1/";
            }
            else
            {
                druidesUrl = "https://203.0.113.10/druides.mi.wig_client.api/api/v1/";
            }

            // An ApiTraitement.BaseUrl app setting, when present, overrides the platform choice.
            // The trailing slash on the base address makes the relative "process" resolve to
            // .../api/v1/process.
            _httpDruides.BaseAddress = new Uri(System.Configuration.ConfigurationManager.AppSettings["ApiTraitement.BaseUrl"] ?? druidesUrl);
            // Both loads run inside the constructor, so a missing data file throws here and the
            // service is not created.
            LoadProcessCache_ProdOngoin();
            LoadProcessCache_Hosp();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadProcessCache_ProdOngoin()
        {
            List<ProcessTypeInfos> ret = JsonConvert.DeserializeObject<List<ProcessTypeInfos>>(File.ReadAllText("./Data/Types_de_traitement_en_cours.json", UTF8Encoding));
            // The region is cleared before refilling, so codes from a previous load do not linger.
            // If two entries share a code, Put keeps the later one.
            _cacheWigDruides.ClearRegion("Prod_en_Cours");
            foreach (ProcessTypeInfos info in ret)
            {
                _cacheWigDruides.Put(info.Code, info.ProcessType, "Prod_en_Cours");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadProcessCache_Hosp()
        {
            List<ProcessTypeInfos> ret = JsonConvert.DeserializeObject<List<ProcessTypeInfos>>(File.ReadAllText("./Data/Types_de_traitement_HOSP.json", UTF8Encoding));
            _cacheWigDruides.ClearRegion("Hosp");
            foreach (ProcessTypeInfos info in ret)
            {
                _cacheWigDruides.Put(info.Code, info.ProcessType, "Hosp");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryGetProcessType(string archtype, string champs, string statut, out string ptype)
        {
            // Only champs "MCO" with statut "PROD" or "HOSP" consults the cache. For example,
            // ("X", "MCO", "PROD") reads X from Prod_en_Cours. Every other combination, including
            // HAD, SSR and RIMPSY, leaves ptype empty.
            ptype = string.Empty;
            switch (champs)
            {
                case "MCO":
                    {
                        if (statut == "PROD")
                        {
                            ptype = _cacheWigDruides.Get<string>(archtype, "Prod_en_Cours");
                        }
                        else if (statut == "HOSP")
                        {
                            ptype = _cacheWigDruides.Get<string>(archtype, "Hosp");
                        }
                        break;
                    }
                case "HAD": case "SSR": case "RIMPSY":
                    break;
                default: break;

            }
            // A cache miss yields null, which IsNullOrEmpty treats the same as the empty default,
            // so the result is false.
            return !string.IsNullOrEmpty(ptype);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<ApiResponse> ProcessCommand(int year, int period, string finess, string champs, string statut, string username, string password, string processType, string periodForM0)
        {
            ApiResponse ret;
            try
            {
                // This static setting applies process-wide and is set again before every call.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // Integers are sent as plain digits, so year 2023 and period 6 become "2023" and
                // "6". A null processType, statut or champs is sent as an empty string.
                // periodForM0 is sent under the key "overidenPeriod".
                FormUrlEncodedContent content = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    {"format","hb3zip" },
                    {"typeTraitementSouhaite",processType??"" },
                    {"exercice",string.Format("{0}",year) },
                    {"periode",string.Format("{0}",period) },
                    {"statut",statut??"" },
                    {"archivesType",champs??"" },
                    {"finess",finess },
                    {"userName",username },
                    {"password",password },
                    {"overidenPeriod",periodForM0 },
                });
                using (HttpResponseMessage response = await _httpDruides.PostAsync("process", content).ConfigureAwait(false))
                {
                    // A non-success status throws here, and the catch below turns it into an Error
                    // response.
                    response.EnsureSuccessStatusCode();


                    EpmsiResponseStatut eresp = SharedCommon.Utils.JsonUtils.DeserializeJsonFromStream<EpmsiResponseStatut>(await response.Content.ReadAsStreamAsync().ConfigureAwait(false));

                    // Only the code "0" counts as success. Both outcomes pass the service's title
                    // through as the message.
                    if (eresp.code == "0")
                    {
                        ret = new ApiResponse { Status = Status.Ok, Message = eresp.title };
                    }
                    else
                    {
                        ret = new ApiResponse { Status = Status.Error, Message = eresp.title };
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, whether network, HTTP status or JSON, becomes an Error response
                // carrying the exception message.
                ret = new ApiResponse { Status = Status.Error, Message = ex.Message };
            }
            return ret;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<ProcessStates> ProcessStatesGet(int year, int period, string finess, string champs, string statut, string username, string password, string processType)
        {
            ProcessStates ret;
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // Same fields as ProcessCommand but with format "json" and no overidenPeriod.
                FormUrlEncodedContent content = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    {"format","json" },
                    {"typeTraitementSouhaite",processType??"" },
                    {"exercice",string.Format("{0}",year) },
                    {"periode",string.Format("{0}",period) },
                    {"statut",statut??"" },
                    {"archivesType",champs??"" },
                    {"finess",finess },
                    {"userName",username },
                    {"password",password },
                });
                using (HttpResponseMessage response = await _httpDruides.PostAsync("process", content).ConfigureAwait(false))
                {
                    response.EnsureSuccessStatusCode();


                    ret = SharedCommon.Utils.JsonUtils.DeserializeJsonFromStream<ProcessStates>(await response.Content.ReadAsStreamAsync().ConfigureAwait(false));
                }
            }
            catch
            {
                // A bare catch returns an empty ProcessStates, so a failed call shows up only as a
                // null Outcome and a null list.
                ret = new ProcessStates();
            }
            return ret;
        }
    }
}
