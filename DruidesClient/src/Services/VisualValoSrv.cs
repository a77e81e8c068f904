using Quatevia.Druides.MiWig.API;
using DruidesClient.Common;
using DruidesClient.Models;
using System;
using ApiResponse = IO.Swagger.Models.ApiResponse;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using static DruidesClient.Common.Utils;

namespace DruidesClient.Services
{
    public class VisualValoSrv
    {

        private readonly DruidesApiControler _druidesapi;

        public VisualValoSrv(DruidesApiControler druidesapi)

        {
            _druidesapi = druidesapi;
        }


        /// <summary>
        /// Telecharge le visual valorisation via appel standard HttpClient
        /// </summary>
        public async Task DownLoadVisualValo(string url, string resfile)
        {
            

            try
            {

                // This sets the protocol for the whole process, so it affects every later
                // connection, not only this client. It must run before the request is sent.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12; // charge un support TLS 1.2
                using (var httpClient = GetConnectionInfos())
                {
                    // With no timeout and CancellationToken.None, the call waits until the server
                    // answers or closes the connection, so a long report generation is not cut
                    // off.
                    httpClient.Timeout = Timeout.InfiniteTimeSpan; //instancier le delais d'attente de réponse a infini
                    httpClient.DefaultRequestHeaders.AcceptEncoding.Add(new StringWithQualityHeaderValue("gzip"));
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", ConnexionInfos.EncodeLoginPwd);

                    using (var request = new HttpRequestMessage(HttpMethod.Get, url))
                    {
                        request.Version = HttpVersion.Version11;

                        using (var response = await httpClient.SendAsync(request, CancellationToken.None))
                        {
                            // A non-success status throws HttpRequestException before resfile is
                            // touched, so no partial file is left behind.
                            response.EnsureSuccessStatusCode();
                            // The whole body is held in memory before writing, and WriteAllBytes
                            // replaces any existing resfile.
                            var responsebuffer = await response.Content.ReadAsByteArrayAsync();
                            File.WriteAllBytes(resfile, responsebuffer);

                        }
                    }
                }
                
            }
            catch
            {
                throw;
            }

        }

        /// <summary>
        /// Telecharge Les bytes d'un visualvalo via Api
        /// </summary>
        /// <param name="idPeriode">id de la periode demandé</param>
        /// <param name="fileType">type de fichier(xml,json,csv,excel)</param>
        /// <param name="processType">type de résultat(Statistiques, Journal, Rejet)</param>
        /// <param name="repSauvegarde">repertoire de sauvegarde Actuel</param>
        /// <param name="resfile">repertoire de sauvegarde temporaire</param>
        /// <param name="champ">Champs de selection</param>
        /// <param name="statut">Statut de selection</param>
        /// <param name="finessData">finesSb ou finessGt</param>
        /// <returns>code d'erreur après le telechargement</returns>
        public async Task<ApiResponse> DownLoadVisualValo(string idPeriode, string fileType, string processType, string repSauvegarde, string resfile, string champ, string statut, string finessData)
        {
            // This overload goes through the platform interface instead of a direct address.
            // Saving to repSauvegarde and resfile is left to the controller.
            try
            {
                return await _druidesapi.GetVisualValoBytes(idPeriode, fileType, processType, repSauvegarde, resfile, ConnexionInfos.EncodeLoginPwd, champ, statut, finessData).ConfigureAwait(false);

            }
            catch
            {
                throw;
            }
        }
    }
}
