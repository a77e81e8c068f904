/*
 * Works on fixed-width RSF records, using the record type given by one character of each record.
 * ResolveAcceptedLengths turns a record type and a date string into a list of integer values, with
 * one entry for each date window the date falls in. ResolveAnchorCode scans a group of records in
 * order and folds them into a single lookup code, and ExtractFinessNumber reads a nine-character
 * field from the first matching header record. The five Process*Async methods each fill their own
 * state-machine type with the instance and their arguments, start it, and return its task. Every
 * record comparison goes through StringTable lookups, and none of these methods keeps state
 * between calls.
 */
using System;
using System.Threading.Tasks;
using QuickType;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RsfMcoOqn = SharedRsfMcoOqn;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class RsfOqnMcoProcess
    {
        /// <summary>
        /// Maps a record's type and a date to zero or more accepted record lengths, one entry for every date
        /// window that contains the date.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<int> ResolveAcceptedLengths(string record, string dateValue)
        {
            // The type is the single character at the offset that PositionRsfA.TypeEnreg returns
            // for this record's length. Substring throws ArgumentOutOfRangeException if the record
            // is too short to hold that character.
            string recordType = record.Substring(RsfMcoOqn.Utils.PositionRsfA.TypeEnreg(record.Length), 1);
            List<int> codes = new List<int>();
            // The switch selects a case by hash, and each case then checks the full string, so a
            // different type whose hash collides is rejected. A type with no matching case breaks
            // out with an empty list.
            switch (StringHasher.ComputeStringHash(recordType))
            {
                case 3289118412u:
                    // Each case tests the same four date windows, 66092–66112, 66132–66152,
                    // 66172–66192 and 66212–66232, and only the value added differs by type.
                    if (recordType == StringTable.StringLookup.Lookup(822))
                    {
                        // Both bounds are inclusive. string.Compare(string, string) compares by
                        // the current culture's string order, so dateValue must use the same
                        // format as the bound strings for that order to follow date order.
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66092)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66112)) <= 0)
                        {
                            // For example, a date inside the first window and outside the other
                            // three gives [241] for this type.
                            codes.Add(241);
                        }
                        // The four ifs run independently and are not else-if, so a date that lies
                        // in two overlapping windows adds two entries. Here a date in both the
                        // second and third windows gives [257, 257].
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66132)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66152)) <= 0)
                        {
                            codes.Add(257);
                        }
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66172)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66192)) <= 0)
                        {
                            codes.Add(257);
                        }
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66212)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66232)) <= 0)
                        {
                            codes.Add(257);
                        }
                    }
                    break;
                case 3339451269u:
                    if (recordType == StringTable.StringLookup.Lookup(828))
                    {
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66092)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66112)) <= 0)
                        {
                            // For this type all four windows add the same value, so the count of
                            // 182 entries equals the number of windows that contain the date.
                            codes.Add(182);
                        }
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66132)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66152)) <= 0)
                        {
                            codes.Add(182);
                        }
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66172)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66192)) <= 0)
                        {
                            codes.Add(182);
                        }
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66212)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66232)) <= 0)
                        {
                            codes.Add(182);
                        }
                    }
                    break;
                case 3322673650u:
                    if (recordType == StringTable.StringLookup.Lookup(834))
                    {
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66092)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66112)) <= 0)
                        {
                            codes.Add(167);
                        }
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66132)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66152)) <= 0)
                        {
                            codes.Add(167);
                        }
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66172)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66192)) <= 0)
                        {
                            codes.Add(167);
                        }
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66212)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66232)) <= 0)
                        {
                            codes.Add(167);
                        }
                    }
                    break;
                case 3440116983u:
                    if (recordType == StringTable.StringLookup.Lookup(840))
                    {
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66092)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66112)) <= 0)
                        {
                            // This type and the one checked against lookup 858 both yield 139.
                            codes.Add(139);
                        }
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66132)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66152)) <= 0)
                        {
                            codes.Add(139);
                        }
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66172)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66192)) <= 0)
                        {
                            codes.Add(139);
                        }
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66212)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66232)) <= 0)
                        {
                            codes.Add(139);
                        }
                    }
                    break;
                case 3423339364u:
                    if (recordType == StringTable.StringLookup.Lookup(38616))
                    {
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66092)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66112)) <= 0)
                        {
                            codes.Add(112);
                        }
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66132)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66152)) <= 0)
                        {
                            codes.Add(112);
                        }
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66172)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66192)) <= 0)
                        {
                            codes.Add(112);
                        }
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66212)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66232)) <= 0)
                        {
                            codes.Add(112);
                        }
                    }
                    break;
                case 3373006507u:
                    if (recordType == StringTable.StringLookup.Lookup(846))
                    {
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66092)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66112)) <= 0)
                        {
                            codes.Add(176);
                        }
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66132)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66152)) <= 0)
                        {
                            codes.Add(176);
                        }
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66172)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66192)) <= 0)
                        {
                            codes.Add(176);
                        }
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66212)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66232)) <= 0)
                        {
                            codes.Add(176);
                        }
                    }
                    break;
                case 3356228888u:
                    if (recordType == StringTable.StringLookup.Lookup(852))
                    {
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66092)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66112)) <= 0)
                        {
                            codes.Add(148);
                        }
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66132)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66152)) <= 0)
                        {
                            codes.Add(148);
                        }
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66172)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66192)) <= 0)
                        {
                            codes.Add(148);
                        }
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66212)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66232)) <= 0)
                        {
                            codes.Add(148);
                        }
                    }
                    break;
                case 3574337935u:
                    if (recordType == StringTable.StringLookup.Lookup(858))
                    {
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66092)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66112)) <= 0)
                        {
                            codes.Add(139);
                        }
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66132)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66152)) <= 0)
                        {
                            codes.Add(139);
                        }
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66172)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66192)) <= 0)
                        {
                            codes.Add(139);
                        }
                        if (string.Compare(dateValue, StringTable.StringLookup.Lookup(66212)) >= 0 && string.Compare(dateValue, StringTable.StringLookup.Lookup(66232)) <= 0)
                        {
                            codes.Add(139);
                        }
                    }
                    break;
            }

            // Each call returns a new list, so callers may change it without affecting later
            // calls. An empty list means the type is unknown or the date lies outside every
            // window.
            return codes;
        }

        /// <summary>
        /// Runs DatexpProcessStateMachine with this instance as Process3 and the arguments copied
        /// into its fields.
        /// </summary>
        [AsyncStateMachine(typeof(DatexpProcessStateMachine))]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Task ProcessAsync(InfosDatexpRsfMcoOqn datexp, string traitementId, string annee, string periode, string finessEpmsi)
        {
            DatexpProcessStateMachine stateMachine = new DatexpProcessStateMachine();
            stateMachine.Builder = AsyncTaskMethodBuilder.Create();
            stateMachine.Process3 = this;
            stateMachine.datexp = datexp;
            stateMachine.traitementId = traitementId;
            stateMachine.annee = annee;
            stateMachine.periode = periode;
            stateMachine.FinessEpmsi = finessEpmsi;
            // -1 marks the machine as not yet started. Builder.Start runs its first MoveNext on
            // the caller's thread up to the first await that has not completed.
            stateMachine.State = -1;
            stateMachine.Builder.Start(ref stateMachine);
            // The returned task completes, or carries an exception, when the state machine
            // finishes, so callers must await it to see failures.
            return stateMachine.Builder.Task;
        }

        /// <summary>
        /// Starts ProcessSejoursAsyncState with this instance as processor. The three flags and the
        /// rums and iums lists are copied into it unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [AsyncStateMachine(typeof(ProcessSejoursAsyncState))]
        private Task ProcessSejoursAsync(List<string> rums, List<string> iums, string id, string traitementId, string dossierId, string anneeCampagne, bool topmaisnais, bool toptransposesu, bool rssFictif)
        {
            ProcessSejoursAsyncState stateMachine = new ProcessSejoursAsyncState();
            stateMachine.builder = AsyncTaskMethodBuilder.Create();
            stateMachine.processor = this;
            stateMachine.rums = rums;
            stateMachine.iums = iums;
            stateMachine.id = id;
            stateMachine.traitementId = traitementId;
            stateMachine.dossierId = dossierId;
            stateMachine.anneeCampagne = anneeCampagne;
            stateMachine.topmaisnais = topmaisnais;
            stateMachine.toptransposesu = toptransposesu;
            stateMachine.rssFictif = rssFictif;
            // Same start sequence as ProcessAsync: state -1, synchronous start, then the builder's
            // task is returned.
            stateMachine.state = -1;
            stateMachine.builder.Start(ref stateMachine);
            return stateMachine.builder.Task;
        }

        /// <summary>
        /// Starts IumRecordProcessingState with this instance as Owner. Only the iums list is
        /// passed; no rums.
        /// </summary>
        [AsyncStateMachine(typeof(IumRecordProcessingState))]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Task ProcessDossierAsync(List<string> iums, string id, string traitementId, string dossierId, string anneeTraitement, string finessEpmsi)
        {
            IumRecordProcessingState stateMachine = new IumRecordProcessingState();
            stateMachine.Builder = AsyncTaskMethodBuilder.Create();
            stateMachine.Owner = this;
            stateMachine.iums = iums;
            stateMachine.id = id;
            stateMachine.traitementId = traitementId;
            stateMachine.dossierId = dossierId;
            stateMachine.anneeTraitement = anneeTraitement;
            stateMachine.FinessEpmsi = finessEpmsi;
            stateMachine.State = -1;
            stateMachine.Builder.Start(ref stateMachine);
            return stateMachine.Builder.Task;
        }

        /// <summary>
        /// Starts IntraGhsRecordProcessingState with this instance as Owner, passing the dmintraghs
        /// records together with year, period and finessPmsi.
        /// </summary>
        [AsyncStateMachine(typeof(IntraGhsRecordProcessingState))]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Task ProcessIntraghsAsync(List<string> dmintraghs, string id, string traitementId, string dossierId, string annee, string periode, string finessPmsi)
        {
            IntraGhsRecordProcessingState stateMachine = new IntraGhsRecordProcessingState();
            stateMachine.Builder = AsyncTaskMethodBuilder.Create();
            stateMachine.Owner = this;
            stateMachine.dmintraghs = dmintraghs;
            stateMachine.id = id;
            stateMachine.traitementId = traitementId;
            stateMachine.dossierId = dossierId;
            stateMachine.annee = annee;
            stateMachine.periode = periode;
            stateMachine.FinessPmsi = finessPmsi;
            stateMachine.State = -1;
            stateMachine.Builder.Start(ref stateMachine);
            return stateMachine.Builder.Task;
        }

        /// <summary>
        /// Starts CompRecordProcessingState with this instance as Owner. The nullable entry and
        /// exit dates pass through as given, null included.
        /// </summary>
        [AsyncStateMachine(typeof(CompRecordProcessingState))]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Task ProcessMedicationsAsync(List<string> meds, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            CompRecordProcessingState stateMachine = new CompRecordProcessingState();
            stateMachine.Builder = AsyncTaskMethodBuilder.Create();
            stateMachine.Owner = this;
            stateMachine.meds = meds;
            stateMachine.id = id;
            stateMachine.traitementId = traitementId;
            stateMachine.dossierId = dossierId;
            stateMachine.datEnt = datEnt;
            stateMachine.datSor = datSor;
            stateMachine.State = -1;
            stateMachine.Builder.Start(ref stateMachine);
            return stateMachine.Builder.Task;

        }

        /// <summary>
        /// Folds records into one code: lookup 474, 500, 6294 or 6300. The outcome depends on
        /// record order, because each record can overwrite or keep the value left by the records
        /// before it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ResolveAnchorCode(List<string> records, bool modeOnly)
        {
            // An empty list, or records of no handled type, leaves this starting value of 474.
            string result = StringTable.StringLookup.Lookup(474);
            string recordType = string.Empty;
            string codeActe = string.Empty;
            string modeTrait = string.Empty;
            string discipline = string.Empty;
            // A trimmed five-character act code from a type-828 record that matches any entry here
            // sets the result to 500.
            List<string> anchorCodes = new List<string>
                {
                    StringTable.StringLookup.Lookup(66252),
                    StringTable.StringLookup.Lookup(66262),
                    StringTable.StringLookup.Lookup(66272),
                    StringTable.StringLookup.Lookup(66282),
                    StringTable.StringLookup.Lookup(66292),
                    StringTable.StringLookup.Lookup(66302),
                    StringTable.StringLookup.Lookup(66312),
                    StringTable.StringLookup.Lookup(66322),
                    StringTable.StringLookup.Lookup(66332),
                    StringTable.StringLookup.Lookup(66342),
                    StringTable.StringLookup.Lookup(66352),
                    StringTable.StringLookup.Lookup(66362),
                    StringTable.StringLookup.Lookup(66372),
                    StringTable.StringLookup.Lookup(66382),
                    StringTable.StringLookup.Lookup(66392),
                    StringTable.StringLookup.Lookup(66402),
                    StringTable.StringLookup.Lookup(66412),
                    StringTable.StringLookup.Lookup(66422),
                    StringTable.StringLookup.Lookup(66432),
                    StringTable.StringLookup.Lookup(66442),
                    StringTable.StringLookup.Lookup(66452),
                    StringTable.StringLookup.Lookup(66462),
                    StringTable.StringLookup.Lookup(66472),
                    StringTable.StringLookup.Lookup(66482),
                    StringTable.StringLookup.Lookup(66492),
                    StringTable.StringLookup.Lookup(66502),
                    StringTable.StringLookup.Lookup(66510),
                    StringTable.StringLookup.Lookup(66520)
                };
            // These two lookups also appear in anchorCodes. Type-834 records are checked only
            // against this pair.
            List<string> specialCodes = new List<string> { StringTable.StringLookup.Lookup(66442), StringTable.StringLookup.Lookup(66452) };
            // In modeOnly mode, act codes are ignored and only the record type and the treatment
            // mode and discipline of type-834 records are used.
            if (modeOnly)
            {
                foreach (string record in records)
                {
                    // The type here is read from the first character, and Substring throws on an
                    // empty record.
                    recordType = record.Substring(0, 1);
                    if (recordType == StringTable.StringLookup.Lookup(822))
                    {
                        // A type-822 record resets the result, so any records before it have no
                        // effect on the outcome.
                        result = StringTable.StringLookup.Lookup(474);
                    }
                    else if (recordType == StringTable.StringLookup.Lookup(828))
                    {
                        result = StringTable.StringLookup.Lookup(6300);
                    }
                    else if (recordType == StringTable.StringLookup.Lookup(834))
                    {
                        modeTrait = record.Substring(SharedRsfMcoOqn.Utils.PositionRsfC.ModeTrait(record.Length), 2);
                        discipline = record.Substring(SharedRsfMcoOqn.Utils.PositionRsfC.DisciplinePresta(record.Length), 3);
                        // A matching type-834 record sets 6294 only if no earlier record has set
                        // 6300. For example, [822, 828, matching 834] gives 6300, while [822,
                        // matching 834] gives 6294.
                        if (modeTrait == StringTable.StringLookup.Lookup(9670) && discipline == StringTable.StringLookup.Lookup(19534) && result != StringTable.StringLookup.Lookup(6300))
                        {
                            result = StringTable.StringLookup.Lookup(6294);
                        }
                        else
                        {
                            // A non-matching type-834 record forces 6300, even over an earlier
                            // 6294.
                            result = StringTable.StringLookup.Lookup(6300);
                        }
                    }
                }
            }
            else
            {
                foreach (string record in records)
                {
                    recordType = record.Substring(0, 1);
                    if (recordType == StringTable.StringLookup.Lookup(822))
                    {
                        // As in modeOnly mode, a type-822 record resets the result to 474.
                        result = StringTable.StringLookup.Lookup(474);
                        continue;
                    }
                    else
                    {
                        if (recordType == StringTable.StringLookup.Lookup(828))
                        {
                            // Once 500 is set, it holds for every later type-828 and type-834
                            // record until the next type-822 record resets it.
                            if (result == StringTable.StringLookup.Lookup(500))
                            {
                                continue;
                            }
                            // The act code is five characters at the offset PositionRsfB.CodeActe
                            // gives for this record's length. It is trimmed before the list
                            // lookup, so padding does not prevent a match.
                            codeActe = record.Substring(SharedRsfMcoOqn.Utils.PositionRsfB.CodeActe(record.Length), 5);
                            if (anchorCodes.Contains(codeActe.Trim()))
                            {
                                result = StringTable.StringLookup.Lookup(500);
                            }
                            else if (codeActe.Substring(0, 1) == StringTable.StringLookup.Lookup(50128))
                            {
                                result = StringTable.StringLookup.Lookup(6300);
                            }
                            // If this record set neither 500 nor 6300 and the result was 6294 from
                            // an earlier type-834 record, the result drops back to 474. For
                            // example, [matching 834, plain 828] gives 474.
                            if (result != StringTable.StringLookup.Lookup(6294))
                            {
                                continue;
                            }
                            result = StringTable.StringLookup.Lookup(474);
                            continue;
                        }
                        else if (recordType == StringTable.StringLookup.Lookup(834))
                        {
                            if (result == StringTable.StringLookup.Lookup(500))
                            {
                                continue;
                            }
                            // Type-834 records read their act code, mode and discipline at
                            // PositionRsfC offsets, which differ from the PositionRsfB offset used
                            // for type-828.
                            codeActe = record.Substring(SharedRsfMcoOqn.Utils.PositionRsfC.CodeActe(record.Length), 5);
                            modeTrait = record.Substring(SharedRsfMcoOqn.Utils.PositionRsfC.ModeTrait(record.Length), 2);
                            discipline = record.Substring(SharedRsfMcoOqn.Utils.PositionRsfC.DisciplinePresta(record.Length), 3);
                            // A special code takes priority over the mode and discipline test. A
                            // type-834 record that matches neither test leaves the result
                            // unchanged.
                            if (specialCodes.Contains(codeActe.Trim()))
                            {
                                result = StringTable.StringLookup.Lookup(500);
                            }
                            else if (modeTrait == StringTable.StringLookup.Lookup(9670) && discipline == StringTable.StringLookup.Lookup(19534))
                            {
                                result = StringTable.StringLookup.Lookup(6294);
                            }
                            continue;
                        }
                        else if (recordType == StringTable.StringLookup.Lookup(852) || recordType == StringTable.StringLookup.Lookup(846))
                        {
                            // Records of the types checked against lookups 852 and 846 never
                            // change the result.
                            continue;
                        }
                        else
                        {
                            // Any other record type keeps 500 and 6300 but resets 6294 to 474. So,
                            // of the three values, 6294 is the only one that does not survive
                            // unrelated records.
                            if (result != StringTable.StringLookup.Lookup(500))
                            {
                                if (result != StringTable.StringLookup.Lookup(6300))
                                {
                                    result = StringTable.StringLookup.Lookup(474);
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the nine characters at the PositionRsfA.FinessPmsi offset of the first record
        /// whose first character matches lookup 822.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ExtractFinessNumber(List<string> records)
        {
            foreach (string text in records)
            {
                // Records before the first match are skipped, and any later type-822 records are
                // never read.
                if (text.Substring(0, 1) == StringTable.StringLookup.Lookup(822))
                {
                    return text.Substring(SharedRsfMcoOqn.Utils.PositionRsfA.FinessPmsi(text.Length), 9);
                }
            }
            // An empty list, or one with no type-822 record, gives an empty string and not null.
            return string.Empty;
        }
    }
}
