// The rest of AnoHospSrv, written from its SQL builders and readers: the anonymisation table of
// DruidesBD.sqlite (columns read back in the order Id, NumAdminSej, LigneComplete).
namespace DruidesClient.Services
{
    public partial class AnoHospSrv
    {
        private const string NOM_TABLE = "MCO_ANOHOSP";
        private const string NOM_CHAMP_ID = "Id";
        private const string NOM_DATA_NUMADMINSEJ = "NumAdminSej";
        private const string LISTE_DE_TOUS_CHAMPS = NOM_DATA_NUMADMINSEJ + ",LigneComplete";
        private const string SQL_CREATION_TABLE = "CREATE TABLE IF NOT EXISTS " + NOM_TABLE + " (Id INTEGER PRIMARY KEY AUTOINCREMENT, NumAdminSej TEXT, LigneComplete TEXT)";
        private const string SQL_SELECT_SEQUENCE = "SELECT MAX(Id) FROM " + NOM_TABLE;
        private const string SQL_DELETE_TOUT = "DELETE FROM " + NOM_TABLE;

        /// <summary>Valeur de Id d'un enregistrement pas encore en base.</summary>
        private enum TypeEnregistrement
        {
            INSERT = -1
        }
    }
}
