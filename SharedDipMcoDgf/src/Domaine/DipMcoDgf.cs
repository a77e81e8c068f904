// Written from the callers in Quatevia (no source for it in the tree).
using System.ComponentModel;
using SharedDipMcoDgf.Models;

namespace SharedDipMcoDgf.Domaine
{
    /// <summary>Fields of one DipMcoDgf line, as cut by DipMcoDgfTypeConverter.</summary>
    [TypeConverter(typeof(DipMcoDgfTypeConverter))]
    public class DipMcoDgf
    {
        public string Code { get; set; }
        public string Quantite { get; set; }
    }
}
