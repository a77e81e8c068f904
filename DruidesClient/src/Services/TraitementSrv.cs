/*
 * Starts processing jobs and reads their status through the injected controller, with one overload
 * that queries a status URL directly over HTTP. Both controller calls send the encoded credentials
 * and the current champSelect and statutSelect values, read from shared static state at the moment
 * of the call. Command and typed-status calls accept only seven process types. Failures show up as
 * false or an empty status, except in the URL overload, which rethrows.
 */
using Quatevia.Druides.MiWig.API;
using DruidesClient.Common;
using DruidesClient.Models;
using static DruidesClient.Models.Cst.MCO;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using System;
using TraitementStatut = IO.Swagger.Models.TraitementStatut;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using static ClientStrings.HiddenStringTable;

namespace DruidesClient.Services
{
    public class TraitementSrv
    {
        /// <summary>
        /// Injected once and used by both the command call and the typed status query.
        /// </summary>
        private readonly DruidesApiControler _druidesapi;
        public TraitementSrv(DruidesApiControler druidesapi)
        {
            _druidesapi = druidesapi;
        }

        /// <summary>
        /// Every argument is optional and goes to the controller unchanged. Unlisted process types
        /// and any exception both give false, so a refused command looks the same as a failed one.
        /// </summary>
        public async Task<bool> ProcessCommandOnPmsi(ProcessType processType = ProcessType.All, string anneePeriode = null, string datatype = null, string finessData = null, string periodForM0 = null)
        {
            try
            {
                switch (processType)
                {
                    case ProcessType.CalculGroup2C:
                    case ProcessType.CalculExhRea:
                    case ProcessType.EditerRsfOqn:
                    case ProcessType.EditerRoo:
                    case ProcessType.AnonymiserHospi:
                    case ProcessType.All:
                    case ProcessType.EditerRssFichierUnique:

                        // ConfigureAwait(false) lets the continuation run without returning to the
                        // caller's synchronization context.
                        return (await _druidesapi.PostCommanderTraitement(anneePeriode, datatype, ConnexionInfos.EncodeLoginPwd, finessData, DruidesInfos.champSelect.ToString(), DruidesInfos.statutSelect.ToString(), periodForM0).ConfigureAwait(false));                        
                    default:
                        break;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }       

        public async Task<TraitementStatut> GetEtatTraitement(string url)
        {
            try
            {
                TraitementStatut Etatstatut = null;

                // Sets TLS 1.2 for the whole process, not only for this client, before the
                // connection is opened.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                using (HttpClient client = Common.Utils.GetConnectionInfos())
                {
                    // With no timeout, the call waits until the server answers or the connection
                    // fails.
                    client.Timeout = System.Threading.Timeout.InfiniteTimeSpan;

                    client.DefaultRequestHeaders.AcceptEncoding.Add(new StringWithQualityHeaderValue(Lookup(97732)));
                    client.DefaultRequestHeaders.AcceptEncoding.Add(new StringWithQualityHeaderValue(Lookup(159482)));
                    // Uses the same encoded credential that the controller calls receive.
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(Lookup(159500), ConnexionInfos.EncodeLoginPwd);

                    HttpResponseMessage response = null;
                    using (var request = new HttpRequestMessage(HttpMethod.Get, url))
                    {
                        request.Version = HttpVersion.Version11;

                        response = await client.SendAsync(request);

                        using (response)
                        {
                            // A non-success status throws HttpRequestException, which reaches the
                            // catch below and goes back to the caller.
                            response.EnsureSuccessStatusCode();

                            var content = await response.Content.ReadAsStringAsync();

                            // Gives null when the body is empty or the JSON literal null, so
                            // callers of this overload must check for null.
                            Etatstatut = JsonConvert.DeserializeObject<TraitementStatut>(content);
                        }
                    }
                }
                return Etatstatut;
            }
            catch (Exception e)
            {
                // This overload passes errors on to the caller, while the one below hides them.
                throw e;                                
            }
        }

        public async Task<TraitementStatut> GetEtatTraitement(ProcessType processType, string datatype, string anneePeriode, string finessData)
        {
            try
            {
                // Starts as an empty status, so the null check below has a default to fall back
                // on.
                TraitementStatut traitement = new TraitementStatut();                

                switch (processType)
                {
                    case ProcessType.CalculGroup2C:
                    case ProcessType.CalculExhRea:
                    case ProcessType.EditerRsfOqn:
                    case ProcessType.EditerRoo:
                    case ProcessType.AnonymiserHospi:
                    case ProcessType.All:
                    case ProcessType.EditerRssFichierUnique:                      

                        traitement = (TraitementStatut)await _druidesapi.GetEtatTraitement(anneePeriode, datatype, ConnexionInfos.EncodeLoginPwd, finessData, DruidesInfos.champSelect.ToString(), DruidesInfos.statutSelect.ToString()).ConfigureAwait(false);
                        break;
                    default:
                        // This throw is caught by the method's own catch, so an unsupported type
                        // also yields an empty status.
                        throw new ArgumentException(Lookup(159514), Lookup(159576));
                }
                // Replaces a null controller result with an empty status, so this overload never
                // returns null.
                return traitement ?? new TraitementStatut();
            }
            catch 
            {
                return new TraitementStatut();
            }
        }


    }
}
