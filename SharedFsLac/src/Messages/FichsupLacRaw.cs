/*
 * Message carrying one unparsed record line as RawData, with processing, folder, record and period
 * identifiers.
 */
using System.Diagnostics.CodeAnalysis;
using SharedCommon;

namespace SharedFsLac.Messages
{
    public class FichsupLacRaw : IFichPmsi
    {
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string RawData { get; set; } // Enregistrement issu du fichier
        public string IdPeriode { get; set; }
    }
}
