// The rest of ImportFichierSrv, written from its SQL builders and readers: the ImportFichier
// table of DruidesBD.sqlite (columns read back in the order Id, CleFichier, NomFichier, Coche,
// with CategorieImportFic, the column the migration check reads).
namespace DruidesClient.Services
{
    public partial class ImportFichierSrv
    {
        private const string NOM_TABLE = "ImportFichier";
        private const string NOM_CHAMP_ID = "Id";
        private const string NOM_CHAMP_KEY = "CleFichier";
        private const string NOM_DATA_NAME = "NomFichier";
        private const string NOM_DATA_COCHE = "Coche";
        private const string LISTE_DE_TOUS_CHAMPS = NOM_CHAMP_ID + "," + NOM_CHAMP_KEY + "," + NOM_DATA_NAME + "," + NOM_DATA_COCHE;
        private const string SQL_CREATION_TABLE = "CREATE TABLE IF NOT EXISTS " + NOM_TABLE + " (Id INTEGER PRIMARY KEY AUTOINCREMENT, CleFichier TEXT, NomFichier TEXT, Coche INTEGER, CategorieImportFic TEXT)";
        private const string SQL_SELECT_SEQUENCE = "SELECT MAX(Id) FROM " + NOM_TABLE;
        private const string SQL_DELETE_TOUT = "DELETE FROM " + NOM_TABLE;
    }
}
