// Stand-in (written from the callers in ApiTransmissions.Services.DruidesEPmsi): the platform's
// JSON answers and the local list of expected archives (autorarchinfos.json).
using System.Collections.Generic;

namespace ApiTransmissions.Models
{
    /// <summary>One expected archive type, valid from PeriodDebut to PeriodFin (year*100+period).</summary>
    public class AutoArchInfos
    {
        public string Code;
        public string CodeEPmsi;
        public string Libelle;
        public string Tag;
        public int PeriodDebut;
        public int PeriodFin;
    }

    /// <summary>Archive code the platform expects for the period.</summary>
    public class TransmitState
    {
        public string code;
    }

    public class LofTransmitState
    {
        public List<TransmitState> list;
    }

    /// <summary>State of one archive of the facility on the platform.</summary>
    public class ArchiveState
    {
        public string archiveFileState;
        public string archiveFileTypeSigle;
        public string archiveFileTypeLibelle;
        public string lastTransmissionTime;
        public string DruidesTransmissionId;
    }

    public class LofArchiveState
    {
        public List<ArchiveState> archiveStatesList;
    }
}
