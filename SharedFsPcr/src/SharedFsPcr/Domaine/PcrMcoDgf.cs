// Written for the build: the parsed PCR fichsup record, as the PCR controls read it.
using System.ComponentModel;
using SharedFsPcr.Models;

namespace SharedFsPcr.Domaine
{
    [TypeConverter(typeof(PcrMcoDgfTypeConverter))]
    public class PcrMcoDgf
    {
        public string FinessEpmsi { get; set; }
        /// <summary>Unit indicator (1 char), act code (7 chars), act type (1 char).</summary>
        public string TypActPerExec { get; set; }
        public string NbAct { get; set; }
    }
}
