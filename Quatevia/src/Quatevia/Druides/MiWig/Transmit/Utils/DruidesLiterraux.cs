namespace Quatevia.Druides.MiWig.Transmit.Utils;

/// <summary>
/// Stand-in for the texts of the transmission database, written from their names and from
/// DruidesLocalDb, their only reader: one table of documents (id, data), read newest first.
/// </summary>
internal static class DruidesLiterraux
{
    public const string TransmitDbFileName = "druides_transmit.sqlite";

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
    public const string SelectIdAndDataWhereId = "SELECT id, data FROM transmitdata WHERE id = '";
    public const string SelectDataWhereId = "SELECT data FROM transmitdata WHERE id = '";
    public const string OrderByDescLimit1 = "' ORDER BY rowid DESC LIMIT 1;";
    public const string DataColumn = "data";
    public const string DeleteWhereId = "DELETE FROM transmitdata WHERE id = '";
    public const string EndKeyAndWalCheckpoint = "'; PRAGMA wal_checkpoint;";
    public const string WalCheckpointTruncate = "PRAGMA wal_checkpoint(TRUNCATE);";

    public const string NoDocumentForKey = "Aucun document enregistré pour la clé '";
    public const string UnknownDocument = "' : document inconnu.";
    public const string TransmitDbReadError = "Lecture de la base de transmission en erreur : ";
    public const string StackTraceSeparator = " : stacktrace : ";
}
