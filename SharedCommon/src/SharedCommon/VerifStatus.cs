/*
 * Reports a verification outcome with its identifiers, errors and data lists. Type is a field, not
 * a property, so tools reading only properties will not see it.
 */
using System;
using System.Collections.Generic;

namespace SharedCommon
{
    public partial class VerifStatus : IVerifStatus
    {
        public bool IsItOK { get; set; }
        public string Type;
        public string Id { get; set; }
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public List<Error> Errors { get; set; }
        public List<string> Data { get; set; }
    }
}
