using Quatevia.Security.Cryptography;
using Druides.Models;
using IO.Swagger.Models;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Quatevia.Druides.MiWig.API
{
    /// <summary>
    /// Contrôleur API Druides avec authentification 
    /// </summary>
    public sealed partial class DruidesApiControler : IDisposable
    {
        /// <summary>
        /// Valorisation des RSS de la période passée en paramétre 
        /// </summary>
        /// <param name="idPeriode">Année de la période à valoriser {AAAA}-{MM}</param>
        /// <param name="encodeloginpwd">Login/Password utilisateur encodé via la fonction encodeLoginPwd</param>
        /// <param name="statut">Statut déterminant le service de valorisation à utiliser</param>
        /// <param name="finessData">FINESS juridique ou geographique </param>
        /// <param name="fileTypeValo">Type de fichier valo: {DATAEXTR} pour les ASIP (.CEN), {DMis} pour la MCO (.RIM),{RSA} pour la PSY et HAD (.RIP),{Repere} la valo est lacée pour les repéres uniquement </param>
        /// <param name="type">Type d'activité : PSY, MCO, HAD</param>
        /// <param name="repSauvegarde">Répertoire de sauvegarde des données. Si vide sauvegarde dans le répertoire TEMP du système. </param>
        /// <param name="resfile">Path du fichier .RES </param>
        /// <param name="scenarios">Liste des scénarios de valorisation</param>
        /// <returns>Liste des résultats de valorisation</returns>
        public async Task<ApiResponse> ValoPeriode(string idPeriode, string encodeloginpwd, string statut, string finessData, string fileTypeValo, string type, string repSauvegarde, string resfile, List<ScenarioValo> scenarios)
        {
            try
            {
                // SetupProcesses runs on every call, before the services below are used.
                this.SetupProcesses();
                // idPeriode must be "{AAAA}-{MM}", e.g. "2023-07" gives year 2023 and
                // periodeNumber 7. With no '-', periode[1] throws; with a non-numeric part,
                // Convert.ToInt32 throws.
                string[] periode = idPeriode.Split('-');
                int year = Convert.ToInt32(periode[0]);
                int periodeNumber = Convert.ToInt32(periode[1]);
                // The credential is unwrapped in three steps: AES decryption with the key from
                // GetLabelText, Base64 decoding, then this.encoding turns the bytes into JSON for
                // FinessUserPwd. A bad key, malformed Base64 or invalid JSON throws and ends in
                // the catch below.
                FinessUserPwd userPwd = JsonConvert.DeserializeObject<FinessUserPwd>(this.encoding.GetString(Convert.FromBase64String(SecurityUtilsQuatevia.DecryptString_AES(encodeloginpwd, this.GetLabelText()))));
                // Only the exact, case-sensitive value "DMis" selects _apivisualvalomcodgf; any other
                // statut, null included, goes to visualValoMcoOqnEPmsi.
                if (statut == "DMis")
                    return await this._apivisualvalomcodgf.ProcessVisualValoGet(year, periodeNumber, finessData, fileTypeValo, type, repSauvegarde, resfile, userPwd.User, userPwd.Password).ConfigureAwait(false);
                return await this.visualValoMcoOqnEPmsi.ProcessVisualValoGet(year, periodeNumber, finessData, fileTypeValo, type, repSauvegarde, resfile, userPwd.User, userPwd.Password).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Every failure, including a bad period or credential, is logged here and never
                // reaches the caller.
                this.logger.LogError(ex.Message + "\n" + ex.StackTrace);
                // A null result is the only failure signal, so callers must check for it.
                return null;
            }
        }

        /// <summary>
        /// Extraction de l'état CD 11 Val Druides pour la MCO, les autres restent l'extraction de l'état CD 11
        /// </summary>
        /// <param name="idPeriode">Année de la période à valoriser {AAAA}-{MM}</param>
        /// <param name="encodeloginpwd">Login/Password utilisateur encodé via la fonction encodeLoginPwd</param>
        /// <param name="finessData">FINESS juridique ou geographique </param>
        /// <param name="statut">MCO:PRO ou DEF ou XXX, PSY:XX, HAD:DEF ;XXX </param>
        /// <param name="idresultat">MCO:P ou D ou TT; PSY et HAD null</param>
        /// <param name="typesortie">MCO:{BULLETIN,GRAPHIQUE};PSY et HAD null</param>
        /// <returns>Fichier Zip contenant les fichiers du modéle demandé au format Csv et Excel</returns>
        public async Task<byte[]> ResultatGET(string idPeriode, string encodeloginpwd, string finessData, string champs, string statut, string idresultat, string typesortie)
        {
            try
            {
                this.SetupProcesses();
                string[] periode = idPeriode.Split('-');
                int year = Convert.ToInt32(periode[0]);
                int periodeNumber = Convert.ToInt32(periode[1]);
                FinessUserPwd userPwd = JsonConvert.DeserializeObject<FinessUserPwd>(this.encoding.GetString(Convert.FromBase64String(SecurityUtilsQuatevia.DecryptString_AES(encodeloginpwd, this.GetLabelText()))));
                // champs is passed through unchanged and is not used for the choice of service.
                return await this._apiresultats.ProcessResultGet(year, periodeNumber, finessData, champs, statut, userPwd.User, userPwd.Password, idresultat, typesortie).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                this.logger.LogError(ex.Message + "\n" + ex.StackTrace);
                // As in ValoPeriode, null stands for any failure, so no archive bytes are
                // returned.
                return null;
            }
        }
    }
}
