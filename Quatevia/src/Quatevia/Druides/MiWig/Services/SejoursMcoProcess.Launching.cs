/*
 * Routes one incoming record by its runtime type. Stay records are checked dossier by dossier, and
 * each valid dossier's sub-lists are forwarded in a fixed order, one awaited call at a time.
 * Export records are routed by their type string. Validation problems do not throw: they are
 * published as failed VerifStatus messages, and all but the null-list case also bump the
 * treatment's entry in pendingFileKeys. Any exception is logged and rethrown to the caller.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Microsoft.Extensions.Logging;
using SharedCommon;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class SejoursMcoProcess
    {
		/// <summary>
		/// rec is tested against two types independently, so a record matching neither produces no
		/// status at all; the treatment parameters are passed through unchanged to the senders.
		/// </summary>
		public async Task Launching(object rec, string traitementId, string anneeTraitement, string periodeTraitement, string FinessEpmsi)
		{
			try
			{
				QuickType.Sejours.InfosSejours infos = rec as QuickType.Sejours.InfosSejours;
				if (infos != null)
				{
					if (infos.Dossiers != null)
					{
						// Counts distinct ids against the list size: ids A,B,A give 2 against 3,
						// so the else branch reports the duplicates and no dossier from this
						// record is processed.
						if (infos.Dossiers.Select(d => d.DossierId).Distinct().Count() == infos.Dossiers.Count)
						{
							foreach (var dossier in infos.Dossiers)
							{
								// Both stay dates are required; when either is missing, the
								// dossier gets a "date_sejour_debut_fin_obligatoires" status whose
								// Id has empty date parts.
								if (dossier.DateEntreeSejour != null && dossier.DateSortieSejour != null)
								{
									// Entry equal to exit passes, so a same-day stay is processed
									// normally.
									if (dossier.DateEntreeSejour.Value <= dossier.DateSortieSejour.Value)
									{
										// A null list makes the null-conditional yield null, the
										// comparison is false, and the sender is skipped, just as
										// for an empty list.
										if (dossier.Meds?.Count > 0)
										{
											// Every call for this dossier receives the same key,
											// ListDossiersId;DossierId;entry;exit, letting
											// statuses from different senders be matched to one
											// dossier.
											await SendMedicationRecords(dossier.Meds, infos.ListDossiersId + ";" + dossier.DossierId + ";" + dossier.DateEntreeSejour.ToString() + ";" + dossier.DateSortieSejour.ToString(), traitementId, dossier.DossierId, dossier.DateEntreeSejour, dossier.DateSortieSejour).ConfigureAwait(false);
										}
										if (dossier.Dmis?.Count > 0)
										{
											await SendMisRecords(dossier.Dmis, infos.ListDossiersId + ";" + dossier.DossierId + ";" + dossier.DateEntreeSejour.ToString() + ";" + dossier.DateSortieSejour.ToString(), traitementId, dossier.DossierId, dossier.DateEntreeSejour, dossier.DateSortieSejour).ConfigureAwait(false);
										}
										if (dossier.Dips?.Count > 0)
										{
											// Dips, Pies and Porgs go through three different
											// padding helpers before being sent; the other lists
											// are passed as they are.
											await SendDipsRecords(PadShortRecordLines(dossier.Dips), infos.ListDossiersId + ";" + dossier.DossierId + ";" + dossier.DateEntreeSejour.ToString() + ";" + dossier.DateSortieSejour.ToString(), traitementId, dossier.DossierId, dossier.DateEntreeSejour, dossier.DateSortieSejour).ConfigureAwait(false);
										}
										if (dossier.Pies?.Count > 0)
										{
											await SendPiesRecords(PadShortRecordsList(dossier.Pies), infos.ListDossiersId + ";" + dossier.DossierId + ";" + dossier.DateEntreeSejour.ToString() + ";" + dossier.DateSortieSejour.ToString(), traitementId, dossier.DossierId, dossier.DateEntreeSejour, dossier.DateSortieSejour).ConfigureAwait(false);
										}
										if (dossier.Transps?.Count > 0)
										{
											await SendTransposedStays(dossier.Transps, infos.ListDossiersId + ";" + dossier.DossierId + ";" + dossier.DateEntreeSejour.ToString() + ";" + dossier.DateSortieSejour.ToString(), traitementId, dossier.DossierId, dossier.DateEntreeSejour, dossier.DateSortieSejour).ConfigureAwait(false);
										}
										if (dossier.Immunos?.Count > 0)
										{
											// Immunos, Dmintraghs and Iums take the treatment
											// year, and mostly the period and Finess, instead of
											// the stay dates.
											await SendImmunosYear(dossier.Immunos, infos.ListDossiersId + ";" + dossier.DossierId + ";" + dossier.DateEntreeSejour.ToString() + ";" + dossier.DateSortieSejour.ToString(), traitementId, dossier.DossierId, anneeTraitement, periodeTraitement, FinessEpmsi).ConfigureAwait(false);
										}
										if (dossier.Dmintraghs?.Count > 0)
										{
											await SendDmintraghsYear(dossier.Dmintraghs, infos.ListDossiersId + ";" + dossier.DossierId + ";" + dossier.DateEntreeSejour.ToString() + ";" + dossier.DateSortieSejour.ToString(), traitementId, dossier.DossierId, anneeTraitement, periodeTraitement, FinessEpmsi).ConfigureAwait(false);
										}
										if (dossier.Iums?.Count > 0)
										{
											await SendImmunoLines(dossier.Iums, infos.ListDossiersId + ";" + dossier.DossierId + ";" + dossier.DateEntreeSejour.ToString() + ";" + dossier.DateSortieSejour.ToString(), traitementId, dossier.DossierId, anneeTraitement, FinessEpmsi).ConfigureAwait(false);
										}
										// Without an Anohosp value, ProcessSejourRow is not called
										// and the dossier is reported with code
										// "pas_eds_ns_sexe_date_naissance".
										if (!string.IsNullOrEmpty(dossier.Anohosp))
										{
											await ProcessSejourRow(dossier.Anohosp, FinessEpmsi, infos.ListDossiersId, infos.ListDossiersId + ";" + dossier.DossierId + ";" + dossier.DateEntreeSejour.ToString() + ";" + dossier.DateSortieSejour.ToString(), traitementId, dossier.DossierId, dossier.DateEntreeSejour, dossier.DateSortieSejour, dossier.DateNaissance, dossier.Sexe).ConfigureAwait(false);
										}
										else
										{
											// A fresh GUID is used as UidRecord, so each failure
											// status carries its own record id.
											var guid = Guid.NewGuid();
											var recordTimeJson = guid.ToString();
											// The first failure for a treatment stores 0 and later
											// ones add 1, so three failures leave the value at 2.
											pendingFileKeys.AddOrUpdate(traitementId, 0L, (keyValue, orinalValue) => orinalValue + 1);
											await PublishVerifStatus(new VerifStatus()
											{
												IsItOK = false,
												Id = infos.ListDossiersId + ";" + dossier.DossierId + ";" + dossier.DateEntreeSejour.ToString() + ";" + dossier.DateSortieSejour.ToString(),
												UidTraitement = traitementId,
												UidDossier = dossier.DossierId,
												UidRecord = recordTimeJson,
												Type = "process_ano_hosp",
												Errors = new List<Error>() { new Error() { Type = "process_ano_hosp", Code = "pas_eds_ns_sexe_date_naissance", Message = "pas_eds_ns_sexe_date_naissance", PlusInfos = "pas_eds_ns_sexe_date_naissance" } },
												Data = null
											}).ConfigureAwait(false);
										}
										if (dossier.Rums?.Count > 0)
										{
											// DateSortieSejour.Value cannot throw here because
											// both dates were checked above; Rums are filtered
											// against the exit date and sent with Iums and a
											// period code derived from the same date.
											await SaveImmunosTransmission(ApplyDateFilter(dossier.Rums, dossier.DateSortieSejour.Value), dossier.Iums, infos.ListDossiersId + ";" + dossier.DossierId + ";" + dossier.DateEntreeSejour.ToString() + ";" + dossier.DateSortieSejour.ToString(), traitementId, dossier.DossierId, GetPeriodCode(dossier.DateSortieSejour), dossier.TopMaisnais, dossier.TopTransposeSU).ConfigureAwait(false);
										}
										if (dossier.Porgs?.Count > 0)
										{
											// Porgs also carry the dossier's EstDecede flag.
											await SendDeceasedRecords(PadShortRecords(dossier.Porgs), infos.ListDossiersId + ";" + dossier.DossierId + ";" + dossier.DateEntreeSejour.ToString() + ";" + dossier.DateSortieSejour.ToString(), traitementId, dossier.DossierId, dossier.DateEntreeSejour, dossier.DateSortieSejour, dossier.EstDecede).ConfigureAwait(false);
										}
									}
									else
									{
										var guid = Guid.NewGuid();
										var recordTimeJson = guid.ToString();
										pendingFileKeys.AddOrUpdate(traitementId, 0L, (keyValue, orinalValue) => orinalValue + 1);
										// Data holds the two dates serialized as a pair, with ""
										// used if either date were null.
										await PublishVerifStatus(new VerifStatus()
										{
											IsItOK = false,
											Id = infos.ListDossiersId + ";" + dossier.DossierId + ";" + dossier.DateEntreeSejour.ToString() + ";" + dossier.DateSortieSejour.ToString(),
											UidTraitement = traitementId,
											UidDossier = dossier.DossierId,
											UidRecord = recordTimeJson,
											Type = "process_dossier",
											Errors = new List<Error>() { new Error() { Type = "process_dossier", Code = "date_sejour_debut_apres_fin", Message = "date_sejour_debut_apres_fin", PlusInfos = "date_sejour_debut_apres_fin" } },
											Data = new List<string>() { JsonConvert.SerializeObject(new Utilities.DatePair<string, string>(dossier.DateEntreeSejour?.ToString() ?? "", dossier.DateSortieSejour?.ToString() ?? "")) }
										}).ConfigureAwait(false);
									}
								}
								else
								{
									var guid = Guid.NewGuid();
									var recordTimeJson = guid.ToString();
									pendingFileKeys.AddOrUpdate(traitementId, 0L, (keyValue, orinalValue) => orinalValue + 1);
									await PublishVerifStatus(new VerifStatus()
									{
										IsItOK = false,
										Id = infos.ListDossiersId + ";" + dossier.DossierId + ";" + string.Empty + ";" + string.Empty,
										UidTraitement = traitementId,
										UidDossier = dossier.DossierId,
										UidRecord = recordTimeJson,
										Type = "process_dossier",
										Errors = new List<Error>() { new Error() { Type = "process_dossier", Code = "date_sejour_debut_fin_obligatoires", Message = "date_sejour_debut_fin_obligatoires", PlusInfos = "date_sejour_debut_fin_obligatoires" } },
										Data = null
									}).ConfigureAwait(false);
								}
							}
						}
						else
						{
							// Collects every id that occurs more than once; for A,B,A,B the list
							// is [A,B]. It is never empty in this branch, so index 0 exists.
							var dossiersdist = infos.Dossiers.GroupBy(d => d.DossierId).Select(d => new { DossierId = d.Key, Noccurences = d.Count() }).Where(d => d.Noccurences > 1).Select(d => d.DossierId).ToList();
							var guid = Guid.NewGuid();
							var recordTimeJson = guid.ToString();
							pendingFileKeys.AddOrUpdate(traitementId, 0L, (keyValue, orinalValue) => orinalValue + 1);
							// Only one status is published for the whole record: the first
							// duplicate id fills Id and UidDossier, and the full list goes into
							// Data and PlusInfos.
							await PublishVerifStatus(new VerifStatus()
							{
								IsItOK = false,
								Id = infos.ListDossiersId + ";" + dossiersdist[0] + ";" + string.Empty + ";" + string.Empty,
								UidTraitement = traitementId,
								UidDossier = dossiersdist[0],
								UidRecord = recordTimeJson,
								Type = "process_dossier",
								Errors = new List<Error>() { new Error() { Type = "process_dossier", Code = "id_dossier_doublons", Message = "Doublons d'Id dossier", PlusInfos = "Doublons d'Id dossier :" + string.Join(",", dossiersdist) + "@@@ doublons detectés" } },
								Data = dossiersdist
							}).ConfigureAwait(false);
						}
					}
					else
					{
						// Reached only when Dossiers is null; an empty list passes the duplicate
						// check (0 equals 0) and its loop does nothing. This status has no
						// UidRecord and does not touch pendingFileKeys.
						await PublishVerifStatus(new VerifStatus()
						{
							IsItOK = false,
							UidTraitement = traitementId,
							Type = "process_dossier_liste_vide_ou_null",
							Errors = new List<Error>() { new Error() { Type = "process_dossier_liste_vide_ou_null", Code = "liste_dossier_vide_ou_null", Message = "liste_dossier_vide_ou_null", PlusInfos = "liste_dossier_vide_ou_null" } }
						}).ConfigureAwait(false);
					}
				}
				// This check also runs after the stay branch, so the two branches are independent
				// tests, not an else-chain.
				var db = rec as QuickType.Sejours.InfosDatexpSejours;
				if (db != null)
				{
					// The three recognised type strings share one handler; any other value,
					// including null, goes to default.
					switch (db.type)
					{
						case "datexp_da_etab_emet":
						case "datexp_da":
						case "datexp_med_imb":
							await SendDatexpSejours(db, traitementId, anneeTraitement, periodeTraitement, FinessEpmsi).ConfigureAwait(false);
							break;
						default:
							var guid = Guid.NewGuid();
							var recordTimeJson = guid.ToString();
							pendingFileKeys.AddOrUpdate(traitementId, 0L, (keyValue, orinalValue) => orinalValue + 1);
							// The unknown type is reported with the whole record wrapped and
							// serialized in Data, and its type is quoted between => and <= in
							// PlusInfos.
							await PublishVerifStatus(new VerifStatus()
							{
								IsItOK = false,
								UidTraitement = traitementId,
								UidRecord = recordTimeJson,
								Type = "process_dossier",
								Errors = new List<Error>() { new Error() { Type = "process_dossier", Code = "datexp_type_inconnu", Message = "Type datexp inconnu", PlusInfos = "Type datexp=>" + db.type + "<=" } },
								Data = new List<string>() { JsonConvert.SerializeObject(new Serialization2.JsonWrapper<QuickType.Sejours.InfosDatexpSejours>(db)) }
							}).ConfigureAwait(false);
							break;
					}
				}
			}
			catch (Exception ex)
			{
				// The message and stack trace are joined with a separator for the log, and the
				// bare throw then rethrows the exception with its original stack.
				logger.LogError(ex.Message + "@@@@@@@@@@" + ex.StackTrace);
				throw;
			}
		}
    }
}
