// Written from its caller (ucMcoFichsupOqn.RefreshEtatsTransmissions): forgets the report files shown, before they are looked up again.
namespace DruidesClient.UI.UC
{
    public partial class ucEtatTransmission
    {
        public void ViderControlRapports()
        {
            FichierRapportGlobal = null;
            FichierRapportDetailCsv = null;
        }
    }
}
