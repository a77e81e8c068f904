/*
 * Checks raw fixed-length records of two kinds for one stay, turns each into a VerifStatus and
 * publishes it. Every record gets a fresh record id and bumps the per-treatment pending counter
 * before any check. It is then checked for length and for a two-character type code read at a
 * fixed position. Records that pass go to a cache, and the others become failure statuses carrying
 * the raw line. The first kind is gathered and run through a coherence step as a whole batch
 * before publishing, while the second kind is published one record at a time.
 */
using Microsoft.Extensions.Logging;
using SharedCommon;
using SharedPorgMcoDgf.Messages;
using SharedPorgMcoDgf.Utils;
using SharedDmiMcoDgf.Messages;
using SharedDmiMcoDgf.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Quatevia.Druides.MiWig.Services
{
	public partial class SejoursMcoProcess
	{
		/// <summary>
		/// Nothing is published until every record is built and CoherenceAsync has run, so an
		/// exception partway through the loop means no status from this batch is published.
		/// </summary>
		private async Task ProcessPorgsAsync(List<string> porgs, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor, bool estDecede)
		{
			try
			{
				List<VerifStatus> list = new List<VerifStatus>();
				// A null list is treated as empty. A null entry would throw on raw.Length and land
				// in the catch below.
				foreach (string raw in porgs ?? new List<string>())
				{
					string newGuid = Guid.NewGuid().ToString();
					// If traitementId has no entry yet the counter starts at 0, otherwise it grows
					// by one, so three records on a fresh key leave it at 2. This runs before
					// validation, so rejected records are counted too.
					pendingFileKeys.AddOrUpdate(traitementId, 0L, (string key, long count) => count + 1);
					if (raw.Length == SharedPorgMcoDgf.Utils.Longueur.RECORD_LENGTH)
					{
						// Reads the two characters starting at the offset given by
						// PositionPorgMcoDgf.TypePresta().
						string text = raw.Substring(PositionPorgMcoDgf.TypePresta(), 2);
						if (text == StringTable.StringLookup.Lookup(72402))
						{
							// Missing entry or exit dates are passed as default(DateTime) rather
							// than null.
							list.Add(await patientCache.IndexRumAsync(new FichCompPorgMcoDgfRaw
							{
								Id = id,
								UidTraitement = traitementId,
								UidDossier = dossierId,
								UidRecord = newGuid,
								DateEntree = datEnt.GetValueOrDefault(),
								DateSortie = datSor.GetValueOrDefault(),
								EstDecede = estDecede,
								RawData = raw
							}).ConfigureAwait(continueOnCapturedContext: false));
						}
						else
						{
							// A wrong type code gives a failure that keeps the offending code in
							// PlusInfos and the raw line in Data.
							list.Add(new VerifStatus
							{
								IsItOK = false,
								Type = StringTable.StringLookup.Lookup(75322),
								Id = id,
								UidTraitement = traitementId,
								UidDossier = dossierId,
								UidRecord = newGuid,
								Errors = new List<Error>
								{
									new Error
									{
										Type = StringTable.StringLookup.Lookup(75322),
										Code = StringTable.StringLookup.Lookup(129496),
										Message = StringTable.StringLookup.Lookup(160654),
										PlusInfos = StringTable.StringLookup.Lookup(160714) + text + StringTable.StringLookup.Lookup(161988)
									}
								},
								Data = new List<string>
								{
									raw
								}
							});
						}
						// Skips the length-mismatch failure below, which is reached only when the
						// length check fails.
						continue;
					}
					// PlusInfos formats the actual length together with the fixed value 92.
					list.Add(new VerifStatus
					{
						IsItOK = false,
						Type = StringTable.StringLookup.Lookup(75322),
						Id = id,
						UidTraitement = traitementId,
						UidDossier = dossierId,
						UidRecord = newGuid,
						Errors = new List<Error>
						{
							new Error
							{
								Type = StringTable.StringLookup.Lookup(75322),
								Code = StringTable.StringLookup.Lookup(6284),
								Message = StringTable.StringLookup.Lookup(156338),
								PlusInfos = string.Format(StringTable.StringLookup.Lookup(160536), raw.Length, 92)
							}
						},
						Data = new List<string>
						{
							raw
						}
					});
				}
				// The list returned by the coherence step replaces the one built above, and that
				// returned list is what gets published.
				list = await patientCache.CoherenceAsync(list).ConfigureAwait(continueOnCapturedContext: false);
				foreach (VerifStatus item in list)
				{
					// Statuses are published one after another, in list order.
					await PublishVerifStatus(item).ConfigureAwait(continueOnCapturedContext: false);
				}
			}
			catch (Exception ex)
			{
				// Logs the message and stack trace, then rethrows so the caller still sees the
				// failure.
				logger.LogError(ex.Message + StringTable.StringLookup.Lookup(88330) + ex.StackTrace);
				throw;
			}
		}

		/// <summary>
		/// Runs the same checks as ProcessPorgsAsync, but with no death flag and no batch coherence
		/// step. Each status is published as soon as it is known, so records before a failure stay
		/// published.
		/// </summary>
		private async Task ProcessDmisAsync(List<string> dmis, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor)
		{
			try
			{
				foreach (string raw in dmis ?? new List<string>())
				{
					string newGuid = Guid.NewGuid().ToString();
					pendingFileKeys.AddOrUpdate(traitementId, 0L, (string key, long count) => count + 1);
					if (raw.Length == SharedDmiMcoDgf.Utils.Longueur.RECORD_LENGTH)
					{
						string text = raw.Substring(PositionDmiMcoDgf.TypePresta(), 2);
						if (text == StringTable.StringLookup.Lookup(72394))
						{
							// Valid records go to sejourRecordCache, not patientCache, and its
							// status is published directly.
							VerifStatus verifStatus = await sejourRecordCache.SubmitDmiMcoAsync(new FichCompDmiMcoDgfRaw
							{
								Id = id,
								UidTraitement = traitementId,
								UidDossier = dossierId,
								UidRecord = newGuid,
								DateEntree = datEnt.GetValueOrDefault(),
								DateSortie = datSor.GetValueOrDefault(),
								RawData = raw
							}).ConfigureAwait(continueOnCapturedContext: false);
							// The continue that follows skips the wrong-type failure below.
							await PublishVerifStatus(verifStatus).ConfigureAwait(continueOnCapturedContext: false);
							continue;
						}
						await PublishVerifStatus(new VerifStatus
						{
							IsItOK = false,
							Type = StringTable.StringLookup.Lookup(84358),
							Id = id,
							UidTraitement = traitementId,
							UidDossier = dossierId,
							UidRecord = newGuid,
							Errors = new List<Error>
							{
								new Error
								{
									Type = StringTable.StringLookup.Lookup(84358),
									Code = StringTable.StringLookup.Lookup(129496),
									Message = StringTable.StringLookup.Lookup(160654),
									PlusInfos = StringTable.StringLookup.Lookup(160714) + text + StringTable.StringLookup.Lookup(162044)
								}
							},
							Data = new List<string>
							{
								raw
							}
						}).ConfigureAwait(continueOnCapturedContext: false);
					}
					else
					{
						// A length mismatch is reported the same way as for the first kind, but
						// with this kind's type lookup.
						await PublishVerifStatus(new VerifStatus
						{
							IsItOK = false,
							Type = StringTable.StringLookup.Lookup(84358),
							Id = id,
							UidTraitement = traitementId,
							UidDossier = dossierId,
							UidRecord = newGuid,
							Errors = new List<Error>
							{
								new Error
								{
									Type = StringTable.StringLookup.Lookup(84358),
									Code = StringTable.StringLookup.Lookup(6284),
									Message = StringTable.StringLookup.Lookup(156338),
									PlusInfos = string.Format(StringTable.StringLookup.Lookup(160536), raw.Length, 92)
								}
							},
							Data = new List<string>
							{
								raw
							}
						}).ConfigureAwait(continueOnCapturedContext: false);
					}
				}
			}
			catch (Exception ex)
			{
				// Uses the same logging and rethrow as the first method.
				logger.LogError(ex.Message + StringTable.StringLookup.Lookup(88330) + ex.StackTrace);
				throw;
			}
		}
	}
}
