/*
 * Checks one patient's batch of raw records before validation. Every record whose type character
 * matches a looked-up value updates a sortie date, and each record's length is checked against the
 * lengths resolved for it and that date. If all lengths fit, the raw list goes to
 * rsfValidator.VerifData and the result goes to HandleVerifStatusAsync. Otherwise a failed status
 * with code P030 is reported. A null or empty list reports P027 instead. The counter for
 * traitementId is set to zero first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SharedCommon;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class RsfOqnMcoProcess
    {
        /// <summary>
        /// Each path through this method ends in exactly one HandleVerifStatusAsync call. A null
        /// rsfs is handled as an empty list.
        /// </summary>
        internal async Task ProcessPatientRecordAsync(List<string>? rsfs, string traitementId, string FinessEpmsi, string anneeCampagne, string id, string dossierId, DateTime? datNaiss, string Sexe, bool factureSansSejour, DateTime? datEntreeSej, DateTime? datSortieSej, string codePostal)
        {
            List<string> rsfsFiltered = rsfs ?? [];
            // A new uid per call tags the reported status, whichever branch is taken.
            var uidRecord = Guid.NewGuid();
            string uiRecord = uidRecord.ToString();
            string acceptedLengthsText = string.Empty;

            // Both the add value and the update delegate give 0, so the entry for traitementId
            // becomes zero whether or not it already existed.
            _ = counters.AddOrUpdate(traitementId, 0, (key, oldValue) => 0);

            if (rsfsFiltered.Count > 0)
            {
                List<int> acceptedLengths = [];
                bool allLengthsOk = true;
                string lastRejectedRecord = string.Empty;
                // dtSortie carries across records, so a record that does not match keeps the date
                // of the last matching one. It stays empty until a match is found.
                string dtSortie = string.Empty;
                foreach (var rsf in rsfsFiltered)
                {
                    // Substring throws ArgumentOutOfRangeException if a record is shorter than the
                    // resolved position plus one.
                    if (rsf.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.TypeEnreg(rsf.Length), 1) == StringTable.StringLookup.Lookup(822))
                    {
                        dtSortie = rsf.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.DateSortie(rsf.Length), 8);
                        // Reorders the eight characters from day-month-year to year-month-day:
                        // "12345678" becomes "56783412" (chars 4–7, then 2–3, then 0–1).
                        dtSortie = string.Concat(dtSortie.Substring(4, 4), dtSortie.Substring(2, 2), dtSortie.Substring(0, 2));
                    }
                    // tous les enreg A doivent être de même taille
                    acceptedLengths = ResolveAcceptedLengths(rsf, dtSortie);
                    // Only the lengths resolved for the current record are checked, and acceptedLengths
                    // keeps the list from the last record for the error text. A record whose
                    // length is not in the list marks the batch as failed, but the loop keeps
                    // going.
                    if (acceptedLengths.Contains(rsf.Length))
                    {
                        continue;
                    }

                    // Only the last failing record is kept, and only its length goes into the P030
                    // message.
                    lastRejectedRecord = rsf;
                    allLengthsOk = false;
                }

                if (allLengthsOk)
                {
                    // rsfs is non-null here, because the count check passed on the list taken from
                    // it.
                    var aResult = await rsfValidator.VerifData(new SharedRsfMcoOqn.Messages.RsfRaw()
                    {
                        FinessEpmsi = FinessEpmsi,
                        Annee = anneeCampagne,
                        Id = id,
                        UidTraitement = traitementId,
                        UidDossier = dossierId,
                        UidRecord = uiRecord,
                        RawData = rsfs!,
                        DateNaissance = datNaiss ?? DateTime.MinValue,
                        Sexe = Sexe,
                        FactureSansSejour = factureSansSejour,
                        DateEntreeSejour = datEntreeSej ?? DateTime.MinValue,
                        DateSortieSejour = datSortieSej ?? DateTime.MinValue,
                        CodePostal = codePostal
                    });

                    await HandleVerifStatusAsync(aResult).ConfigureAwait(false);
                }
                else
                {
                    // Joins the lengths from the last record looked at, which is not necessarily
                    // the rejected one. Each entry is formatted with lookup 156310. Entries after
                    // the first get the 156326 text as a prefix, so three lengths give one entry
                    // without a prefix followed by two with it.
                    for (int contain = 0; contain < acceptedLengths.Count; contain++)
                    {
                        acceptedLengthsText += string.Format(StringTable.StringLookup.Lookup(156310), (contain > 0 ? StringTable.StringLookup.Lookup(156326) : string.Empty), acceptedLengths[contain]);
                    }

                    await HandleVerifStatusAsync(new SharedCommon.VerifStatus()
                    {
                        IsItOK = false,
                        Type = "A",
                        Id = id,
                        UidTraitement = traitementId,
                        UidDossier = dossierId,
                        UidRecord = uiRecord,
                        Errors = [new SharedCommon.Error() {
                                Type = "A",
                                Code = "P030",
                                Message = $"Le dernier enreg. de la longueur {lastRejectedRecord.Length} ne peut pas être etudié avec les enreg. élémentaires et multiples (longueur) identifiées : {acceptedLengthsText}",
                                PlusInfos = $"Le dernier enreg. de la longueur {lastRejectedRecord.Length} ne peut pas être etudié avec les enreg. élémentaires et multiples (longueur) identifiées : {acceptedLengthsText}"
                            }
                        ],
                        Data = rsfs!
                    }).ConfigureAwait(false);
                }
            }
            else
            {
                // This branch only runs with an empty list, so the count in the P027 message is
                // always 0 and Data is empty.
                await HandleVerifStatusAsync(new SharedCommon.VerifStatus()
                {
                    IsItOK = false,
                    Type = "A",
                    Id = id,
                    UidTraitement = traitementId,
                    UidDossier = dossierId,
                    UidRecord = uiRecord,
                    Errors = [new SharedCommon.Error() {
                            Type = "A",
                            Code = "P027",
                            Message = $"Il n'y a aucun enreg. de type A pour ce RUM du patient {rsfsFiltered.Count}",
                            PlusInfos = $"Il n'y a aucun enreg. de type A pour ce RUM du patient {rsfsFiltered.Count}"
                        }],
                    Data = rsfsFiltered
                }).ConfigureAwait(false);
            }
        }
    }
}
