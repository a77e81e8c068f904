/*
 * Three steps of the class send raw fixed-width records from an RSFmco file to remote verification
 * clients, one record at a time, and pass each resulting VerifStatus to HandleVerifStatusAsync.
 * Each method treats a null list as empty and gives every record a new record id. Before each
 * record it sets the entry for traitementId in the shared counters to zero. For IUM and MED
 * records, a record whose length differs from the expected RECORD_LENGTH is not sent; a failing
 * status is built locally instead. Any exception is logged with its stack trace and rethrown,
 * which stops the remaining records.
 */
using Microsoft.Extensions.Logging;
using SharedCommon;
using SharedDatexpDmIntraGhsMcoOqn.Messages;
using SharedIumMcoOqn.Messages;
using SharedMedCancerMcoOqn.Messages;
using SharedMedMcoOqn.Messages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class RsfOqnMcoProcess
    {
        /// <summary>
        /// Process la transmission en base SQL des fichier IUMs do'un fichier RSFmco
        /// </summary>
        /// <param name="traitementId"></param>
        /// <param name="id"></param>
        /// <param name="dossierId"></param>
        /// <param name="anneeTraitement"></param>
        /// <param name="FinessEpmsi"></param>
        /// <param name="iums"></param>
        /// <returns></returns>
        private async Task ProcessPmsiIumMcoOqn(string traitementId, string id, string dossierId, string anneeTraitement, string FinessEpmsi, List<string> iums)
        {
            // The whole loop is inside one try, so a failure on any record skips the remaining
            // records and the duplicate removal below.
            try
            {
                // Collects every record whose verification came back not OK, so that it can be
                // removed from iums after the loop.
                var verifIumsDoublons = new List<string>();

                // The replacement list is local, so the caller's variable stays null and nothing
                // is removed for it.
                if (iums == null)
                {
                    iums = new List<string>();
                }

                foreach (var ium in iums)
                {
                    // The id joins a fresh GUID, the current TransfertCount and up to the first 16
                    // characters of the record. For example, a 10-character record contributes all
                    // 10 characters, and Math.Min keeps Substring from throwing on records shorter
                    // than 16.
                    var recordUid = Guid.NewGuid().ToString() + TransfertCount + ium.Substring(0, Math.Min(16, ium.Length));

                    // Mise à zero du compteur de transmission en base.
                    _ = counters.AddOrUpdate(traitementId, 0, (key, oldValue) => 0);

                    // Only records of exactly the expected length reach IumClient. Any other
                    // length gets error OQN-I-00020, with the actual and expected lengths in
                    // PlusInfos.
                    if (ium.Length == SharedIumMcoOqn.Utils.Constants.RECORD_LENGTH)
                    {
                        var statut = await IumClient.VerifyIumMcoRawAsync(new FicIumMcoOqnRaw
                        {
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = recordUid,
                            Annee = anneeTraitement,
                            FinessEpmsi = FinessEpmsi,
                            RawData = ium,
                        }).ConfigureAwait(false);
                        // A not-OK status marks the record for removal from the caller's list, but
                        // the status is still forwarded on the next line.
                        if (!statut.IsItOK)
                        {
                            verifIumsDoublons.Add(ium);
                        }
                        // Runs for OK and not-OK results alike, so every checked record is
                        // reported.
                        await HandleVerifStatusAsync(statut).ConfigureAwait(false);
                    }
                    else
                    {
                        // No remote call is made here. The status is built locally and carries the
                        // raw record in Data.
                        await HandleVerifStatusAsync(new VerifStatus
                        {
                            IsItOK = false,
                            Type = "PMSI",
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = recordUid,
                            Errors = new List<Error>
                            {
                                new Error {
                                    Type = "PMSI",
                                    Code="OQN-I-00020",
                                    Message ="Erreur inconnue",
                                    PlusInfos = string.Format("La taille du IUM ({0}) ne correspond pas à {1} caractères.", ium.Length, SharedIumMcoOqn.Utils.Constants.RECORD_LENGTH)
                                }
                            },
                            Data = new List<string> { ium }
                        }).ConfigureAwait(false);
                    }
                }

                // Si des doublons existes, on les supprime de la liste 
                foreach (var v in verifIumsDoublons)
                {
                    // Removal happens after the loop because changing a List during foreach makes
                    // the enumerator throw InvalidOperationException. Remove drops the first equal
                    // string, and since iums is the caller's list (when it was not null), the
                    // caller sees the shortened list.
                    iums.Remove(v);
                }
            }
            catch (Exception ex)
            {
                // Logs the message and stack trace, then a bare throw rethrows the same exception
                // with its original stack trace.
                logger.LogError($"{ex.Message}\n{ex.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Process la transmission en base SQL des fichier DMINTRAGHS d'un fichier RSFmco
        /// </summary>
        /// <param name="traitementId"></param>
        /// <param name="id"></param>
        /// <param name="dossierId"></param>
        /// <param name="annee"></param>
        /// <param name="periode"></param>
        /// <param name="FinessPmsi"></param>
        /// <param name="dmintraghs"></param>
        /// <returns></returns>
        private async Task ProcessDatexpDmIntraGhsMcoOqn(string traitementId, string id, string dossierId, string annee, string periode, string FinessPmsi, List<string> dmintraghs)
        {
            try
            {
                // Unlike the IUM id, this id is a plain GUID with no counter or record prefix.
                var recordUid = string.Empty;

                // As for IUMs, a null list only makes the loop run zero times.
                if (dmintraghs == null)
                {
                    dmintraghs = new List<string>();
                }

                // No length check is done here: every record is sent as is, and failing records
                // are not removed from the list.
                foreach (var dmintragh in dmintraghs)
                {
                    recordUid = Guid.NewGuid().ToString();

                    // Mise à zero du compteur de transmission en base.
                    _ = counters.AddOrUpdate(traitementId, 0, (key, oldValue) => 0);

                    // AnneePeriode is annee followed by periode padded to two characters with a
                    // leading zero. For example, periode "3" becomes "03", while "11" stays "11".
                    var statut = await DatexpClient.VerifyDatexpDmIntraRawAsync(new DatexpDmIntraGhsMcoOqnRaw()
                    {
                        Id = id,
                        UidTraitement = traitementId,
                        UidDossier = dossierId,
                        UidRecord = recordUid,
                        AnneePeriode = annee + periode.PadLeft(2, '0'),
                        FinessEpmsi = FinessPmsi,
                        RawData = dmintragh
                    }).ConfigureAwait(false);

                    // Every status, OK or not, is passed on for handling.
                    await HandleVerifStatusAsync(statut).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                // Same logging and rethrow as the IUM step.
                logger.LogError($"{ex.Message}\n{ex.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Process la transmission en base SQL des fichier MEDMCOOQN d'un fichier RSFmco
        /// </summary>
        /// <param name="traitementId"></param>
        /// <param name="id"></param>
        /// <param name="dossierId"></param>
        /// <param name="datEnt"></param>
        /// <param name="datSor"></param>
        /// <param name="meds"></param>
        /// <returns></returns>
        private async Task ProcessMedMcoOqn(string traitementId, string id, string dossierId, DateTime? datEnt, DateTime? datSor, List<string> meds)
        {
            try
            {
                // Each MED record gets a plain GUID as its id.
                var recordUid = string.Empty;

                if (meds == null)
                {
                    meds = new List<string>();
                }

                foreach (var m in meds)
                {
                    recordUid = Guid.NewGuid().ToString();

                    // Mise à zero du compteur de transmission en base.
                    _ = counters.AddOrUpdate(traitementId, 0, (key, oldValue) => 0);

                    // Cas 1: Il existe un MEDMCOOQN de taille conforme
                    if (m.Length == SharedMedMcoOqn.Utils.Constants.RECORD_LENGTH)
                    {
                        // The two characters at zero-based positions 9 and 10 pick the stay type.
                        // They are read only after the length check has passed.
                        var typeSejour = m.Substring(9, 2);

                        // The value is compared with the class constants MedTypeMedOqnHospit and
                        // MedTypeMedOqnAmbulatoire. Any other value falls to the default case.
                        switch (typeSejour)
                        {
                            // Determination du type de séjour [typeSejour == 1A]
                            case MedTypeMedOqnHospit:
                                // GetValueOrDefault turns a null datEnt or datSor into
                                // DateTime.MinValue, so missing stay dates are sent as that value
                                // rather than rejected.
                                var statut = await MedClient.VerifyData(new FichCompMedMcoOqnRaw()
                                {
                                    Id = id,
                                    UidTraitement = traitementId,
                                    UidDossier = dossierId,
                                    UidRecord = recordUid,
                                    DateEntree = datEnt.GetValueOrDefault(),
                                    DateSortie = datSor.GetValueOrDefault(),
                                    RawData = m
                                }).ConfigureAwait(false);

                                await HandleVerifStatusAsync(statut).ConfigureAwait(false);

                                break;

                            // Determination du type de séjour [typeSejour == 28]
                            case MedTypeMedOqnAmbulatoire:
                                // The same MedClient.VerifyData call is made, but the record is
                                // wrapped in FichCompMedCancerMcoOqnRaw, so the payload type
                                // decides which verification applies.
                                var statut2 = await MedClient.VerifyData(new FichCompMedCancerMcoOqnRaw()
                                {
                                    Id = id,
                                    UidTraitement = traitementId,
                                    UidDossier = dossierId,
                                    UidRecord = recordUid,
                                    DateEntree = datEnt.GetValueOrDefault(),
                                    DateSortie = datSor.GetValueOrDefault(),
                                    RawData = m
                                }).ConfigureAwait(false);

                                await HandleVerifStatusAsync(statut2).ConfigureAwait(false);

                                break;

                            // Aucun type identifié, on rejette le transfert en 'KO'
                            default:
                                // An unknown stay type is rejected locally with error OQN-I-00018.
                                // The error quotes the value that was read, and the record is not
                                // sent to MedClient.
                                await HandleVerifStatusAsync(new VerifStatus
                                {
                                    IsItOK = false,
                                    Type = TypePmsiMcoR,
                                    Id = id,
                                    UidTraitement = traitementId,
                                    UidDossier = dossierId,
                                    UidRecord = recordUid,
                                    Errors = new List<Error>
                                {
                                    new Error {
                                        Type = TypePmsiMcoR,
                                        Code="OQN-I-00018",
                                        Message ="Erreur inconnue",
                                        PlusInfos = $"Type de séjour en fichier MEDMCOOQN attendu = 28 ou 1A. Valeur obtenue = {typeSejour}"
                                    }
                                },
                                    Data = new List<string> { m }
                                }).ConfigureAwait(false);
                                break;
                        }
                    }
                    // Cas 2: Il existe un MEDMCOOQN de taille NON CONFORME
                    else
                    {
                        // A wrong-length record is rejected locally with OQN-I-00020, reporting
                        // the actual and expected lengths. This status carries an empty UidRecord
                        // instead of the generated recordUid.
                        await HandleVerifStatusAsync(new VerifStatus
                        {
                            IsItOK = false,
                            Type = TypePmsiMcoR,
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = string.Empty,
                            Errors = new List<Error>
                            {
                                new Error {
                                    Type = TypePmsiMcoR,
                                    Code="OQN-I-00020",
                                    Message = "Erreur inconnue",
                                    PlusInfos = string.Format("La taille du IUM ({0}) ne correspond pas à {1} caractères.", m.Length, SharedMedMcoOqn.Utils.Constants.RECORD_LENGTH)
                                }
                            },
                            Data = new List<string> { m }
                        }).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs and rethrows, as in the other two steps.
                logger.LogError($"{ex.Message}\n{ex.StackTrace}");
                throw;
            }
        }
    }
}
