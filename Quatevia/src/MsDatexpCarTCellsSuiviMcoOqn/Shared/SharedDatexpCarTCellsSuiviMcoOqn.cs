// Stand-in for the SharedDatexpCarTCellsSuiviMcoOqn part, which is nowhere in the tree: the messages and record type the checks and
// loaders in Quatevia use, written as twins of SharedDatexpCarTCellsSuiviMcoDgf.
using System.ComponentModel;
using SharedCommon;

namespace SharedDatexpCarTCellsSuiviMcoOqn.Messages
{
    public class DatexpCarTCellsSuiviMcoOqnRaw : IFichPmsi
    {
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string FinessEpmsi { get; set; }
        public string AnneePeriode { get; set; }
        public string RawData { get; set; }
    }

    public class DatexpCarTCellsSuiviMcoOqnPub : IFichPmsi
    {
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string FinessEpmsi { get; set; }
        public string AnneePeriode { get; set; }
        public Domaine.DatexpCarTCellsSuiviMcoOqn Data { get; set; }
    }
}

namespace SharedDatexpCarTCellsSuiviMcoOqn.Domaine
{
    /// <summary>The whole ';'-separated line, unsplit.</summary>
    [TypeConverter(typeof(DatexpCarTCellsSuiviMcoOqnTypeConverter))]
    public class DatexpCarTCellsSuiviMcoOqn
    {
        public string CarTCellsSuivi { get; set; }
    }

    public class DatexpCarTCellsSuiviMcoOqnTypeConverter : Datexp.WholeLineConverter
    {
        protected override object FromLine(string line) => new DatexpCarTCellsSuiviMcoOqn { CarTCellsSuivi = line };
    }
}
