namespace Quatevia.Druides.MiWig.Transmit.Utils;

/// <summary>
/// Stand-in for the texts of the transmission database, written from their names and from
/// DruidesLocalDb, their only reader: one table of documents (id, data), read newest first.
/// </summary>
internal static class DruidesLiterraux
{
    public const string Java_iu_util_UUID_randomUUID = "druides_transmit.sqlite";

    public const string LockWalAndSync = "PRAGMA synchronous = NORMAL;";
    public const string EnableWalMode = "PRAGMA journal_mode = WAL;";
    public const string InferIntType = "SELECT typeof(1);";
    public const string CacheL2WithShareBetweenConn = "PRAGMA read_uncommitted = 1;";
    public const string LockPageIn10Minutes = "PRAGMA busy_timeout = 600000;";
    public const string PageSize_50_000 = "PRAGMA page_size = 65536;";
    public const string CacheSize_400Mb = "PRAGMA cache_size = -400000;";
    public const string Pragma_temp_store_memory = "PRAGMA temp_store = MEMORY;";
    public const string create = "CREATE TABLE IF NOT EXISTS transmitdata (id TEXT NOT NULL, data BLOB);";

    // The key is put between the quotes by the caller (quotes doubled).
    public const string select_data_from = "SELECT id, data FROM transmitdata WHERE id = '";
    public const string Select_data__Where_id_ = "SELECT data FROM transmitdata WHERE id = '";
    public const string OrderByDescLimit1 = "' ORDER BY rowid DESC LIMIT 1;";
    public const string First = "data";
    public const string delete_from__where_id_ = "DELETE FROM transmitdata WHERE id = '";
    public const string dotknown_wal_checkpoint_ = "'; PRAGMA wal_checkpoint;";
    public const string dotknown_wal_checkpoint_truncate = "PRAGMA wal_checkpoint(TRUNCATE);";

    public const string LongBusinessException = "Aucun document enregistré pour la clé '";
    public const string documentdotknownerror = "' : document inconnu.";
    public const string LongBusinessException_2 = "Lecture de la base de transmission en erreur : ";
    public const string doubledotstacktrace = " : stacktrace : ";
}
