/*
 * Builds the per-category reports for supplementary MCO files. For each category (RIHN with MONO,
 * LAC, PPCO, SMUR, USMP, PCR, VACCIN, MONKEYPOX), a public method checks that the category's
 * result directory exists and passes the first CTLRES*.txt file found there to DeserialiserCtlRes,
 * together with the category's detail CSV paths and header. It then calls CreerRapportsMcoFsGlobal
 * and CreerMsgInventaireTransmis. CreerRapportsMcoFsGlobal sums the inherited count dictionaries
 * over the category's type codes, writes an HTML summary, and hands one grouped record to the
 * JSON, XML and CSV writers, whose paths come from GetNomRapportMcoFsGlobal. Because those
 * dictionaries are shared instance state, each category method clears five of them in its finally
 * block before the next category runs.
 */
using DruidesClient.Models;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DruidesClient.Services
{
    /// <summary>
    /// Relies on members it does not declare here: the dic* count dictionaries, utf8WithoutBom,
    /// DeserialiserCtlRes, InsererStyle, CreerMsgInventaireTransmis and the CreerRapportsGlobal*
    /// writers.
    /// </summary>
    public class RapportMCOFichsupSrv : RapportSrv
    {
        /// <summary>
        /// Overrides without adding behaviour; the call goes straight to the base implementation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SupprimerRapports()
        {
            base.SupprimerRapports();
        }

        /// <summary>
        /// RIHN reports: the global step sums both the RIHN and MONO codes into one page titled
        /// RIHN. lstErrAgreg is only forwarded to DeserialiserCtlRes. When the result directory is
        /// missing nothing is written, but the finally block still resets the counters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsMcoFsRihn(List<Record> lstErrAgreg)
        {
            try
            {
                // Guarding on the directory means a category with no result folder gets no detail,
                // global or inventory output at all.
                if (Directory.Exists(McoInfos.Fichsup.RepResultLogRihn))
                {
                    // Only the top level is searched. If several files match, only the first
                    // element of the array is used below, and GetFiles does not define an order,
                    // so the code does not fix which one that is.
                    var ctlRes = Directory.GetFiles(McoInfos.Fichsup.RepResultLogRihn, @"CTLRES*.txt", SearchOption.TopDirectoryOnly); ;

                    // With no matching file an empty string is passed in place of a path, so the
                    // no-file case reaches DeserialiserCtlRes as an empty name rather than failing
                    // here.
                    DeserialiserCtlRes(ctlRes.Count()>0 ? ctlRes[0] : string.Empty,
                                       lstErrAgreg,
                                       McoInfos.Fichsup.FichierRapportFsRihnDetailCsv,
                                       McoInfos.Fichsup.FichierRapportFsRihnAgregDetailCsv,
                                       Cst.MCO.EnteteRapportFsRihnDetail);

                    // Runs after DeserialiserCtlRes, so the global report reads the counters as
                    // that call left them. RIHN is listed first, so it selects the JSON/XML/CSV
                    // file names and the category stored in the grouped record.
                    CreerRapportsMcoFsGlobal("RIHN",
                                             "RIHN",
                                             new List<string> { "RIHN", "MONO" },
                                             McoInfos.Fichsup.FichierRapportFsRihnGlobal);

                    // Called last, with the counter result file for this category.
                    CreerMsgInventaireTransmis(McoInfos.Fichsup.FichierResultCounterRihn);
                }
            }
            catch (Exception ex)
            {
                // Rethrows whatever the steps above raised; the finally block still runs before
                // the exception leaves the method.
                throw ex;
            }
            finally
            {
                // Resets the shared counters so the next category does not add onto these totals.
                // This runs on success, on failure and when the directory is missing.
                dicDossierCount.Clear();
                dicErreurCount.Clear();
                dicErreurDetailCount.Clear();
                dicSignalDetailCount.Clear();
                dicErreurAgregDetailCount.Clear();
            }
        }

        /// <summary>
        /// Same sequence as the RIHN method, for LAC. Only the LAC code is summed, so the totals
        /// come from that key alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsMcoFsLac(List<Record> lstErrAgreg)
        {
            try
            {
                if (Directory.Exists(McoInfos.Fichsup.RepResultLogLac))
                {
                    // As for RIHN, only the first CTLRES*.txt entry in the top level is used; an
                    // empty string is passed when there is none.
                    var ctlRes = Directory.GetFiles(McoInfos.Fichsup.RepResultLogLac, @"CTLRES*.txt", SearchOption.TopDirectoryOnly); 

                    DeserialiserCtlRes(ctlRes.Count()>0 ? ctlRes[0] : string.Empty,
                                       lstErrAgreg,
                                       McoInfos.Fichsup.FichierRapportFsLacDetailCsv,
                                       McoInfos.Fichsup.FichierRapportFsLacAgregDetailCsv,
                                       Cst.MCO.EnteteRapportFsLacDetail);

                    // Title and row label are both LAC, and the single code LAC selects the
                    // JSON/XML/CSV names.
                    CreerRapportsMcoFsGlobal("LAC",
                                             "LAC",
                                             new List<string> { "LAC" },
                                             McoInfos.Fichsup.FichierRapportFsLacGlobal);

                    CreerMsgInventaireTransmis(McoInfos.Fichsup.FichierResultCounterLac);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Clears the same five counters as the other category methods, whatever the
                // outcome.
                dicDossierCount.Clear();
                dicErreurCount.Clear();
                dicErreurDetailCount.Clear();
                dicSignalDetailCount.Clear();
                dicErreurAgregDetailCount.Clear();

            }
        }

        /// <summary>
        /// Same sequence for PPCO, summing only the PPCO code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsMcoFsPpco(List<Record> lstErrAgreg)
        {
            try
            {
                if (Directory.Exists(McoInfos.Fichsup.RepResultLogPpco))
                {
                    var ctlRes = Directory.GetFiles(McoInfos.Fichsup.RepResultLogPpco, @"CTLRES*.txt", SearchOption.TopDirectoryOnly); 

                    DeserialiserCtlRes(ctlRes.Count()>0 ? ctlRes[0] : string.Empty,
                                       lstErrAgreg,
                                       McoInfos.Fichsup.FichierRapportFsPpcoDetailCsv,
                                       McoInfos.Fichsup.FichierRapportFsPpcoAgregDetailCsv,
                                       Cst.MCO.EnteteRapportFsPpcoDetail);

                    // PPCO is used as title, label and the only code.
                    CreerRapportsMcoFsGlobal("PPCO",
                                             "PPCO",
                                             new List<string> { "PPCO" },
                                             McoInfos.Fichsup.FichierRapportFsPpcoGlobal);

                    CreerMsgInventaireTransmis(McoInfos.Fichsup.FichierResultCounterPpco);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Resets the shared counters for the next category.
                dicDossierCount.Clear();
                dicErreurCount.Clear();
                dicErreurDetailCount.Clear();
                dicSignalDetailCount.Clear();
                dicErreurAgregDetailCount.Clear();

            }
        }

        /// <summary>
        /// Same sequence for SMUR, summing only the SMUR code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsMcoFsSmur(List<Record> lstErrAgreg)
        {
            try
            {
                if (Directory.Exists(McoInfos.Fichsup.RepResultLogSmur))
                {
                    var ctlRes = Directory.GetFiles(McoInfos.Fichsup.RepResultLogSmur, @"CTLRES*.txt", SearchOption.TopDirectoryOnly);

                    DeserialiserCtlRes(ctlRes.Count() > 0 ? ctlRes[0] : string.Empty,
                                       lstErrAgreg,
                                       McoInfos.Fichsup.FichierRapportFsSmurDetailCsv,
                                       McoInfos.Fichsup.FichierRapportFsSmurAgregDetailCsv,
                                       Cst.MCO.EnteteRapportFsSmurDetail);

                    // SMUR is used as title, label and the only code.
                    CreerRapportsMcoFsGlobal("SMUR",
                                             "SMUR",
                                             new List<string> { "SMUR" },
                                             McoInfos.Fichsup.FichierRapportFsSmurGlobal);

                    CreerMsgInventaireTransmis(McoInfos.Fichsup.FichierResultCounterSmur);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Resets the shared counters for the next category.
                dicDossierCount.Clear();
                dicErreurCount.Clear();
                dicErreurDetailCount.Clear();
                dicSignalDetailCount.Clear();
                dicErreurAgregDetailCount.Clear();
            }
        }

        /// <summary>
        /// Same sequence for USMP, summing only the USMP code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsMcoFsUsmp(List<Record> lstErrAgreg)
        {
            try
            {
                if (Directory.Exists(McoInfos.Fichsup.RepResultLogUsmp))
                {
                    var ctlRes = Directory.GetFiles(McoInfos.Fichsup.RepResultLogUsmp, @"CTLRES*.txt", SearchOption.TopDirectoryOnly);

                    DeserialiserCtlRes(ctlRes.Count() > 0 ? ctlRes[0] : string.Empty,
                                       lstErrAgreg,
                                       McoInfos.Fichsup.FichierRapportFsUsmpDetailCsv,
                                       McoInfos.Fichsup.FichierRapportFsUsmpAgregDetailCsv,
                                       Cst.MCO.EnteteRapportFsUsmpDetail);

                    // USMP is used as title, label and the only code.
                    CreerRapportsMcoFsGlobal("USMP",
                                             "USMP",
                                             new List<string> { "USMP" },
                                             McoInfos.Fichsup.FichierRapportFsUsmpGlobal);

                    CreerMsgInventaireTransmis(McoInfos.Fichsup.FichierResultCounterUsmp);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Resets the shared counters for the next category.
                dicDossierCount.Clear();
                dicErreurCount.Clear();
                dicErreurDetailCount.Clear();
                dicSignalDetailCount.Clear();
                dicErreurAgregDetailCount.Clear();
            }
        }

        /// <summary>
        /// Same sequence for PCR. Here title and label differ: the title goes into the page title,
        /// heading and any error message, while PCR labels the table rows and selects the file
        /// names.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsMcoFsPcr(List<Record> lstErrAgreg)
        {
            try
            {
                if (Directory.Exists(McoInfos.Fichsup.RepResultLogPcr))
                {
                    var ctlRes = Directory.GetFiles(McoInfos.Fichsup.RepResultLogPcr, @"CTLRES*.txt", SearchOption.TopDirectoryOnly);

                    DeserialiserCtlRes(ctlRes.Count() > 0 ? ctlRes[0] : string.Empty,
                                       lstErrAgreg,
                                       McoInfos.Fichsup.FichierRapportFsPcrDetailCsv,
                                       McoInfos.Fichsup.FichierRapportFsPcrAgregDetailCsv,
                                       Cst.MCO.EnteteRapportFsPcrDetail);

                    // The code PCR, not the title, must match a branch in
                    // GetNomRapportMcoFsGlobal; otherwise the export names come back empty.
                    CreerRapportsMcoFsGlobal("Panel COVID-19",
                                             "PCR",
                                             new List<string> { "PCR" },
                                             McoInfos.Fichsup.FichierRapportFsPcrGlobal);

                    CreerMsgInventaireTransmis(McoInfos.Fichsup.FichierResultCounterPcr);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Resets the shared counters for the next category.
                dicDossierCount.Clear();
                dicErreurCount.Clear();
                dicErreurDetailCount.Clear();
                dicSignalDetailCount.Clear();
                dicErreurAgregDetailCount.Clear();
            }
        }

        /// <summary>
        /// Same sequence for vaccine files. The mixed-case title Vaccin is only displayed; the
        /// upper-case code VACCIN is the one looked up.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsMcoFsVaccin(List<Record> lstErrAgreg)
        {
            try
            {
                if (Directory.Exists(McoInfos.Fichsup.RepResultLogVaccin))
                {
                    var ctlRes = Directory.GetFiles(McoInfos.Fichsup.RepResultLogVaccin, @"CTLRES*.txt", SearchOption.TopDirectoryOnly);

                    DeserialiserCtlRes(ctlRes.Count() > 0 ? ctlRes[0] : string.Empty,
                                       lstErrAgreg,
                                       McoInfos.Fichsup.FichierRapportFsVaccinDetailCsv,
                                       McoInfos.Fichsup.FichierRapportFsVaccinAgregDetailCsv,
                                       Cst.MCO.EnteteRapportFsVaccinDetail);

                    // The dictionary lookups and GetNomRapportMcoFsGlobal compare codes with ==,
                    // which is case-sensitive, so VACCIN must stay upper-case.
                    CreerRapportsMcoFsGlobal("Vaccin",
                                             "VACCIN",
                                             new List<string> { "VACCIN" },
                                             McoInfos.Fichsup.FichierRapportFsVaccinGlobal);

                    CreerMsgInventaireTransmis(McoInfos.Fichsup.FichierResultCounterVaccin);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Resets the shared counters for the next category.
                dicDossierCount.Clear();
                dicErreurCount.Clear();
                dicErreurDetailCount.Clear();
                dicSignalDetailCount.Clear();
                dicErreurAgregDetailCount.Clear();
            }
        }

        /// <summary>
        /// Same sequence for MonkeyPox. As with Vaccin, the displayed title is mixed-case while the
        /// code MONKEYPOX is used for lookups.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsMcoFsMonkeyPox(List<Record> lstErrAgreg)
        {
            try
            {
                if (Directory.Exists(McoInfos.Fichsup.RepResultLogMonkeyPox))
                {
                    var ctlRes = Directory.GetFiles(McoInfos.Fichsup.RepResultLogMonkeyPox, @"CTLRES*.txt", SearchOption.TopDirectoryOnly);

                    DeserialiserCtlRes(ctlRes.Count() > 0 ? ctlRes[0] : string.Empty,
                                       lstErrAgreg,
                                       McoInfos.Fichsup.FichierRapportFsMonkeyPoxDetailCsv,
                                       McoInfos.Fichsup.FichierRapportFsMonkeyPoxAgregDetailCsv,
                                       Cst.MCO.EnteteRapportFsMonkeyPoxDetail);

                    // MONKEYPOX is the only code, so only that key contributes to the totals.
                    CreerRapportsMcoFsGlobal("MonkeyPox",
                                             "MONKEYPOX",
                                             new List<string> { "MONKEYPOX" },
                                             McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobal);

                    CreerMsgInventaireTransmis(McoInfos.Fichsup.FichierResultCounterMonkeyPox);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Resets the shared counters for the next category.
                dicDossierCount.Clear();
                dicErreurCount.Clear();
                dicErreurDetailCount.Clear();
                dicSignalDetailCount.Clear();
                dicErreurAgregDetailCount.Clear();
            }
        }
    

        /// <summary>
        /// Sums the counters for every code in typesFichsup and builds three lists of
        /// code/message/count rows. It writes these as an HTML page to nomRapport, then as JSON,
        /// XML and CSV files. typesFichsup must hold at least one code, since its first element
        /// picks the export file names and the category; an empty list makes First throw, and the
        /// error surfaces as the wrapped exception below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreerRapportsMcoFsGlobal(string titre,
                                             string libelleTypeFichsup,
                                             List<string> typesFichsup,
                                             string nomRapport)
        {
            // Opened before the try with append set to false, so an existing report is
            // overwritten. A failure to open propagates unwrapped, because the catch and finally
            // below are not yet entered.
            StreamWriter stream = new StreamWriter(nomRapport, false, utf8WithoutBom);
            // Holds a single grouped entry; the JSON, XML and CSV writers all receive this
            // one-element list.
            List<RapportErreurGroupe> lstRapportErreurGroupe = new List<RapportErreurGroupe>();
            RapportErreurGroupe rapportErreurGroupe = new RapportErreurGroupe();
            List<ErreurGroupe> lstErreurGroupe = new List<ErreurGroupe>();
            List<ErreurGroupe> lstSignalGroupe = new List<ErreurGroupe>();
            List<ErreurGroupe> lstErreurAgregGroupe = new List<ErreurGroupe>();
            // Running totals over all codes; a code absent from a dictionary adds nothing.
            long countDossierTotal = 0;
            long countErreurTotal = 0;
            long countErreurAgregTotal = 0;
            long countDossierValideTotal = 0;

            try
            {

                // Example for RIHN: with dicDossierCount holding RIHN=120 and MONO=30,
                // countDossierTotal ends at 150. Detail entries from both codes are appended one
                // after another, so a code;message key present under both yields two rows rather
                // than one merged row.
                foreach (var typeFichsup in typesFichsup)
                {
                    if (dicDossierCount.ContainsKey(typeFichsup))
                    {
                        countDossierTotal = countDossierTotal + dicDossierCount[typeFichsup];
                    }

                    // dicErreurAgregCount is not among the dictionaries the category methods
                    // clear, so its totals are read as they stand when this runs.
                    if (dicErreurAgregCount.ContainsKey(typeFichsup))
                    {
                        countErreurAgregTotal = countErreurAgregTotal + dicErreurAgregCount[typeFichsup];
                    }

                    if (dicErreurCount.ContainsKey(typeFichsup))
                    {
                        countErreurTotal = countErreurTotal + dicErreurCount[typeFichsup];
                    }

                    if (dicErreurDetailCount.ContainsKey(typeFichsup))
                    {
                        foreach (KeyValuePair<string, int> item in dicErreurDetailCount[typeFichsup])
                        {
                            ErreurGroupe e = new ErreurGroupe();
                            // Keys have the form code;message. For example "C1;Texte" gives Code
                            // C1 and Message Texte; text after a second semicolon is dropped. A
                            // key with no semicolon makes temp[1] throw, which is reported through
                            // the catch below.
                            var temp = item.Key.Split(';');
                            e.Code = temp[0];
                            e.Message = temp[1];
                            e.Nombre = item.Value;
                            lstErreurGroupe.Add(e);
                        }
                    }
                    // Signal details use the same code;message key format as the error details.
                    if (dicSignalDetailCount.ContainsKey(typeFichsup))
                    {
                        foreach (KeyValuePair<string, int> item in dicSignalDetailCount[typeFichsup])
                        {
                            ErreurGroupe s = new ErreurGroupe();
                            var temp = item.Key.Split(';');
                            s.Code = temp[0];
                            s.Message = temp[1];
                            s.Nombre = item.Value;
                            lstSignalGroupe.Add(s);
                        }
                    }
                    // Aggregated error details use the same key format, split the same way.
                    if (dicErreurAgregDetailCount.ContainsKey(typeFichsup))
                    {
                        foreach (KeyValuePair<string, int> item in dicErreurAgregDetailCount[typeFichsup])
                        {
                            ErreurGroupe ea = new ErreurGroupe();
                            var temp = item.Key.Split(';');
                            ea.Code = temp[0];
                            ea.Message = temp[1];
                            ea.Nombre = item.Value;
                            lstErreurAgregGroupe.Add(ea);
                        }
                    }


                }
                // The combined list is ordered as aggregated errors, then blocking errors, then
                // signals, each in the order the loop above added them.
                rapportErreurGroupe.ErrGroupe = new List<ErreurGroupe>(lstErreurAgregGroupe.Concat(lstErreurGroupe).Concat(lstSignalGroupe));
                // For RIHN plus MONO the category recorded is RIHN, the first code.
                rapportErreurGroupe.Categorie = typesFichsup.First(); 
                lstRapportErreurGroupe.Add(rapportErreurGroupe);
               
                // All three names are resolved for the first code. An unrecognised code yields
                // empty strings, which leave the links below without a target and give the writers
                // an empty path.
                var fichierRapportFsGlobalJson = GetNomRapportMcoFsGlobal(typesFichsup.First(), "Json");
                var fichierRapportFsGlobalXml = GetNomRapportMcoFsGlobal(typesFichsup.First(), "Xml");
                var fichierRapportFsGlobalCsv = GetNomRapportMcoFsGlobal(typesFichsup.First(), "Csv");

                // The page is written line by line; the style block in the head comes from
                // InsererStyle.
                stream.WriteLine(@"<html>");
                stream.WriteLine(@"<head>");
                stream.WriteLine(@"<meta http-equiv=""Content-Type"" content=""text/html; charset=utf-8"">");
                stream.WriteLine(@"<title>Rapport " + titre + "</title>");
                stream.WriteLine(@"<meta charset=""utf-8"" />");
                stream.WriteLine(@"<meta name=""description"" content=""Rapport " + titre + @""" />");
                stream.WriteLine(@"");
                stream.WriteLine(@"<style type=""text/css"">");

                InsererStyle(stream);

                stream.WriteLine(@"</style>");
                stream.WriteLine(@"</head>");
                stream.WriteLine(@"<body><div class=""Rapport"">");
                stream.WriteLine(@"<h1 class=""Rapport"">Rapport " + titre + @"</h1>");
                // A period of "0" shows Toutes périodes. Any other value is taken as a 1-based
                // month index, so "3" reads element 2 of Cst.Mois, and a non-numeric value makes
                // Convert.ToInt32 throw.
                stream.WriteLine(@"<div class=""RapportInfo"">" +
                                        DruidesInfos.FinessPmsi + @" - " +
                                        (DruidesInfos.Periode == "0" ? "Toutes périodes" : Cst.Mois[Convert.ToInt32(DruidesInfos.Periode) - 1]) + @" " +
                                        DruidesInfos.Annee + @"</div>");
                stream.WriteLine(@"<div class=""RapportDateExtraction"">");
                // Generation time uses the local clock and the current culture's long date format;
                // the en date du part shows only the year.
                stream.WriteLine(@"Généré le " + DateTime.Now.ToLongDateString() +
                                   @" à " + DateTime.Now.ToShortTimeString() +
                                   @" en date du " + DruidesInfos.Annee + @"</div>");
                stream.WriteLine(@"");
                stream.WriteLine(@"<br />");
                stream.WriteLine(@"<h2> Télécharger les statistiques </h2>");
                // Links use bare file names, so they resolve relative to the folder holding the
                // HTML page.
                stream.WriteLine(@"     <a href=""" + Path.GetFileName(fichierRapportFsGlobalJson) + @""">JSON</a>&emsp;&emsp;&emsp;<a href=""" +
                                 Path.GetFileName(fichierRapportFsGlobalXml) + @""">XML</a>&emsp;&emsp;&emsp;<a href=""" +
                                 Path.GetFileName(fichierRapportFsGlobalCsv) + @""">CSV</a>");
                stream.WriteLine(@"<br />");

                stream.WriteLine(@"<h2>Synthèse statistique</h2>");
                stream.WriteLine(@"<table class=""RapportRecap""><caption>" + libelleTypeFichsup +
                                 @"</caption><tr><td>Nombre total de dossiers " + libelleTypeFichsup +
                                 @" transmis</td><td>" + countDossierTotal.ToString() + @"</td></tr>");
                stream.WriteLine(@"<tr><td>&nbsp;</td></tr>");
                stream.WriteLine(@"<tr><td class=""RapportTitreColRowSpan"">Erreurs bloquantes agrégées </td></tr>");

                // Column headers and rows are written only when there are aggregated errors. The
                // section title above and the two totals below are written in every case.
                if (lstErreurAgregGroupe.Count > 0)
                {
                    stream.WriteLine(@"<tr><td>  </td></tr>");
                    stream.WriteLine(@"<tr>");
                    stream.WriteLine(@"<td class=""RapportTitreCol""> Code </td>");
                    stream.WriteLine(@"<td class=""RapportTitreCol""> Message </td>");
                    stream.WriteLine(@"<td class=""RapportTitreCol""> Occurences dossiers " + libelleTypeFichsup + @"</td>");
                    stream.WriteLine(@"<tr>");

                    foreach (ErreurGroupe err in lstErreurAgregGroupe)
                    {
                        stream.WriteLine(@"<tr>");
                        stream.WriteLine(@"<td>" + err.Code.ToString() + "</td>");
                        stream.WriteLine(@"<td>" + err.Message.ToString() + "</td>");
                        stream.WriteLine(@"<td>" + err.Nombre.ToString() + "</td>");
                        stream.WriteLine(@"<tr>");
                    }

                    stream.WriteLine(@"<tr><td>&nbsp;</td></tr>");
                }

                stream.WriteLine(@"<tr><td>Nombre total de dossiers " + libelleTypeFichsup + @" avec erreurs bloquantes agrégées</td><td>" + countErreurAgregTotal.ToString() + @"</td></tr>");
                // Clamped at zero. Example: 100 dossiers with 10 aggregated errors shows 90, while
                // 5 dossiers with 8 would show 0 instead of -3.
                stream.WriteLine(@"<tr><td>Nombre total de dossiers " + libelleTypeFichsup + @" sans erreurs bloquantes agrégées</td><td>" + (countDossierTotal - countErreurAgregTotal >= 0 ? countDossierTotal - countErreurAgregTotal : 0).ToString() + @"</td></tr>");
                stream.WriteLine(@"<tr><td>&nbsp;</td></tr>");
                stream.WriteLine(@"<tr><td class=""RapportTitreColRowSpan"">Signalements agrégés </td></tr>");
                // Unlike the aggregated section, the signal title is always written, while its
                // rows and headers depend on the list being non-empty.
                if (lstSignalGroupe.Count > 0)
                {
                    stream.WriteLine(@"<tr>");
                    stream.WriteLine(@"<tr><td>  </td></tr>");
                    stream.WriteLine(@"<tr>");
                    stream.WriteLine(@"<td class=""RapportTitreCol""> Code </td>");
                    stream.WriteLine(@"<td class=""RapportTitreCol""> Message </td>");
                    stream.WriteLine(@"<td class=""RapportTitreCol""> Occurences dossiers " + libelleTypeFichsup + @"</td>");
                    stream.WriteLine(@"<tr>");
                    foreach (ErreurGroupe s in lstSignalGroupe)
                    {
                        stream.WriteLine(@"<tr>");
                        stream.WriteLine(@"<td>" + s.Code.ToString() + "</td>");
                        stream.WriteLine(@"<td>" + s.Message.ToString() + "</td>");
                        stream.WriteLine(@"<td>" + s.Nombre.ToString() + "</td>");
                        stream.WriteLine(@"<tr>");
                    }
                    stream.WriteLine(@"<tr><td>&nbsp;</td></tr>");
                }

                // The blocking-error heading itself is written only when there are blocking error
                // details.
                if (lstErreurGroupe.Count > 0)
                {
                    stream.WriteLine(@"<tr><td class=""RapportTitreRowSpanErreursSignalements""> Erreurs Bloquantes </td></tr>");
                    stream.WriteLine(@"<tr><td>  </td></tr>");
                    stream.WriteLine(@"<tr>");
                    stream.WriteLine(@"<td class=""RapportTitreCol""> Code </td>");
                    stream.WriteLine(@"<td class=""RapportTitreCol""> Message </td>");
                    stream.WriteLine(@"<td class=""RapportTitreCol""> Occurences dossiers " + libelleTypeFichsup + @"</td>");
                    stream.WriteLine(@"<tr>");
                    foreach (ErreurGroupe err in lstErreurGroupe)
                    {
                        stream.WriteLine(@"<tr>");
                        stream.WriteLine(@"<td>" + err.Code.ToString() + "</td>");
                        stream.WriteLine(@"<td>" + err.Message.ToString() + "</td>");
                        stream.WriteLine(@"<td>" + err.Nombre.ToString() + "</td>");
                        stream.WriteLine(@"<tr>");
                    }
                    stream.WriteLine(@"<tr><td>&nbsp;</td></tr>");
                }
                // Both error counts are subtracted and the result is clamped at zero. Example: 100
                // dossiers, 10 aggregated and 5 blocking gives 85; 100, 60 and 50 would give -10
                // and is shown as 0.
                countDossierValideTotal = (countDossierTotal - countErreurAgregTotal - countErreurTotal) >= 0 ? (countDossierTotal - countErreurAgregTotal - countErreurTotal) : 0;
                stream.WriteLine(@"<tr><td>Nombre total de dossiers " + libelleTypeFichsup + @" avec erreurs bloquantes</td><td>" + countErreurTotal.ToString() + @"</td></tr>");
                stream.WriteLine(@"<tr><td>Nombre total de dossiers " + libelleTypeFichsup + @" sans erreurs bloquantes</td><td>" + countDossierValideTotal.ToString() + @"</td></tr>");
                stream.WriteLine(@"<tr><td>&nbsp;</td></tr>");
                stream.WriteLine(@"</table>");
                stream.WriteLine(@"<br />");
                stream.WriteLine(@"</div>");
                stream.WriteLine(@"</body>");
                stream.WriteLine(@"</html>");


                // Written after the HTML content, all into the files the page links to. If one of
                // these writers throws, the HTML already written is still closed and kept.
                CreerRapportsGlobalJson(lstRapportErreurGroupe, fichierRapportFsGlobalJson);
                CreerRapportsGlobalXml(lstRapportErreurGroupe, fichierRapportFsGlobalXml);
                CreerRapportsGlobalCsv(lstRapportErreurGroupe, fichierRapportFsGlobalCsv);

            }
            catch (Exception ex)
            {
                // Only the original message is carried into the new exception, prefixed with the
                // report title.
                throw new Exception(@"La création du fichier html : " + titre + " est impossible : " + ex.Message);
            }
            finally
            {
                // Closing flushes the buffered HTML to disk; it runs on both success and failure.
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Maps a type code and an output kind (Json, Xml, Csv or Rapport) to the matching path
        /// from McoInfos.Fichsup. The comparisons are exact and case-sensitive.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetNomRapportMcoFsGlobal(string typeFichsup, string typeFichier)
        {
            if (typeFichier == "Json")
            {
                // MONO and RIHN share the RIHN files, matching the RIHN method, which reports both
                // codes together.
                if (typeFichsup == "MONO" || typeFichsup == "RIHN")
                {
                    return McoInfos.Fichsup.FichierRapportFsRihnGlobalJson;
                }
                else if (typeFichsup == "LAC")
                {
                    return McoInfos.Fichsup.FichierRapportFsLacGlobalJson;
                }
                else if (typeFichsup == "PPCO")
                {
                    return McoInfos.Fichsup.FichierRapportFsPpcoGlobalJson;
                }
                else if (typeFichsup == "SMUR")
                {
                    return McoInfos.Fichsup.FichierRapportFsSmurGlobalJson;
                }
                else if (typeFichsup == "USMP")
                {
                    return McoInfos.Fichsup.FichierRapportFsUsmpGlobalJson;
                }
                else if (typeFichsup == "PCR")
                {
                    return McoInfos.Fichsup.FichierRapportFsPcrGlobalJson;
                }
                else if (typeFichsup == "VACCIN")
                {
                    return McoInfos.Fichsup.FichierRapportFsVaccinGlobalJson;
                }
                else if (typeFichsup == "MONKEYPOX")
                {
                    return McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobalJson;
                }
            }
            else if (typeFichier == "Xml")
            {
                if (typeFichsup == "MONO" || typeFichsup == "RIHN")
                {
                    return McoInfos.Fichsup.FichierRapportFsRihnGlobalXml;
                }
                else if (typeFichsup == "LAC")
                {
                    return McoInfos.Fichsup.FichierRapportFsLacGlobalXml;
                }
                else if (typeFichsup == "PPCO")
                {
                    return McoInfos.Fichsup.FichierRapportFsPpcoGlobalXml;
                }
                else if (typeFichsup == "SMUR")
                {
                    return McoInfos.Fichsup.FichierRapportFsSmurGlobalXml;
                }
                else if (typeFichsup == "USMP")
                {
                    return McoInfos.Fichsup.FichierRapportFsUsmpGlobalXml;
                }
                else if (typeFichsup == "PCR")
                {
                    return McoInfos.Fichsup.FichierRapportFsPcrGlobalXml;
                }
                else if (typeFichsup == "VACCIN")
                {
                    return McoInfos.Fichsup.FichierRapportFsVaccinGlobalXml;
                }
                else if (typeFichsup == "MONKEYPOX")
                {
                    return McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobalXml;
                }
            }
            else if (typeFichier == "Csv")
            {
                if (typeFichsup == "MONO" || typeFichsup == "RIHN")
                {
                    return McoInfos.Fichsup.FichierRapportFsRihnGlobalCsv;
                }
                else if (typeFichsup == "LAC")
                {
                    return McoInfos.Fichsup.FichierRapportFsLacGlobalCsv;
                }
                else if (typeFichsup == "PPCO")
                {
                    return McoInfos.Fichsup.FichierRapportFsPpcoGlobalCsv;
                }
                else if (typeFichsup == "SMUR")
                {
                    return McoInfos.Fichsup.FichierRapportFsSmurGlobalCsv;
                }
                else if (typeFichsup == "USMP")
                {
                    return McoInfos.Fichsup.FichierRapportFsUsmpGlobalCsv;
                }
                else if (typeFichsup == "PCR")
                {
                    return McoInfos.Fichsup.FichierRapportFsPcrGlobalCsv;
                }
                else if (typeFichsup == "VACCIN")
                {
                    return McoInfos.Fichsup.FichierRapportFsVaccinGlobalCsv;
                }
                else if (typeFichsup == "MONKEYPOX")
                {
                    return McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobalCsv;
                }
            }
            else if (typeFichier == "Rapport") // fichier global
            {
                // Returns the HTML page path, the same value the category methods pass directly as
                // nomRapport.
                if (typeFichsup == "MONO" || typeFichsup == "RIHN")
                {
                    return McoInfos.Fichsup.FichierRapportFsRihnGlobal;
                }
                else if (typeFichsup == "LAC")
                {
                    return McoInfos.Fichsup.FichierRapportFsLacGlobal;
                }
                else if (typeFichsup == "PPCO")
                {
                    return McoInfos.Fichsup.FichierRapportFsPpcoGlobal;
                }
                else if (typeFichsup == "SMUR")
                {
                    return McoInfos.Fichsup.FichierRapportFsSmurGlobal;
                }
                else if (typeFichsup == "USMP")
                {
                    return McoInfos.Fichsup.FichierRapportFsUsmpGlobal;
                }
                else if (typeFichsup == "PCR")
                {
                    return McoInfos.Fichsup.FichierRapportFsPcrGlobal;
                }
                else if (typeFichsup == "VACCIN")
                {
                    return McoInfos.Fichsup.FichierRapportFsVaccinGlobal;
                }
                else if (typeFichsup == "MONKEYPOX")
                {
                    return McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobal;
                }
            }
            // Reached for an unknown output kind, or for an unknown code under a known kind;
            // callers get an empty string rather than an exception.
            return "";
        }


    }
}
