/*
 * Checks string fields of a record against regular-expression patterns taken from the shared
 * string table, and provides date, code and prefix helpers for the same partial class. Each
 * Controle method tests one value. On a mismatch it appends one Error to the caller's list and
 * returns false, so a caller can run several checks and collect every failure in one list. The
 * date helpers parse fixed-layout strings and return fixed-width text: CalculerAge returns a
 * six-character years-and-days field, and NbJoursEntre2Dates returns a five-character signed day
 * count. NormalizeCode maps a response to a canonical value, and GetCategoryFromPrefix maps an
 * identifier's leading characters to a category string.
 */
using SharedCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using static StringTable.StringLookup;

namespace MsAceLamda.Controls
{
    public partial class Controles
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceCoeffMCO(string coeffMCO, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            //Controle du coefficient MCO
            bool isValid = true;
            // The pattern is looked up on every call. Regex.IsMatch throws ArgumentNullException
            // if coeffMCO is null, so a missing value escapes as an exception instead of being
            // reported as an Error.
            string regex = Lookup(4610);
            if (!Regex.IsMatch(coeffMCO, regex))
            {
                isValid = false;
                // The failure is appended, never replacing earlier entries. Message names the
                // record type, and PlusInfos also echoes the rejected value between fixed table
                // fragments.
                listeMsgErr.Add(new Error()
                {
                    Type = Lookup(1024),
                    Code = codeErreur,
                    Message = Lookup(1050) + typeEnrgt + Lookup(4628),
                    PlusInfos = Lookup(1050) + typeEnrgt + Lookup(4708) + coeffMCO + Lookup(1178)
                });
            }

            return isValid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAcePrixUnit(string prixUnit, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            //Controle du prix unitaire
            bool isValid = true;
            // ControleRsfAceMntRembAMC uses the same table entry, so both fields accept exactly
            // the same format.
            string regex = Lookup(4772);
            if (!Regex.IsMatch(prixUnit, regex))
            {
                isValid = false;
                listeMsgErr.Add(new Error()
                {
                    Type = Lookup(1024),
                    Code = codeErreur,
                    Message = Lookup(1050) + typeEnrgt + Lookup(4790),
                    PlusInfos = Lookup(1050) + typeEnrgt + Lookup(4866) + prixUnit + Lookup(1178)
                });
            }

            return isValid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceMntBaseRemb(string mntBaseRemb, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            //Controle du montant de base du remb
            bool isValid = true;
            // ControleRsfAceMntRembAMO and ControleRsfAceMntTotDep use the same pattern entry, so
            // changing that table value changes all three checks.
            string regex = Lookup(4926);
            if (!Regex.IsMatch(mntBaseRemb, regex))
            {
                isValid = false;
                listeMsgErr.Add(new Error()
                {
                    Type = Lookup(1024),
                    Code = codeErreur,
                    Message = Lookup(1050) + typeEnrgt + Lookup(4944),
                    PlusInfos = Lookup(1050) + typeEnrgt + Lookup(5052) + mntBaseRemb + Lookup(1178)
                });
            }

            return isValid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceTauxPrest(string tauxPrest, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            //Controle du taux de prestation
            bool isValid = true;
            // This pattern entry is not shared with the amount checks. Apart from the pattern,
            // only the message fragments differ from the sibling methods.
            string regex = Lookup(2308);
            if (!Regex.IsMatch(tauxPrest, regex))
            {
                isValid = false;
                listeMsgErr.Add(new Error()
                {
                    Type = Lookup(1024),
                    Code = codeErreur,
                    Message = Lookup(1050) + typeEnrgt + Lookup(5144),
                    PlusInfos = Lookup(1050) + typeEnrgt + Lookup(5256) + tauxPrest + Lookup(1178)
                });
            }

            return isValid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceMntRembAMO(string mntRembAMO, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            //Controle du montant du remb AMO
            bool isValid = true;
            string regex = Lookup(4926);
            if (!Regex.IsMatch(mntRembAMO, regex))
            {
                isValid = false;
                listeMsgErr.Add(new Error()
                {
                    Type = Lookup(1024),
                    Code = codeErreur,
                    Message = Lookup(1050) + typeEnrgt + Lookup(5352),
                    PlusInfos = Lookup(1050) + typeEnrgt + Lookup(5482) + mntRembAMO + Lookup(1178)
                });
            }

            return isValid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceMntTotDep(string mntTotDep, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            //Controle du montant total du dépassement
            bool isValid = true;
            string regex = Lookup(4926);
            if (!Regex.IsMatch(mntTotDep, regex))
            {
                isValid = false;
                listeMsgErr.Add(new Error()
                {
                    Type = Lookup(1024),
                    Code = codeErreur,
                    Message = Lookup(1050) + typeEnrgt + Lookup(5596),
                    PlusInfos = Lookup(1050) + typeEnrgt + Lookup(5812) + mntTotDep + Lookup(1178)
                });
            }

            return isValid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ControleRsfAceMntRembAMC(string mntRembAMC, string typeEnrgt, string codeErreur, List<Error> listeMsgErr)
        {
            //Controle du montant du remb par l'AMC
            bool isValid = true;
            string regex = Lookup(4772);
            if (!Regex.IsMatch(mntRembAMC, regex))
            {
                isValid = false;
                // The pattern and Type match those of the unit-price check, so only the Message
                // and PlusInfos fragments tell the two errors apart.
                listeMsgErr.Add(new Error()
                {
                    Type = Lookup(1024),
                    Code = codeErreur,
                    Message = Lookup(1050) + typeEnrgt + Lookup(6012),
                    PlusInfos = Lookup(1050) + typeEnrgt + Lookup(6156) + mntRembAMC + Lookup(1178)
                });
            }

            return isValid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string CalculerAge(string dateDebut, string dateFin)
        {
            string Nbr = string.Empty;

            try
            {
                // Both inputs are read by position as ddMMyyyy. dateFin becomes sDate and
                // dateDebut becomes eDate, so the result counts from dateFin up to dateDebut.
                DateTime sDate = new DateTime(Convert.ToInt32(dateFin.Substring(4, 4)), Convert.ToInt32(dateFin.Substring(2, 2)), Convert.ToInt32(dateFin.Substring(0, 2)));
                DateTime eDate = new DateTime(Convert.ToInt32(dateDebut.Substring(4, 4)), Convert.ToInt32(dateDebut.Substring(2, 2)), Convert.ToInt32(dateDebut.Substring(0, 2)));

                int NbYear = eDate.Year - sDate.Year;
                // One year is dropped when dateDebut's month and day fall before dateFin's, which
                // yields completed years. For example, dateFin 15031990 and dateDebut 10062025
                // give 2025-1990=35, and June is not before March, so the result is 035000.
                if (eDate.Month < sDate.Month || (eDate.Month == sDate.Month && eDate.Day < sDate.Day))
                {
                    NbYear--;
                }

                // More than 999 years cannot fit in three digits, so the years part is replaced by
                // the table fragment and the days part stays 000.
                if (NbYear > 999)
                {
                    Nbr = Lookup(6284) + string.Empty.PadLeft(3, '0');
                }
                else
                {
                    if(NbYear < 0)
                    {
                        // A dateDebut earlier than dateFin yields all zeros.
                        Nbr = string.Empty.PadLeft(6, '0');
                    }
                    else if (NbYear > 0)
                    {
                        // Whole years fill the first three characters, and the days part is fixed
                        // at 000.
                        Nbr = NbYear.ToString().PadLeft(3, '0') + string.Empty.PadLeft(3, '0');
                    }
                    else
                    {
                        // Under one full year, days are counted instead, and Duration makes the
                        // count positive. For example, dateFin 01012020 and dateDebut 15032020
                        // give 74 days, so the result is 000074.
                        TimeSpan diff = sDate.Subtract(eDate);
                        if(diff.Duration().TotalDays > 999)
                        {
                            Nbr = string.Empty.PadLeft(3, '0') + Lookup(6284);
                        }
                        else
                        {
                            // Both dates are built at midnight, so TotalDays has no fraction and
                            // ToString yields plain digits.
                            Nbr = string.Empty.PadLeft(3, '0') + diff.Duration().TotalDays.ToString().PadLeft(3, '0');
                        }
                        
                    }
                }
            }
            catch
            {
                // Any failure lands here and gives 000000 rather than throwing: a null or short
                // string, non-numeric text, or an invalid day or month.
                Nbr = string.Empty.PadLeft(6, '0');
            }

            return Nbr;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string NbJoursEntre2Dates(string date1, string date2)
        {
            // Five spaces are returned when either date fails to parse.
            string Nbr = "".PadLeft(5);

            // Both strings must match the table's format exactly under the invariant culture. The
            // && operator skips parsing date2 once date1 fails.
            if (DateTime.TryParseExact(date1, Lookup(480), System.Globalization.CultureInfo.InvariantCulture,System.Globalization.DateTimeStyles.None, out var d1) &&
                DateTime.TryParseExact(date2, Lookup(480), System.Globalization.CultureInfo.InvariantCulture,System.Globalization.DateTimeStyles.None, out var d2))
            {
                // The difference is signed and is positive when date2 is after date1.
                TimeSpan diff = d2 - d1;
                int count = 0;
                // The value is clamped to the range -9999 to 99999 so the text never exceeds five
                // characters. For example, date2 ten days after date1 gives "   10".
                if (diff.Days < -9999) { count = -9999; }
                else if (diff.Days > 99999) { count = 99999; }
                else { count = diff.Days; }
                Nbr = count.ToString().PadLeft(5);
            }

            return Nbr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string NormalizeCode(string reponse, string dNamRep)
        {
            string infoxml = reponse;
            try
            {
                // A response already equal to one of three canonical values is returned unchanged,
                // without any case folding.
                if (!(reponse == Lookup(500) || reponse == Lookup(6294) || reponse == Lookup(6300)))
                {
                    // Any other value is compared upper-cased against two recognised forms, and
                    // anything else is replaced by dNamRep.
                    if (!(reponse.ToUpper() == Lookup(852) || reponse.ToUpper() == Lookup(6306)))
                    {
                        infoxml = dNamRep;
                    }
                    else if (reponse.ToUpper() == Lookup(852))
                    {
                        // The first recognised form maps to the first canonical value.
                        infoxml = Lookup(500);
                    }
                    else
                    {
                        // The second recognised form maps to the second canonical value.
                        infoxml = Lookup(6294);
                    }

                }

                return infoxml;
            }
            catch (Exception ex)
            {
                // A null reponse gets past the equality tests and throws at ToUpper. The new
                // exception carries the table message and the caught exception's InnerException,
                // not the caught exception itself.
                throw new Exception(Lookup(6312) + Environment.NewLine, ex.InnerException);
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetCategoryFromPrefix(string finessEtab)
        {
            // Prefixes are tested from top to bottom and the first match returns. If one prefix
            // began with another, whichever was tested earlier would win.
            if (finessEtab.StartsWith(Lookup(6372)) || finessEtab.StartsWith(Lookup(6382)))
            {
                return Lookup(6392);
            }
            if (finessEtab.StartsWith(Lookup(6406)) || finessEtab.StartsWith(Lookup(6416)))
            {
                return Lookup(6426);
            }
            if (finessEtab.StartsWith(Lookup(6440)))
            {
                return Lookup(6450);
            }
            if (finessEtab.StartsWith(Lookup(6464)))
            {
                return Lookup(6474);
            }
            if (finessEtab.StartsWith(Lookup(6488)))
            {
                return Lookup(6498);
            }
            if (finessEtab.StartsWith(Lookup(6512)))
            {
                return Lookup(6522);
            }
            if (finessEtab.StartsWith(Lookup(6536)))
            {
                return Lookup(6546);
            }
            if (finessEtab.StartsWith(Lookup(6560)))
            {
                return Lookup(6570);
            }
            if (finessEtab.StartsWith(Lookup(6584)))
            {
                return Lookup(6594);
            }
            if (finessEtab.StartsWith(Lookup(6608)))
            {
                return Lookup(6618);
            }
            if (finessEtab.StartsWith(Lookup(6632)))
            {
                return Lookup(6642);
            }
            // This prefix and the next two map to the same category value.
            if (finessEtab.StartsWith(Lookup(6656)))
            {
                return Lookup(6664);
            }
            if (finessEtab.StartsWith(Lookup(6678)))
            {
                return Lookup(6664);
            }
            if (finessEtab.StartsWith(Lookup(6686)))
            {
                return Lookup(6664);
            }
            // When no prefix matches, the first two characters plus a table fragment form the
            // result. A non-null input shorter than two characters throws
            // ArgumentOutOfRangeException here, and a null input throws earlier at the first
            // StartsWith.
            return finessEtab.Substring(0, 2) + Lookup(6284);
        }
    }
}
