// Written from its callers (UI/Program.cs registration, TelechargeTabOvalideUI downloads), on
// the pattern of VisualValoSrv: OVALIDE results fetched by address or through the platform API.
using Quatevia.Druides.MiWig.API;
using DruidesClient.Models;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using static DruidesClient.Common.Utils;

namespace DruidesClient.Services
{
    public partial class ResultatsOvalideSrv
    {
        private readonly DruidesApiControler _druidesapi;

        public ResultatsOvalideSrv(DruidesApiControler druidesapi)
        {
            _druidesapi = druidesapi;
        }

        /// <summary>Télécharge le résultat à l'adresse donnée dans resfile.</summary>
        public async Task DownLoadResultats(string url, string resfile)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            using (var httpClient = GetConnectionInfos())
            {
                httpClient.Timeout = Timeout.InfiniteTimeSpan;
                httpClient.DefaultRequestHeaders.AcceptEncoding.Add(new StringWithQualityHeaderValue("gzip"));
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", ConnexionInfos.EncodeLoginPwd);
                using (var request = new HttpRequestMessage(HttpMethod.Get, url) { Version = HttpVersion.Version11 })
                using (var response = await httpClient.SendAsync(request, CancellationToken.None))
                {
                    response.EnsureSuccessStatusCode();
                    File.WriteAllBytes(resfile, await response.Content.ReadAsByteArrayAsync());
                }
            }
        }

        /// <summary>
        /// Télécharge un résultat OVALIDE via l'API et l'écrit dans resfile; false quand le serveur
        /// ne rend rien.
        /// </summary>
        public async Task<bool> DownLoadResultats(string idPeriode, string idresultat, string typesortie, string resfile, string champ, string statut, string finessData)
        {
            byte[] bytes = await _druidesapi.GetResultBytes(idPeriode, idresultat, typesortie, ConnexionInfos.EncodeLoginPwd, champ, statut, finessData).ConfigureAwait(false);
            if (bytes == null || bytes.Length == 0)
                return false;
            File.WriteAllBytes(resfile, bytes);
            return true;
        }
    }
}
