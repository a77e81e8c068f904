/*
 * Checks one semicolon-separated cancer record and, if it passes, rebuilds it into an output line
 * plus two encrypted identifier lines. The caller sets Data and Rawdata, then calls Run. Run
 * splits the parsed record, checks the field count, the FINESS code against the cache, the flow
 * type, the IPP and three optional dates. Every failed check adds a type 501 error. A clean record
 * is rebuilt from the raw line by RechargeData; a rejected one is returned raw with its errors.
 */
using Microsoft.Extensions.Configuration;
using MsDatexpMedCancerMcoOqn.Domaine;
using SharedCommon;
using SharedDatexpMedCancerMcoOqn.Messages;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Quatevia.Security.Cryptography;
using CacheManager.Core;

namespace MsDatexpMedCancerMcoOqn.Controls
{
    public class Controles
    {
        /// <summary>
        /// Holds the reference FINESS entries; Run only reads it.
        /// </summary>
        private readonly ICacheManager<object> _cache;

        /// <summary>
        /// Run reads the record text (Data.Data.MedCancer), the three identifiers and the
        /// FinessEpmsi/AnneePeriode values from here, so it must be set first.
        /// </summary>
        public DatexpMedCancerMcoOqnPub Data { get; set; }
        /// <summary>
        /// Supplies the raw line that is rebuilt on success or returned as-is on rejection.
        /// </summary>
        public DatexpMedCancerMcoOqnRaw Rawdata { get; set; }

        public Controles(ICacheManager<object> cache)
        {
            _cache = cache;
        }

        /// <summary>
        /// Methode d'orchestration du controle
        /// </summary>
        /// <returns></returns>
        public async Task<VerifStatus> Run()
        {
            // Checks do not stop at the first failure: each one adds its error and clears isOk, so
            // one record can report several codes.
            var controleErrors = new List<Error>();
            var isOk = true;

            #region Vérification donnees

            var dspFields = Data.Data.MedCancer.Split(';');

            // Nombre de champs attendus ok
            if (dspFields.Length != 29)
            {
                isOk = false;
                // type 501 : erreur fonctionnelle stoppant le traitement
                controleErrors.Add(new Error { Type = "501", Code = "01", Message = "Nombre de champs non conforme", PlusInfos = string.Format(@"Le nombre de champs attendu est {0}, donnée reçue : {1}", dspFields.Length, 29) });
            }

            // The field checks index up to field 25, so they run only once the count of 29 is
            // confirmed.
            if (isOk)
            {
                #region Meta données
                if (dspFields[0].Trim() != string.Empty) //Finessn 
                {
                    // A FINESS code not found in the "refIdentificationDatexp" cache region is rejected, so the
                    // cache must already be loaded with the reference list.
                    var exists = (FinessRef)_cache.Get(dspFields[0], "refIdentificationDatexp");
                    if (exists == null)
                    {
                        isOk = false;
                        controleErrors.Add(new Error { Type = "501", Code = "11", Message = "Vérification de donnée - pb", PlusInfos = "Vérification du Finess " + dspFields[0] + " impossible : Le Finess n'existe pas" });
                    }
                }
                else
                {
                    isOk = false;
                    controleErrors.Add(new Error { Type = "501", Code = "12", Message = "Absence de Finess", PlusInfos = "Absence de Finess" });
                }
                // Both are exact string comparisons, so "12" with "04" is rejected as well as a
                // missing value.
                if (dspFields[3] != "12" || dspFields[4] != "4")
                {
                    isOk = false;
                    controleErrors.Add(new Error { Type = "501", Code = "13", Message = "Vérification du type de reception", PlusInfos = "Le type de flux de réception : " + dspFields[3] + dspFields[4] + " Cohorte 1-N patients atteints de cancer" });
                }

                if (dspFields[1].Trim() == string.Empty)
                {
                    isOk = false;
                    controleErrors.Add(new Error { Type = "501", Code = "14", Message = "IPP absent", PlusInfos = "IPP absent" });
                }
                // A blank date is accepted; only a non-blank value that is not exactly eight
                // digits forming a valid yyyyMMdd date is rejected.
                if (dspFields[5].Trim().Length > 0)
                {
                    // Date errors clear isOk, so a badly formatted date is reported and the record
                    // is rejected.
                    if (!DateTime.TryParseExact(dspFields[5], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateReception)) //daterc
                    {
                        isOk = false;
                        controleErrors.Add(new Error { Type = "501", Code = "15", Message = "Vérification de donnée", PlusInfos = "La date de reception du DSPpatient " + dspFields[5] + " n'est pas au format 'yyyyMMdd'" });
                    }
                }

                if (dspFields[6].Trim().Length > 0)
                {
                    if (!DateTime.TryParseExact(dspFields[6], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateRendezVous)) //rdez
                    {
                        isOk = false;
                        controleErrors.Add(new Error { Type = "501", Code = "16", Message = "Vérification de donnée", PlusInfos = "La date de rendez-vous " + dspFields[6] + " n'est pas au format 'yyyyMMdd'" });
                    }
                }

                if (dspFields[25].Trim().Length > 0)
                {
                    if (!DateTime.TryParseExact(dspFields[25], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateRemise))
                    {
                        isOk = false;
                        controleErrors.Add(new Error { Type = "501", Code = "17", Message = "Vérification de donnée", PlusInfos = "La date de délivrance du CRmspatho " + dspFields[25] + " n'est pas au format 'yyyyMMdd'" });
                    }
                }
                #endregion

            }

            #endregion

            // Either outcome carries the same three identifiers, so the caller can match the
            // status to its record.
            if (isOk)
                return await Task.FromResult(new VerifStatus
                {
                    IsItOK = true,
                    Type = "501",
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Data = RechargeData(Rawdata.RawData, Data.FinessEpmsi, Data.AnneePeriode)
                }).ConfigureAwait(false);
            else
                return await Task.FromResult(new VerifStatus
                {
                    IsItOK = false,
                    Type = "501",
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = controleErrors,
                    Data = new List<string> { Rawdata.RawData }
                }).ConfigureAwait(false);
        }

        /// <summary>
        /// Builds three entries in a fixed order: the data line, the encrypted IPP line and the
        /// encrypted field-2 line. It indexes fields up to 28, so the raw line needs at least 29
        /// fields.
        /// </summary>
        private List<string> RechargeData(string medCancer, string finessEpmsi, string anneePeriode)
        {
            var dspFields = medCancer.Split(';');
            // The same link index starts all three entries, which ties the encrypted identifiers
            // back to the data line.
            var idxLiaison = SecurityUtilsQuatevia.IdxLiaisonGen();
            // anneePeriode must be at least six characters: "202403" gives "2024" and "03". The
            // trailing "|" plus the one added in the loop leaves an empty field before field 5.
            var line = idxLiaison + "|" + finessEpmsi + "|" + dspFields[3] + "|" + dspFields[4] + "|" + anneePeriode.Substring(0, 4) + "|" + anneePeriode.Substring(4, 2) + "|";
            // Copies fields 5 to 28, turning decimal commas into dots, so "12,5" becomes "12.5".
            for (int i = 5; i < 29; i++)
            {
                line += "|" + dspFields[i].Replace(',', '.');
            }
            var clairs = new List<string> { line };
            // The IPP is trimmed and padded to 20 characters before hashing, so the input to the
            // hash always has the same length. An empty string keeps the entry's position in the
            // list.
            if (!string.IsNullOrEmpty(dspFields[1]))
                clairs.Add(SecurityUtilsQuatevia.AesKeyId + "|" + idxLiaison.ToString() + "|" + SecurityUtilsQuatevia.EncryptString_AES(Quatevia.Outils.Crypto.CryptPMSI.hashIPP(dspFields[1].Trim().PadRight(20, ' '))));
            else
                clairs.Add(string.Empty);
            // Field 2 gets the same treatment, padded to 128 characters and hashed with SHA-256
            // before AES encryption.
            if (!string.IsNullOrEmpty(dspFields[2]))
                clairs.Add(SecurityUtilsQuatevia.AesKeyId + "|" + idxLiaison.ToString() + "|" + SecurityUtilsQuatevia.EncryptString_AES(SecurityUtilsQuatevia.HashString_SHA256(dspFields[2].Trim().PadRight(128, ' '))));
            else
                clairs.Add(string.Empty);
            return clairs;
        }
    }
}
