// Written for the build: the parsed vaccination fichsup message the controls check.
using SharedCommon;
using SharedFsVaccin.Domaine;

namespace SharedFsVaccin.Messages
{
    public class FichsupVaccinPub : IFichPmsi
    {
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public VaccinMcoDgf Data { get; set; }
    }
}
