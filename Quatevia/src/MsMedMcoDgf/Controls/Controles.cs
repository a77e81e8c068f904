/*
 * Validates one parsed drug-administration record against a reference entry taken from a shared
 * cache and, when it passes, rebuilds it as a fixed-width output line. A caller sets Data (and
 * Rawdata) and then awaits Run, which checks the administration date, the code length, the cached
 * entry and its validity period, the numeric fields, the validation flag, the indication and the
 * stay dates. Each failing check adds an Error to one list, but only some of them clear the
 * success flag. The returned VerifStatus carries every error plus either the formatted line or the
 * raw line unchanged.
 */
using CacheManager.Core;
using MsMedMcoDgf.Domaine;
using SharedCommon;
using SharedMedMcoDgf.Messages;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace MsMedMcoDgf.Controls
{
    /// <summary>
    /// Keeps no state besides the cache and the two record properties, so each Run call checks
    /// whatever record is currently assigned to Data.
    /// </summary>
    public class Controles
    {
        /// <summary>
        /// Reference entries are read by drug code from the "memory" region, so the cache must
        /// already hold RefMedMcoDgf objects under those keys.
        /// </summary>
        private readonly ICacheManager<object> _cache;
        /// <summary>
        /// Run reads the Data.Data fields, the stay dates and the identifiers from this record, so
        /// it must be set before Run.
        /// </summary>
        private FichCompMedMcoDgfPub data;
        /// <summary>
        /// Run reads this only when a blocking check fails, and then returns RawData as the output.
        /// </summary>
        private FichCompMedMcoDgfRaw rawdata;

        public FichCompMedMcoDgfPub Data
        {
            get { return data; }
            set { data = value; }
        }

        public FichCompMedMcoDgfRaw Rawdata
        {
            get { return rawdata; }
            set { rawdata = value; }
        }

        public Controles(ICacheManager<object> cache)
        {
            _cache = cache;
        }

        /// <summary>
        /// Runs every check in a fixed order without stopping at the first failure, so one call can
        /// report several errors; later checks rely on flags set by earlier ones.
        /// </summary>
        public async Task<VerifStatus> Run()
        {
            List<Error> listError = new List<Error>();
            // isItOk chooses between formatted and raw output, isItCheckable guards every use of
            // the reference entry, and dateOk guards every use of the parsed date.
            bool isItOk = true;
            bool isItCheckable = true;
            bool dateOk = true;

            // Keeps the default value when parsing fails, but it is then read only under dateOk or
            // isItOk, and both are false in that case.
            DateTime dateOk2 = new DateTime();
            // Expects exactly eight digits, day then month then year, with no separators; another
            // length or an impossible day makes TryParseExact return false instead of throwing.
            dateOk = DateTime.TryParseExact(this.Data.Data.DateAdministration, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateOk2);

            if (!dateOk)
            {
                isItOk = false;
                 
                listError.Add(new Error
                {
                    Type = MessageTypes.CMM,
                    Code = ErreurRejetsAS.DateError,
                    Message = "Problème sur la date",
                    PlusInfos = "La date d'administration " + this.Data.Data.DateAdministration + " n'est pas correcte"
                });
            }

            // Any length other than 7 or 13 also blocks the cache lookup and every later check
            // that needs the reference entry.
            if (this.Data.Data.Code.Length != 7 && this.Data.Data.Code.Length != 13)
            {
                isItOk = false;
                isItCheckable = false;

                listError.Add(new Error
                {
                    Type = MessageTypes.CMM,
                    Code = ErreurRejetsAS.UcdLengthError,
                    Message = "L'UCD n'est ni ucd7 ni ucd13",
                    PlusInfos = "La valeur d'UCD " + this.Data.Data.Code + " n'est ni une UCD7 ni une UCD 13"
                });
            }
            
            // Stays empty unless the entry is found, and it reaches the output only when isItOk is
            // true, which requires a found entry.
            string Ucd13 = "";
            RefMedMcoDgf refMedMco = null;
            if (isItCheckable)
            {
                // The input code is the cache key at either length, and the entry's Ucd13 is what
                // gets written, so a 7-character input still yields the Ucd13 value in the output.
                refMedMco = (RefMedMcoDgf)_cache.Get(this.Data.Data.Code, "memory");
                // A missing entry clears isItCheckable, so refMedMco is never dereferenced while
                // null in the later guarded blocks.
                if(refMedMco == null)
                {
                    Ucd13 = string.Empty;
                    isItOk = false;
                    isItCheckable = false;

                    listError.Add(new Error
                    {
                        Type = MessageTypes.CMM,
                        Code = ErreurRejetsAS.UcdReferentError,
                        Message = "L'UCD ne se trouve pas dans le référentiel",
                        PlusInfos = "La valeur d'UCD " + this.Data.Data.Code + " ne se trouve pas dans le ficher référentiel"
                    });
                }
                else
                {
                    Ucd13 = refMedMco.Ucd13;
                }
            }

            // Both bounds are inclusive: an administration exactly on DateDebut or on DateFin
            // passes.
            if (dateOk && isItCheckable) 
            {
                if (dateOk2.Date < refMedMco.DateDebut || dateOk2.Date > refMedMco.DateFin)
                {
                    
                    isItOk = false; 
                    
                    listError.Add(new Error
                    {
                        Type = MessageTypes.CMM,
                        Code = ErreurRejetsAS.RefMedOutOfDateError,
                        Message = "l'UCD n'est pas utilisable à la date de facturation",
                        PlusInfos = "La valeur d'UCD " + this.Data.Data.Code + " n'est pas utilisable à la date du " + this.Data.Data.DateAdministration
                    });
                }
            }
                        
            // Accepts only a non-empty run of digits, so signs, decimal separators, spaces and an
            // empty string all fail.
            if (!Regex.IsMatch(this.Data.Data.Quantite, "^\\d+$"))
            {
                isItOk = false;
                
                listError.Add(new Error
                {
                    Type = MessageTypes.CMM,
                    Code = ErreurRejetsAS.QuantiteError,
                    Message = "Format de la quantité incorrecte",
                    PlusInfos = "... " + this.Data.Data.Quantite + " n'est pas un format numérique"
                });
            }

            // Same rule for the unit price; like the quantity, it is copied into the output as
            // written, so its width in the line follows the input.
            if (!Regex.IsMatch(this.Data.Data.PrixUnitaireAchat, "^\\d+$"))
            {
                isItOk = false;
                
                listError.Add(new Error
                {
                    Type = MessageTypes.CMM,
                    Code = ErreurRejetsAS.PUPError,
                    Message = "Format du PUP incorrecte",
                    PlusInfos = this.Data.Data.PrixUnitaireAchat + " n'est pas un format numérique"
                });
            }
            
            // Must be exactly "1" or "2"; this error leaves isItOk unchanged, so the formatted
            // line can still be produced alongside it.
            if (!Regex.IsMatch(this.Data.Data.Validation, "^[12]$"))
            {
                
                listError.Add(new Error
                {
                    Type = MessageTypes.CMM,
                    Code = ErreurRejetsAS.ValidationError,
                    Message = "Format de la validation incorrecte",
                    PlusInfos = "La valeur de validation " + this.Data.Data.Validation + " est incorrecte"
                });
            }

            // Both messages share one error code: the first fires when no reference row carries
            // the indication at all, the second when rows exist but none covers the administration
            // date, both ends inclusive; neither clears isItOk.
            if (dateOk && isItCheckable) 
            {
                //inclusion dans l'ucd des indications
                if (refMedMco.listIndications.Where(c => c.Indication == Data.Data.Indication).Count() == 0)
                {
                    
                    listError.Add(new Error
                    {
                        Type = MessageTypes.CMM,
                        Code = ErreurRejetsAS.RefMedIndispoError,
                        Message = "L'UCD n'est pas inscrite avec l'indication dans le référentiel",
                        PlusInfos = "L'UCD " + this.Data.Data.Code + " n'est pas inscrite avec l'indication dans le référentiel"
                    });
                }
                else if (refMedMco.listIndications.Where(c => c.Indication == Data.Data.Indication
                                                       && dateOk2.Date >= c.DateDebut.Date
                                                       && dateOk2.Date <= c.DateFin.Date).Count() == 0)
                {
                    listError.Add(new Error
                    {
                        Type = MessageTypes.CMM,
                        Code = ErreurRejetsAS.RefMedIndispoError,
                        Message = "L'UCD n'est pas inscrite avec l'indication dans le référentiel à la bonne date",
                        PlusInfos = "L'indication " + this.Data.Data.Indication + " n'est pas inscrite pour l'UCD " + this.Data.Data.Code + " dans le référentiel à la date du " + this.Data.Data.DateAdministration
                    });
                }
            }            

            //conformité à la date d'administration
            if (isItOk)
            {
                // Reached only after every blocking check passed, so the date is valid; it
                // compares calendar days with the stay, inclusive at both ends, and reports
                // without clearing isItOk.
                if (dateOk2.Date < this.Data.DateEntree.Date || dateOk2.Date > this.Data.DateSortie.Date)
                {
                    listError.Add(new Error
                    {
                        Type = MessageTypes.CMM,
                        Code = ErreurRejetsAS.ConsistenceSejourError,
                        Message = "Administration en dehors du sèjour",
                        PlusInfos = "La date d'administration " + this.Data.Data.DateAdministration + " hors de la période " + this.Data.DateEntree.ToString("dd/MM/yyyy") + " - " + this.Data.DateSortie.ToString("dd/MM/yyyy")
                    });
                }
            }

            if (isItOk)
            {
                // Positional layout: 8 spaces, "000000", the Ucd13 value, quantity, price,
                // two-digit month, four-digit year, four-digit day count, the validation digit,
                // "0", the indication, then 18 spaces.
                List<string> data = new List<string>();

                // The day count is the whole days from DateEntree to the administration date,
                // clamped to 0..9999: an administration 4 days after entry gives "0004", and one
                // before entry gives "0000".
                data.Add(new string(' ', 8) +                                       //idmatrice
                    "0".PadLeft(6, '0') +                                           //nb_facturation
                    Ucd13 +                                                         //code ucd
                    this.Data.Data.Quantite +                                       //quantite
                    this.Data.Data.PrixUnitaireAchat +                              //prix unitaire
                    dateOk2.Month.ToString().PadLeft(2, '0') +                      //mois
                    dateOk2.Year.ToString().PadLeft(4, '0') +                       //année
                    Math.Min(Math.Max((dateOk2 - Data.DateEntree).Days, 0), 9999).ToString().PadLeft(4, '0') +  //nb_jours
                    this.Data.Data.Validation +                                     //validation
                    "0" +                                                           //code_erreur
                    this.Data.Data.Indication +                                     //indication
                    string.Empty.PadLeft(18));                                      //zones CMAP

                // Task.FromResult is already complete, so the await never suspends; errors from
                // non-blocking checks travel with the formatted line.
                return await Task.FromResult(new VerifStatus
                {
                    IsItOK = isItOk,
                    Type = MessageTypes.CMM,
                    Id = this.Data.Id,
                    UidTraitement = this.Data.UidTraitement,
                    UidDossier = this.Data.UidDossier,
                    UidRecord = this.Data.UidRecord,
                    Errors = listError,
                    Data = data
                }).ConfigureAwait(false);            
            }
            else
            {
                // On any blocking failure the raw input line replaces the formatted one, alongside
                // all collected errors.
                return await Task.FromResult(new VerifStatus
                {
                    IsItOK = isItOk,
                    Type = MessageTypes.CMM,
                    Id = this.Data.Id,
                    UidTraitement = this.Data.UidTraitement,
                    UidDossier = this.Data.UidDossier,
                    UidRecord = this.Data.UidRecord,
                    Errors = listError,
                    Data = new List<string> { Rawdata.RawData }
                }).ConfigureAwait(false);
            }
        }    
    }
}
