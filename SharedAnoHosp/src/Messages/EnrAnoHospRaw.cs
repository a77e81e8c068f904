/*
 * Carries one record as a plain property bag: identifiers for the processing run, file and record,
 * an establishment code, stay and birth dates, sex, two fingerprint strings, a format and the
 * unparsed text.
 */
using System;
using SharedCommon;

namespace SharedAnoHosp.Messages
{
    /// <summary>
    /// Only auto-properties, so nothing is checked or derived here, and any value, including null
    /// or empty strings, is accepted as given.
    /// </summary>
    public class EnrAnoHospRaw : IFichPmsi
    {
        public string             Id                                { get; set; }
        public string             UidTraitement                     { get; set; }
        public string             UidDossier                        { get; set; }
        public string             UidRecord                         { get; set; }
        public string             FinessEpmsi                       { get; set; }
        /// <summary>
        /// These dates are non-nullable, so an unset date reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime           DateEntree                        { get; set; }
        public DateTime           DateSortie                        { get; set; }
        public DateTime           DateNaissance                     { get; set; }
        public string             Sexe                              { get; set; }
        public string             EmpreinteNumNoAdmin               { get; set; }
        public string             EmpreinteNumFinessAnneeSejNoRss   { get; set; }
        public string             Format                            { get; set; }
        public string             RawData                           { get; set; }
    }
}
