// Written from the callers in Quatevia (no source for it in the tree).
using System.ComponentModel;
using SharedAtuMcoDgf.Models;

namespace SharedAtuMcoDgf.Domaine
{
    /// <summary>Fields of one AtuMcoDgf line, as cut by AtuMcoDgfTypeConverter.</summary>
    [TypeConverter(typeof(AtuMcoDgfTypeConverter))]
    public class AtuMcoDgf
    {
        public string DateAdministration { get; set; }
        public string Code { get; set; }
        public string Quantite { get; set; }
        public string PrixUnitaireAchat { get; set; }
        public string Validation { get; set; }
        public string Indication { get; set; }
    }
}
