/*
 * Runs the control transmission of the selected Fichsup Oqn sub-categories, one after another in a
 * fixed order: RIHN, PPCO, PCR, Vaccin, MonkeyPox. It first counts the selection to size the
 * progress bar, then deletes old reports, disables the control and aggregates the source files to
 * JSON, keeping the aggregation errors in lstErrAgreg. For each selected sub-category it builds an
 * archive. If the gzip exists, it posts the gzip with fresh ids and chains two continuations: the
 * first stores the returned step, and the second runs on the UI scheduler. If there is no gzip, it
 * writes error reports and informs the user. The fields step, msg, CptFichsup and lstErrAgreg are
 * shared with the rest of the partial class. A global flag and the control's enabled state hold
 * for the run and are restored in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Media;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using ApiTransmissions.Models;
using TransmitSteps = ApiTransmissions.Models.TransmitSteps;

using DruidesClient.Models;
using static DruidesClient.Models.Cst.MCO;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoFichsupOqn : UserControl
    {
        /// <summary>
        /// Drives the whole run for the current selection and returns true once the selected
        /// sections have been walked. Errors are reported to the user through a message box, not
        /// through the return value.
        /// </summary>
        private async Task<bool> FichSupRihnPpcoPcrVaccinMonkeyPox()
        {
            // Picks the scheduler for the second continuation of each section. With a
            // synchronization context, as on the WinForms UI thread, that continuation runs back
            // on the UI thread. Otherwise it uses whatever scheduler is current.
            TaskScheduler scheduler;
            if (SynchronizationContext.Current != null)
            {
                scheduler = TaskScheduler.FromCurrentSynchronizationContext();
            }
            else
            {
                scheduler = TaskScheduler.Current;
            }
            // Cleared before the try so that a failure before aggregation leaves no list from an
            // earlier run in the field.
            lstErrAgreg = null;
            try
            {
                // Marks a control as running for the rest of the program. The finally block clears
                // it, so an exception does not leave it set.
                DruidesInfos.TokenControleEnCours = true;
                // Starts from Erreur. It is replaced only when a post request completes
                // successfully and its first continuation runs.
                step = TransmitSteps.StepEnum.Erreur;
                // Declared empty here and given new GUID strings at the start of each selected
                // section, so no two sections share ids.
                string fileId = string.Empty;
                string urlId = string.Empty;
                msg = string.Empty;
                dateGeneration = string.Empty;
                var serv = new McoAgregerJsonSrv();

                // A new report service for this run. It deletes old reports now and later writes
                // the error reports of any section whose gzip is missing.
                rapportFichsupOqnSrv = new RapportMCOFichsupOqnSrv();

                // Step number shown on the progress bar. It starts at 0 and is incremented once at
                // the end of each selected section, whether or not that section's file existed.
                CptFichsup = 0;
                int nbFichsup = 0;
                // Demandeur and producteur count as one step because a single RIHN section below
                // handles both.
                if (McoInfos.FichsupOqn.RihnDemandeurSelected || McoInfos.FichsupOqn.RihnProducteurSelected)
                {
                    nbFichsup++;
                }
                if (McoInfos.FichsupOqn.CesSelected)
                {
                    nbFichsup++;
                }
                if (McoInfos.FichsupOqn.PpcoSelected)
                {
                    nbFichsup++;
                }
                if (McoInfos.FichsupOqn.PcrSelected)
                {
                    nbFichsup++;
                }
                if (McoInfos.FichsupOqn.VaccinSelected)
                {
                    nbFichsup++;
                }
                if (McoInfos.FichsupOqn.MonkeyPoxSelected)
                {
                    nbFichsup++;
                }

                // Every selected flag counted above adds two steps to a base of two. For example,
                // with only RIHN and PCR selected, nbFichsup is 2 and nbEtapes is 2 + 2 * 2 = 6,
                // while CptFichsup reaches 2 in this method.
                nbEtapes = 2 + 2 * nbFichsup;

                //Action 1 on refait Agreger Et tableau généré agrégé
                Invoke(new Action(delegate
                {
                    // Invoke runs the delegate synchronously on the UI thread, so the label is set
                    // before aggregation starts. It shows step 0 of nbEtapes.
                    ucTextProgressBar1.SetNumEtapeText(
                        CptFichsup,
                        nbEtapes,
                        "Agrégation des fichiers Fichsup Oqn"
                    );
                }));

                // Old reports are removed before aggregation, so the only reports on disk are the
                // ones this run writes.
                rapportFichsupOqnSrv.SupprimerRapports();

                // Disables the control's inputs for the run. They are re-enabled in each no-file
                // branch and always in finally.
                Invoke(new Action(delegate { GererAccessibiliteUC(false); }));

                // The list is kept in a field because each no-file branch below filters it for
                // entries with errors. If aggregation throws, the catch shows the message and no
                // section runs.
                lstErrAgreg = await serv.AgregerFichsupOqnToJson();

                #region RIHN
                // The RIHN section sets the pattern the four following sections repeat: reset
                // step, new ids, build the archive, then either post the gzip or report that there
                // is nothing to send.
                if (
                    McoInfos.FichsupOqn.RihnDemandeurSelected
                    || McoInfos.FichsupOqn.RihnProducteurSelected
                )
                {
                    // Each sub-category gets a fresh pair of identifiers. The file id and the URL
                    // id are separate GUIDs passed to the upload.
                    step = TransmitSteps.StepEnum.Erreur;
                    Guid id = Guid.NewGuid();
                    fileId = id.ToString();

                    id = Guid.NewGuid();
                    urlId = id.ToString();

                    //Action 2 on creer une archive des fichiers
                    CreerArchiveOrigine(SousCategories.RIHN);

                    // The archive built above is checked only by its gzip path. If no gzip was
                    // produced, the else branch reports instead of posting.
                    if (File.Exists(McoInfos.FichsupOqn.FichierRegroupRihnGZip))
                    {
                        //Action 3 on génère le fichier de transmission actuel

                        Invoke(
                            new Action(delegate
                            {
                                // Labels the bar before the post. CptFichsup has not yet been
                                // incremented for this section, so the first processed section
                                // shows the count reached so far.
                                ucTextProgressBar1.SetNumEtapeText(
                                    CptFichsup,
                                    nbEtapes,
                                    string.Format(
                                        "Transmission du fichier Fichsup Oqn {0}",
                                        SousCategories.RIHN
                                    )
                                );
                            })
                        );

                        //Action 4 on transmet le fichier Fichsup Oqn RIHN  autant de tentative que voulu
                        await DruidesInfos.TransSrv.ControlePostRequest(
                                ProcessType.FichSupOqn,
                                DruidesInfos.AnneePeriode,
                                DruidesInfos.PeriodeForM0,
                                fileId,
                                urlId,
                                McoInfos.FichsupOqn.FichierRegroupRihnGZip,
                                string.Empty,
                                McoInfos.FichsupOqn.FichierResultLogRihnGZip,
                                McoInfos.FichsupOqn.FichierResultCounterRihn,
                                McoInfos.FichsupOqn.RepResultLogRihn,
                                Champs.MCO,
                                Categories.FICHSUPOQN,
                                SousCategories.RIHN,
                                "fs_rihnp",
                                DruidesInfos.FinessPmsi,
                                false
                            )
                            .ContinueWith(async t1 =>
                            {
                                // Reading Result cannot throw here, because OnlyOnRanToCompletion
                                // runs this lambda only after the post succeeded. If the post
                                // faults or is canceled, this continuation is canceled and step
                                // stays Erreur.
                                step = t1.Result;
                                // The step and the other fields it reads are shared: a later
                                // sub-category overwrites them.
                                await callApiTransmitRihnAsync(t1);
                            }, TaskContinuationOptions.OnlyOnRanToCompletion)
                            .ContinueWith(async t2 =>
                            {
                                // This continuation has no options, so it runs whether the first
                                // one ran or was canceled. Its t2 is the first continuation's
                                // Task<Task>, not the post result. Because both lambdas are async,
                                // the awaited chain completes once the outer task finishes, which
                                // can be at the lambda's first pending await. The method may
                                // therefore go on to the next section while this follow-up is
                                // still running.
                                await majTransmissionUrlRihnAsync(t2);
                            }, scheduler);
                    }
                    else
                    {
                        // Passes only the aggregation entries that carry at least one error. The
                        // list is empty if aggregation found none.
                        rapportFichsupOqnSrv.CreerRapportsMcoFsRihn(
                            lstErrAgreg
                                .Where(x => x.Errors.Count > 0)
                                .ToList()
                        );
                        // Re-enables the control before the modal message. Later selected sections
                        // still run after the message is closed, without disabling it again.
                        Invoke(
                            new Action(delegate { GererAccessibiliteUC(true); })
                        );
                        // Blocks until the user dismisses it. The text points the user to the
                        // refresh action to see the current status.
                        FlexibleMessageBox.Show(
                            "Il n'y a aucun fichier de type Fichsup Rihn à transmettre !"
                                + Environment.NewLine
                                + "Le statut est à jour en cliquant sur actualiser",
                            "Fichsup Oqn",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information
                        );
                    }
                    // Incremented in both branches, so the next section's label shows one more
                    // step.
                    CptFichsup++;
                }
                #endregion
                #region PPCO

                // PPCO follows the RIHN pattern with its own files, sub-category constant and
                // literal. Its continuations are callApiTransmitPpcoAsync, then
                // ExeTransmitRapportBilanInventaire on the chosen scheduler.
                if (McoInfos.FichsupOqn.PpcoSelected)
                {
                    // Reset again so a step left by an earlier section's continuation is not taken
                    // for this one's result.
                    step = TransmitSteps.StepEnum.Erreur;
                    Guid id = Guid.NewGuid();
                    fileId = id.ToString();

                    id = Guid.NewGuid();
                    urlId = id.ToString();

                    //Action 2 on creer une archive des fichiers
                    CreerArchiveOrigine(SousCategories.PPCO);

                    // If no PPCO gzip was built, the else branch writes the PPCO error reports
                    // instead of posting.
                    if (File.Exists(McoInfos.FichsupOqn.FichierRegroupPpcoGZip))
                    {
                        //Action 3 on génère le fichier de transmission actuel

                        Invoke(
                            new Action(delegate
                            {
                                ucTextProgressBar1.SetNumEtapeText(
                                    CptFichsup,
                                    nbEtapes,
                                    string.Format(
                                        "Transmission du fichier Fichsup Oqn {0}",
                                        SousCategories.PPCO
                                    )
                                );
                            })
                        );

                        //Action 4 on transmet le fichier Fichsup Oqn PPCO  autant de tentative que voulu
                        await DruidesInfos.TransSrv.ControlePostRequest(
                                ProcessType.FichSupOqn,
                                DruidesInfos.AnneePeriode,
                                DruidesInfos.PeriodeForM0,
                                fileId,
                                urlId,
                                McoInfos.FichsupOqn.FichierRegroupPpcoGZip,
                                string.Empty,
                                McoInfos.FichsupOqn.FichierResultLogPpcoGZip,
                                McoInfos.FichsupOqn.FichierResultCounterPpco,
                                McoInfos.FichsupOqn.RepResultLogPpco,
                                Champs.MCO,
                                Categories.FICHSUPOQN,
                                SousCategories.PPCO,
                                "fs_ppco",
                                DruidesInfos.FinessPmsi,
                                false
                            )
                            .ContinueWith(async t1 =>
                            {
                                // Overwrites the shared step, so its final value comes from
                                // whichever section's first continuation ran last.
                                step = t1.Result;
                                await callApiTransmitPpcoAsync(t1);
                            }, TaskContinuationOptions.OnlyOnRanToCompletion)
                            .ContinueWith(async t2 =>
                            {
                                // Runs on the chosen scheduler even when the PPCO post did not
                                // complete, with t2 being the canceled first continuation in that
                                // case.
                                await ExeTransmitRapportBilanInventaire(t2);
                            }, scheduler);
                    }
                    else
                    {
                        // Same error filter as RIHN, written through the PPCO report method.
                        rapportFichsupOqnSrv.CreerRapportsMcoFsPpco(
                            lstErrAgreg
                                .Where(x => x.Errors.Count > 0)
                                .ToList()
                        );
                        Invoke(
                            new Action(delegate { GererAccessibiliteUC(true); })
                        );
                        FlexibleMessageBox.Show(
                            "Il n'y a aucun fichier de type Fichsup Ppco à transmettre !"
                                + Environment.NewLine
                                + "Le statut est à jour en cliquant sur actualiser",
                            "Fichsup Oqn",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information
                        );
                    }
                    // Counted even when nothing was posted, keeping the bar in step with the
                    // sections walked.
                    CptFichsup++;
                }
                #endregion
                #region PCR
                // PCR section: the first continuation calls ExeCreerRapportsBilanPCR after a
                // successful post, then ExeTransmitRapportBilanPCR runs on the chosen scheduler.
                if (McoInfos.FichsupOqn.PcrSelected)
                {
                    step = TransmitSteps.StepEnum.Erreur;
                    Guid id = Guid.NewGuid();
                    fileId = id.ToString();

                    id = Guid.NewGuid();
                    urlId = id.ToString();

                    //Action 2 on creer une archive des fichiers
                    CreerArchiveOrigine(SousCategories.PCR);

                    // Without a PCR gzip, only the error reports are written and the user is
                    // informed.
                    if (File.Exists(McoInfos.FichsupOqn.FichierRegroupPcrGZip))
                    {
                        //Action 3 on génère le fichier de transmission actuel

                        Invoke(
                            new Action(delegate
                            {
                                ucTextProgressBar1.SetNumEtapeText(
                                    CptFichsup,
                                    nbEtapes,
                                    string.Format(
                                        "Transmission du fichier Fichsup Oqn {0}",
                                        SousCategories.PCR
                                    )
                                );
                            })
                        );

                        //Action 4 on transmet le fichier Fichsup Oqn PCR  autant de tentative que voulu
                        await DruidesInfos.TransSrv.ControlePostRequest(
                                ProcessType.FichSupOqn,
                                DruidesInfos.AnneePeriode,
                                DruidesInfos.PeriodeForM0,
                                fileId,
                                urlId,
                                McoInfos.FichsupOqn.FichierRegroupPcrGZip,
                                string.Empty,
                                McoInfos.FichsupOqn.FichierResultLogPcrGZip,
                                McoInfos.FichsupOqn.FichierResultCounterPcr,
                                McoInfos.FichsupOqn.RepResultLogPcr,
                                Champs.MCO,
                                Categories.FICHSUPOQN,
                                SousCategories.PCR,
                                "fs_pcr",
                                DruidesInfos.FinessPmsi,
                                false
                            )
                            .ContinueWith(async t1 =>
                            {
                                // Stores this post's step before the report method runs.
                                step = t1.Result;
                                await ExeCreerRapportsBilanPCR(t1);
                            }, TaskContinuationOptions.OnlyOnRanToCompletion)
                            .ContinueWith(async t2 =>
                            {
                                // Runs even if the post failed, as for the earlier sections.
                                await ExeTransmitRapportBilanPCR(t2);
                            }, scheduler);
                    }
                    else
                    {
                        // Writes PCR error reports from the aggregation entries that have errors.
                        rapportFichsupOqnSrv.CreerRapportsMcoFsPcr(
                            lstErrAgreg
                                .Where(x => x.Errors.Count > 0)
                                .ToList()
                        );
                        Invoke(
                            new Action(delegate { GererAccessibiliteUC(true); })
                        );
                        FlexibleMessageBox.Show(
                            "Il n'y a aucun fichier de type Fichsup Pcr à transmettre !"
                                + Environment.NewLine
                                + "Le statut est à jour en cliquant sur actualiser",
                            "Fichsup Oqn",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information
                        );
                    }
                    // Advances the counter for the PCR section in both branches.
                    CptFichsup++;
                }
                #endregion

                #region Vaccin
                // Vaccin section: ExeCreerRapportsBilanVaccin after a successful post, then
                // ExeTransmitRapportBilanVaccin on the chosen scheduler.
                if (McoInfos.FichsupOqn.VaccinSelected)
                {
                    step = TransmitSteps.StepEnum.Erreur;
                    Guid id = Guid.NewGuid();
                    fileId = id.ToString();

                    id = Guid.NewGuid();
                    urlId = id.ToString();

                    //Action 2 on creer une archive des fichiers
                    CreerArchiveOrigine(SousCategories.VACCIN);

                    // Checks the Vaccin gzip produced by the archive step.
                    if (File.Exists(McoInfos.FichsupOqn.FichierRegroupVaccinGZip))
                    {
                        //Action 3 on génère le fichier de transmission actuel

                        Invoke(
                            new Action(delegate
                            {
                                ucTextProgressBar1.SetNumEtapeText(
                                    CptFichsup,
                                    nbEtapes,
                                    string.Format(
                                        "Transmission du fichier Fichsup Oqn {0}",
                                        SousCategories.VACCIN
                                    )
                                );
                            })
                        );

                        //Action 4 on transmet le fichier Fichsup Oqn VACCIN  autant de tentative que voulu
                        await DruidesInfos.TransSrv.ControlePostRequest(
                                ProcessType.FichSupOqn,
                                DruidesInfos.AnneePeriode,
                                DruidesInfos.PeriodeForM0,
                                fileId,
                                urlId,
                                McoInfos.FichsupOqn.FichierRegroupVaccinGZip,
                                string.Empty,
                                McoInfos.FichsupOqn.FichierResultLogVaccinGZip,
                                McoInfos.FichsupOqn.FichierResultCounterVaccin,
                                McoInfos.FichsupOqn.RepResultLogVaccin,
                                Champs.MCO,
                                Categories.FICHSUPOQN,
                                SousCategories.VACCIN,
                                "fs_vaccin",
                                DruidesInfos.FinessPmsi,
                                false
                            )
                            .ContinueWith(async t1 =>
                            {
                                // Stores the Vaccin post's step into the shared field.
                                step = t1.Result;
                                await ExeCreerRapportsBilanVaccin(t1);
                            }, TaskContinuationOptions.OnlyOnRanToCompletion)
                            .ContinueWith(async t2 =>
                            {
                                // Runs on the chosen scheduler after the first continuation ran or
                                // was canceled.
                                await ExeTransmitRapportBilanVaccin(t2);
                            }, scheduler);
                    }
                    else
                    {
                        // Writes Vaccin error reports when no gzip is available.
                        rapportFichsupOqnSrv.CreerRapportsMcoFsVaccin(
                            lstErrAgreg
                                .Where(x => x.Errors.Count > 0)
                                .ToList()
                        );
                        Invoke(
                            new Action(delegate { GererAccessibiliteUC(true); })
                        );
                        FlexibleMessageBox.Show(
                            "Il n'y a aucun fichier de type Fichsup Vaccin à transmettre !"
                                + Environment.NewLine
                                + "Le statut est à jour en cliquant sur actualiser",
                            "Fichsup Oqn",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information
                        );
                    }
                    // Advances the counter for the Vaccin section.
                    CptFichsup++;
                }
                #endregion

                #region MonkeyPox
                // MonkeyPox is the last section. Its second continuation calls DoTransmission
                // rather than a report method.
                if (McoInfos.FichsupOqn.MonkeyPoxSelected)
                {
                    step = TransmitSteps.StepEnum.Erreur;
                    Guid id = Guid.NewGuid();
                    fileId = id.ToString();

                    id = Guid.NewGuid();
                    urlId = id.ToString();

                    //Action 2 on creer une archive des fichiers
                    CreerArchiveOrigine(SousCategories.MONKEYPOX);

                    // Checks the MonkeyPox gzip produced by the archive step.
                    if (File.Exists(McoInfos.FichsupOqn.FichierRegroupMonkeyPoxGZip))
                    {
                        //Action 3 on génère le fichier de transmission actuel

                        Invoke(
                            new Action(delegate
                            {
                                ucTextProgressBar1.SetNumEtapeText(
                                    CptFichsup,
                                    nbEtapes,
                                    string.Format(
                                        "Transmission du fichier Fichsup Oqn {0}",
                                        SousCategories.MONKEYPOX
                                    )
                                );
                            })
                        );

                        //Action 4 on transmet le fichier Fichsup Oqn MONKEYPOX  autant de tentative que voulu
                        await DruidesInfos.TransSrv.ControlePostRequest(
                                ProcessType.FichSupOqn,
                                DruidesInfos.AnneePeriode,
                                DruidesInfos.PeriodeForM0,
                                fileId,
                                urlId,
                                McoInfos.FichsupOqn.FichierRegroupMonkeyPoxGZip,
                                string.Empty,    
                                McoInfos.FichsupOqn.FichierResultLogMonkeyPoxGZip,
                                McoInfos.FichsupOqn.FichierResultCounterMonkeyPox,
                                McoInfos.FichsupOqn.RepResultLogMonkeyPox,
                                Champs.MCO,
                                Categories.FICHSUPOQN,
                                SousCategories.MONKEYPOX,
                                "fs_mo",
                                DruidesInfos.FinessPmsi,
                                false
                            )
                            .ContinueWith(async t1 =>
                            {
                                // Stores the MonkeyPox step, then runs
                                // ExeCreerRapportsBilanMonkeyPox.
                                step = t1.Result;
                                await ExeCreerRapportsBilanMonkeyPox(t1);
                            }, TaskContinuationOptions.OnlyOnRanToCompletion)
                            .ContinueWith(async t2 =>
                            {
                                // Runs on the chosen scheduler whether or not the MonkeyPox post
                                // completed.
                                await DoTransmission(t2);
                            }, scheduler);
                    }
                    else
                    {
                        // Writes MonkeyPox error reports from the filtered aggregation list.
                        rapportFichsupOqnSrv.CreerRapportsMcoFsMonkeyPox(
                            lstErrAgreg
                                .Where(x => x.Errors.Count > 0)
                                .ToList()
                        );
                        Invoke(
                            new Action(delegate { GererAccessibiliteUC(true); })
                        );
                        FlexibleMessageBox.Show(
                            "Il n'y a aucun fichier de type Fichsup MonkeyPox à transmettre !"
                                + Environment.NewLine
                                + "Le statut est à jour en cliquant sur actualiser",
                            "Fichsup Oqn",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information
                        );
                    }
                    // After this, CptFichsup equals the number of sections walked in this run.
                    CptFichsup++;
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Shows failures from the synchronous steps and from the awaited outer tasks. The
                // null-coalescing guards a null message. Exceptions raised inside the async
                // lambdas after their first await do not reach this catch.
                FlexibleMessageBox.Show(
                    ex.Message ?? "",
                    "Erreur génération",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
            }
            finally
            {
                // Cleared when this method leaves, even on error, though continuations started
                // above may still be running.
                DruidesInfos.TokenControleEnCours = false;
                // Re-enables the control on every path, including after a caught exception.
                Invoke(new Action(delegate { GererAccessibiliteUC(true); }));
            }

            // Returns true even after a caught exception, so callers cannot use the result to
            // detect failure.
            return true;
        }
    }
}
