/*
 * Validates one RsfAceL record field by field, appending an Error to the caller's list for each
 * failed check and returning false if any check failed. Checks do not stop at the first failure,
 * so one call can report several errors. The two FINESS fields are checked in a chain where later
 * checks run only if earlier ones passed. The identity and treatment fields go to the
 * ControleRsfAce* helpers, which get the value, the record type and a looked-up string, and add
 * their own errors to the same list. Then five act slots are checked inline, and the first slot is
 * stricter than slots two to five.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using SharedCommon;
using CacheManager.Core;
using MsAceLamda.Domaine;
using SharedAce.Domaine;
using StringLookup = StringTable.StringLookup;
namespace MsAceLamda.Controls
{
    public partial class Controles
    {
        /// <summary>
        /// Runs the checks in a fixed order and folds each result into bRes. A failed check never
        /// stops the ones after it. A null record throws on the first field access. The list is
        /// only appended to here and is never cleared, so errors from earlier records stay in it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ValidateRecord(RsfAceL record, bool bFromUI, ref List<Error> lstErrors)
        {
            // Once bRes is false, no later true result can reset it, because every step either
            // uses &= or sets it to false directly.
            bool bRes = true;
            bool bFinessPmsiValide = true;
            bool bFinessGeoValide = true;

            // The format check comes first so that the referential lookup only ever sees a
            // well-formed value.
            bFinessPmsiValide = ControleRsfAceFormatFinessPmsi(record.FinessPmsi, record.TypeEnrgt, StringLookup.Lookup(28254), lstErrors);
            bRes &= bFinessPmsiValide;

            // If the format check failed, the referential check is skipped, so a malformed PMSI
            // FINESS produces one error, not two.
            if(bFinessPmsiValide)
            {
                // The result overwrites bFinessPmsiValide, so a PMSI FINESS that is well formed
                // but not in the referential also blocks the attachment check below. For example,
                // if the format passes and the referential fails, bRes becomes false and the
                // attachment check is skipped.
                bFinessPmsiValide = ControleRsfAceFinessPmsiReferentiel(record.FinessPmsi, record.TypeEnrgt, StringLookup.Lookup(28266), lstErrors);
                bRes &= bFinessPmsiValide;
            }

            // The geographic FINESS is format-checked whatever the PMSI result, so both format
            // errors can appear together.
            bFinessGeoValide = ControleRsfAceFormatFinessGeo(record.FinessGeo, record.TypeEnrgt, StringLookup.Lookup(28278), lstErrors);
            bRes &= bFinessGeoValide;

            // Pas de controle de la présence dans le référentiel RSFGD pour le finess géographique
            // on cherche simplement à s'assurer qu'il est rattaché au finess PMSI
            if (bFinessPmsiValide && bFinessGeoValide && !bFromUI)
            {
                // This check runs only when both FINESS values passed their earlier checks and
                // bFromUI is false. When the call comes from the UI, the attachment between the
                // two FINESS values is never checked here.
                bRes &= ControleRsfAceRattachFinessGeo(record.FinessGeo, record.FinessPmsi, record.TypeEnrgt, StringLookup.Lookup(28290), lstErrors);
            }

            // These eight checks do not depend on one another, so each one always runs, and each
            // adds its own errors through the shared list.
            bRes &= ControleRsfAceNumImmatAss(record.NumImmatAss, record.TypeEnrgt, StringLookup.Lookup(28302), lstErrors);
            bRes &= ControleRsfAceCleImmatAss(record.CleNumImmat, record.TypeEnrgt, StringLookup.Lookup(28314), lstErrors);
            bRes &= ControleRsfAceRangBenef(record.RgBenef, record.TypeEnrgt, StringLookup.Lookup(28326), lstErrors);
            bRes &= ControleRsfAceNumEntree(record.NumEnt, record.TypeEnrgt, StringLookup.Lookup(28338), lstErrors);
            bRes &= ControleRsfAceNumImmatIndivid(record.NumImmatInd, record.TypeEnrgt, StringLookup.Lookup(28350), lstErrors);
            bRes &= ControleRsfAceCleImmatIndivid(record.CleNumImmatInd, record.TypeEnrgt, StringLookup.Lookup(28362), lstErrors);
            bRes &= ControleRsfAceModeTrait(record.ModeTrait, record.TypeEnrgt, StringLookup.Lookup(28374), lstErrors);
            bRes &= ControleRsfAceDisciplPrest(record.DisciplPrest, record.TypeEnrgt, StringLookup.Lookup(28386), lstErrors);

            // All five date parses below write into this one variable. Only the success flag of
            // TryParseExact decides the outcome.
            DateTime dtDate;
            #region DateActe1
            // The first act date is mandatory. It must match the looked-up format exactly, under
            // the invariant culture. A null or empty value makes TryParseExact return false, so
            // the error is reported.
            if (!DateTime.TryParseExact(record.DateActe1, StringLookup.Lookup(480), CultureInfo.InvariantCulture, DateTimeStyles.None, out dtDate))
            {
                bRes = false;
                lstErrors.Add(new Error { Type = StringLookup.Lookup(1024), Code = StringLookup.Lookup(28398), Message = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(28410), PlusInfos = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(28520) + record.DateActe1 + StringLookup.Lookup(4092) });
            }
            // The quantity is tested against a looked-up pattern. All five quantity checks use the
            // same pattern.
            if (!Regex.IsMatch(record.Qte1, StringLookup.Lookup(2066)))
            {
                bRes = false;
                lstErrors.Add(new Error { Type = StringLookup.Lookup(1024), Code = StringLookup.Lookup(28572), Message = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(28584), PlusInfos = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(28660) + record.Qte1 + StringLookup.Lookup(1178) });
            }

            // IsNullOrWhiteSpace covers null, empty and blank codes, so none of them reaches the
            // cache lookup.
            if (!string.IsNullOrWhiteSpace(record.CodeActe1))
            {
                // The code is looked up as a key in a fixed cache region. A null result means the
                // code is not in that region. A cached value that is not a RefNabm would make the
                // cast throw instead of reporting an error.
                var refNabm = (RefNabm)cacheManager.Get(record.CodeActe1, StringLookup.Lookup(28720));
                if (refNabm == null)
                {
                    bRes = false;
                    lstErrors.Add(new Error { Type = StringLookup.Lookup(1024), Code = StringLookup.Lookup(28758), Message = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(28770), PlusInfos = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(28852) + record.CodeActe1 + StringLookup.Lookup(28888) });
                }
            }
            else
            {
                // A missing first act code gives the same error code and text as an unknown one.
                // The PlusInfos message then shows the blank or null value.
                bRes = false;
                lstErrors.Add(new Error { Type = StringLookup.Lookup(1024), Code = StringLookup.Lookup(28758), Message = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(28770), PlusInfos = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(28852) + record.CodeActe1 + StringLookup.Lookup(28888) });
            }
            #endregion

            #region DateActe2
            // For slots two to five, the date is accepted without parsing when its first eight
            // characters match a looked-up sentinel string by ordinal comparison. Any other value
            // must parse in the same exact format as the first act date.
            if (string.CompareOrdinal(record.DateActe2, 0, StringLookup.Lookup(28944), 0, 8) != 0 && !DateTime.TryParseExact(record.DateActe2, StringLookup.Lookup(480), CultureInfo.InvariantCulture, DateTimeStyles.None, out dtDate))
            {
                bRes = false;
                lstErrors.Add(new Error { Type = StringLookup.Lookup(1024), Code = StringLookup.Lookup(28964), Message = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(28976), PlusInfos = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(29086) + record.DateActe2 + StringLookup.Lookup(4092) });
            }
            // The quantity is checked even when the slot's date is the sentinel, so an unused slot
            // must still carry a quantity that matches the pattern.
            if (!Regex.IsMatch(record.Qte2, StringLookup.Lookup(2066)))
            {
                bRes = false;
                lstErrors.Add(new Error { Type = StringLookup.Lookup(1024), Code = StringLookup.Lookup(29138), Message = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(29150), PlusInfos = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(29226) + record.Qte2 + StringLookup.Lookup(1178) });
            }
            // Unlike the first act, the code is optional from slot two onward. A blank code is
            // accepted, and only a non-blank code has to exist in the cache region.
            if (!string.IsNullOrWhiteSpace(record.CodeActe2))
            {
                // This uses the same region key as the first act, so all five slots are checked
                // against one table of codes.
                if ((RefNabm)cacheManager.Get(record.CodeActe2, StringLookup.Lookup(28720)) == null)
                {
                    bRes = false;
                    lstErrors.Add(new Error { Type = StringLookup.Lookup(1024), Code = StringLookup.Lookup(29286), Message = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(29298), PlusInfos = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(29346) + record.CodeActe2 + StringLookup.Lookup(29382) });
                }
            }
            #endregion

            #region DateActe3
            // This repeats the slot two date rule for slot three, with its own error codes. The
            // PlusInfos suffix for an unknown code is shared by slots two to five.
            if (string.CompareOrdinal(record.DateActe3, 0, StringLookup.Lookup(28944), 0, 8) != 0 && !DateTime.TryParseExact(record.DateActe3, StringLookup.Lookup(480), CultureInfo.InvariantCulture, DateTimeStyles.None, out dtDate))
            {
                bRes = false;
                lstErrors.Add(new Error { Type = StringLookup.Lookup(1024), Code = StringLookup.Lookup(29404), Message = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(29416), PlusInfos = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(29526) + record.DateActe3 + StringLookup.Lookup(4092) });
            }
            if (!Regex.IsMatch(record.Qte3, StringLookup.Lookup(2066)))
            {
                bRes = false;
                lstErrors.Add(new Error { Type = StringLookup.Lookup(1024), Code = StringLookup.Lookup(29578), Message = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(29590), PlusInfos = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(29666) + record.Qte3 + StringLookup.Lookup(1178) });
            }
            if (!string.IsNullOrWhiteSpace(record.CodeActe3))
            {
                if ((RefNabm)cacheManager.Get(record.CodeActe3, StringLookup.Lookup(28720)) == null)
                {
                    bRes = false;
                    lstErrors.Add(new Error { Type = StringLookup.Lookup(1024), Code = StringLookup.Lookup(29726), Message = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(29738), PlusInfos = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(29786) + record.CodeActe3 + StringLookup.Lookup(29382) });
                }
            }
            #endregion

            #region DateActe4
            // This is the same rule for slot four: the sentinel prefix, or an exact parse.
            if (string.CompareOrdinal(record.DateActe4, 0, StringLookup.Lookup(28944), 0, 8) != 0 && !DateTime.TryParseExact(record.DateActe4, StringLookup.Lookup(480), CultureInfo.InvariantCulture, DateTimeStyles.None, out dtDate))
            {
                bRes = false;
                lstErrors.Add(new Error { Type = StringLookup.Lookup(1024), Code = StringLookup.Lookup(29822), Message = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(29834), PlusInfos = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(29944) + record.DateActe4 + StringLookup.Lookup(4092) });
            }
            if (!Regex.IsMatch(record.Qte4, StringLookup.Lookup(2066)))
            {
                bRes = false;
                lstErrors.Add(new Error { Type = StringLookup.Lookup(1024), Code = StringLookup.Lookup(29996), Message = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(30008), PlusInfos = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(30084) + record.Qte4 + StringLookup.Lookup(1178) });
            }
            if (!string.IsNullOrWhiteSpace(record.CodeActe4))
            {
                if ((RefNabm)cacheManager.Get(record.CodeActe4, StringLookup.Lookup(28720)) == null)
                {
                    bRes = false;
                    lstErrors.Add(new Error { Type = StringLookup.Lookup(1024), Code = StringLookup.Lookup(30144), Message = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(30156), PlusInfos = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(30204) + record.CodeActe4 + StringLookup.Lookup(29382) });
                }
            }
            #endregion

            #region DateActe5
            // This is the same rule for the fifth and last act slot. No slot beyond five is
            // checked.
            if (string.CompareOrdinal(record.DateActe5, 0, StringLookup.Lookup(28944), 0, 8) != 0 && !DateTime.TryParseExact(record.DateActe5, StringLookup.Lookup(480), CultureInfo.InvariantCulture, DateTimeStyles.None, out dtDate))
            {
                bRes = false;
                lstErrors.Add(new Error { Type = StringLookup.Lookup(1024), Code = StringLookup.Lookup(30240), Message = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(30252), PlusInfos = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(30362) + record.DateActe5 + StringLookup.Lookup(4092) });
            }
            if (!Regex.IsMatch(record.Qte5, StringLookup.Lookup(2066)))
            {
                bRes = false;
                lstErrors.Add(new Error { Type = StringLookup.Lookup(1024), Code = StringLookup.Lookup(30414), Message = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(30426), PlusInfos = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(30502) + record.Qte5 + StringLookup.Lookup(1178) });
            }
            if (!string.IsNullOrWhiteSpace(record.CodeActe5))
            {
                if ((RefNabm)cacheManager.Get(record.CodeActe5, StringLookup.Lookup(28720)) == null)
                {
                    bRes = false;
                    lstErrors.Add(new Error { Type = StringLookup.Lookup(1024), Code = StringLookup.Lookup(30562), Message = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(30574), PlusInfos = StringLookup.Lookup(1050) + record.TypeEnrgt + StringLookup.Lookup(30622) + record.CodeActe5 + StringLookup.Lookup(29382) });
                }
            }
            #endregion

            // The result is true only if every check above passed. The errors added to lstErrors
            // are the caller's only source of detail about which checks failed.
            return bRes;
        }
    }
}
