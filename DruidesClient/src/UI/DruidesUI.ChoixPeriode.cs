/*
 * Handles period selection on the main form. The handlers turn the combo box choice into a
 * one-based period number, store it in DruidesInfos and in the saved user settings, and then await
 * RefreshDruideUI. Checking the M0 test box forces period "0" and keeps the chosen period aside in
 * PeriodeForM0. Unchecking it restores the chosen period and clears PeriodeForM0.
 */
using DruidesClient.Models;
using DruidesClient.UI.UC;
using Equin.ApplicationFramework;
using System;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace DruidesClient.UI
{
    public partial class DruidesUI : Form
    {
        /// <summary>
        /// In test mode, this handler only updates PeriodeForM0 and leaves Periode at the "0" set
        /// by the checkbox handler. Outside test mode, it recomputes Periode and AnneePeriode.
        /// </summary>
        private async void btnGetListFichiers_Click(object sender, EventArgs e)
        {
            if (chkPeriodeTestM0.Checked)
            {
                // IndexOf gives a zero-based position, so the third item (index 2) becomes "3".
                // Text that matches no item gives -1, which becomes "0".
                DruidesInfos.PeriodeForM0 = ((this.cbPeriode.Items.IndexOf(this.cbPeriode.Text)) + 1).ToString();
                Properties.Settings.Default.PeriodeForM0 = DruidesInfos.PeriodeForM0;
                // Saving persists the choice to user settings so it outlasts this session.
                Properties.Settings.Default.Save();
            }
            else
            {
                DruidesInfos.PeriodeLibelle = cbPeriode.Text;
                DruidesInfos.Periode = ((cbPeriode.Items.IndexOf(DruidesInfos.PeriodeLibelle)) + 1).ToString();
                Properties.Settings.Default.Periode = DruidesInfos.Periode;
                Properties.Settings.Default.Save();
                // Builds year + "-" + two-digit period, so Annee "2024" with Periode "3" gives
                // "2024-03".
                DruidesInfos.AnneePeriode = DruidesInfos.Annee + "-" + DruidesInfos.Periode.PadLeft(2, '0');
            }

            try
            {
                // The refresh runs only after every DruidesInfos field has been updated, so it
                // sees the new period.
                await RefreshDruideUI();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private async void chkPeriodeTestM0_CheckedChanged(object sender, EventArgs e)
        {
            if (chkPeriodeTestM0.Checked)
            {
                // Test mode replaces the real period with "0", while the selected entry is
                // remembered in PeriodeForM0.
                DruidesInfos.Periode = "0";
                DruidesInfos.PeriodeLibelle = "Claando1942-293-selfHe@l";
                DruidesInfos.PeriodeForM0 = ((this.cbPeriode.Items.IndexOf(this.cbPeriode.Text)) + 1).ToString();
                Properties.Settings.Default.Periode = DruidesInfos.Periode;
                Properties.Settings.Default.PeriodeForM0 = DruidesInfos.PeriodeForM0;
                Properties.Settings.Default.Save();
                // The test period "0" pads to "00", so Annee "2024" gives "2024-00".
                DruidesInfos.AnneePeriode = DruidesInfos.Annee + "-" + DruidesInfos.Periode.PadLeft(2, '0');

                // The orange colour marks test mode on both controls.
                chkPeriodeTestM0.BackColor = Color.DarkOrange;
                panelAnneePeriode.BackColor = Color.DarkOrange;
            }
            else
            {
                DruidesInfos.PeriodeLibelle = cbPeriode.Text;
                DruidesInfos.Periode = ((cbPeriode.Items.IndexOf(DruidesInfos.PeriodeLibelle)) + 1).ToString();
                // Clearing PeriodeForM0 in the saved settings means test mode no longer carries a
                // remembered period.
                DruidesInfos.PeriodeForM0 = string.Empty;
                Properties.Settings.Default.Periode = DruidesInfos.Periode;
                Properties.Settings.Default.PeriodeForM0 = DruidesInfos.PeriodeForM0;
                Properties.Settings.Default.Save();
                DruidesInfos.AnneePeriode = DruidesInfos.Annee + "-" + DruidesInfos.Periode.PadLeft(2, '0');

                // The normal blue colour is restored when test mode ends.
                chkPeriodeTestM0.BackColor = DruidesColor.DruidesColor.Bleu.Color;
                panelAnneePeriode.BackColor = DruidesColor.DruidesColor.Bleu.Color;
            }

            try
            {
                await RefreshDruideUI();
            }
            catch (Exception ex)
            {              
                throw ex;
            }
        }
    }
}
