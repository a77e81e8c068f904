/*
 * Checks one incoming stay record for a processing run and either reports an anomaly or sends the
 * stay on to the processing steps. A stay record is checked in a fixed order: dossier present,
 * both dates set, entry not after exit, rums/iums/rsfs consistency, then the dialysis anchor code.
 * The first check that fails sends one VerifStatus to HandleVerifStatusAsync, and nothing more is
 * done for that record. A stay that passes goes through ProcessPatientRecordAsync,
 * ProcessMedicationsAsync, ProcessIntraghsAsync, ProcessDossierAsync and ProcessSejoursAsync, each
 * awaited in turn. Along the way the shared counters dictionary and the archiveFiness field are
 * updated, and any exception is logged and rethrown.
 */
using Microsoft.Extensions.Logging;

using Newtonsoft.Json;

using Polly;

using SharedCommon;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Quatevia.Druides.MiWig.Services
{
	public partial class RsfOqnMcoProcess
	{
		/// <summary>
		/// The work is done by side effects only: anomalies go to HandleVerifStatusAsync and valid
		/// data to the Process* methods. rec is tested against two record types in turn. An object
		/// of neither type falls through both tests and returns without any call.
		/// </summary>
		public async Task ProcessTraitementAsync(object rec, string traitementId, string anneeTraitement, string periodeTraitement, string FinessEpmsi, bool dialyse)
		{
			try
			{
				// The value set here is replaced by ResolveAnchorCode before any comparison reads
				// anchorCode.
				string anchorCode = StringTable.StringLookup.Lookup(474);
				bool rssFictif = false;
				if (rec is QuickType.InfosRsfMcoOqn InfosRsf)
				{
					if (InfosRsf.dossier != null)
					{
						if (InfosRsf.dossier.DateEntreeSejour.HasValue && InfosRsf.dossier.DateSortieSejour.HasValue)
						{
							if (InfosRsf.dossier.DateEntreeSejour.Value <= InfosRsf.dossier.DateSortieSejour.Value)
							{
								// hasNoRums is true when rums is null or empty, and false as
								// soon as at least one rums entry exists.
								bool hasNoRums = !(InfosRsf.dossier.rums?.Count > 0);
								// Reached only for non-dialysis stays that have rums but iums is
								// null. Such a stay is reported here and none of the later
								// processing runs for it.
								if (!dialyse && InfosRsf.dossier.iums == null && InfosRsf.dossier.rums?.Count > 0)
								{
									Guid guid;
									string recordUid;
									guid = Guid.NewGuid();
									recordUid = guid.ToString();
									// Every SAS anomaly bumps the per-run counter keyed by
									// traitementId. The NOK results below do not,
									// and they carry no dossier or record id.
									counters.AddOrUpdate(traitementId, 0L, (string k, long v) => v + 1L);
									RsfOqnMcoProcess rsfOqnMcoProcess = this;
									VerifStatus verifStatus = new VerifStatus();
									verifStatus.IsItOK = false;
									// With empty middle parts the id is the dossier id followed by
									// two underscores, for example "D1__". The date-coherence
									// anomaly below puts the two dates in those places instead.
									verifStatus.Id = InfosRsf.DossierId + "_" + string.Empty + "_" + string.Empty;
									verifStatus.UidTraitement = traitementId;
									verifStatus.UidDossier = InfosRsf.DossierId;
									verifStatus.UidRecord = recordUid;
									verifStatus.Type = "SAS";
									verifStatus.Errors = new List<Error>
									{
										new Error
										{
											Type = "SAS",
											Code = "MISSING_RUMS",
											Message = "Séjours sans RUMs correspondants",
											PlusInfos = "Séjours sans RUMs correspondants"
										}
									};
									verifStatus.Data = null;
									await rsfOqnMcoProcess.HandleVerifStatusAsync(verifStatus).ConfigureAwait(continueOnCapturedContext: false);
								}
								else
								{
									// A null or empty rsfs list ends processing. This NOK result
									// carries only the run id, with no dossier or record id.
									if (!(InfosRsf.dossier.rsfs?.Count > 0))
									{
										await HandleVerifStatusAsync(new VerifStatus
										{
											IsItOK = false,
											UidTraitement = traitementId,
											Type = "NOK",
											Errors = new List<Error>
											{
												new Error
												{
													Type = "NOK",
													Code = StringTable.StringLookup.Lookup(157736),
													Message = StringTable.StringLookup.Lookup(157746),
													PlusInfos = StringTable.StringLookup.Lookup(157746)
												}
											}
										}).ConfigureAwait(continueOnCapturedContext: false);
									}
									else
									{
										// This overwrites the value anchorCode is declared with, so
										// that value is never compared with the codes below.
										anchorCode = ResolveAnchorCode(InfosRsf.dossier.rsfs, dialyse);
										// archiveFiness is shared instance state. It is refreshed
										// from each stay's rsfs only while its current value is
										// not the empty string, so once ExtractFinessNumber
										// returns an empty value, later stays leave it unchanged.
										if (archiveFiness != string.Empty)
										{
											archiveFiness = ExtractFinessNumber(InfosRsf.dossier.rsfs);
										}
										// A non-dialysis stay without rums passes only when its
										// anchor code is one of the three looked-up codes. Any
										// other code is reported as a SAS DIALYSE anomaly and the
										// stay goes no further.
										if (!dialyse && hasNoRums && anchorCode != StringTable.StringLookup.Lookup(500) && anchorCode != StringTable.StringLookup.Lookup(6294) && anchorCode != StringTable.StringLookup.Lookup(6300))
										{
											Guid guid = Guid.NewGuid();
											string recordUid2 = guid.ToString();
											counters.AddOrUpdate(traitementId, 0L, (string k, long v) => v + 1L);
											RsfOqnMcoProcess rsfOqnMcoProcess2 = this;
											VerifStatus verifStatus2 = new VerifStatus();
											verifStatus2.IsItOK = false;
											verifStatus2.Id = InfosRsf.DossierId + "_" + string.Empty + "_" + string.Empty;
											verifStatus2.UidTraitement = traitementId;
											verifStatus2.UidDossier = InfosRsf.DossierId;
											verifStatus2.UidRecord = recordUid2;
											verifStatus2.Type = "SAS";
											verifStatus2.Errors = new List<Error>
											{
												new Error
												{
													Type = "SAS",
													Code = "DIALYSE",
													Message = "Traitement sans justification du code de dialyse",
													PlusInfos = "Traitement sans justification du code de dialyse"
												}
											};
											verifStatus2.Data = null;
											await rsfOqnMcoProcess2.HandleVerifStatusAsync(verifStatus2).ConfigureAwait(continueOnCapturedContext: false);
										}
										else
										{
											// The patient record is written before rums may be
											// replaced below, so ProcessPatientRecordAsync gets
											// hasNoRums as it was computed from the original data.
											List<string> rsfs = SelectRecordsByType(InfosRsf.dossier.rsfs);
											await ProcessPatientRecordAsync(rsfs, traitementId, FinessEpmsi, anneeTraitement, InfosRsf.DossierId + "_" + InfosRsf.dossier.DateEntreeSejour?.ToString("yyyy-MM-dd") + "_" + InfosRsf.dossier.DateSortieSejour?.ToString("yyyy-MM-dd"), InfosRsf.DossierId, InfosRsf.dossier.DateNaissance, InfosRsf.dossier.Sexe, hasNoRums, InfosRsf.dossier.DateEntreeSejour, InfosRsf.dossier.DateSortieSejour, InfosRsf.dossier.CodePostal).ConfigureAwait(continueOnCapturedContext: false);
											rssFictif = false;
											// In this branch, when dialyse is false and
											// hasNoRums is true, anchorCode matched one of the
											// three codes tested above. The condition therefore
											// holds for every dialysis stay and for every matched
											// stay without rums. It is false only for non-dialysis
											// stays that have rums.
											if (dialyse || (hasNoRums && (anchorCode == StringTable.StringLookup.Lookup(500) || anchorCode == StringTable.StringLookup.Lookup(6294) || anchorCode == StringTable.StringLookup.Lookup(6300))))
											{
												List<string> txt = new List<string>();
												// The built line comes from the billing lines, the
												// resolved anchor code and the dialysis flag. The
												// rssFictif flag set just after it tells
												// ProcessSejoursAsync that the line was built here.
												string item = BuildRecordLine(InfosRsf.dossier.rsfs, anchorCode, dialyse);
												txt.Add(item);
												// This replaces rums with one line built from the
												// billing lines. It must stay ahead of the rums test below, or
												// stays with no rums would never reach
												// ProcessSejoursAsync.
												InfosRsf.dossier.rums = txt;
												rssFictif = true;
											}
											// Each optional collection is processed only when it
											// has at least one entry. The calls are awaited one
											// after another, so medications are finished before
											// the intra items and the iums start.
											if (InfosRsf.dossier.meds?.Count > 0)
											{
												await ProcessMedicationsAsync(InfosRsf.dossier.meds, InfosRsf.DossierId + "_" + InfosRsf.dossier.DateEntreeSejour?.ToString("yyyy-MM-dd") + "_" + InfosRsf.dossier.DateSortieSejour?.ToString("yyyy-MM-dd"), traitementId, InfosRsf.DossierId, InfosRsf.dossier.DateEntreeSejour, InfosRsf.dossier.DateSortieSejour).ConfigureAwait(continueOnCapturedContext: false);
											}
											if (InfosRsf.dossier.dmintraghs?.Count > 0)
											{
												await ProcessIntraghsAsync(InfosRsf.dossier.dmintraghs, InfosRsf.DossierId + "_" + InfosRsf.dossier.DateEntreeSejour?.ToString("yyyy-MM-dd") + "_" + InfosRsf.dossier.DateSortieSejour?.ToString("yyyy-MM-dd"), traitementId, InfosRsf.DossierId, anneeTraitement, periodeTraitement, FinessEpmsi).ConfigureAwait(continueOnCapturedContext: false);
											}
											// iums are skipped for dialysis runs even when
											// present.
											if (InfosRsf.dossier.iums?.Count > 0 && !dialyse)
											{
												string anneeTraitement2 = anneeTraitement;
												await ProcessDossierAsync(InfosRsf.dossier.iums, InfosRsf.DossierId + "_" + InfosRsf.dossier.DateEntreeSejour?.ToString("yyyy-MM-dd") + "_" + InfosRsf.dossier.DateSortieSejour?.ToString("yyyy-MM-dd"), traitementId, InfosRsf.DossierId, anneeTraitement2, FinessEpmsi).ConfigureAwait(continueOnCapturedContext: false);
											}
											if (InfosRsf.dossier.rums?.Count > 0)
											{
												// .Value cannot throw here because both dates were
												// checked by the HasValue test above.
												List<string> rums = RewriteRecordsForPeriod(InfosRsf.dossier.rums, InfosRsf.dossier.DateSortieSejour.Value);
												List<string> iums = InfosRsf.dossier.iums;
												// Unlike the other ids, which end with the exit
												// date, this one adds NumAdminSej as a fourth part,
												// for example D1_entry_exit_N.
												string idGenerated = InfosRsf.DossierId + "_" + InfosRsf.dossier.DateEntreeSejour?.ToString("yyyy-MM-dd") + "_" + InfosRsf.dossier.DateSortieSejour?.ToString("yyyy-MM-dd") + "_" + InfosRsf.dossier.NumAdminSej;
												string traitementSu = traitementId;
												string idSejour = InfosRsf.DossierId;
												// The version code passed to ProcessSejoursAsync is
												// derived from the exit date, the same date used to
												// rewrite the rums.
												string nomenclatureVersion = GetPeriodCode(InfosRsf.dossier.DateSortieSejour);
												// The fixed false argument is passed unchanged on
												// every call. rssFictif is true exactly when rums
												// was replaced by the built line above.
												await ProcessSejoursAsync(rums, iums, idGenerated, traitementSu, idSejour, nomenclatureVersion, false, InfosRsf.dossier.TopTransposeSU, rssFictif).ConfigureAwait(continueOnCapturedContext: false);
											}
										}
									}
								}
							}
							else
							{
								Guid guid = Guid.NewGuid();
								string text = guid.ToString();
								counters.AddOrUpdate(traitementId, 0L, (string k, long v) => v + 1L);
								RsfOqnMcoProcess rsfOqnMcoProcess3 = this;
								VerifStatus r = new VerifStatus();
								r.IsItOK = false;
								// The dates are formatted yyyy-MM-dd, so the anomaly id takes the
								// form dossierId_entry_exit with the exit date earlier than the
								// entry date.
								string dateEntree = InfosRsf.dossier.DateEntreeSejour?.ToString("yyyy-MM-dd");
								string dateSortie = InfosRsf.dossier.DateSortieSejour?.ToString("yyyy-MM-dd");
								r.Id = InfosRsf.DossierId + "_" + dateEntree + "_" + dateSortie;
								r.UidTraitement = traitementId;
								r.UidDossier = InfosRsf.DossierId;
								r.UidRecord = text;
								r.Type = "SAS";
								r.Errors = new List<Error>
								{
									new Error
									{
										Type = "SAS",
										Code = "BAD_SEJOUR_DATE_COHERENCE",
										Message = "Séjour avec date de sortie antérieure à la date d'entrée"
									}
								};
								List<string> datesSejour = new List<string>();
								// Data holds a single JSON string, the serialized pair of entry
								// and exit dates. The null guards turn a missing date into an
								// empty string instead of null.
								datesSejour.Add(JsonConvert.SerializeObject(new Utilities.DatePair<string, string>(dateEntree ?? "", dateSortie ?? "")));
								r.Data = datesSejour;
								await rsfOqnMcoProcess3.HandleVerifStatusAsync(r).ConfigureAwait(continueOnCapturedContext: false);
							}
						}
						else
						{
							// Either date missing lands here, whether entry, exit or both.
							Guid guid = Guid.NewGuid();
							string recordUid3 = guid.ToString();
							counters.AddOrUpdate(traitementId, 0L, (string k, long v) => v + 1L);
							RsfOqnMcoProcess rsfOqnMcoProcess4 = this;
							VerifStatus verifStatus6 = new VerifStatus();
							verifStatus6.IsItOK = false;
							verifStatus6.Id = InfosRsf.DossierId + "_" + string.Empty + "_" + string.Empty;
							verifStatus6.UidTraitement = traitementId;
							verifStatus6.UidDossier = InfosRsf.DossierId;
							verifStatus6.UidRecord = recordUid3;
							verifStatus6.Type = "SAS";
							verifStatus6.Errors = new List<Error>
							{
								new Error
								{
									Type = "SAS",
									Code = "BAD_SEJOUR_DATE",
									Message = "Séjour avec date d'entrée et/ou date de sortie vide",
									PlusInfos = "Séjour avec date d'entrée et/ou date de sortie vide"
								}
							};
							verifStatus6.Data = null;
							await rsfOqnMcoProcess4.HandleVerifStatusAsync(verifStatus6).ConfigureAwait(continueOnCapturedContext: false);
						}
					}
					else
					{
						// A stay record with a null dossier gets a NOK result that carries only
						// the run id and does not bump counters.
						await HandleVerifStatusAsync(new VerifStatus
						{
							IsItOK = false,
							UidTraitement = traitementId,
							Type = "NOK",
							Errors = new List<Error>
							{
								new Error
								{
									Type = "NOK",
									Code = "EMPTY_SEJOUR_DATE",
									Message = "Le séjour est vide.",
									PlusInfos = "Le séjour est vide."
								}
							}
						}).ConfigureAwait(continueOnCapturedContext: false);
					}
				}
				if (rec is QuickType.InfosDatexpRsfMcoOqn infosDatexpRsfMcoOqn)
				{
					string type = infosDatexpRsfMcoOqn.type;
					// Only the types "sources", "workflows/to_validates" and "workflows/anomalies"
					// are forwarded to ProcessAsync. Any other value, including null, becomes a
					// SAS anomaly.
					if (!(type == "sources") && !(type == "workflows/to_validates") && !(type == "workflows/anomalies"))
					{
						Guid guid = Guid.NewGuid();
						string recordUid4 = guid.ToString();
						counters.AddOrUpdate(traitementId, 0L, (string k, long v) => v + 1L);
						await HandleVerifStatusAsync(new VerifStatus
						{
							IsItOK = false,
							UidTraitement = traitementId,
							UidRecord = recordUid4,
							Type = "SAS",
							Errors = new List<Error>
							{
								new Error
								{
									Type = "SAS",
									Code = "DIALYSE",
									Message = "Aucun séjour présent dans les données transmises",
									PlusInfos = "Aucun séjour présent dans les données transmises - " + infosDatexpRsfMcoOqn.type + " fournie_s"
								}
							},
							Data = new List<string>
							{
								JsonConvert.SerializeObject(new Serialization2.JsonWrapper<QuickType.InfosDatexpRsfMcoOqn>(infosDatexpRsfMcoOqn))
							}
						}).ConfigureAwait(continueOnCapturedContext: false);
					}
					else
					{
						await ProcessAsync(infosDatexpRsfMcoOqn, traitementId, anneeTraitement, periodeTraitement, FinessEpmsi).ConfigureAwait(continueOnCapturedContext: false);
					}
				}
			}
			catch (Exception ex)
			{
				// The message and stack trace are logged as one string. The bare throw keeps the
				// original stack for the caller.
				logger.LogError(ex.Message + "\n" + ex.StackTrace);
				throw;
			}
		}
	}
}
