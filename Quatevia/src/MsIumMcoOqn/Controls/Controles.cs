/*
 * Validates one hospital unit authorization record held in Data against format rules and against
 * reference entries read from the cache. Every failed check adds an Error and the checks keep
 * going, so one run reports all problems at once. Some checks also clear a flag that gates a later
 * check that depends on them: year and FINESS gate the geographic FINESS lookup, and authorization
 * type and mode gate the mode compatibility check. Callers must set Data, and Rawdata for the
 * failure path, before calling Run. The result carries either one rebuilt output line or the raw
 * input line.
 */
using CacheManager.Core;
using Microsoft.Extensions.Configuration;
using MsIumMcoOqn.Domaine;
using Polly;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Serialization;
using MsIumMcoOqn.Params;
using SharedCommon;
using Newtonsoft.Json;
using SharedIumMcoOqn.Messages;

namespace MsIumMcoOqn.Controls
{
    public class Controles
    {
        #region Variables

        /// <summary>
        /// Supplies FinessRef and TypeUMRef entries, each read by value within a named cache
        /// region.
        /// </summary>
        private readonly ICacheManager<Object> _cache;

        #region Properties

        /// <summary>
        /// Parsed record under validation; Run reads it without checking for null.
        /// </summary>
        private HospitalAuthorizationPublication _data;
        public HospitalAuthorizationPublication Data { get => _data; set => _data = value; }
        /// <summary>
        /// Only read when validation fails, so its raw line can be returned unchanged.
        /// </summary>
        private FicIumMcoOqnRaw _rawdata;
        public FicIumMcoOqnRaw Rawdata { get => _rawdata; set => _rawdata = value; }

        #endregion

        #endregion

        #region Constructeurs

        public Controles(ICacheManager<Object> cache) : base()
        {
            _cache = cache;
        }


        #endregion

        #region Methodes

        /// <summary>
        /// Runs synchronously from start to finish; the await only unwraps an already completed
        /// Task.FromResult.
        /// </summary>
        public async Task<VerifStatus> Run()
        {
            List<Error> erreurs = new List<Error>();

            // Any failed check clears this flag; the per-check flags below only decide whether
            // dependent checks run.
            bool golbalControleValid = true;
            bool ControlAnnee = true;
            bool ControlFiness = true;
            bool ControlTypeAutorisation = true;
            bool ControlModeHospit = true;

            // Stays null when the type is blank or not found in the cache.
            TypeUMRef autorisation = null;

            // Starts as the input mode and may be replaced by the only mode the authorization
            // allows.
            string modeHospit=string.Empty;

            // NumUM must be non-null, because Trim is called on it; a blank value or a pattern
            // mismatch raises the 618 error constants.
            if (Data.Data.NumUM.Trim() == string.Empty || !Regex.IsMatch(Data.Data.NumUM.Trim(), ConstantesUmRef.formatnumum))
            {
                golbalControleValid = false;
                erreurs.Add(new Error()
                {
                    Type = ConstantesUmRef.TypeErreur,
                    Code = ConstantesUmRef.BdfCode618,
                    Message = ConstantesUmRef.BdfMessage618,
                    PlusInfos = $"{ConstantesUmRef.BdfPlusInfos618}{Data.Data.NumUM}{ConstantesUmRef.Guillement}"
                });
            }
            // A bad year also clears ControlAnnee, which skips the geographic FINESS check below.
            if (!Regex.IsMatch(Data.Annee, ConstantesUmRef.FormatDateAnnee))
            {
                ControlAnnee = false;
                golbalControleValid = false;
                erreurs.Add(new Error()
                {
                    Type = ConstantesUmRef.TypeErreur,
                    Code = ConstantesUmRef.BdaCode601,
                    Message = ConstantesUmRef.BdaMessage601,
                    PlusInfos = $"{ConstantesUmRef.BdaPlusInfos601}{Data.Annee}{ConstantesUmRef.Guillement}"
                });
            }
            // A missing cache entry gives null, which clears ControlFiness so the list below is
            // never dereferenced.
            FinessRef finessRef = (FinessRef)_cache.Get(Data.FinessEpmsi,ConstantesUmRef.CachekeyFiness);
            if (finessRef == null)
            {
                ControlFiness = false;
                golbalControleValid = false;
                erreurs.Add(new Error()
                {
                    Type = ConstantesUmRef.TypeErreur,
                    Code = ConstantesUmRef.BdaCode602,
                    Message = ConstantesUmRef.BdaMessage602,
                    PlusInfos = $"{ConstantesUmRef.BdaPlusInfos602}{Data.FinessEpmsi}{ConstantesUmRef.BdaPlusInfos603}"
                });
			}
            // The && stops before finessRef is used when it is null. The check needs at least one
            // FinessInfos entry whose Mco value is valid and whose year and geographic FINESS
            // match the record; an entry for another year does not count.
            if(ControlAnnee & ControlFiness && finessRef.listFinessInfos.Where(c => c.Mco == ConstantesUmRef.ValideMco && c.Annee == Data.Annee && c.FinessGeo == Data.Data.FinessGeo).Count() ==0)
            {
                golbalControleValid = false;
                erreurs.Add(new Error()
                {
                    Type = ConstantesUmRef.TypeErreur,
                    Code = ConstantesUmRef.BdaCode613,
                    Message = ConstantesUmRef.BdaMessage613,
                    PlusInfos = $"{ConstantesUmRef.BdaPlusInfos611}{Data.Data.FinessGeo}{ConstantesUmRef.BdaPlusInfos612}{Data.FinessEpmsi}{ConstantesUmRef.BdaPlusInfos613}{Data.Annee}{ConstantesUmRef.Guillement}"
                });
			}
            // Blank type raises the 606 constants; a non-blank type missing from the cache raises
            // 605.
            if(Data.Data.TypeAutorisation.Trim() != string.Empty)
            {
                autorisation = (TypeUMRef)_cache.Get(Data.Data.TypeAutorisation.Trim(), ConstantesUmRef.CachekeyTypeUMRef);
                if (autorisation == null)
                {
                    ControlTypeAutorisation = false;
                    golbalControleValid = false;
                    erreurs.Add(new Error()
                    {
                        Type = ConstantesUmRef.TypeErreur,
                        Code = ConstantesUmRef.BdaCode605,
                        Message = ConstantesUmRef.BdaMessage605,
                        PlusInfos = $"{ConstantesUmRef.BdaPlusInfos614}{Data.Data.TypeAutorisation}{ConstantesUmRef.BdaPlusInfos615}",
                    }); 
                }

            }
            else
            {
                ControlTypeAutorisation = false;
                golbalControleValid = false;
				erreurs.Add(new Error()
                {
                    Type = ConstantesUmRef.TypeErreur,
                    Code = ConstantesUmRef.BdaCode606,
                    Message = ConstantesUmRef.BdaMessage616,
                    PlusInfos = ConstantesUmRef.BdaMessage616
                });
            }
            // Only the format is checked, using invariant culture and the exact file date format;
            // the parsed date is not used.
            if (!DateTime.TryParseExact(Data.Data.DateEffet, ConstantesUmRef.FormatDateFichier, System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime resultdate))
            {
                golbalControleValid = false;
                erreurs.Add(new Error()
                {
                    Type = ConstantesUmRef.TypeErreur,
                    Code = ConstantesUmRef.BdaCode607,
                    Message = ConstantesUmRef.BdaMessage607,
                    PlusInfos = $"{ConstantesUmRef.BdaPlusInfos704}{Data.Data.DateEffet}{ConstantesUmRef.BdaPlusInfos617}"
                });
            }
			// The bed count is optional: null or empty skips the check, and anything else must
			// parse to an integer from 0 to 999 inclusive, so "1000", "-1" and "abc" all fail.
			if (!String.IsNullOrEmpty(Data.Data.NbLits))
			{
				if (!int.TryParse(Data.Data.NbLits, out int nbLit) || nbLit > 999 || nbLit < 0)
				{
					golbalControleValid = false;
					erreurs.Add(new Error()
					{
						Type = ConstantesUmRef.TypeErreur,
						Code = ConstantesUmRef.BdaCode608,
						Message = ConstantesUmRef.BdaMessage608,
						PlusInfos = $"{ConstantesUmRef.BdaPlusInfos618}{Data.Data.NbLits}{ConstantesUmRef.BdaPlusInfos619}"
					});
				}
			}
			// Membership is exact and case-sensitive, with no trimming of the input mode.
			List<string> modeshospit = new List<string> { ConstantesUmRef.HOP,ConstantesUmRef.HOPX, ConstantesUmRef.AMB };
			if (!modeshospit.Contains(Data.Data.ModeHospit))
			{
				ControlModeHospit= false;
                golbalControleValid = false;
                erreurs.Add(new Error()
				{
					Type = ConstantesUmRef.TypeErreur,
					Code = ConstantesUmRef.BdaCode610,
					Message = ConstantesUmRef.BdaMessage610,
					PlusInfos = $"{ConstantesUmRef.BdaPlusInfos620}{Data.Data.ModeHospit}{ConstantesUmRef.BdaPlusInfos621}{string.Join(ConstantesUmRef.virguleSep, modeshospit)}{ConstantesUmRef.Guillement}"
				});
			}
            modeHospit = Data.Data.ModeHospit;
            // Both flags true means the type was found, so autorisation is non-null at this point.
            if (ControlModeHospit & ControlTypeAutorisation)
            {
                // The semicolon-separated list is split so the mode must match one item exactly.
                if(autorisation!=null && !autorisation.ListeModesHospit.Split(ConstantesUmRef.PointVirgule).Contains(Data.Data.ModeHospit))
                {
                    string[] modehospits = autorisation.ListeModesHospit.Split(ConstantesUmRef.PointVirgule);
                    // If the authorization allows a single mode, that mode replaces the input in
                    // the output line. With several allowed modes the input is kept. Neither
                    // branch clears golbalControleValid, so the record can still succeed and carry
                    // these errors.
                    if (modehospits.Length==1 )
                    {
                        erreurs.Add(new Error()
                        {
                            Type = ConstantesUmRef.TypeErreur,
                            Code = ConstantesUmRef.BdvCode611,
                            Message = ConstantesUmRef.BdvMessage611,
                            PlusInfos = $"{ConstantesUmRef.BdvPlusInfos612}{Data.Data.ModeHospit}{ConstantesUmRef.BdvPlusInfos613}{modehospits[0]}{ConstantesUmRef.BdvPlusInfos614}{Data.Data.TypeAutorisation}{ConstantesUmRef.Guillement}"
                        });
                        modeHospit = modehospits[0];
                    }
					else
					{
                        erreurs.Add(new Error()
                        {
                            Type = ConstantesUmRef.TypeErreur,
                            Code = ConstantesUmRef.BdvCode615,
                            Message = ConstantesUmRef.BdvMessage615,
                            PlusInfos = $"{ConstantesUmRef.BdaPlusInfos620}{Data.Data.ModeHospit}{ConstantesUmRef.BdvPlusInfos623}{Data.Data.TypeAutorisation}{ConstantesUmRef.Guillement}"
						});
					}
				}
			}
            if (golbalControleValid)
            {
                // Success still returns any errors collected, and Type is still set to the error
                // type. The output is one string made of the fields joined without separators;
                // PadLeft(1) leaves a non-empty mode unchanged and would turn an empty one into a
                // single space.
                var taskVerifStsSucceed = Task.FromResult(new VerifStatus()
                {
                    IsItOK = true,
                    Type = ConstantesUmRef.TypeErreur,
                    Id = Data.Id,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = erreurs,
                    Data = new List<string>() { Data.Data.FinessGeo + Data.Data.NumUM + Data.Data.TypeAutorisation + modeHospit.PadLeft(1) + Data.Data.DateEffet + Data.Data.NbLits }
                }).ConfigureAwait(false);
                return (await taskVerifStsSucceed);
            }
            else
            {
                // Failure returns the raw input line unchanged instead of a rebuilt one.
                var taskVerifStsFailed = Task.FromResult(new VerifStatus()
                {
                    IsItOK = false,
                    Type = ConstantesUmRef.TypeErreur,
                    Id = Data.Id,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = erreurs,
                    Data = new List<string>() { Rawdata.RawData }
                
        }).ConfigureAwait(false);
                return (await taskVerifStsFailed);
            }


        }
        #endregion
    }
}
