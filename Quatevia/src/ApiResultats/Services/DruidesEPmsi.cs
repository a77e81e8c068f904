/*
 * Downloads a result export from a remote web form and returns the raw response bytes. The
 * constructor picks the client's base address once from configuration. Each call to
 * ProcessResultGet then maps a result kind and output type to a report name. It posts that name
 * with the period, establishment and credentials as form fields and reads back the body. Every
 * failure path yields null instead of throwing.
 */
using ApiResultats.Models.Customized;
using CacheManager.Core;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace ApiResultats.Services
{
    public class DruidesEPmsi
    {

        private readonly HttpClient _client;
        private readonly IConfiguration _config;

        public DruidesEPmsi(HttpClient client, IConfiguration config)
        {
            _config = config;
            _client = client;
            // A missing setting defaults to "Prod". The checks below ignore case, and any
            // unrecognized value falls through to the production address.
            string environment = _config["Druides:Environnement"] ?? "Prod";
            string baseUrl = string.Empty;

            if (environment.ToUpper() == "DMI")
            {
                baseUrl = "https://dmi-dctr.quatevia-sante.fr/";
            }
            else if (environment.ToUpper() == "PREPROD")
            {
                baseUrl = "https://typhon.aphim.quatevia/";
            }
            else
            {
                baseUrl =   "https://epmsi.quatevia.sante.fr/custom/RipsOrgaMensuel/";
            }
            // A non-null AppSettings entry overrides the environment-based choice entirely, and
            // the relative POST path is resolved against whichever address wins.
            _client.BaseAddress = new Uri(System.Configuration.ConfigurationManager.AppSettings["ApiResultats.BaseUrl"] ?? baseUrl);
        }
        public async Task<byte[]> ProcessResultGet(int year, int period, string finess, string? champs, string? statut,
    string username, string password, string idresultat, string typesortie)
        {

            try
            {
                // This sets a process-wide protocol value on every call, before any request is
                // sent.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                String? resultat = string.Empty;

                // Only the listed idresultat and typesortie pairs name a report. For example,
                // "UserError" with "2" gives "RHAnoRejet", while "Warning" with "2" returns null
                // without sending anything.
                switch (idresultat)
                {

                    case "Error":
                        switch (typesortie)
                        {
                            case "1":
                                resultat = "RHExcep";
                                break;
                            case "2":
                                resultat = "RHRejet";
                                break;
                            case "3":
                                resultat = "RHJournal";
                                break;
                            default:
                                return null;
                        }
                        break;
                    case "UserError":
                        switch (typesortie)
                        {
                            case "1":
                                resultat = "RHAnoBloc";
                                break;
                            case "2":
                                resultat = "RHAnoRejet";
                                break;
                            default:
                                return null;
                        }
                        break;
                    case "Warning":
                        switch (typesortie)
                        {
                            case "1":
                                resultat = "RHAvert";
                                break;
                            default:
                                return null;
                        }
                        break;
                    default:
                        return null;
                }

                 // Year and month are sent as plain integers, so period 3 becomes "3", not "03".
                 // Null statut or champs become empty strings.
                 var content = new FormUrlEncodedContent(new Dictionary<string, string>
        {
            { "RESULTAT", resultat },
            { "ANNEE", string.Format("{0}",year) },
            { "MOIS", string.Format("{0}", period) },
            { "STATUT", statut ?? "" },
            { "CHAMPS", champs ?? "" },
            { "ETABLISSEMENT", finess },
            { "USERNAME", username},
            { "PASSWORD", password}
        });

                using var response = await _client.PostAsync("ResultatHTM.aspx/ExporterResultat",content);

                // A non-success status throws here and is caught below, so callers see null just
                // as for an unsupported pair.
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);


            }
            catch (Exception ex)
            {
                // Any exception, including network or HTTP status failures, is swallowed and
                // reported only as a null result.
                return null;
            }

        }
    }


}
