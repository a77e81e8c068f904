/*
 * Checks one MonkeyPox supplementary record and reports the result as a VerifStatus. Run reads the
 * public view in Data and the raw line in Rawdata, so both must be set before it is called. It
 * looks up the FINESS code in the shared cache, then checks the period, the prestation code and
 * the prestation count. Every check runs even after one fails, so all errors are gathered
 * together. A failed record goes back with its raw line unchanged, while a valid one goes back
 * with the raw line rebuilt.
 */
using CacheManager.Core;
using Newtonsoft.Json;
using SharedCommon;
using SharedFsMonkeyPox.Messages;
using MsFsMonkeyPox.Domaine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace MsFsMonkeyPox.Controls
{
    public class Controles
    {
        // vérifie les cache 
        private readonly ICacheManager<object> cache;
        /// <summary>
        /// Public view of the record that every check reads; Run throws a NullReferenceException if
        /// it or its inner Data is null.
        /// </summary>
        public FichsupMonkeyPoxPub Data { get; set; }
        /// <summary>
        /// Raw record; RawData goes back in the result and is the source for the rebuilt line, and
        /// AnneePeriode is spliced into it.
        /// </summary>
        public FichsupMonkeyPoxRaw Rawdata { get; set; }

        public Controles(ICacheManager<object> cache)
        {
            this.cache = cache;
        }
        /// <summary>
        /// Does no real asynchronous work: each check is synchronous, and the awaited FromResult
        /// task is already complete.
        /// </summary>
        public async Task<VerifStatus> Run()
        {

            // Errors are appended in check order: establishment, period, prestation, then count.
            List<Error> errors = new List<Error>();
            // Cleared by any failing check and never set back, so one failure is enough to reject
            // the record.
            bool IsItOk = true;
            //  on utilise la version publique du fichsup Monkeypox pour le controleur, car inutile de passer des infos sensibles 

            //  on peut controler l'existence du finess
            //objet en cache
            if (this.cache.Get(Data.Data.FinessEpmsi, "finess") as FinessRef == null)
            {

                // le finess epmsi doit exister dans le fichier REF
                IsItOk = false;
                // The record is rejected when the cache has nothing under this key in region
                // "finess", or holds an object that is not a FinessRef.
                errors.Add(new Error()
                {
                    Type = "ERROR",
                    Code = "ETAB_INEXISTANT",
                    Message = "CODE ETABLISSEMENT INCONNU",
                    PlusInfos = "L Etablissement utilisé dans le fichsup Monkeypox : " + Data.Data.FinessEpmsi + " est inconnu"
                });
            }
            // on peut controler la période : valeur performance 500 par exemple 
            if (this.Data.Data.Periode != "500")
            {

                IsItOk = false;
                // Only the exact string "500" passes, so " 500" or "0500" are rejected.
                errors.Add(new Error()
                {
                    Type = "ERROR",
                    Code = "PERIODE_ERROR",
                    Message = "LA PERIODE n DOIT PAS",
                    PlusInfos = "l indicateur Période ne correspond pas à la performance 500  : " + this.Data.Data.Periode + " est incorrect"
                });
            }
            //***contrôle de prestation  avec liste valeurs autorisées ***
            //  3100-3200-5100-5200-6100-6250-8100-8200-9100-9200-A100-A200
            List<string> prestations = new List<string> { "3100", "3200", "5100", "5200", "6100", "6250", "8100", "8200", "9100", "9200", "A100", "A200" };
            // The match is exact and case-sensitive, so "a100" is rejected while "A100" is
            // accepted.
            if (prestations.Contains(this.Data.Data.Prestation) == false)
            {
                IsItOk = false;
                errors.Add(new Error()
                {
                    Type = "ERROR",
                    Code = "PRESTATION_ERROR",
                    Message = "LA PRESTATION UTILISEE NE FAIT PAS PARTIE DU PERIMETRE",
                    PlusInfos = "la prestation  : " + this.Data.Data.Prestation + " n appartient pas au périmètre MonkeyPox"
                });
            }
            // controle sur le nb de prestation  qui doit etre numerique ou vide 
            if (!Regex.IsMatch(this.Data.Data.NbPrestation, @"^[0-9]*$"))
            {
                IsItOk = false;
                // The pattern allows zero or more digits, so "" and "012" pass and "1a" fails; a
                // null count makes Regex.IsMatch throw.
                errors.Add(new Error()
                {
                    Type = "ERROR",
                    Code = "NB_PRESTATION",
                    Message = "LE NB DE PRESTATION DOIT ETRE NUMERIQUE",
                    PlusInfos = "le nb de prestation doit etre numerique : : " + this.Data.Data.NbPrestation + " "
                });
            }


            if (IsItOk == false)
            {

                // The caller gets all gathered errors plus the untouched raw line, so it can
                // report or store the original record.
                return await Task.FromResult<VerifStatus>(new VerifStatus()
                {
                    IsItOK = false,
                    Type = "ERROR",
                    UidTraitement = this.Data.UidTraitement,
                    UidDossier = this.Data.UidDossier,
                    UidRecord = this.Data.UidRecord,
                    Errors = errors,
                    Data = new List<string>() { this.Rawdata.RawData }
                }).ConfigureAwait(false);

            }
            else
            {
                // The rebuilt line keeps characters 0 to 8, adds "M" with space padding and
                // AnneePeriode, then carries on from index 12, so characters 9 to 11 are dropped;
                // a raw line shorter than 12 characters makes Substring throw.
                return await Task.FromResult<VerifStatus>(new VerifStatus()
                {
                    IsItOK = true,
                    Type = "ERROR",
                    UidTraitement = this.Data.UidTraitement,
                    UidDossier = this.Data.UidDossier,
                    UidRecord = this.Data.UidRecord,
                    Data = new List<string>() { this.Rawdata.RawData.Substring(0, 9) + "M             " + this.Rawdata.AnneePeriode + this.Rawdata.RawData.Substring(12) } //on renvoit la chaine completee avec la visa mco 

                }).ConfigureAwait(false);
            }
        }
    }
}
