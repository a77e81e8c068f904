/*
 * Routes one batch of raw records, tagged with a type and a header, to the verifier for that type
 * and publishes the resulting verification statuses. For each of three known types, the header
 * must match that type's reference header, ignoring case; if it does, each raw string gets a fresh
 * record id, updates the per-traitement pending counter held on proc, is verified by that type's
 * cache and has its result published. A header mismatch or an unknown type instead yields one
 * failure status carrying the whole batch as JSON.
 */
using Quatevia.Druides.MiWig;
using Quatevia.Druides.MiWig.Shared;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using SharedCommon;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class SejoursMcoProcess
    {

        /// <summary>
        /// All shared state (pending counter, caches, publishing, logger) is reached through proc,
        /// not through this instance. A null datexp, or a null entete on a known type, throws a
        /// NullReferenceException that ends in the catch below.
        /// </summary>
        public async Task ExecuteControle(QuickType.Sejours.InfosDatexpSejours datexp, string annee, string periode, SejoursMcoProcess proc, string traitementId, string FinessEpmsi)
        {
            try
            {
                switch (datexp.type)
                {
                    case SharedDatexpCarTCellsSuiviMcoDgf.Utils.Constants.RECORD_TYPE:
                        {
                            string record = string.Empty;
                            // Both sides are lowered before comparing. On a mismatch none of the
                            // batch's items are verified or counted.
                            if (datexp.entete.ToLower() == SharedDatexpCarTCellsSuiviMcoDgf.Utils.Constants.REF_ENTETE.ToLower())
                            {
                                // A null datexps list is treated as empty, so the batch then
                                // publishes no status at all and leaves the counter unchanged.
                                foreach (var item in datexp.datexps ?? new List<string>())
                                {
                                    record = Guid.NewGuid().ToString();
                                    // AddOrUpdate stores 0 when traitementId has no entry yet and
                                    // otherwise adds one, so three items for a new traitement
                                    // leave the counter at 2. The discard drops the returned
                                    // value.
                                    _ = proc.pendingFileKeys.AddOrUpdate(traitementId, 0L, (key, oldValue) => ++oldValue);
                                    // AnneePeriode pads periode to two digits: annee "2023" with
                                    // periode "3" gives "202303", and periode "11" gives "202311".
                                    SharedDatexpCarTCellsSuiviMcoDgf.Messages.DatexpCarTCellsSuiviMcoDgfRaw Input = new SharedDatexpCarTCellsSuiviMcoDgf.Messages.DatexpCarTCellsSuiviMcoDgfRaw { UidTraitement = traitementId, UidRecord = record, AnneePeriode = annee + periode.PadLeft(2, '0'), FinessEpmsi = FinessEpmsi, RawData = item };
                                    // Verification is awaited, then publishing, before the next
                                    // item starts, so statuses go out in the same order as the raw
                                    // items.
                                    SharedCommon.VerifStatus ret = await proc.misCache.VerifyCarTCellsSuiviAsync(Input).ConfigureAwait(false);
                                    await proc.PublishVerifStatus(ret).ConfigureAwait(false);
                                }
                            }
                            else
                            {
                                // One failure status covers the whole mismatched batch with a
                                // single new record id. The pending counter is not touched.
                                record = Guid.NewGuid().ToString();

                                // PlusInfos quotes datexp.entete, the header actually received.
                                await proc.PublishVerifStatus(new SharedCommon.VerifStatus { IsItOK = false, UidTraitement = traitementId, UidRecord = record, Type = datexp.type, Errors = new List<SharedCommon.Error> { new SharedCommon.Error { Type = datexp.type, Code = ErrorCodes.E_MOC_HORSPERIOD, Message = "Cet item ne rentre pas dans la période couverte par le traitement", PlusInfos = "Le type attendu est : " + datexp.entete + "." } }, Data = new List<string> { JsonConvert.SerializeObject(new Serialization2.JsonWrapper<QuickType.Sejours.InfosDatexpSejours>(datexp)) } }).ConfigureAwait(false);
                            }
                        };
                        break;
                    case SharedDatexpCarTCellsPatientMcoDgf.Utils.Constants.RECORD_TYPE:
                        {
                            string record = string.Empty;
                            // Here the reference header is built from annee and periode joined as
                            // received, without the padding used for AnneePeriode below. With
                            // periode "3", it gets "3" while the message gets "03".
                            if (datexp.entete.ToLower() == SharedDatexpCarTCellsPatientMcoDgf.Utils.Constants.REF_ENTETE(annee + periode).ToLower())
                            {
                                foreach (var item in datexp.datexps ?? new List<string>())
                                {
                                    record = Guid.NewGuid().ToString();
                                    _ = proc.pendingFileKeys.AddOrUpdate(traitementId, 0L, (key, oldValue) => ++oldValue);
                                    SharedDatexpCarTCellsPatientMcoDgf.Messages.DatexpCarTCellsPatientMcoDgfRaw Input = new SharedDatexpCarTCellsPatientMcoDgf.Messages.DatexpCarTCellsPatientMcoDgfRaw { UidTraitement = traitementId, UidRecord = record, AnneePeriode = annee + periode.PadLeft(2, '0'), FinessEpmsi = FinessEpmsi, RawData = item };
                                    // Patient records are checked by deceasedCache. The rest of
                                    // the loop matches the first case step for step.
                                    SharedCommon.VerifStatus ret = await proc.deceasedCache.VerifyCarTCellsPatientAsync(Input).ConfigureAwait(false);
                                    await proc.PublishVerifStatus(ret).ConfigureAwait(false);
                                }
                            }
                            else
                            {
                                record = Guid.NewGuid().ToString();

                                // Every failure status in this method serializes datexp through
                                // the same JsonWrapper of InfosDatexpSejours.
                                await proc.PublishVerifStatus(new SharedCommon.VerifStatus { IsItOK = false, UidTraitement = traitementId, UidRecord = record, Type = datexp.type, Errors = new List<SharedCommon.Error> { new SharedCommon.Error { Type = datexp.type, Code = ErrorCodes.E_MOC_HORSPERIOD, Message = "Cet item ne rentre pas dans la période couverte par le traitement", PlusInfos = "Le type attendu est : " + datexp.entete + "." } }, Data = new List<string> { JsonConvert.SerializeObject(new Serialization2.JsonWrapper<QuickType.Sejours.InfosDatexpSejours>(datexp)) } }).ConfigureAwait(false);
                            }
                        };
                        break;
                    case SharedDatexpMedCancerMcoDgf.Utils.Constants.RECORD_TYPE:
                        {
                            string record = string.Empty;
                            if (datexp.entete.ToLower() == SharedDatexpMedCancerMcoDgf.Utils.Constants.REF_ENTETE.ToLower())
                            {
                                foreach (var item in datexp.datexps ?? new List<string>())
                                {
                                    record = Guid.NewGuid().ToString();
                                    _ = proc.pendingFileKeys.AddOrUpdate(traitementId, 0L, (key, oldValue) => ++oldValue);
                                    SharedDatexpMedCancerMcoDgf.Messages.DatexpMedCancerMcoDgfRaw Input = new SharedDatexpMedCancerMcoDgf.Messages.DatexpMedCancerMcoDgfRaw { UidTraitement = traitementId, UidRecord = record, FinessEpmsi = FinessEpmsi, AnneePeriode = annee + periode.PadLeft(2, '0'), RawData = item };
                                    // medsCache performs this check. The fields hold the same
                                    // values as in the other cases, only set in a different order.
                                    SharedCommon.VerifStatus ret = await proc.medsCache.VerifyMedCancerAsync(Input).ConfigureAwait(false);
                                    await proc.PublishVerifStatus(ret).ConfigureAwait(false);
                                }
                            }
                            else
                            {
                                record = Guid.NewGuid().ToString();

                                await proc.PublishVerifStatus(new SharedCommon.VerifStatus { IsItOK = false, UidTraitement = traitementId, UidRecord = record, Type = datexp.type, Errors = new List<SharedCommon.Error> { new SharedCommon.Error { Type = datexp.type, Code = ErrorCodes.E_MOC_HORSPERIOD, Message = "Cet item ne rentre pas dans la période couverte par le traitement", PlusInfos = "Le type attendu est : " + datexp.entete + "." } }, Data = new List<string> { JsonConvert.SerializeObject(new Serialization2.JsonWrapper<QuickType.Sejours.InfosDatexpSejours>(datexp)) } }).ConfigureAwait(false);
                            }
                        };
                        break;
                    default:
                        // An unrecognised type publishes one failure with code
                        // E_MOC_NOTATYPPEDATEX. Unlike the header-mismatch branches, it also
                        // updates the pending counter once for the batch.
                        string Record = Guid.NewGuid().ToString();
                        _ = proc.pendingFileKeys.AddOrUpdate(traitementId, 0L, (key, oldValue) => ++oldValue);
                        await proc.PublishVerifStatus(new SharedCommon.VerifStatus { IsItOK = false, UidTraitement = traitementId, UidRecord = Record, Type = datexp.type, Errors = new List<SharedCommon.Error> { new SharedCommon.Error { Type = datexp.type, Code = ErrorCodes.E_MOC_NOTATYPPEDATEX, Message = "Type non reconnu", PlusInfos = "Le type envoyé n'est pas pris en charge par cette instance : " + datexp.type + "." } }, Data = new List<string> { JsonConvert.SerializeObject(new Serialization2.JsonWrapper<QuickType.Sejours.InfosDatexpSejours>(datexp)) } }).ConfigureAwait(false);
                        break;
                }
            }
            catch (Exception ex)
            {
                // The message and stack trace are logged joined by spaces. The bare throw then
                // rethrows the same exception with its original stack, so the caller still sees
                // the failure.
                proc.logger.LogError(ex.Message+@"     " + ex.StackTrace);
                throw;
            }
        }
    }
}
