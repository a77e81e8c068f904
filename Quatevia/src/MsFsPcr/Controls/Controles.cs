/*
 * Validates one PCR record against the FINESS reference cache and fixed lists of functional-unit
 * and activity codes, and returns a VerifStatus for that record. Callers assign Data and Rawdata
 * and then call Run; the constructor only stores the cache. Run applies each check in turn and
 * collects every Error rather than stopping at the first one, while a shared flag k makes the code
 * checks depend on the earlier finess and indicator checks. On success the raw line comes back
 * with AnneePeriode spliced in; on failure it comes back unchanged along with the collected
 * errors.
 */
namespace MsFsPcr.Controls
{
    using CacheManager.Core;
    using MsFsPcr.Domaine;
    using SharedCommon;
    using SharedFsPcr.Messages;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    /// <summary>
    /// classe de contrôles spécifique.
    /// </summary>
    public class Controles
    {
        #region Properties
        /// <summary>
        /// cache pour stocker les références finess.
        /// </summary>
        private readonly ICacheManager<object> cache;
        /// <summary>
        /// Gets or sets data public à traiter (données traduites).
        /// </summary>
        public FichsupPcrPub Data { get; set; }

        /// <summary>
        /// Gets or sets rawdata à traiter (données traduites).
        /// </summary>
        public FichsupPcrRaw Rawdata { get; set; }
        #endregion
        /// <summary>
        /// Initializes a new instance of the <see cref="Controles"/> class.
        /// </summary>
        /// <param name="cache">cache pour hash.</param>
        public Controles(ICacheManager<object> cache)
        {
            // Data and Rawdata are not set here; both must be assigned before Run, which
            // dereferences them on every path.
            this.cache = cache;
        }
        /// <summary>
        /// Execute les contrôles.
        /// </summary>
        /// <returns>VerifStatus.</returns>
        public async Task<VerifStatus> Run()
        {
            // Errors accumulate in ctResult and k turns false on any failed check, so a single
            // call can report several errors at once.
            var ctResult = new List<Error>();
            var k = true;
            // The record's FinessEpmsi is looked up in the "PCR_REF_FINESS" region of the cache; a missing
            // entry, or one stored as null, counts as an unreferenced establishment.
            if ((FinessRef)this.cache.Get(this.Data.Data.FinessEpmsi, "PCR_REF_FINESS") == null)
            {
                k = false;
                ctResult.Add(new Error
                {
                    Type = Constante.ERRTYP500,
                    Code = "FSPCR500",
                    Message = "Finanacée non référencé",
                    PlusInfos = "Le Finess " + this.Data.Data.FinessEpmsi + " n'est pas défini dans la table LFINESS, la table a peut être déjà été envoyé à la BDS",
                });
            }
            // The first character of TypActPerExec is the functional-unit indicator, and only O, X
            // and W pass. The later Substring calls read up to index 8, so the field needs at
            // least nine characters once this point is passed.
            var Isupo = this.Data.Data.TypActPerExec.Substring(0, 1);
            if (!(new List<string> { "O", "X", "W" }).Contains(Isupo))
            {
                k = false;
                ctResult.Add(new Error
                {
                    Type = Constante.ERRTYP500,
                    Code = "FSPCR502",
                    Message = "TypActPerExec incohérent ",
                    PlusInfos = "l''indicateur code d'unité fonctionelle  (" + Isupo + ") n'est pas connu",
                });
            }
            // The code checks run only if the finess and indicator checks both passed, so an
            // unknown indicator never reaches the list selection.
            if (k)
            {
                // Characters two to eight hold the activity code, trimmed so that a shorter code
                // padded with spaces still matches. For example, "XVALTI1 X" gives "VALTI1".
                var cdsupo = this.Data.Data.TypActPerExec.Substring(1, 7).Trim();
                var O_Validite2 = new List<string> { "7272721F", "7272722F", "7272723F", "7272724F", "7272725F", "7272726F", "9998020", "9998021", "9998022", "CHIRG2F", "CONTINF", "1225003", "8892001", "8892002", "8892003", "8892004", "8892005", "8892006F", "188890", "188891", "188892", "188900", "12250003" };
                var X_Validite2 = new List<string> { "VALTI1", "VALTI2", "VALTI3", "VALTI4" };
                var W_Validite2 = new List<string> { "9998220", "9998221", "9998222", "9998223", "9998224", "9998235", "9998236", "9998237", "9998238" };
                var Sp_Validite2 = new List<string> { "5000041" };
                var list = new List<string> { };
                // The allowed codes depend on both Statut and indicator. A public record with O
                // accepts the O and X lists, with X the O and W lists, and with W only the
                // specific list. A raw record accepts codes only with X, using the O and W lists.
                if (this.Data.Statut == Constante.STATUTPUB)
                {
                    if (Isupo == "O")
                    {
                        list.AddRange(O_Validite2);
                        list.AddRange(X_Validite2);
                    }
                    else if (Isupo == "X")
                    {
                        list.AddRange(O_Validite2);
                        list.AddRange(W_Validite2);
                    }
                    else if (Isupo == "W")
                    {
                        list.AddRange(Sp_Validite2);
                    }
                }
                else if (this.Data.Statut == Constante.STATUTRAW)
                {
                    if (Isupo == "X")
                    {
                        list.AddRange(O_Validite2);
                        list.AddRange(W_Validite2);
                    }
                }
                // When no branch filled the list, every code is rejected. This covers a raw record
                // with O or W, or a Statut equal to neither constant.
                if (!list.Contains(cdsupo))
                {
                    k = false;
                    ctResult.Add(new Error
                    {
                        Type = Constante.ERRTYP500,
                        Code = "FSPCR504",
                        Message = "l'unité fonctionnelle n'existe pas, l'acte n'a pas pu être évalué",
                        PlusInfos = "L'indicateur code d'unité fonctionelle (" + Isupo + ") associé au code d'acte , code d'activité (" + cdsupo + ") n'est pas connu",
                    });
                }

                // The ninth character must agree with the code's family. Codes in the O, X or W
                // lists require "X", and codes in the specific list require "O". For example,
                // "W5000041O" passes, while "W5000041X" fails.
                var At_7 = this.Data.Data.TypActPerExec.Substring(8, 1).Trim();
                var dictsupo = new List<string>();
                var listActes = new List<string>();
                listActes.AddRange(O_Validite2);
                listActes.AddRange(X_Validite2);
                listActes.AddRange(W_Validite2);
                if (listActes.Contains(cdsupo))
                {
                    dictsupo.Add("X");
                }
                var listSpecifiques = new List<string>();
                listSpecifiques.AddRange(Sp_Validite2);
                if (listSpecifiques.Contains(cdsupo))
                {
                    dictsupo.Add("O");
                }
                // This check runs even when FSPCR504 was already added, so both errors can appear
                // for the same record.
                if (!dictsupo.Contains(At_7))
                {           // verification que le supo correspond bien  au type d acte ( incohérence SUPO / Type d'acte)

                    k = false;
                    ctResult.Add(new Error
                    {
                        Type = Constante.ERRTYP500,
                        Code = "-1",
                        Message = "l'unité fonctionelle ne correspond pas au type d'acte, l'acte n'a pas pu etre évalué",
                        PlusInfos = "L'indicateur code d'unité fonctionelle (" + At_7 + ") n'est pas connu",
                    });
                }
            }
            // NbAct is checked on every path, whatever the earlier checks decided.
            var isNbActValid = Regex.IsMatch(this.Data.Data.NbAct, Constante.REGX_NBTIRET);
            if (!isNbActValid)
            {
                k = false;
                ctResult.Add(new Error
                {
                    Type = Constante.ERRTYP500,
                    Code = "FSPCR500",
                    Message = "NbAct incorrect",
                    PlusInfos = "Le nombre d'acte par tiret doit il superieur ou egal à 1 ( " + this.Data.Data.NbAct + ") ",
                });
            }
            if (k)
            {
                // The success line keeps the first nine characters, then a space and AnneePeriode,
                // then everything from index 12 onward, which replaces characters 10 to 12. For
                // example, "ABCDEFGHI123REST" becomes "ABCDEFGHI " + AnneePeriode + "REST".
                // Task.FromResult wraps an already-built status, so the await completes at once.
                return await Task.FromResult(new VerifStatus
                {
                    IsItOK = true,
                    Type = Constante.ERRTYP500,
                    UidTraitement = this.Data.UidTraitement,
                    UidDossier = this.Data.UidDossier,
                    UidRecord = this.Data.UidRecord,
                    Data = new List<string> { this.Rawdata.RawData.Substring(0, 9) + " " + this.Rawdata.AnneePeriode + this.Rawdata.RawData.Substring(12) },
                }).ConfigureAwait(false);
            }
            else
            {
                // On failure the raw line is passed through untouched together with every
                // collected error.
                return await Task.FromResult(new VerifStatus
                {
                    IsItOK = false,
                    Type = Constante.ERRTYP500,
                    UidTraitement = this.Data.UidTraitement,
                    UidDossier = this.Data.UidDossier,
                    UidRecord = this.Data.UidRecord,
                    Errors = ctResult,
                    Data = new List<string> { this.Rawdata.RawData },
                }).ConfigureAwait(false);
            }
        }
    }
}
