/*
 * Validates one H-type RSF ACE record field by field, appends an Error to the shared list for each
 * failed check, and returns false if any check failed. Some checks are delegated to ControleRsfAce
 * helpers that receive the same list, and others are written inline with a regular expression or a
 * cache lookup. A few checks depend on earlier ones through boolean flags. The attachment check
 * needs both FINESS checks to pass, the reference lookup needs a non-blank UCD code, and the
 * period check needs a parsed date and a found reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using MsAce.Domaine;
using System.Runtime.CompilerServices;
using CacheManager.Core;
using SharedAnoHosp.Domaine;
using SharedCommon;

namespace MsAce.Controls
{
  public partial class Controles
  {
    #region Delegations
    /// <summary>
    /// Contrôle d'un enregistrement RSF ACE de type H
    /// </summary>
    /// <param name="record"></param>
    /// <param name="errors"></param>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool ValidateRsfAce(SharedAce.Domaine.RsfAceH record, ref List<Error> errors)
    {
      // resultat starts true and is only ever lowered, by &= or by direct assignment to false, so
      // one failed check is enough for the method to return false while the remaining checks still
      // run.
      bool resultat = true;

      // These flags record whether a prerequisite passed, so that dependent checks are skipped
      // instead of adding follow-on errors about a value already reported as bad.
      bool b_FineEtabDemandeurTest = true;
      bool b_FineGeoDemandeurTest = true;
      bool b_TypImmatAssureTest = true;

      // Both stay null unless the UCD code is non-blank and has been looked up; the period check
      // tests each one for null separately.
      RefMedMcoDgf refMedicaments = null;
      RefAtuMcoDgf refDispoConso = null;

      // errors is passed by value here, so the helpers add to the same list instance the caller
      // holds.
      b_FineEtabDemandeurTest = ControleRsfAceFormatFinessPmsi(record.FinessPmsi, record.TypeEnrgt, StringTable.StringLookup.Lookup(26026), errors);
      resultat &= b_FineEtabDemandeurTest;

      // The referential check runs only on a well-formed PMSI FINESS, and its result overwrites
      // the flag, so the attachment check below also requires the referential check to pass.
      if (b_FineEtabDemandeurTest)
      {
        b_FineEtabDemandeurTest = ControleRsfAceFinessPmsiReferentiel(record.FinessPmsi, record.TypeEnrgt, StringTable.StringLookup.Lookup(26038), errors);
        resultat &= b_FineEtabDemandeurTest;
      }

      b_FineGeoDemandeurTest = ControleRsfAceFormatFinessGeo(record.FinessGeo, record.TypeEnrgt, StringTable.StringLookup.Lookup(26050), errors);
      resultat &= b_FineGeoDemandeurTest;

      // The geographic FINESS is checked for attachment to the PMSI one only when the PMSI format
      // and referential checks and the geographic format check all passed.
      if (b_FineEtabDemandeurTest && b_FineGeoDemandeurTest)
      {
        resultat &= ControleRsfAceRattachFinessGeo(record.FinessGeo, record.FinessPmsi, record.TypeEnrgt, StringTable.StringLookup.Lookup(26062), errors);
      }

      // These checks are independent and all run, so every problem in the line is added to errors
      // rather than stopping at the first one.
      resultat &= ControleRsfAceNumImmatAss(record.NumImmatAss, record.TypeEnrgt, StringTable.StringLookup.Lookup(26074), errors);
      resultat &= ControleRsfAceCleImmatAss(record.CleNumImmat, record.TypeEnrgt, StringTable.StringLookup.Lookup(26086), errors);
      resultat &= ControleRsfAceRangBenef(record.RgBenef, record.TypeEnrgt, StringTable.StringLookup.Lookup(26098), errors);
      resultat &= ControleRsfAceNumEntree(record.NumEnt, record.TypeEnrgt, StringTable.StringLookup.Lookup(26110), errors);
      resultat &= ControleRsfAceNumImmatIndivid(record.NumImmatInd, record.TypeEnrgt, StringTable.StringLookup.Lookup(26122), errors);
      resultat &= ControleRsfAceCleImmatIndivid(record.CleNumImmatInd, record.TypeEnrgt, StringTable.StringLookup.Lookup(26134), errors);

      // A blank start date is reported only here, because the format error below is guarded
      // against blank values, so a missing date gives one error, not two.
      if (string.IsNullOrWhiteSpace(record.DateDebSej))
      {
        resultat = false;
        errors.Add(new Error
        {
          Type = StringTable.StringLookup.Lookup(1024),
          Code = StringTable.StringLookup.Lookup(26146),
          Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(26158),
          PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(26158)
        });
      }

      // Parsing runs even on a blank value; TryParseExact then returns false, and f_DateDebSejour
      // holds its default, which is read only when b_DateSejourConvert is true. The exact format
      // with the invariant culture rejects dates that fit the pattern but do not exist.
      bool b_DateSejourConvert = DateTime.TryParseExact(record.DateDebSej, StringTable.StringLookup.Lookup(480), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime f_DateDebSejour);

      // On vérifie que la date est au format valide (Et que la date existe)
      if (!string.IsNullOrWhiteSpace(record.DateDebSej) && !b_DateSejourConvert)
      {
        resultat = false;
        errors.Add(new Error
        {
          Type = StringTable.StringLookup.Lookup(1024),
          Code = StringTable.StringLookup.Lookup(26262),
          Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(26274),
          PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(26362) + record.DateDebSej + StringTable.StringLookup.Lookup(26428)
        });
      }

      // Despite its name, b_TypImmatAssureTest tracks whether the UCD code is usable here: it is
      // cleared when the code is blank and again when neither reference contains it.
      if (string.IsNullOrWhiteSpace(record.CodeUCD))
      {
        resultat = false;
        b_TypImmatAssureTest = false;
        errors.Add(new Error
        {
          Type = StringTable.StringLookup.Lookup(1024),
          Code = StringTable.StringLookup.Lookup(26460),
          Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(26472),
          PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(26546) + record.CodeUCD + StringTable.StringLookup.Lookup(26582)
        });
      }

      if (b_TypImmatAssureTest)
      {
        // The same code is looked up in two cache regions and cast to a different reference type
        // for each, and the record passes if either region holds an entry.
        refMedicaments = (RefMedMcoDgf)cacheManager.Get(record.CodeUCD, StringTable.StringLookup.Lookup(42786));
        refDispoConso = (RefAtuMcoDgf)cacheManager.Get(record.CodeUCD, StringTable.StringLookup.Lookup(42826));

        if (refMedicaments == null && refDispoConso == null)
        {
          resultat = false;
          b_TypImmatAssureTest = false;
          errors.Add(new Error
          {
            Type = StringTable.StringLookup.Lookup(1024),
            Code = StringTable.StringLookup.Lookup(26734),
            Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(26746),
            PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(26546) + record.CodeUCD + StringTable.StringLookup.Lookup(26854)
          });
        }
      }

      // Each found reference is compared on the date part only, with both bounds inclusive, and a
      // miss on either one raises the error. When both references exist, the date must lie in both
      // ranges. Example: DateDebut 1 March and DateFin 31 December reject a stay starting 15
      // February and accept one starting 31 December.
      if (b_DateSejourConvert && b_TypImmatAssureTest)
      {
        if ((refMedicaments != null && (f_DateDebSejour.Date < refMedicaments.DateDebut || f_DateDebSejour.Date > refMedicaments.DateFin)) ||
            (refDispoConso != null && (f_DateDebSejour.Date < refDispoConso.DateDebut || f_DateDebSejour.Date > refDispoConso.DateFin)))
        {
          resultat = false;
          errors.Add(new Error
          {
            Type = StringTable.StringLookup.Lookup(1024),
            Code = StringTable.StringLookup.Lookup(26936),
            Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(26948),
            PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(27056) + record.CodeUCD + StringTable.StringLookup.Lookup(27084) + record.DateDebSej + StringTable.StringLookup.Lookup(3270)
          });
        }
      }

      // The coefficient is only matched against a pattern taken from the string table, not parsed,
      // and the raw value is echoed in PlusInfos.
      if (!Regex.IsMatch(record.CoeffFract, StringTable.StringLookup.Lookup(4610)))
      {
        resultat = false;
        errors.Add(new Error
        {
          Type = StringTable.StringLookup.Lookup(1024),
          Code = StringTable.StringLookup.Lookup(27174),
          Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(27186),
          PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(27294) + record.CoeffFract + StringTable.StringLookup.Lookup(1178)
        });
      }

      // The purchase unit price is delegated like the earlier fields, and its result is combined
      // with &= so later checks still run.
      resultat &= ControleRsfAcePrixUnit(record.PrixAchatUnit, record.TypeEnrgt, StringTable.StringLookup.Lookup(27386), errors);

      // The unit gap, total gap and total invoiced amounts are all matched against the same
      // pattern, lookup 4772, and differ only in their error code and message texts.
      if (!Regex.IsMatch(record.MntUnitEcartIndemn, StringTable.StringLookup.Lookup(4772)))
      {
        resultat = false;
        errors.Add(new Error
        {
          Type = StringTable.StringLookup.Lookup(1024),
          Code = StringTable.StringLookup.Lookup(27386),
          Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(27398),
          PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(27528) + record.MntUnitEcartIndemn + StringTable.StringLookup.Lookup(1178)
        });
      }

      if (!Regex.IsMatch(record.MntTotEcartIndemn, StringTable.StringLookup.Lookup(4772)))
      {
        resultat = false;
        errors.Add(new Error
        {
          Type = StringTable.StringLookup.Lookup(1024),
          Code = StringTable.StringLookup.Lookup(27642),
          Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(27654),
          PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(27778) + record.MntTotEcartIndemn + StringTable.StringLookup.Lookup(1178)
        });
      }

      // The quantity is delegated like the other fields, but this helper takes an extra integer
      // argument, passed here as 3.
      resultat &= ControleRsfAceQuantite(record.Qte, record.TypeEnrgt, StringTable.StringLookup.Lookup(27886), 3, errors);

      if (!Regex.IsMatch(record.MntTotFact, StringTable.StringLookup.Lookup(4772)))
      {
        resultat = false;
        errors.Add(new Error
        {
          Type = StringTable.StringLookup.Lookup(1024),
          Code = StringTable.StringLookup.Lookup(27898),
          Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(27910),
          PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(28002) + record.MntTotFact + StringTable.StringLookup.Lookup(1178)
        });
      }

      // The indication is matched against its own pattern, lookup 28078, not the one shared by the
      // amount fields.
      if (!Regex.IsMatch(record.Indication, StringTable.StringLookup.Lookup(28078)))
      {
        resultat = false;
        errors.Add(new Error
        {
          Type = StringTable.StringLookup.Lookup(1024),
          Code = StringTable.StringLookup.Lookup(28110),
          Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(28122),
          PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(28196) + record.Indication + StringTable.StringLookup.Lookup(1178)
        });
      }

      // The list is appended to and never cleared here, so it may already hold errors added before
      // this call, while resultat reflects only this record.
      return resultat;
    }
    #endregion
  }
}
