/*
 * Holds one record cut from a fixed-width text line; its converter attribute lets TypeDescriptor
 * build it from that string.
 */
using System.ComponentModel;
using SharedFsMonkeyPox.Models;

namespace SharedFsMonkeyPox.Domaine
{
    [TypeConverter(typeof(MonkeyPoxMcoDgfTypeConverter))]
    public class MonkeyPoxMcoDgf
    {
        public string? FinessEpmsi { get; set; }
        public string? Prestation { get; set; }
        public string? Periode { get; set; }
        public string? NbPrestation { get; set; }
    }
}
