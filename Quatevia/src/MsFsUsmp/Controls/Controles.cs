/*
 * Checks one parsed record's period, establishment code, UCD code and total amount, and builds a
 * VerifStatus from the result. The caller must set Data and Rawdata before calling Run, and the
 * cache comes in through the constructor. Every check runs even after an earlier one fails, so a
 * single record can report several error codes. The status always carries the raw line, and it
 * carries the error list only on failure.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CacheManager.Core;
using MsFsUsmp.Domaine;
using SharedCommon;
using SharedFsUsmp.Messages;

namespace MsFsUsmp.Controls
{
    public class Controles
    {
        /// <summary>
        /// The lookup store for the reference check in Run; it is read here and never written.
        /// </summary>
        private readonly ICacheManager<object> _cache;

        public Controles(ICacheManager<object> cache)
        {
            _cache = cache;
        }
        /// <summary>
        /// Both properties must be assigned before Run, because Run reads them without null checks.
        /// </summary>
        public FichsupUsmpPub Data { get; set; }
        public FichsupUsmpRaw Rawdata { get; set; }
        /// <summary>
        /// Does no real asynchronous work: each branch wraps a ready value in Task.FromResult, so
        /// the returned task has already completed.
        /// </summary>
        public async Task<VerifStatus> Run()
        {
            var errors = new List<Error>();
            bool isitok = true;
            // Needs exactly four characters starting with "20": "2024" passes, while "1999" and
            // "20245" fail.
            if (!Regex.IsMatch(Data.Data.Annee, "^20\\d{2}$")){
                isitok = false;
                errors.Add(new Error
                {
                    Type = "Fichsup",
                    Code = "USMP_02_01",
                    Message = "Année de période fichier incorrecte",
                    PlusInfos = "Année de période " + Data.Data.Annee + " Attendue sur 4 chiffres"
                });
            }
            
            // Only the two-digit shape is checked, so any value from "00" to "99" passes.
            if (!Regex.IsMatch(Data.Data.Periode, "^\\d{2}$"))
            {
                isitok = false;
                errors.Add(new Error
                {
                    Type = "Fichsup",
                    Code = "USMP_02_02",
                    Message = "Mois de période fichier incorrecte",
                    PlusInfos = "Mois de période " + Data.Data.Periode + " Attendue sur 2 chiffres"
                });
            }

            // IdPeriode is expected as year-month, for example "2024-03" giving ["2024", "03"];
            // without a hyphen the index [1] below throws.
            string[] tabIdPeriode = Data.IdPeriode.Split('-');
            
            // The comparison is exact text, so Annee "2024" with Periode "3" against "2024-03"
            // fails both this check and the month format check.
            if ((Data.Data.Annee != tabIdPeriode[0]) || (Data.Data.Periode != tabIdPeriode[1]))
            {
                isitok = false;
                errors.Add(new Error
                {
                    Type = "Fichsup",
                    Code = "USMP_02_03",
                    Message = "Annee/mois dans le fichier différent de l'idPeriode",
                    PlusInfos = "idPeriode transmise " + Data.Data.Annee + "-" + Data.Data.Periode + " vs " + Data.IdPeriode
                });
            }

            // A record counts as known only when the cache holds a FinessRef under this key in the
            // "USMP_REF_FINESS" region.
            var isFinessEpmsiExist = _cache.Get<FinessRef>(Data.Data.FinessEpmsi, "USMP_REF_FINESS") != null;
            if (!isFinessEpmsiExist)
            {
                isitok = false;
                errors.Add(new Error
                {
                    Type = "Fichsup",
                    Code = "USMP_02_04",
                    Message = "Finess non reconnu dans le cache",
                    PlusInfos = "Finess renseigné " + Data.Data.FinessEpmsi + " non trouvé dans la table de référence"
                });
            }
            // Passes only when the whole value equals one of two fixed four-digit strings; extra
            // characters or spaces fail.
            if (!Regex.IsMatch(Data.Data.CodeUcd, "^[2][0][3][4]$") && (!Regex.IsMatch(Data.Data.CodeUcd, "^[2][0][2][5]$")))
            {
                isitok = false;
                errors.Add(new Error
                {
                    Type = "Fichsup",
                    Code = "USMP_02_05",
                    Message = "Code UCD incorrecte",
                    PlusInfos = "Code UCD:" + Data.Data.CodeUcd + "différent de \"2023\" et \"2024\""
                });
            }

            
            // Accepts one or more digits of any length, so signs, decimal separators and spaces
            // all fail.
            if (!Regex.IsMatch(Data.Data.MontantTotalTTC, "^\\d+$"))
            {
                isitok = false;
                errors.Add(new Error
                {
                    Type = "Fichsup",
                    Code = "USMP_02_06",
                    Message = "Montant TTC au format incorrect",
                    PlusInfos = "Montant TTC:" + Data.Data.MontantTotalTTC + "Attendu un entier sur 10 chffres au maximum"
                });
            }

            // The outcome comes from isitok rather than errors.Count; each failing check sets
            // both.
            if (isitok)
            {
                return await Task.FromResult(new VerifStatus
                {
                    IsItOK = true,
                    Type = "Fichsup",
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Data = new List<string> { Rawdata.RawData }
                }).ConfigureAwait(false);
            }
            else
            {
                // Errors is set only on this path, so on success it keeps whatever default
                // VerifStatus gives it.
                return await Task.FromResult(new VerifStatus
                {
                    IsItOK = false,
                    Type = "Fichsup",
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = errors,
                    Data = new List<string> { Rawdata.RawData }
                }).ConfigureAwait(false);
                
            }
        }
        
    }
}
