/*
 * Packs the user's imported source files into one zip archive, and manages the state and layout of
 * the stay-file control panel while work runs. The group boxes behave as an accordion:
 * `_hauteursCtrl_accordeon` maps each group box name to its full height, collapsing or expanding
 * one box moves the boxes listed after it by the height change, and the box is reopened when one
 * of its import fields carries an error. `GererAccessibiliteUC` turns the buttons and groups on or
 * off together and shows the wait indicator while they are off.
 */
#define TRACE
#pragma warning disable 1591
#pragma warning disable 1573
#pragma warning disable 0169
namespace DruidesClient.UI.UC
{
    using DruidesClient.Models;
    using static DruidesClient.Models.McoInfos;
    using Microsoft.Extensions.DependencyInjection;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.IO;
    using System.IO.Compression;
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography.X509Certificates;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public partial class ucMcoSejours : UserControl
    {
        /// <summary>
        /// Rebuilds the origin zip from scratch and adds one entry per import field. Each entry is
        /// named FINESS_year_period_ plus an extension constant, so the entry names do not depend
        /// on the paths the user picked. The RSS, ANOHOSP and UM files are always added: if one of
        /// those paths is empty, `CreateEntryFromFile` throws and the exception propagates to the
        /// caller. The remaining files are added only when their path is filled in. The method
        /// returns true when no exception occurs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CreerArchiveOrigine()
        {
            try
            {
                var succes = true;
                var filename = string.Empty;
                // An existing archive is deleted first, so no entry from a previous run is kept.
                if (File.Exists(Sejours.FichierOrigineSejourZip))
                {
                    File.Delete(Sejours.FichierOrigineSejourZip);
                }

                // The `ZipArchive` is disposed before the `FileStream` because of the nesting
                // order. That order writes the zip directory into the stream before the file is
                // closed.
                using (var archive = new FileStream(Sejours.FichierOrigineSejourZip, FileMode.Create))
                using (var zipFile = new ZipArchive(archive, ZipArchiveMode.Create))
                {
                    // The Fastest compression level favours speed over archive size for these
                    // files.
                    filename = $"{DruidesInfos.FinessPmsi}_{DruidesInfos.Annee}_{DruidesInfos.Periode}_{Cst.MCO.ExtensionRss}";
                    _ = zipFile.CreateEntryFromFile(ucImportFichierRSS.txtFichierImport.Text, filename, CompressionLevel.Fastest);
                    filename = $"{DruidesInfos.FinessPmsi}_{DruidesInfos.Annee}_{DruidesInfos.Periode}_{Cst.MCO.ExtensionAnoHosp}";
                    _ = zipFile.CreateEntryFromFile(ucImportFichierANOHOSP.txtFichierImport.Text, filename, CompressionLevel.Fastest);
                    filename = $"{DruidesInfos.FinessPmsi}_{DruidesInfos.Annee}_{DruidesInfos.Periode}_{Cst.MCO.ExtensionUm}";
                    _ = zipFile.CreateEntryFromFile(ucImportFichierUM.txtFichierImport.Text, filename, CompressionLevel.Fastest);
                    if (!string.IsNullOrEmpty(ucImportFichierMED.txtFichierImport.Text))
                    {
                        filename = $"{DruidesInfos.FinessPmsi}_{DruidesInfos.Annee}_{DruidesInfos.Periode}_{Cst.MCO.ExtensionFcMed}";
                        _ = zipFile.CreateEntryFromFile(ucImportFichierMED.txtFichierImport.Text, filename, CompressionLevel.Fastest);
                    }

                    if (!string.IsNullOrEmpty(ucImportFichierMEDAPAC.txtFichierImport.Text))
                    {
                        filename = $"{DruidesInfos.FinessPmsi}_{DruidesInfos.Annee}_{DruidesInfos.Periode}_{Cst.MCO.ExtensionFcMedAtu}";
                        _ = zipFile.CreateEntryFromFile(ucImportFichierMEDAPAC.txtFichierImport.Text, filename, CompressionLevel.Fastest);
                    }

                    if (!string.IsNullOrEmpty(ucImportFichierDMI.txtFichierImport.Text))
                    {
                        filename = $"{DruidesInfos.FinessPmsi}_{DruidesInfos.Annee}_{DruidesInfos.Periode}_{Cst.MCO.ExtensionFcDmi}";
                        _ = zipFile.CreateEntryFromFile(ucImportFichierDMI.txtFichierImport.Text, filename, CompressionLevel.Fastest);
                    }

                    if (!string.IsNullOrEmpty(ucImportFichierPIE.txtFichierImport.Text))
                    {
                        filename = $"{DruidesInfos.FinessPmsi}_{DruidesInfos.Annee}_{DruidesInfos.Periode}_{Cst.MCO.ExtensionFcPie}";
                        _ = zipFile.CreateEntryFromFile(ucImportFichierPIE.txtFichierImport.Text, filename, CompressionLevel.Fastest);
                    }

                    if (!string.IsNullOrEmpty(ucImportFichierPO.txtFichierImport.Text))
                    {
                        filename = $"{DruidesInfos.FinessPmsi}_{DruidesInfos.Annee}_{DruidesInfos.Periode}_{Cst.MCO.ExtensionFcPorg}";
                        _ = zipFile.CreateEntryFromFile(ucImportFichierPO.txtFichierImport.Text, filename, CompressionLevel.Fastest);
                    }

                    if (!string.IsNullOrEmpty(ucImportFichierDIP.txtFichierImport.Text))
                    {
                        filename = $"{DruidesInfos.FinessPmsi}_{DruidesInfos.Annee}_{DruidesInfos.Periode}_{Cst.MCO.ExtensionFcDip}";
                        _ = zipFile.CreateEntryFromFile(ucImportFichierDIP.txtFichierImport.Text, filename, CompressionLevel.Fastest);
                    }

                    if (!string.IsNullOrEmpty(ucImportFichierMaisNaiss.txtFichierImport.Text))
                    {
                        filename = $"{DruidesInfos.FinessPmsi}_{DruidesInfos.Annee}_{DruidesInfos.Periode}_{Cst.MCO.ExtensionFcMaisNais}";
                        _ = zipFile.CreateEntryFromFile(ucImportFichierMaisNaiss.txtFichierImport.Text, filename, CompressionLevel.Fastest);
                    }

                    if (!string.IsNullOrEmpty(ucImportFichierMEDACAN.txtFichierImport.Text))
                    {
                        filename = $"{DruidesInfos.FinessPmsi}_{DruidesInfos.Annee}_{DruidesInfos.Periode}_{Cst.MCO.ExtensionFcMedAcan}";
                        _ = zipFile.CreateEntryFromFile(ucImportFichierMEDACAN.txtFichierImport.Text, filename, CompressionLevel.Fastest);
                    }

                    if (!string.IsNullOrEmpty(ucImportFichierTRANSP.txtFichierImport.Text))
                    {
                        filename = $"{DruidesInfos.FinessPmsi}_{DruidesInfos.Annee}_{DruidesInfos.Periode}_{Cst.MCO.ExtensionFcTransp}";
                        _ = zipFile.CreateEntryFromFile(ucImportFichierTRANSP.txtFichierImport.Text, filename, CompressionLevel.Fastest);
                    }

                    // The HOSPPMSI file needs both a path and the `cbHOSPPMSI` box checked. A
                    // filled path with the box cleared leaves it out of the archive.
                    if (!string.IsNullOrEmpty(ucImportFichierHOSPPMSI.txtFichierImport.Text) && cbHOSPPMSI.Checked)
                    {
                        filename = $"{DruidesInfos.FinessPmsi}_{DruidesInfos.Annee}_{DruidesInfos.Periode}_{Cst.MCO.ExtensionHospPmsi}";
                        _ = zipFile.CreateEntryFromFile(ucImportFichierHOSPPMSI.txtFichierImport.Text, filename, CompressionLevel.Fastest);
                    }

                    if (!string.IsNullOrEmpty(ucImportFichierDXPMedCancer.txtFichierImport.Text))
                    {
                        filename = $"{DruidesInfos.FinessPmsi}_{DruidesInfos.Annee}_{DruidesInfos.Periode}_{Cst.MCO.ExtensionDxpMedCancer}";
                        _ = zipFile.CreateEntryFromFile(ucImportFichierDXPMedCancer.txtFichierImport.Text, filename, CompressionLevel.Fastest);
                    }

                    if (!string.IsNullOrEmpty(ucImportFichierDXPImmuno.txtFichierImport.Text))
                    {
                        filename = $"{DruidesInfos.FinessPmsi}_{DruidesInfos.Annee}_{DruidesInfos.Periode}_{Cst.MCO.ExtensionDxpImmuno}";
                        _ = zipFile.CreateEntryFromFile(ucImportFichierDXPImmuno.txtFichierImport.Text, filename, CompressionLevel.Fastest);
                    }

                    if (!string.IsNullOrEmpty(ucImportFichierDXPDmIntraGhs.txtFichierImport.Text))
                    {
                        filename = $"{DruidesInfos.FinessPmsi}_{DruidesInfos.Annee}_{DruidesInfos.Periode}_{Cst.MCO.ExtensionDxpDmIntraGhs}";
                        _ = zipFile.CreateEntryFromFile(ucImportFichierDXPDmIntraGhs.txtFichierImport.Text, filename, CompressionLevel.Fastest);
                    }

                    if (!string.IsNullOrEmpty(ucImportFichierDXPCarTCellsPatient.txtFichierImport.Text))
                    {
                        filename = $"{DruidesInfos.FinessPmsi}_{DruidesInfos.Annee}_{DruidesInfos.Periode}_{Cst.MCO.ExtensionDxpCartTCellPat}";
                        _ = zipFile.CreateEntryFromFile(ucImportFichierDXPCarTCellsPatient.txtFichierImport.Text, filename, CompressionLevel.Fastest);
                    }

                    if (!string.IsNullOrEmpty(ucImportFichierDXPCarTCellsSuivi.txtFichierImport.Text))
                    {
                        filename = $"{DruidesInfos.FinessPmsi}_{DruidesInfos.Annee}_{DruidesInfos.Periode}_{Cst.MCO.ExtensionDxpCartTCellSuiv}";
                        _ = zipFile.CreateEntryFromFile(ucImportFichierDXPCarTCellsSuivi.txtFichierImport.Text, filename, CompressionLevel.Fastest);
                    }
                }

                return succes;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region Private

        /// <summary>
        /// Enables or disables all action buttons and input groups at once, and shows `pbWait`
        /// exactly when they are disabled. The buttons for EtatePMSI, Traiter and Transmettre also
        /// stay disabled in offline mode. Controler also stays disabled while a token control is in
        /// progress, so passing true does not always enable every button.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GererAccessibiliteUC(bool accessible)
        {
            btnEtatePMSI.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
            btnControler.Enabled = accessible && !DruidesInfos.TokenControleEnCours;
            btnExporter.Enabled = accessible;
            btnInOut.Enabled = accessible;
            btnTraiter.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
            btnTransmettre.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
            gbSejours.Enabled = accessible;
            gbFichcomp.Enabled = accessible;
            gbAnoHosp.Enabled = accessible;
            gbDatexp.Enabled = accessible;
            pbWait.Visible = !accessible;
            btnClearAll.Enabled = accessible;
            // Processes pending window messages so the new enabled state and the wait indicator
            // are drawn before the calling code continues on the UI thread.
            Application.DoEvents();
        }

        /// <summary>
        /// The clicked picture box must sit directly inside the group box it toggles, because its
        /// `Parent` is cast to `GroupBox`.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void picgbFichcomp_Click(object sender, EventArgs e)
        {
            GererAccordeon((GroupBox)((Control)sender).Parent);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void picgbDatexp_Click(object sender, EventArgs e)
        {
            GererAccordeon((GroupBox)((Control)sender).Parent);
        }

        /// <summary>
        /// Collapses the group box to a 21-pixel header or expands it to its stored height, swaps
        /// the arrow image, then shifts the boxes that follow it. When `Aplier` is null the call
        /// toggles. It collapses when the current height equals the stored full height, and expands
        /// otherwise. The image swap uses the last `PictureBox` found among the box's direct
        /// children.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GererAccordeon(GroupBox gb, bool? Aplier = null)
        {
            var _hauteurMini = 21;
            var hauteurBougerCrt = 0;
            PictureBox btnPic = null;
            foreach (Control item in gb.Controls)
            {
                if (item.GetType() == typeof(PictureBox))
                {
                    btnPic = item as PictureBox;
                }
            }

            // The null-coalescing assignment fills `Aplier` only when the caller passed null. An
            // explicit true or false forces a collapse or an expansion.
            _ = Aplier ?? (Aplier = _hauteursCtrl_accordeon[gb.Name] == gb.Height ? true : false);
            if (Aplier == true)
            {
                // A box whose stored full height is already the minimum has nothing to fold.
                // Returning here keeps the boxes below it in place.
                if (_hauteursCtrl_accordeon[gb.Name] == _hauteurMini)
                {
                    return;
                }
                // For example, a 150-pixel box gives a shift of (150 - 21) * -1 = -129, so every
                // following box moves up 129 pixels.
                hauteurBougerCrt = (gb.Height - _hauteurMini) * -1;
                gb.Height = _hauteurMini;
                btnPic.Image = Properties.Resources.PicRight;
            }
            else
            {
                // Expansion proceeds only from the exact collapsed height. Expanding a box that is
                // already open would otherwise shift the following boxes down a second time.
                if (gb.Height != _hauteurMini)
                {
                    return;
                }

                // For a stored height of 150, the shift is 150 - 21 = 129 pixels down.
                hauteurBougerCrt = _hauteursCtrl_accordeon[gb.Name] - _hauteurMini;
                gb.Height = _hauteursCtrl_accordeon[gb.Name];
                btnPic.Image = Properties.Resources.PicDown;
            }

            var gbTrouve = false;
            // Only the boxes whose keys come after this box's key in the dictionary's enumeration
            // are moved. The key order must therefore match the top-to-bottom layout in
            // `panelMain`, and each key must name a `GroupBox` in `panelMain.Controls`.
            foreach (var item in _hauteursCtrl_accordeon.Keys)
            {
                if (item == gb.Name)
                {
                    gbTrouve = true;
                }

                if (gbTrouve && item != gb.Name)
                {
                    var gbitem = (GroupBox)panelMain.Controls[item];
                    gbitem.Location = new Point(gbitem.Location.X, gbitem.Location.Y + hauteurBougerCrt);
                }
            }

        }

        /// <summary>
        /// Expands the group box as soon as one of its direct `ucImportFichier` children has a
        /// non-empty error message, so the error is visible. The exact type comparison skips
        /// subclasses and nested controls. If the box is already open, `GererAccordeon` returns
        /// without moving anything.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AffichageAccordeonSiErreur(GroupBox gb)
        {
            foreach (Control itemfils in gb.Controls)
            {
                if (itemfils.GetType() == typeof(ucImportFichier))
                {
                    if (!string.IsNullOrEmpty(this.errorProvider.GetError((ucImportFichier)itemfils)))
                    {
                        GererAccordeon(gb, false);
                        return;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// `components` is disposed only on explicit disposal. When called from a finalizer, only
        /// the base class runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
