/*
 * Reports lines of the complementary files that cannot be tied to any RSS, adding them as error
 * records to a list used for aggregation. Each method walks index dictionaries whose keys are
 * looked up in dicoRss, directly for the Lambda sejours path and through dicoJoinAdminRss for RSF
 * OQN. For each missing key it seeks to the stored byte offset in the matching source file, reads
 * the stored byte count, strips pattern matches and a leading BOM, and hands the text to
 * CreateRecord. Both methods read the same dicoFichCompMed and dicoFichCompMedAcan indexes against
 * different files, and every reader they open is closed in a finally block.
 */
using DruidesClient.Models;
using DruidesClient.Properties;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.IO.Compression;
using System.Diagnostics.CodeAnalysis;
using SharedAnoHosp;
using SharedRss;
using SharedMedMcoDgf;
using SharedAtuMcoDgf;
using SharedDmiMcoDgf;
using SharedDipMcoDgf;
using SharedPorgMcoDgf;
using SharedPieMcoDgf;
using SharedMaisnaisMcoDgf;
using SharedMedCancerMcoDgf;
using SharedTransMcoDgf;
using SharedRsfMcoOqn;
using SharedMedMcoOqn;
using SharedIvgMcoDgf;
using SharedMedCancerMcoOqn;

namespace DruidesClient.Services
{
    public partial class McoAgregerJsonSrv
    {
        #region "Statique sejours"
        /// <summary>
        /// Appends one error record to lstErrAgreg for each unattached line of the Lambda sejours
        /// files. The anohosp index is always scanned and its file is always opened, so a missing
        /// anohosp file makes File.Open throw. Each other source is scanned only if its file
        /// exists, and medapac and ivg each need an extra condition. Sources are handled in a fixed
        /// order, so once the cap is reached the earlier sources are the ones in the list. The
        /// attribute keeps the JIT from inlining this method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RechercheNonRattachesSejoursLamda(ref List<Record> lstErrAgreg)
        {

            // Readers start as null so the finally block can tell which files were actually opened
            // and close only those.
            BinaryReader brRead = null;
            BinaryReader brMed = null;
            BinaryReader brMedAtu = null;
            BinaryReader brDmi = null;
            BinaryReader brPo = null;
            BinaryReader brPie = null;
            BinaryReader brDip = null;
            BinaryReader brIvg = null;
            BinaryReader brTransp = null;
            BinaryReader brMedAcan = null;
            BinaryReader brImmuno = null;

            // Every open happens inside the try, so a reader opened before a later failure is
            // still closed in finally.
            try
            {
                Encoding Ansi = new UTF8Encoding(false);
                string ligneFicComp = string.Empty;
                // File.Open with FileMode.Open requires the file to exist and opens it with
                // read-write access and no sharing, so the anohosp file stays locked until the
                // finally block closes it.
                brRead = new BinaryReader(File.Open(McoInfos.SejoursLamda.FichierAnoHosp, FileMode.Open), Ansi);       //Ouverture du fichier Anohosp en binaire en Lambda
                // An anohosp key that is absent from dicoRss is treated as unattached; keys found
                // in dicoRss are skipped.
                foreach (var ano in dicoAnohosp.Keys)
                {
                    if (!dicoRss.ContainsKey(ano))
                    {
                        // The anohosp index value splits on the characters of Resources.pointvir
                        // into offset at position 0 and byte count at position 1. For example, a
                        // value of 2048, separator, 73 seeks to byte 2048 and reads 73 bytes. The
                        // other Fichcomp indexes below keep these fields at positions 1 and 2
                        // instead.
                        string[] prms = dicoAnohosp[ano].Split(Resources.pointvir.ToCharArray());
                        // Convert.ToInt64 throws FormatException if the stored offset is not
                        // numeric, and that exception leaves the method after the readers are
                        // closed.
                        brRead.BaseStream.Seek(Convert.ToInt64(prms[0]), SeekOrigin.Begin);      //Déplace le curseur jusqu'au début de la position trouvée
                        // ReadBytes returns fewer bytes than requested only when the stream ends
                        // first, so an offset near the end of the file yields a shorter line
                        // rather than an exception.
                        ligneFicComp = Ansi.GetString(brRead.ReadBytes(Convert.ToInt32(prms[1])));         //Récupère la ligne en utilisant le nombre de bytes indiqué
                        // Splitting on Resources.regexsautdeligne and joining with an empty string
                        // deletes every match of that pattern from the line. The trim then removes
                        // a U+FEFF left by a byte order mark at the start of the slice.
                        ligneFicComp = string.Join("", Regex.Split(ligneFicComp, Resources.regexsautdeligne)).TrimStart('\uFEFF');
                        // The cap is tested line by line, so no record is added once the count
                        // reaches DruidesInfos.NbErrAgregMax. The loops still seek and read the
                        // remaining lines after that point.
                        if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                        {
                            // All records in this method use the AhnonRattacheAnoelies resource
                            // and pass Resources.ahOut twice; only the text and the source kind
                            // change from one source to the next.
                            lstErrAgreg.Add(CreateRecord(ligneFicComp, Resources.anohosp, Resources.AhnonRattacheAnoelies, Resources.ahOut, Resources.ahOut));
                        }
                    }
                }
                // Complementary sources are optional: when the med file is absent, the med index
                // is not scanned at all.
                if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierMed))
                {
                    brMed = new BinaryReader(File.Open(McoInfos.SejoursLamda.Fichcomp.FichierMed, FileMode.Open), Ansi);       //Ouverture du fichier med en binaire en Lambda
                    // Each key maps to a list of entries, so one unattached key yields one record
                    // per stored line, up to the cap.
                    foreach (var med in dicoFichCompMed.Keys)
                    {
                        if (!dicoRss.ContainsKey(med))
                        {
                            foreach (var idFicLigne in dicoFichCompMed[med])
                            {
                                // These entries keep the offset at position 1 and the byte count
                                // at position 2, and position 0 is not read here. For example, an
                                // entry whose fields are x, 500 and 42 seeks to byte 500 and reads
                                // 42 bytes.
                                string[] prms2 = idFicLigne.Split(Resources.pointvir.ToCharArray());
                                brMed.BaseStream.Seek(Convert.ToInt64(prms2[1]), SeekOrigin.Begin);      //Déplace le curseur jusqu'au début de la position trouvée
                                ligneFicComp = Ansi.GetString(brMed.ReadBytes(Convert.ToInt32(prms2[2])));         //Récupère la ligne en utilisant la dernière taille
                                ligneFicComp = string.Join("", Regex.Split(ligneFicComp, Resources.regexsautdeligne)).TrimStart('\uFEFF');
                                if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                                {
                                    lstErrAgreg.Add(CreateRecord(ligneFicComp, Resources.med, Resources.AhnonRattacheAnoelies, Resources.ahOut, Resources.ahOut));
                                }
                            }
                        }
                    }
                }
                // medapac is scanned only when optionMed is DOUBLEFICHIERS; with any other option
                // its index is ignored even if the file exists.
                if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierMedapac) && McoInfos.SejoursLamda.optionMed == OptionMed.DOUBLEFICHIERS)
                {
                    brMedAtu = new BinaryReader(File.Open(McoInfos.SejoursLamda.Fichcomp.FichierMedapac, FileMode.Open), Ansi);       //Ouverture du fichier med annuel urg en binaire en Lambda
                    foreach (var medatu in dicoFichCompMedAtu.Keys)
                    {
                        if (!dicoRss.ContainsKey(medatu))
                        {
                            foreach (var idFicLigne in dicoFichCompMedAtu[medatu])
                            {
                                string[] prms2 = idFicLigne.Split(Resources.pointvir.ToCharArray());
                                brMedAtu.BaseStream.Seek(Convert.ToInt64(prms2[1]), SeekOrigin.Begin);      //Déplace le curseur jusqu'au début de la position trouvée
                                ligneFicComp = Ansi.GetString(brMedAtu.ReadBytes(Convert.ToInt32(prms2[2])));         //Récupère la ligne en utilisant la dernière taille
                                ligneFicComp = string.Join("", Regex.Split(ligneFicComp, Resources.regexsautdeligne)).TrimStart('\uFEFF');
                                if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                                {
                                    lstErrAgreg.Add(CreateRecord(ligneFicComp, Resources.medAtu, Resources.AhnonRattacheAnoelies, Resources.ahOut, Resources.ahOut));
                                }
                            }
                        }
                    }
                }
                // dmi follows the same pattern as med, as do po, pie, dip, medacan and transp
                // below: the source is skipped if its file is absent, and otherwise every stored
                // line of each key missing from dicoRss is re-read.
                if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierDmi))
                {
                    brDmi = new BinaryReader(File.Open(McoInfos.SejoursLamda.Fichcomp.FichierDmi, FileMode.Open), Ansi);       //Ouverture du fichier dmi en binaire en Lambda
                    foreach (var dmi in dicoFichCompDmi.Keys)
                    {
                        if (!dicoRss.ContainsKey(dmi))
                        {
                            foreach (var idFicLigne in dicoFichCompDmi[dmi])
                            {
                                string[] prms2 = idFicLigne.Split(Resources.pointvir.ToCharArray());
                                brDmi.BaseStream.Seek(Convert.ToInt64(prms2[1]), SeekOrigin.Begin);      //Déplace le curseur jusqu'au début de la position trouvée
                                ligneFicComp = Ansi.GetString(brDmi.ReadBytes(Convert.ToInt32(prms2[2])));         //Récupère la ligne en utilisant la dernière taille
                                ligneFicComp = string.Join("", Regex.Split(ligneFicComp, Resources.regexsautdeligne)).TrimStart('\uFEFF');
                                if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                                {
                                    lstErrAgreg.Add(CreateRecord(ligneFicComp, Resources.dmi, Resources.AhnonRattacheAnoelies, Resources.ahOut, Resources.ahOut));
                                }
                            }
                        }
                    }
                }
                if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierPo))
                {
                    brPo = new BinaryReader(File.Open(McoInfos.SejoursLamda.Fichcomp.FichierPo, FileMode.Open), Ansi);       //Ouverture du fichier po en binaire en Lambda
                    foreach (var po in dicoFichCompPo.Keys)
                    {
                        if (!dicoRss.ContainsKey(po))
                        {
                            foreach (var idFicLigne in dicoFichCompPo[po])
                            {
                                string[] prms2 = idFicLigne.Split(Resources.pointvir.ToCharArray());
                                brPo.BaseStream.Seek(Convert.ToInt64(prms2[1]), SeekOrigin.Begin);      //Déplace le curseur jusqu'au début de la position trouvée
                                ligneFicComp = Ansi.GetString(brPo.ReadBytes(Convert.ToInt32(prms2[2])));         //Récupère la ligne en utilisant la dernière taille
                                ligneFicComp = string.Join("", Regex.Split(ligneFicComp, Resources.regexsautdeligne)).TrimStart('\uFEFF');
                                if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                                {
                                    lstErrAgreg.Add(CreateRecord(ligneFicComp, Resources.po, Resources.AhnonRattacheAnoelies, Resources.ahOut, Resources.ahOut));
                                }
                            }
                        }
                    }
                }
                if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierPie))
                {
                    brPie = new BinaryReader(File.Open(McoInfos.SejoursLamda.Fichcomp.FichierPie, FileMode.Open), Ansi);       //Ouverture du fichier pie en binaire en Lambda
                    foreach (var pie in dicoFichCompPie.Keys)
                    {
                        if (!dicoRss.ContainsKey(pie))
                        {
                            foreach (var idFicLigne in dicoFichCompPie[pie])
                            {
                                string[] prms2 = idFicLigne.Split(Resources.pointvir.ToCharArray());
                                brPie.BaseStream.Seek(Convert.ToInt64(prms2[1]), SeekOrigin.Begin);      //Déplace le curseur jusqu'au début de la position trouvée
                                ligneFicComp = Ansi.GetString(brPie.ReadBytes(Convert.ToInt32(prms2[2])));         //Récupère la ligne en utilisant la dernière taille
                                ligneFicComp = string.Join("", Regex.Split(ligneFicComp, Resources.regexsautdeligne)).TrimStart('\uFEFF');
                                if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                                {
                                    lstErrAgreg.Add(CreateRecord(ligneFicComp, Resources.pie, Resources.AhnonRattacheAnoelies, Resources.ahOut, Resources.ahOut));
                                }
                            }
                        }
                    }
                }
                if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierDip))
                {
                    brDip = new BinaryReader(File.Open(McoInfos.SejoursLamda.Fichcomp.FichierDip, FileMode.Open), Ansi);       //Ouverture du fichier dip en binaire en Lambda
                    foreach (var dip in dicoFichCompDip.Keys)
                    {
                        if (!dicoRss.ContainsKey(dip))
                        {
                            foreach (var idFicLigne in dicoFichCompDip[dip])
                            {
                                string[] prms2 = idFicLigne.Split(Resources.pointvir.ToCharArray());
                                brDip.BaseStream.Seek(Convert.ToInt64(prms2[1]), SeekOrigin.Begin);      //Déplace le curseur jusqu'au début de la position trouvée
                                ligneFicComp = Ansi.GetString(brDip.ReadBytes(Convert.ToInt32(prms2[2])));         //Récupère la ligne en utilisant la dernière taille
                                ligneFicComp = string.Join("", Regex.Split(ligneFicComp, Resources.regexsautdeligne)).TrimStart('\uFEFF');
                                if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                                {
                                    lstErrAgreg.Add(CreateRecord(ligneFicComp, Resources.dip, Resources.AhnonRattacheAnoelies, Resources.ahOut, Resources.ahOut));
                                }
                            }
                        }
                    }
                }
                // ivg also requires DruidesInfos.Annee to equal Resources.anneePic2020; in any
                // other year its index is skipped even if the file exists.
                if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierIvg) && DruidesInfos.Annee == Resources.anneePic2020)
                {
                    brIvg = new BinaryReader(File.Open(McoInfos.SejoursLamda.Fichcomp.FichierIvg, FileMode.Open), Ansi);       //Ouverture du fichier ivg en Lambda
                    foreach (var ivg in dicoFichCompIvg.Keys)
                    {
                        if (!dicoRss.ContainsKey(ivg))
                        {
                            foreach (var idFicLigne in dicoFichCompIvg[ivg])
                            {
                                string[] prms2 = idFicLigne.Split(Resources.pointvir.ToCharArray());
                                brIvg.BaseStream.Seek(Convert.ToInt64(prms2[1]), SeekOrigin.Begin);      //Déplace le curseur jusqu'au début de la position trouvée
                                ligneFicComp = Ansi.GetString(brIvg.ReadBytes(Convert.ToInt32(prms2[2])));         //Récupère la ligne en utilisant la dernière taille
                                ligneFicComp = string.Join("", Regex.Split(ligneFicComp, Resources.regexsautdeligne)).TrimStart('\uFEFF');
                                if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                                {
                                    lstErrAgreg.Add(CreateRecord(ligneFicComp, Resources.ivg, Resources.AhnonRattacheAnoelies, Resources.ahOut, Resources.ahOut));
                                }
                            }
                        }
                    }
                }
                // maisnaiss opens no reader because dicoFichCompMaisNaiss already holds the line
                // text, one string per key. Here the file check only decides whether the index is
                // scanned.
                if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierMaisNaiss))
                {
                    foreach (var maisnaiss in dicoFichCompMaisNaiss.Keys)
                    {
                        if (!dicoRss.ContainsKey(maisnaiss))
                        {
                            if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                            {
                                // The stored text is passed to CreateRecord unchanged, without the
                                // pattern removal and BOM trim applied to the sources that are
                                // re-read from disk.
                                lstErrAgreg.Add(CreateRecord(dicoFichCompMaisNaiss[maisnaiss], Resources.maisnaiss, Resources.AhnonRattacheAnoelies, Resources.ahOut, Resources.ahOut));
                            }
                        }
                    }
                }
                // This scan reads the Lambda Fichcomp medacan file; RechercheNonRattachesRsfOqn
                // reads the same dicoFichCompMedAcan index against the RSF OQN medacan file.
                if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierMedacan))
                {
                    brMedAcan = new BinaryReader(File.Open(McoInfos.SejoursLamda.Fichcomp.FichierMedacan, FileMode.Open), Ansi);       //Ouverture du fichier medacan en binaire en Lambda
                    foreach (var medacan in dicoFichCompMedAcan.Keys)
                    {
                        if (!dicoRss.ContainsKey(medacan))
                        {
                            foreach (var idFicLigne in dicoFichCompMedAcan[medacan])
                            {
                                string[] prms2 = idFicLigne.Split(Resources.pointvir.ToCharArray());
                                brMedAcan.BaseStream.Seek(Convert.ToInt64(prms2[1]), SeekOrigin.Begin);      //Déplace le curseur jusqu'au début de la position trouvée
                                ligneFicComp = Ansi.GetString(brMedAcan.ReadBytes(Convert.ToInt32(prms2[2])));         //Récupère la ligne en utilisant la dernière taille
                                ligneFicComp = string.Join("", Regex.Split(ligneFicComp, Resources.regexsautdeligne)).TrimStart('\uFEFF');
                                if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                                {
                                    lstErrAgreg.Add(CreateRecord(ligneFicComp, Resources.medacan, Resources.AhnonRattacheAnoelies, Resources.ahOut, Resources.ahOut));
                                }
                            }
                        }
                    }
                }
                if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierTransp))
                {
                    brTransp = new BinaryReader(File.Open(McoInfos.SejoursLamda.Fichcomp.FichierTransp, FileMode.Open), Ansi);       //Ouverture du fichier transp en binaire en Lambda
                    foreach (var transp in dicoFichCompTransp.Keys)
                    {
                        if (!dicoRss.ContainsKey(transp))
                        {
                            foreach (var idFicLigne in dicoFichCompTransp[transp])
                            {
                                string[] prms2 = idFicLigne.Split(Resources.pointvir.ToCharArray());
                                brTransp.BaseStream.Seek(Convert.ToInt64(prms2[1]), SeekOrigin.Begin);      //Déplace le curseur jusqu'au début de la position trouvée
                                ligneFicComp = Ansi.GetString(brTransp.ReadBytes(Convert.ToInt32(prms2[2])));         //Récupère la ligne en utilisant la dernière taille
                                ligneFicComp = string.Join("", Regex.Split(ligneFicComp, Resources.regexsautdeligne)).TrimStart('\uFEFF');
                                if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                                {
                                    lstErrAgreg.Add(CreateRecord(ligneFicComp, Resources.transp, Resources.AhnonRattacheAnoelies, Resources.ahOut, Resources.ahOut));
                                }
                            }
                        }
                    }
                }
                // immuno is taken from Datexp rather than Fichcomp, and it is indexed by
                // dicoDatexpImmuno.
                if (File.Exists(McoInfos.SejoursLamda.Datexp.FichierImmuno))
                {
                    brImmuno = new BinaryReader(File.Open(McoInfos.SejoursLamda.Datexp.FichierImmuno, FileMode.Open), Ansi);       //Ouverture du fichier immuno en binaire en Lambda
                    foreach (var immuno in dicoDatexpImmuno.Keys)
                    {
                        if (!dicoRss.ContainsKey(immuno))
                        {
                            foreach (var idFicLigne in dicoDatexpImmuno[immuno])
                            {
                                string[] prms2 = idFicLigne.Split(Resources.pointvir.ToCharArray());
                                // Like anohosp, immuno entries keep the offset at position 0 and
                                // the byte count at position 1, so an entry of 300, separator, 20
                                // reads bytes 300 to 319.
                                brImmuno.BaseStream.Seek(Convert.ToInt64(prms2[0]), SeekOrigin.Begin);      //Déplace le curseur jusqu'au début de la position trouvée
                                ligneFicComp = Ansi.GetString(brImmuno.ReadBytes(Convert.ToInt32(prms2[1])));         //Récupère la ligne en utilisant la dernière taille
                                ligneFicComp = string.Join("", Regex.Split(ligneFicComp, Resources.regexsautdeligne)).TrimStart('\uFEFF');
                                if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                                {
                                    lstErrAgreg.Add(CreateRecord(ligneFicComp, Resources.immuno, Resources.AhnonRattacheAnoelies, Resources.ahOut, Resources.ahOut));
                                }
                            }
                        }
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                // Rethrows to the caller; the finally block still runs before the exception leaves
                // the method, so the open readers are closed.
                throw ex;
            }
            finally
            {
                // Closing a BinaryReader also closes the FileStream under it, which releases the
                // file. Calling Dispose after Close has no further effect.
                if (brRead != null)
                {
                    brRead.Close();
                    brRead.Dispose();
                }
                if (brMed != null)
                {
                    brMed.Close();
                    brMed.Dispose();
                }
                if (brMedAtu != null)
                {
                    brMedAtu.Close();
                    brMedAtu.Dispose();
                }
                if (brDmi != null)
                {
                    brDmi.Close();
                    brDmi.Dispose();
                }
                if (brPo != null)
                {
                    brPo.Close();
                    brPo.Dispose();
                }
                if (brPie != null)
                {
                    brPie.Close();
                    brPie.Dispose();
                }
                if (brDip != null)
                {
                    brDip.Close();
                    brDip.Dispose();
                }
                if (brIvg != null)
                {
                    brIvg.Close();
                    brIvg.Dispose();
                }
                if (brMedAcan != null)
                {
                    brMedAcan.Close();
                    brMedAcan.Dispose();
                }
                if (brTransp != null)
                {
                    brTransp.Close();
                    brTransp.Dispose();
                }
                if (brImmuno != null)
                {
                    brImmuno.Close();
                    brImmuno.Dispose();
                }
            }

        }
        #endregion "Statique sejours"

        #region "Statique RSF OQN"
        /// <summary>
        /// Appends one error record to lstErrAgreg for each unattached line of the RSF OQN med and
        /// medacan files. A key counts as unattached when dicoJoinAdminRss has no entry for it, or
        /// when the RSS key it maps to is missing from dicoRss. Both sources are optional, are
        /// scanned with med first, and share the same cap on the list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RechercheNonRattachesRsfOqn(ref List<Record> lstErrAgreg)
        {
            // Null until opened; the finally block closes only the readers that are not null.
            BinaryReader brMed = null;
            BinaryReader brMedacan = null;
            try
            {
                Encoding Ansi = new UTF8Encoding(false);
                string ligneFicComp = string.Empty;
                if (File.Exists(McoInfos.RsfOqn.Fichcomp.FichierMed))
                {
                    // Offsets from dicoFichCompMed are applied to the FichierMedAnsi file opened
                    // here, so the index entries must describe that file's bytes.
                    brMed = new BinaryReader(File.Open(McoInfos.RsfOqn.Fichcomp.FichierMedAnsi, FileMode.Open), Ansi);       //Ouverture du fichier med dgf en Lambda
                    foreach (var med in dicoFichCompMed.Keys)
                    {
                        // brk marks the key as unattached. For example, key K with no entry in
                        // dicoJoinAdminRss sets brk, and K mapped to R with R absent from dicoRss
                        // also sets it. K mapped to an R present in dicoRss leaves brk false, so K
                        // is skipped.
                        bool brk = false;
                        // Testing ContainsKey first keeps the indexer in the next branch from
                        // throwing KeyNotFoundException.
                        if (!dicoJoinAdminRss.ContainsKey(med))
                        {
                            brk = true;
                        }
                        else if (!dicoRss.ContainsKey(dicoJoinAdminRss[med]))
                        {
                            brk = true;
                        }
                        if (brk)
                        {
                            foreach (var idFicLigne in dicoFichCompMed[med])
                            {
                                // Entries use the same layout as the Lambda med index: offset at
                                // position 1 and byte count at position 2.
                                string[] prms2 = idFicLigne.Split(Resources.pointvir.ToCharArray());
                                brMed.BaseStream.Seek(Convert.ToInt64(prms2[1]), SeekOrigin.Begin);      //Déplace le curseur jusqu'au début de la position trouvée
                                ligneFicComp = Ansi.GetString(brMed.ReadBytes(Convert.ToInt32(prms2[2])));         //Récupère la ligne en utilisant la dernière taille
                                ligneFicComp = string.Join("", Regex.Split(ligneFicComp, Resources.regexsautdeligne)).TrimStart('\uFEFF');
                                if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                                {
                                    // Records are tagged with medOqn as their source kind, which
                                    // sets them apart from the Lambda med records built from the
                                    // same index.
                                    lstErrAgreg.Add(CreateRecord(ligneFicComp, Resources.medOqn, Resources.AhnonRattacheAnoelies, Resources.ahOut, Resources.ahOut));
                                }
                            }
                        }
                    }
                }
                // medacan repeats the med logic with dicoFichCompMedAcan and the
                // FichierMedacanAnsi file, and tags its records as medacanOqn.
                if (File.Exists(McoInfos.RsfOqn.Fichcomp.FichierMedacan))
                {
                    brMedacan = new BinaryReader(File.Open(McoInfos.RsfOqn.Fichcomp.FichierMedacanAnsi, FileMode.Open), Ansi);       //Ouverture du fichier medacan dgf en Lambda
                    foreach (var medacan in dicoFichCompMedAcan.Keys)
                    {
                        // brk is reset for each key so that a previous key's result never carries
                        // over.
                        bool brk = false;
                        if (!dicoJoinAdminRss.ContainsKey(medacan))
                        {
                            brk = true;
                        }
                        else if (!dicoRss.ContainsKey(dicoJoinAdminRss[medacan]))
                        {
                            brk = true;
                        }
                        if (brk)
                        {
                            // Each entry of an unattached key becomes one record, subject to the
                            // same cap that the med loop used.
                            foreach (var idFicLigne in dicoFichCompMedAcan[medacan])
                            {
                                string[] prms2 = idFicLigne.Split(Resources.pointvir.ToCharArray());
                                brMedacan.BaseStream.Seek(Convert.ToInt64(prms2[1]), SeekOrigin.Begin);      //Déplace le curseur jusqu'au début de la position trouvée
                                ligneFicComp = Ansi.GetString(brMedacan.ReadBytes(Convert.ToInt32(prms2[2])));         //Récupère la ligne en utilisant la dernière taille
                                ligneFicComp = string.Join("", Regex.Split(ligneFicComp, Resources.regexsautdeligne)).TrimStart('\uFEFF');
                                if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                                {
                                    lstErrAgreg.Add(CreateRecord(ligneFicComp, Resources.medacanOqn, Resources.AhnonRattacheAnoelies, Resources.ahOut, Resources.ahOut));
                                }
                            }
                        }
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Only readers that were opened get closed, so a failure while opening medacan
                // still releases the med file.
                if (brMed != null)
                {
                    brMed.Close();
                    brMed.Dispose();
                }
                if (brMedacan != null)
                {
                    brMedacan.Close();
                    brMedacan.Dispose();
                }
            }

        }
        #endregion "Statique RSF OQN"

    }
}
