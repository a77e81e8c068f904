/*
 * Keeps the transmission-status indicators of the supplementary-file screen in step with the
 * server. Each TypeFichier is mapped to a process code, and the status is fetched through
 * DruidesInfos.TransSrv for the current AnneePeriode and FinessPmsi, then converted to
 * EtatTransmission, with INDETERMINE as the fallback. UCEtatTransmission_Watcher refreshes one
 * indicator from its own TypeFichier. The mouse-down handler finds the indicator in the same
 * GroupBox as the clicked import control, clears its error, awaits GererEtatTransmissions and only
 * then calls MajVariableFichSup. GererEtatTransmissions also sets the indicator's title, or
 * disables it when the file checkbox is unticked.
 */
using ApiTransmissions.Models.TransmitSteps;
using DruidesClient.Common;
using DruidesClient.Models;
using DruidesClient.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoFichsup : UserControl
    {
        #region Gestion des evenements

        #region Autres événements
        /// <summary>
        /// Refreshes the indicator that raised the event. The sender cast comes before the try, so
        /// a sender of another type throws out of this async void handler instead of falling back
        /// to INDETERMINE.
        /// </summary>
        private async void UCEtatTransmission_Watcher(object sender, EventArgs e)
        {
            ucEtatTransmission ucEtatTransmit = (ucEtatTransmission)sender;
            Cst.MCO.ProcessType processType = Cst.MCO.ProcessType.FichSup;
            string codeTypeProcess = string.Empty;

            try
            {
                // Both RIHN kinds share one process code. A TypeFichier not listed here leaves
                // codeTypeProcess empty, and the server call is still made with it.
                switch (ucEtatTransmit.TypeFichier)
                {
                    case TypeFichier.RIHNPROD:
                        codeTypeProcess = Cst.MCO.CodeTypeProcessFsRihn;
                        break;
                    case TypeFichier.RIHNDEMAND:
                        codeTypeProcess = Cst.MCO.CodeTypeProcessFsRihn;
                        break;
                    case TypeFichier.LACTARIUM:
                        codeTypeProcess = Cst.MCO.CodeTypeProcessFsLac;
                        break;
                    case TypeFichier.PPCO:
                        codeTypeProcess = Cst.MCO.CodeTypeProcessFsPpco;
                        break;
                    case TypeFichier.SMUR:
                        codeTypeProcess = Cst.MCO.CodeTypeProcessFsSmur;
                        break;
                    case TypeFichier.USMP:
                        codeTypeProcess = Cst.MCO.CodeTypeProcessFsUsmp;
                        break;
                    case TypeFichier.PCR_TAG:
                        codeTypeProcess = Cst.MCO.CodeTypeProcessFsPcr;
                        break;
                    case TypeFichier.VACCIN:
                        codeTypeProcess = Cst.MCO.CodeTypeProcessFsVaccin;
                        break;
                    case TypeFichier.MONKEYPOX:
                        codeTypeProcess = Cst.MCO.CodeTypeProcessFsMonkeyPox;
                        break;
                }

                // Unlike GererEtatTransmissions, this path does not check ModeHorsLigne and does
                // not go through Invoke.
                TransmissionStatut transStatut = await DruidesInfos.TransSrv.GetEtatTransmission(processType,
                    codeTypeProcess, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);

                // INDETERMINE is the fallback passed to Utils.ToEnum for the returned Etat.
                ucEtatTransmit.EtatTransmission = Utils.ToEnum(transStatut.Etat, EtatTransmission.INDETERMINE);
            }
            catch
            {
                // Any exception, including a null transStatut, leaves the indicator INDETERMINE
                // rather than escaping the async void handler.
                ucEtatTransmit.EtatTransmission = EtatTransmission.INDETERMINE;
            }
        }
        private async void CtrUCImportFichier_MouseDown(object sender, MouseEventArgs e)
        {
            //Si pas chargé on ne fait pas ces traitements
            //Dans certains cas le IDesigner fait appel à ce chargement en tout début
            //On a donc un problème d'accès aux objets windows form non instanciés
            if (_chargementEcran)
                return;

            //recup des contrôles nécessaires
            GroupBox gpb = (GroupBox)((Control)sender).Parent.Parent.Parent;
            // Relies on the control tree: the sender sits two levels inside its ucImportFichier
            // and three inside the GroupBox. A change in nesting makes these casts throw.
            ucImportFichier ctrl = (ucImportFichier)(((Control)sender).Parent.Parent);
            ucEtatTransmission UCEtatTransmit = null;
            // Keeps the last ucEtatTransmission found in the GroupBox. If there is none, null is
            // passed to GererEtatTransmissions.
            foreach (Control item in gpb.Controls)
            {
                // Exact type match, so a control derived from ucEtatTransmission is not picked up.
                if (item.GetType() == typeof(ucEtatTransmission))
                {
                    UCEtatTransmit = item as ucEtatTransmission;
                }
            }

            //suppression message d'erreur
            errorProvider.SetError(ctrl, "");

            //Gestion etat transmission
            await GererEtatTransmissions(UCEtatTransmit, ctrl);

            //recup var fichsup
            MajVariableFichSup(ctrl, ctrl.NomFichier);
        }

        /// <summary>
        /// Gestion état transmission
        /// </summary>
        /// <param name="ucEtatTransmit"></param>
        /// <param name="ucFic"></param>
        /// <returns></returns>
        public async Task GererEtatTransmissions(ucEtatTransmission ucEtatTransmit, ucImportFichier ucFic)
        {
            string typeProcess = string.Empty;
            string titreFichier = string.Empty;
            TypeFichier typeFichier = TypeFichier.NONE;
            // Same process-code mapping as the watcher, plus the title and the TypeFichier handed
            // to RecupererNomFichierRapport. Both RIHN kinds use the RIHNPROD daily title. An
            // unlisted kind keeps NONE, an empty title and an empty code.
            switch (ucFic.TypeFichier)
            {
                case TypeFichier.RIHNPROD:
                    titreFichier = Cst.MCO.FS.RIHNPROD.JOURNALIER;
                    typeProcess = Cst.MCO.CodeTypeProcessFsRihn;
                    typeFichier = TypeFichier.RIHNPROD;
                    break;
                case TypeFichier.RIHNDEMAND:
                    titreFichier = Cst.MCO.FS.RIHNPROD.JOURNALIER;
                    typeProcess = Cst.MCO.CodeTypeProcessFsRihn;
                    typeFichier = TypeFichier.RIHNDEMAND;
                    break;
                case TypeFichier.LACTARIUM:
                    titreFichier = Cst.MCO.FS.LACTARIUM;
                    typeProcess = Cst.MCO.CodeTypeProcessFsLac;
                    typeFichier = TypeFichier.LACTARIUM;
                    break;
                case TypeFichier.PPCO:
                    titreFichier = Cst.MCO.FS.PPCO;
                    typeProcess = Cst.MCO.CodeTypeProcessFsPpco;
                    typeFichier = TypeFichier.PPCO;
                    break;
                case TypeFichier.SMUR:
                    titreFichier = Cst.MCO.FS.SMUR;
                    typeProcess = Cst.MCO.CodeTypeProcessFsSmur;
                    typeFichier = TypeFichier.SMUR;
                    break;
                case TypeFichier.USMP:
                    titreFichier = Cst.MCO.FS.USMP;
                    typeProcess = Cst.MCO.CodeTypeProcessFsUsmp;
                    typeFichier = TypeFichier.USMP;
                    break;
                case TypeFichier.PCR_TAG:
                    titreFichier = Cst.MCO.FS.PCR_TAG;
                    typeProcess = Cst.MCO.CodeTypeProcessFsPcr;
                    typeFichier = TypeFichier.PCR_TAG;
                    break;
                case TypeFichier.MONKEYPOX:
                    titreFichier = Cst.MCO.FS.MONKEYPOX;
                    typeProcess = Cst.MCO.CodeTypeProcessFsMonkeyPox;
                    typeFichier = TypeFichier.MONKEYPOX;
                    break;
                case TypeFichier.VACCIN:
                    titreFichier = Cst.MCO.FS.VACCIN;
                    typeProcess = Cst.MCO.CodeTypeProcessFsVaccin;
                    typeFichier = TypeFichier.VACCIN;
                    break;
            }

            // Unticked file: the indicator is disabled and reset, and neither the report name nor
            // the server status is fetched.
            if (ucFic.cbFic.Checked == false)
            {
                ucEtatTransmit.Enabled = false;
                ucEtatTransmit.EtatTransmission = EtatTransmission.INDETERMINE;
                return;
            }
            else
            {
                ucEtatTransmit.Enabled = true;
                ucEtatTransmit.TitreFichier = titreFichier;
                // Runs before the DesignMode check, so it happens even in the designer.
                RecupererNomFichierRapport(typeFichier);
            }

            // In the designer, stop before any server call.
            if (DesignMode)
                return;

            try
            {

                TransmissionStatut transStatut;

                // Offline mode skips the server and shows INDETERMINE.
                if (!DruidesInfos.ModeHorsLigne)
                {
                    transStatut = await DruidesInfos.TransSrv.GetEtatTransmission(Cst.MCO.ProcessType.FichSup,
                                                                                 typeProcess,
                                                                                 DruidesInfos.AnneePeriode,
                                                                                 DruidesInfos.FinessPmsi);

                    // Invoke runs the assignment on the thread that owns this control and waits
                    // for it to finish before returning.
                    Invoke(new Action(() =>
                    {
                        ucEtatTransmit.EtatTransmission = Utils.ToEnum(transStatut.Etat, EtatTransmission.INDETERMINE);
                    }));

                }
                else
                {
                    Invoke(new Action(() =>
                    {
                        ucEtatTransmit.EtatTransmission = EtatTransmission.INDETERMINE;
                    }));

                }
            }
            catch
            {
                // Any failure of the call or the conversion shows INDETERMINE, set on the
                // control's thread like the other branches.
                Invoke(new Action(() =>
                {
                    ucEtatTransmit.EtatTransmission = EtatTransmission.INDETERMINE;
                }));

            }
        }

        #endregion 
        #endregion
    }
}
