/*
 * Checks one RSS submission held in Rawdata and, when it passes, builds an RSA XML record from it.
 * Run checks the campaign year first against a pattern and then against a fixed list. It then
 * passes sector, RSS lines and unit data to the RsaService, calls its generation, and turns the
 * return code into errors. Legout codes from the generator are looked up in the cache to build
 * errors for each RUM. On success the RSA XML is patched with flag attributes and the Legout and
 * Difout text, and returned ahead of the original RSS lines; otherwise the RSS lines are returned
 * with the errors.
 */
using CacheManager.Core;
using genrsaMS;
using Microsoft.Data.Sqlite;
using SharedCommon;
using SharedMedCancerMcoDgf;
using SharedMedCancerMcoOqn;
using SharedMedMcoDgf;
using SharedMedMcoOqn;
using SharedPieMcoDgf;
using SharedTransMcoDgf;
using SharedPorgMcoDgf;
using SharedRss;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Serialization;
using System.Xml.XPath;
using Wrapup = SharedRss.Messages.RssRaw;
using Common;

namespace MsRss.Controls
{
    public class Controles
    {
        /// <summary>
        /// Read only in Run, to turn four-character Legout codes into error texts through the MiWig
        /// region.
        /// </summary>
        private readonly ICacheManager<object> Cache;
        /// <summary>
        /// Holds state across steps: Run writes its inputs into it, then reads RsaOut, Legout,
        /// Difout and Sejnonautorout back from the same instance.
        /// </summary>
        private readonly RsaService rsagen;

        /// <summary>
        /// Must be set before Run, since every check and both result shapes read from it.
        /// </summary>
        public Wrapup Rawdata { get; set; }

        /// <summary>
        /// Each instance keeps the service passed to its own constructor.
        /// </summary>
        public Controles(ICacheManager<object> cache, RsaService rsagen)
        {
            Cache = cache;
            this.rsagen = rsagen;
        }
        /// <summary>
        /// Point d'entrée des appels
        /// </summary>
        /// <returns>Le résultat s'il est conforme, les erreurs sinon</returns>
        public async Task<VerifStatus> Run()
        {
            var ListError = new List<Error>();
            // Narrower than the pattern below: a year such as 2025 matches the regex but is then
            // rejected here with SRSS_REF_9.
            var ListPossibleDato = new List<string>() { "2022", "2023" };
            // isItOK selects which result is returned; isItOK2 gates generation, so a failed year
            // check skips the generator entirely.
            bool isItOK = true;
            bool isItOK2 = true;
            //**************************Vérification*********************************

            // Vérification du type de campagne
            if (!Regex.IsMatch(Rawdata.AnneeCampagne, @"^202(2|3|4|5|6|7)$"))
            {
                isItOK = false;
                isItOK2 = false;
                ListError.Add(new Error()
                {
                    Type = "Controle",
                    Code = "SRSS_REF_3",
                    Message = "Année de campagne non supportée",
                    PlusInfos = "Requise : [2022;2023;2024;2025;2026;2027] ; Présente : " + Rawdata.AnneeCampagne + ""
                });
            }
            // Reached only when the pattern matched, so a malformed year yields SRSS_REF_3 alone
            // and never both codes.
            if (isItOK2)
            {
                if (!ListPossibleDato.Contains(Rawdata.AnneeCampagne))
                {
                    isItOK = false;
                    isItOK2 = false;
                    ListError.Add(new Error()
                    {
                        Type = "Controle",
                        Code = "SRSS_REF_9",
                        Message = "Année de campagne non déclarée dans le LHC VersionInLogiciel",
                        PlusInfos = "Requise : [" + String.Join(",", ListPossibleDato) + "] ; Présente : " + Rawdata.AnneeCampagne + ""
                    });
                }
            }

            if (isItOK2)
            {
                // Récupération du Fichier RA à convertir en string pour comparaison php
                rsagen.StatutEtab = Rawdata.Secteur;
                rsagen.RumsGroupesRaw = Rawdata.Rss;
                rsagen.lesUms = Rawdata.Ium;

                // The setters above must run before genereRsa, because generation reads them.
                CodeErrorRsa codeErrorRsa = (CodeErrorRsa)rsagen.genereRsa(Rawdata.AnneeCampagne);

                // Success depends only on the return code not being NO_RSA and the output being
                // longer than 200 characters. A code such as ERREUR_RUM with a long output still
                // reaches the success branch, carrying its error in Errors.
                isItOK = (codeErrorRsa != CodeErrorRsa.NO_RSA && (rsagen.RsaOut.ToString().Length > 200));
                if (codeErrorRsa != CodeErrorRsa.NONE)
                {
                    switch (codeErrorRsa)
                    {
                        case CodeErrorRsa.ERREUR_RSA:
                            ListError.Add(new Error()
                            {
                                Type = "MsMed",
                                Code = "MSMED_001",
                                Message = "Erreur lors de la fabrication du Runoutput.",
                                PlusInfos = "Erreur lors de la fabrication du Runoutput."
                            });
                            break;
                        case CodeErrorRsa.NOTAUTOSEJ:
                            ListError.Add(new Error()
                            {
                                Type = "MsMed",
                                Code = "MSMED_002",
                                Message = "RSS non autorisé à l'extérieur d'un dispositif.",
                                PlusInfos = $"RSS non autorisé à l'extérieur d'un dispositif : SEJDsipo : {rsagen.Sejnonautorout}"
                            });
                            break;
                        case CodeErrorRsa.ERREUR_RUM:
                            ListError.Add(new Error()
                            {
                                Type = "MsMed",
                                Code = "MSMED_003",
                                Message = "Erreur sur les RUM.",
                                PlusInfos = "Erreur sur les RUM."
                            });
                            break;
                        case CodeErrorRsa.NO_RSA:
                            ListError.Add(new Error()
                            {
                                Type = "MsMed",
                                Code = "MSMED_004",
                                Message = "Aucun RSA généré.",
                                PlusInfos = "Aucun RSA généré."
                            });
                            break;
                        // Any other return code, including a value outside the enum, lands here
                        // with its numeric value in PlusInfos.
                        default:
                            ListError.Add(new Error()
                            {
                                Type = "MsMed",
                                Code = "MSMED_000",
                                Message = "Service inconnu du fuzeur GHS.",
                                PlusInfos = $"Service inconnu du fuzeur GHS - Code retour : {(int)codeErrorRsa}"
                            });
                            break;
                    }
                }
                else if (rsagen.Legout.Length > 0)
                {
                    // Tokens of any other length are dropped: for Legout "AB12;X;CD345" only AB12
                    // is looked up.
                    foreach (string rumerror in rsagen.Legout.ToString().Split(';').Where(o => o.Length == 4))
                    {
                        // A cache hit gives SRSS_IUM_2 with the cached text; a miss gives
                        // SRSS_IUM_1.
                        string error = (string)Cache.Get(rumerror, "MiWig");
                        if (error != null)
                        {
                            ListError.Add(new Error()
                            {
                                Type = "Controle",
                                Code = "SRSS_IUM_2",
                                Message = "Erreur sur le Rum",
                                PlusInfos = $"Rum code IUM {rumerror} associé à l'erreur {error}"
                            });
                        }
                        else
                        {
                            ListError.Add(new Error()
                            {
                                Type = "Controle",
                                Code = "SRSS_IUM_1",
                                Message = "Erreur sur le Rum",
                                PlusInfos = $"Rum code IUM {rumerror} non referencé dans le LHC"
                            });
                        }
                    }
                }
            }
            if (isItOK)
            {
                // Drops the first 36 characters of the generator output; characters 9 to 11 of the
                // remainder then select the rewrite format.
                string RsaXML = rsagen.RsaOut.ToString().Substring(36);
                string versionRSA = RsaXML.Substring(9, 3); // récupère le numéro de version de l'algorithme de chainage des RUMs
                string xmlRsaUpdated;
                switch (versionRSA)
                {
                    // The character at index 107 is omitted and replaced by a MENET attribute from
                    // TopMaisnais; the closing tag is then rebuilt with Legout and Difout appended
                    // as elements.
                    case "600":
                        xmlRsaUpdated = String.Format(
                            "{0}MENET=\"{1}\">{2}<Legout>{3}</Legout><Difout>{4}</Difout></RSA>"
                        , RsaXML.Substring(0, 107)
                        , (Rawdata.TopMaisnais) ? "1" : "0"
                        , RsaXML.Substring(108)
                        , rsagen.Legout.ToString()
                        , rsagen.Difout);
                        break;

                    // Same rewrite as version 600.
                    case "603":
                        xmlRsaUpdated = String.Format(
                            "{0}MENET=\"{1}\">{2}<Legout>{3}</Legout><Difout>{4}</Difout></RSA>"
                        , RsaXML.Substring(0, 107)
                        , (Rawdata.TopMaisnais) ? "1" : "0"
                        , RsaXML.Substring(108)
                        , rsagen.Legout.ToString()
                        , rsagen.Difout);
                        break;

                    // Also omits the character at index 208, so the 100 characters from index 108
                    // sit between MENET and an added TOPTRANS attribute taken from TopTransposeSU.
                    case "605":
                        xmlRsaUpdated = String.Format(
                            "{0}MENET=\"{1}\"{2}TOPTRANS=\"{3}\">{4}<Legout>{5}</Legout><Difout>{6}</Difout></RSA>"
                            , RsaXML.Substring(0, 107)
                            , (Rawdata.TopMaisnais) ? "1" : "0"
                            , RsaXML.Substring(108, 100)
                            , (Rawdata.TopTransposeSU) ? "1" : "0"
                            , RsaXML.Substring(209)
                            , rsagen.Legout.ToString()
                            , rsagen.Difout);
                        break;

                    default:
                        // An unrecognized version throws here instead of returning a VerifStatus,
                        // even when no error was recorded.
                        throw new NotImplementedException();
                }
                // The rewritten RSA comes first, then the RSS lines in their original order;
                // Errors is set to null when the list is empty.
                List<string> rumsAndRssAndErrors = new List<string> { xmlRsaUpdated };
                rumsAndRssAndErrors.AddRange(Rawdata.Rss.ToList());
                //**************************Retour************************
                return await Task.FromResult(new VerifStatus()
                {
                    IsItOK = true,
                    Type = "Controle",
                    Id = Rawdata.Id,
                    UidTraitement = Rawdata.UidTraitement,
                    UidDossier = Rawdata.UidDossier,
                    UidRecord = Rawdata.UidRecord,
                    Errors = ListError.Count() > 0 ? ListError : null,
                    Data = (rumsAndRssAndErrors)
                }).ConfigureAwait(false);
            }
            else
            {
                // Returns the RSS lines unchanged. Errors can be an empty list when generation
                // returned NONE but the output was 200 characters or fewer.
                return await Task.FromResult(new VerifStatus()
                {
                    IsItOK = false,
                    Type = "Controle",
                    Id = Rawdata.Id,
                    UidTraitement = Rawdata.UidTraitement,
                    UidDossier = Rawdata.UidDossier,
                    UidRecord = Rawdata.UidRecord,
                    Errors = ListError,
                    Data = Rawdata.Rss.ToList()
                }).ConfigureAwait(false);
            }
        }
    }
}
