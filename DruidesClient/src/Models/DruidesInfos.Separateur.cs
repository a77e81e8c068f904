// Written from its caller (ucMcoFichsup.ExportSousCategorie): the line separator of the inventory messages kept with the
// transmission URLs (RapportSrv.CreerMsgInventaireTransmis ends each line with Environment.NewLine).
namespace DruidesClient.Models
{
    public partial class DruidesInfos
    {
        public static string separateurSysChaine => System.Environment.NewLine;
    }
}
