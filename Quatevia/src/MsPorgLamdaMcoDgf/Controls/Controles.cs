/*
 * Validates one record at a time, then cross-checks the whole batch. Run reads the record held in
 * Data and looks its code up in the tariff cache given to the constructor. It runs a series of
 * field checks, and each failing check appends an error and clears a shared OK flag. It then
 * returns a status carrying either a summary built from the code, month, year and day offset, or
 * the raw line from Rawdata. CoherenceRun works on the statuses in LstVerifStatusCohe, compares
 * their keys pairwise, and edits those statuses in place. Data must be set before Run, and the
 * list must be filled before CoherenceRun.
 */
using CacheManager.Core;

using Microsoft.Extensions.Logging;

using MsPorgLamdaMcoDgf.Domaine;

using System;

using System.Collections.Concurrent;

using System.Collections.Generic;


using System.Globalization;

using System.Linq;


using System.Threading.Tasks;

namespace MsPorgLamdaMcoDgf.Controls
{
    /// <summary>
    /// Controles de l'application
    /// </summary>
    public class Controles
    {
        //VARIABLES DE CLASSE
        private readonly ICacheManager<object>? cache = null;
        /// <summary>
        /// Record checked by Run; every read uses the null-forgiving operator, so it must be
        /// assigned before Run is called.
        /// </summary>
        private SharedPorgMcoDgf.Messages.FichCompPorgMcoDgfPub? data;
        /// <summary>
        /// Source line returned unchanged as the status Data when Run rejects the record, so it
        /// must be set before any failing Run.
        /// </summary>
        private SharedPorgMcoDgf.Messages.FichCompPorgMcoDgfRaw? rawdata;
        /// <summary>
        /// Statuses read and edited in place by CoherenceRun, which returns this same list
        /// instance.
        /// </summary>
        private List<SharedCommon.VerifStatus> lstVerifStatusCohe = new();

        /// <summary>
        /// Data
        /// </summary>
        public SharedPorgMcoDgf.Messages.FichCompPorgMcoDgfPub? Data { get => data; set => data = value; }
        /// <summary>
        /// Raw Data
        /// </summary>
        public SharedPorgMcoDgf.Messages.FichCompPorgMcoDgfRaw? Rawdata { get => rawdata; set => rawdata = value; }
        /// <summary>
        /// Contient le résultat d'execution de toutes les cohérences
        /// </summary>
        public List<SharedCommon.VerifStatus> LstVerifStatusCohe { get => this.lstVerifStatusCohe; set => this.lstVerifStatusCohe = value; }

        /// <summary>
        /// Constructeur, reçoit le cache des tarifs
        /// </summary>                
        public Controles(ICacheManager<object> cache)
        {
            //DEFINITION DU CACHE POUR LES TARIFS
            this.cache = cache;
        }

        /// <summary>
        /// Fonction R9 Traitement
        /// </summary>                
        public async Task<SharedCommon.VerifStatus> Run()
        {
            //Controle sur les informations au niveau du chainage 
            var err = new List<SharedCommon.Error>();
            // Cleared by any failing check; the checks do not stop at the first failure, so one
            // call can report several errors.
            var verifStatusOK = true;

            // These two flags gate the tariff-period check, which needs both a parsed date and a
            // cached tariff entry.
            var dateValidProvisoire = true;
            var codeProvExist = true;
            // Stays null unless the code has three characters and the cache holds an entry for it.
            RefPorgMcoDgf? tarifsLastProv = null;

            //non décédé = rejet
            if (Data!.EstDecede == false)
            {
                // EstDecede false rejects the record with error 43, but every remaining check
                // still runs and may add more errors.
                verifStatusOK = false;
                err.Add(new() { Type = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorBatch, Code = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.CodeErrorCoherence43, Message = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMsgCodeNotExist, PlusInfos = $"{SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMsgCodeNotExist}" });

            }

            //datevalid de type date
            if (!DateTime.TryParseExact(Data!.Data.DatePrelevement, SharedPorgMcoDgf.Utils.ConstFormatExtractDate.FormatDateCsvSharedDatexp, provider: CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateValid))
            {
                // On a failed parse dateValid keeps DateTime's default value, which is why every
                // later use of it is guarded by this flag or by verifStatusOK.
                dateValidProvisoire = false;
                verifStatusOK = false;
                err.Add(new() { Type = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorBatch, Code = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.CodeErrorCoherence44, Message = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMsgMediType, PlusInfos = $"{SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMsgMediTypeList}{Data!.Data.DatePrelevement}, {SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMsgMediTypeList2}" });
            }

            //code comporte bien 3 chiffre
            if (Data!.Data.Code.Length != 3)
            {
                // A code of any other length skips the cache lookup, so it gets error 45 but never
                // error 46.
                codeProvExist = false;
                verifStatusOK = false;
                err.Add(new() { Type = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorBatch, Code = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.CodeErrorCoherence45, Message = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.CodeErrorLibelleCoherence45, PlusInfos = $"{SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMsgPorgMatchBAL} {Data!.Data.Code} {SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMsgPorgMatchListBAL}" });
            }
            else {                
                // Looked up by code within the tariff region; the result is cast, so a cached
                // object of another type would raise InvalidCastException rather than yield null.
                tarifsLastProv = (RefPorgMcoDgf?)cache!.Get(Data!.Data.Code, SharedPorgMcoDgf.Utils.ConstCacheLoadLibPorgMcoDgf.Region); 

                if (tarifsLastProv is null)
                {
                    codeProvExist = false;
                    verifStatusOK = false;
                    err.Add(new() { Type = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorBatch, Code = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.CodeErrorCoherence46, Message = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMSGCoherence46PRstokeNotExist, PlusInfos = $"{SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMsgPorgMatchBAL} {Data!.Data.Code}, {SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMSGCoherence46RstokeNotFound}" });

                }
            }

            // Both flags true means the date parsed and tarifsLastProv was found, which is what
            // makes the null-forgiving access below hold.
            if (dateValidProvisoire && codeProvExist)
            {                
                // Au moins une période de tarif doit couvrir la date de prélèvement
                var retsup = tarifsLastProv!.listTarifs.Where(c => dateValid.Date >= c.DateDebut.Date && dateValid.Date <= c.DateFin.Date).ToList();
                // Bounds are inclusive and compared by date only, so a period that starts or ends
                // on the sampling day still covers it.
                if ( retsup.Count == 0)
                {
                    verifStatusOK = false;
                    err.Add(new() { Type = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorBatch, Code = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.CodeErrorCoherence49, Message = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMSGCoherence49RefPorg, PlusInfos = $"{SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMsgPorgMatchBAL} {Data!.Data.Code}  {SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMSGCoherence49LibRefPorg}{Data!.Data.DatePrelevement} {SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMsgPorgMatchBAL}" });
                }
            }


            //tefQualite de type long 
            if (long.TryParse(Data!.Data!.Quantite, out var tefQualite))
            {
                //tefQualite doit être egale à 1 obligatoirement
                if (tefQualite != 1L)
                {
                    // A value that parses but is not one, such as 0 or 2, gets error 48.
                    // long.TryParse also accepts surrounding whitespace, a sign and leading zeros,
                    // so " 1", "+1" and "001" all pass.
                    verifStatusOK = false;
                    err.Add(new() { Type = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorBatch, Code = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.CodeErrorCoherence48, Message = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMSGCoherence52Long, PlusInfos = $"{SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMsgPorgMatchBAL2}, {Data!.Data.Quantite} {SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMSGCoherence52LibLong}" });
                }

            }
            else
            {
                // Empty, decimal or out-of-range text fails parsing and gets error 50 instead of
                // 48.
                verifStatusOK = false;
                err.Add(new() { Type = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorBatch, Code = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.CodeErrorCoherence50, Message = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMSGCoherence50Long, PlusInfos = $"{SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMsgPorgMatchBAL2}, {Data!.Data.Quantite}{SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMSGCoherence50LibLong}" });
            }

            //datevalid en fonction de datentrée, dateSortie
            if (verifStatusOK)
            {
                // This check runs only when every earlier check passed, so dateValid is known to
                // hold a parsed date here. It adds a 52 error and sets verifStatusOK to false, so a
                // sampling date outside the stay rejects the line.
                if ((dateValid.Date < Data!.DateEntree.Date) || (dateValid.Date > Data!.DateSortie.Date))
                {
                    verifStatusOK = false;
                    err.Add(new() { Type = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorBatch, Code = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.CodeErrorCoherence52, Message = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMSGCoherence52Porg, PlusInfos = $"{SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMsgMediTypeList}{Data.Data.DatePrelevement}, {SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMSGCoherence52FS}{Data.DateEntree.ToString(SharedPorgMcoDgf.Utils.ConstFormatExtractDate.FormatDateYYYYMMDD)}, {SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMSGCoherence52FR}{Data.DateSortie.ToString(SharedPorgMcoDgf.Utils.ConstFormatExtractDate.FormatDateYYYYMMDD)} {SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMSGCoherence52FT}" });
                }
            }

            // The success summary is the code, a two-digit month, a four-digit year and a
            // four-digit count of days since DateEntree. For code ABC, month 3 and a sampling date
            // 12 whole days after entry, the string is ABC, then 03, then the year, then 0012,
            // thirteen characters in all. The day count is clamped to 0..9999 so it never exceeds
            // four digits.
            if (verifStatusOK)
            {
                //tous est bon envoyer data
                return await Task.FromResult(new SharedCommon.VerifStatus
                {
                    IsItOK = true,
                    Type = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorBatch,
                    Id = Data!.Id,
                    UidTraitement = Data!.UidTraitement,
                    UidDossier = Data!.UidDossier,
                    UidRecord = Data!.UidRecord,
                    Errors = err,
                    Data = new List<string>(){ $"{Data!.Data.Code}{dateValid.Month.ToString().PadLeft(2, '0')}" +
                        $"{dateValid.Year.ToString().PadLeft(4, '0')}" +
                        $"{Math.Min(Math.Max((dateValid - Data!.DateEntree).Days, 0), 9999).ToString().PadLeft(4, '0')}" }
                }).ConfigureAwait(false);

            }
            // Any failed check returns the raw input line instead of the summary, together with
            // every error collected above.
            return await Task.FromResult(new SharedCommon.VerifStatus
            {
                IsItOK = false,
                Type = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorBatch,
                Id = Data!.Id,
                UidTraitement = Data!.UidTraitement,
                UidDossier = Data!.UidDossier,
                UidRecord = Data!.UidRecord,
                Errors = err,
                Data = new List<string>() { Rawdata!.RawData },
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Fonction pour toutes les cohérences necessitant d'avoir toutes les lignes
        /// </summary>                
        public async Task<List<SharedCommon.VerifStatus>> CoherenceRun()
        {
            // Alias to the shared list, not a copy, so the flags and errors added below change the
            // statuses the caller holds.
            var lstStatusCoheList = this.lstVerifStatusCohe;

            //liste des value enregistré a movedata
            var poPositiv = new List<string>() { "PRIMC", "PRIMG", "PRIFM", "PRITA" };
            // A code from poPositiv must be matched by at least one code from poNegativ somewhere
            // in the batch, and the reverse. The two lists share no value.
            var poNegativ = new List<string>() { "POATI", "POSCO", "POPAL", "PORNU", "POSEC", "POSNK" };
            var toCompare = string.Empty;
            var toCompare2 = string.Empty;
            var errnotok = false;
            // Pairwise scan: each entry with data is compared against every other entry, so the
            // cost grows with the square of the list size.
            for (int i = 0; i < lstStatusCoheList.Count; i++)
            {
                errnotok = false;
                // Entries with null or empty Data are skipped as the reference. The inner loops,
                // however, read Data of every entry without this check, so each entry needs at
                // least one string.
                if ((lstStatusCoheList.ElementAt(i).Data != null) && (lstStatusCoheList.ElementAt(i).Data!.Count > 0))
                {
                    // The key comes from the first string. A 92-character line yields the trimmed
                    // 15 characters at CodePo(), and any other string yields its first three
                    // characters, which for Run's success summary is the code.
                    toCompare = lstStatusCoheList.ElementAt(i).Data!.First().Count() == 92 ? lstStatusCoheList.ElementAt(i).Data!.First().Substring(SharedPorgMcoDgf.Utils.PositionPorgMcoDgf.CodePo(), 15).Trim() : lstStatusCoheList.ElementAt(i).Data![0].Substring(0, 3).Trim();
                    if (i < lstStatusCoheList.Count - 1)
                    {
                        // Only later entries are flagged, so the first occurrence of a key stays
                        // clean. With keys A, A, A the second entry gets one error 47, and the
                        // third gets two, one from the first pass and one from the second.
                        for (int j = i + 1; j < lstStatusCoheList.Count; j++)
                        {
                            toCompare2 = lstStatusCoheList.ElementAt(j).Data!.First().Count() == 92 ? lstStatusCoheList.ElementAt(j).Data!.First().Substring(SharedPorgMcoDgf.Utils.PositionPorgMcoDgf.CodePo(), 15).Trim() : lstStatusCoheList.ElementAt(j).Data![0].Substring(0, 3).Trim();
                            if (toCompare == toCompare2)
                            {
                                // A duplicate turns the status to failed even when Run had
                                // accepted it.
                                lstStatusCoheList.ElementAt(j).IsItOK = false;
                                // Errors may be null on a status, so the list is created before
                                // appending.
                                lstStatusCoheList.ElementAt(j).Errors ??= new();
                                lstStatusCoheList.ElementAt(j).Errors!.Add(new() { Type = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorBatch, Code = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.CodeErrorCoherence47, Message = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.CodeErrorLibelleCoherence47, PlusInfos = $"PORG {SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMsgPorgMatchBAL2}{toCompare2} {SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMsgPorgMatchBAL}" });
                            }
                        }
                    }
                    // Scans the whole list, including entry i itself; that entry can never pair
                    // with itself because the two code lists are disjoint.
                    for (int j = 0; j < lstStatusCoheList.Count; j++)
                    {
                        toCompare2 = lstStatusCoheList.ElementAt(j).Data!.First().Count() == 92 ? lstStatusCoheList.ElementAt(j).Data!.First().Substring(SharedPorgMcoDgf.Utils.PositionPorgMcoDgf.CodePo(), 15).Trim() : lstStatusCoheList.ElementAt(j).Data![0].Substring(0, 3).Trim();
                        if (poPositiv.Contains(toCompare) && poNegativ.Contains(toCompare2) || poNegativ.Contains(toCompare) && poPositiv.Contains(toCompare2))
                        {
                            // Once true it stays true for the rest of the scan, since one
                            // counterpart is enough.
                            errnotok = (errnotok || true);
                        }
                    }
                    // Error 51 is appended without clearing IsItOK. A key found in neither list
                    // can never find a partner, so it also receives error 51.
                    if (!errnotok)
                    {
                        lstStatusCoheList.ElementAt(i).Errors ??= new();
                        lstStatusCoheList.ElementAt(i).Errors!.Add(new() { Type = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorBatch, Code = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.CodeErrorCoherence51, Message = SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.CodeErrorCoherence51Auminums, PlusInfos = $"PORG {SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMSGCoherence47Auminums}{toCompare} {SharedPorgMcoDgf.Utils.ConstErreursTypesSharedCommon.ErrorMsgPorgMatchBAL}" });
                    }
                }
            }

            // Returns the same list object held in LstVerifStatusCohe; the method does no real
            // asynchronous work and completes synchronously.
            return await Task.FromResult(lstStatusCoheList);

        }
    }

}
