// Stand-in for the SharedDatexpCarTCellsPatientMcoOqn part, which is nowhere in the tree: the messages and record type the checks and
// loaders in Quatevia use, written as twins of SharedDatexpCarTCellsPatientMcoDgf.
using System.ComponentModel;
using SharedCommon;

namespace SharedDatexpCarTCellsPatientMcoOqn.Messages
{
    public class DatexpCarTCellsPatientMcoOqnRaw : IFichPmsi
    {
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string FinessEpmsi { get; set; }
        public string AnneePeriode { get; set; }
        public string RawData { get; set; }
    }

    public class DatexpCarTCellsPatientMcoOqnPub : IFichPmsi
    {
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string FinessEpmsi { get; set; }
        public string AnneePeriode { get; set; }
        public Domaine.DatexpCarTCellsPatientMcoOqn Data { get; set; }
    }
}

namespace SharedDatexpCarTCellsPatientMcoOqn.Domaine
{
    /// <summary>The whole ';'-separated line, unsplit.</summary>
    [TypeConverter(typeof(DatexpCarTCellsPatientMcoOqnTypeConverter))]
    public class DatexpCarTCellsPatientMcoOqn
    {
        public string CarTCellsPatient { get; set; }
    }

    public class DatexpCarTCellsPatientMcoOqnTypeConverter : Datexp.WholeLineConverter
    {
        protected override object FromLine(string line) => new DatexpCarTCellsPatientMcoOqn { CarTCellsPatient = line };
    }
}
