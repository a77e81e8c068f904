/*
 * Answers status queries and commands about year-period work for one finessData value and one set
 * of credentials. Each public method calls SetupProcesses, decodes encodeloginpwd into a
 * FinessUserPwd, and splits anneePeriode on '-' into a year and a period. It then forwards these
 * to transmissionsEPmsi, traitementEPmsi or validationEPmsi. The reply is mapped into a Swagger
 * model or a bool, with ChampsPmsi lowercased and Secteur picked from two StringTable entries by
 * comparing the lowercased statut to a third. Each method wraps its work in a catch-all handler
 * that returns a placeholder result or false instead of rethrowing.
 */
using System;
using System.Threading.Tasks;
using ApiTraitement.Models.Customized;
using Quatevia.Security.Cryptography;
using IO.Swagger.Models;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Quatevia.Druides.MiWig.API
{
    public sealed partial class DruidesApiControler : IDisposable
    {
        /// <summary>
        /// Hands the whole query to transmissionsEPmsi.GetTransmissionStatut and returns its reply
        /// unchanged. Unlike the traitement methods, it passes type, champs and statut without
        /// lowercasing them, and it builds its own TransmissionStatut only on failure.
        /// </summary>
        public async Task<IO.Swagger.Models.TransmissionStatut> GetEtatTransmission(string anneePeriode, string type, string encodeloginpwd, string finessData, string champs, string statut)
        {
            // 9999 and 0 are what the fallback result reports when decryption or parsing fails
            // before the year and period are assigned.
            int anneeM = 9999;
            int periodeM = 0;
            try
            {
                this.SetupProcesses();
                // Credentials go through DecryptString_AES with GetLabelText() as the second
                // argument, then Base64 decoding, then text decoding with this.encoding, then JSON
                // deserialization into FinessUserPwd. A failure at any stage ends in the catch
                // below.
                global::Druides.Models.FinessUserPwd finessUserPwd = JsonConvert.DeserializeObject<global::Druides.Models.FinessUserPwd>(this.encoding.GetString(Convert.FromBase64String(SecurityUtilsQuatevia.DecryptString_AES(encodeloginpwd, this.GetLabelText()))));
                // For example "7-2" gives anneeM 7 and periodeM 2, and extra segments as in
                // "7-2-9" are ignored. A value with no '-' throws IndexOutOfRangeException and a
                // non-numeric part throws FormatException, and both are caught below.
                string[] anneePeriodeArray = anneePeriode.Split('-');
                anneeM = Convert.ToInt32(anneePeriodeArray[0]);
                periodeM = Convert.ToInt32(anneePeriodeArray[1]);
                // ConfigureAwait(false) lets the continuation run without returning to the
                // caller's captured synchronization context.
                return await this.transmissionsEPmsi.GetTransmissionStatut(anneeM, periodeM, type, finessData, champs, statut, finessUserPwd.User, finessUserPwd.Password).ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception)
            {
                // anneeM and periodeM keep whatever was parsed before the exception, so a failure
                // inside the remote call still reports the requested year and period.
                return new TransmissionStatut
                {
                    ChampsPmsi = champs.ToLower(),
                    Secteur = ((statut.ToLower() == StringTable.StringLookup.Lookup(43758)) ? StringTable.StringLookup.Lookup(128302) : StringTable.StringLookup.Lookup(128322)),
                    Type = type,
                    Annee = anneeM,
                    Periode = periodeM,
                    Etat = string.Empty,
                    Libelle = string.Empty,
                    Dernieretrans = string.Empty,
                    Plusinfos = string.Empty
                };
            }
        }

        /// <summary>
        /// Reads the state of one processing job. It resolves a process type from type, champs and
        /// statut, queries traitementEPmsi for that type, and flattens the first reported state
        /// into a TraitementStatut.
        /// </summary>
        public async Task<IO.Swagger.Models.TraitementStatut> GetEtatTraitement(string anneePeriode, string type, string encodeloginpwd, string finessData, string champs, string statut)
        {
            int anneeM = 9999;
            int periodeM = 0;
            try
            {
                this.SetupProcesses();
                global::Druides.Models.FinessUserPwd finessUserPwd = JsonConvert.DeserializeObject<global::Druides.Models.FinessUserPwd>(this.encoding.GetString(Convert.FromBase64String(SecurityUtilsQuatevia.DecryptString_AES(encodeloginpwd, this.GetLabelText()))));
                string[] anneePeriodeArray = anneePeriode.Split('-');
                anneeM = Convert.ToInt32(anneePeriodeArray[0]);
                periodeM = Convert.ToInt32(anneePeriodeArray[1]);
                // When no process type matches, the service is never contacted and the result
                // below carries empty state fields.
                if (this.traitementEPmsi.TryGetProcessType(type, champs.ToLower(), statut.ToLower(), out var processType))
                {
                    // champs and statut are lowercased here, matching the form used for the
                    // process-type lookup.
                    ProcessStates processStates = await this.traitementEPmsi.ProcessStatesGet(anneeM, periodeM, finessData, champs.ToLower(), statut.ToLower(), finessUserPwd.User, finessUserPwd.Password, processType).ConfigureAwait(continueOnCapturedContext: false);
                    if (processStates != null)
                    {
                        // Only the first ProcessStatesList entry and its first related archive
                        // file are read. Etat is uppercased, and a missing list or null field
                        // becomes an empty string. TransmissionId is set only on this path; the
                        // other results leave it at its default.
                        return new TraitementStatut
                        {
                            Finess = finessData,
                            ChampsPmsi = champs.ToLower(),
                            Secteur = ((statut.ToLower() == StringTable.StringLookup.Lookup(43758)) ? StringTable.StringLookup.Lookup(128302) : StringTable.StringLookup.Lookup(128322)),
                            Type = type,
                            Annee = anneeM,
                            Periode = periodeM,
                            Etat = ((processStates.ProcessStatesList != null) ? (processStates.ProcessStatesList[0].State ?? string.Empty) : string.Empty).ToUpper(),
                            DerniereCommand = ((processStates.ProcessStatesList != null) ? (processStates.ProcessStatesList[0].LastCommandTime ?? string.Empty) : string.Empty),
                            DerniereCommandOK = ((processStates.ProcessStatesList != null) ? (processStates.ProcessStatesList[0].LastSuccesTime ?? string.Empty) : string.Empty),
                            TransmissionId = ((processStates.ProcessStatesList != null) ? ((processStates.ProcessStatesList[0].RelatedArchiveFilesList != null) ? (processStates.ProcessStatesList[0].RelatedArchiveFilesList[0].DruidesTransmissionId ?? string.Empty) : string.Empty) : string.Empty)
                        };
                    }
                    // A null reply from ProcessStatesGet gives the same empty-state shape as an
                    // unknown process type.
                    return new TraitementStatut
                    {
                        Finess = finessData,
                        ChampsPmsi = champs.ToLower(),
                        Secteur = ((statut.ToLower() == StringTable.StringLookup.Lookup(43758)) ? StringTable.StringLookup.Lookup(128302) : StringTable.StringLookup.Lookup(128322)),
                        Type = type,
                        Annee = anneeM,
                        Periode = periodeM,
                        Etat = string.Empty,
                        DerniereCommand = string.Empty,
                        DerniereCommandOK = string.Empty
                    };
                }
                return new TraitementStatut
                {
                    Finess = finessData,
                    ChampsPmsi = champs.ToLower(),
                    Secteur = ((statut.ToLower() == StringTable.StringLookup.Lookup(43758)) ? StringTable.StringLookup.Lookup(128302) : StringTable.StringLookup.Lookup(128322)),
                    Type = type,
                    Annee = anneeM,
                    Periode = periodeM,
                    Etat = string.Empty,
                    DerniereCommand = string.Empty,
                    DerniereCommandOK = string.Empty
                };
            }
            catch (Exception)
            {
                return new TraitementStatut
                {
                    Finess = finessData,
                    ChampsPmsi = champs.ToLower(),
                    Secteur = ((statut.ToLower() == StringTable.StringLookup.Lookup(43758)) ? StringTable.StringLookup.Lookup(128302) : StringTable.StringLookup.Lookup(128322)),
                    Type = type,
                    Annee = anneeM,
                    Periode = periodeM,
                    Etat = string.Empty,
                    DerniereCommand = string.Empty,
                    DerniereCommandOK = string.Empty
                };
            }
        }

        /// <summary>
        /// Reads the validation state for the period and returns it as a ValidationStatut, with the
        /// two validation dates packed into Plusinfos.
        /// </summary>
        public async Task<IO.Swagger.Models.ValidationStatut> GetEtatValidation(string anneePeriode, string encodeloginpwd, string finessData, string champs, string statut)
        {
            // 9998 is what the fallback result reports as the year when failure happens before
            // parsing.
            int anneeM = 9998;
            int periodeM = 0;
            try
            {
                this.SetupProcesses();
                global::Druides.Models.FinessUserPwd finessUserPwd = JsonConvert.DeserializeObject<global::Druides.Models.FinessUserPwd>(this.encoding.GetString(Convert.FromBase64String(SecurityUtilsQuatevia.DecryptString_AES(encodeloginpwd, this.GetLabelText()))));
                string[] anneePeriodeArray = anneePeriode.Split('-');
                anneeM = Convert.ToInt32(anneePeriodeArray[0]);
                periodeM = Convert.ToInt32(anneePeriodeArray[1]);
                // The year and period are converted again from the array, giving the same values
                // as anneeM and periodeM. champs and statut are passed exactly as received.
                ApiValidation.Models.Customized.iEpmsiResponse iEpmsiResponse = await this.validationEPmsi.ProcessValidGet(Convert.ToInt32(anneePeriodeArray[0]), Convert.ToInt32(anneePeriodeArray[1]), finessData, champs, statut, finessUserPwd.User, finessUserPwd.Password).ConfigureAwait(continueOnCapturedContext: false);
                // Only an EpmsiValidationStateInfo reply is mapped. Any other response type, or
                // null, falls through to empty Etat and Plusinfos.
                if ((object)iEpmsiResponse is ApiValidation.Models.Customized.EpmsiValidationStateInfo epmsiValidationStateInfo)
                {
                    // Plusinfos holds the JSON serialization of a ValidationDates built from
                    // hospitalValidationDate and arsValidationDate, with a null date written as
                    // "".
                    return new ValidationStatut
                    {
                        Finess = finessData,
                        ChampsPmsi = champs.ToLower(),
                        Secteur = ((statut.ToLower() == StringTable.StringLookup.Lookup(43758)) ? StringTable.StringLookup.Lookup(128302) : StringTable.StringLookup.Lookup(128322)),
                        Annee = anneeM,
                        Periode = periodeM,
                        Etat = epmsiValidationStateInfo.applicationStateCode.ToUpper(),
                        Plusinfos = JsonConvert.SerializeObject(new ValidationDates<string, string>(epmsiValidationStateInfo.hospitalValidationDate ?? "", epmsiValidationStateInfo.arsValidationDate ?? ""))
                    };
                }
                return new ValidationStatut
                {
                    Finess = finessData,
                    ChampsPmsi = champs.ToLower(),
                    Secteur = ((statut.ToLower() == StringTable.StringLookup.Lookup(43758)) ? StringTable.StringLookup.Lookup(128302) : StringTable.StringLookup.Lookup(128322)),
                    Annee = anneeM,
                    Periode = periodeM,
                    Etat = string.Empty,
                    Plusinfos = string.Empty
                };
            }
            catch (Exception)
            {
                // Unlike the try paths, this result leaves Finess empty.
                return new ValidationStatut
                {
                    Finess = "",
                    ChampsPmsi = champs.ToLower(),
                    Secteur = ((statut.ToLower() == StringTable.StringLookup.Lookup(43758)) ? StringTable.StringLookup.Lookup(128302) : StringTable.StringLookup.Lookup(128322)),
                    Annee = anneeM,
                    Periode = periodeM,
                    Etat = string.Empty,
                    Plusinfos = string.Empty
                };
            }
        }

        /// <summary>
        /// Sends a validation operation for the period through validationEPmsi.ProcessValid. The
        /// operation string is derived from oper, and the method echoes the request back as a
        /// Validation.
        /// </summary>
        public async Task<IO.Swagger.Models.Validation> PostEtatValidation(string anneePeriode, string encodeloginpwd, string finessdata, string oper, string champs, string statut)
        {
            int anneeM = 9999;
            int periodeM = 0;
            try
            {
                this.SetupProcesses();
                global::Druides.Models.FinessUserPwd finessUserPwd = JsonConvert.DeserializeObject<global::Druides.Models.FinessUserPwd>(this.encoding.GetString(Convert.FromBase64String(SecurityUtilsQuatevia.DecryptString_AES(encodeloginpwd, this.GetLabelText()))));
                string[] anneePeriodeArray = anneePeriode.Split('-');
                anneeM = Convert.ToInt32(anneePeriodeArray[0]);
                periodeM = Convert.ToInt32(anneePeriodeArray[1]);
                string operation = string.Empty;
                // Uppercased oper is compared to one StringTable entry. A match sends one
                // operation value, and any other oper, including different text, sends the other.
                operation = ((oper.ToUpper() == StringTable.StringLookup.Lookup(154466)) ? StringTable.StringLookup.Lookup(154474) : StringTable.StringLookup.Lookup(154502));
                // Success is judged only by ProcessValid returning a non-null reply. The reply's
                // content is not inspected.
                if (await this.validationEPmsi.ProcessValid(Convert.ToInt32(anneePeriodeArray[0]), Convert.ToInt32(anneePeriodeArray[1]), finessdata, champs, statut, finessUserPwd.User, finessUserPwd.Password, operation).ConfigureAwait(continueOnCapturedContext: false) != null)
                {
                    return new Validation
                    {
                        Finess = finessdata,
                        ChampsPmsi = champs.ToLower(),
                        Secteur = ((statut.ToLower() == StringTable.StringLookup.Lookup(43758)) ? StringTable.StringLookup.Lookup(128302) : StringTable.StringLookup.Lookup(128322)),
                        Annee = anneeM,
                        Periode = periodeM
                    };
                }
                // The returned Validation has the same fields as on success, so this outcome is
                // recorded only in the log.
                this.logger.LogError(StringTable.StringLookup.Lookup(154524));
                return new Validation
                {
                    Finess = finessdata,
                    ChampsPmsi = champs.ToLower(),
                    Secteur = ((statut.ToLower() == StringTable.StringLookup.Lookup(43758)) ? StringTable.StringLookup.Lookup(128302) : StringTable.StringLookup.Lookup(128322)),
                    Annee = anneeM,
                    Periode = periodeM
                };
            }
            catch (Exception x)
            {
                // The log line joins the exception message, a StringTable entry and the stack
                // trace.
                this.logger.LogError(x.Message + StringTable.StringLookup.Lookup(88330) + x.StackTrace);
                return new Validation
                {
                    Finess = "",
                    ChampsPmsi = champs.ToLower(),
                    Secteur = ((statut.ToLower() == StringTable.StringLookup.Lookup(43758)) ? StringTable.StringLookup.Lookup(128302) : StringTable.StringLookup.Lookup(128322)),
                    Annee = anneeM,
                    Periode = periodeM
                };
            }
        }

        /// <summary>
        /// Orders a processing job for the period and returns true only when the service's
        /// ApiResponse.Status equals a specific StringTable entry. periodForM0 is passed through
        /// unchanged to ProcessCommand.
        /// </summary>
        public async Task<bool> PostCommanderTraitement(string anneePeriode, string type, string encodeloginpwd, string finessData, string champs, string statut, string periodForM0)
        {
            try
            {
                this.SetupProcesses();
                global::Druides.Models.FinessUserPwd finessUserPwd = JsonConvert.DeserializeObject<global::Druides.Models.FinessUserPwd>(this.encoding.GetString(Convert.FromBase64String(SecurityUtilsQuatevia.DecryptString_AES(encodeloginpwd, this.GetLabelText()))));
                string[] anneePeriodeArray = anneePeriode.Split('-');
                // Unlike the getters, there is no fallback year or period here, because failures
                // return only false.
                int anneeM = Convert.ToInt32(anneePeriodeArray[0]);
                int periodeM = Convert.ToInt32(anneePeriodeArray[1]);
                // When no process type matches, the method logs an error and returns false without
                // sending any command.
                if (this.traitementEPmsi.TryGetProcessType(type, champs.ToLower(), statut.ToLower(), out var processType))
                {
                    ApiResponse apiResponse = await this.traitementEPmsi.ProcessCommand(anneeM, periodeM, finessData, champs.ToLower(), statut.ToLower(), finessUserPwd.User, finessUserPwd.Password, processType, periodForM0).ConfigureAwait(continueOnCapturedContext: false);
                    // apiResponse is dereferenced directly, so a null reply throws and is reported
                    // as false by the catch.
                    return apiResponse.Status == StringTable.StringLookup.Lookup(154584);
                }
                this.logger.LogError(StringTable.StringLookup.Lookup(154602));
                return false;
            }
            catch (Exception x)
            {
                // Same log format as in PostEtatValidation: message, StringTable entry, then stack
                // trace.
                this.logger.LogError(x.Message + StringTable.StringLookup.Lookup(88330) + x.StackTrace);
                return false;
            }
        }
    }
}
