// Written from its callers (ParamRepertoiresSrv): the per-user folder settings table of
// DruidesBD_user.sqlite and its queries. Columns are read back in the order Id, WinUser, Param,
// Value.
namespace DruidesClient.DAL
{
    public static class FichierParamRepertoires
    {
        public const string NAME_TABLE_DEFAULT = "PARAMREPERTOIRES";
        public const string FIELD_0_A = "Id";
        public const string FIELD_1 = "WinUser";
        public const string FIELD_2 = "Param";
        public const string FIELD_3 = "Value";
        public const string SQL_CREATION_TABLE = "CREATE TABLE IF NOT EXISTS PARAMREPERTOIRES ([Id] INTEGER PRIMARY KEY AUTOINCREMENT, [WinUser] TEXT, [Param] TEXT, [Value] TEXT)";
        public const string SELECT_PARAMREPERTOIRES = "SELECT [Id], [WinUser], [Param], [Value] FROM PARAMREPERTOIRES";
        public const string SELECT_PARAMREPERTOIRES_BY_KEYS = SELECT_PARAMREPERTOIRES + " WHERE [WinUser] = @WinUser AND [Param] = @Param";
        public const string SELECT_LAST_RECORD = "SELECT MAX([Id]) FROM PARAMREPERTOIRES";
        public const string INSERT_PARAMREPERTOIRES = "INSERT INTO PARAMREPERTOIRES ([WinUser], [Param], [Value]) VALUES (@WinUser, @Param, @Value)";
        public const string UPDATE_PARAMREPERTOIRES = "UPDATE PARAMREPERTOIRES SET [WinUser] = @WinUser, [Param] = @Param, [Value] = @Value WHERE [Id] = @Id";
        public const string UPDATE_PARAMREPERTOIRES_BY_KEYS = "UPDATE PARAMREPERTOIRES SET [Value] = @Value WHERE [WinUser] = @WinUser AND [Param] = @Param";
        public const string DELETE_PARAMREPERTOIRES = "DELETE FROM PARAMREPERTOIRES WHERE [Id] = @Id";
        public const string DELETE_PARAMREPERTOIRES_BY_KEYS = "DELETE FROM PARAMREPERTOIRES WHERE [WinUser] = @WinUser AND [Param] = @Param";
    }

    public static class CONST
    {
        // Préfixe des messages d'erreur des services de données
        public const string SOURCE_EXCEPTION = "Source : ";
    }
}
