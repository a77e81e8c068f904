/*
 * Carries a successful result's type, the three processing, file and record identifiers, and its
 * data payload as strings.
 */
using System;

namespace SharedCommon
{
    public class OkDataMsg
    {
        public string Type { get; set; }
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string Data { get; set; }
    }
}
