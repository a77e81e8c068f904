// Stand-in for the SharedDatexpDmIntraGhsMcoDgf part, which is nowhere in the tree: the messages and record type the checks and
// loaders in Quatevia use, written as twins of the other SharedDatexp*McoDgf parts.
using System.ComponentModel;
using SharedCommon;

namespace SharedDatexpDmIntraGhsMcoDgf.Messages
{
    public class DatexpDmIntraGhsMcoDgfRaw : IFichPmsi
    {
        public string Id { get; set; }
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string FinessEpmsi { get; set; }
        public string AnneePeriode { get; set; }
        public string RawData { get; set; }
    }

    public class DatexpDmIntraGhsMcoDgfPub : IFichPmsi
    {
        public string Id { get; set; }
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string FinessEpmsi { get; set; }
        public string AnneePeriode { get; set; }
        public Domaine.DatexpDmIntraGhsMcoDgf Data { get; set; }
    }
}

namespace SharedDatexpDmIntraGhsMcoDgf.Domaine
{
    /// <summary>The whole ';'-separated line, unsplit.</summary>
    [TypeConverter(typeof(DatexpDmIntraGhsMcoDgfTypeConverter))]
    public class DatexpDmIntraGhsMcoDgf
    {
        public string DmIntraGhs { get; set; }
    }

    public class DatexpDmIntraGhsMcoDgfTypeConverter : Datexp.WholeLineConverter
    {
        protected override object FromLine(string line) => new DatexpDmIntraGhsMcoDgf { DmIntraGhs = line };
    }
}
