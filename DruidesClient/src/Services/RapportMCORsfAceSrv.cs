/*
 * Builds the MCO RSF ACE result reports for one processing run. CreerRapportsMcoRsfAce is the
 * entry point. When the result log directory exists, it passes the first file matching the search
 * pattern to the inherited DeserialiserCtlRes, along with the detail CSV targets. It then writes
 * the global report, and finally the transmitted-inventory message. The global report reads only
 * the per-category counter dictionaries inherited from RapportSrv and sums them over two
 * categories. It writes an HTML synthesis, then exports the same grouped figures as JSON, XML and
 * CSV through inherited writers.
 */
using DruidesClient.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;

namespace DruidesClient.Services
{
    /// <summary>  
    /// Service pour la génération des rapports RSF ACE
    /// </summary>  
    /// <seealso cref="DruidesClient.Services.RapportSrv" />  
    public class RapportMCORsfAceSrv : RapportSrv
    {
        /// <summary>
        /// Efface les rsultats prcdents
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SupprimerRapports()
        {
            // Delegates entirely to the base class, so clearing previous RSF ACE results works the
            // same as for RapportSrv.
            base.SupprimerRapports();
        }

        /// <summary>  
        /// Cres les rapports MCO RSF ACE.  
        /// </summary>  
        /// <param name="lstErrAgreg">The LST err agreg.</param>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsMcoRsfAce(List<Record> lstErrAgreg)
        {
            try
            {
                // When the result directory is missing, no report is written and no error is
                // raised; the method simply returns.
                if (Directory.Exists(McoInfos.RsfAce.RepResultLogRsfAce))
                {
                    // Only the top level of the directory is searched. If several files match,
                    // only the first entry returned by GetFiles is used, and the platform does not
                    // guarantee the order of that array.
                    var ctl = Directory.GetFiles(McoInfos.RsfAce.RepResultLogRsfAce, DruidesClient.Models.Cst.CONST_37131, SearchOption.TopDirectoryOnly);
                    // With no matching file, an empty path is passed on, so DeserialiserCtlRes
                    // still receives the error list and output paths but no file name.
                    DeserialiserCtlRes(ctl.Count() > 0 ? ctl[0] : string.Empty, lstErrAgreg,
                        McoInfos.RsfAce.FichierRapportRsfAceDetailCsv, McoInfos.RsfAce.FichierRapportRsfAceAgregDetailCsv, DruidesClient.Models.Cst.MCO.EnteteRapportRsfAceDetail);
                    // Runs after DeserialiserCtlRes and before the inventory message, and reads
                    // whatever the inherited counter dictionaries hold at that point.
                    CreerRapportsMcoRsfAceGlobal();
                    CreerMsgInventaireTransmis(McoInfos.RsfAce.FichierResultCounterRsfAce);
                }
            }
            catch (Exception ex)
            {
                // Any failure from the steps above reaches the caller as the same exception
                // object.
                throw ex;
            }
        }

        /// <summary>  
        /// Cres le rapports MCO RSF ACE global.  
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsMcoRsfAceGlobal()
        {
            // The HTML file is overwritten, not appended to, using the inherited utf8WithoutBom
            // encoding. It is opened outside the try block, so a failure to open it escapes
            // without the wrapping message below.
            var tw = new StreamWriter(McoInfos.RsfAce.FichierRapportRsfAceGlobal, false, utf8WithoutBom);
            List<RapportErreurGroupe> lstRapportErrGroupe = new List<RapportErreurGroupe>();
            RapportErreurGroupe rapport = new RapportErreurGroupe();

            List<ErreurGroupe> erreurGroupes = new List<ErreurGroupe>();
            List<ErreurGroupe> signalGroupes = new List<ErreurGroupe>();
            List<ErreurGroupe> erreurAgregGroupes = new List<ErreurGroupe>();
            // The report merges exactly these two categories; counters filed under any other key
            // are ignored.
            var lstCategorie = new List<String>() { DruidesClient.Models.Cst.CONST_37060, DruidesClient.Models.Cst.CONST_37567 };
            // Int64 totals hold sums of int counts taken from both categories.
            Int64 totalDossier = 0;
            Int64 totalErreur = 0;
            Int64 totalErreurAgreg = 0;
            Int64 totalDossierValide = 0;
            try
            {
                foreach (var cate in lstCategorie)
                {

                    // A category absent from a dictionary adds nothing, so with no counters at all
                    // every total stays 0 and every list stays empty.
                    if (dicDossierCount.ContainsKey(cate))
                    {
                        totalDossier += dicDossierCount[cate];
                    }
                    if (dicErreurAgregCount.ContainsKey(cate))
                    {
                        totalErreurAgreg += dicErreurAgregCount[cate];
                    }
                    if (dicErreurCount.ContainsKey(cate))
                    {
                        totalErreur += dicErreurCount[cate];
                    }
                    if (dicErreurDetailCount.ContainsKey(cate))
                    {

                        foreach (KeyValuePair<String, int> drow in dicErreurDetailCount[cate])
                        {
                            ErreurGroupe erreurGroupe = new ErreurGroupe();
                            // Detail keys are split as code;message. A key without a semicolon
                            // makes arrTab[1] throw, which ends in the wrapping catch below. A
                            // message holding its own semicolon is cut short: the key E01;Bad;x
                            // gives Message Bad.
                            var arrTab = drow.Key.Split(';');
                            erreurGroupe.Code = arrTab[0];
                            erreurGroupe.Message = arrTab[1];
                            erreurGroupe.Nombre = drow.Value;
                            erreurGroupes.Add(erreurGroupe);
                        }
                    }
                    if (dicSignalDetailCount.ContainsKey(cate))
                    {

                        // Same code;message split as above, feeding the signal (warning) list.
                        foreach (KeyValuePair<String, int> drow in dicSignalDetailCount[cate])
                        {
                            ErreurGroupe signalGroupe = new ErreurGroupe();
                            var arrTab = drow.Key.Split(';');
                            signalGroupe.Code = arrTab[0];
                            signalGroupe.Message = arrTab[1];
                            signalGroupe.Nombre = drow.Value;
                            signalGroupes.Add(signalGroupe);
                        }
                    }
                    if (dicErreurAgregDetailCount.ContainsKey(cate))
                    {

                        // Same split, feeding the aggregate list. Entries from both categories are
                        // appended without merging, so a code present in both categories appears
                        // twice.
                        foreach (KeyValuePair<String, int> drow in dicErreurAgregDetailCount[cate])
                        {
                            ErreurGroupe erreurAgregGroupe = new ErreurGroupe();
                            var arrTab = drow.Key.Split(';');
                            erreurAgregGroupe.Code = arrTab[0];
                            erreurAgregGroupe.Message = arrTab[1];
                            erreurAgregGroupe.Nombre = drow.Value;
                            erreurAgregGroupes.Add(erreurAgregGroupe);
                        }
                    }
                }
                // The exported group lists aggregate errors first, then errors, then signals, each
                // in the order the dictionaries were enumerated.
                rapport.ErrGroupe = erreurAgregGroupes
                    .Concat(erreurGroupes)
                    .ToList()
                    .Concat(signalGroupes).ToList();

                // A single group is built and labelled with the first category, although it holds
                // entries from both categories.
                rapport.Categorie = DruidesClient.Models.Cst.CONST_37060;

                // The list handed to the JSON, XML and CSV writers therefore contains exactly one
                // group.
                lstRapportErrGroupe.Add(rapport);
                tw.WriteLine(@"<html>");
                tw.WriteLine(@"	<head>");
                tw.WriteLine(@"		<meta http-equiv=""Content-Type"" content=""text/html;CHARSET=utf-8"">");
                tw.WriteLine(@"	</head>");
                tw.WriteLine(@"	<body>");
                tw.WriteLine(@"    <center><a href='https://www.editeur-pmsi.example/contrules/'><img src = 'logo.png' width='50%' height='10%' border='0'></img></a></center>");

                // The style block is written inside the body, after the logo and before the
                // header.
                InsererStyle(tw);
                tw.WriteLine("   <header>");
                tw.WriteLine(@"        <h1 style='text-align: center;'>Résultat des contrôles MCO RSF ACE réalisés par DRUIDES NG</h1>");
                // Version, establishment, period label and year all come from DruidesInfos.
                tw.WriteLine(@"        <h1 style='text-align: center;'>Version " + DruidesInfos.VersionAppli + @"</h1>");

                tw.WriteLine(@"		<h1 style='text-align: center;'> Etablissement " + DruidesInfos.FinessPmsi + @" - Période " + DruidesInfos.PeriodeLibelle + @" " + DruidesInfos.Annee + @"</h1>");
                tw.WriteLine(@"    </header>");
                tw.WriteLine(@"    <footer>");
                // The generation timestamp uses the local clock and the current culture's date and
                // time formats.
                tw.WriteLine(@"        <h1>Rapport généré le : " + DateTime.Now.ToLongDateString() + @" à " + DateTime.Now.ToShortTimeString() + @" le traitement s'est effectué pour l'année : " + DruidesInfos.Annee + @"</h1>");
                tw.WriteLine(@"    </footer>");
                tw.WriteLine(@"        <hr width=""100%"" />");
                // Reaching the limit, not only exceeding it, triggers the banner: with
                // NbErrAgregMax at 1000 and exactly 1000 aggregate errors, the warning appears.
                if (totalErreurAgreg >= DruidesInfos.NbErrAgregMax)
                {
                    tw.WriteLine(@"        <center><h1><b>Attention le nombre d'erreur d'agrégat a atteind sa limite de " + DruidesInfos.NbErrAgregMax.ToString() + @" elles ne sont donc pas toutes comptabilisées </b></h1></center>");
                    tw.WriteLine(@"<b><center>Les rapports détaillées ne sont pas limité en nombre d'erreur</center></b>");
                    tw.WriteLine(@"<center>0 signifie qu'il n'y a pas d'erreur pour les contrôles effectués</center>");
                    tw.WriteLine(@"<center><hr style='width: 65%;' /></center>");
                }
                tw.WriteLine(@" <h2>Synthèse</h2>");
                // These links point to the three export files, which are written only after this
                // HTML is complete.
                tw.WriteLine(@"<b><center> Vous retrouverez également au format CSV, FML et JSON le résultat des contrôles: </br><a href=" + McoInfos.RsfAce.FichierRapportRsfAceGlobalJson + @">JSON</a>, <a href=" + McoInfos.RsfAce.FichierRapportRsfAceGlobalXml + @">XML</a> et <a href=" + McoInfos.RsfAce.FichierRapportRsfAceGlobalCsv + @">CSV</a></center></b>");
                tw.WriteLine(@"<center><hr style='width: 65%;' /></center>");
                tw.WriteLine(@" <table align='center' cellspacing='0' Class='table table-bordered'>");
                tw.WriteLine(@"     <tbody>");
                tw.WriteLine(@"         <tr>");
                // totalDossier is the sum over both categories.
                tw.WriteLine(@"             <td><center><b>Nombre total de dossiers en " + DruidesClient.Models.Cst.CONST_38088 + @" </b></td><td style='text-align: right;'>" + totalDossier.ToString() + @"</center></td>");
                tw.WriteLine(@"         </tr>");
                tw.WriteLine(@"     </tbody>");
                tw.WriteLine(@"</table>");
                // The aggregate table is left out when there are no aggregate entries, whereas the
                // summary rows below are always written.
                if (erreurAgregGroupes.Count > 0)
                {
                    tw.WriteLine(@"<center><h4> Nombre d'erreurs agrégées </h4> </center>");
                    tw.WriteLine(@" <table align='center' cellspacing='0' Class='table table-bordered'>");
                    tw.WriteLine(@"     <tbody>");
                    tw.WriteLine(@"         <tr>");
                    tw.WriteLine(@"         <th>Codes</th>");
                    tw.WriteLine(@"         <th>Messages</th>");
                    tw.WriteLine(@"         <th>Nombre</th>");
                    tw.WriteLine(@"     </tr>");

                    // Aggregate rows are sorted by code with the default string comparison, so E10
                    // comes before E9. The signal and error tables below keep their read order.
                    foreach (var erreurAgreg in erreurAgregGroupes.OrderBy(o => o.Code))
                    {
                        tw.WriteLine(@"     <tr>");
                        tw.WriteLine(@"         <td>" + erreurAgreg.Code.ToString() + "</td>");
                        tw.WriteLine(@"         <td>" + erreurAgreg.Message.ToString() + "</td>");
                        tw.WriteLine(@"         <td>" + erreurAgreg.Nombre.ToString() + "</td>");
                        tw.WriteLine(@"     </tr>");
                    }
                    tw.WriteLine(@"    </tbody>");
                    tw.WriteLine(@"</table>");
                }
                tw.WriteLine(@"<center><h4> Nombre d'erreurs (hors avertissement) </h4></center>");

                tw.WriteLine(@"     <table align='center' cellspacing='0' Class='table table-bordered'>");
                tw.WriteLine(@"         <tbody>");
                tw.WriteLine(@"         <tr>");
                tw.WriteLine(@"             <!-- A virer sur le rapport ErreurMCO -->");
                // This row, labelled as files with an error, shows the aggregate error total, not
                // totalErreur.
                tw.WriteLine(@"             <td><b>Dossier avec ERREUR : </b></td><td style='text-align: right;'>" + totalErreurAgreg.ToString() + @"</center></td>");
                tw.WriteLine(@"         </tr>");
                // This valid count subtracts only aggregate errors and never goes below 0: 100
                // files and 30 aggregate errors give 70, while 20 files and 30 aggregate errors
                // give 0.
                totalDossierValide = totalDossier - totalErreurAgreg < 0 ? 0 : totalDossier - totalErreurAgreg;
                tw.WriteLine(@"             <tr>");
                tw.WriteLine(@"             <td><b>Dossiers valides</td><td style='text-align: right;'>" + totalDossierValide.ToString() + @"</center></td>");
                tw.WriteLine(@"             </tr>");
                // The signal and error tables are nested inside the outer table as full-width
                // rows, each written only when its list is non-empty.
                if (signalGroupes.Count > 0)
                {
                    tw.WriteLine(@"<tr><td colspan='2'>");
                    tw.WriteLine(@"     <table align='right' cellspacing='0' Class='table table-bordered'>");
                    tw.WriteLine(@"         <tbody>");
                    tw.WriteLine(@"             <tr>");
                    tw.WriteLine(@"             <th>Codes</th>");
                    tw.WriteLine(@"             <th>Messages</th>");
                    tw.WriteLine(@"             <th>Nombre</th>");
                    tw.WriteLine(@"             </tr>");
                    foreach (var signal in signalGroupes)
                    {
                        tw.WriteLine(@"             <tr>");
                        tw.WriteLine(@"             <td>" + signal.Code.ToString() + "</td>");
                        tw.WriteLine(@"             <td>" + signal.Message.ToString() + "</td>");
                        tw.WriteLine(@"             <td>" + signal.Nombre.ToString() + "</td>");
                        tw.WriteLine(@"             </tr>");
                    }
                    tw.WriteLine(@"    </tbody>");
                    tw.WriteLine(@"</table>");
                    tw.WriteLine(@"</td></tr>");
                }
                if (erreurGroupes.Count > 0)
                {
                    tw.WriteLine(@"<tr><td colspan='2'>");
                    tw.WriteLine(@"     <table align='right' cellspacing='0' Class='table table-bordered'>");
                    tw.WriteLine(@"         <tbody>");
                    tw.WriteLine(@"             <tr>");
                    tw.WriteLine(@"             <th>Codes</th>");
                    tw.WriteLine(@"             <th>Messages</th>");
                    tw.WriteLine(@"             <th>Nombre</th>");
                    tw.WriteLine(@"             </tr>");
                    foreach (var erreur in erreurGroupes)
                    {
                        tw.WriteLine(@"             <tr>");
                        tw.WriteLine(@"             <td>" + erreur.Code.ToString() + "</td>");
                        tw.WriteLine(@"             <td>" + erreur.Message.ToString() + "</td>");
                        tw.WriteLine(@"             <td>" + erreur.Nombre.ToString() + "</td>");
                        tw.WriteLine(@"             </tr>");
                    }
                    tw.WriteLine(@"    </tbody>");
                    tw.WriteLine(@"</table>");
                    tw.WriteLine(@"</td></tr>");
                }

                // The second valid count also subtracts totalErreur: 100 files, 30 aggregate
                // errors and 20 errors give 50, and a negative result is clamped to 0. Reusing
                // totalDossierValide is harmless because the first figure has already been written
                // to the HTML.
                totalDossierValide = totalDossier - totalErreurAgreg - totalErreur < 0 ? 0 : totalDossier - totalErreurAgreg - totalErreur;
                tw.WriteLine(@"        <tr>");
                tw.WriteLine(@"            <td><b>Dossiers avec une erreur ou une vérification</b></td><td style = 'text-align: right;'>" + totalErreur.ToString() + @"</center></td>");
                tw.WriteLine(@"        </tr>");
                tw.WriteLine(@"        <tr>");
                tw.WriteLine(@"            <td><b>Dossiers valides en MCO RSF ACE </b></td><td style = 'text-align: right;'> " + totalDossierValide.ToString() + @"</center></td>");
                tw.WriteLine(@"        <tr>");
                tw.WriteLine(@"     </tbody>");
                tw.WriteLine(@"</table>");
                tw.WriteLine(@"<center><hr style='width: 65%;' /></center>");
                tw.WriteLine(@"      </body>");
                tw.WriteLine(@"</html>");

                // The exports run only once the whole HTML has been written, all from the same
                // single-group list. A failure in one export stops the ones after it, though the
                // HTML text is already written.
                CreerRapportsGlobalJson(lstRapportErrGroupe, McoInfos.RsfAce.FichierRapportRsfAceGlobalJson);
                CreerRapportsGlobalXml(lstRapportErrGroupe, McoInfos.RsfAce.FichierRapportRsfAceGlobalXml);
                CreerRapportsGlobalCsv(lstRapportErrGroupe, McoInfos.RsfAce.FichierRapportRsfAceGlobalCsv);


            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception whose text includes the original
                // message; the original exception is not attached as the inner exception.
                throw new Exception("Impossible de génerer le rapport Global Des Erreurs " + ex.Message);
            }
            finally
            {
                // The writer is closed whether or not generation succeeded, which flushes whatever
                // was written so far.
                tw?.Close();
            }
        }
    }
}
