// Written from its callers (TransmissionUrlSrv): the transmission URLs table of DruidesBD.sqlite,
// its parameter names, queries and error prefixes. Columns are read back in the order Id, Finess,
// Annee, Periode, Champ, Categorie, SousCategorie, FinessData, Dialyse, HatUid, Url,
// MsgInventaireTrans, DateHeureGene.
namespace DruidesClient.DAL
{
    public static class NomTables
    {
        public const string TRANSMISSION_URLS = "TRANSMISSION_URLS";
    }

    /// <summary>Noms des paramètres SQL (préfixés de @ par GestionBase).</summary>
    public static class ChampsFormat
    {
        public const string Id = "Id";
        public const string NumFiness = "Finess";
        public const string Annee = "Annee";
        public const string Periode = "Periode";
        public const string Formatage = "Champ";
        public const string Categorie = "Categorie";
        public const string SousCategorie = "SousCategorie";
        public const string NumFinessData = "FinessData";
        public const string Dialyse = "Dialyse";
        public const string HatUid = "HatUid";
        public const string Url = "Url";
        public const string MsgInventaireTrans = "MsgInventaireTrans";
        public const string DateHeureGene = "DateHeureGene";
    }

    public static class SqlDruides
    {
        public static class TrsmUrls
        {
            private const string COLONNES = "[Finess], [Annee], [Periode], [Champ], [Categorie], [SousCategorie], [FinessData], [Dialyse], [HatUid], [Url], [MsgInventaireTrans], [DateHeureGene]";
            private const string CLES = " WHERE [Finess] = @Finess AND [Annee] = @Annee AND [Periode] = @Periode AND [Champ] = @Champ AND [Categorie] = @Categorie AND [SousCategorie] = @SousCategorie";

            public const string CREATE_TABLE = "CREATE TABLE IF NOT EXISTS TRANSMISSION_URLS ([Id] INTEGER PRIMARY KEY AUTOINCREMENT, [Finess] TEXT, [Annee] TEXT, [Periode] TEXT, [Champ] TEXT, [Categorie] TEXT, [SousCategorie] TEXT, [FinessData] TEXT, [Dialyse] TEXT, [HatUid] TEXT, [Url] TEXT, [MsgInventaireTrans] TEXT, [DateHeureGene] TEXT)";
            public const string SELECT_ALL_WCHISTO_TRSMURLS = "SELECT [Id], " + COLONNES + " FROM TRANSMISSION_URLS";
            public const string SELECT_BY_KEYS_WCHISTO_TRSMURLS = SELECT_ALL_WCHISTO_TRSMURLS + CLES;
            public const string SELECT_BY_KEYS_FINESSDATA_WCHISTO_TRSMURLS = SELECT_BY_KEYS_WCHISTO_TRSMURLS + " AND [FinessData] = @FinessData";
            public const string SELECT_LAST_IDENTITY = "SELECT MAX([Id]) FROM TRANSMISSION_URLS";
            public const string INSERT = "INSERT INTO TRANSMISSION_URLS (" + COLONNES + ") VALUES (@Finess, @Annee, @Periode, @Champ, @Categorie, @SousCategorie, @FinessData, @Dialyse, @HatUid, @Url, @MsgInventaireTrans, @DateHeureGene)";
            public const string UPDATE = "UPDATE TRANSMISSION_URLS SET [Finess] = @Finess, [Annee] = @Annee, [Periode] = @Periode, [Champ] = @Champ, [Categorie] = @Categorie, [SousCategorie] = @SousCategorie, [FinessData] = @FinessData, [Dialyse] = @Dialyse, [HatUid] = @HatUid, [Url] = @Url, [MsgInventaireTrans] = @MsgInventaireTrans, [DateHeureGene] = @DateHeureGene WHERE [Id] = @Id";
            public const string UPDATE_WCHISTO_TRSMURLS = "UPDATE TRANSMISSION_URLS SET [MsgInventaireTrans] = @MsgInventaireTrans, [DateHeureGene] = @DateHeureGene" + CLES + " AND [FinessData] = @FinessData";
            public const string DELETE = "DELETE FROM TRANSMISSION_URLS WHERE [Id] = @Id";
            public const string DELETE_BY_KEYS_WCHISTO_TRSMURLS = "DELETE FROM TRANSMISSION_URLS" + CLES;
            // Default entries to seed: none came with the project, so the counts (never null) do
            // not ask for them and the bulk inserts add no row.
            public const string SELECT_COUNT_TRSMURLS = "SELECT COUNT(*) FROM TRANSMISSION_URLS";
            public const string SELECT_COUNT_TRSMURLS_V5 = SELECT_COUNT_TRSMURLS;
            public const string INSERT_BULK_TRSMURLS = "INSERT INTO TRANSMISSION_URLS (" + COLONNES + ") SELECT " + COLONNES + " FROM TRANSMISSION_URLS WHERE 0";
            public const string INSERT_BULK_TRSMURLS_V5 = INSERT_BULK_TRSMURLS;
        }
    }

    public static class ErreursAppli
    {
        public const string NOUVELLE_URL_SELECTION = "Erreur lors de la sélection des URL de transmission : ";
        public const string NOUVELLE_URL_CREATION = "Erreur lors de la recherche des URL de transmission : ";
        public const string NOUVELLE_URL_CREATION_TABLE = "Erreur lors de la création de la table des URL de transmission : ";
        public const string NOUVELLE_URL_TRANSFORMATION = "Erreur lors de la lecture d'une URL de transmission : ";
        public const string NOUVELLE_URL_TRANSFORMATION_LIST = "Erreur lors de la lecture des URL de transmission : ";
        public const string MODIFICATION_ERROR = "Erreur lors de la modification : ";
        public const string SUPPRESSION_ERROR = "Erreur lors de la suppression : ";
        public const string SUPPRESSION_BY_KEYS_ERROR = "Erreur lors de la suppression par clés : ";
    }
}
