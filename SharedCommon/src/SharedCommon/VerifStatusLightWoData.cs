/*
 * Verification outcome with a record identifier and errors but no data list, built from a full
 * VerifStatus by an explicit cast.
 */
using System;
using System.Collections.Generic;

namespace SharedCommon
{
    public class VerifStatusLightWoData : IVerifStatus
    {
        public bool IsItOK { get; set; }
        public string Type;
        public string Id { get; set; }
        public string UidRecord { get; set; }
        public List<Error> Errors { get; set; }

        /// <summary>
        /// Copies five members and drops UidTraitement, UidDossier and Data; Errors is the same
        /// list instance, so changes through either object show in both, and a null v throws.
        /// </summary>
        public static explicit operator VerifStatusLightWoData(VerifStatus v)
        {
            return new VerifStatusLightWoData
            {
                IsItOK = v.IsItOK,
                Type = v.Type,
                Id = v.Id,
                UidRecord = v.UidRecord,
                Errors = v.Errors               
            };
        }
    }
}
