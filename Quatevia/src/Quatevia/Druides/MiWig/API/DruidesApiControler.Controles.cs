/*
 * These methods start control runs on gzipped input files. Each one sends the work to a single
 * process object and returns a StepEnum, except GetLogBytes, which returns a bool. Six of them
 * receive an encrypted credential, decode it, and pass on only its Finess value. Every method
 * calls SetupProcesses before it touches a process field. Five of them call TearDown on that same
 * process in a finally block. Exceptions are logged and turned into a status value, so callers
 * never see them thrown.
 */
using System;
using System.Threading.Tasks;

using Newtonsoft.Json;

using Druides.Models;

using ApiTransmissions.Models.TransmitSteps;

using Microsoft.Extensions.Logging;
using Quatevia.Security.Cryptography;

namespace Quatevia.Druides.MiWig.API
{
    public sealed partial class DruidesApiControler : IDisposable
    {
        /// <summary>
        /// Forwards both the main input file and the Datexp input file to sejoursMcoProcess and
        /// returns its step unchanged.
        /// </summary>
        public async Task<ApiTransmissions.Models.TransmitSteps.StepEnum> PostCommanderControlesSejMcoDgf(

            string encodeloginpwd,
            string inputfileGZip,
            string inputfileDatexpGZip,
            String uid,
            string idPeriode,
            string champs,
            string processType,
            string categorie,
            string versionAppli,

            string resLogGZip,
            string resFileCounter
            )
        {
            try
            {
                // Must run before sejoursMcoProcess is used. The finally block below calls
                // TearDown on that field even when this call throws.
                SetupProcesses();

                // Decoding happens in a fixed order: AES decryption with the key from GetLabelText
                // gives a Base64 string, Base64 becomes bytes, the encoding field turns those
                // bytes into text, and the text is deserialized as JSON. A wrong key, bad Base64
                // or bad JSON throws here, so the method returns CONTROLS_FAULTED before any
                // processing starts.
                FinessUserPwd finessUserPwd = Newtonsoft.Json.JsonConvert.DeserializeObject<FinessUserPwd>(encoding.GetString(Convert.FromBase64String(SecurityUtilsQuatevia.DecryptString_AES(encodeloginpwd, GetLabelText()))));
                // ConfigureAwait(false) lets the code after the await resume without the captured
                // synchronization context.
                return await sejoursMcoProcess.Process(inputfileGZip, inputfileDatexpGZip, uid, idPeriode, finessUserPwd.Finess, champs, processType, categorie, versionAppli, resLogGZip, resFileCounter).ConfigureAwait(false);


            }
            catch (Exception e)
            {
                // Logs the message and the stack trace on separate lines. The exception is not
                // rethrown, so the caller only gets the status.
                logger.LogError(e.Message + System.Environment.NewLine + e.StackTrace);
                return StepEnum.CONTROLS_FAULTED;
            }
            finally
            {
                // Runs after either a normal return or the catch, so the process is torn down
                // whatever the outcome.
                sejoursMcoProcess.TearDown();
            }
        }
        /// <summary>
        /// Uses the same credential pipeline as the Sej variant, but passes a single input file to
        /// rsfAceMcoProcess and tears that process down afterwards.
        /// </summary>
        public async Task<ApiTransmissions.Models.TransmitSteps.StepEnum> PostCommanderControlesRsfAce(

            string encodeloginpwd,
            string inputfileGZip,
            String uid,
            string idPeriode,
            string champs,
            string processType,
            string categorie,
            string versionAppli,

            string resLogGZip,
            string resFileCounter
            )
        {
            try
            {
                SetupProcesses();

                FinessUserPwd finessUserPwd = Newtonsoft.Json.JsonConvert.DeserializeObject<FinessUserPwd>(encoding.GetString(Convert.FromBase64String(SecurityUtilsQuatevia.DecryptString_AES(encodeloginpwd, GetLabelText()))));
                return await rsfAceMcoProcess.Process(inputfileGZip, uid, idPeriode, finessUserPwd.Finess, champs, processType, categorie, versionAppli, resLogGZip, resFileCounter).ConfigureAwait(false);


            }
            catch (Exception e)
            {
                logger.LogError(e.Message + System.Environment.NewLine + e.StackTrace);
                return StepEnum.CONTROLS_FAULTED;
            }
            finally
            {
                rsfAceMcoProcess.TearDown();
            }
        }

        /// <summary>
        /// Takes idfichsup but has no categorie or versionAppli. There is no finally block, so
        /// fichSupMcoProcess is not torn down here.
        /// </summary>
        public async Task<ApiTransmissions.Models.TransmitSteps.StepEnum> PostCommanderControlesFichsup(
            string encodeloginpwd,
			string inputfileGZip,
            string uid,
            string idfichsup,
            string idPeriode,
            string champs,
            string processType,

            string resLogGZip,
            string resFileCounter
            )
        {
            try
            {
                SetupProcesses();

                FinessUserPwd finessUserPwd = Newtonsoft.Json.JsonConvert.DeserializeObject<FinessUserPwd>(encoding.GetString(Convert.FromBase64String(SecurityUtilsQuatevia.DecryptString_AES(encodeloginpwd, GetLabelText()))));

                // Arguments go in this order: file, uid, idfichsup, idPeriode, then the decrypted
                // Finess. Swapping the three string ids would still compile.
                return await fichSupMcoProcess.Process(inputfileGZip, uid, idfichsup, idPeriode, finessUserPwd.Finess, champs, processType, resLogGZip, resFileCounter).ConfigureAwait(false);


            }
            catch (Exception e)
            {
				logger.LogError(e.Message + System.Environment.NewLine + e.StackTrace);
				return StepEnum.CONTROLS_FAULTED;
            }
        }

        /// <summary>
        /// Same shape as PostCommanderControlesFichsup, but it dispatches to fichSupOqnMcoProcess
        /// and also skips teardown.
        /// </summary>
        public async Task<ApiTransmissions.Models.TransmitSteps.StepEnum> PostCommanderControlesFichsupOqn(
            string encodeloginpwd,
			string inputfileGZip,
            string uid,
            string idfichsup,
            string idPeriode,
            string champs,
            string processType,

            string resLogGZip,
            string resFileCounter
            )
        {
            try
            {
                SetupProcesses();

                FinessUserPwd finessUserPwd = Newtonsoft.Json.JsonConvert.DeserializeObject<FinessUserPwd>(encoding.GetString(Convert.FromBase64String(SecurityUtilsQuatevia.DecryptString_AES(encodeloginpwd, GetLabelText()))));

                // Like the line above, returns the process step as is. Only exceptions are mapped
                // to CONTROLS_FAULTED.
                return await fichSupOqnMcoProcess.Process(inputfileGZip, uid, idfichsup, idPeriode, finessUserPwd.Finess, champs, processType, resLogGZip, resFileCounter).ConfigureAwait(false);


            }
            catch (Exception e)
            {
				logger.LogError(e.Message + System.Environment.NewLine + e.StackTrace);
				return StepEnum.CONTROLS_FAULTED;
            }
        }

        /// <summary>
        /// Asks sejoursMcoProcess to write the log for uid to outputfile. Returns that call's bool,
        /// or false if anything throws. No teardown follows.
        /// </summary>
        public async Task<bool> GetLogBytes(string uid, string outputfile)
        {
            try
            {
                SetupProcesses();
                return await sejoursMcoProcess.GetLogBytes(uid, outputfile).ConfigureAwait(false);
            }
            catch (Exception e)
            {
				logger.LogError(e.Message + Environment.NewLine + e.StackTrace);
				return false;
            }
        }

        /// <summary>
        /// The only StepEnum method without an encrypted credential. finessData is passed straight
        /// through, together with hatuid and the dialyse flag.
        /// </summary>
        public async Task<ApiTransmissions.Models.TransmitSteps.StepEnum> PostCommanderControlesRsfOqn(
            string inputfileGZip,
            string inputfileDatexpGZip,
            string hatuid,
            String uid,
            string idPeriode,
            string finessData,
            string champs,
            string processType,
            string categorie,
            string versionAppli,

            string resLogGZip,
            string resFileCounter,
            bool dialyse)
        {
            try
            {
                SetupProcesses();

                // rsfOqnMcoProcess gets both input files, then hatuid before uid. TearDown in the
                // finally block runs on both the success and the failure path.
                return await rsfOqnMcoProcess.Process(inputfileGZip, inputfileDatexpGZip,  hatuid,   uid, idPeriode, finessData, champs, processType, categorie, versionAppli, resLogGZip, resFileCounter, dialyse).ConfigureAwait(false);


            }
            catch (Exception e)
            {
                logger.LogError(e.Message + System.Environment.NewLine + e.StackTrace);
                return StepEnum.CONTROLS_FAULTED;
            }
            finally
            {
                rsfOqnMcoProcess.TearDown();
            }
        }

        /// <summary>
        /// Same credential pipeline with one input file. The fusion flag is forwarded as the last
        /// argument to sejoursLamdaMcoProcess.
        /// </summary>
        public async Task<ApiTransmissions.Models.TransmitSteps.StepEnum> PostCommanderControlesSejLamdaMcoDgf(
            string encodeloginpwd,
            string inputfileGZip,
            String uid,
            string idPeriode,
            string champs,
            string processType,
            string categorie,
            string versionAppli,

            string resLogGZip,
            string resFileCounter,
            bool fusion)
        {
            try
            {
                SetupProcesses();

                FinessUserPwd finessUserPwd = Newtonsoft.Json.JsonConvert.DeserializeObject<FinessUserPwd>(encoding.GetString(Convert.FromBase64String(SecurityUtilsQuatevia.DecryptString_AES(encodeloginpwd, GetLabelText()))));
                return await sejoursLamdaMcoProcess.Process(inputfileGZip, uid, idPeriode, finessUserPwd.Finess, champs, processType, categorie, versionAppli, resLogGZip, resFileCounter, fusion).ConfigureAwait(false);


            }
            catch (Exception e)
            {
                logger.LogError(e.Message + System.Environment.NewLine + e.StackTrace);
                return StepEnum.CONTROLS_FAULTED;
            }
            finally
            {
                sejoursLamdaMcoProcess.TearDown();
            }
        }

        /// <summary>
        /// Mirrors the Sej Lamda method, but sends the work to rsfAceLamdaMcoProcess. fusion is
        /// forwarded last and the process is torn down in finally.
        /// </summary>
        public async Task<ApiTransmissions.Models.TransmitSteps.StepEnum> PostCommanderControlesRsfAceLamda(
            string encodeloginpwd,
            string inputfileGZip,
            String uid,
            string idPeriode,
            string champs,
            string processType,
            string categorie,
            string versionAppli,

            string resLogGZip,
            string resFileCounter,
            bool fusion)
        {
            try
            {
                SetupProcesses();

                FinessUserPwd finessUserPwd = Newtonsoft.Json.JsonConvert.DeserializeObject<FinessUserPwd>(encoding.GetString(Convert.FromBase64String(SecurityUtilsQuatevia.DecryptString_AES(encodeloginpwd, GetLabelText()))));
                return await rsfAceLamdaMcoProcess.Process(inputfileGZip, uid, idPeriode, finessUserPwd.Finess, champs, processType, categorie, versionAppli, resLogGZip, resFileCounter, fusion).ConfigureAwait(false);


            }
            catch (Exception e)
            {
                logger.LogError(e.Message + System.Environment.NewLine + e.StackTrace);
                return StepEnum.CONTROLS_FAULTED;
            }
            finally
            {
                rsfAceLamdaMcoProcess.TearDown();
            }
        }
    }
}
