/*
 * Validates one record's administration date, code, quantity, unit price, validation and
 * indication fields, then builds a fixed-layout output line from them when the checks that gate it
 * pass. The caller sets Data (the parsed fields plus stay dates and identifiers) and Rawdata
 * before calling Run. Run reads the shared cache to map the code to a reference entry, and that
 * entry's Ucd13 goes into the output. Every failed check appends an Error. The returned
 * VerifStatus carries either the rebuilt line or, on failure, the raw input line unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CacheManager.Core;
using SharedCommon;
using SharedMedCancerMcoOqn.Messages;

namespace MsMedCancerMcoOqn.Controls
{
    public class Controles
    {
        /// <summary>
        /// Shared cache used for code lookups; Run only reads from it, under a region name taken
        /// from the string table.
        /// </summary>
        private readonly ICacheManager<object> cache;
        private FichCompMedCancerMcoOqnPub data;

        public FichCompMedCancerMcoOqnPub Data
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// Original unparsed record; Run uses only its RawData, and only when it returns a failed
        /// status.
        /// </summary>
        private FichCompMedCancerMcoOqnRaw rawdata;

        public FichCompMedCancerMcoOqnRaw Rawdata
        {
            get { return rawdata; }
            set { rawdata = value; }
        }

        public Controles(ICacheManager<object> cache)
        {
            this.cache = cache;
        }

        /// <summary>
        /// Runs every check in order without stopping at the first failure, so the returned list
        /// holds all errors found. No step awaits real work, so the task completes synchronously.
        /// </summary>
        public async Task<VerifStatus> Run()
        {
            var errors = new List<Error>();
            // Cleared by every failed check except the indication and stay-range checks; it
            // decides which of the two results is returned.
            bool IsItOK = true;
            // Cleared only by a bad code length or a cache miss. When false, the cache lookup is
            // skipped, so only 7- or 13-character codes are ever looked up.
            bool IsItOKForSquelette = true;
            Domaine.RefMedCancerMcoOqn Value = null;
            DateTime DateAdministration;
            string Ucd13 = string.Empty;

            // Date  doit être valide
            if (!DateTime.TryParseExact(Data.Data.DateAdministration, StringTable.StringLookup.Lookup(480), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateAdministration))
            {
                // On failure DateAdministration keeps its default value, and clearing IsItOK here
                // stops the later range check and output from using it.
                IsItOK = false;
                errors.Add(new Error {
                    Type = StringTable.StringLookup.Lookup(86826),
                    Code = StringTable.StringLookup.Lookup(71902),
                    Message = StringTable.StringLookup.Lookup(78716),
                    PlusInfos = StringTable.StringLookup.Lookup(78832) + Data.Data.DateAdministration + StringTable.StringLookup.Lookup(75644)
                });
            }
            // Code doit être 7 ou 13 
            if (Data.Data.Code.Length != 7 && Data.Data.Code.Length != 13)
            {
                IsItOK = false;
                IsItOKForSquelette = false;
                errors.Add(new Error {
                    Type = StringTable.StringLookup.Lookup(86826),
                    Code = StringTable.StringLookup.Lookup(72242),
                    Message = StringTable.StringLookup.Lookup(78882),
                    PlusInfos = StringTable.StringLookup.Lookup(78994) + Data.Data.Code + StringTable.StringLookup.Lookup(79018)
                });
            }
            if (IsItOKForSquelette)
            {
                // A miss yields null. An entry of another type would make the cast throw
                // InvalidCastException.
                Value = (Domaine.RefMedCancerMcoOqn)cache.Get(Data.Data.Code, StringTable.StringLookup.Lookup(69356));

                if(Value==null)
                {
                    Ucd13 = string.Empty;
                    IsItOK = false;
                    IsItOKForSquelette = false;
                    errors.Add(new Error {
                        Type = StringTable.StringLookup.Lookup(86826),
                        Code = StringTable.StringLookup.Lookup(72458),
                        Message = StringTable.StringLookup.Lookup(79116),
                        PlusInfos = StringTable.StringLookup.Lookup(78994) + Data.Data.Code + StringTable.StringLookup.Lookup(75896)
                    });
                }
                else
                {
                    // Reached only when the lookup found an entry, so a successful result always
                    // takes Ucd13 from the cache and never uses the empty default.
                    Ucd13 = Value.Ucd13;

                }
            }
            // Quantity and unit price are matched against the same looked-up pattern and copied
            // verbatim into the output, so their text sets their width there.
            if (!Regex.IsMatch(Data.Data.Quantite, StringTable.StringLookup.Lookup(78206)))
            {
                IsItOK = false;
                errors.Add(new Error {
                    Type = StringTable.StringLookup.Lookup(86826),
                    Code = StringTable.StringLookup.Lookup(72570),
                    Message = StringTable.StringLookup.Lookup(79410),
                    PlusInfos = StringTable.StringLookup.Lookup(79522) + Data.Data.Quantite + StringTable.StringLookup.Lookup(76386)
                });
            }
            if (!Regex.IsMatch(Data.Data.PrixUnitaireAchat, StringTable.StringLookup.Lookup(78206)))
            {
                IsItOK = false;
                errors.Add(new Error {
                    Type = StringTable.StringLookup.Lookup(86826),
                    Code = StringTable.StringLookup.Lookup(72754),
                    Message = StringTable.StringLookup.Lookup(79564),
                    PlusInfos = StringTable.StringLookup.Lookup(79736) + Data.Data.PrixUnitaireAchat + StringTable.StringLookup.Lookup(76386)
                });
            }

            if (!Regex.IsMatch(Data.Data.Validation, StringTable.StringLookup.Lookup(79838)))
            {
                IsItOK = false;
                errors.Add(new Error {
                    Type = StringTable.StringLookup.Lookup(86826),
                    Code = StringTable.StringLookup.Lookup(73048),
                    Message = StringTable.StringLookup.Lookup(79856),
                    PlusInfos = StringTable.StringLookup.Lookup(80112) + Data.Data.Validation + StringTable.StringLookup.Lookup(80284)
                });
            }

            // An indication mismatch is recorded as an error but leaves IsItOK unchanged, so the
            // output line can still be built with this value.
            if (!Regex.IsMatch(Data.Data.Indication, StringTable.StringLookup.Lookup(81104)))
            {
                errors.Add(new Error {
                    Type = StringTable.StringLookup.Lookup(86826),
                    Code = StringTable.StringLookup.Lookup(74560),
                    Message = StringTable.StringLookup.Lookup(81130),
                    PlusInfos = StringTable.StringLookup.Lookup(80694) + Data.Data.Indication + StringTable.StringLookup.Lookup(75794)
                });
            }

            // La date d'administration doit être entre les deux dates du séjour
            if (IsItOK)
            {
                // Compares calendar days only, so any time of day is ignored. A date outside the
                // stay adds an error without clearing IsItOK.
                if (DateAdministration.Date < Data.DateEntree.Date || DateAdministration.Date > Data.DateSortie.Date)
                {
                    errors.Add(new Error {
                        Type = StringTable.StringLookup.Lookup(86826),
                        Code = StringTable.StringLookup.Lookup(74794),
                        Message = StringTable.StringLookup.Lookup(80884),
                        PlusInfos = StringTable.StringLookup.Lookup(78832) + Data.Data.DateAdministration + StringTable.StringLookup.Lookup(76626) + Data.DateEntree.ToString(StringTable.StringLookup.Lookup(72920)) + StringTable.StringLookup.Lookup(76704) + Data.DateSortie.ToString(StringTable.StringLookup.Lookup(72920)) + StringTable.StringLookup.Lookup(76764)
                    });
                }
            }
            if (IsItOK)
            {
                // Fields are joined with no separators: 8 spaces, the looked-up code zero-padded
                // to 6, Ucd13, quantity, price, month as 2 digits, year as 4, the day count since
                // entry clamped to 0..9999 and padded to 4, validation, the looked-up code again,
                // indication and 18 spaces. For example, an administration 3 days after entry
                // gives 0003, and one before entry gives 0000; that case can reach here because
                // the range check does not fail the record.
                return await Task.FromResult(new VerifStatus
                {
                    IsItOK = IsItOK
                    , Type = StringTable.StringLookup.Lookup(86826)
                    , Id = Data.Id
                    , UidTraitement = Data.UidTraitement
                    , UidDossier = Data.UidDossier
                    , UidRecord = Data.UidRecord
                    , Errors = errors
                    , Data = new List<string> {
                        string.Concat(new[] {
                            string.Empty.PadLeft(8)
                            , StringTable.StringLookup.Lookup(500).PadLeft(6, '0')
                            , Ucd13
                            , Data.Data.Quantite
                            , Data.Data.PrixUnitaireAchat
                            , DateAdministration.Month.ToString().PadLeft(2, '0')
                            , DateAdministration.Year.ToString().PadLeft(4, '0')
                            , Math.Min(Math.Max((DateAdministration - Data.DateEntree).Days, 0), 9999).ToString().PadLeft(4, '0')
                            , Data.Data.Validation
                            , StringTable.StringLookup.Lookup(500)
                            , Data.Data.Indication
                            , string.Empty.PadLeft(18)
                        })
                    }
                }).ConfigureAwait(false);
            }
            // Any check that cleared IsItOK lands here, returning the errors with the raw input
            // line so it is passed on unchanged.
            return await Task.FromResult(new VerifStatus
            {
                IsItOK = IsItOK
                , Type = StringTable.StringLookup.Lookup(86826)
                , Id = Data.Id
                , UidTraitement = Data.UidTraitement
                , UidDossier = Data.UidDossier
                , UidRecord = Data.UidRecord
                , Errors = errors
                , Data = new List<string> {
                    Rawdata.RawData
                }
            }).ConfigureAwait(false);

        }
    }
}
