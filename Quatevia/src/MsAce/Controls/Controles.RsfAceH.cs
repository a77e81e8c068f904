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
    /// <param name="c"></param>
    /// <param name="d"></param>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool ValidateRsfAce(SharedAce.Domaine.RsfAceH c, ref List<Error> d)
    {
      // resultat is combined with &= or set to false, so once any check fails it stays false.
      bool resultat = true;

      bool b_FineEtabDemandeurTest = true;
      bool b_FineGeoDemandeurTest = true;
      bool b_TypImmatAssureTest = true;

      RefMedMcoDgf refMedicaments = null;
      RefAtuMcoDgf refDispoConso = null;

      b_FineEtabDemandeurTest = ControleRsfAceFormatFinessPmsi(c.FinessPmsi, c.TypeEnrgt, StringTable.StringLookup.Lookup(26026), d);
      resultat &= b_FineEtabDemandeurTest;

      // The reference lookup runs only on a well-formed establishment identifier, so a malformed
      // value produces a single format error instead of a second lookup error.
      if (b_FineEtabDemandeurTest)
      {
        b_FineEtabDemandeurTest = ControleRsfAceFinessPmsiReferentiel(c.FinessPmsi, c.TypeEnrgt, StringTable.StringLookup.Lookup(26038), d);
        resultat &= b_FineEtabDemandeurTest;
      }

      b_FineGeoDemandeurTest = ControleRsfAceFormatFinessGeo(c.FinessGeo, c.TypeEnrgt, StringTable.StringLookup.Lookup(26050), d);
      resultat &= b_FineGeoDemandeurTest;

      // Attachment of the geographic identifier to the establishment is checked only when both
      // identifiers passed their earlier checks, avoiding cascaded errors from one bad input.
      if (b_FineEtabDemandeurTest && b_FineGeoDemandeurTest)
      {
        resultat &= ControleRsfAceRattachFinessGeo(c.FinessGeo, c.FinessPmsi, c.TypeEnrgt, StringTable.StringLookup.Lookup(26062), d);
      }

      // These checks are independent and all run, so every problem in the line is added to d
      // rather than stopping at the first one.
      resultat &= ControleRsfAceNumImmatAss(c.NumImmatAss, c.TypeEnrgt, StringTable.StringLookup.Lookup(26074), d);
      resultat &= ControleRsfAceCleImmatAss(c.CleNumImmat, c.TypeEnrgt, StringTable.StringLookup.Lookup(26086), d);
      resultat &= ControleRsfAceRangBenef(c.RgBenef, c.TypeEnrgt, StringTable.StringLookup.Lookup(26098), d);
      resultat &= ControleRsfAceNumEntree(c.NumEnt, c.TypeEnrgt, StringTable.StringLookup.Lookup(26110), d);
      resultat &= ControleRsfAceNumImmatIndivid(c.NumImmatInd, c.TypeEnrgt, StringTable.StringLookup.Lookup(26122), d);
      resultat &= ControleRsfAceCleImmatIndivid(c.CleNumImmatInd, c.TypeEnrgt, StringTable.StringLookup.Lookup(26134), d);

      if (string.IsNullOrWhiteSpace(c.DateDebSej))
      {
        resultat = false;
        d.Add(new Error
        {
          Type = StringTable.StringLookup.Lookup(1024),
          Code = StringTable.StringLookup.Lookup(26146),
          Message = StringTable.StringLookup.Lookup(1050) + c.TypeEnrgt + StringTable.StringLookup.Lookup(26158),
          PlusInfos = StringTable.StringLookup.Lookup(1050) + c.TypeEnrgt + StringTable.StringLookup.Lookup(26158)
        });
      }

      // The parse runs even when the date is blank, so f_DateDebSejour always has a value;
      // b_DateSejourConvert alone decides whether that value may be used.
      bool b_DateSejourConvert = DateTime.TryParseExact(c.DateDebSej, StringTable.StringLookup.Lookup(480), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime f_DateDebSejour);

      // On vérifie que la date est au format valide (Et que la date existe)
      if (!string.IsNullOrWhiteSpace(c.DateDebSej) && !b_DateSejourConvert)
      {
        resultat = false;
        d.Add(new Error
        {
          Type = StringTable.StringLookup.Lookup(1024),
          Code = StringTable.StringLookup.Lookup(26262),
          Message = StringTable.StringLookup.Lookup(1050) + c.TypeEnrgt + StringTable.StringLookup.Lookup(26274),
          PlusInfos = StringTable.StringLookup.Lookup(1050) + c.TypeEnrgt + StringTable.StringLookup.Lookup(26362) + c.DateDebSej + StringTable.StringLookup.Lookup(26428)
        });
      }

      if (string.IsNullOrWhiteSpace(c.CodeUCD))
      {
        resultat = false;
        b_TypImmatAssureTest = false;
        d.Add(new Error
        {
          Type = StringTable.StringLookup.Lookup(1024),
          Code = StringTable.StringLookup.Lookup(26460),
          Message = StringTable.StringLookup.Lookup(1050) + c.TypeEnrgt + StringTable.StringLookup.Lookup(26472),
          PlusInfos = StringTable.StringLookup.Lookup(1050) + c.TypeEnrgt + StringTable.StringLookup.Lookup(26546) + c.CodeUCD + StringTable.StringLookup.Lookup(26582)
        });
      }

      // b_TypImmatAssureTest is cleared when the code is blank, so the cache is never queried with
      // an empty key.
      if (b_TypImmatAssureTest)
      {
        refMedicaments = (RefMedMcoDgf)cacheManager.Get(c.CodeUCD, StringTable.StringLookup.Lookup(42786));
        refDispoConso = (RefAtuMcoDgf)cacheManager.Get(c.CodeUCD, StringTable.StringLookup.Lookup(42826));

        // A code is accepted if it exists in either reference set; an error is recorded only when
        // neither lookup returns an entry.
        if (refMedicaments == null && refDispoConso == null)
        {
          resultat = false;
          b_TypImmatAssureTest = false;
          d.Add(new Error
          {
            Type = StringTable.StringLookup.Lookup(1024),
            Code = StringTable.StringLookup.Lookup(26734),
            Message = StringTable.StringLookup.Lookup(1050) + c.TypeEnrgt + StringTable.StringLookup.Lookup(26746),
            PlusInfos = StringTable.StringLookup.Lookup(1050) + c.TypeEnrgt + StringTable.StringLookup.Lookup(26546) + c.CodeUCD + StringTable.StringLookup.Lookup(26854)
          });
        }
      }

      // The validity check runs only when the date parsed and a reference entry was found, so a
      // missing or unreadable date or an unknown code yields its own error and never also a period
      // error. If both reference entries exist, the date must fall inside both periods, bounds
      // included; for a period from 1 March to 31 March, a stay starting on 31 March passes and
      // one starting on 1 April fails.
      if (b_DateSejourConvert && b_TypImmatAssureTest)
      {
        if ((refMedicaments != null && (f_DateDebSejour.Date < refMedicaments.DateDebut || f_DateDebSejour.Date > refMedicaments.DateFin)) ||
            (refDispoConso != null && (f_DateDebSejour.Date < refDispoConso.DateDebut || f_DateDebSejour.Date > refDispoConso.DateFin)))
        {
          resultat = false;
          d.Add(new Error
          {
            Type = StringTable.StringLookup.Lookup(1024),
            Code = StringTable.StringLookup.Lookup(26936),
            Message = StringTable.StringLookup.Lookup(1050) + c.TypeEnrgt + StringTable.StringLookup.Lookup(26948),
            PlusInfos = StringTable.StringLookup.Lookup(1050) + c.TypeEnrgt + StringTable.StringLookup.Lookup(27056) + c.CodeUCD + StringTable.StringLookup.Lookup(27084) + c.DateDebSej + StringTable.StringLookup.Lookup(3270)
          });
        }
      }

      // Each format check below adds its own error and lets the remaining checks run.
      if (!Regex.IsMatch(c.CoeffFract, StringTable.StringLookup.Lookup(4610)))
      {
        resultat = false;
        d.Add(new Error
        {
          Type = StringTable.StringLookup.Lookup(1024),
          Code = StringTable.StringLookup.Lookup(27174),
          Message = StringTable.StringLookup.Lookup(1050) + c.TypeEnrgt + StringTable.StringLookup.Lookup(27186),
          PlusInfos = StringTable.StringLookup.Lookup(1050) + c.TypeEnrgt + StringTable.StringLookup.Lookup(27294) + c.CoeffFract + StringTable.StringLookup.Lookup(1178)
        });
      }

      resultat &= ControleRsfAcePrixUnit(c.PrixAchatUnit, c.TypeEnrgt, StringTable.StringLookup.Lookup(27386), d);

      // The unit amount, total amount and total billed amount share one amount format pattern.
      if (!Regex.IsMatch(c.MntUnitEcartIndemn, StringTable.StringLookup.Lookup(4772)))
      {
        resultat = false;
        d.Add(new Error
        {
          Type = StringTable.StringLookup.Lookup(1024),
          Code = StringTable.StringLookup.Lookup(27386),
          Message = StringTable.StringLookup.Lookup(1050) + c.TypeEnrgt + StringTable.StringLookup.Lookup(27398),
          PlusInfos = StringTable.StringLookup.Lookup(1050) + c.TypeEnrgt + StringTable.StringLookup.Lookup(27528) + c.MntUnitEcartIndemn + StringTable.StringLookup.Lookup(1178)
        });
      }

      if (!Regex.IsMatch(c.MntTotEcartIndemn, StringTable.StringLookup.Lookup(4772)))
      {
        resultat = false;
        d.Add(new Error
        {
          Type = StringTable.StringLookup.Lookup(1024),
          Code = StringTable.StringLookup.Lookup(27642),
          Message = StringTable.StringLookup.Lookup(1050) + c.TypeEnrgt + StringTable.StringLookup.Lookup(27654),
          PlusInfos = StringTable.StringLookup.Lookup(1050) + c.TypeEnrgt + StringTable.StringLookup.Lookup(27778) + c.MntTotEcartIndemn + StringTable.StringLookup.Lookup(1178)
        });
      }

      // The quantity check receives 3 as an extra argument alongside the value and error code.
      resultat &= ControleRsfAceQuantite(c.Qte, c.TypeEnrgt, StringTable.StringLookup.Lookup(27886), 3, d);

      if (!Regex.IsMatch(c.MntTotFact, StringTable.StringLookup.Lookup(4772)))
      {
        resultat = false;
        d.Add(new Error
        {
          Type = StringTable.StringLookup.Lookup(1024),
          Code = StringTable.StringLookup.Lookup(27898),
          Message = StringTable.StringLookup.Lookup(1050) + c.TypeEnrgt + StringTable.StringLookup.Lookup(27910),
          PlusInfos = StringTable.StringLookup.Lookup(1050) + c.TypeEnrgt + StringTable.StringLookup.Lookup(28002) + c.MntTotFact + StringTable.StringLookup.Lookup(1178)
        });
      }

      // The indication is matched against its own pattern, separate from the amount pattern.
      if (!Regex.IsMatch(c.Indication, StringTable.StringLookup.Lookup(28078)))
      {
        resultat = false;
        d.Add(new Error
        {
          Type = StringTable.StringLookup.Lookup(1024),
          Code = StringTable.StringLookup.Lookup(28110),
          Message = StringTable.StringLookup.Lookup(1050) + c.TypeEnrgt + StringTable.StringLookup.Lookup(28122),
          PlusInfos = StringTable.StringLookup.Lookup(1050) + c.TypeEnrgt + StringTable.StringLookup.Lookup(28196) + c.Indication + StringTable.StringLookup.Lookup(1178)
        });
      }

      return resultat;
    }
    #endregion
  }
}
