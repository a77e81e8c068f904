// Written for the build: one parsed vaccination fichsup line, as the vaccination controls read it.
using System.ComponentModel;
using SharedFsVaccin.Models;

namespace SharedFsVaccin.Domaine
{
    [TypeConverter(typeof(VaccinMcoDgfTypeConverter))]
    public class VaccinMcoDgf
    {
        public string FinessEpmsi { get; set; }
        public string Prestation { get; set; }
        public string Periode { get; set; }
        public string NbPrestation { get; set; }
    }
}
