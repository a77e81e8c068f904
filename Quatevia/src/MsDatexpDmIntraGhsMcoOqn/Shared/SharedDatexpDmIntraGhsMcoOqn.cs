// Stand-in for the SharedDatexpDmIntraGhsMcoOqn part, which is nowhere in the tree: the messages and record type the checks and
// loaders in Quatevia use, written as twins of the other SharedDatexp*McoDgf parts.
using System.ComponentModel;
using SharedCommon;

namespace SharedDatexpDmIntraGhsMcoOqn.Messages
{
    public class DatexpDmIntraGhsMcoOqnRaw : IFichPmsi
    {
        public string Id { get; set; }
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string FinessEpmsi { get; set; }
        public string AnneePeriode { get; set; }
        public string RawData { get; set; }
    }

    public class DatexpDmIntraGhsMcoOqnPub : IFichPmsi
    {
        public string Id { get; set; }
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string FinessEpmsi { get; set; }
        public string AnneePeriode { get; set; }
        public Domaine.DatexpDmIntraGhsMcoOqn Data { get; set; }
    }
}

namespace SharedDatexpDmIntraGhsMcoOqn.Domaine
{
    /// <summary>The whole ';'-separated line, unsplit.</summary>
    [TypeConverter(typeof(DatexpDmIntraGhsMcoOqnTypeConverter))]
    public class DatexpDmIntraGhsMcoOqn
    {
        public string DmIntraGhs { get; set; }
    }

    public class DatexpDmIntraGhsMcoOqnTypeConverter : Datexp.WholeLineConverter
    {
        protected override object FromLine(string line) => new DatexpDmIntraGhsMcoOqn { DmIntraGhs = line };
    }
}
