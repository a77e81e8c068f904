/*
 * Checks one RSS record held in Rawdata and turns it into a VerifStatus. The campaign year must be
 * four digits and one of the simulated years; only then are the sector, RSS lines and unit data
 * passed to the RsaService generator, whose return code is mapped to errors. After a successful
 * generation, each four-character code in its Legout output is looked up in the cache's "DMI"
 * region. A failed check returns the original RSS lines with the errors, while success puts a
 * rebuilt header line in front of them. Rawdata must be assigned before Run is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using genRsaLamdaMS;
using Microsoft.Extensions.Configuration;
using System.Timers;

using Newtonsoft.Json;
using CacheManager.Core;
using SharedCommon;
using SharedRss.Messages;
using System.Text.RegularExpressions;
using SharedCommon.Resources;

namespace MsRssLamda.Controls
{
    public class Controles
    {
        /// <summary>
        /// Generator owned by this instance.
        /// </summary>
        private readonly RsaService _rsagen;
        /// <summary>
        /// Read only in the "DMI" region, keyed by the four-character codes that the generator
        /// writes to Legout.
        /// </summary>
        private readonly ICacheManager<object> _cache;
        private RssRaw _rawdata;

        /// <summary>
        /// Input of Run; Run dereferences it with no null check, so it has to be set first.
        /// </summary>
        public RssRaw Rawdata
        {
            get { return _rawdata; }
            set { _rawdata = value; }
        }

        public Controles(ICacheManager<object> cache, RsaService rsagen)
        {
            _cache = cache;
            _rsagen = rsagen;
        }
        /// <summary>
        /// Méthode exécutant la génération du RSA et le renvoi du statut de vérification
        /// </summary>
        public async Task<VerifStatus> Run()
        {
            List<Error> erreurs = new List<Error>();

            // The only campaign years accepted; any other valid four-digit year is rejected by the
            // second check.
            List<string> lesCampagneSimulees = new List<string>() { "0000", "9999" };
            
            // status decides which VerifStatus is returned; isOnLine stops later steps once a
            // check fails, so the year check and the generator never run on a year with a bad
            // format.
            Boolean status = true, isOnLine = true;

            // vérification du format de l'année de campagne tarifaire
            if (!Regex.IsMatch(Rawdata.AnneeCampagne, @"^\d{4}$"))
            {
                status = false;
                isOnLine = false;
                erreurs.Add(new Error()
                {
                    Type = "MSRSS",
                    Code = Errors.ErrAnCampPasCmpte,

                    Message = string.Format(Errors.ErrAnCampPasCmpteMsg),
                    PlusInfos = string.Format(Errors.erAnCampPasCmpte, Rawdata.AnneeCampagne),
                });
            }
            //vérification si l'année de campagne est autorisée dans le service
            if (isOnLine && (!lesCampagneSimulees.Contains(Rawdata.AnneeCampagne)))
            {
                status = false;
                isOnLine = false;
                erreurs.Add(new Error()
                {
                    Type = "MSRSS",
                    Code = Errors.ErrAnnecampAbsentPlancodeLocaux,

                    Message = string.Format(Errors.ErrAnnecampAbsentPlancodeLocauxMsg),
                    PlusInfos = string.Format(Errors.ErrAnnecampAbsentPlancodeLocauxByPass, Rawdata.AnneeCampagne, string.Join(", ", lesCampagneSimulees), "ANNECAMP")
                });
            }
            // The generator runs only when both year checks have passed.
            if (isOnLine)
            {

                // These inputs stay set on the shared generator instance, so each call must assign
                // all of them before genereRsa.
                _rsagen.StatutEtab = Rawdata.Secteur;
                _rsagen.RumsGroupesRaw = Rawdata.Rss;
                _rsagen.Ums = Rawdata.Ium;
                int retRsa = _rsagen.genereRsa(Rawdata.AnneeCampagne);
                // Success needs the return code to differ from the duplicate-stays code and RsaOut
                // to be longer than 200 characters. Other error codes still add an error below but
                // do not clear status on their own; for example, ERR_AIRRS with a 250-character
                // RsaOut leaves status true. The length test also guarantees the Substring calls
                // at 36, 107 and 108 further down cannot go out of range.
                status = (retRsa != RsaService.ERR_SEJUMDUPLIQUEES) && _rsagen.RsaOut.ToString().Length > 200;
                switch (retRsa)
                {
                    case RsaService.OK:
                        break;
                    case RsaService.ERR_AIRRS:
                        erreurs.Add(new Error()
                        {
                            Type = "MSRSS",
                            Code = Errors.ErrErreurAiRss,

                            Message = string.Format(Errors.ErreurAiRssMsg),
                            PlusInfos = string.Format(Errors.ErreurAiRssMsg),
                        });
                        break;
                    case RsaService.ERR_CHARGERSA:
                        erreurs.Add(new Error()
                        {
                            Type = "MSRSS",
                            Code = Errors.ErrErreurStatutetab,

                            Message = string.Format(Errors.ErrErreurStatutetabMsg),
                            PlusInfos = string.Format(Errors.ErrErreurStatutetab, _rsagen.Sejnonautorout),
                        });
                        break;
                    case RsaService.ERR_ARGUMENTSMANQUANTS:
                        erreurs.Add(new Error()
                        {
                            Type = "MSRSS",
                            Code = Errors.ErrErreurArgumentsmanquants,

                            Message = Errors.ErrErreurArgumentsmanquantsMsg,
                            PlusInfos = Errors.ErrErreurArgumentsmanquantsMsg,
                        });
                        break;
                    case RsaService.ERR_SEJUMDUPLIQUEES:
                        erreurs.Add(new Error()
                        {
                            Type = "MSRSS",
                            Code = Errors.ErrErreurSejourumdupliquees,

                            Message = Errors.ErrErreurSejourumdupliqueesMsg,
                            PlusInfos = Errors.ErrErreurSejourumdupliqueesMsg,
                        });
                        break;
                    // Any unlisted return code is recorded, with its number in PlusInfos.
                    default:
                        erreurs.Add(new Error()
                        {
                            Type = "MSRSS",
                            Code = Errors.ErrErreurGenerique,

                            Message = Errors.ErrErreurGeneriqueMsg,
                            PlusInfos = String.Format(Errors.ErrErreurGeneriqueAvecCode, retRsa),
                        });
                        break;
                }
                // The DMI lookup runs only after a fully successful generation that produced
                // Legout content.
                if (retRsa == RsaService.OK && _rsagen.Legout.Length > 0)
                {
                    // Only segments of exactly four characters are checked; "A1B2;X;C3D4" yields
                    // "A1B2" and "C3D4", and empty segments are dropped.
                    foreach (string s in _rsagen.Legout.ToString().Split(';').Where(o => o.Length == 4))
                    {
                        // A value found in the cache and a cache miss both add an error entry,
                        // with different codes. Neither changes status, so these entries travel
                        // with an otherwise successful result.
                        string res = (string)_cache.Get(s, "DMI");
                        if (res != null)
                        {
                            erreurs.Add(new Error()
                            {
                                Type = "MSRSS",
                                Code = Errors.ErrErreurControlesDMI,

                                Message = string.Format(Errors.ErrErreurControlesDMIMsg),
                                PlusInfos = string.Format(Errors.ErrErreurControlesDMI, s, " ", res)
                            });
                        }
                        else
                        {
                            erreurs.Add(new Error()
                            {
                                Type = "MSRSS",
                                Code = Errors.ErrErreurControlesDMIechec,

                                Message = string.Format(Errors.ErrErreurControlesDMIechecMsg),
                                PlusInfos = string.Format(Errors.ErrErreurControlesDMIechec, " ", s)
                            });
                        }

                    }

                }
            }
            // On failure Data is the unchanged RSS input.
            if (status == false)
            {
                return await Task.FromResult(new VerifStatus()
                {
                    IsItOK = false,
                    Type = "MSRSS",
                    Id = Rawdata.Id,
                    UidTraitement = Rawdata.UidTraitement,
                    UidDossier = Rawdata.UidDossier,
                    UidRecord = Rawdata.UidRecord,
                    Errors = erreurs,
                    Data = Rawdata.Rss.ToList()
                }).ConfigureAwait(false);
            }
            // Skips the first 36 characters of the generated output; characters 9 to 11 of what is
            // left give the stay's action code, which chooses the switch branch.
            string enteteSejour = _rsagen.RsaOut.ToString().Substring(36);
            string sejAnnul = enteteSejour.Substring(9, 3);

            string listRssAvecFinesse;
            switch (sejAnnul)
            {
                case RssMessage.VALIDATION_MSRSS:
                    // Replaces the character at index 107 of the header with 1 or 0 from
                    // TopMaisnais, then appends Legout, a semicolon and Difout. For a
                    // 165-character header, characters 0–106 are kept, the flag is inserted, and
                    // characters 108–164 follow.
                    listRssAvecFinesse = $@"{enteteSejour.Substring(0, 107)}{(Rawdata.TopMaisnais ? 1 : 0)}{enteteSejour.Substring(108)}{_rsagen.Legout.ToString()};{_rsagen.Difout}";

                    break;
                case RssMessage.ANNULATION_MSRSS:
                    listRssAvecFinesse = $@"{enteteSejour.Substring(0, 107)}{(Rawdata.TopMaisnais ? 1 : 0)}{enteteSejour.Substring(108)}{_rsagen.Legout.ToString()};{_rsagen.Difout}";

                    break;
                case RssMessage.MODIFICATION_MSRSS:
                    listRssAvecFinesse = $@"{enteteSejour.Substring(0, 107)}{(Rawdata.TopMaisnais ? 1 : 0)}{enteteSejour.Substring(108)}{_rsagen.Legout.ToString()};{_rsagen.Difout}";

                    break;
                // Any action code other than validation, cancellation or modification ends Run
                // with an exception rather than a VerifStatus.
                default:
                    throw new NotImplementedException();
            }
            // The rebuilt header comes first, followed by every original RSS line.
            List<string> newRssList = new List<string>() { listRssAvecFinesse };
            newRssList.AddRange(Rawdata.Rss.ToList());
            // Errors is null rather than empty when no DMI entries were added.
            return await Task.FromResult(new VerifStatus()
            {
                IsItOK = true,
                Type = "MSRSS",
                Id = Rawdata.Id,
                UidTraitement = Rawdata.UidTraitement,
                UidDossier = Rawdata.UidDossier,
                UidRecord = Rawdata.UidRecord,
                Errors = erreurs.Count() > 0 ? erreurs : null,
                Data = newRssList
            }).ConfigureAwait(false);

        }

    }
}
