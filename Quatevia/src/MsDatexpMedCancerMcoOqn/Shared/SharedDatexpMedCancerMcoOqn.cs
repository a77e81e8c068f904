// Stand-in for the SharedDatexpMedCancerMcoOqn part, which is nowhere in the tree: the messages and record type the checks and
// loaders in Quatevia use, written as twins of SharedDatexpMedCancerMcoDgf.
using System.ComponentModel;
using SharedCommon;

namespace SharedDatexpMedCancerMcoOqn.Messages
{
    public class DatexpMedCancerMcoOqnRaw : IFichPmsi
    {
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string FinessEpmsi { get; set; }
        public string AnneePeriode { get; set; }
        public string RawData { get; set; }
    }

    public class DatexpMedCancerMcoOqnPub : IFichPmsi
    {
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string FinessEpmsi { get; set; }
        public string AnneePeriode { get; set; }
        public Domaine.DatexpMedCancerMcoOqn Data { get; set; }
    }
}

namespace SharedDatexpMedCancerMcoOqn.Domaine
{
    /// <summary>The whole ';'-separated line, unsplit.</summary>
    [TypeConverter(typeof(DatexpMedCancerMcoOqnTypeConverter))]
    public class DatexpMedCancerMcoOqn
    {
        public string MedCancer { get; set; }
    }

    public class DatexpMedCancerMcoOqnTypeConverter : Datexp.WholeLineConverter
    {
        protected override object FromLine(string line) => new DatexpMedCancerMcoOqn { MedCancer = line };
    }
}
