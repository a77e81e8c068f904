// Written from its callers: the state refresh that ucMcoFichsup.VisibleChanged/.Transmettre/.Traiter run after loading, sending and
// processing, the callbacks the check (ucMcoFichsup.Controle) runs once each sub-category is done, and the step
// display of the processing (ucMcoFichsup.TraiterEtape).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DruidesClient.Models;
using DruidesClient.Services;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoFichsup
    {
        /// <summary>Aggregation errors and report service of the running check, read by its callbacks.</summary>
        private List<Record> lstErrAgreg;
        private RapportMCOFichsupSrv rapportFichsupSrv;

        /// <summary>Each file's chooser and state control with its sub-category (both RIHN files make one).</summary>
        private (SousCategories sc, ucImportFichier fic, ucEtatTransmission etat)[] Fichiers => new[]
        {
            (SousCategories.RIHN, ucImportFichierRihnProd, ucEtatTransmissionRihnProd),
            (SousCategories.RIHN, ucImportFichierRihnDemand, ucEtatTransmissionRihnDemand),
            (SousCategories.LACTARIUM, ucImportFichierLac, ucEtatTransmissionLac),
            (SousCategories.PPCO, ucImportFichierPpco, ucEtatTransmissionPPCO),
            (SousCategories.SMUR, ucImportFichierSmur, ucEtatTransmissionSMUR),
            (SousCategories.USMP, ucImportFichierUsmp, ucEtatTransmissionUSMP),
            (SousCategories.PCR, ucImportFichierPCR_TAG, ucEtatTransmissionPCR_TAG),
            (SousCategories.VACCIN, ucImportFichierVaccin, ucEtatTransmissionVaccin),
            (SousCategories.MONKEYPOX, ucImportFichierMonkeyPox, ucEtatTransmissionMonkeyPox),
        };

        /// <summary>
        /// Shows again, file by file, the reports and the transmission state (one server call at a time), the
        /// screen locked meanwhile; it is given back at the end, also after a send or a processing run.
        /// </summary>
        public async Task RefreshEtatsTransmissions()
        {
            GererAccessibiliteUC(false);
            foreach (var f in Fichiers)
                await AfficherEtatAsync(f.fic, f.etat);
            GererAccessibiliteUC(true);
        }

        /// <summary>The state of a ticked file is looked up and its label shown (hidden at load until then).</summary>
        private async Task AfficherEtatAsync(ucImportFichier fic, ucEtatTransmission etat)
        {
            await GererEtatTransmissions(etat, fic);
            etat.lblEtatTransmission.Visible = etat.Enabled;
        }

        // Without a post, the sub-category's reports were just made from the aggregation errors; after a post
        // they are made here from the result log the check brought back. Then its state controls show them.
        private void FichsupRihnTraitementCallback() => _ = AfficherControleAsync(SousCategories.RIHN);
        private Task FichsupRihnTraitementCallBackPostAsync() => FinControleAsync(SousCategories.RIHN);
        private void FichsupLacTraitementCallback() => _ = AfficherControleAsync(SousCategories.LACTARIUM);
        private Task FichsupLacTraitementCallBackPostAsync() => FinControleAsync(SousCategories.LACTARIUM);
        private void FichsupPpcoTraitementCallback() => _ = AfficherControleAsync(SousCategories.PPCO);
        private Task FichsupPpcoTraitementCallBackPostAsync() => FinControleAsync(SousCategories.PPCO);
        private void FichsupSmurTraitementCallback() => _ = AfficherControleAsync(SousCategories.SMUR);
        private Task FichsupSmurTraitementCallBackPostAsync() => FinControleAsync(SousCategories.SMUR);
        private void FichsupUsmpTraitementCallback() => _ = AfficherControleAsync(SousCategories.USMP);
        private Task FichsupUsmpTraitementCallBackPostAsync() => FinControleAsync(SousCategories.USMP);
        private void FichsupPcrTraitementCallback() => _ = AfficherControleAsync(SousCategories.PCR);
        private Task FichsupPcrTraitementCallBackPostAsync() => FinControleAsync(SousCategories.PCR);
        private void FichsupVaccinTraitementCallback() => _ = AfficherControleAsync(SousCategories.VACCIN);
        private Task FichsupVaccinTraitementCallBackPostAsync() => FinControleAsync(SousCategories.VACCIN);
        private void FichsupMonkeyPoxTraitementCallback() => _ = AfficherControleAsync(SousCategories.MONKEYPOX);
        private Task FichsupMonkeyPoxTraitementCallBackPostAsync() => FinControleAsync(SousCategories.MONKEYPOX);

        private Task FinControleAsync(SousCategories sc)
        {
            try
            {
                Action<List<Record>> creer = sc switch
                {
                    SousCategories.RIHN => rapportFichsupSrv.CreerRapportsMcoFsRihn,
                    SousCategories.LACTARIUM => rapportFichsupSrv.CreerRapportsMcoFsLac,
                    SousCategories.PPCO => rapportFichsupSrv.CreerRapportsMcoFsPpco,
                    SousCategories.SMUR => rapportFichsupSrv.CreerRapportsMcoFsSmur,
                    SousCategories.USMP => rapportFichsupSrv.CreerRapportsMcoFsUsmp,
                    SousCategories.PCR => rapportFichsupSrv.CreerRapportsMcoFsPcr,
                    SousCategories.VACCIN => rapportFichsupSrv.CreerRapportsMcoFsVaccin,
                    _ => rapportFichsupSrv.CreerRapportsMcoFsMonkeyPox,
                };
                creer(lstErrAgreg.Where(a => a.er == sc.ToString().ToLower()).ToList());
            }
            catch (Exception ex)
            {
                Manager.Factory.GetSrv<ErrorForm>().Show(new[] { ex.Message });
            }
            return (Task)Invoke(new Func<Task>(() => AfficherControleAsync(sc)));
        }

        /// <summary>The sub-category's state controls show its reports; the screen is then given back.</summary>
        private async Task AfficherControleAsync(SousCategories sc)
        {
            foreach (var f in Fichiers.Where(f => f.sc == sc))
                await AfficherEtatAsync(f.fic, f.etat);
            GererAccessibiliteUC(true);
        }

        // Steps of the processing (ucMcoFichsup.TraiterEtape), on the progress bar.
        private void AfficherDebutEtape(string trtEnCours, int numEtape, int nbEtapes, SousCategories sc)
            => ucTextProgressBar1.SetNumEtapeText(numEtape, nbEtapes, "Traitement " + trtEnCours + " lancé...");

        private void AfficherSuiviEtape(string trtEnCours, int numEtape, int nbEtapes, int compteur)
            => ucTextProgressBar1.SetNumEtapeText(numEtape, nbEtapes, "Traitement " + trtEnCours + " en cours (" + compteur + ")...");

        private void AfficherFinEtape(string trtEnCours, int numEtape, int nbEtapes, SousCategories sc, EtatTraitement etat)
            => ucTextProgressBar1.SetNumEtapeText(numEtape, nbEtapes, "Traitement " + trtEnCours + " terminé : " + etat);
    }
}
