/*
 * Validates three fields of one published record with regular expressions and turns the record
 * into a verification status for the ControleCoherence check. Data and Rawdata must be assigned
 * before Run is called, since Run reads both and the constructor only stores the cache. Each
 * failed pattern adds an Error whose PlusInfos joins the field name, its received value and a
 * format text. On the success branch the three field values are packed, after a month-and-year
 * prefix, into a single output string; on the other branch the raw input line is returned
 * untouched.
 */
using CacheManager.Core;
using SharedCommon;
using SharedIvgMcoDgf;
using SharedIvgMcoDgf.Messages;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace MsIvgMcoDgf.Controls
{
    public class Controles
    {
        private readonly ICacheManager<object> cache;
        private FichCompIvgMcoDgfPub _Data;
        private FichCompIvgMcoDgfRaw _Rawdata;

        public FichCompIvgMcoDgfPub Data
        {
            get
            {
                return _Data;
            }

            set
            {
                _Data = value;
            }
        }

        public FichCompIvgMcoDgfRaw Rawdata
        {
            get
            {
                return _Rawdata;
            }

            set
            {
                _Rawdata = value;
            }
        }


        public Controles(ICacheManager<object> cache)
        {
            this.cache = cache;
        }

        /// <summary>
        /// Completes synchronously, as it awaits nothing. A null Data or Data.Data, or a null field
        /// value passed to Regex.IsMatch, throws instead of producing an Error.
        /// </summary>
        public async Task<VerifStatus> Run()
        {
            List<Error> lError = new List<Error>();
            int IsValid = 1;
            if (!Regex.IsMatch(Data.Data.NbIvgAnter, SharedIvgMcoDgf.Ressources.RegEx.Entier2))
            {
                lError.Add(new Error { Type = SharedIvgMcoDgf.Ressources.Res.ControleCoherence, Code = SharedIvgMcoDgf.Ressources.Errors.NombreIvg, Message = SharedIvgMcoDgf.Ressources.Errors_Libelle.NombreIvg, PlusInfos = "NombreIvg=" + Data.Data.NbIvgAnter + " : " + SharedIvgMcoDgf.Ressources.Errors_Format.Entier2 });
            }
            if (!Regex.IsMatch(Data.Data.AnneeDernIvg, SharedIvgMcoDgf.Ressources.RegEx.Annee))
            {
                lError.Add(new Error { Type = SharedIvgMcoDgf.Ressources.Res.ControleCoherence, Code = SharedIvgMcoDgf.Ressources.Errors.AnneeIvgPrecedent, Message = SharedIvgMcoDgf.Ressources.Errors_Libelle.AnneeIvgPrecedent, PlusInfos = "AnneeIvgPrecedent=" + Data.Data.AnneeDernIvg + " : " + SharedIvgMcoDgf.Ressources.Errors_Format.Entier2 });
            }
            if (!Regex.IsMatch(Data.Data.NbNaisVivAnter, SharedIvgMcoDgf.Ressources.RegEx.Entier2))
            {
                lError.Add(new Error { Type = SharedIvgMcoDgf.Ressources.Res.ControleCoherence, Code = SharedIvgMcoDgf.Ressources.Errors.NbEnfantVivant, Message = SharedIvgMcoDgf.Ressources.Errors_Libelle.NbEnfantVivant, PlusInfos = "NbEnfantVivant=" + Data.Data.NbNaisVivAnter + " : " + SharedIvgMcoDgf.Ressources.Errors_Format.Entier2 });
            }

            if (IsValid==1)
            {
                VerifStatus vStatus = new VerifStatus
                {
                    IsItOK = true,
                    Type = SharedIvgMcoDgf.Ressources.Res.ControleCoherence,
                    Id = Data.Id,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = lError
                };

                // Starts with the month padded to two digits, then the year padded to four, both
                // from Rawdata.DateEntree; for example, month 3 of year 987 gives "030987". The
                // three fields follow as received, then 30 trailing spaces.
                List<string> prefix = new List<string> {
                    Rawdata.DateEntree.Month.ToString().PadLeft(2,'0') + Rawdata.DateEntree.Year.ToString().PadLeft(4,'0')+
                    Data.Data.NbIvgAnter + Data.Data.AnneeDernIvg + Data.Data.NbNaisVivAnter + string.Empty.PadLeft(30)
                };

                vStatus.Data = prefix;
                return vStatus;
            }
            else
            {
                // The failure result keeps the original input line from Rawdata in place of a
                // rebuilt one, next to the collected errors.
                return new VerifStatus
                {
                    IsItOK = false,
                    Type = SharedIvgMcoDgf.Ressources.Res.ControleCoherence,
                    Id = Data.Id,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = lError,
                    Data = new List<string> { Rawdata.RawData }
                };
            }

        }
    }
}
