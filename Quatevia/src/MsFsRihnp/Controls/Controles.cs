/*
 * Validates one record held in Data against format rules and cache lookups, then reports the
 * outcome as a VerifStatus that also carries the raw line from Rawdata. The checks do not stop at
 * the first failure: each failed check appends its own coded Error, so one call can report several
 * problems at once. The FINESS check and the Code check read reference objects from the injected
 * cache. The Code lookup also supplies the validity dates for the final period check. Both Data
 * and Rawdata must be assigned before Run is called.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CacheManager.Core;
using MsFsRihnp.Domaine;
using SharedCommon;
using SharedFsRihnp.Messages;

namespace MsFsRihnp.Controls
{
    public class Controles{
        /// <summary>
        /// The cache is used in two regions: FINESS entries keyed by FinessEpmsi, and producer
        /// entries keyed by Code in the "fichierRihnpData" region.
        /// </summary>
        private readonly ICacheManager<object> _cache;

        /// <summary>
        /// Run dereferences both working objects without null checks, so they must be set through
        /// Data and Rawdata first.
        /// </summary>
        private FichsupRihnpPub _dataWk;
        private FichsupRihnpRaw _datarawWk;
        
        
        public Controles(ICacheManager<object> cache) : base(){
            _cache = cache;
        }

        public FichsupRihnpPub Data
        {
            get => _dataWk;
            set => _dataWk = value;
        }

        public FichsupRihnpRaw Rawdata
         {
             get => _datarawWk;
             set => _datarawWk = value;
         }


        /// <summary>
        /// Checks run in a fixed order and each adds at most one Error, coded from 215009 to
        /// 215019; okW ends false if any check failed.
        /// </summary>
        public async Task<VerifStatus> Run()
        {


            var errors = new List<Error>();

            var okW = true;

            // These flags track only the checks that the later date-range test depends on, while
            // okW carries the overall result.
            var okWanneeType = true;
            var okWfinessJuri = true;

            var okWperiode = true;
            

            // This stays null unless the Code lookup succeeds; okWfinessJuri is true only in that
            // case, which is what makes the later producteur! dereference hold.
            RihnLcProducteurMcoDgfRef? producteur = null;


            /* ANNEE */
            if (!Regex.IsMatch(_dataWk.Data.Annee, @"^\d{4}$")) // 4 chiffres
            {
                okWanneeType = false;
                okW = false;

                errors.Add(new Error()
                {
                    Type = ErrorType.Error,
                    Code = "215009",
                    Message = "Année incomplet ou erroné",
                    PlusInfos = "L\'année { Annee : " + _dataWk.Data.Annee + " } doit contenir 4 (quatre) chiffres obligatoirement"
                });
            }


            /* PERIODE */
            if (!Regex.IsMatch(_dataWk.Data.Periode, @"^\d{2}$")) // 2 chiffres
            {
                okWperiode = false;
                okW = false;

                errors.Add(new Error()
                {
                    Type = ErrorType.Error,
                    Code = "215010",
                    Message = "Période incomplet ou erroné",
                    PlusInfos = "La période { Periode : " + _dataWk.Data.Periode + " } doit contenir 2 (deux) chiffres obligatoirement"
                });
            }


            /* ANNE + PERIODE = PERIODE */
            var periode = _dataWk.IdPeriode.Split('-');

            // IdPeriode must contain a '-' so that periode[1] exists, e.g. "2023-04" gives "2023"
            // and "04"; the comparison is on exact strings, so "4" does not match "04".
            if (_dataWk.Data.Annee != periode[0] || _dataWk.Data.Periode != periode[1])
            {
                okW = false;

                errors.Add(new Error()
                {
                    Type = ErrorType.Error,
                    Code = "215011",
                    Message = "Période/Année non cohérente par rapport au nom du fichier",
                    PlusInfos = "L\'année { Annee : " + _dataWk.Data.Annee + " } et/ou la période  { Periode : " + _dataWk.Data.Periode + " } diffère du nom du fichier { "+ _dataWk.IdPeriode+ " }"
                });
            }
            

           
           

           /* FINESS EPMSI */
            var finessGroup = (FinessRef?)_cache.Get(_dataWk.Data.FinessEpmsi, MsFsRihnpDomaineConstants.CACHE_REGION_FINESRS);
            // Only the presence of the entry matters here; the cached object is not read further.
            if (finessGroup == null)
            {
                okW = false;
                errors.Add(new Error()
                {
                    Type = ErrorType.Error,
                    Code = "215012",
                    Message = "{ FinessEpmsi } erroné !",
                    PlusInfos = "La valeur { FinessEpmsi : " + _dataWk.Data.FinessEpmsi + " } n\'est pas valide !"
                });
            }

           
           /* IDENTIFIANT BENEFICIAIRE */
            if (!Regex.IsMatch(_dataWk.Data.IdentBeneficiaire.Trim(), @"^[a-zA-Z0-9]{1,20}$"))
            {
                // The value is trimmed before matching, so surrounding spaces pass, but the
                // content must be 1 to 20 ASCII letters or digits.
                okW = false;

                
                errors.Add(new Error()
                {
                    Type = ErrorType.Error,
                    Code = "215013",
                    Message = "Identifiant bénéficiaire erroné",
                    PlusInfos = "L\'identifiant unique du bénéficiaire { IdentBeneficiaire : " + _dataWk.Data.IdentBeneficiaire + " } est erroné !" 
                });
            }



            /* CODE RIHNP */
            if (_dataWk.Data.Code.Trim() != string.Empty )
            {
                // Emptiness is tested on the trimmed Code, but the cache key is the untrimmed
                // value.
                producteur = (RihnLcProducteurMcoDgfRef?)_cache.Get(_dataWk.Data.Code, "fichierRihnpData");
                if (producteur == null)
                {
                    okWfinessJuri = false;
                    okW = false;
                    errors.Add(new Error()
                    {
                        Type = ErrorType.Error,
                        Code = "215014",
                        Message = "{ Code } erroné ou non valide",
                        PlusInfos = "Le code { Code : " + _dataWk.Data.Code + " } est erroné ou non valide"
                    });
                }
            }
            else
            {
                // A Code that is empty or only whitespace is reported as missing rather than as
                // invalid.
                okWfinessJuri = false;
                okW = false;
                errors.Add(new Error()
                {
                    Type = ErrorType.Error,
                    Code = "215015",
                    Message = "{ Code } NON RENSEIGNE !",
                    PlusInfos = "{ Code } NON RENSEIGNE !"
                });
            }


            
            
            // Convert.ToInt32 is reached only after okWperiode confirms two digits; a period of
            // "00" skips the range check entirely.
            if (okWperiode && okWanneeType && okWfinessJuri 
                && Convert.ToInt32(_dataWk.Data.Periode) != 0) //Périodes et années valides &  types valides & finessJuri valide & périodes non nulles
            {
                var an = Convert.ToInt32(_dataWk.Data.Annee);
                var mois = Convert.ToInt32(_dataWk.Data.Periode);
                // The month and zero-year tests run before new DateTime, so an invalid month or
                // year is rejected without an exception; e.g. Annee "2023" and Periode "04" give 1
                // April 2023, which passes only if it lies between DateDebut and DateFin, compared
                // by date alone.
                if (an == 0 || mois > 12 ||
                    new DateTime(an, mois, 1).Date < producteur!.DateDebut.Date ||
                    new DateTime(an, mois, 1).Date > producteur!.DateFin.Date)
                    {
                    okW = false;
                    errors.Add(new Error()
                    {
                        Type = ErrorType.Error,
                        Code = "215016",
                        Message = "Période/Année non cohérente !",
                        PlusInfos = "Le code { Code : " + _dataWk.Data.Code + " } n\'est pas valable pour la période { Periode : " + _dataWk.Data.Periode + " }  et l'année { Annee : " + _dataWk.Data.Annee + "}"
                    });
                }
            }






            /* NB_ACTRIH_REALISES */
            if (!Regex.IsMatch(_dataWk.Data.NbActesRealises, @"^[0-9]*$"))
            {
                // "^[0-9]*$" also matches the empty string, so a blank count passes; signs and
                // separators are rejected.
                okW = false;
                
                errors.Add(new Error()
                {
                    Type = ErrorType.Error,
                    Code = "215017",
                    Message = "Nombre d\'actes RIH réalisées non numérique",
                    PlusInfos = "La valeur { NbActesRealises : " + _dataWk.Data.NbActesRealises + " } doit être un nombre !"
                });
            }



            /* NB_ACTRIH_FACTURES */
            if (!Regex.IsMatch(_dataWk.Data.NbActesFactures, @"^[0-9]*$"))
            {
                okW = false;
                
                errors.Add(new Error()
                {
                    Type = ErrorType.Error,
                    Code = "215018",
                    Message = "Nombre d\'actes RIH factures non numérique",
                    PlusInfos = "La valeur { NbActesFactures : " + _dataWk.Data.NbActesFactures + " } doit être un nombre !"
                });
            }





            /* MONTANT_FACTURE */
            if (!Regex.IsMatch(_dataWk.Data.MontantFacture, @"^[0-9]*$"))
            {
                // Only whole ASCII digits are accepted, so an amount written with a decimal point
                // or comma fails.
                okW = false;
                
                errors.Add(new Error()
                {
                    Type = ErrorType.Error,
                    Code = "215019",
                    Message = "Montant facturé non numérique",
                    PlusInfos = "La valeur { MontantFacture : " + _dataWk.Data.MontantFacture + " } doit être un nombre !"
                });
            }





            // Type is Error in both outcomes, so callers must test IsItOK; the success status
            // carries no Errors list.
            if (okW)
            {
                // Task.FromResult wraps an already computed value, so the method does no real
                // asynchronous work.
                return await Task.FromResult(new VerifStatus()
                {
                    IsItOK = true,
                    Type = ErrorType.Error,
                    UidTraitement = _dataWk.UidTraitement,
                    UidDossier = _dataWk.UidDossier,
                    UidRecord = _dataWk.UidRecord,
                    Data = new List<string>(){_datarawWk.RawData},
                }).ConfigureAwait(false);
            }

            
            
            // The failure status returns every accumulated error together with the raw line for
            // reporting.
            return await Task.FromResult(new VerifStatus()
            {
                IsItOK = false,
                Type = ErrorType.Error,
                UidTraitement = _dataWk.UidTraitement,
                UidDossier = _dataWk.UidDossier,
                UidRecord = _dataWk.UidRecord,
                Errors = errors,
                Data = new List<string>(){_datarawWk.RawData},
            }).ConfigureAwait(false);
        }
    }
}
