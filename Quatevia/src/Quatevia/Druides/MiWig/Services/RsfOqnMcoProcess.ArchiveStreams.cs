/*
 * Builds a fixed-width record line from a file's contents and fetches stored archives from the
 * transmission database into output files. BuildRecordLine takes the first line that starts with a
 * marker character and reads fields at offsets that depend on the line's length. It chooses
 * between two label variants according to whether that line's date falls inside a fixed window.
 * Each archive fetcher forms a key from the uid plus a looked-up suffix, passes it to transmitDb
 * with the output file, and turns any exception into a logged false. RemovePending drops an id
 * from the shared counters map.
 */
using ApiTransmissions.Models.TransmitSteps;
using Microsoft.Extensions.Logging;
using SharedCommon.Utils;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using StringTable;

namespace Quatevia.Druides.MiWig.Services
{
     public partial class RsfOqnMcoProcess
    {

        /// <summary>
        /// Returns the formatted record for the first marker line in contenuFic, or an empty string
        /// if no line starts with the marker; nomfic is embedded verbatim and enpremier does not
        /// affect the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string BuildRecordLine(List<string> contenuFic, string nomfic, bool enpremier)
        {
            string liRsfOqnPpol = string.Empty;
            DateTime wDtSortie = DateTime.MinValue;
            // Cleared after the first marker line, so later marker lines are still scanned but
            // never overwrite the result.
            bool bpremiereLigne = true;
            foreach (string l in contenuFic)
            {
                // PositionRsfA offsets take the line length, so lines of different layout lengths
                // are read at their own positions.
                if (l.Substring(0, 1) == StringLookup.Lookup(822) && bpremiereLigne)//Pour chaque ligne établissement
                {
                    // The 8-character date is parsed with the invariant culture and the format
                    // from lookup 480.
                    if (!DateTime.TryParseExact(l.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.DateSortie(l.Length), 8), StringLookup.Lookup(480), CultureInfo.InvariantCulture, DateTimeStyles.None, out wDtSortie))
                    {
                        // A date that fails to parse becomes MinValue, which lies below the
                        // window, so the else branch builds the line.
                        wDtSortie = DateTime.MinValue;
                    }
                    // Only the date parts are compared; the lower bound is inclusive and the upper
                    // bound is exclusive.
                    if (wDtSortie.Date >= new DateTime(2023, 1, 1).Date && wDtSortie.Date<new DateTime(2023, 3, 1).Date)
                    {
                        // Layout: 9 spaces, a label, 3 spaces, the 9-character FinessPmsi field, a
                        // second label, the 20-character RSS number, 30 spaces, birth date, sex,
                        // then entry and exit dates each followed by padding. The postal code is
                        // kept only when it matches the pattern from lookup 926, otherwise 5
                        // spaces. Because nomfic is not padded, its length shifts every field
                        // after it.
                        liRsfOqnPpol = "".PadLeft(9) + StringLookup.Lookup(19754) +
                                  "".PadLeft(3) + l.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.FinessPmsi(l.Length), 9) +
                                  StringLookup.Lookup(66082) + l.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.NumRss(l.Length), 20) + "".PadLeft(30) +
                                  l.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.DateNaissance(l.Length), 8) + l.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.Sexe(l.Length), 1) + "".PadLeft(6) +
                                  l.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.DateEntree(l.Length), 8) + "".PadLeft(2) +
                                  l.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.DateSortie(l.Length), 8) + "".PadLeft(2) +
                                  (Regex.IsMatch(l.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.CodePostal(l.Length), 5), StringLookup.Lookup(926)) ? l.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.CodePostal(l.Length), 5) : "".PadLeft(5)) +
                                  "".PadLeft(14) + "".PadLeft(9, '0') +
                                  StringLookup.Lookup(66530).PadRight(8, ' ') + nomfic + StringLookup.Lookup(66546).PadRight(7, ' ') + "".PadLeft(36);
                    }
                    else {
                        // Same layout as the window branch, differing only in the two labels
                        // (lookups 19764 and 66560).
                        liRsfOqnPpol = "".PadLeft(9) + StringLookup.Lookup(19764) +
                                  "".PadLeft(3) + l.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.FinessPmsi(l.Length), 9) +
                                  StringLookup.Lookup(66560) + l.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.NumRss(l.Length), 20) + "".PadLeft(30) +
                                  l.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.DateNaissance(l.Length), 8) + l.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.Sexe(l.Length), 1) + "".PadLeft(6) +
                                  l.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.DateEntree(l.Length), 8) + "".PadLeft(2) +
                                  l.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.DateSortie(l.Length), 8) + "".PadLeft(2) +
                                  (Regex.IsMatch(l.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.CodePostal(l.Length), 5), StringLookup.Lookup(926)) ? l.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.CodePostal(l.Length), 5) : "".PadLeft(5)) +
                                  "".PadLeft(14) + "".PadLeft(9, '0') +
                                  StringLookup.Lookup(66530).PadRight(8, ' ') + nomfic + StringLookup.Lookup(66546).PadRight(7, ' ') + "".PadLeft(36);
                    }
                    bpremiereLigne = false;
                }
            }
            return liRsfOqnPpol;
        }
        
        /// <summary>
        /// Only forwards to RunRecordFilesAsync, reordering the arguments to that method's
        /// parameter order and returning its count.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<long> ProcessFileAsync(string fic2process, string ficDatexp2process, string uid, string idperiode, string FinessEpmsi, bool dialyse, ProgressReporter funcToRun)
        {

            return await RunRecordFilesAsync(funcToRun, uid, FinessEpmsi, dialyse, idperiode, fic2process, ficDatexp2process).ConfigureAwait(false);

        }

        /// <summary>
        /// The key is uid plus the suffix from lookup 156816. Any exception is logged with its
        /// message and stack trace and reported as false, so callers see failure only through the
        /// return value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<bool> GetStreamifArchive(string uid, string outputfile)
        {
            try
            {
                return await this.transmitDb.GetByteArrayFromDb(uid + StringLookup.Lookup(156816), outputfile).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message + StringLookup.Lookup(88330) + e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Like the two-argument overload, but the key is uid, the suffix from lookup 141602 and
        /// typeArchive, so one uid can hold several archive kinds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<bool> GetStreamifArchive(string uid, string typeArchive, string outputfile)
        {
            try
            {
                return await this.transmitDb.GetByteArrayFromDb(uid + StringLookup.Lookup(141602) + typeArchive, outputfile).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message + StringLookup.Lookup(88330) + e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Same pattern with the suffix from lookup 128802.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<bool> GetStreamifArchiveSimple(string uid, string outputfile)
        {
            try
            {
                return await this.transmitDb.GetByteArrayFromDb(uid + StringLookup.Lookup(128802), outputfile).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message + StringLookup.Lookup(88330) + e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Same pattern with the suffix from lookup 128756.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<bool> GetStreamifArchivePmsiPpol(string uid, string outputfile)
        {
            try
            {
                return await this.transmitDb.GetByteArrayFromDb(uid + StringLookup.Lookup(128756), outputfile).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                this.logger.LogError(e.Message + StringLookup.Lookup(88330) + e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// The removed timestamp is discarded and the TryRemove result is ignored, so an id that is
        /// not present is not treated as an error.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemovePending(string id)
        {
            long removedLastTimeStamp;
            this.counters.TryRemove(id, out removedLastTimeStamp);
        }

    }
}
