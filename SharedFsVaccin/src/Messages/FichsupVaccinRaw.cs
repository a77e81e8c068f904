// Written for the build: the raw vaccination fichsup line as the processes submit it.
using SharedCommon;

namespace SharedFsVaccin.Messages
{
    public class FichsupVaccinRaw : IFichPmsi
    {
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string AnneePeriode { get; set; }
        public string RawData { get; set; }
    }
}
