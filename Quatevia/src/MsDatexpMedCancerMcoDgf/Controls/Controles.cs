/*
 * Validates one semicolon-separated cancer medication record and, when it passes, turns it into
 * three output lines that share a generated link index. Callers set Data and Rawdata before
 * calling Run. Run checks Data.Data.MedCancer for column count, a cached facility reference, the
 * CHC/MED qualification, the patient identifier and date formats, and records each failure as a
 * reject Error. Only a record with no errors reaches MaImasKt2g, which builds the output from
 * Rawdata.RawData. A failing record is returned with its error list and the unchanged raw line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using CacheManager.Core;
using SharedCommon;
using SharedDatexpMedCancerMcoDgf.Messages;
using Quatevia.Security.Cryptography;
using Quatevia.Outils.Crypto;
using MsDatexpMedCancerMcoDgf.Domaine;

namespace MsDatexpMedCancerMcoDgf.Controls
{
    public class Controles
    {
        /// <summary>
        /// Facility references, looked up by the column 0 value in the
        /// "DatexpMedCancerMcoDgf_Verification" region; a null result marks the facility as
        /// unknown.
        /// </summary>
        private readonly ICacheManager<object> cacheFinessRef;
        /// <summary>
        /// Parsed record: its MedCancer string is validated, and its uids and period are copied
        /// into the result, so it must be set before Run.
        /// </summary>
        public DatexpMedCancerMcoDgfPub Data { get; set; }
        /// <summary>
        /// Raw line used to build the output; MaImasKt2g reads columns 1 to 28 of it, so it also
        /// needs at least 29 columns.
        /// </summary>
        public DatexpMedCancerMcoDgfRaw Rawdata { get; set; }

        public Controles(ICacheManager<object> cache)
        {
            cacheFinessRef = cache;
        }

        /// <summary>
        /// Run controle
        /// </summary>
        public async Task<VerifStatus> Run()
        {
            var ret = new List<Error>();
            var ok = true;

            // Split keeps empty fields, so "a;;b" gives three columns; a trailing separator adds
            // one more empty column and fails the count of 29.
            var tabData = Data.Data.MedCancer.Split(';');
            if (tabData.Length != 29)
            {
                ok = false;
                ret.Add(new Error()
                {
                    Type = TypeError.REJECT,
                    Code = CodeError.PRIMO_NB_COLONNE,
                    Message = CodeError.PRIMO_NB_COLONNE_MESS,
                    PlusInfos = string.Format("nb col {0} => {1}", tabData.Length, 29),
                });
            }
            // The per-column checks run only after the count check passes, since they index as far
            // as column 25; a wrong count yields just the one column error.
            if (ok)
            {
                // A blank facility id gives the missing-facility error; a non-blank one is looked
                // up untrimmed, so surrounding spaces make a referenced facility miss.
                if (tabData[0].Trim() != string.Empty)
                {
                    if ((FinessRef)cacheFinessRef.Get(tabData[0], "DatexpMedCancerMcoDgf_Verification") == null)
                    {
                        ok = false;
                        ret.Add(new Error()
                        {
                            Type = TypeError.REJECT,
                            Code = CodeError.FINESS_ERROR,
                            Message = CodeError.FINESS_ERROR_MESS,
                            PlusInfos = "Finess invalide " + tabData[0] + " PMSI non référencé dans Logimco",
                        });
                    }
                }
                else
                {
                    ok = false;
                    ret.Add(new Error()
                    {
                        Type = TypeError.REJECT,
                        Code = CodeError.FINESS_ABSENCE,
                        Message = CodeError.FINESS_ABSENCE_MESS,
                        PlusInfos = CodeError.FINESS_ABSENCE_MESS,
                    });

                }

                // The comparison is exact and case-sensitive with no trimming, so " CHC" or "chc"
                // is rejected; the message joins the two read values with no separator.
                if (tabData[3] != "CHC" || tabData[4] != "MED")
                {
                    ok = false;
                    ret.Add(new Error()
                    {
                        Type = TypeError.REJECT,
                        Code = CodeError.QUALIF_ERROR_MEDCANCER,
                        Message = CodeError.QUALIF_ERROR_MEDCANCER_MESS,
                        PlusInfos = "mauvaise qualification attendu :  (CHC/MED) ==> lu : (" + tabData[3] + tabData[4] + ")",
                    });
                }

                if (tabData[1].Trim() == string.Empty)
                {
                    ok = false;
                    ret.Add(new Error()
                    {
                        Type = TypeError.REJECT,
                        Code = CodeError.IPP_ABSENCE,
                        Message = CodeError.IPP_ABSENCE_MESS,
                        PlusInfos = CodeError.IPP_ABSENCE_MESS,
                    });
                }

                // Date fields may be blank, since a blank skips the check. When one is present it
                // must be exactly yyyyMMdd, e.g. "20230115". These errors clear ok.
                if (tabData[5].Trim().Length > 0 && !DateTime.TryParseExact(tabData[5], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
                {
                    ok = false;
                    ret.Add(new Error()
                    {
                        Type = TypeError.REJECT,
                        Code = CodeError.DTENT_ERROR,
                        Message = CodeError.DTENT_ERROR_MESS,
                        PlusInfos = "Date d'entrée : (" + tabData[5] + ") invalide",
                    });
                }
                if (tabData[6].Trim().Length > 0 && !DateTime.TryParseExact(tabData[6], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
                {
                    ok = false;
                    ret.Add(new Error()
                    {
                        Type = TypeError.REJECT,
                        Code = CodeError.DTSORT_ERROR,
                        Message = CodeError.DTSORT_ERROR_MESS,
                        PlusInfos = "Date de sortie : (" + tabData[6] + ") invalide",
                    });
                }

                if (tabData[25].Trim().Length>0 &&  !DateTime.TryParseExact(tabData[25], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
                {
                    ok = false;
                    ret.Add(new Error()
                    {
                        Type = TypeError.REJECT,
                        Code = CodeError.DNAISSANCE_ERROR,
                        Message = CodeError.DNAISSANCE_ERROR_MESS,
                        PlusInfos = "Date de naissance : (" + tabData[25] + ") invalide",
                    });
                }

            }
            // ok is cleared by the column, facility, qualification, patient id and date checks. Any
            // error keeps the record out of this branch.
            if (ok)
            {
                // Type is REJECT here as well; IsItOK is what tells success from failure.
                return await Task.FromResult(new VerifStatus()
                {
                    IsItOK = true,
                    Type = TypeError.REJECT,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Data = MaImasKt2g(Rawdata.RawData, Data.FinessEpmsi, Data.AnneePeriode),
                }).ConfigureAwait(false);

            }
            // Errors lists every failure in check order, since the checks after the column count
            // do not stop at the first error.
            return await Task.FromResult(new VerifStatus()
            {
                IsItOK = false,
                Type = TypeError.REJECT,
                UidTraitement = Data.UidTraitement,
                UidDossier = Data.UidDossier,
                UidRecord = Data.UidRecord,
                Errors = ret,
                Data = new List<string>() { Rawdata.RawData },
            })
            .ConfigureAwait(false);
        }

        /// <summary>
        /// creation de la ligne MaImasKt2g
        /// </summary>
        private List<string> MaImasKt2g(string RawData, string finessPmsi, string annee)
        {
            var retour = new List<string>();

            // One link index is generated per call and placed in all three lines so they can be
            // matched together.
            var idxLiaison = SecurityUtilsQuatevia.IdxLiaisonGen();

            var tabData = RawData.Split(';');
            // annee must hold at least six characters, year then month, or Substring throws:
            // "202306" yields ":2023:06". Columns 3 and 4 are copied as read.
            var maImasKt2G = idxLiaison + ":"+ finessPmsi + ":" + tabData[3] + ":" + tabData[4] + ":" + annee.Substring(0, 4) + ":" + annee.Substring(4, 2);
            // Appends columns 5 to 28, which is 24 values, turning decimal commas into dots, e.g.
            // "12,5" becomes "12.5".
            for (var i = 5; i < 29; i++)
            {
                maImasKt2G += ":" + tabData[i].Replace(',', '.');
            }
            retour.Add(maImasKt2G);
            // The patient id is trimmed and padded to 20 characters before hashing, so "AB12 " and
            // "AB12" give the same hash; the encrypted value is prefixed with the key id and the
            // link index.
            if (!string.IsNullOrEmpty(tabData[1]))
            {
                retour.Add(SecurityUtilsQuatevia.AesKeyId + ":" + idxLiaison + ":" + SecurityUtilsQuatevia.EncryptString_AES(CryptPMSI.hashIPP(tabData[1].Trim().PadRight(20, ' '))));
            }
            else
            {
                // The empty placeholder keeps the list at three entries, so each line keeps its
                // position.
                retour.Add(string.Empty);
            }
            // Run does not check column 2; it is trimmed, padded to 128 characters, SHA-256
            // hashed, then encrypted. The emptiness test does not trim, so an all-space value is
            // still hashed.
            if (!string.IsNullOrEmpty(tabData[2]))
            {
                retour.Add(SecurityUtilsQuatevia.AesKeyId + ":" + idxLiaison + ":" + SecurityUtilsQuatevia.EncryptString_AES(SecurityUtilsQuatevia.HashString_SHA256(tabData[2].Trim().PadRight(128, ' '))));
            }
            else
            {
                retour.Add(string.Empty);
            }
            return retour;

        }
    }
}
