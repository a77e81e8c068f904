/*
 * Validates a dossier's fixed-length text records of three kinds (porg, dip and medCancer) and
 * turns each one into a VerifStatus. Each record first has its length checked, then its
 * two-character prestation type. Records that pass go to a kind-specific verifier (procedureIndex,
 * diagnosisIndex or stayMapper), and the others get a failed status built here. Each status is
 * handed to ProcessVerifStatusAsync. Porg statuses are all gathered first and pass through a
 * coherence check before any is processed, while dip and medCancer statuses are processed one
 * record at a time.
 */
using Microsoft.Extensions.Logging;
using SharedCommon;
using SharedDipMcoDgf.Messages;
using SharedDipMcoDgf.Utils;
using SharedDmiMcoDgf.Messages;
using SharedPorgMcoDgf.Messages;
using SharedPorgMcoDgf.Utils;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Quatevia.Druides.MiWig.Services
{
  public partial class SejoursLamdaMcoProcess
  {
    /// <summary>
    /// Porg statuses are collected first so that VerifyPorgCoherenceAsync can judge them together.
    /// A null porgs list acts as empty, and the empty result list still goes through the coherence
    /// step.
    /// </summary>
    public async Task ProcessAllPorgRecs(string traitementId, string id, string dossierId, List<string>? porgs, DateTime? datEnt, DateTime? datSor, bool estDecede)
    {
      try
      {
        List<VerifStatus> listeResult = new();
        foreach (var porg in porgs ?? new List<string>())
        {
          // Each record counts toward the traitementId entry in pendingUploads. The first record
          // adds the key with 0 and later ones add 1, so three records leave 0, then 1, then 2.
          var nbClient = pendingUploads.AddOrUpdate(traitementId, 0, (key, oldValue) => oldValue + 1);
          // Each record gets a fresh UidRecord, rejected ones included, so every status can be
          // told apart.
          var guid = Guid.NewGuid();
          var porgUid = guid.ToString();
          // The length is checked before Substring reads the prestation type, so a short or long
          // record never reaches the typed parsing.
          if (porg.Length == SharedPorgMcoDgf.Utils.Longueur.RECORD_LENGTH)
          {
            var typePresta = porg.Substring(SharedPorgMcoDgf.Utils.PositionPorgMcoDgf.TypePresta(), 2);
            // Only the type code "09" is sent to the porg verifier. A null entry date or exit date
            // becomes default(DateTime) through GetValueOrDefault.
            if (typePresta == "09")
            {
              listeResult.Add(await procedureIndex.VerifyPorgAsync(new FichCompPorgMcoDgfRaw()
              {
                Id = id,
                UidTraitement = traitementId,
                UidDossier = dossierId,
                UidRecord = porgUid,
                DateEntree = datEnt.GetValueOrDefault(),
                DateSortie = datSor.GetValueOrDefault(),
                EstDecede = estDecede,
                RawData = porg
              }).ConfigureAwait(false));
            }
            else
            {
              // Wrong prestation type: a failed syntax status that keeps the raw line in Data for
              // reporting.
              listeResult.Add(new VerifStatus()
              {
                IsItOK = false,
                Type = AliasType.SyntaxeAlias,
                Id = id,
                UidTraitement = traitementId,
                UidDossier = dossierId,
                UidRecord = porgUid,
                Errors = new List<SharedCommon.Error>() { new SharedCommon.Error () {
                  Type = AliasType.SyntaxeAlias,
                  Code = ErrorCodes.ToolsDossierInconsistant,
                  Message = ErrorMessages.ToolsDossierInconsistant,
              PlusInfos = $"La prestation du type {typePresta} n'est pas connue en porg"} },
                Data = new List<string>(){ porg }
              });
            }
          }
          else
          {
            // Wrong record length: a failed status carrying the actual length in PlusInfos.
            listeResult.Add(new VerifStatus()
            {
              IsItOK = false,
              Type = AliasType.SyntaxeAlias,
              Id = id,
              UidTraitement = traitementId,
              UidDossier = dossierId,
              UidRecord = porgUid,
              Errors = new List<SharedCommon.Error>() { new SharedCommon.Error () {
                  Type = AliasType.SyntaxeAlias,
                  Code = ErrorCodes.LongueurPorgIncorrecte,
                  Message = ErrorMessages.LongueurPorgIncorrecte,
              PlusInfos = $"la taille du porg {porg.Length} n'est pas conforme à 92"} },
              Data = new List<string>(){ porg }
            });
          }
        }
        // The coherence check replaces the list. The statuses that get processed are those it
        // returns, not those built above.
        listeResult = await procedureIndex.VerifyPorgCoherenceAsync(listeResult).ConfigureAwait(false);
        foreach (var finalStatus in listeResult)
        {
          // Processing starts only after every porg has been verified, so an exception earlier
          // leaves none of them processed.
          await ProcessVerifStatusAsync(finalStatus).ConfigureAwait(false);
        }
      }
      catch (Exception ex)
      {
        // The message and stack trace are logged, and a bare throw rethrows while keeping the
        // original stack trace for the caller.
        logger.LogError(ex.Message + " - " + ex.StackTrace);
        throw;
      }
    }

    /// <summary>
    /// Dip records are verified and processed one by one with no coherence step. If an exception
    /// stops the loop, the records before it have already been processed.
    /// </summary>
    public async Task ProcessAllDipRecs(string traitementId, string id, string dossierId, List<string>? dips, DateTime? datEnt, DateTime? datSor)
    {
      try
      {
        foreach (var dip in dips ?? new List<string>())
        {
          // This counts the record under traitementId the same way as for porgs.
          var nbClient = pendingUploads.AddOrUpdate(traitementId, 0, (key, oldValue) => oldValue + 1);
          var guid = Guid.NewGuid();
          var dipUid = guid.ToString();
          if (dip.Length == SharedDipMcoDgf.Utils.Longueur.RECORD_LENGTH)
          {
            var typePresta = dip.Substring(SharedDipMcoDgf.Utils.PositionDipMcoDgf.TypePresta(), 2);
            // Only type "12" reaches diagnosisIndex. The entry and exit dates are passed the same
            // way as for porgs.
            if (typePresta == "12")
            {
              var dipStatus = await diagnosisIndex.VerifyDipAsync(new FichCompDipMcoDgfRaw()
              {
                Id = id,
                UidTraitement = traitementId,
                UidDossier = dossierId,
                UidRecord = dipUid,
                RawData = dip,
                DateEntree = datEnt.GetValueOrDefault(),
                DateSortie = datSor.GetValueOrDefault()
              }).ConfigureAwait(false);
              // The verifier's status is processed at once, before the next dip is read.
              await ProcessVerifStatusAsync(dipStatus).ConfigureAwait(false);
            }
            else
            {
              // An unknown dip type gives a failed DipAlias status with no type value in
              // PlusInfos.
              await ProcessVerifStatusAsync(new VerifStatus()
              {
                IsItOK = false,
                Type = AliasType.DipAlias,
                Id = id,
                UidTraitement = traitementId,
                UidDossier = dossierId,
                UidRecord = dipUid,
                Errors = new List<SharedCommon.Error>() { new SharedCommon.Error () {
                  Type = AliasType.DipAlias,
                  Code = ErrorCodes.ToolsDossierInconsistant,
                  Message = ErrorMessages.PrestationDipInconnue,
              PlusInfos = "La prestation n'est pas connue en dip"} },
                Data = new List<string>(){ dip }
              }).ConfigureAwait(false);
            }
          }
          else
          {
            // A dip of the wrong length gives a failed status built the same way as the porg
            // length failure, but with DipAlias and the dip's own length.
            await ProcessVerifStatusAsync(new VerifStatus()
            {
              IsItOK = false,
              Type = AliasType.DipAlias,
              Id = id,
              UidTraitement = traitementId,
              UidDossier = dossierId,
              UidRecord = dipUid,
              Errors = new List<SharedCommon.Error>() { new SharedCommon.Error () {
                  Type = AliasType.DipAlias,
                  Code = ErrorCodes.LongueurPorgIncorrecte,
                  Message = ErrorMessages.LongueurPorgIncorrecte,
              PlusInfos = $"la taille du porg {dip.Length} n'est pas conforme à 92"} },
              Data = new List<string>(){ dip }
            }).ConfigureAwait(false);
          }
        }
      }
      catch (Exception ex)
      {
        // This logs and rethrows the same way as the porg path.
        logger.LogError(ex.Message + " - " + ex.StackTrace);
        throw;
      }
    }

    /// <summary>
    /// MedCancer records follow the same per-record flow as dips, with stayMapper as the verifier
    /// and DmiAlias as the status type.
    /// </summary>
    public async Task ProcessAllMedCancerRecs(string traitementId, string id, string dossierId, List<string>? dmis, DateTime? datEnt, DateTime? datSor)
    {
      try
      {
        foreach (var dmi in dmis ?? new List<string>())
        {
          // This counts the record under traitementId the same way as for porgs and dips.
          var nbClient = pendingUploads.AddOrUpdate(traitementId, 0, (key, oldValue) => oldValue + 1);
          var guid = Guid.NewGuid();
          var dmiUid = guid.ToString();
          if (dmi.Length == SharedDmiMcoDgf.Utils.Longueur.RECORD_LENGTH)
          {
            var typePresta = dmi.Substring(SharedDmiMcoDgf.Utils.PositionDmiMcoDgf.TypePresta(), 2);
            // Only type "16" is sent to stayMapper.VerifyDmiAsync. Any other two-character code
            // gives a failed status that names that code.
            if (typePresta == "16")
            {
              var medCancerStatus = await stayMapper.VerifyDmiAsync(new FichCompDmiMcoDgfRaw()
                                                                {
                Id = id,
                UidTraitement = traitementId,
                UidDossier = dossierId,
                UidRecord = dmiUid,
                DateEntree = datEnt.GetValueOrDefault(),
                DateSortie = datSor.GetValueOrDefault(),
                RawData = dmi
              }).ConfigureAwait(false);
              // Each valid medCancer status is processed right after it is verified.
              await ProcessVerifStatusAsync(medCancerStatus).ConfigureAwait(false);
            }
            else
            {
              // An unknown medCancer type gives a DmiAlias failure whose PlusInfos includes the
              // unexpected code.
              await ProcessVerifStatusAsync(new VerifStatus()
              {
                IsItOK = false,
                Type = AliasType.DmiAlias,
                Id = id,
                UidTraitement = traitementId,
                UidDossier = dossierId,
                UidRecord = dmiUid,
                Errors = new List<SharedCommon.Error>() { new SharedCommon.Error () {
                  Type = AliasType.DmiAlias,
                  Code = ErrorCodes.ToolsDossierInconsistant,
                  Message = ErrorMessages.ToolsDossierInconsistant,
              PlusInfos = $"La prestation du type {typePresta} n'est pas connue en medCancer"} },
                Data = new List<string>(){ dmi }
              }).ConfigureAwait(false);
            }
          }
          else
          {
            // A medCancer record of the wrong length gives a failed status with its actual length
            // and the raw line kept in Data.
            await ProcessVerifStatusAsync(new VerifStatus()
            {
              IsItOK = false,
              Type = AliasType.DmiAlias,
              Id = id,
              UidTraitement = traitementId,
              UidDossier = dossierId,
              UidRecord = dmiUid,
              Errors = new List<SharedCommon.Error>() { new SharedCommon.Error () {
                  Type = AliasType.DmiAlias,
                  Code = ErrorCodes.LongueurPorgIncorrecte,
                  Message = ErrorMessages.LongueurPorgIncorrecte,
              PlusInfos = $"la taille du porg {dmi.Length} n'est pas conforme à 92"} },
              Data = new List<string>(){ dmi }
            }).ConfigureAwait(false);
          }
        }
      }
      catch (Exception ex)
      {
        // This logs and rethrows so the caller still sees the failure after it is recorded.
        logger.LogError(ex.Message + " - " + ex.StackTrace);
        throw;
      }
    }
  }
}
