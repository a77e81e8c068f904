/*
 * Finds stay keys that appear in the anonymisation index, the supplementary-file indexes or the
 * Datexp indexes but have no entry in dicoRss, and adds one record per unmatched entry to the
 * caller's error list. For each source, the key's index entry gives a byte offset and a length. A
 * BinaryReader seeks to that offset, reads that many bytes and decodes them as UTF-8, then removes
 * CRLF pairs and a leading BOM character. Sources are scanned in a fixed order, and the list stops
 * growing at DruidesInfos.NbErrAgregMax, so earlier sources fill it first. The method relies on
 * the dictionaries and dicoRss being filled beforehand; with empty dictionaries it adds nothing.
 */
using DruidesClient.Models;
using DruidesClient.Properties;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace DruidesClient.Services
{
    public partial class McoAgregerJsonSrv
    {
        /// <summary>
        /// NoInlining stops the JIT from merging this method into its caller, so it always runs as
        /// its own call frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RechercheNonRattachesSejours(ref List<Record> lstErrAgreg)
        {
            // Every reader starts as null so the finally block can tell which files were opened. A
            // reader stays null when its file does not exist or when an exception occurs before
            // its block is reached.
            BinaryReader brAnohosp = null;
            BinaryReader brMed = null;
            BinaryReader brMedApac = null;
            BinaryReader brDmi = null;
            BinaryReader brPos = null;
            BinaryReader brPie = null;
            BinaryReader brDip = null;
            BinaryReader brMedAcan = null;
            BinaryReader brTransp = null;
            BinaryReader brImmuno = null;
            BinaryReader BrDmIntraGhs = null;
            try
            {
                // The false flag only changes the preamble an encoder would write, not decoding. A
                // BOM inside the bytes that are read still decodes to U+FEFF and is trimmed
                // further down.
                Encoding enc1 = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false);
                string msg = string.Empty;
                // Unlike the later sources, this file is opened without an existence check, so a
                // missing file throws FileNotFoundException and ends the whole search. File.Open
                // with only a mode requests read/write access and no sharing.
                brAnohosp = new BinaryReader(File.Open(McoInfos.Sejours.FichierAnoHospAnsi, FileMode.Open), enc1);
                foreach (string cle in this.dicoAnohosp.Keys)
                {
                    // A key found in dicoRss is attached to a stay and is skipped; only keys with
                    // no matching stay are reported.
                    if (this.dicoRss.ContainsKey(cle))
                    {
                        continue;
                    }
                    // Anonymisation index values hold the byte offset in field 0 and the length in
                    // field 1. For example, "120;58" reads 58 bytes starting at byte 120. The
                    // supplementary-file entries below use fields 1 and 2 instead, so the two
                    // layouts must not be swapped.
                    string[] champsAnoHosp = this.dicoAnohosp[cle].Split(";"[0]);
                    brAnohosp.BaseStream.Seek(Convert.ToInt64(champsAnoHosp[0]), SeekOrigin.Begin);
                    // Seeking past the end of the stream is not an error. ReadBytes then returns
                    // fewer bytes, or an empty array, which gives a short or empty message instead
                    // of an exception.
                    msg = enc1.GetString(brAnohosp.ReadBytes(Convert.ToInt32(champsAnoHosp[1])));
                    // Regex.Split on "\r\n" followed by joining with "" deletes every CRLF pair.
                    // For example, "A\r\nB\r\n" becomes "AB"; a lone \r or \n is kept. TrimStart
                    // then removes a U+FEFF left at the start when the offset pointed at a BOM.
                    msg = string.Join("", Regex.Split(msg, "\r\n")).TrimStart('\ufeff');
                    // The cap is tested before each add and the loop does not break. Once the list
                    // holds NbErrAgregMax entries, every remaining key is still read from disk but
                    // nothing more is added. For example, with a cap of 50 and 50 entries already
                    // present, all later sources add nothing.
                    if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                    {
                        // The plain file path, not the Ansi path that was read, is passed to
                        // CreateRecord, and the key is passed twice.
                        lstErrAgreg.Add(this.CreateRecord(msg, Resources.anohosp, McoInfos.Sejours.FichierAnoHosp, cle, cle));
                    }
                }
                // Existence is tested on FichierMed, but the bytes come from FichierMedAnsi, so
                // the offsets in dicoFichCompMed are applied to the Ansi file.
                if (File.Exists(McoInfos.Sejours.Fichcomp.FichierMed))
                {
                    brMed = new BinaryReader(File.Open(McoInfos.Sejours.Fichcomp.FichierMedAnsi, FileMode.Open), enc1);
                    // Each key maps to a collection of index entries. Every entry of an unattached
                    // key produces its own record, so one key can add several records.
                    foreach (string cle2 in this.dicoFichCompMed.Keys)
                    {
                        if (this.dicoRss.ContainsKey(cle2))
                        {
                            continue;
                        }
                        foreach (string arrMed in this.dicoFichCompMed[cle2])
                        {
                            // If an entry has fewer than three fields, it throws
                            // IndexOutOfRangeException. A non-numeric offset or length makes
                            // Convert throw FormatException. Either error leaves the method
                            // through the catch.
                            string[] champsMed = arrMed.Split(";"[0]);
                            brMed.BaseStream.Seek(Convert.ToInt64(champsMed[1]), SeekOrigin.Begin);
                            msg = enc1.GetString(brMed.ReadBytes(Convert.ToInt32(champsMed[2])));
                            msg = string.Join("", Regex.Split(msg, "\r\n")).TrimStart('\ufeff');
                            if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                            {
                                lstErrAgreg.Add(this.CreateRecord(msg, Resources.med, McoInfos.Sejours.Fichcomp.FichierMed, cle2, cle2));
                            }
                        }
                    }
                }
                // This source is read only when optionMed is DOUBLEFICHIERS; with any other
                // option, its unattached entries are not reported even if the file exists.
                if (File.Exists(McoInfos.Sejours.Fichcomp.FichierMedapac) && McoInfos.Sejours.optionMed == OptionMed.DOUBLEFICHIERS)
                {
                    brMedApac = new BinaryReader(File.Open(McoInfos.Sejours.Fichcomp.FichierMedapacAnsi, FileMode.Open), enc1);
                    foreach (string cle3 in this.dicoFichCompMedAtu.Keys)
                    {
                        if (this.dicoRss.ContainsKey(cle3))
                        {
                            continue;
                        }
                        foreach (string arrMedApac in this.dicoFichCompMedAtu[cle3])
                        {
                            string[] champsMedApac = arrMedApac.Split(";"[0]);
                            brMedApac.BaseStream.Seek(Convert.ToInt64(champsMedApac[1]), SeekOrigin.Begin);
                            msg = enc1.GetString(brMedApac.ReadBytes(Convert.ToInt32(champsMedApac[2])));
                            msg = string.Join("", Regex.Split(msg, "\r\n")).TrimStart('\ufeff');
                            if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                            {
                                lstErrAgreg.Add(this.CreateRecord(msg, Resources.medAtu, McoInfos.Sejours.Fichcomp.FichierMedapac, cle3, cle3));
                            }
                        }
                    }
                }
                if (File.Exists(McoInfos.Sejours.Fichcomp.FichierDmi))
                {
                    // As in the Med block, the existence test uses the plain path while the reader
                    // opens the Ansi path.
                    brDmi = new BinaryReader(File.Open(McoInfos.Sejours.Fichcomp.FichierDmiAnsi, FileMode.Open), enc1);
                    foreach (string cle4 in this.dicoFichCompDmi.Keys)
                    {
                        if (this.dicoRss.ContainsKey(cle4))
                        {
                            continue;
                        }
                        foreach (string arrDmi in this.dicoFichCompDmi[cle4])
                        {
                            // This block uses the same layout as the Med block, with the offset in
                            // field 1 and the length in field 2; only the dictionary, the file
                            // pair and the type resource differ.
                            string[] champsDmi = arrDmi.Split(";"[0]);
                            brDmi.BaseStream.Seek(Convert.ToInt64(champsDmi[1]), SeekOrigin.Begin);
                            msg = enc1.GetString(brDmi.ReadBytes(Convert.ToInt32(champsDmi[2])));
                            msg = string.Join("", Regex.Split(msg, "\r\n")).TrimStart('\ufeff');
                            if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                            {
                                lstErrAgreg.Add(this.CreateRecord(msg, Resources.dmi, McoInfos.Sejours.Fichcomp.FichierDmi, cle4, cle4));
                            }
                        }
                    }
                }
                // The reader for this block is named brPos, and it is closed under that name in
                // the finally block.
                if (File.Exists(McoInfos.Sejours.Fichcomp.FichierPo))
                {
                    brPos = new BinaryReader(File.Open(McoInfos.Sejours.Fichcomp.FichierPoAnsi, FileMode.Open), enc1);
                    foreach (string cle5 in this.dicoFichCompPo.Keys)
                    {
                        if (this.dicoRss.ContainsKey(cle5))
                        {
                            continue;
                        }
                        foreach (string arrPo in this.dicoFichCompPo[cle5])
                        {
                            string[] champsPo = arrPo.Split(";"[0]);
                            brPos.BaseStream.Seek(Convert.ToInt64(champsPo[1]), SeekOrigin.Begin);
                            msg = enc1.GetString(brPos.ReadBytes(Convert.ToInt32(champsPo[2])));
                            msg = string.Join("", Regex.Split(msg, "\r\n")).TrimStart('\ufeff');
                            if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                            {
                                lstErrAgreg.Add(this.CreateRecord(msg, Resources.po, McoInfos.Sejours.Fichcomp.FichierPo, cle5, cle5));
                            }
                        }
                    }
                }
                if (File.Exists(McoInfos.Sejours.Fichcomp.FichierPie))
                {
                    // The Pie entries follow the same three-field layout, and each unattached
                    // entry adds its own record.
                    brPie = new BinaryReader(File.Open(McoInfos.Sejours.Fichcomp.FichierPieAnsi, FileMode.Open), enc1);
                    foreach (string cle6 in this.dicoFichCompPie.Keys)
                    {
                        if (this.dicoRss.ContainsKey(cle6))
                        {
                            continue;
                        }
                        foreach (string arrPie in this.dicoFichCompPie[cle6])
                        {
                            string[] champsPie = arrPie.Split(";"[0]);
                            brPie.BaseStream.Seek(Convert.ToInt64(champsPie[1]), SeekOrigin.Begin);
                            msg = enc1.GetString(brPie.ReadBytes(Convert.ToInt32(champsPie[2])));
                            msg = string.Join("", Regex.Split(msg, "\r\n")).TrimStart('\ufeff');
                            if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                            {
                                lstErrAgreg.Add(this.CreateRecord(msg, Resources.pie, McoInfos.Sejours.Fichcomp.FichierPie, cle6, cle6));
                            }
                        }
                    }
                }
                if (File.Exists(McoInfos.Sejours.Fichcomp.FichierDip))
                {
                    // Dip follows the same pattern, opened only when the plain Dip file exists.
                    brDip = new BinaryReader(File.Open(McoInfos.Sejours.Fichcomp.FichierDipAnsi, FileMode.Open), enc1);
                    foreach (string cle7 in this.dicoFichCompDip.Keys)
                    {
                        if (this.dicoRss.ContainsKey(cle7))
                        {
                            continue;
                        }
                        foreach (string arrDip in this.dicoFichCompDip[cle7])
                        {
                            string[] champsDip = arrDip.Split(";"[0]);
                            brDip.BaseStream.Seek(Convert.ToInt64(champsDip[1]), SeekOrigin.Begin);
                            msg = enc1.GetString(brDip.ReadBytes(Convert.ToInt32(champsDip[2])));
                            msg = string.Join("", Regex.Split(msg, "\r\n")).TrimStart('\ufeff');
                            if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                            {
                                lstErrAgreg.Add(this.CreateRecord(msg, Resources.dip, McoInfos.Sejours.Fichcomp.FichierDip, cle7, cle7));
                            }
                        }
                    }
                }
                // This block opens no reader: the key itself is passed as the message text, so the
                // file only needs to exist. The combined condition skips keys exactly as the
                // continue does in the other blocks.
                if (File.Exists(McoInfos.Sejours.Fichcomp.FichierMaisNaiss))
                {
                    foreach (string cle8 in this.dicoFichCompMaisNaiss.Keys)
                    {
                        // Each key adds at most one record here, because the dictionary's values
                        // are not iterated.
                        if (!this.dicoRss.ContainsKey(cle8) && lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                        {
                            lstErrAgreg.Add(this.CreateRecord(cle8, Resources.maisnaiss, McoInfos.Sejours.Fichcomp.FichierMaisNaiss, cle8, cle8));
                        }
                    }
                }
                if (File.Exists(McoInfos.Sejours.Fichcomp.FichierMedacan))
                {
                    // MedAcan entries are read from the Ansi file with offset and length in fields
                    // 1 and 2.
                    brMedAcan = new BinaryReader(File.Open(McoInfos.Sejours.Fichcomp.FichierMedacanAnsi, FileMode.Open), enc1);
                    foreach (string cle9 in this.dicoFichCompMedAcan.Keys)
                    {
                        if (this.dicoRss.ContainsKey(cle9))
                        {
                            continue;
                        }
                        foreach (string arrMedAcan in this.dicoFichCompMedAcan[cle9])
                        {
                            string[] champsMedAcan = arrMedAcan.Split(";"[0]);
                            brMedAcan.BaseStream.Seek(Convert.ToInt64(champsMedAcan[1]), SeekOrigin.Begin);
                            msg = enc1.GetString(brMedAcan.ReadBytes(Convert.ToInt32(champsMedAcan[2])));
                            msg = string.Join("", Regex.Split(msg, "\r\n")).TrimStart('\ufeff');
                            if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                            {
                                lstErrAgreg.Add(this.CreateRecord(msg, Resources.medacan, McoInfos.Sejours.Fichcomp.FichierMedacan, cle9, cle9));
                            }
                        }
                    }
                }
                if (File.Exists(McoInfos.Sejours.Fichcomp.FichierTransp))
                {
                    // Transp follows the same pattern, and its records come after MedAcan's when
                    // the cap is close.
                    brTransp = new BinaryReader(File.Open(McoInfos.Sejours.Fichcomp.FichierTranspAnsi, FileMode.Open), enc1);
                    foreach (string cle10 in this.dicoFichCompTransp.Keys)
                    {
                        if (this.dicoRss.ContainsKey(cle10))
                        {
                            continue;
                        }
                        foreach (string arrTransp in this.dicoFichCompTransp[cle10])
                        {
                            string[] champsTransp = arrTransp.Split(";"[0]);
                            brTransp.BaseStream.Seek(Convert.ToInt64(champsTransp[1]), SeekOrigin.Begin);
                            msg = enc1.GetString(brTransp.ReadBytes(Convert.ToInt32(champsTransp[2])));
                            msg = string.Join("", Regex.Split(msg, "\r\n")).TrimStart('\ufeff');
                            if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                            {
                                lstErrAgreg.Add(this.CreateRecord(msg, Resources.transp, McoInfos.Sejours.Fichcomp.FichierTransp, cle10, cle10));
                            }
                        }
                    }
                }
                // Datexp sources come after all supplementary files, so they are the first to be
                // left out when the cap is reached earlier.
                if (File.Exists(McoInfos.Sejours.Datexp.FichierImmuno))
                {
                    brImmuno = new BinaryReader(File.Open(McoInfos.Sejours.Datexp.FichierImmunoAnsi, FileMode.Open), enc1);
                    foreach (string cle11 in this.dicoDatexpImmuno.Keys)
                    {
                        if (this.dicoRss.ContainsKey(cle11))
                        {
                            continue;
                        }
                        foreach (string arrImmuno in this.dicoDatexpImmuno[cle11])
                        {
                            string[] champsImmuno = arrImmuno.Split(";"[0]);
                            // Datexp immuno entries hold the offset in field 0 and the length in
                            // field 1, the same layout as the anonymisation index and not the
                            // supplementary layout.
                            brImmuno.BaseStream.Seek(Convert.ToInt64(champsImmuno[0]), SeekOrigin.Begin);
                            msg = enc1.GetString(brImmuno.ReadBytes(Convert.ToInt32(champsImmuno[1])));
                            msg = string.Join("", Regex.Split(msg, "\r\n")).TrimStart('\ufeff');
                            if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                            {
                                lstErrAgreg.Add(this.CreateRecord(msg, Resources.immuno, McoInfos.Sejours.Datexp.FichierImmuno, cle11, cle11));
                            }
                        }
                    }
                }
                if (File.Exists(McoInfos.Sejours.Datexp.FichierDmIntraGhs))
                {
                    BrDmIntraGhs = new BinaryReader(File.Open(McoInfos.Sejours.Datexp.FichierDmIntraGhsAnsi, FileMode.Open), enc1);
                    foreach (string cle12 in this.dicoDatexpDmIntraGhs.Keys)
                    {
                        if (this.dicoRss.ContainsKey(cle12))
                        {
                            continue;
                        }
                        foreach (string arrDm in this.dicoDatexpDmIntraGhs[cle12])
                        {
                            string[] champsDm = arrDm.Split(";"[0]);
                            // As in the Immuno block, the offset is in field 0 and the length is
                            // in field 1.
                            BrDmIntraGhs.BaseStream.Seek(Convert.ToInt64(champsDm[0]), SeekOrigin.Begin);
                            msg = enc1.GetString(BrDmIntraGhs.ReadBytes(Convert.ToInt32(champsDm[1])));
                            msg = string.Join("", Regex.Split(msg, "\r\n")).TrimStart('\ufeff');
                            if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                            {
                                // The type argument is the literal "21" rather than a Resources
                                // entry.
                                lstErrAgreg.Add(this.CreateRecord(msg, "21", McoInfos.Sejours.Datexp.FichierDmIntraGhs, cle12, cle12));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any I/O or parse exception is passed on to the caller. Records added before the
                // failure stay in lstErrAgreg, because the list is changed in place.
                throw ex;
            }
            finally
            {
                // Each reader is closed only if its block created it. Closing the reader also
                // closes the FileStream returned by File.Open, so the file is released.
                if (brAnohosp != null)
                {
                    brAnohosp.Close();
                    brAnohosp.Dispose();
                }
                if (brMed != null)
                {
                    brMed.Close();
                    brMed.Dispose();
                }
                if (brMedApac != null)
                {
                    brMedApac.Close();
                    brMedApac.Dispose();
                }
                if (brDmi != null)
                {
                    brDmi.Close();
                    brDmi.Dispose();
                }
                if (brPos != null)
                {
                    brPos.Close();
                    brPos.Dispose();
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
                // The last reader is named with a capital B, and it is released in the same way as
                // the others.
                if (BrDmIntraGhs != null)
                {
                    BrDmIntraGhs.Close();
                    BrDmIntraGhs.Dispose();
                }
            }
        }
    }
}
