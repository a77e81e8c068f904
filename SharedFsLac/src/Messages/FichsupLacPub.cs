/*
 * Message carrying one record already converted to LacMcoDgf, with processing, folder, record and
 * period identifiers.
 */
using System.Diagnostics.CodeAnalysis;
using SharedCommon;

using SharedFsLac.Domaine;

namespace SharedFsLac.Messages
{
    public class FichsupLacPub : IFichPmsi
    {
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string IdPeriode { get; set; }
        public LacMcoDgf Data { get; set; }
    }
}
