// Written from its callers (UserSrv, ConnexionSrv offline check): the Users table of
// DruidesBD_user.sqlite and its queries. Columns are read back in the order Id, User, Password,
// ProfilsJSon.
namespace DruidesClient.DAL
{
    public static class FichierUsers
    {
        public const string NAME_TABLE_DEFAULT = "USERS";
        public const string FIELD_0_A = "Id";
        public const string FIELD_1 = "User";
        public const string FIELD_2 = "Password";
        public const string FIELD_3 = "ProfilsJSon";
        public const string SQL_CREATION_TABLE = "CREATE TABLE IF NOT EXISTS USERS ([Id] INTEGER PRIMARY KEY AUTOINCREMENT, [User] TEXT, [Password] TEXT, [ProfilsJSon] TEXT)";
        public const string SELECT_USERS = "SELECT [Id], [User], [Password], [ProfilsJSon] FROM USERS";
        public const string SELECT_USERS_BY_KEYS = SELECT_USERS + " WHERE [User] = @User";
        public const string SELECT_LAST_RECORD = "SELECT MAX([Id]) FROM USERS";
        public const string INSERT_USERS = "INSERT INTO USERS ([User], [Password], [ProfilsJSon]) VALUES (@User, @Password, @ProfilsJSon)";
        public const string UPDATE_USERS = "UPDATE USERS SET [User] = @User, [Password] = @Password, [ProfilsJSon] = @ProfilsJSon WHERE [Id] = @Id";
        public const string UPDATE_USERS_BY_KEYS = "UPDATE USERS SET [Password] = @Password, [ProfilsJSon] = @ProfilsJSon WHERE [User] = @User";
        public const string DELETE_USERS = "DELETE FROM USERS WHERE [Id] = @Id";
        public const string DELETE_USERS_BY_KEYS = "DELETE FROM USERS WHERE [User] = @User";
    }
}
