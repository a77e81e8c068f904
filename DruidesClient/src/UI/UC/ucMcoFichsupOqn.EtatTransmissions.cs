/*
 * Refreshes the transmission-status panel paired with each supplementary OQN import control.
 * GererEtatTransmissionsFichiers walks six panel/import pairs in order. For each pair,
 * GererEtatTransmissions maps the file type to a title and process code, then disables the panel
 * if the file is unchecked. Otherwise it asks DruidesInfos.TransSrv for the state for
 * DruidesInfos.AnneePeriode and FinessPmsi. OnCheckFichOqnChanged reruns this for one pair when
 * its checkbox changes, and btnActualiser2_Click re-queries one panel on demand.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

using DruidesClient.Common;
using DruidesClient.Models;

using static DruidesClient.Models.Cst.MCO;
using TypeFichier = DruidesClient.Models.TypeFichier;

namespace DruidesClient.UI.UC
{
    /// <summary>
    /// Classe gérant les fichiers sup oqn
    /// </summary>
    public partial class ucMcoFichsupOqn : UserControl
    {
        /// <summary>
        /// Met à jour l'état des transmissions de chaque fichier
        /// </summary>
        private async Task GererEtatTransmissionsFichiers()
        {
            // Each call is awaited before the next starts, so the service queries run one after
            // another and each pair is fully updated in this order.
            await this.GererEtatTransmissions(this.ucEtatTransmissionRihnProd, this.ucImportFichierRihnProd);
            await this.GererEtatTransmissions(this.ucEtatTransmissionRihnDemand, this.ucImportFichierRihnDemand);
            await this.GererEtatTransmissions(this.ucEtatTransmissionPPCO, this.ucImportFichierPpco);
            await this.GererEtatTransmissions(this.ucEtatTransmissionPCR_TAG, this.ucImportFichierPCR_TAG);
            await this.GererEtatTransmissions(this.ucEtatTransmissionVaccin, this.ucImportFichierVaccin);
            await this.GererEtatTransmissions(this.ucEtatTransmissionMonkeyPox, this.ucImportFichierMonkeyPox);
        }

        /// <summary>
        /// Prépare les informations du fichier sélectionné
        /// </summary>
        private async Task GererEtatTransmissions(ucEtatTransmission ucEtatTransmit, ucImportFichier ucFic)
        {
            string processus = "";
            string codeProcessFs = "";
            TypeFichier typeFic = TypeFichier.NONE;

            // RIHNPROD and RIHNDEMAND get the same title and process code and differ only in
            // typeFic. An unlisted type keeps empty strings and TypeFichier.NONE.
            switch (ucFic.TypeFichier)
            {
                case TypeFichier.RIHNPROD:
                    processus = "Recueil d'informations honoraires non pratiquien - Production de soins";
                    codeProcessFs = Cst.MCO.CodeTypeProcessFsRihn;
                    typeFic = TypeFichier.RIHNPROD;
                    break;
                case TypeFichier.RIHNDEMAND:
                    processus = "Recueil d'informations honoraires non pratiquien - Production de soins";
                    codeProcessFs = Cst.MCO.CodeTypeProcessFsRihn;
                    typeFic = TypeFichier.RIHNDEMAND;
                    break;
                case TypeFichier.PPCO:
                    processus = "Produits, prestations et consommations non facturables";
                    codeProcessFs = Cst.MCO.CodeTypeProcessFsPpco;
                    typeFic = TypeFichier.PPCO;
                    break;
                case TypeFichier.PCR_TAG:
                    processus = "Test amplification génique Covid";
                    codeProcessFs = Cst.MCO.CodeTypeProcessFsPcr;
                    typeFic = TypeFichier.PCR_TAG;
                    break;
                case TypeFichier.VACCIN:
                    processus = "Doses vaccinales anti-Covid";
                    codeProcessFs = Cst.MCO.CodeTypeProcessFsVaccin;
                    typeFic = TypeFichier.VACCIN;
                    break;
                case TypeFichier.MONKEYPOX:
                    processus = "Monkeypox";
                    codeProcessFs = Cst.MCO.CodeTypeProcessFsMonkeyPox;
                    typeFic = TypeFichier.MONKEYPOX;
                    break;
                default:
                    break;
            }

            // An unchecked file disables its panel and resets it to INDETERMINE before any service
            // call, so its title is left as it was.
            if (ucFic.cbFic.Checked == false)
            {
                ucEtatTransmit.Enabled = false;
                ucEtatTransmit.EtatTransmission = EtatTransmission.INDETERMINE;
                return;
            }
            ucEtatTransmit.Enabled = true;
            ucEtatTransmit.TitreFichier = processus;
           
            // This runs before the design-mode check, so it is reached in the designer too.
            this.RecupererNomFichierRapport(typeFic);

            // In the designer, execution stops here, before the offline check and any service
            // call.
            if (DesignMode) return;

            try
            {
                if (DruidesInfos.ModeHorsLigne)
                {
                    // Offline mode shows INDISPONIBLE without contacting the service.
                    ucEtatTransmit.EtatTransmission = EtatTransmission.INDISPONIBLE;
                    return;
                }

                TransmissionStatut statut = await DruidesInfos.TransSrv.GetEtatTransmission(Cst.MCO.ProcessType.FichSupOqn, codeProcessFs, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                // The returned Etat is converted with INDETERMINE passed as the default value.
                ucEtatTransmit.EtatTransmission = Utils.ToEnum(statut.Etat, EtatTransmission.INDETERMINE);
            }
            catch
            {
                // Any exception from the query or the conversion, including a null statut, ends in
                // INDETERMINE rather than propagating out of the async call.
                ucEtatTransmit.EtatTransmission = EtatTransmission.INDETERMINE;
            }
        }

        /// <summary>
        /// Evénement de sélection d'un fichier sur OQN
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void OnCheckFichOqnChanged(object sender, EventArgs e)
        {
            // While the screen is loading, checkbox changes are ignored, so setting initial values
            // triggers no service calls.
            if (_chargementEcran)
            {
                return;
            }

            // This depends on a fixed nesting: the checkbox sits two levels inside its
            // ucImportFichier, which sits inside the GroupBox that also holds the matching status
            // panel. A different layout makes these casts yield null.
            GroupBox grp = ((Control)sender).Parent.Parent.Parent as GroupBox;
            ucImportFichier ucFic = ((Control)sender).Parent.Parent as ucImportFichier;
            ucEtatTransmission ucEtatTransmit = null;
            // Only direct children of exactly type ucEtatTransmission match. If several are
            // present, the last one found is used.
            foreach (Control ctr in grp.Controls)
            {
                if (ctr.GetType() == typeof(ucEtatTransmission))
                {
                    ucEtatTransmit = ctr as ucEtatTransmission;
                }
            }

            // Clears any earlier error shown on the import control before its state is refreshed.
            this.errorProvider.SetError(ucFic, "");
            await GererEtatTransmissions(ucEtatTransmit, ucFic);
            // Runs only after the state refresh has been awaited, passing the control's current
            // file name.
            MajVariableFichSup(ucFic, ucFic.NomFichier);
        }

        /// <summary>
        /// Obtient l'état de la transmission.
        /// </summary>
        private async void btnActualiser2_Click(object sender, EventArgs e)
        {
            // The sender is taken to be the status panel itself, whose TypeFichier chooses the
            // process code.
            ucEtatTransmission ucEtatTransmit = sender as ucEtatTransmission;

            Cst.MCO.ProcessType tProcess = Cst.MCO.ProcessType.FichSupOqn;
            string codeProcess = string.Empty;

            //Obtention de l'état
            try
            {
                // Same mapping as in GererEtatTransmissions, with an unknown type keeping the
                // empty code. This path does not check the checkbox or offline mode before
                // querying.
                codeProcess = ucEtatTransmit.TypeFichier switch
                {
                    TypeFichier.RIHNPROD => CodeTypeProcessFsRihn,
                    TypeFichier.RIHNDEMAND => CodeTypeProcessFsRihn,
                    TypeFichier.PPCO => CodeTypeProcessFsPpco,
                    TypeFichier.PCR_TAG => CodeTypeProcessFsPcr,
                    TypeFichier.VACCIN => CodeTypeProcessFsVaccin,
                    TypeFichier.MONKEYPOX => CodeTypeProcessFsMonkeyPox,
                    _ => codeProcess
                };

                TransmissionStatut statut = await DruidesInfos.TransSrv.GetEtatTransmission(tProcess, codeProcess, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                ucEtatTransmit.EtatTransmission = Utils.ToEnum(statut.Etat, EtatTransmission.INDETERMINE);
            }
            catch
            {
                ucEtatTransmit.EtatTransmission = EtatTransmission.INDETERMINE;
            }
        }
    }
}
