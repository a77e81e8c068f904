/*
 * When the control becomes visible, refreshes each file-import sub-control from its current import
 * state, passes the resulting file names to MajVariableFichSup, sets the action buttons for
 * offline mode and a running control, then awaits RefreshEtatsTransmissions. _chargementEcran
 * stays true for the whole pass and is reset in finally.
 */
namespace DruidesClient.UI.UC;

using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

using Druides;
using DruidesClient.Models;

using Microsoft.WindowsAPICodePack.Dialogs;

using Newtonsoft.Json;

using Serilog;
using Serilog.Events;

using AttributeCollection = System.ComponentModel.AttributeCollection;
using Task = System.Threading.Tasks.Task;
using CheckBox = System.Windows.Forms.CheckBox;
using File = System.IO.File;
using GroupBox = System.Windows.Forms.GroupBox;
using MessageBox = System.Windows.Forms.MessageBox;

public partial class ucMcoFichsup : UserControl
{
    private async void ucMcoFichsup_VisibleChanged(object sender, EventArgs e)
    {
        try
        {
            _chargementEcran = true;

            if (Visible)
            {
                foreach (System.Windows.Forms.Control control in panelMain.Controls)
                {
                    // Exact type comparison: only direct GroupBox children of panelMain are
                    // scanned, and a subclass of GroupBox or ucImportFichier would not match.
                    if (control.GetType() == typeof(GroupBox))
                    {
                        foreach (System.Windows.Forms.Control ctrl in control.Controls)
                        {
                            if (ctrl.GetType() == typeof(ucImportFichier))
                            {
                                var ucFic = (ucImportFichier)ctrl;

                                // Visible import controls reload their file name and take their
                                // tick from ImportFichierEnCours.Coche; hidden ones are cleared so
                                // no stale name or tick remains.
                                if (ucFic.Visible)
                                {
                                    ucFic.ChargerNomFichier();
                                    ucFic.cbFic.Checked = ucFic.ImportFichierEnCours.Coche;
                                }
                                else
                                {
                                    ucFic.NomFichier = string.Empty;
                                    ucFic.cbFic.Checked = false;
                                }
                            }
                        }
                    }
                }

                // Runs after the loop so each call sees the names just loaded or cleared; a hidden
                // control passes an empty string.
                MajVariableFichSup(ucImportFichierRihnProd, ucImportFichierRihnProd.NomFichier);
                MajVariableFichSup(ucImportFichierRihnDemand, ucImportFichierRihnDemand.NomFichier);
                MajVariableFichSup(ucImportFichierLac, ucImportFichierLac.NomFichier);
                MajVariableFichSup(ucImportFichierPpco, ucImportFichierPpco.NomFichier);
                MajVariableFichSup(ucImportFichierSmur, ucImportFichierSmur.NomFichier);
                MajVariableFichSup(ucImportFichierUsmp, ucImportFichierUsmp.NomFichier);
                MajVariableFichSup(ucImportFichierPCR_TAG, ucImportFichierPCR_TAG.NomFichier);
                MajVariableFichSup(ucImportFichierVaccin, ucImportFichierVaccin.NomFichier);
                MajVariableFichSup(ucImportFichierMonkeyPox, ucImportFichierMonkeyPox.NomFichier);

                // The &= only ever disables: a button already disabled stays so. btnControler is
                // assigned outright, so it is re-enabled whenever no control token is in progress.
                btnEtatePMSI.Enabled &= !DruidesInfos.ModeHorsLigne;
                btnControler.Enabled = !DruidesInfos.TokenControleEnCours;
                btnExporter.Enabled &= btnExporter.Enabled;
                btnTraiter.Enabled &= !DruidesInfos.ModeHorsLigne;
                btnTransmettre.Enabled &= !DruidesInfos.ModeHorsLigne;
                
                    
                // Awaited inside the try, so the loading flag stays set until the refresh
                // completes.
                await RefreshEtatsTransmissions();
            }

            
        }

        catch
        {
        }

        finally
        {
            _chargementEcran = false;
        }
    }
}
