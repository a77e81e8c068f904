// Written from the callers in Quatevia (no source for it in the tree).
using System.ComponentModel;
using SharedDmiMcoDgf.Models;

namespace SharedDmiMcoDgf.Domaine
{
    /// <summary>Fields of one DmiMcoDgf line, as cut by DmiMcoDgfTypeConverter.</summary>
    [TypeConverter(typeof(DmiMcoDgfTypeConverter))]
    public class DmiMcoDgf
    {
        public string DatePose { get; set; }
        public string Code { get; set; }
        public string Quantite { get; set; }
        public string PrixUnitaireAchat { get; set; }
    }
}
