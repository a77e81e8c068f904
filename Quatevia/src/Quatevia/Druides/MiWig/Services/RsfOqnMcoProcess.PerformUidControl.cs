/*
 * Runs one full control pass for a submission identified by uid. It clears leftovers from earlier
 * runs and runs the counter over the input file. Only on a positive count does it go on to rebuild
 * the temporary database indexes, write the compressed result log, check for valid records, start
 * the additional MCO process and write the counter file. Each stage that fails stops the chain and
 * fixes the step value returned. Temporary session data and database rows for the uid are removed
 * on both the normal and the exception path, and Magic.Cleanup runs last in every case after
 * Magic.Init at the start.
 */
using TransmitSteps = ApiTransmissions.Models.TransmitSteps;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using SharedTransMcoDgf;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Runtime.Remoting.Messaging;
using System.Threading.Tasks;
using static System.Collections.Specialized.BitVector32;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class RsfOqnMcoProcess
    {
        #region Méthodes

        /// <summary>
        /// Returns the furthest step reached rather than throwing, and any exception inside is
        /// logged and turned into CONTROLS_FAULTED. resLogGZip and resFileCounter are output paths
        /// that are deleted first, so a file left by a previous run cannot be taken for this run's
        /// output.
        /// </summary>
        public async Task<TransmitSteps.StepEnum> PerformUidControlCreateVerificationCounterRemoveAsync
            (string hatuid, string uid, string champs, string processType, string resLogGZip, string resFileCounter, string finess, 
                string file, string fileDatexp, string idperiode, bool dialyse, string categorie, string versionAppli)
        {
            // The step value moves forward through the phases: CONTROLS_STARTED, then
            // CONTROLS_ENDED, then TRANSMIT_POSSIBLE or TRANSMIT_IMPOSSIBLE. A run with nothing
            // counted sets CONTROLS_FAULTED; any other branch that ends early sets UNDEFINED.
            TransmitSteps.StepEnum stepReturned = TransmitSteps.StepEnum.UNDEFINED;

            try
            {
                // Paired with Magic.Cleanup in the finally block, so whatever Init sets up is
                // released even when a later step throws.
                Magic.Init();

                logger.LogWarning(new string('*', 80));
                logger.LogWarning($"Début traitement pour l'uid : {uid}");                    

                /**
                * Initialize encryption
                */
                Quatevia.Security.Cryptography.SecurityUtilsQuatevia.AesNewKeyGen();

                /** Démarrage du Chrono */
                Stopwatch sw = new Stopwatch();
                // Started before the cleanup, so the logged duration covers the whole pass,
                // cleanup included.
                sw.Start();

                #region Suppression des exécutables et des répertoires associés à l'UID s'il existe et des fichiers temporaires
                // Called again at the end and in the catch block, so pending items for this uid
                // are removed both before and after the run.
                RemovePending(uid);

                // Clears every record of the CtFinessGeoTagRecordType kind, not only those
                // belonging to this uid.
                await tempDb.RemoveFromDbByRecordType(CtFinessGeoTagRecordType).ConfigureAwait(false);

                // Example: with champs "A" and processType "B" this is the temp folder plus
                // MONKEY_UOWS/A/B, and any subdirectory there whose path contains hatuid is
                // deleted with all its contents.
                string Dir = Path.Combine(Path.GetTempPath(), "MONKEY_UOWS/", champs, processType);
                if (Directory.Exists(Dir))
                    foreach (var _dir in Directory.GetDirectories(Dir).Where(x => x.Contains(hatuid)))
                        Directory.Delete(_dir, true);

                if (File.Exists(resLogGZip)) { File.Delete(resLogGZip); }
                if (File.Exists(resFileCounter)) { File.Delete(resFileCounter); }
                #endregion

                #region Control d'exécution du binaire du compteur
                // archiveFiness holds the finess value during the counter run.
                archiveFiness = finess;
                // archiveFiness is a field set just before this call, so the counter run, which
                // receives ProcessTraitementAsync as its processing callback, can read it. The
                // returned count decides which branch follows.
                long counterExecResult = await ProcessFileAsync(file, fileDatexp, uid, idperiode, finess, dialyse, ProcessTraitementAsync).ConfigureAwait(false);

                logger.LogWarning($"Fin traitement pour l'uid : {uid}");
                #endregion

                #region Traitement complémentaire des résultats
                // Only a strictly positive counter result moves on to the control phase; zero or a
                // negative value ends the run with CONTROLS_FAULTED.
                if (counterExecResult > 0) { stepReturned = TransmitSteps.StepEnum.CONTROLS_STARTED; } else { stepReturned = TransmitSteps.StepEnum.CONTROLS_FAULTED; }

                if (stepReturned == TransmitSteps.StepEnum.CONTROLS_STARTED) //On Success
                {
                    // Saved before the index rebuild, so the start of the control phase is
                    // recorded even if a later step fails.
                    await tempDb.SaveVerifStatusToDb(verifStatuses, 0, true).ConfigureAwait(false); //La phase Controle a démarré

                    logger.LogWarning($"Création des index primaire et secondaires de la base MiWig pour l'uid : {uid}");

                    // Indexes are dropped and then recreated after the counter has filled the
                    // tables, so the queries that follow can use them.
                    await tempDb.RazIndexes().ConfigureAwait(false);

                    await tempDb.CreateIndexes().ConfigureAwait(false);

                    logger.LogWarning($"Évaluation du résultat du compteur pour l'uid : {uid}");

                    // A false result means the log could not be written, and the run then ends
                    // with UNDEFINED rather than CONTROLS_FAULTED.
                    bool isResultLogWritten
                        = await CreateLogZipFileAsync(uid, finess, idperiode, processType, champs, resLogGZip, hatuid).ConfigureAwait(false);

                    if (isResultLogWritten)
                    {
                        logger.LogWarning($"Les règles de gestion se sont terminées pour l'uid : {uid}");

                        stepReturned = TransmitSteps.StepEnum.CONTROLS_ENDED; //The phase control has ended

                        // Even with controls ended, transmission stays impossible when no record
                        // for this uid passed the checks.
                        bool isRssOkRecords = await tempDb.OkRecordsSetNotEmpty(uid).ConfigureAwait(false);

                        if (isRssOkRecords)
                        {
                            bool isMcoProcessDone
                               = await StartMcoProcess(uid, hatuid, idperiode, finess, categorie, processType, versionAppli, champs, dialyse).ConfigureAwait(false);

                            if (isMcoProcessDone)
                            {
                                logger.LogWarning($"Traitement des modules additionnels terminés pour l'uid : {uid}");

                                stepReturned = TransmitSteps.StepEnum.TRANSMIT_POSSIBLE; //The phase Controle has ended with no error

                                #region Counter creation & sending
                                // Reached only when the MCO process succeeded, so resFileCounter
                                // is produced only for a TRANSMIT_POSSIBLE result.
                                await tempDb.CreateDataCounterFromVerifStatus(hatuid, uid, champs, processType, finess, idperiode, resFileCounter);
                                #endregion
                            }
                            else
                            {
                                stepReturned = TransmitSteps.StepEnum.TRANSMIT_IMPOSSIBLE;
                            }
                        }
                        else
                        {
                            stepReturned = TransmitSteps.StepEnum.TRANSMIT_IMPOSSIBLE; //The dataset does not contain any valid line. So the data transmission is impossible
                        }
                    }
                    else
                    {
                        stepReturned = TransmitSteps.StepEnum.UNDEFINED;
                    }
                }
                else
                {
                    stepReturned = TransmitSteps.StepEnum.CONTROLS_FAULTED; //The controle has failed to run
                }
                #endregion

                // Clearing of Temporary Segment Session Data
                RemovePending(uid);

                // Clearing of Temporary data from DB
                await tempDb.RemoveFromDb(uid).ConfigureAwait(false);

                #region Fin de traitement & Envoi de la réponse
                //Durée de l'exécution
                TimeSpan ts = sw.Elapsed;
                // formatting
                string elapsedTime = String.Format("{0:00}:{1:00}:{2:00}.{3:000}", ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds);

                // Example: a run of 1 h 2 min 3 s 45 ms is logged as 01:02:03.045.
                logger.LogWarning($"Fin traitement pour l'uid : {uid} - Durée d'exécution : " + elapsedTime);

                logger.LogWarning($"Fin traitement pour l'uid : {uid}, résultat transmissibilité : {stepReturned}");

                return stepReturned;
                #endregion
            }
            catch (Exception ex)
            {
                // Clearing of Temporary Segment Session Data
                RemovePending(uid);

                // Clearing of Temporary data from DB
                await tempDb.RemoveFromDb(uid).ConfigureAwait(false);

                // Only the message and stack trace are logged, and the exception is not rethrown.
                logger.LogError(ex.Message + "\nStackTrace = " + ex.StackTrace);

                return TransmitSteps.StepEnum.CONTROLS_FAULTED;
            }
            finally
            {
                // Runs after either return statement has computed its value.
                Magic.Cleanup();
            }
        }

        #endregion
    }
}
