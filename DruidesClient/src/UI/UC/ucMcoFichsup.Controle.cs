/*
 * Runs the control pass over the selected supplementary MCO file categories from a user control.
 * It first clears earlier reports and aggregates the JSON inputs. It then walks the categories in
 * a fixed order: RIHN, Lactarium, PPCO, SMUR, USMP, PCR, Vaccin, MonkeyPox. For each selected
 * category that has a gzip regroup file, it posts the file to the transmission service and runs a
 * per-category callback on the UI scheduler. When that file is absent, it builds reports locally
 * from the aggregation errors and calls a synchronous callback instead. The shared flag
 * DruidesInfos.TokenControleEnCours is raised for the whole run and lowered in the finally block,
 * where the status label is also cleared.
 */
using ApiTransmissions.Models.TransmitSteps;
using DruidesClient.Models;
using static DruidesClient.Models.Cst;
using static DruidesClient.Models.Cst.MCO;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DruidesClient.UI.UC
{
    /// <seealso cref="System.Windows.Forms.UserControl" />
    public partial class ucMcoFichsup : UserControl
    {
        /// <summary>
        /// Categories are handled one after another: each post, chained with its two continuations,
        /// is awaited before the next category begins. An exception thrown in the body is shown in
        /// an error box rather than propagated, so callers receive true when the task completes.
        /// </summary>
        private async Task<bool> LancerControleFichsupAsync()
        {
            // Captured before any await. When the method starts on a thread with a synchronization
            // context, such as the UI thread, the second continuation of each post runs there.
            // Without one, it falls back to the current scheduler, and the callbacks run wherever
            // that scheduler places them.
            TaskScheduler UiScheduler = SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current;

            try
            {
                // Set inside the try, so the finally block resets it even when report deletion,
                // aggregation or a post throws.
                DruidesInfos.TokenControleEnCours = true;
                // Receives the StepEnum returned by ControlePostRequest through the first
                // continuation. It is reset to Unknown before each category, so when a post does
                // not run to completion it stays Unknown instead of keeping the previous
                // category's value.
                ApiTransmissions.Models.TransmitSteps.StepEnum step = StepEnum.Unknown;
                string idXml = string.Empty;
                string idControle = string.Empty;
                string msg = string.Empty;
                string dateGeneration = string.Empty;

                // Created once and run before any category. The error list it returns is stored in
                // lstErrAgreg and filtered by every no-file branch below.
                var agreg = new McoAgregerJsonSrv();

                // Préparer le compteur de fichiers
                rapportFichsupSrv = new RapportMCOFichsupSrv();
                // Counts the selected categories. RIHN counts once even when both demandeur and
                // producteur are selected, because both share one regroup file and one post.
                int nbEtapes = 0;
                if (McoInfos.Fichsup.RihnDemandeurSelected || McoInfos.Fichsup.RihnProducteurSelected)
                    nbEtapes = nbEtapes + 1;
                if (McoInfos.Fichsup.LactariumSelected)
                    nbEtapes = nbEtapes + 1;
                if (McoInfos.Fichsup.PpcoSelected)
                    nbEtapes = nbEtapes + 1;
                if (McoInfos.Fichsup.SmurSelected)
                    nbEtapes = nbEtapes + 1;
                if (McoInfos.Fichsup.UsmpSelected)
                    nbEtapes = nbEtapes + 1;
                if (McoInfos.Fichsup.PcrSelected)
                    nbEtapes = nbEtapes + 1;
                if (McoInfos.Fichsup.VaccinSelected)
                    nbEtapes = nbEtapes + 1;
                if (McoInfos.Fichsup.MonkeyPoxSelected)
                    nbEtapes = nbEtapes + 1;

                // Two fixed steps plus two per selected category; for example, with RIHN, PCR and
                // Vaccin selected, 2 + 2 * 3 = 8.
                nbEtapes = 2 + 2 * nbEtapes;
                // Incremented at the end of each selected category's block, whether that block
                // posted or built local reports. After a run with no exception, it equals the
                // count taken above before the doubling.
                int cptFichsupTraite = 0;

                // Supprimer les rapport précédents
                rapportFichsupSrv.SupprimerRapports();

                // Agrérger les ficher json
                lstErrAgreg = await agreg.Run();

                // Création des rapports pour les rihn
                if (McoInfos.Fichsup.RihnDemandeurSelected || McoInfos.Fichsup.RihnProducteurSelected)
                {
                    step = ApiTransmissions.Models.TransmitSteps.StepEnum.Unknown;
                    // Fresh GUIDs for each category, so every post carries its own idXml and
                    // idControle pair.
                    idXml = Guid.NewGuid().ToString();
                    idControle = Guid.NewGuid().ToString();
                    // Called before the file check, so the origin archive for the category is
                    // created whether or not a regroup file exists.
                    CreerArchiveOrigine(SousCategories.RIHN);
                    // The gzip regroup file decides the path: if it exists, a remote control
                    // request is sent; if not, reports are built locally from the aggregation
                    // errors.
                    if (File.Exists(McoInfos.Fichsup.FichierRegroupRihnGZip))
                    {
                        // Sets the progress text through Invoke, since after an earlier await the
                        // code may not be on the UI thread. The post that follows is chained
                        // twice. The first continuation stores the returned step only when the
                        // post runs to completion. The second has no options and calls the RIHN
                        // post callback on UiScheduler even when the post faults or is cancelled,
                        // because in that case only the first continuation is cancelled. A fault
                        // carried by the post's task therefore does not reach the catch through
                        // this await.
                        this.Invoke(new Action(() => lblMessage.Text = Application.StartupPath + FichUtil.SlashRight(ConstMisc.RihnOuvertsEncoursDeTraitement)));
                        // Post du json
                        await DruidesInfos.TransSrv.ControlePostRequest(ProcessType.FichSup, DruidesInfos.AnneePeriode, DruidesInfos.PeriodeForM0, idXml, idControle, McoInfos.Fichsup.FichierRegroupRihnGZip, string.Empty, McoInfos.Fichsup.FichierResultLogRihnGZip, McoInfos.Fichsup.FichierResultCounterRihn, McoInfos.Fichsup.RepResultLogRihn, Champs.MCO, Categories.FICHSUP, SousCategories.RIHN, Cst.MCO.CodeTypeProcessFsRihn, DruidesInfos.FinessPmsi, false)
                        .ContinueWith(t => step = t.Result, TaskContinuationOptions.OnlyOnRanToCompletion).ContinueWith(t => FichsupRihnTraitementCallBackPostAsync(), UiScheduler);
                    }
                    else
                    {
                        // Filters the aggregation errors to those whose er value equals the
                        // category name, comparing both in lower case, and builds the RIHN reports
                        // from them.
                        rapportFichsupSrv.CreerRapportsMcoFsRihn(lstErrAgreg.Where(a => a.er.ToLower() == SousCategories.RIHN.ToString().ToLower()).ToList());
                        // The synchronous RIHN callback is marshalled with Invoke, whereas the
                        // post path reaches its callback through UiScheduler.
                        this.Invoke(new Action(() => FichsupRihnTraitementCallback()));
                        // Shows an information box combining two localized messages. It is called
                        // directly, not through Invoke, and it completes before the next category
                        // starts.
                        FlexibleMessageBox.Show(Lang.msg_99999070 + Environment.NewLine + Lang.msg_10000230, Lang.msg_99999050, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    // Reached on both branches. Categories that are not selected skip their whole
                    // block and leave the counter unchanged.
                    cptFichsupTraite++;
                }

                // Création des rapports pour les Lactarium
                if (McoInfos.Fichsup.LactariumSelected)
                {
                    step = ApiTransmissions.Models.TransmitSteps.StepEnum.Unknown;
                    idXml = Guid.NewGuid().ToString();
                    idControle = Guid.NewGuid().ToString();
                    // Lactarium repeats the RIHN sequence with its own regroup, log and counter
                    // files, its own result directory, CodeTypeProcessFsLac, and its own callback
                    // pair.
                    CreerArchiveOrigine(SousCategories.LACTARIUM);
                    if (File.Exists(McoInfos.Fichsup.FichierRegroupLacGZip))
                    {
                        this.Invoke(new Action(() => lblMessage.Text = Application.StartupPath + FichUtil.SlashRight(ConstMisc.EnCoursTraitementLactarium)));
                        // Post du json
                        await DruidesInfos.TransSrv.ControlePostRequest(ProcessType.FichSup, DruidesInfos.AnneePeriode, DruidesInfos.PeriodeForM0, idXml, idControle, McoInfos.Fichsup.FichierRegroupLacGZip, string.Empty, McoInfos.Fichsup.FichierResultLogLacGZip, McoInfos.Fichsup.FichierResultCounterLac, McoInfos.Fichsup.RepResultLogLac, Champs.MCO, Categories.FICHSUP, SousCategories.LACTARIUM, Cst.MCO.CodeTypeProcessFsLac, DruidesInfos.FinessPmsi, false)
                        .ContinueWith(t => step = t.Result, TaskContinuationOptions.OnlyOnRanToCompletion).ContinueWith(t => FichsupLacTraitementCallBackPostAsync(), UiScheduler);
                    }
                    else
                    {
                        // Only errors whose er value matches LACTARIUM in lower case feed these
                        // reports; errors from other categories are ignored here.
                        rapportFichsupSrv.CreerRapportsMcoFsLac(lstErrAgreg.Where(a => a.er.ToLower() == SousCategories.LACTARIUM.ToString().ToLower()).ToList());
                        this.Invoke(new Action(() => FichsupLacTraitementCallback()));
                        // Uses the same second message as the other no-file branches, with a
                        // Lactarium-specific first message and title.
                        FlexibleMessageBox.Show(Lang.msg_99999075 + Environment.NewLine + Lang.msg_10000230, Lang.msg_00217100, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    cptFichsupTraite++;
                }

                // Création des rapports pour les PPCO
                if (McoInfos.Fichsup.PpcoSelected)
                {
                    step = ApiTransmissions.Models.TransmitSteps.StepEnum.Unknown;
                    idXml = Guid.NewGuid().ToString();
                    idControle = Guid.NewGuid().ToString();
                    // PPCO follows the same path. Its post names ProcessType.FichSup with the full
                    // namespace, and its label update and post use the PPCO-specific constants.
                    CreerArchiveOrigine(SousCategories.PPCO);
                    if (File.Exists(McoInfos.Fichsup.FichierRegroupPpcoGZip))
                    {
                        this.Invoke(new Action(() => this.lblMessage.Text = Application.StartupPath + FichUtil.SlashRight(ConstMisc.EnCoursTraitementPpco)));
                        // Post du json
                        await DruidesInfos.TransSrv.ControlePostRequest(DruidesClient.Models.Cst.MCO.ProcessType.FichSup, DruidesInfos.AnneePeriode, DruidesInfos.PeriodeForM0, idXml, idControle, McoInfos.Fichsup.FichierRegroupPpcoGZip, string.Empty, McoInfos.Fichsup.FichierResultLogPpcoGZip, McoInfos.Fichsup.FichierResultCounterPpco, McoInfos.Fichsup.RepResultLogPpco, Champs.MCO, Categories.FICHSUP, SousCategories.PPCO, Cst.MCO.CodeTypeProcessFsPpco, DruidesInfos.FinessPmsi, false)
                        .ContinueWith(t => step = t.Result, TaskContinuationOptions.OnlyOnRanToCompletion).ContinueWith(t => FichsupPpcoTraitementCallBackPostAsync(), UiScheduler);
                    }
                    else
                    {
                        // Builds the PPCO reports from the matching aggregation errors. A category
                        // with no errors in lstErrAgreg passes an empty list.
                        rapportFichsupSrv.CreerRapportsMcoFsPpco(lstErrAgreg.Where(a => a.er.ToLower() == SousCategories.PPCO.ToString().ToLower()).ToList());
                        this.Invoke(new Action(() => FichsupPpcoTraitementCallback()));
                        FlexibleMessageBox.Show(Lang.msg_99998261 + Environment.NewLine + Lang.msg_10000230, Lang.msg_00217150, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    cptFichsupTraite++;
                }

                // Création des rapports pour les Smur
                if (McoInfos.Fichsup.SmurSelected)
                {
                    step = ApiTransmissions.Models.TransmitSteps.StepEnum.Unknown;
                    idXml = Guid.NewGuid().ToString();
                    idControle = Guid.NewGuid().ToString();
                    // SMUR is handled only after the PPCO chain has finished, so its identifiers
                    // and archive are created after the earlier categories complete.
                    CreerArchiveOrigine(SousCategories.SMUR);
                    if (File.Exists(McoInfos.Fichsup.FichierRegroupSmurGZip))
                    {
                        this.Invoke(new Action(() => this.lblMessage.Text = Application.StartupPath + FichUtil.SlashRight(ConstMisc.EnCoursTraitementSmur)));
                        // Post du json
                        await DruidesInfos.TransSrv.ControlePostRequest(DruidesClient.Models.Cst.MCO.ProcessType.FichSup, DruidesInfos.AnneePeriode, DruidesInfos.PeriodeForM0, idXml, idControle, McoInfos.Fichsup.FichierRegroupSmurGZip, string.Empty, McoInfos.Fichsup.FichierResultLogSmurGZip, McoInfos.Fichsup.FichierResultCounterSmur, McoInfos.Fichsup.RepResultLogSmur, Champs.MCO, Categories.FICHSUP, SousCategories.SMUR, Cst.MCO.CodeTypeProcessFsSmur, DruidesInfos.FinessPmsi, false)
                        .ContinueWith(t => step = t.Result, TaskContinuationOptions.OnlyOnRanToCompletion).ContinueWith(t => FichsupSmurTraitementCallBackPostAsync(), UiScheduler);
                    }
                    else
                    {
                        // No SMUR regroup file: the local reports and the SMUR callback run before
                        // the message box appears.
                        rapportFichsupSrv.CreerRapportsMcoFsSmur(lstErrAgreg.Where(a => a.er.ToLower() == SousCategories.SMUR.ToString().ToLower()).ToList());
                        this.Invoke(new Action(() => FichsupSmurTraitementCallback()));
                        FlexibleMessageBox.Show(Lang.msg_99998262 + Environment.NewLine + Lang.msg_10000230, Lang.msg_00217170, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    cptFichsupTraite++;
                }

                // Création des rapports pour les Usmp
                if (McoInfos.Fichsup.UsmpSelected)
                {
                    step = ApiTransmissions.Models.TransmitSteps.StepEnum.Unknown;
                    idXml = Guid.NewGuid().ToString();
                    idControle = Guid.NewGuid().ToString();
                    // USMP passes CodeTypeProcessFsUsmp and its own result paths. The FinessPmsi,
                    // AnneePeriode and PeriodeForM0 values from DruidesInfos are the same for
                    // every category.
                    CreerArchiveOrigine(SousCategories.USMP);
                    if (File.Exists(McoInfos.Fichsup.FichierRegroupUsmpGZip))
                    {
                        this.Invoke(new Action(() => this.lblMessage.Text = Application.StartupPath + FichUtil.SlashRight(ConstMisc.EnCoursTraitementUsmp)));
                        // Post du json
                        await DruidesInfos.TransSrv.ControlePostRequest(DruidesClient.Models.Cst.MCO.ProcessType.FichSup, DruidesInfos.AnneePeriode, DruidesInfos.PeriodeForM0, idXml, idControle, McoInfos.Fichsup.FichierRegroupUsmpGZip, string.Empty, McoInfos.Fichsup.FichierResultLogUsmpGZip, McoInfos.Fichsup.FichierResultCounterUsmp, McoInfos.Fichsup.RepResultLogUsmp, Champs.MCO, Categories.FICHSUP, SousCategories.USMP, Cst.MCO.CodeTypeProcessFsUsmp, DruidesInfos.FinessPmsi, false)
                        .ContinueWith(t => step = t.Result, TaskContinuationOptions.OnlyOnRanToCompletion).ContinueWith(t => FichsupUsmpTraitementCallBackPostAsync(), UiScheduler);
                    }
                    else
                    {
                        // Same filtering rule as the other categories, applied to USMP.
                        rapportFichsupSrv.CreerRapportsMcoFsUsmp(lstErrAgreg.Where(a => a.er.ToLower() == SousCategories.USMP.ToString().ToLower()).ToList());
                        this.Invoke(new Action(() => FichsupUsmpTraitementCallback()));
                        FlexibleMessageBox.Show(Lang.msg_99998266 + Environment.NewLine + Lang.msg_10000230, Lang.msg_00217190, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    cptFichsupTraite++;
                }

                // Création des rapports pour les Pcr
                if (McoInfos.Fichsup.PcrSelected)
                {
                    step = ApiTransmissions.Models.TransmitSteps.StepEnum.Unknown;
                    idXml = Guid.NewGuid().ToString();
                    idControle = Guid.NewGuid().ToString();
                    // PCR starts with a new step value and new identifiers, so nothing from USMP
                    // carries over into this request.
                    CreerArchiveOrigine(SousCategories.PCR);
                    if (File.Exists(McoInfos.Fichsup.FichierRegroupPcrGZip))
                    {
                        this.Invoke(new Action(() => this.lblMessage.Text = Application.StartupPath + FichUtil.SlashRight(ConstMisc.EnCoursTraitementPcr)));
                        // Post du json
                        await DruidesInfos.TransSrv.ControlePostRequest(DruidesClient.Models.Cst.MCO.ProcessType.FichSup, DruidesInfos.AnneePeriode, DruidesInfos.PeriodeForM0, idXml, idControle, McoInfos.Fichsup.FichierRegroupPcrGZip, string.Empty, McoInfos.Fichsup.FichierResultLogPcrGZip, McoInfos.Fichsup.FichierResultCounterPcr, McoInfos.Fichsup.RepResultLogPcr, Champs.MCO, Categories.FICHSUP, SousCategories.PCR, Cst.MCO.CodeTypeProcessFsPcr, DruidesInfos.FinessPmsi, false)
                        .ContinueWith(t => step = t.Result, TaskContinuationOptions.OnlyOnRanToCompletion).ContinueWith(t => FichsupPcrTraitementCallBackPostAsync(), UiScheduler);
                    }
                    else
                    {
                        // Builds PCR reports from the aggregation errors tagged PCR, then invokes
                        // the synchronous PCR callback.
                        rapportFichsupSrv.CreerRapportsMcoFsPcr(lstErrAgreg.Where(a => a.er.ToLower() == SousCategories.PCR.ToString().ToLower()).ToList());
                        this.Invoke(new Action(() => FichsupPcrTraitementCallback()));
                        FlexibleMessageBox.Show(Lang.msg_99998252 + Environment.NewLine + Lang.msg_10000230, Lang.msg_00217270, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    cptFichsupTraite++;
                }

                // Création des rapports pour les Vaccins
                if (McoInfos.Fichsup.VaccinSelected)
                {
                    step = ApiTransmissions.Models.TransmitSteps.StepEnum.Unknown;
                    idXml = Guid.NewGuid().ToString();
                    idControle = Guid.NewGuid().ToString();
                    // The Vaccin block uses the Vaccin regroup, log and counter files and
                    // CodeTypeProcessFsVaccin.
                    CreerArchiveOrigine(SousCategories.VACCIN);
                    if (File.Exists(McoInfos.Fichsup.FichierRegroupVaccinGZip))
                    {
                        this.Invoke(new Action(() => this.lblMessage.Text = Application.StartupPath + FichUtil.SlashRight(ConstMisc.EnCoursTraitementVaccin)));
                        // Post du json
                        await DruidesInfos.TransSrv.ControlePostRequest(DruidesClient.Models.Cst.MCO.ProcessType.FichSup, DruidesInfos.AnneePeriode, DruidesInfos.PeriodeForM0, idXml, idControle, McoInfos.Fichsup.FichierRegroupVaccinGZip, string.Empty, McoInfos.Fichsup.FichierResultLogVaccinGZip, McoInfos.Fichsup.FichierResultCounterVaccin, McoInfos.Fichsup.RepResultLogVaccin, Champs.MCO, Categories.FICHSUP, SousCategories.VACCIN, Cst.MCO.CodeTypeProcessFsVaccin, DruidesInfos.FinessPmsi, false)
                        .ContinueWith(t => step = t.Result, TaskContinuationOptions.OnlyOnRanToCompletion).ContinueWith(t => FichsupVaccinTraitementCallBackPostAsync(), UiScheduler);
                    }
                    else
                    {
                        // Vaccin errors are selected with the same case-insensitive comparison on
                        // er.
                        rapportFichsupSrv.CreerRapportsMcoFsVaccin(lstErrAgreg.Where(a => a.er.ToLower() == SousCategories.VACCIN.ToString().ToLower()).ToList());
                        this.Invoke(new Action(() => FichsupVaccinTraitementCallback()));
                        FlexibleMessageBox.Show(Lang.msg_99998258 + Environment.NewLine + Lang.msg_10000230, Lang.msg_00217290, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    cptFichsupTraite++;
                }

                // Création des rapports pour les MonkeyPox
                if (McoInfos.Fichsup.MonkeyPoxSelected)
                {
                    step = ApiTransmissions.Models.TransmitSteps.StepEnum.Unknown;
                    idXml = Guid.NewGuid().ToString();
                    idControle = Guid.NewGuid().ToString();
                    // MonkeyPox is the last category. Once its block finishes, control goes
                    // straight to the finally block.
                    CreerArchiveOrigine(SousCategories.MONKEYPOX);
                    if (File.Exists(McoInfos.Fichsup.FichierRegroupMonkeyPoxGZip))
                    {
                        this.Invoke(new Action(() => this.lblMessage.Text = Application.StartupPath + FichUtil.SlashRight(ConstMisc.EnCoursTraitementMonkeyPox)));
                        // Post du json
                        await DruidesInfos.TransSrv.ControlePostRequest(DruidesClient.Models.Cst.MCO.ProcessType.FichSup, DruidesInfos.AnneePeriode, DruidesInfos.PeriodeForM0, idXml, idControle, McoInfos.Fichsup.FichierRegroupMonkeyPoxGZip, string.Empty, McoInfos.Fichsup.FichierResultLogMonkeyPoxGZip, McoInfos.Fichsup.FichierResultCounterMonkeyPox, McoInfos.Fichsup.RepResultLogMonkeyPox, Champs.MCO, Categories.FICHSUP, SousCategories.MONKEYPOX, Cst.MCO.CodeTypeProcessFsMonkeyPox, DruidesInfos.FinessPmsi, false)
                        .ContinueWith(t => step = t.Result, TaskContinuationOptions.OnlyOnRanToCompletion).ContinueWith(t => FichsupMonkeyPoxTraitementCallBackPostAsync(), UiScheduler);
                    }
                    else
                    {
                        // Builds the MonkeyPox reports from the matching errors before the
                        // callback and message box.
                        rapportFichsupSrv.CreerRapportsMcoFsMonkeyPox(lstErrAgreg.Where(a => a.er.ToLower() == SousCategories.MONKEYPOX.ToString().ToLower()).ToList());
                        this.Invoke(new Action(() => FichsupMonkeyPoxTraitementCallback()));
                        FlexibleMessageBox.Show(Lang.msg_99998267 + Environment.NewLine + Lang.msg_10000230, Lang.msg_00217310, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    // After this increment, the counter covers every category selected for the
                    // run.
                    cptFichsupTraite++;
                }
            }
            catch (Exception ex)
            {
                // Catches an exception from report deletion, aggregation, archive creation, local
                // report building, the callbacks or a continuation that throws. The run stops at
                // the category where the exception occurred, and later categories in the order are
                // not processed.
                FlexibleMessageBox.Show(ex.Message ?? "", Lang.msg_99995900, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Lowered on every exit path, including after an error has been shown by the
                // catch.
                DruidesInfos.TokenControleEnCours = false;
                // Clears the progress label through Invoke, since this block may run on a thread
                // other than the UI thread.
                this.Invoke(new Action(() => lblMessage.Text = string.Empty));
            }

            // Reached both after a full run and after a caught exception, so the returned value
            // does not tell the caller which of the two happened.
            return true;
        }

    }

}
