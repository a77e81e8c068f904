/*
 * Builds the MCO stay reports from the result directory. It reads the first control-result listing
 * into detail CSV files, writes an HTML global report section by section, and saves the same
 * groups as JSON, XML and CSV before writing an inventory message. Counters live in dictionaries
 * inherited from RapportSrv. DeserialiserCtlRes fills them and CreerRapportsMcoSejourGlobal reads
 * them, so the global report is only meaningful when called after deserialisation. The listed
 * counters are cleared once the run ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using DruidesClient.Models;

namespace DruidesClient.Services;

// After the namespace so that it wins over the global namespace Sejours of Quatevia
using Sejours = DruidesClient.Models.McoInfos.Sejours;

/// <summary>
/// Stay-specific report service on top of RapportSrv; the dictionaries, styles, encoding and export
/// helpers it uses come from the base class.
/// </summary>
public class RapportMCOSejoursSrv : RapportSrv
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void SupprimerRapports()
	{
		// Adds nothing of its own: deletion is left entirely to the base implementation.
		base.SupprimerRapports();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void CreerRapportsMcoSejour(List<Record> lstErrAgreg)
	{
		DateTime now = DateTime.Now;
		try
		{
			// When the result directory is absent, no report is produced and no error is raised,
			// yet the finally block still resets the counters.
			if (Directory.Exists(Sejours.RepResultLogSejour))
			{
				// Only the first matching listing is passed on, and Directory.GetFiles does not
				// guarantee any order among several matches; with no match an empty path is handed
				// over.
				string[] files = Directory.GetFiles(Sejours.RepResultLogSejour, "mecweb*.lst");
				DeserialiserCtlRes(files.Count() > 0 ? files[0] : string.Empty, lstErrAgreg, Sejours.FichierRapportSejourDetailCsv, Sejours.FichierRapportSejourAgregDetailCsv, Cst.MCO.EnteteRapportSejourDetail);
				// Must run after DeserialiserCtlRes, because the global report is built from the
				// counters that deserialisation has just filled.
				CreerRapportsMcoSejourGlobal();
				CreerMsgInventaireTransmis(Sejours.FichierResultCounterSejour);
			}
			_ = DateTime.Now - now;
		}
		catch (Exception ex)
		{
			// Every failure, including the already wrapped one from the global report, is rethrown
			// as a plain Exception whose text embeds the inner message and stack trace; the inner
			// exception object itself is not attached.
			throw new Exception("Erreur lors de la creation des rapports d'erreur et d'inventaire des séjours" + Environment.NewLine + "Contactez votre service support en donnant le message suivant : " + ex.Message + ". " + Environment.NewLine + "Detail technique : " + ex.StackTrace);
		}
		finally
		{
			// Clearing in finally resets these counters even after a failure, so a later run on
			// the same instance does not add to stale totals.
			dicDossierCount.Clear();
			dicDossierIumCount.Clear();
			dicErreurCount.Clear();
			dicErreurIumCount.Clear();
			dicErreurDetailCount.Clear();
			dicErreurIumDetailCount.Clear();
			dicSignalDetailCount.Clear();
			dicSignalIumDetailCount.Clear();
			dicErreurAgregDetailCount.Clear();
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void CreerRapportsMcoSejourGlobal()
	{
		// append: false overwrites any previous global report. Because the writer is opened before
		// the try, an error while opening escapes without this method's wrapping message.
		StreamWriter streamWriter = new StreamWriter(Sejours.FichierRapportSejourGlobal, append: false, utf8WithoutBom);
		List<RapportErreurGroupe> list = new List<RapportErreurGroupe>();
		// This first instance is only a placeholder; the first CreerRapportGlobalElement call
		// replaces it.
		RapportErreurGroupe rapportErreurGroupe = new RapportErreurGroupe();
		try
		{
			// Total of all aggregated error counts across keys, e.g. keys counting 3 and 4 give 7.
			int nbErreursAgreg = 0;
			foreach (string key in dicErreurAgregCount.Keys)
			{
				nbErreursAgreg += dicErreurAgregCount[key];
			}
			streamWriter.WriteLine("<html>");
			streamWriter.WriteLine("<head>");
			streamWriter.WriteLine("<link rel=\"icon\" href=\"data:,\">");
			streamWriter.WriteLine("<meta charset=\"utf-8\" />");
			streamWriter.WriteLine("<title>Rapport global des séjours Druides </title>");
			streamWriter.WriteLine("<style type=\"text/css\">");
			streamWriter.WriteLine("<!--");
			InsererStyle(streamWriter);
			streamWriter.WriteLine("-->");
			streamWriter.WriteLine("</style>");
			streamWriter.WriteLine("</head>");
			streamWriter.WriteLine("<body>");
			streamWriter.WriteLine("<div id=\"header-wrapper\">");
			streamWriter.WriteLine("<div id=\"header-wrapper\"> " + DruidesInfos.FinessPmsi + " - " + DruidesInfos.PeriodeLibelle + " - " + DruidesInfos.Annee + " - Rapport d'erreur</div>");
			streamWriter.WriteLine("<div id=\"menu\">");
			streamWriter.WriteLine("Date du bilan : " + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToShortTimeString() + " " + DateTime.Now.Year + "</div>");
			streamWriter.WriteLine("<div id=\"wrapper\">");
			streamWriter.WriteLine("<div id=\"welcome\" class=\"title\">");
			streamWriter.WriteLine("<h1>Rapport global des séjours</h1>");
			streamWriter.WriteLine("</div>");
			streamWriter.WriteLine("<div id=\"content\">");
			streamWriter.WriteLine("<div id=\"advertisement\">");
			streamWriter.WriteLine("<h2 class=\"message\">");
			streamWriter.WriteLine("&nbsp;Cet état vous permet de contrôler les éléments envoyés à l'QUATEVIA.");
			streamWriter.WriteLine("</h2>");
			streamWriter.WriteLine("<h3 class=\"message\">");
			streamWriter.WriteLine("Vous pouvez visualiser le détail des alertes générées par le logiciel pour chaque séjour/fichcomp et taille de lot en cliquant sur les compteurs d'alertes.");
			streamWriter.WriteLine("En complément de la charge, vous pouvez vous rapprocher de votre service informatique afin de visualiser le contenu du fichier 99,98,97 produit en les identifiant par les numéros de séjours ci dessous.");
			streamWriter.WriteLine("</h3>");
			streamWriter.WriteLine("<h3 class=\"message\">");
			streamWriter.WriteLine("Les fichiers suivants sont disponibles pour plus de détails :");
			streamWriter.WriteLine("</h3>");
			// Uses >=, so reaching the cap exactly already shows the warning: with a cap of 7 and
			// a total of 7 the truncation notice is written.
			if (nbErreursAgreg >= DruidesInfos.NbErrAgregMax)
			{
				streamWriter.WriteLine("<h3 class=\"message\">");
				streamWriter.WriteLine("Attention : le nombre maximal d'erreurs agrégées (" + DruidesInfos.NbErrAgregMax + ") est atteint.");
				streamWriter.WriteLine("Seules les premières erreurs figurent dans les rapports.");
				streamWriter.WriteLine("</h3>");
				streamWriter.WriteLine("<p></p>");
			}
			streamWriter.WriteLine("<h3 class=\"message\">");
			streamWriter.WriteLine("<ul><li>Erreurs élémentaires en JSON : " + Sejours.FichierRapportSejourGlobalJson + "</li><li>Erreurs élémentaires en XML : " + Sejours.FichierRapportSejourGlobalXml + "</li><li>Erreurs élémentaires en CSV : " + Sejours.FichierRapportSejourGlobalCsv + "</li></ul></h3>");
			streamWriter.WriteLine("<p></p>");
			// Each call writes its own HTML section and returns a group for the exports, or null,
			// which is skipped. The call order fixes the section order in the HTML and in every
			// export.
			rapportErreurGroupe = CreerRapportGlobalElement("Patient", "Patient", "Patient", new List<string> { "Patient" }, streamWriter, 0L);
			if (rapportErreurGroupe != null)
			{
				list.Add(rapportErreurGroupe);
			}
			rapportErreurGroupe = CreerRapportGlobalElement("Sejour", "Sejour", "Sejour", new List<string> { "Séjour", "ACTEs", "DAS" }, streamWriter, 0L);
			if (rapportErreurGroupe != null)
			{
				list.Add(rapportErreurGroupe);
			}
			rapportErreurGroupe = CreerRapportGlobalElement("RUMs", "Rum", "Rum", new List<string> { "RSS" }, streamWriter, 0L);
			if (rapportErreurGroupe != null)
			{
				list.Add(rapportErreurGroupe);
			}
			rapportErreurGroupe = CreerRapportGlobalElement("Anesthèsie ambulatoire", "AnoHpCodeUm", "AnoHpCodeUm", new List<string> { "Anesthésie" }, streamWriter, 0L);
			if (rapportErreurGroupe != null)
			{
				list.Add(rapportErreurGroupe);
			}
			rapportErreurGroupe = CreerRapportGlobalElement("RSS Anesthésie ambulatoire", "AnoRssCodeCa", "AnoRssCodeCa", new List<string> { "RSS Anesthésie" }, streamWriter, 0L);
			if (rapportErreurGroupe != null)
			{
				list.Add(rapportErreurGroupe);
			}
			rapportErreurGroupe = CreerRapportGlobalElement("RSF", "Rsf", "Rsf", new List<string> { "RSF" }, streamWriter, 0L);
			if (rapportErreurGroupe != null)
			{
				list.Add(rapportErreurGroupe);
			}
			rapportErreurGroupe = CreerRapportGlobalElement("Rsa", "Rsa", "Rsa", new List<string> { "RSA" }, streamWriter, 0L);
			if (rapportErreurGroupe != null)
			{
				list.Add(rapportErreurGroupe);
			}
			rapportErreurGroupe = CreerRapportGlobalElement("RSF anesthésie", "DgfRsfCodeCsareAgree", "DgfRsfCodeCsareAgree", new List<string> { "RSF Anesthésie" }, streamWriter, 0L);
			if (rapportErreurGroupe != null)
			{
				list.Add(rapportErreurGroupe);
			}
			rapportErreurGroupe = CreerRapportGlobalElement("Transfert médical", "DgfTransCodeDest", "DgfTransCodeDest", new List<string> { "Transfert médical" }, streamWriter, 0L);
			if (rapportErreurGroupe != null)
			{
				list.Add(rapportErreurGroupe);
			}
			// Mais-Nais is the only section given a non-zero count, taken from
			// Sejours.NbFichcompMaisNais; every other call passes 0.
			rapportErreurGroupe = CreerRapportGlobalElement("Fichcomp Mais-Nais", "MaisnaisNumFiness", "MaisnaisNumFiness", new List<string> { "MAIS-NAIS" }, streamWriter, Sejours.NbFichcompMaisNais);
			if (rapportErreurGroupe != null)
			{
				list.Add(rapportErreurGroupe);
			}
			rapportErreurGroupe = CreerRapportGlobalElement("Dmi", "DgfDmiNbDisposit", "DgfDmiNbDisposit", new List<string> { "DMI" }, streamWriter, 0L);
			if (rapportErreurGroupe != null)
			{
				list.Add(rapportErreurGroupe);
			}
			rapportErreurGroupe = CreerRapportGlobalElement("Dip", "DgfDipEligible", "DgfDipEligible", new List<string> { "DIP" }, streamWriter, 0L);
			if (rapportErreurGroupe != null)
			{
				list.Add(rapportErreurGroupe);
			}
			rapportErreurGroupe = CreerRapportGlobalElement("PIE", "DgfPieDateEntreeEssai", "DgfPieDateEntreeEssai", new List<string> { "PIE" }, streamWriter, 0L);
			if (rapportErreurGroupe != null)
			{
				list.Add(rapportErreurGroupe);
			}
			rapportErreurGroupe = CreerRapportGlobalElement("Porg", "DgfPorgIdeMsg", "DgfPorgIdeMsg", new List<string> { "PORG" }, streamWriter, 0L);
			if (rapportErreurGroupe != null)
			{
				list.Add(rapportErreurGroupe);
			}
			// The three Dgf calls share the same title but differ in their keys and labels, so
			// they produce separate groups.
			rapportErreurGroupe = CreerRapportGlobalElement("Dgf", "DgfAtu", "DgfAtu", new List<string> { "ATU" }, streamWriter, 0L);
			if (rapportErreurGroupe != null)
			{
				list.Add(rapportErreurGroupe);
			}
			rapportErreurGroupe = CreerRapportGlobalElement("Dgf", "DgfTrans", "DgfTrans", new List<string> { "TRANSFERT" }, streamWriter, 0L);
			if (rapportErreurGroupe != null)
			{
				list.Add(rapportErreurGroupe);
			}
			rapportErreurGroupe = CreerRapportGlobalElement("Dgf", "DgfCancer", "DgfCancer", new List<string> { "CIP" }, streamWriter, 0L);
			if (rapportErreurGroupe != null)
			{
				list.Add(rapportErreurGroupe);
			}
			streamWriter.WriteLine("</div></div>");
			streamWriter.WriteLine("</body>");
			streamWriter.WriteLine("</html>");
			// The exports are written after the HTML has been completed, all from the same list;
			// if one of them fails, the finished HTML and any earlier exports stay on disk.
			CreerRapportsGlobalJson(list, Sejours.FichierRapportSejourGlobalJson);
			CreerRapportsGlobalXml(list, Sejours.FichierRapportSejourGlobalXml);
			CreerRapportsGlobalCsv(list, Sejours.FichierRapportSejourGlobalCsv);
		}
		catch (Exception ex)
		{
			// Only the inner message is kept here; the calling method wraps this exception again
			// with its own text.
			throw new Exception("Erreur lors de la création du rapport global des séjours :" + ex.Message);
		}
		finally
		{
			// Closing in finally flushes the HTML even when an error occurred midway, so a partial
			// report can remain.
			streamWriter?.Close();
		}
	}
}
