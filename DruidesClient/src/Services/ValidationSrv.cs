/*
 * Wraps the injected API controller to post and read a validation status for a period and finess.
 * Each call sends the encoded login and the current champ and statut selections from DruidesInfos
 * as strings. Reads fall back to an empty status on any error, while posts pass errors on to the
 * caller. DeleteRequest sends a raw HTTP DELETE and keeps the last response in a field.
 */
using Quatevia.Druides.MiWig.API;
using DruidesClient.Common;
using DruidesClient.Models;
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Threading.Tasks;
using static DruidesClient.Common.Utils;

namespace DruidesClient.Services
{
    public class ValidationSrv
    {
        private readonly DruidesApiControler _druidesapi;
        private HttpResponseMessage response;

        public ValidationSrv(DruidesApiControler druidesapi)
        {
            _druidesapi = druidesapi;
        }

        /// <summary>
        /// Modifie le statut de la validation (POST) via Api
        /// </summary>
        /// <param name="anneeperiode">id de la période</param>
        /// <param name="finessData">finesSb ou finessGt</param>
        public async Task SetEtatValidation(string anneeperiode, string finessData, string oper)
        {

            try
            {
                var val = await _druidesapi.PostEtatValidation(anneeperiode, ConnexionInfos.EncodeLoginPwd, finessData, oper, DruidesInfos.champSelect.ToString(), DruidesInfos.statutSelect.ToString()).ConfigureAwait(false);
            }
            catch
            {
                // Rethrows the same exception, so the caller sees any failure from the post.
                throw ;

            }
        }

        /// <summary>
        /// Renvoie le statut de la validation (GET) via Api
        /// </summary>
        /// <param name="anneeperiode">id de la période</param>
        /// <param name="finessData">finesSb ou finessGt</param>
        public async Task<ValidationStatut> GetEtatValidation(string anneeperiode, string finessData)
        {

            try
            {
                // If the returned object is not a ValidationStatut, the cast throws and the catch
                // below handles it.
                var val = (ValidationStatut)await _druidesapi.GetEtatValidation(anneeperiode, ConnexionInfos.EncodeLoginPwd, finessData, DruidesInfos.champSelect.ToString(), DruidesInfos.statutSelect.ToString()).ConfigureAwait(false);
                return val ?? new ValidationStatut();
            }
            catch 
            {
                // An empty status is returned on any error, so callers cannot tell a failed call
                // from a period with no status.
                return new ValidationStatut();
            }
        }

        /// <summary>
        /// Api RejetTest
        /// </summary>
        public async Task<string> DeleteRequest(string Url)
        {
            var stopwatch = new Stopwatch();

            using (var client = new HttpClient())
            {
                // The field is overwritten on each call. A non-success HTTP status does not throw
                // here.
                response = await client.DeleteAsync(Url).ConfigureAwait(false);
                string pageContents = await response.Content.ReadAsStringAsync();
            }
            // The result is always "Delete", whatever the server answered.
            return "Delete";
        }
    }
}
