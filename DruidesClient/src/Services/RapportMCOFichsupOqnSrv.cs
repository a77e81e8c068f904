/*
 * Builds the control reports for five supplementary-file categories: RIHN, PPCO, PCR, COVID-19
 * vaccines and monkeypox. Each public CreerRapportsMcoFs* method runs the same sequence. It checks
 * that its result-log folder exists and passes the first matching result text file to
 * DeserialiserCtlRes with that category's detail and aggregate CSV paths. It then calls
 * CreerRapportsMcoFsGlobal to write an HTML summary with JSON, XML and CSV versions, and finally
 * calls CreerMsgInventaireTransmis. The global report reads the per-type counter dictionaries as
 * they stand after DeserialiserCtlRes, and each category's finally block empties five of them so
 * the next category starts from zero.
 */
using DruidesClient.Models;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.IO.Pipes;
using System.Linq;
using System.Net.Cache;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace DruidesClient.Services
{
    /// <summary>
    /// Report service for the supplementary files; it holds no fields of its own and works through
    /// the counter dictionaries and helpers it uses from RapportSrv.
    /// </summary>
    public class RapportMCOFichsupOqnSrv : RapportSrv
    {
        /// <summary>
        /// Override that only delegates to the base deletion, so this service deletes exactly what
        /// RapportSrv deletes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SupprimerRapports()
        {
            base.SupprimerRapports();
        }

        /// <summary>
        /// Produces the RIHN reports from the RIHN result-log folder; lstErrAgreg is passed through
        /// unchanged to DeserialiserCtlRes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsMcoFsRihn(List<Record> lstErrAgreg)
        {
            try
            {
                // A missing folder means no RIHN answer to report, so nothing is written; the
                // return still runs the finally block, which clears the counters.
                if (!Directory.Exists(McoInfos.FichsupOqn.RepResultLogRihn))
                {
                    return;
                }
                // Only files named FICHIER_RAPPORT_RESULTAT followed by anything and ending in
                // .txt are matched, and subfolders are ignored.
                string[] resultFiles = Directory.GetFiles(McoInfos.FichsupOqn.RepResultLogRihn, Cst.MCO.Fichsup.FICHIER_RAPPORT_RESULTAT + "*.txt", SearchOption.TopDirectoryOnly);
                // Only the first matched file is used; when several match, which one comes first
                // depends on the order the file system returns. With no match, an empty path is
                // passed instead of skipping the call.
                DeserialiserCtlRes(resultFiles.Count() > 0 ? resultFiles[0] : string.Empty, lstErrAgreg, McoInfos.FichsupOqn.FichierRapportFsOqnRihnDetailCsv, McoInfos.FichsupOqn.FichierRapportFsOqnRihnAgregDetailCsv, Cst.MCO.EnteteRapportFsRihnDetail);
                // RIHN is the one category that sums two types, RIHN and RIHN_ENDO, into a single
                // report. The first entry, TYPE_FICHSUP_RIHN, names the category and selects the
                // JSON/XML/CSV file names.
                this.CreerRapportsMcoFsGlobal("RAPPORT CONTROLE DES RIHN", "RIHN", new List<string>() { Cst.MCO.Fichsup.TYPE_FICHSUP_RIHN, Cst.MCO.Fichsup.TYPE_FICHSUP_RIHN_ENDO }, McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobal);
                // Runs last, after the HTML and detailed files for this category have been
                // written.
                this.CreerMsgInventaireTransmis(McoInfos.FichsupOqn.FichierResultCounterRihn);
            }
            catch (Exception ex)
            {
                // Any failure from the three steps goes back to the caller, and the finally block
                // still runs first.
                throw ex;
            }
            finally
            {
                // Empties five counter dictionaries so the next category's report does not add to
                // RIHN totals. Without this, a PPCO run after RIHN would read leftover keys.
                dicDossierCount.Clear();
                dicErreurCount.Clear();
                dicErreurDetailCount.Clear();
                dicSignalDetailCount.Clear();
                dicErreurAgregDetailCount.Clear();
            }
        }
        /// <summary>
        /// Same sequence as the RIHN method, for PPCO: its own folder, detail/aggregate CSVs and
        /// header, one type in the global report, and its own counter file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsMcoFsPpco(List<Record> lstErrAgreg)
        {
            try
            {
                // A missing PPCO folder ends the run quietly, but the finally block still clears
                // the counters.
                if (!Directory.Exists(McoInfos.FichsupOqn.RepResultLogPpco))
                {
                    return;
                }
                string[] resultFiles = Directory.GetFiles(McoInfos.FichsupOqn.RepResultLogPpco, Cst.MCO.Fichsup.FICHIER_RAPPORT_RESULTAT + "*.txt", SearchOption.TopDirectoryOnly);
                DeserialiserCtlRes(resultFiles.Count() > 0 ? resultFiles[0] : string.Empty, lstErrAgreg, McoInfos.FichsupOqn.FichierRapportFsOqnPpcoDetailCsv, McoInfos.FichsupOqn.FichierRapportFsOqnPpcoAgregDetailCsv, Cst.MCO.EnteteRapportFsPpcoDetail);
                // Only TYPE_FICHSUP_PPCO is summed, so its counters alone feed the report.
                this.CreerRapportsMcoFsGlobal("RAPPORT CONTROLE DES PPCO", "PPCO", new List<string>() { Cst.MCO.Fichsup.TYPE_FICHSUP_PPCO}, McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobal);
                this.CreerMsgInventaireTransmis(McoInfos.FichsupOqn.FichierResultCounterPpco);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Clears the same five dictionaries as the other categories before control
                // returns.
                dicDossierCount.Clear();
                dicErreurCount.Clear();
                dicErreurDetailCount.Clear();
                dicSignalDetailCount.Clear();
                dicErreurAgregDetailCount.Clear();
            }
        }
        /// <summary>
        /// Same sequence for PCR results, with the PCR folder, CSV paths, header and counter file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsMcoFsPcr(List<Record> lstErrAgreg)
        {
            try
            {
                if (!Directory.Exists(McoInfos.FichsupOqn.RepResultLogPcr))
                {
                    return;
                }
                string[] resultFiles = Directory.GetFiles(McoInfos.FichsupOqn.RepResultLogPcr, Cst.MCO.Fichsup.FICHIER_RAPPORT_RESULTAT + "*.txt", SearchOption.TopDirectoryOnly);
                DeserialiserCtlRes(resultFiles.Count() > 0 ? resultFiles[0] : string.Empty, lstErrAgreg, McoInfos.FichsupOqn.FichierRapportFsOqnPcrDetailCsv, McoInfos.FichsupOqn.FichierRapportFsOqnPcrAgregDetailCsv, Cst.MCO.EnteteRapportFsPcrDetail);
                // Sums the single PCR type; "PCR" is the label spliced into the HTML sentences.
                this.CreerRapportsMcoFsGlobal("RAPPORT CONTROLE DES PCR", "PCR", new List<string>() { Cst.MCO.Fichsup.TYPE_FICHSUP_PCR }, McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobal);
                this.CreerMsgInventaireTransmis(McoInfos.FichsupOqn.FichierResultCounterPcr);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Resets the shared counters even when DeserialiserCtlRes or the report writing
                // throws.
                dicDossierCount.Clear();
                dicErreurCount.Clear();
                dicErreurDetailCount.Clear();
                dicSignalDetailCount.Clear();
                dicErreurAgregDetailCount.Clear();
            }
        }
        /// <summary>
        /// Same sequence for the COVID-19 vaccine results.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsMcoFsVaccin(List<Record> lstErrAgreg)
        {
            try
            {
                if (!Directory.Exists(McoInfos.FichsupOqn.RepResultLogVaccin))
                {
                    return;
                }
                string[] resultFiles = Directory.GetFiles(McoInfos.FichsupOqn.RepResultLogVaccin, Cst.MCO.Fichsup.FICHIER_RAPPORT_RESULTAT + "*.txt", SearchOption.TopDirectoryOnly);
                DeserialiserCtlRes(resultFiles.Count() > 0 ? resultFiles[0] : string.Empty, lstErrAgreg, McoInfos.FichsupOqn.FichierRapportFsOqnVaccinDetailCsv, McoInfos.FichsupOqn.FichierRapportFsOqnVaccinAgregDetailCsv, Cst.MCO.EnteteRapportFsVaccinDetail);
                // The label "VACCIN" appears in the HTML text, while TYPE_FICHSUP_VACCIN is the
                // dictionary key and the file-name selector.
                this.CreerRapportsMcoFsGlobal("RAPPORT CONTROLE DES VACCINS COVID-19", "VACCIN", new List<string>() { Cst.MCO.Fichsup.TYPE_FICHSUP_VACCIN }, McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobal);
                this.CreerMsgInventaireTransmis(McoInfos.FichsupOqn.FichierResultCounterVaccin);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Resets the counters after the vaccine run, whether it succeeded or not.
                dicDossierCount.Clear();
                dicErreurCount.Clear();
                dicErreurDetailCount.Clear();
                dicSignalDetailCount.Clear();
                dicErreurAgregDetailCount.Clear();
            }
        }
        /// <summary>
        /// Same sequence for the monkeypox results.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsMcoFsMonkeyPox(List<Record> lstErrAgreg)
        {
            try
            {
                if (!Directory.Exists(McoInfos.FichsupOqn.RepResultLogMonkeyPox))
                {
                    return;
                }
                string[] resultFiles = Directory.GetFiles(McoInfos.FichsupOqn.RepResultLogMonkeyPox, Cst.MCO.Fichsup.FICHIER_RAPPORT_RESULTAT + "*.txt", SearchOption.TopDirectoryOnly);
                DeserialiserCtlRes(resultFiles.Count() > 0 ? resultFiles[0] : string.Empty, lstErrAgreg, McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxDetailCsv, McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxAgregDetailCsv, Cst.MCO.EnteteRapportFsMonkeyPoxDetail);
                // The HTML label is "VARIOLE", but the counters are read under
                // TYPE_FICHSUP_MONKEY_POX.
                this.CreerRapportsMcoFsGlobal("RAPPORT CONTROLE DES VARIOLES", "VARIOLE", new List<string>() { Cst.MCO.Fichsup.TYPE_FICHSUP_MONKEY_POX }, McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobal);
                this.CreerMsgInventaireTransmis(McoInfos.FichsupOqn.FichierResultCounterMonkeyPox);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Resets the counters after the monkeypox run.
                dicDossierCount.Clear();
                dicErreurCount.Clear();
                dicErreurDetailCount.Clear();
                dicSignalDetailCount.Clear();
                dicErreurAgregDetailCount.Clear();
            }
        }
        /// <summary>
        /// Sums the counters of every type in typesFichsupOqn and writes an HTML report to
        /// nomRapport. It then writes the same error groups as JSON, XML and CSV. typesFichsupOqn
        /// must hold at least one entry, because First() is used for the category and the file
        /// names. Example: retroCount 120, agregErreurCount 5, totalErreurCount 3 print 115 without
        /// error and 112 without storage error.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsMcoFsGlobal(string titre, string libelleTypeFichsup, List<string> typesFichsupOqn, string nomRapport)
        {
            // Overwrites any existing report (append is false) and writes UTF-8 without a
            // byte-order mark. Because the writer is opened before the try, a failure here is not
            // wrapped with the report title.
            StreamWriter writerFichsupRapportGlobal = new StreamWriter(nomRapport, false, utf8WithoutBom);
            List<RapportErreurGroupe> lstFichsupErrResult = new List<RapportErreurGroupe>();
            RapportErreurGroupe fichsupErrResult = new RapportErreurGroupe();
            List<ErreurGroupe> lstErrGroupe = new List<ErreurGroupe>();
            List<ErreurGroupe> lstSignalGroupe = new List<ErreurGroupe>();
            List<ErreurGroupe> lstErrAgregGroupe = new List<ErreurGroupe>();
            // Number of files present in the answer, summed over the types; it is the base of both
            // "without error" figures.
            long retroCount = 0;
            long totalErreurCount = 0;
            long agregErreurCount = 0;
            long validCount = 0;
            try
            {
                // A type absent from a dictionary adds nothing, so a category with no results
                // yields zero counts and empty tables.
                foreach (string typeFichs in typesFichsupOqn)
                {
                    if (dicDossierCount.ContainsKey(typeFichs))
                    {
                        retroCount += dicDossierCount[typeFichs];
                    }
                    if (dicErreurAgregCount.ContainsKey(typeFichs))
                    {
                        agregErreurCount += dicErreurAgregCount[typeFichs];
                    }
                    if (dicErreurCount.ContainsKey(typeFichs))
                    {
                        totalErreurCount += dicErreurCount[typeFichs];
                    }
                    if (dicErreurDetailCount.ContainsKey(typeFichs))
                    {
                        // Detail keys hold "code;message". Only the first two pieces are kept:
                        // "E01;Date invalide" gives Code E01 and Message "Date invalide". A
                        // message with another ';' is cut there, and a key without ';' makes index
                        // 1 throw, which is then rewrapped at the catch.
                        foreach (KeyValuePair<string, int> errCount in dicErreurDetailCount[typeFichs])
                        {
                            ErreurGroupe errG = new ErreurGroupe();
                            string[] lstCodeMessage = errCount.Key.Split(';');
                            errG.Code = lstCodeMessage[0];
                            errG.Message = lstCodeMessage[1];
                            errG.Nombre = errCount.Value;
                            lstErrGroupe.Add(errG);
                        }
                    }
                    if (dicSignalDetailCount.ContainsKey(typeFichs))
                    {
                        // Signal keys are split the same way and go into their own list.
                        foreach (KeyValuePair<string, int> err in dicSignalDetailCount[typeFichs])
                        {
                            ErreurGroupe errG = new ErreurGroupe();
                            string[] lstCodeMessage = err.Key.Split(';');
                            errG.Code = lstCodeMessage[0];
                            errG.Message = lstCodeMessage[1];
                            errG.Nombre = err.Value;
                            lstSignalGroupe.Add(errG);
                        }
                    }
                    if (dicErreurAgregDetailCount.ContainsKey(typeFichs))
                    {
                        // Aggregate error keys are split the same way. With several types, entries
                        // with the same code stay as separate rows, one per type.
                        foreach (KeyValuePair<string, int> errAgreg in dicErreurAgregDetailCount[typeFichs])
                        {
                            ErreurGroupe errG = new ErreurGroupe();
                            string[] lstCodeMessage = errAgreg.Key.Split(';');
                            errG.Code = lstCodeMessage[0];
                            errG.Message = lstCodeMessage[1];
                            errG.Nombre = errAgreg.Value;
                            lstErrAgregGroupe.Add(errG);
                        }
                    }
                }

                // The serialized result lists aggregate errors first, then storage errors, then
                // signals. The HTML below shows signals before storage errors.
                fichsupErrResult.ErrGroupe = lstErrAgregGroupe.Concat(lstErrGroupe).Concat(lstSignalGroupe).ToList<ErreurGroupe>();
                // The whole report is one group under the first type. For RIHN, the RIHN_ENDO rows
                // are therefore stored under the RIHN category.
                fichsupErrResult.Categorie = typesFichsupOqn.First();
                lstFichsupErrResult.Add(fichsupErrResult);

                // An unknown type gives an empty name here, which then yields an empty link below.
                string nomRapportGlobalJson = GetNomRapportMcoFsGlobal(typesFichsupOqn.First(), Cst.MCO.TypeFichier.JSON);
                string nomRapportGlobalXml = GetNomRapportMcoFsGlobal(typesFichsupOqn.First(), Cst.MCO.TypeFichier.XML);
                string nomRapportGlobalCsv = GetNomRapportMcoFsGlobal(typesFichsupOqn.First(), Cst.MCO.TypeFichier.CSV);

                writerFichsupRapportGlobal.WriteLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\" \"http://www.w3.org/TR/html4/loose.dtd\">");
                writerFichsupRapportGlobal.WriteLine("<html>");

                writerFichsupRapportGlobal.WriteLine("<head>");
                writerFichsupRapportGlobal.WriteLine("  <title>" + titre + "</title>");
                writerFichsupRapportGlobal.WriteLine("  <meta http-equiv=\"Content-Type\" content=\"text/html;charset=UTF-8\" />");
                writerFichsupRapportGlobal.WriteLine("  <meta name=\"description\" content=\"" + titre + "\" />");
                writerFichsupRapportGlobal.WriteLine("</head>");
                writerFichsupRapportGlobal.WriteLine("<body>");

                // Styles are written inside the body, right after the opening tag, before the
                // report's container div.
                InsererStyle(writerFichsupRapportGlobal);

                writerFichsupRapportGlobal.WriteLine("<div class=\"QuateviaFichSupRapport\">");
                writerFichsupRapportGlobal.WriteLine("  <div id=\"TitreRapport\">");
                writerFichsupRapportGlobal.WriteLine("    <br />");
                writerFichsupRapportGlobal.WriteLine("    <h2>" + titre + "</h2>");

                // Periode "0" prints ANNUELLE. Any other value is parsed as a month number and
                // read from Cst.Mois at index value−1, so "3" reads Cst.Mois[2]. A non-numeric or
                // out-of-range value throws and is rewrapped at the catch.
                writerFichsupRapportGlobal.WriteLine("     Finess : " + DruidesInfos.FinessPmsi + " - Période : " + (DruidesInfos.Periode == "0" ? "ANNUELLE" : Cst.Mois[Convert.ToInt32(DruidesInfos.Periode) - 1]) + " " + DruidesInfos.Annee + "<br /><br />");
                writerFichsupRapportGlobal.WriteLine("  </div>");

                // The creation date and time use the current culture's long-date and short-time
                // formats. The year is printed as the version.
                writerFichsupRapportGlobal.WriteLine("<table id=\"EntetePage\"><tr><td align=\"left\"> Rapport créé le " + DateTime.Now.ToLongDateString() + " à " + DateTime.Now.ToShortTimeString() + " par Logiciel <b>Fichsup</b> (Version " + DruidesInfos.Annee + ") </td></tr></table>");
                writerFichsupRapportGlobal.WriteLine("<BR/>");

                writerFichsupRapportGlobal.WriteLine("<table id=\"RaportControle\">");
                writerFichsupRapportGlobal.WriteLine("<tr class=\"section\"><th colspan=\"2\">Liens vers les rapports</th></tr>");
                // Links carry only the file name, so they resolve only if the JSON, XML and CSV
                // files sit in the same folder as this HTML file.
                writerFichsupRapportGlobal.WriteLine("<tr><td colspan=\"2\"> <b><i><a href=\"" + Path.GetFileName(nomRapportGlobalJson) + "\">Rapport détaillé en format JSON</a></i></b> </td></tr><tr><td colspan=\"2\"> <b><i><a href=\"" + Path.GetFileName(nomRapportGlobalXml) + "\">Rapport détaillé en format XML</a></i></b> </td></tr><tr><td colspan=\"2\"> <b><i><a href=\"" + Path.GetFileName(nomRapportGlobalCsv) + "\">Rapport détaillé en format CSV</a></i></b> </td></tr>");

                writerFichsupRapportGlobal.WriteLine("</table>");

                writerFichsupRapportGlobal.WriteLine("<table id=\"RaportControle\">");
                // Header table with the total found in the answer, summed over all types.
                writerFichsupRapportGlobal.WriteLine("<tr class=\"section\"><th colspan=\"2\">Synthèse des contrôles des " + libelleTypeFichsup + "</th></tr><tr><td> <b>Nombre de " + libelleTypeFichsup + " présent dans la réponse</b> </td><td> " + retroCount.ToString() + " </td></tr></table>");
                writerFichsupRapportGlobal.WriteLine("<HR id=\"NiveauHR\">");
                writerFichsupRapportGlobal.WriteLine("<br />");

                // The aggregate-error table appears only when at least one aggregate entry exists.
                // Each entry becomes three rows: code, message, count.
                if (lstErrAgregGroupe.Count > 0)
                {

                    writerFichsupRapportGlobal.WriteLine("<table cellspacing=\"5\" id=\"TableErrors\">");
                    writerFichsupRapportGlobal.WriteLine("<tr><td></td></tr>");
                    writerFichsupRapportGlobal.WriteLine("<tr class=\"EnteteColonne\"><th> Détails global des erreurs </th></tr>");
                    writerFichsupRapportGlobal.WriteLine("<tr class=\"section\"><th> Message ou code erreur, nombre d'erreurs </th></tr>");
                    writerFichsupRapportGlobal.WriteLine("<tr><td> Voici une synthèse des erreurs détectées sur les " + libelleTypeFichsup + " </td></tr>");
                    writerFichsupRapportGlobal.WriteLine("<tr><td></td></tr>");
                    foreach (ErreurGroupe eGr in lstErrAgregGroupe)
                    {
                        writerFichsupRapportGlobal.WriteLine("<tr><td></td></tr>");
                        writerFichsupRapportGlobal.WriteLine("<tr><td align=\"left\" >" + eGr.Code.ToString() + " </td></tr>");
                        writerFichsupRapportGlobal.WriteLine("<tr><td align=\"left\" >" + eGr.Message.ToString() + " </td></tr>");
                        writerFichsupRapportGlobal.WriteLine("<tr><td align=\"left\" >" + eGr.Nombre.ToString() + " </td></tr>");
                        writerFichsupRapportGlobal.WriteLine("<tr><td></td></tr>");
                    }
                    writerFichsupRapportGlobal.WriteLine("</table><HR id=\"NiveauHR\">");
                }
                // Rejected count is the aggregate error total. It is printed even when the table
                // above was skipped.
                writerFichsupRapportGlobal.WriteLine("<p><b>+ Nombre de " + libelleTypeFichsup + " rejeté dans le rapport : " + agregErreurCount.ToString() + "</b></p><br />");
                // Answer total minus rejected, floored at 0. For example, 2 present and 5 rejected
                // prints 0, not −3.
                writerFichsupRapportGlobal.WriteLine("<p><b>+ Nombre de " + libelleTypeFichsup + " sans erreur : " + (retroCount - agregErreurCount >= 0 ? retroCount - agregErreurCount : 0).ToString() + "</b></p><br />");
                writerFichsupRapportGlobal.WriteLine("<HR id=\"NiveauHR\">");
                writerFichsupRapportGlobal.WriteLine("<br /><br />");

                // The signal table is written under its own heading, only when signals exist. It
                // reuses the error table's column titles.
                if (lstSignalGroupe.Count > 0)
                {
                    writerFichsupRapportGlobal.WriteLine("<p><b>Détails global des signaux</b></p>");
                    writerFichsupRapportGlobal.WriteLine("<table cellspacing=\"5\" id=\"TableErrors\">");
                    writerFichsupRapportGlobal.WriteLine("<tr><td></td></tr>");
                    writerFichsupRapportGlobal.WriteLine("<tr class=\"EnteteColonne\"><th> Détails global des erreurs </th></tr>");
                    writerFichsupRapportGlobal.WriteLine("<tr class=\"section\"><th> Message ou code erreur, nombre d'erreurs </th></tr>");
                    writerFichsupRapportGlobal.WriteLine("<tr><td> Voici une synthèse des erreurs détectées sur les " + libelleTypeFichsup + " </td></tr>");
                    writerFichsupRapportGlobal.WriteLine("<tr><td></td></tr>");
                    foreach (ErreurGroupe sGr in lstSignalGroupe)
                    {
                        writerFichsupRapportGlobal.WriteLine("<tr><td></td></tr>");
                        writerFichsupRapportGlobal.WriteLine("<tr><td align=\"left\" >" + sGr.Code.ToString() + " </td></tr>");
                        writerFichsupRapportGlobal.WriteLine("<tr><td align=\"left\" >" + sGr.Message.ToString() + " </td></tr>");
                        writerFichsupRapportGlobal.WriteLine("<tr><td align=\"left\" >" + sGr.Nombre.ToString() + " </td></tr>");
                        writerFichsupRapportGlobal.WriteLine("<tr><td></td></tr>");
                    }
                    writerFichsupRapportGlobal.WriteLine("</table><HR id=\"NiveauHR\">");
                }

                // Storage-error table, shown only when detail errors exist.
                if (lstErrGroupe.Count > 0)
                {
                    writerFichsupRapportGlobal.WriteLine("<p><b>Détails stockage des erreurs</b></p>");
                    writerFichsupRapportGlobal.WriteLine("<table cellspacing=\"5\" id=\"TableErrors\">");
                    writerFichsupRapportGlobal.WriteLine("<tr><td></td></tr>");
                    writerFichsupRapportGlobal.WriteLine("<tr class=\"EnteteColonne\"><th> Détails global des erreurs </th></tr>");
                    writerFichsupRapportGlobal.WriteLine("<tr class=\"section\"><th> Message ou code erreur, nombre d'erreurs </th></tr>");
                    writerFichsupRapportGlobal.WriteLine("<tr><td> Voici une synthèse des erreurs détectées sur les " + libelleTypeFichsup + " </td></tr>");
                    writerFichsupRapportGlobal.WriteLine("<tr><td></td></tr>");
                    foreach (ErreurGroupe eGr in lstErrGroupe)
                    {
                        writerFichsupRapportGlobal.WriteLine("<tr><td></td></tr>");
                        writerFichsupRapportGlobal.WriteLine("<tr><td align=\"left\" >" + eGr.Code.ToString() + " </td></tr>");
                        writerFichsupRapportGlobal.WriteLine("<tr><td align=\"left\" >" + eGr.Message.ToString() + " </td></tr>");
                        writerFichsupRapportGlobal.WriteLine("<tr><td align=\"left\" >" + eGr.Nombre.ToString() + " </td></tr>");
                        writerFichsupRapportGlobal.WriteLine("<tr><td></td></tr>");
                    }
                    writerFichsupRapportGlobal.WriteLine("</table><HR id=\"NiveauHR\">");
                }

                // Subtracts both aggregate and storage errors from the answer total, floored at 0.
                // With 120, 5 and 3 this gives 112.
                validCount = (retroCount - agregErreurCount - totalErreurCount >= 0 ? retroCount - agregErreurCount - totalErreurCount : 0);

                // The storage-error count printed here is the raw summed total, not limited by
                // retroCount.
                writerFichsupRapportGlobal.WriteLine("<p><b>+ Nombre de " + libelleTypeFichsup + " avec erreurs de stockage : " + totalErreurCount.ToString() + "</b></p><br />");
                writerFichsupRapportGlobal.WriteLine("<p><b>+ Nombre de " + libelleTypeFichsup + " sans erreur de stockage : " + validCount.ToString() + "</b></p><br />");

                writerFichsupRapportGlobal.WriteLine("<HR id=\"NiveauHR\">");
                writerFichsupRapportGlobal.WriteLine("<table id=\"EntetePage\"><tr><td align=\"left\"> Fin du rapport </td></tr>");
                writerFichsupRapportGlobal.WriteLine("</table>");
                writerFichsupRapportGlobal.WriteLine("</div>");
                writerFichsupRapportGlobal.WriteLine("</body>");
                writerFichsupRapportGlobal.WriteLine("</html>");

                // The three machine-readable files are written only after the whole HTML page has
                // been written without error. All three come from the same single-group list.
                CreerRapportsGlobalJson(lstFichsupErrResult, nomRapportGlobalJson);
                CreerRapportsGlobalXml(lstFichsupErrResult, nomRapportGlobalXml);
                CreerRapportsGlobalCsv(lstFichsupErrResult, nomRapportGlobalCsv);
            }
            catch (Exception e)
            {
                // Callers get a plain Exception whose message starts with the report title,
                // followed by the original message text.
                throw new Exception("Erreur CreerRapportsGlobal ( " + titre + " ) => " + e.Message.ToString());
            }
            finally
            {
                // The writer was created before the try, so it is non-null here. Close flushes it,
                // so a failure midway still leaves a partial HTML file on disk.
                if (writerFichsupRapportGlobal != null)
                {
                    writerFichsupRapportGlobal.Close();
                }
            }
        }

        /// <summary>
        /// Maps a category type and an output kind to the matching path in McoInfos.FichsupOqn.
        /// RIHN and RIHN_ENDO share every path. The fourth branch compares against
        /// TypeFichierRapport.Global and returns the HTML report path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetNomRapportMcoFsGlobal(string typeFichsupOqn, string typeFichier)
        {
            // Branches are tried in order JSON, XML, CSV, then the global HTML; within each, the
            // type is matched against the five categories.
            if (typeFichier == Cst.MCO.TypeFichier.JSON)
            {
                if (typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_RIHN || typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_RIHN_ENDO)
                {
                    return McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobalJson;
                }
                else if (typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_PPCO)
                {
                    return McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobalJson;
                }
                else if (typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_PCR)
                {
                    return McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobalJson;
                }
                else if (typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_VACCIN)
                {
                    return McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobalJson;
                }
                else if (typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_MONKEY_POX)
                {
                    return McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobalJson;
                }
            }
            else if (typeFichier == Cst.MCO.TypeFichier.XML)
            {
                if (typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_RIHN || typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_RIHN_ENDO)
                {
                    return McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobalXml;
                }
                else if (typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_PPCO)
                {
                    return McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobalXml;
                }
                else if (typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_PCR)
                {
                    return McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobalXml;
                }
                else if (typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_VACCIN)
                {
                    return McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobalXml;
                }
                else if (typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_MONKEY_POX)
                {
                    return McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobalXml;
                }
            }
            else if (typeFichier == Cst.MCO.TypeFichier.CSV)
            {
                if (typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_RIHN || typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_RIHN_ENDO)
                {
                    return McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobalCsv;
                }
                else if (typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_PPCO)
                {
                    return McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobalCsv;
                }
                else if (typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_PCR)
                {
                    return McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobalCsv;
                }
                else if (typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_VACCIN)
                {
                    return McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobalCsv;
                }
                else if (typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_MONKEY_POX)
                {
                    return McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobalCsv;
                }
            }
            else if (typeFichier == Cst.MCO.TypeFichierRapport.Global)
            {
                if (typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_RIHN || typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_RIHN_ENDO)
                {
                    return McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobal;
                }
                else if (typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_PPCO)
                {
                    return McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobal;
                }
                else if (typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_PCR)
                {
                    return McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobal;
                }
                else if (typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_VACCIN)
                {
                    return McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobal;
                }
                else if (typeFichsupOqn == Cst.MCO.Fichsup.TYPE_FICHSUP_MONKEY_POX)
                {
                    return McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobal;
                }
            }
            // Reached when the output kind or the type matches none of the branches; callers get
            // an empty string rather than an exception.
            return "";

        }
    }

}
