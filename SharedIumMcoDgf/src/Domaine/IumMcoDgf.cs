// Written for the build: one parsed IUM (DGF) line, as the IUM controls read it.
using System.ComponentModel;
using SharedIumMcoDgf.Models;

namespace SharedIumMcoDgf.Domaine
{
    [TypeConverter(typeof(IumMcoDgfTypeConverter))]
    public class IumMcoDgf
    {
        public string NumUM { get; set; }
        public string FinessGeo { get; set; }
        public string TypeAutorisation { get; set; }
        public string DateEffet { get; set; }
        public string NbLits { get; set; }
        public string ModeHospit { get; set; }
    }
}
