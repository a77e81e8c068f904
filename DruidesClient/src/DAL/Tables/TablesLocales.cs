// The tables of the two local databases, created when DruidesInfos opens them, from the CREATE
// statements of the services that query them (USMP's is USMPSrv's own; SMUR's, queried and
// created nowhere, comes from SMURSrv's queries and reader).
using DruidesClient.Metier;

namespace DruidesClient.DAL
{
    public static class TablesLocales
    {
        public const string SQL_CREATION_SMUR = "CREATE TABLE IF NOT EXISTS SMUR (Id INTEGER PRIMARY KEY AUTOINCREMENT, Finess TEXT, TypeFichier TEXT, Annee TEXT, Periode TEXT, FinessSMUR TEXT, NbSortiesPrim TEXT, NbSortiesSecond TEXT, NbTIIH TEXT)";
        private const string SQL_CREATION_USMP = "CREATE TABLE IF NOT EXISTS [Tab_USMP] (id INTEGER PRIMARY KEY AUTOINCREMENT, Finess TEXT, TypeFichier TEXT, Annee TEXT, Periode TEXT, CodeUCD TEXT, Montant TEXT)";

        /// <summary>DruidesBD.sqlite</summary>
        public static readonly string[] Druides =
        {
            SqlDruides.TrsmUrls.CREATE_TABLE, Models.ImportOptions.CHAMPS_CREATION, SQL_CREATION_SMUR, SQL_CREATION_USMP,
            ReqSQL_Druides.SQL_CREATION_G54, TbRiaPoxDto.SQL_CREATION_TABLE, Constantes.SQL_CREATION_PCR_TAG, TableInfos.RIHN_Demand_table,
            DruidesConstantes.BDD.TABLE_Perso_RIHN_CREATION_TABLE, DruidesConstantes.KHS_VACCIN_TABLE
        };

        /// <summary>DruidesBD_user.sqlite</summary>
        public static readonly string[] User = { FichierUsers.SQL_CREATION_TABLE, FichierParamRepertoires.SQL_CREATION_TABLE };

        public static GestionBase Creer(GestionBase baseLocale, string[] tables)
        {
            foreach (string table in tables)
                baseLocale.CreationNouvelleTable(table);
            return baseLocale;
        }
    }
}
