/*
 * Builds the ORSF report for the Lamda ACE results. CreerRapportsMcoRsfAceLamda looks for the
 * first Lamda*.txt file in the result directory and passes it to DeserialiserCtlRes along with the
 * detail CSV paths. It then calls CreerRapportsMcoRsfAceLamdaGlobal and finally
 * CreerMsgInventaireTransmis, in that order. The global method reads the per-key count
 * dictionaries for the keys "Lamda" and "LamdaZ" and merges them into one set of totals and three
 * code/message lists. It writes an HTML summary from these, then JSON, XML and CSV versions of the
 * same merged group.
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
    /// ORSF ACE et LAMDA
    /// </summary>
    public class RapportMCORsfAceLamdaSrv : RapportSrv
    {
        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SupprimerRapports()
        {
            // Adds nothing of its own and simply delegates to the base implementation.
            base.SupprimerRapports();
        }

        /// <summary>
        /// Lancer la création des rapports
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsMcoRsfAceLamda(List<Record> lstErrAgreg)
        {
            // Any exception from the steps below is rethrown unchanged to the caller.
            try
            {
                // liste les fichiers de resultats Lamda
                if (Directory.Exists(McoInfos.RsfAceLamda.RepResultLogRsfAceLamda))
                {
                    // Only the top level of the directory is searched, using the pattern
                    // Lamda*.txt.
                    var search = Directory.GetFiles(McoInfos.RsfAceLamda.RepResultLogRsfAceLamda, "Lamda*.txt", SearchOption.TopDirectoryOnly);

                    // When no file matches, an empty path is passed on. When several match, only
                    // the first element of the returned array is used.
                    var tmp = (search.Count() > 0) ? search[0] : string.Empty;


                    // Runs before the global report. It receives the caller's aggregated-error
                    // list, the two detail CSV targets and the CSV header for the detail report.
                    DeserialiserCtlRes(tmp, lstErrAgreg, McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaDetailCsv,
                        McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaAgregDetailCsv,
                        Cst.MCO.EnteteRapportRsfAceLamdaDetail);

                    // The HTML report and its JSON, XML and CSV counterparts are written before
                    // the transmitted-inventory message is built from the counter file.
                    CreerRapportsMcoRsfAceLamdaGlobal();
                    CreerMsgInventaireTransmis(McoInfos.RsfAceLamda.FichierResultCounterRsfAceLamda);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Créer le rapport HTML ORSF
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsMcoRsfAceLamdaGlobal()
        {
            // Opened with append set to false, so any previous global HTML report is overwritten.
            // The finally block closes it whether or not building succeeds.
            StreamWriter sw = new StreamWriter(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobal, false, utf8WithoutBom);

            // Receives exactly one group, which holds every row from both keys under the category
            // "Lamda".
            List<RapportErreurGroupe> LstRapportErreurGroupe = new List<RapportErreurGroupe>();
            RapportErreurGroupe RapportErreurGroupeRsf = new RapportErreurGroupe();
            List<ErreurGroupe> LstErreurGroupeDetail = new List<ErreurGroupe>();
            List<ErreurGroupe> LstSignalGroupeDetail = new List<ErreurGroupe>();
            List<ErreurGroupe> LstErrGroupDetailAgreg = new List<ErreurGroupe>();

            // Both keys are merged into one report. The agregated error count and the three detail
            // lists accumulate across both keys, as does the error count. The dossier count is
            // overwritten, so the last key present in its dictionary wins.
            List<string> ListClefTypeErr = new List<string> { "Lamda", "LamdaZ" };

            // The four totals are longs, so int dictionary values add up without overflowing the
            // accumulator.
            long intNbDossiers = 0;
            long intNbErreurs = 0;
            long intNbErreursAgreges = 0;
            long intNbErreursValidRss = 0;
            try
            {
                foreach (string ClefTypeErr in ListClefTypeErr)
                {
                    if (dicDossierCount.ContainsKey(ClefTypeErr))
                    {
                        // Nb dossiers Rsf Ace
                        intNbDossiers = dicDossierCount[ClefTypeErr];
                    }
                    // Example of the cumulative sum: 12 aggregated under "Lamda" and 3 under
                    // "LamdaZ" give 15.
                    if (dicErreurAgregCount.ContainsKey(ClefTypeErr))
                    {
                        // Cumul Nb Erreurs Agregées Rsf Ace
                        intNbErreursAgreges = intNbErreursAgreges + dicErreurAgregCount[ClefTypeErr];
                    }
                    if (dicErreurCount.ContainsKey(ClefTypeErr))
                    {
                        // Nb Erreurs Detail Rsf Ace
                        intNbErreurs = intNbErreurs + dicErreurCount[ClefTypeErr];
                    }
                    if (dicErreurDetailCount.ContainsKey(ClefTypeErr))
                    {
                        // Pour chaque couple (code erreur, message) : Cumul nb erreurs Detail
                        foreach (KeyValuePair<string, int> pair in dicErreurDetailCount[ClefTypeErr])
                        {
                            // A detail key such as "E01;Message" splits on ';' into Code "E01" and
                            // Message "Message", and the dictionary value becomes Nombre. A key
                            // without ';' makes clefs[1] throw, and the catch below turns that
                            // into a report-creation exception.
                            var erreurGroupe = new ErreurGroupe();
                            string[] clefs = pair.Key.Split(new char[] { ';' });
                            erreurGroupe.Code = clefs[0];
                            erreurGroupe.Message = clefs[1];
                            erreurGroupe.Nombre = pair.Value;
                            LstErreurGroupeDetail.Add(erreurGroupe);
                        }
                    }
                    if (dicSignalDetailCount.ContainsKey(ClefTypeErr))
                    {
                        // Pour chaque couple (code Signal, message) : Cumul nb signals Detail
                        foreach (KeyValuePair<string, int> pair in dicSignalDetailCount[ClefTypeErr])
                        {
                            // Signals use the same "code;message" key format as errors, but go
                            // into a separate list so that they get their own section.
                            var signalGroupe = new ErreurGroupe();
                            string[] clefs = pair.Key.Split(new char[] { ';' });
                            signalGroupe.Code = clefs[0];
                            signalGroupe.Message = clefs[1];
                            signalGroupe.Nombre = pair.Value;
                            LstSignalGroupeDetail.Add(signalGroupe);
                        }
                    }
                    if (dicErreurAgregDetailCount.ContainsKey(ClefTypeErr))
                    {
                        // Pour chaque couple (code erreur, message) : Cumul nb erreurs agregees
                        foreach (KeyValuePair<string, int> pair in dicErreurAgregDetailCount[ClefTypeErr])
                        {
                            // The aggregated list drives both the first HTML table and the front
                            // of the combined group.
                            var erreurGroupe = new ErreurGroupe();
                            string[] clefs = pair.Key.Split(new char[] { ';' });
                            erreurGroupe.Code = clefs[0];
                            erreurGroupe.Message = clefs[1];
                            erreurGroupe.Nombre = pair.Value;
                            LstErrGroupDetailAgreg.Add(erreurGroupe);
                        }
                    }
                }
                // The combined group lists aggregated rows first, then error rows, then signal
                // rows. A code found under both keys appears twice, because rows are appended
                // without being merged.
                RapportErreurGroupeRsf.ErrGroupe = LstErrGroupDetailAgreg.Concat(LstErreurGroupeDetail).ToList().Concat(LstSignalGroupeDetail).ToList();
                RapportErreurGroupeRsf.Categorie = "Lamda";
                LstRapportErreurGroupe.Add(RapportErreurGroupeRsf);

                // The HTML is written one line at a time to the open writer. The order of the
                // WriteLine calls is the order of the markup.
                sw.WriteLine("<!DOCTYPE html>");
                sw.WriteLine("<html>");
                sw.WriteLine("<head>");
                sw.WriteLine("<meta charset=\"utf-8\"/>");
                sw.WriteLine("<title>");
                sw.WriteLine("<link rel='stylesheet' href='Content/jquery-ui-1.13.1/jquery-ui.min.css'>");
                sw.WriteLine("<script type=\"text/javascript\" src='https://code.jquery.com/ui/1.13.1/jquery-ui.min.js'></script>");
                sw.WriteLine("<script type=\"text/javascript\">function DisplayTable(NoTable) { var x = document.getElementById(NoTable); if (x.style.display === 'none') { x.style.display = 'block'; } else { x.style.display = 'none'; } }</script>");

                // Writes the shared style block into the head before it is closed.
                InsererStyle(sw);

                sw.WriteLine("</title></head>");
                sw.WriteLine("<body id='BodyRapport'>");

                #region En-tete Rapport
                sw.WriteLine("<div class=\"EnTeteRapport\">");
                sw.WriteLine("Rapport Référence par Séjours Facturés - Environnement Analyse de Contenu Error (ACE)");
                sw.WriteLine("<div class=\"LogicielVersion\">" + DruidesInfos.FinessPmsi + " " + DruidesInfos.PeriodeLibelle + " " + DruidesInfos.Annee + "</div>");
                sw.WriteLine("<div class=\"LogicielVersion\">");

                // tmpSw is the same writer as sw. The concatenated line ends with "</div>", which
                // closes the version div opened just above.
                StreamWriter tmpSw = sw;
                string[] listeInfoDateHeures =
                {
                    "Date édition ",
                    DateTime.Now.ToLongDateString(),
                        " à ",
                    DateTime.Now.ToShortTimeString(),
                        " - N\u00b0  ",
                    DruidesInfos.Annee,
                    "</div>"
                };
                tmpSw.WriteLine(string.Concat(listeInfoDateHeures));

                // Opens the summary div, a list and the centred table that holds the warning and
                // the link rows.
                sw.WriteLine("</div><div id=\"summary\"><ul><table style='font-family: Arial, Helvetica, sans-serif;background-color: #ffffff; text-align: center'>");
                #endregion

                // Shown when the merged aggregated count reaches the limit, equality included. The
                // message prints the limit itself, not the actual count.
                if (intNbErreursAgreges >= DruidesInfos.NbErrAgregMax)
                {
                    sw.WriteLine(" <tr><td style='text-align:center'><div id=\"info_impression\"><h5>");
                    sw.WriteLine("Nombre d'erreurs agrégées importantes pour ce champ : " + DruidesInfos.NbErrAgregMax + " cf Rapport Agrégées au format xlsx.");
                    sw.WriteLine("<br /></h5></div>");
                    sw.WriteLine("</td></tr>");
                    sw.WriteLine("<tr><td> &nbsp; </td></tr>");
                }

                sw.WriteLine("<tr><td style='text-align:center'>Le rapport ORSF est disponible sur le lien :</td>");
                sw.WriteLine("</tr><tr><td>&nbsp;</td></tr>");

                sw.WriteLine("<tr><td style=\"text-align: center;\">"
                + "<a href='file:///" + McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalJson + "'>" + "Fichier JSON" + "</a>"
                + "<a> &nbsp;  ---  &nbsp; </a>"
                + "<a href='file:///" + McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalXml + "'>" + "Fichier XML" + "</a>"
                + "<a> &nbsp;  ---  &nbsp; </a>"
                + "<a href='file:///" + McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalCsv + "'>" + "Fichier CSV" + "</a>"
                    + "</td></tr>");

                sw.WriteLine("<tr><td> &nbsp; </td></tr>");
                sw.WriteLine("</table>");

                // Nb dossier
                sw.WriteLine("<tr id=\"dossierCount\"><li><strong class=\"Dossier\">" + intNbDossiers.ToString() + " dossiers - ORSF</strong></tr>");
                sw.WriteLine("<tr ><td colspan=\"2\" style=\"vertical-align:top; float:left;\">");

                // Nb Erreurs Agrégées Totales
                if (LstErrGroupDetailAgreg.Count > 0)
                {
                    // The header row is followed by a bare "<tr>" rather than a closing tag, and
                    // each data row is written the same way.
                    sw.WriteLine("<table>");
                    sw.WriteLine("<tr>");
                    sw.WriteLine("<th class=\"T.Code\" scope=\"col\">Code Error</th>");
                    sw.WriteLine("<th class=\"T.Message\" scope=\"col\">Message</th>");
                    sw.WriteLine("<th class=\"T.Nb\" scope=\"col\">Nbre</th>");
                    sw.WriteLine("<tr>");
                    // Only the aggregated table is sorted by code. The signal and error tables
                    // keep the order in which their dictionaries were enumerated.
                    foreach (var errGroupDetailAgreg in LstErrGroupDetailAgreg.OrderBy(o => o.Code))
                    {
                        sw.WriteLine("<tr>");
                        sw.WriteLine("<td class=\"AgregatCount\">" + errGroupDetailAgreg.Code.ToString() + "</td>");
                        sw.WriteLine("<td class=\"AgregatCount\">" + errGroupDetailAgreg.Message.ToString() + "</td>");
                        sw.WriteLine("<td class=\"AgregatCount\">" + errGroupDetailAgreg.Nombre.ToString() + "</td>");
                        sw.WriteLine("<tr>");
                    }
                    // After this table come the aggregated total and the dossiers minus
                    // aggregated, floored at zero. For example, 100 dossiers with 30 aggregated
                    // gives 70, and 100 with 120 aggregated gives 0.
                    sw.WriteLine("</table>");
                }

                // Nb Agreges
                sw.WriteLine("<table id=\"AgregatCount_Count\"><li><strong class=\"AgregatCount_Count\">Agrégées - ORSF : " + intNbErreursAgreges.ToString() + "</strong></table>");

                // Nb dossier non agreges
                sw.WriteLine("<table id=\"DossierCount_Agreg\"<li><strong>Dossiers non agrégés - ORSF : " + (intNbDossiers - intNbErreursAgreges >= 0 ? intNbDossiers - intNbErreursAgreges : 0).ToString() + "</strong></table>");
                // Closes the first cell and opens a second one, where the signal and error
                // sections are written.
                sw.WriteLine("</td></tr><tr ><td colspan=\"2\" style=\"vertical-align:top; float:left;\">");

                // Nb Signal
                if (LstSignalGroupeDetail.Count > 0)
                {
                    // The signal section comes before the error section and is left out entirely
                    // when no signal was counted.
                    sw.WriteLine("<li><strong>Signalements : </strong>");
                    sw.WriteLine("<table>");
                    sw.WriteLine("<tr>");
                    sw.WriteLine("<th class=\"T.Code\" scope=\"col\">Code Error</th>");
                    sw.WriteLine("<th class=\"T.Message\" scope=\"col\">Message</th>");
                    sw.WriteLine("<th class=\"T.Nb\" scope=\"col\">Nbre</th>");
                    sw.WriteLine("<tr>");
                    foreach (var signalGroupDetail in LstSignalGroupeDetail)
                    {
                        sw.WriteLine("<tr>");
                        sw.WriteLine("<td class=\"AgregatCount\">" + signalGroupDetail.Code.ToString() + "</td>");
                        sw.WriteLine("<td class=\"AgregatCount\">" + signalGroupDetail.Message.ToString() + "</td>");
                        sw.WriteLine("<td class=\"AgregatCount\">" + signalGroupDetail.Nombre.ToString() + "</td>");
                        sw.WriteLine("<tr>");
                    }
                    sw.WriteLine("</table>");
                }

                // Nb Error
                if (LstErreurGroupeDetail.Count > 0)
                {
                    // The error section follows the same layout as the signal table and is left
                    // out when the list is empty.
                    sw.WriteLine("<li><strong>Erreurs : </strong>");
                    sw.WriteLine("<table>");
                    sw.WriteLine("<tr>");
                    sw.WriteLine("<th class=\"T.Code\" scope=\"col\">Code Error</th>");
                    sw.WriteLine("<th class=\"T.Message\" scope=\"col\">Message</th>");
                    sw.WriteLine("<th class=\"T.Nb\" scope=\"col\">Nbre</th>");
                    sw.WriteLine("<tr>");
                    foreach (var errGroupDetail in LstErreurGroupeDetail)
                    {
                        sw.WriteLine("<tr>");
                        sw.WriteLine("<td class=\"AgregatCount\">" + errGroupDetail.Code.ToString() + "</td>");
                        sw.WriteLine("<td class=\"AgregatCount\">" + errGroupDetail.Message.ToString() + "</td>");
                        sw.WriteLine("<td class=\"AgregatCount\">" + errGroupDetail.Nombre.ToString() + "</td>");
                        sw.WriteLine("<tr>");
                    }
                    sw.WriteLine("</table>");
                }

                // Valid count is dossiers minus aggregated minus errors, floored at zero. For
                // example, 100 − 30 − 50 gives 20, while 100 − 30 − 80 would be −10 and so becomes
                // 0.
                intNbErreursValidRss = intNbDossiers - intNbErreursAgreges - intNbErreurs >= 0 ? intNbDossiers - intNbErreursAgreges - intNbErreurs : 0;
                // Both totals lines reuse the id "ErreurCount_Count".
                sw.WriteLine("<table id=\"ErreurCount_Count\"><li><strong class=\"ErrorCount_Count\">Erreurs - ORSF : " + intNbErreurs.ToString() + "</strong></table>");
                sw.WriteLine("<table id=\"ErreurCount_Count\"><li><strong class=\"ErrorCount_Count\">Valides - ORSF : " + intNbErreursValidRss.ToString() + "</strong></table>");
                sw.WriteLine("</td></tr>");
                sw.WriteLine("<tr><td> &nbsp; </td></tr>");
                sw.WriteLine("</ul>");

                sw.WriteLine("</div>");

                // Ends the HTML. The JSON, XML and CSV writers then serialise the same
                // single-group list to their own paths while this writer is still open.
                sw.WriteLine("</body></html>");

                //// **** JSON
                CreerRapportsGlobalJson(LstRapportErreurGroupe, McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalJson);

                //// **** XML
                CreerRapportsGlobalXml(LstRapportErreurGroupe, McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalXml);

                //// **** CVS
                CreerRapportsGlobalCsv(LstRapportErreurGroupe, McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalCsv);

            }
            catch (Exception e)
            {
                // Any failure while building the lists or writing any of the four outputs is
                // rethrown as a plain Exception. Its message is prefixed with the HTML-report
                // text, and the original exception is not attached as an inner exception.
                throw new Exception("Erreur  création du rapport HTML - " + e.Message);
            }
            finally
            {
                // Closing here makes sure the file handle is released even when an exception is
                // rethrown.
                if (sw != null) sw.Close();
            }
        }
    }
}
