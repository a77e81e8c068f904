/*
 * Checks one IUM record before it is accepted. The caller sets Data, Rawdata and Fusion, then
 * calls Run, which checks the unit number, the year, the FINESS codes against the cache, the
 * authorisation type, the effect date, the bed count and the hospitalisation mode. Each failed
 * check adds an Error, but only some of them clear the status flag; the others stay as warnings.
 * On success Run returns the fields joined into one string, with the mode possibly replaced. On
 * failure it returns the raw line unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Common;
using MsIumLamdaMcoDgf.Domaine;
using SharedCommon;
using SharedIumMcoDgf.Messages;

namespace MsIumLamdaMcoDgf.Controls
{
    public class Controles
    {
        /// <summary>
        /// Referential cache read by key plus region name; the regions used here are the
        /// referential table and the TypeUM table.
        /// </summary>
        private readonly CacheManager.Core.ICacheManager<object> _cache;

        public PublicFileMessage Data { get; set; }
        public FicIumMcoDgfRaw Rawdata { get; set; }
        /// <summary>
        /// When true, the check that FinessGeo belongs to FinessEpmsi is skipped.
        /// </summary>
        public Boolean Fusion { get; set; }

        public Controles(CacheManager.Core.ICacheManager<object> cache)
        {
            _cache = cache;
        }

        /// <summary>
        /// Lance les contrôles spécifiques pour le flux IUM
        /// </summary>
        public async Task<VerifStatus> Run()
        {
            // Only status decides acceptance; the other flags just gate later checks that need an
            // earlier value to be valid.
            List<Error> Errors = new List<Error>();
            Boolean status = true;
            Boolean anneeOk = true;
            Boolean finessOk = true;
            Boolean typeAutorisationOk = true;
            Boolean modeHospitOk = true;
            // A blank unit number, or one that does not match Definition.num_um, rejects the
            // record with code 103.
            if (Data.Data.NumUM.Trim() == "" || !System.Text.RegularExpressions.Regex.IsMatch(Data.Data.NumUM.Trim(), Definition.num_um))
            {
                status = false;
                Errors.Add(new Error { Type = "ium", Code = "103", Message = "NumUM n'est pas correct", PlusInfos = "\"" + Data.Data.NumUM + "\" ne correspond pas à la rubrique", });
            }

            /* Contrôles d'année */
            if (!Regex.IsMatch(Data.Annee, Definition.SignedYear))
            {
                anneeOk = false;
                status = false;
                Errors.Add(new Error { Type = "ium", Code = "205", Message = "Annee n'est pas correct", PlusInfos = @"""" + Data.Annee + @""" n'a pas le format d'une année : yyyy attendu. Exemple: ""2022"" au lieu de ""22""", });
            }

            /* Contrôles d'Existence et consitence du finess */
            // Contrôle de l'existence du finess EPSM
            FinessRef finessEpmsi = (FinessRef)_cache.Get(Data.FinessEpmsi, Definition.Tables.Referentials.Name);
            // An unknown FinessEpmsi adds error 206 but leaves status true, so the record can
            // still be accepted.
            if (finessEpmsi == null)
            {
                finessOk = false;
                Errors.Add(new Error { Type = "ium", Code = "206", Message = "FinessEpmsi n'est pas référencé", PlusInfos = "FinessEpmsi \"" + Data.FinessEpmsi + "\" n'est pas un FinessJuridique référencé dans FINESS", });
            }

            // Passes if at least one FINESS entry has MCO activity "1", the same year and the same
            // FinessGeo. It runs only after the year and FinessEpmsi are valid and Fusion is off,
            // and its error 207 does not reject the record.
            if (anneeOk && finessOk && !Fusion && finessEpmsi.listFinessInfos.Where(c => c.McoActivity == "1" && c.Annee == Data.Annee && c.FinessGeo == Data.Data.FinessGeo).Count() == 0)
            {
                Errors.Add(new Error { Type = "ium", Code = "207", Message = "FinessGéo n'est pas correct", PlusInfos = "FinessGéo \"" + Data.Data.FinessGeo + "\" n'est pas un FinessGéo valide pour la FinessEpmsi \"" + Data.FinessEpmsi + "\" à l'année \"" + Data.Annee + "\"" });
            }

            /* Contrôles Référentiels */
            TypeUMRef typeAutorisation = null;
            string sModeHospit = string.Empty;

            // A non-blank type must exist in the TypeUM table, else error 501; a blank type gives
            // error 210. Both reject the record and turn off the mode-versus-type check below.
            if (Data.Data.TypeAutorisation.Trim() != "")
            {
                typeAutorisation = (TypeUMRef)_cache.Get(Data.Data.TypeAutorisation.Trim(), Definition.Tables.TypeUM.Name);
                if (typeAutorisation == null)
                {
                    typeAutorisationOk = false;
                    status = false;
                    Errors.Add(new Error { Type = "ium", Code = "501", Message = "TypeAutorisation n'est pas dans la liste des TypeUM", PlusInfos = "TypeAutorisation \"" + Data.Data.TypeAutorisation + "\" n'est pas une valeur autorisée" });
                }
            }
            else
            {
                typeAutorisationOk = false;
                status = false;
                Errors.Add(new Error { Type = "ium", Code = "210", Message = "TypeAutorisation à vide", PlusInfos = "TypeAutorisation à vide" });
            }

            /* Contrôles de valeurs */
            DateTime myDate;
            // Exact parse with the invariant culture, so a date that differs from
            // Definition.DateFormat, even by a missing leading zero, fails.
            if (!DateTime.TryParseExact(Data.Data.DateEffet, Definition.DateFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out myDate))
            {
                status = false;
                Errors.Add(new Error { Type = "ium", Code = "207", Message = "DateEffet n'a pas une valeur valide", PlusInfos = "\"" + Data.Data.DateEffet + "\" n'est pas une date au format \"dd/mm/yyyy\", (ex:\"20/01/2016\" et non \"20/1/2016\")" });
            }

            // A null or empty bed count is allowed; otherwise it must parse as an integer from 0
            // to 999, so "12" passes while "1000", "-1" or "abc" give error 401.
            if (!String.IsNullOrEmpty(Data.Data.NbLits))
            {
                int iNbLits;
                if (!int.TryParse(Data.Data.NbLits, out iNbLits) || (iNbLits > 999 || iNbLits < 0))
                {
                    status = false;
                    Errors.Add(new Error { Type = "ium", Code = "401", Message = "NbLits doit être un nombre entier (0->999)", PlusInfos = "\"" + Data.Data.NbLits + "\" n'est pas un nombre entier dans l'intervalle 0 -> 999" });
                }
            }

            List<string> ListeModesHospit = new List<string>() { "1", "2", "4" };
            // Only "1", "2" or "4" pass; any other value rejects the record and skips the
            // mode-versus-type check.
            if (!ListeModesHospit.Contains(Data.Data.ModeHospit))
            {
                modeHospitOk = false;
                status = false;
                Errors.Add(new Error { Type = "ium", Code = "204", Message = "ModeHospit n'a pas une valeur valide", PlusInfos = "\"" + Data.Data.ModeHospit + "\" n'est pas une valeur valide que l'on trouve dans la liste: " + string.Join(",", ListeModesHospit) + " .\"0\" pour chir \"1\" pour MCO.  Exemple: \"1\"" });
            }

            // Holds the mode written to the output; the check below may replace it.
            sModeHospit = Data.Data.ModeHospit;
            if (modeHospitOk && typeAutorisationOk)
            {
                // The type lists its accepted modes separated by ';'. With list "2" and mode "1",
                // error 208 is added and the mode becomes "2". With "1;2" and mode "4", error 208
                // is added but "4" is kept. Neither case rejects the record.
                if (typeAutorisation == null || !typeAutorisation.ListeModesHospit.Split(';').Contains(Data.Data.ModeHospit))
                {
                    string[] listeModeHospit = typeAutorisation.ListeModesHospit.Split(';');
                    if (listeModeHospit.Length == 1)
                    {
                        Errors.Add(new Error { Type = "ium", Code = "208", Message = "ModeHospit n'est pas accepté dans TypeAutorisation", PlusInfos = "ModeHospit \"" + Data.Data.ModeHospit + "\" n'est pas accepté, remplacé par \"" + listeModeHospit[0] + "\" seule valeur acceptée dans TypeAutorisation \"" + Data.Data.TypeAutorisation + "\"" });
                        sModeHospit = listeModeHospit[0];
                    }
                    else
                    {
                        Errors.Add(new Error { Type = "ium", Code = "208", Message = "ModeHospit n'est pas accepté", PlusInfos = "\"" + Data.Data.ModeHospit + "\" n'est pas accepté dans TypeAutorisation \"" + Data.Data.TypeAutorisation + "\"" });
                    }
                }
            }

            // Task.FromResult makes both branches complete synchronously despite the async
            // signature.
            if (status)
            {
                // The accepted line joins FinessGeo, NumUM, TypeAutorisation, the possibly
                // replaced mode, DateEffet and NbLits with no separators; Errors still carries any
                // warnings.
                return await Task.FromResult(new VerifStatus()
                {
                    IsItOK = true,
                    Type = "ium",
                    Id = Data.Id,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = Errors,
                    Data = new List<string>() {
                        Data.Data.FinessGeo
                        +Data.Data.NumUM
                        +Data.Data.TypeAutorisation
                        +sModeHospit.PadLeft(1)
                        +Data.Data.DateEffet
                        +Data.Data.NbLits }
                }).ConfigureAwait(false);

            }
            else
            {
                // A rejected record is passed on as its original raw text, together with the full
                // error list.
                return await Task.FromResult(new VerifStatus()
                {
                    IsItOK = false,
                    Type = "ium",
                    Id = Data.Id,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = Errors,
                    Data = new List<string>() { Rawdata.RawData }
                }).ConfigureAwait(false);
            }
        }

    }
}
