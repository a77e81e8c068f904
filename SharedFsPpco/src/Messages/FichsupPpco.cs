/*
 * Message shapes for one record: FichsupPpcoRaw carries the unparsed line in RawData, and
 * FichsupPpcoPub carries the parsed PpcoMcoDgf in Data.
 */
using SharedFsPpco.Domaine;
using SharedCommon;

namespace SharedFsPpco.Messages
{
    public class FichsupPpcoPub : IFichPmsi
    {
        /// <summary>
        /// Same identifier properties as FichsupPpcoRaw below.
        /// </summary>
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string IdPeriode { get; set; }
        public PpcoMcoDgf Data { get; set; }
    }

    public class FichsupPpcoRaw : IFichPmsi
    {
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string RawData { get; set; }
        public string IdPeriode { get; set; }
    }
}
