/*
 * Builds the RSF control reports from the files left by the control run: detail CSV files, an HTML
 * global report with JSON, XML and CSV copies, and an HTML summary that links to each structure's
 * global report. The main flow deserializes one result file from the main result directory. The
 * dialysis flow deserializes, in turn, each result file in the dialysis directory whose name
 * matches FinessRsf. Each flow then writes the global report and then the inventory message, in
 * that fixed order. The global writers read counter dictionaries inherited from the base service,
 * and the dialysis loop empties those dictionaries after each file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using DruidesClient.Models;

namespace DruidesClient.Services
{
    /// <summary>
    /// Report service for RSF files, built on RapportSrv. It declares no fields of its own and
    /// works through the paths in McoInfos.RsfOqn and the state and helpers it inherits.
    /// </summary>
    public class RapportMCORsfOqnSrv : RapportSrv
    {
        /// <summary>
        /// NoInlining keeps this method and the others here as separate stack frames. This override
        /// adds nothing to the base deletion.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SupprimerRapports()
        {
            base.SupprimerRapports();
        }

        /// <summary>
        /// Produces the reports for the main result directory. When that directory does not exist,
        /// it returns without writing anything or raising an error.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsMcoRsfOqn(List<Record> lstErrAgreg)
        {
            try
            {
                // Vérification du dossier Druides
                if (Directory.Exists(McoInfos.RsfOqn.RepResultLogRsf))
                {
                    // Only the top level of the directory is scanned, for names starting with R
                    // and ending in .tmp.
                    var strFicCtlRes = Directory.GetFiles(McoInfos.RsfOqn.RepResultLogRsf, "R*.tmp", SearchOption.TopDirectoryOnly);
                    // The file system returns names in no guaranteed order, so with several R*.tmp
                    // files the one handled is whichever comes first. With none, an empty path is
                    // passed on and the outcome is up to DeserialiserCtlRes. The detail CSV path,
                    // the aggregate detail CSV path and the detail header travel with it.
                    DeserialiserCtlRes(strFicCtlRes.Count() > 0 ? strFicCtlRes[0] : string.Empty, lstErrAgreg, McoInfos.RsfOqn.FichierRapportRsfOqnDetailCsv, McoInfos.RsfOqn.FichierRapportRsfOqnAgregDetailCsv, Cst.MCO.EnteteRapportRsfOqnDetail);

                    // Ecriture du résultat global
                    CreerRapportsMcoRsfOqnGlobal();

                    // Lecture MsgInventaireTransmis
                    CreerMsgInventaireTransmis(McoInfos.RsfOqn.FichierResultCounterRsf);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Produces one set of dialysis reports per result file whose first nine characters equal
        /// FinessRsf. A missing directory means no work and no error.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsDialyseMcoRsfOqn(List<Record> lstErrAgreg)
        {
            try
            {
                // Vérification du dossier Dialyse 
                if (Directory.Exists(McoInfos.RsfOqn.RepResultLogRsfDialyses))
                {
                    // GetFileSystemEntries returns subdirectories as well as files, so a folder
                    // named like R*.tmp is also tested against the prefix below.
                    var strFicsCtlRes = Directory.GetFileSystemEntries(McoInfos.RsfOqn.RepResultLogRsfDialyses, "R*.tmp", SearchOption.TopDirectoryOnly);
                    foreach (var strFicCtlRes in strFicsCtlRes)
                    {
                        var fi = new FileInfo(strFicCtlRes);
                        // Only names whose first nine characters equal FinessRsf are processed.
                        // For example, with FinessRsf "R12345678", the entry "R12345678_x.tmp" is
                        // handled and "R99999999_x.tmp" is skipped.
                        if ((McoInfos.RsfOqn.FinessRsf == fi.Name.Substring(0, 9)))
                        {
                            // Each matching file runs the same sequence as the main flow, with the
                            // dialysis CSV paths but the same detail header as the main flow.
                            DeserialiserCtlRes(strFicCtlRes, lstErrAgreg, McoInfos.RsfOqn.FichierRapportRsfOqnDialysesDetailCsv, McoInfos.RsfOqn.FichierRapportRsfOqnDialysesAgregDetailCsv, Cst.MCO.EnteteRapportRsfOqnDetail);

                            // Ecriture du résultat global
                            CreerRapportsMcoRsfOqnDialysesGlobal();

                            // Lecture MsgInventaireTransmis
                            CreerMsgInventaireTransmis(McoInfos.RsfOqn.FichierResultCounterRsfDialyses);

                            // The per-file counters are emptied here so the next matching file
                            // starts from zero instead of adding to this file's totals. This step
                            // must stay after the reports for the current file have been written.
                            dicDossierCount.Clear(); dicDossierIumCount.Clear();
                            dicErreurCount.Clear(); dicErreurIumCount.Clear();
                            dicErreurDetailCount.Clear(); dicErreurIumDetailCount.Clear();
                            dicSignalDetailCount.Clear(); dicSignalIumDetailCount.Clear();
                            dicErreurAgregDetailCount.Clear();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes the HTML global report to FichierRapportRsfOqnGlobal, then the JSON, XML and CSV
        /// versions from the same list of report groups. It only reads shared counters, so its
        /// content reflects whatever they hold when it is called.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsMcoRsfOqnGlobal()
        {
            StreamWriter sw = null;
            List<RapportErreurGroupe> lstRapportErreurGroupe = new List<RapportErreurGroupe>();
            RapportErreurGroupe rapportGlobalElement = new RapportErreurGroupe();

            // The writer is opened before the try with append set to false, so an existing report
            // is replaced. A failure to open the file escapes without the wrapping message used in
            // the catch below.
            sw = new StreamWriter(McoInfos.RsfOqn.FichierRapportRsfOqnGlobal, false, utf8WithoutBom);
            try
            {
                // Adds up every aggregate error count. For example, values 40 and 70 give 110, and
                // an empty dictionary gives 0.
                int nbErreursAgregats = 0;
                foreach (string strIum in dicErreurAgregCount.Keys)
                {
                    nbErreursAgregats += dicErreurAgregCount[strIum];
                }

                // Génération squelette fichier HTML
                sw.WriteLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">");
                sw.WriteLine("<html xmlns=\"http://www.w3.org/1999/xhtml\">");
                sw.WriteLine("    <head>");
                sw.WriteLine("        <meta http-equiv=\"Content-type\" content=\"text/html; charset=UTF-8\" />");
                sw.WriteLine("        <title>Rapport de contrôle global RSFI RSFR</title>");

                InsererStyle(sw);

                sw.WriteLine("    </head>");
                sw.WriteLine("    <body>");
                sw.WriteLine("        <div class = \"main\">");
                sw.WriteLine("            <div class = \"header\">FICHIER RSFI RSFR : " + McoInfos.RsfOqn.FinessRsf + " / Période : " + DruidesInfos.PeriodeLibelle + " - " + DruidesInfos.Annee + ".</div>");
                sw.WriteLine("            <div class = \"title\">RAPPORT DE CONTROLE GLOBAL</div>");
                sw.WriteLine("            <div class = \"line\">Fiche globale de résultat :</div>");
                sw.WriteLine("            <div class = \"line\">Ce rapport synthétise tous les contrôles d'un même fichier.</div>");
                // The edition date and time are formatted with the current culture, so the wording
                // depends on the machine's regional settings.
                sw.WriteLine("            <div class = \"line\">Il a été édité le " + DateTime.Now.ToLongDateString() + " à " + DateTime.Now.ToShortTimeString() + " sur la période : " + DruidesInfos.Annee + ".</div>");
                sw.WriteLine("            <br />");
                sw.WriteLine("            <table>");
                sw.WriteLine("                <tr>");
                sw.WriteLine("                    <th>Synthèse des messages d'erreurs (bloquant)</th>");
                sw.WriteLine("                    <th>Reste à charger malade</th>");
                sw.WriteLine("                    <th>Synthèse des signalements</th>");
                sw.WriteLine("                </tr>");
                sw.WriteLine("                <tr>");
                sw.WriteLine("                    <td>");

                // The overflow notice appears when the total reaches the display limit, not only
                // when it exceeds it. With NbErrAgregMax at 100, totals of 100 and 110 both add
                // the table, while 99 does not.
                if (nbErreursAgregats >= DruidesInfos.NbErrAgregMax)
                {
                    sw.WriteLine("                        <table>");
                    sw.WriteLine("                            <tr>");
                    // NbErrAgregMax serves both as the threshold above and as the number printed
                    // in the notice.
                    sw.WriteLine("                                <th colspan = \"3\">Le nombre de " + DruidesInfos.NbErrAgregMax.ToString() + " erreurs affichées est dépassé.");
                    sw.WriteLine("                                    La totales des erreurs générées sont dans les fichiers :");
                    sw.WriteLine("                                </th>");
                    sw.WriteLine("                            </tr>");
                    sw.WriteLine("                            <tr class = \"detail\">");
                    sw.WriteLine("                                <td width = \"10%\">&nbsp;</td>");
                    sw.WriteLine("                            </tr>");
                    sw.WriteLine("                        </table>");
                }

                sw.WriteLine("                    </td>");
                sw.WriteLine("                    <td>&nbsp;</td>");
                sw.WriteLine("                    <td>&nbsp;</td>");
                sw.WriteLine("                </tr>");
                sw.WriteLine("            </table>");
                sw.WriteLine("            <br />");
                sw.WriteLine("            <div class = \"line\">La génération des rapports F_GLOBAL est également prise en compte :</div>");
                sw.WriteLine("            <div class = \"line\">");
                // Names the three companion files that this method writes at its end from the same
                // data.
                sw.WriteLine("                F_GLOBAL =  " + McoInfos.RsfOqn.FichierRapportRsfOqnGlobalJson + ", " + McoInfos.RsfOqn.FichierRapportRsfOqnGlobalXml + " et " + McoInfos.RsfOqn.FichierRapportRsfOqnGlobalCsv + ".");
                sw.WriteLine("            </div>");
                sw.WriteLine("            <br />");
                sw.WriteLine("            <table>");
                sw.WriteLine("                <tr>");
                sw.WriteLine("                    <th>Résultat des contrôles :</th>");
                sw.WriteLine("                </tr>");

                // Each call receives the writer while the results table is open and returns a
                // group or null. Only non-null groups go into the list later used for JSON, XML
                // and CSV. This group covers three report keys; the others cover one each, and the
                // trailing 0 is passed unchanged to every call.
                rapportGlobalElement = CreerRapportGlobalElement("rapport_abs", "Rapport de contrôle des absences sur la période", "rapport_abs", new List<string>() { "F_GLOBAL", "F_AGREG_ABS_DETAIL", "F_ABS_DETAIL" }, sw, 0);
                if (rapportGlobalElement != null)
                {
                    lstRapportErreurGroupe.Add(rapportGlobalElement);
                }

                // Here the same label is passed as all three text arguments, whereas the absence
                // group passes a separate description.
                rapportGlobalElement = CreerRapportGlobalElement("Rapport de contrôle des tarifs", "Rapport de contrôle des tarifs", "Rapport de contrôle des tarifs", new List<string>() { "F_TARIF" }, sw, 0);
                if (rapportGlobalElement != null)
                {
                    lstRapportErreurGroupe.Add(rapportGlobalElement);
                }

                rapportGlobalElement = CreerRapportGlobalElement("Rapport de contrôle des actes classants", "Rapport-F_ACTE_CLASSANT", "Rapport-F_ACTE_CLASSANT", new List<string>() {"F_ACTE_CLASSANT_DETAIL" }, sw, 0);
                if (rapportGlobalElement != null)
                {
                    lstRapportErreurGroupe.Add(rapportGlobalElement);
                }

                rapportGlobalElement = CreerRapportGlobalElement("Rapport de contrôle des actes géolocalisés", "Rapport-F_ACTE_GEO", "Rapport-F_ACTE_GEO", new List<string>() {"F_ACTE_GEO_DETAIL" }, sw, 0);
                if (rapportGlobalElement != null)
                {
                    lstRapportErreurGroupe.Add(rapportGlobalElement);
                }

                rapportGlobalElement = CreerRapportGlobalElement("RapportAtigenei", "Rapport attribution GHM par le GENEI-Ordonateur", "RapportAtigenei", new List<string>() { "F_ATIGENEI_DETAIL" }, sw, 0);
                if (rapportGlobalElement != null)
                {
                    lstRapportErreurGroupe.Add(rapportGlobalElement);
                }

                rapportGlobalElement = CreerRapportGlobalElement("RapportAtigecp", "Rapport attribution GHM par le GECP-Ordonateur", "RapportAtigecp", new List<string>() {"F_ATIGECP_DETAIL" }, sw, 0);
                if (rapportGlobalElement != null)
                {
                    lstRapportErreurGroupe.Add(rapportGlobalElement);
                }

                rapportGlobalElement = CreerRapportGlobalElement("RapportAncsupp", "Rapport des Anciennetés supplémentaires", "RapportAncsupp", new List<string>() {"F_ANCSUPP_DETAIL" }, sw, 0);
                if (rapportGlobalElement != null)
                {
                    lstRapportErreurGroupe.Add(rapportGlobalElement);
                }

                rapportGlobalElement = CreerRapportGlobalElement("RapportAutogeneration", "Rapport des Autogénérations", "RapportAutogeneration", new List<string>() {"F_AUTOGENERATION_DETAIL" }, sw, 0);
                if (rapportGlobalElement != null)
                {
                    lstRapportErreurGroupe.Add(rapportGlobalElement);
                }

                sw.WriteLine("            </table>");
                sw.WriteLine("            <br />");
                sw.WriteLine("            <div class = \"footer\">");
                sw.WriteLine("                <div>&nbsp;</div>");
                sw.WriteLine("            </div>");

                // Génération des fichiers spécifiques JSON, XML et CSV du F_GLOBAL
                CreerRapportsGlobalJson(lstRapportErreurGroupe, McoInfos.RsfOqn.FichierRapportRsfOqnGlobalJson); 
                // The JSON, XML and CSV files are built after the HTML table is finished. They
                // hold the groups in the order they were requested above.
                CreerRapportsGlobalXml(lstRapportErreurGroupe, McoInfos.RsfOqn.FichierRapportRsfOqnGlobalXml);
                CreerRapportsGlobalCsv(lstRapportErreurGroupe, McoInfos.RsfOqn.FichierRapportRsfOqnGlobalCsv);
            }
            catch (Exception ex)
            {
                // Any error while writing is rethrown as a plain Exception whose text carries the
                // method name, FinessRsf and the original message. Only that text is carried
                // forward.
                throw new Exception("CreerRapportMcoRsfOqnGlobal : Erreur lors de la création du fichier F_GLOBAL [" + McoInfos.RsfOqn.FinessRsf + ex.Message);
            }
            finally
            {
                // The writer is always assigned before the try, so this check always passes and
                // the file is closed on success and on error alike.
                if (sw != null)
                {
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Uses the same layout as the main global report, but with the dialysis file paths and
        /// dialysis wording. Its results table requests only the absence group, so the JSON, XML
        /// and CSV versions hold at most one group.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsMcoRsfOqnDialysesGlobal()
        {
            StreamWriter sw = null;
            List<RapportErreurGroupe> lstRapportErreurGroupe = new List<RapportErreurGroupe>();
            RapportErreurGroupe rapportGlobalElement = new RapportErreurGroupe();

            // Opened with append set to false, so each call replaces the dialysis global report.
            // When the dialysis loop handles several matching files, the file left behind is the
            // one written for the last of them, unless the path differs from call to call.
            sw = new StreamWriter(McoInfos.RsfOqn.FichierRapportRsfOqnDialysesGlobal, false, utf8WithoutBom);
            try
            {
                // Uses the same sum, and the same threshold rule below, as the main global report.
                int nbErreursAgregats = 0;
                foreach (string strIum in dicErreurAgregCount.Keys)
                {
                    nbErreursAgregats += dicErreurAgregCount[strIum];
                }

                // Génération squelette fichier HTML
                sw.WriteLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">");
                sw.WriteLine("<html xmlns=\"http://www.w3.org/1999/xhtml\">");
                sw.WriteLine("    <head>");
                sw.WriteLine("        <meta http-equiv=\"Content-type\" content=\"text/html; charset=UTF-8\" />");
                sw.WriteLine("        <title>Rapport de contrôle global RSFI RSFR</title>");

                InsererStyle(sw);

                sw.WriteLine("    </head>");
                sw.WriteLine("    <body>");
                sw.WriteLine("        <div class = \"main\">");
                sw.WriteLine("            <div class = \"header\">FICHIER RSFI RSFR : " + McoInfos.RsfOqn.FinessRsf + " / Période : " + DruidesInfos.PeriodeLibelle + " - " + DruidesInfos.Annee + ".</div>");
                sw.WriteLine("            <div class = \"title\">RAPPORT DE CONTROLE GLOBAL</div>");
                sw.WriteLine("            <div class = \"line\">Fiche globale de résultat :</div>");
                sw.WriteLine("            <div class = \"line\">Ce rapport synthétise tous les contrôles d'un même fichier dialyse.</div>");
                sw.WriteLine("            <div class = \"line\">Il a été édité le " + DateTime.Now.ToLongDateString() + " à " + DateTime.Now.ToShortTimeString() + " sur la période : " + DruidesInfos.Annee + ".</div>");
                sw.WriteLine("            <br />");
                sw.WriteLine("            <table>");
                sw.WriteLine("                <tr>");
                sw.WriteLine("                    <th>Synthèse des messages d'erreurs (bloquant)</th>");
                sw.WriteLine("                    <th>Reste à charger dialyse</th>");
                sw.WriteLine("                    <th>Synthèse des signalements</th>");
                sw.WriteLine("                </tr>");
                sw.WriteLine("                <tr>");
                sw.WriteLine("                    <td>");

                if (nbErreursAgregats >= DruidesInfos.NbErrAgregMax)
                {
                    sw.WriteLine("                        <table>");
                    sw.WriteLine("                            <tr>");
                    sw.WriteLine("                                <th colspan = \"3\">Le nombre de " + DruidesInfos.NbErrAgregMax.ToString() + " erreurs affichées est dépassé.");
                    sw.WriteLine("                                    La totales des erreurs générées sont dans les fichiers :");
                    sw.WriteLine("                                </th>");
                    sw.WriteLine("                            </tr>");
                    sw.WriteLine("                            <tr class = \"detail\">");
                    sw.WriteLine("                                <td width = \"10%\">&nbsp;</td>");
                    sw.WriteLine("                            </tr>");
                    sw.WriteLine("                        </table>");
                }

                sw.WriteLine("                    </td>");
                sw.WriteLine("                    <td>&nbsp;</td>");
                sw.WriteLine("                    <td>&nbsp;</td>");
                sw.WriteLine("                </tr>");
                sw.WriteLine("            </table>");
                sw.WriteLine("            <br />");
                sw.WriteLine("            <div class = \"line\">La génération des rapports F_GLOBAL est également prise en compte :</div>");
                sw.WriteLine("            <div class = \"line\">");
                sw.WriteLine("                F_GLOBAL =  " + McoInfos.RsfOqn.FichierRapportRsfOqnDialysesGlobalJson + ", " + McoInfos.RsfOqn.FichierRapportRsfOqnDialysesGlobalXml + " et " + McoInfos.RsfOqn.FichierRapportRsfOqnDialysesGlobalCsv + ".");
                sw.WriteLine("            </div>");
                sw.WriteLine("            <br />");
                sw.WriteLine("            <table>");
                sw.WriteLine("                <tr>");

                sw.WriteLine("                    <th>Résultat des contrôles :</th>");
                sw.WriteLine("                </tr>");
                // Only the absence group is requested here, with the same three report keys as in
                // the main report.
                rapportGlobalElement = CreerRapportGlobalElement("rapport_abs", "Rapport de contrôle des absences sur la période", "rapport_abs", new List<string>() { "F_GLOBAL", "F_AGREG_ABS_DETAIL", "F_ABS_DETAIL" }, sw, 0);
                if (rapportGlobalElement != null)
                {
                    lstRapportErreurGroupe.Add(rapportGlobalElement);
                }

                sw.WriteLine("            </table>");
                sw.WriteLine("            <br />");
                sw.WriteLine("            <div class = \"footer\">");
                sw.WriteLine("                <div>&nbsp;</div>");
                sw.WriteLine("            </div>");

                // Génération des fichiers spécifiques JSON, XML et CSV du F_GLOBAL
                CreerRapportsGlobalJson(lstRapportErreurGroupe, McoInfos.RsfOqn.FichierRapportRsfOqnDialysesGlobalJson); 
                CreerRapportsGlobalXml(lstRapportErreurGroupe, McoInfos.RsfOqn.FichierRapportRsfOqnDialysesGlobalXml);
                CreerRapportsGlobalCsv(lstRapportErreurGroupe, McoInfos.RsfOqn.FichierRapportRsfOqnDialysesGlobalCsv);
            }
            catch (Exception ex)
            {
                // As in the main report, failures surface as a plain Exception that keeps only the
                // original message as text.
                throw new Exception("CreerRapportMcoRsfOqnGlobal : Erreur lors de la création du fichier F_GLOBAL [" + McoInfos.RsfOqn.FinessRsf + ex.Message);
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Writes an HTML summary with one row per global report found in the dialysis global
        /// reports directory. It reads no counters, so its content depends only on the files
        /// present when it runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsMcoRsfOqnSommaireGlobal()
        {
            StreamWriter sw = null;
            List<RapportErreurGroupe> lstRapportErreurGroupe = new List<RapportErreurGroupe>();
            RapportErreurGroupe rapportGlobalElement = new RapportErreurGroupe();

            // Replaces any previous summary. The directory listing below runs while this file is
            // open.
            sw = new StreamWriter(McoInfos.RsfOqn.FichierRapportRsfOqnDialysesSommaireGlobal, false, utf8WithoutBom);
            try
            {
                // Génération squelette fichier HTML
                sw.WriteLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">");
                sw.WriteLine("<html xmlns=\"http://www.w3.org/1999/xhtml\">");
                sw.WriteLine("    <head>");
                sw.WriteLine("        <meta http-equiv=\"Content-type\" content=\"text/html; charset=UTF-8\" />");
                sw.WriteLine("        <title>Rapport de contrôle global RSFI RSFR</title>");

                InsererStyle(sw);

                sw.WriteLine("    </head>");
                sw.WriteLine("    <body>");
                sw.WriteLine("        <div class = \"main\">");
                sw.WriteLine("            <div class = \"header\">FICHIER RSFI RSFR / Période : " + DruidesInfos.PeriodeLibelle + " - " + DruidesInfos.Annee + ".</div>");
                sw.WriteLine("            <div class = \"title\">RAPPORT SOMMAIRE DE CONTROLE GLOBAL</div>");
                sw.WriteLine("            <div class = \"line\">Fiche globale des résultats :</div>");
                sw.WriteLine("            <div class = \"line\">Ce rapport sommaire liste tous les établissements ou structures ayant été contrôlés.</div>");
                sw.WriteLine("            <div class = \"line\">Il a été édité le " + DateTime.Now.ToLongDateString() + " à " + DateTime.Now.ToShortTimeString() + " sur la période : " + DruidesInfos.Annee + ".</div>");
                sw.WriteLine("            <br />");
                sw.WriteLine("            <table>");

                // Matches top-level entries whose names contain ".F_GLOBAL", including the JSON,
                // XML and CSV versions if they are stored there, and each gets its own row. If the
                // directory is missing, GetFileSystemEntries throws DirectoryNotFoundException,
                // which the catch wraps.
                foreach (string strCrGlobal in Directory.GetFileSystemEntries(McoInfos.RsfOqn.RepResultLogRsfDialysesCrGlobaux, "*.F_GLOBAL*", SearchOption.TopDirectoryOnly))
                {
                    FileInfo fi = new FileInfo(strCrGlobal);
                    // The pattern guarantees a dot before F_GLOBAL, so index 1 always exists. For
                    // example, "RSF.123.F_GLOBAL.htm" gives "123", while "X.F_GLOBAL.htm" gives
                    // "F_GLOBAL" itself.
                    string[] strCrGlobalPart = fi.Name.Split('.');

                    sw.WriteLine("                <tr>");
                    sw.WriteLine("                    <th>Dialyse rapport détaillé et global RUM pour la structure [" + strCrGlobalPart[1] + "]</th>");
                    // The link joins the directory path and the file name with a backslash, and
                    // the file name alone is shown as the link text.
                    sw.WriteLine("                    <td><a href=\"" + McoInfos.RsfOqn.RepResultLogRsfDialysesCrGlobaux + "\\" + fi.Name + "\">" + fi.Name + "</a></td>");
                    sw.WriteLine("                </tr>");
                }

                sw.WriteLine("            </table>");

                sw.WriteLine("            <br />");
                sw.WriteLine("            <div class = \"footer\">");
                sw.WriteLine("                <div>&nbsp;</div>");
                sw.WriteLine("            </div>");
            }
            catch (Exception ex)
            {
                // Listing and writing errors are wrapped the same way as in the global reports,
                // with FinessRsf placed in the message.
                throw new Exception("CreerRapportMcoRsfOqnGlobal : Erreur lors de la création du fichier F_GLOBAL [" + McoInfos.RsfOqn.FinessRsf + ex.Message);
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
        }
    }
}
