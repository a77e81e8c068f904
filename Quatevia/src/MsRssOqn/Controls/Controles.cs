/*
 * Validates one record's campaign year, runs the RSA generator on it and builds a VerifStatus from
 * the outcome. Run reads Rawdata, which must be assigned first. If the year is not four digits or
 * not in the allowed list, generation is skipped. The generator's return code and its Legout
 * output become Error entries, with UF labels looked up in the cache region "UF". On success the
 * generated line is rebuilt with flags from Rawdata and placed before the original RSS lines. On
 * failure the original lines are returned with the errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using Newtonsoft.Json;

using CacheManager.Core;

using genRsaOqnMS;
using SharedCommon;
using SharedRss.Messages;

namespace MsRssOqn.Controls
{
    public class Controles
    {
        /// <summary>
        /// Each instance keeps the generator passed to its own constructor.
        /// </summary>
        readonly RsaService rsagen;
        readonly ICacheManager<object> cache;

        /// <summary>
        /// Must be set before Run is called, since every step of Run reads from it.
        /// </summary>
        public RssRaw Rawdata { get; set; }

        public Controles(ICacheManager<object> cache, RsaService rsagen)
        {
            this.cache = cache;
            this.rsagen = rsagen;
        }

        public async Task<VerifStatus> Run()
        {
            List<Error> err = new List<Error>();
            // Only these two years pass the second check, so a well-formed year such as "2016"
            // still yields MILLESIME_OLD_NO_TRAIT.
            List<string> topIdMillesimeAutorise = new List<string> { "2014", "2015"};
            bool isOK = true;
            // Once checkMillesime is false, the second year check and the generator call are both
            // skipped, so a malformed year produces a single error.
            bool checkMillesime = true;

            //Contrôle du millésime
            if (!Regex.IsMatch(this.Rawdata.AnneeCampagne, @"^\d{4}$"))
            {
                isOK = false;
                checkMillesime = false;
                err.Add(new Error
                {
                    Type = "FIN",
                    Code = Code_Retour.CodeErr_ANNEE_CAMP_INVALIDE,
                    Message = "Année de campagne non conforme",
                    PlusInfos = "Année de campagne " + this.Rawdata.AnneeCampagne + " transmise non au format AAAA"
                });
            }

            if (checkMillesime && !topIdMillesimeAutorise.Contains(this.Rawdata.AnneeCampagne))
            {
                isOK = false;
                checkMillesime = false;
                err.Add(new Error
                {
                    Type = "FIN",
                    Code = Code_Retour.CodeErr_MILLESIME_OLD_NO_TRAIT,
                    Message = "Millésime autorisé ",
                    PlusInfos = "Année de campagne " + this.Rawdata.AnneeCampagne + " transmis non pris en compte. Liste des millésimes autorisés pour ce flux : " + string.Join(",", topIdMillesimeAutorise) + ". Contacter pour plus d'information le support MOA Résumé Open."
                });
            }

            if (checkMillesime)
            {
                // The generator takes its inputs as properties before genereRsa, and RsaOut,
                // Legout, Difout and Sejnonautorout are read from it afterwards, so this order
                // matters.
                this.rsagen.StatutEtab = this.Rawdata.Secteur;
                this.rsagen.RumsGroupesRaw = this.Rawdata.Rss;
                this.rsagen.Ums = this.Rawdata.Ium;
                int codeRetour = this.rsagen.genereRsa(this.Rawdata.AnneeCampagne);

                // Success needs both a code other than CHAINE_RSA_INVALIDE and generated output
                // longer than 200 characters. Any other nonzero code still counts as success when
                // the output is long enough, and its error is then returned with IsItOK true.
                isOK = (codeRetour != Code_Retour.CodeErr_CHAINE_RSA_INVALIDE && this.rsagen.RsaOut.ToString().Length > 200);

                //Les erreurs globales
                if (codeRetour != 0)
                {
                    switch (codeRetour)
                    {
                        // Literal codes 2 and 11 are matched alongside named Code_Retour
                        // constants. Any code not listed falls to default, which records the raw
                        // value in PlusInfos.
                        case 2:
                            err.Add(new Error
                            {
                                Type = "FIN",
                                Code = Code_Retour.CodeErr_MINEUR_AUTONOME_RSA,
                                Message = "Patient mineur anomalie de la figure d'autonomie",
                                PlusInfos = "Patient mineur anomalie de la figure d'autonomie"
                            });
                            break;
                        case Code_Retour.CodeErr_IJ_DURATION_TOO_LONG:
                            err.Add(new Error
                            {
                                Type = "FIN",
                                Code = Code_Retour.CodeErr_IJ_DURATION_TOO_LONG_RSA,
                                Message = "Deux durées consécutives des IJ supérieure à 365...",
                                PlusInfos = string.Format("Deux IJ sont non cohérentes entre elles, ou durée > 365, deux IJ : {0}...", this.rsagen.Sejnonautorout)
                            });
                            break;
                        case 11:
                            err.Add(new Error
                            {
                                Type = "FIN",
                                Code = Code_Retour.CodeErr_CONFIG_RSADETAIL_RSA, 
                                Message = "RSA versus RSA_DETAIL de la config_rsa_detail  non marry",
                                PlusInfos = "RSA versus RSA_DETAIL de la config_rsa_detail  non marry"
                            });
                            break;
                        case Code_Retour.CodeErr_CHAINE_RSA_INVALIDE:
                            err.Add(new Error
                            {
                                Type = "FIN",
                                Code = Code_Retour.CodeErr_RSA_INVALIDE,
                                Message = "Chaine d'entrée RSA non conforme",
                                PlusInfos = "Chaine d'entrée RSA non conforme"
                            });
                            break;
                        default:
                            err.Add(new Error
                            {
                                Type = "FIN",
                                Code = Code_Retour.CodeErr_PB_GENE_RSAV2,
                                Message = "Erreur lors de la création du RSA",
                                PlusInfos = $"Code retour APPLI:{codeRetour}"
                            });
                            break;
                    }
                }
                //Les erreurs locales
                else if (this.rsagen.Legout.Length > 0)
                {
                    // Legout is split on semicolons and only 4-character pieces are kept as UF
                    // codes, so "1234;56;ABCD" yields 1234 and ABCD.
                    foreach (string val in this.rsagen.Legout.ToString().Split(';').Where(o => o.Length == 4))
                    {
                        // A cached label reports the UF as not mergeable, and a cache miss reports
                        // it as unknown. Both add an error without changing isOK.
                        string zzUF_LIB = (string)cache.Get(val, "UF");
                        if (zzUF_LIB != null)
                        {
                            err.Add(new Error
                            {
                                Type = "FIN",
                                Code = Code_Retour.CodeErr_ACE_LIB_UF_OPERATOR,
                                Message = "Suppréssion de la ligne SUP car BUC 2D absent de la table UF_CDS",
                                PlusInfos = "UF non fusionnable : " + val + ", Libelle : " + zzUF_LIB
                            });
                        }
                        else
                        {
                            err.Add(new Error
                            {
                                Type = "FIN",
                                Code = Code_Retour.CodeErr_ACE_LIB_UF_UNKNOWN,
                                Message = "Suppréssion de la ligne SUP car BUC 2D absent de la table UF_CDS",
                                PlusInfos = "Code UF REJET: " + val
                            });
                        }
                    }
                }
            }

            if (isOK)
            {
                // Drops the first 36 characters of the generated output, and the three characters
                // at offset 9 of the rest select the layout below.
                string Zone230 = this.rsagen.RsaOut.ToString().Substring(36);
                string monCasPMSI = Zone230.Substring(9,3);
                string monRssInsert;
                switch (monCasPMSI)
                {
                    case Cste.R231_MCO_PREFIX:
                        // Character 107 of the remainder is replaced by the TopMaisnais flag as 1
                        // or 0, then Legout and Difout are appended. For example, a 300-character
                        // remainder keeps 107, adds 1 and keeps 192 before the appended text.
                        monRssInsert = string.Format("{0}{1}{2}{3}{4}", Zone230.Substring(0, 107), this.Rawdata.TopMaisnais ? 1 : 0, Zone230.Substring(108), this.rsagen.Legout.ToString(), this.rsagen.Difout);
                        break;
                    case Cste.R231_MCO_PREFIX_REHABPSY:
                        monRssInsert = string.Format("{0}{1}{2}{3}{4}", Zone230.Substring(0, 107), this.Rawdata.TopMaisnais ? 1 : 0, Zone230.Substring(108), this.rsagen.Legout.ToString(), this.rsagen.Difout);
                        break;
                    case Cste.R231_MCO_PREFIX_PASS:
                        // Also replaces character 208 with the TopTransposeSU flag, giving 0–106,
                        // flag, 108–207 (100 characters), flag, then 209 onward.
                        monRssInsert = string.Format("{0}{1}{2}{3}{4}{5}{6}", Zone230.Substring(0, 107), this.Rawdata.TopMaisnais ? 1 : 0, Zone230.Substring(108, 100), this.Rawdata.TopTransposeSU ? 1 : 0, Zone230.Substring(209), this.rsagen.Legout.ToString(), this.rsagen.Difout);
                        break;
                    default:
                        // Any other prefix throws instead of returning a status.
                        throw new NotImplementedException();
                }

                // The rebuilt line comes first, followed by every original Rss line in order.
                List<string> rl = new List<string> { monRssInsert }; //ligne R230
                rl.AddRange(this.Rawdata.Rss.ToList());
                
                // Task.FromResult is already complete, so this await does not suspend.
                VerifStatus response = await Task.FromResult(new VerifStatus
                {
                    IsItOK = true,
                    Type = "FIN",
                    Id = this.Rawdata.Id,
                    UidTraitement = this.Rawdata.UidTraitement,
                    UidDossier = this.Rawdata.UidDossier,
                    UidRecord = this.Rawdata.UidRecord,
                    Errors = err.Count() > 0 ? err : null,
                    Data = rl
                }).ConfigureAwait(false);

                return response;                
            }
            else
            {
                VerifStatus response = await Task.FromResult(new VerifStatus
                {
                    IsItOK = false,
                    Type = "FIN",
                    Id = this.Rawdata.Id,
                    UidTraitement = this.Rawdata.UidTraitement,
                    UidDossier = this.Rawdata.UidDossier,
                    UidRecord = this.Rawdata.UidRecord,
                    Errors = err,
                    Data = this.Rawdata.Rss.ToList()
                }).ConfigureAwait(false);

                return response;
            }
        }//end function
    }
}
