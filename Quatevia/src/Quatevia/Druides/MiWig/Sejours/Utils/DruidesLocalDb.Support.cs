using System;
using System.Configuration;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;

namespace Quatevia.Druides.MiWig.Sejours.Utils
{
    /// <summary>
    /// Members the other pieces of DruidesLocalDb use and none defines, written from their callers.
    /// </summary>
    public partial class DruidesLocalDb
    {
        private const string DbConnectionString = "Data Source=";

        /// <summary>
        /// Tables of the working file that FillInWithRecords writes, with the columns and conflict keys
        /// its statements use; raw_objects, read by Get and WriteResultsSqliteAsync, shows Main's statuses.
        /// </summary>
        private const string WorkTables = "CREATE TABLE IF NOT EXISTS Main (Id TEXT PRIMARY KEY, UidTraitement TEXT, UidSejour TEXT, Type TEXT, JsonDruidesRecord BLOB, BufferedDruidesRecord BLOB, IsItOK INTEGER);"
            + "CREATE TABLE IF NOT EXISTS TotalSej (UidSejour TEXT PRIMARY KEY, UidTraitement TEXT, DateHeureSortieReconstituee TEXT);"
            + "CREATE TABLE IF NOT EXISTS TableVfaTot (UidSejour TEXT PRIMARY KEY, UidTraitement TEXT);"
            + "CREATE TABLE IF NOT EXISTS TableSeqSej (UidSejour TEXT PRIMARY KEY, UidTraitement TEXT);"
            + "CREATE VIEW IF NOT EXISTS raw_objects AS SELECT UidTraitement AS ckey, JsonDruidesRecord AS json FROM Main;";

        /// <summary>
        /// The NAF_PARAM_* and ARGPARSE_* values are read from the environment; when the environment
        /// lacks one, it is taken from the program's settings file (appSettings).
        /// </summary>
        static DruidesLocalDb()
        {
            foreach (var k in ConfigurationManager.AppSettings.AllKeys)
                if ((k.StartsWith("NAF_PARAM_") || k.StartsWith("ARGPARSE_")) && Environment.GetEnvironmentVariable(k) == null)
                    Environment.SetEnvironmentVariable(k, ConfigurationManager.AppSettings[k]);
        }

        /// <summary>Secret prefixed to the control-line MD5; none is given in the code, so the hash has none.</summary>
        private static string DecodeText() => string.Empty;

        /// <summary>
        /// Creates the tables of the two databases named by NAF_PARAM_UIDS_DB_1/_2 that this class
        /// queries, with the columns its queries use (text columns default to '', as they are read
        /// with GetString).
        /// </summary>
        private static async Task CreateMissingTables()
        {
            await Create("NAF_PARAM_UIDS_DB_2", "NAF_PARAM_UIDS_DB_TABLE_2", "uid,codegeo,year,period,generatedid,alpha,seqidx,id,canceled,filename,status", ", body BLOB").ConfigureAwait(false);
            await Create("NAF_PARAM_UIDS_DB_2", "NAF_PARAM_UIDS_DB_TABLE_2_VERIF", "verifidx,uid,codegeo,year,period,generatedid,alpha,seqidx,id", "").ConfigureAwait(false);
            // GetUmSeqList reads "select *" by position: seqidx must be the third column.
            await Create("NAF_PARAM_UIDS_DB_1", "NAF_PARAM_UIDS_DB_TABLE_1", "uid,canceled,seqidx", "").ConfigureAwait(false);
        }

        private static async Task Create(string dbKey, string tableKey, string textColumns, string more)
        {
            var table = Environment.GetEnvironmentVariable(tableKey);
            if (string.IsNullOrEmpty(table)) return;
            using var connection = new SqliteConnection(Environment.GetEnvironmentVariable(dbKey));
            await connection.OpenAsync().ConfigureAwait(false);
            using var command = connection.CreateCommand();
            command.CommandText = "CREATE TABLE IF NOT EXISTS " + table + " (" + string.Join(", ", Array.ConvertAll(textColumns.Split(','), c => c + " TEXT NOT NULL DEFAULT ''")) + more + ")";
            await command.ExecuteNonQueryAsync().ConfigureAwait(false);
        }
    }

    /// <summary>Log texts of DruidesLocalDb.</summary>
    internal static class Messages
    {
        public const string errmsSejGenSeq = "Génération des séquences des séjours en erreur : ";
        public const string errmsFinTrait = " - fin du traitement : ";
        public const string InfomsXXRecordsTroubles = "Enregistrements en anomalie : ";
        public const string InfomsXXRecordsTraites = " enregistrement(s) traité(s).";
    }

    /// <summary>Key of the description lines in VerifStatus.differenceList.</summary>
    internal static class Constants
    {
        public const string Description = "Description";
    }

    /// <summary>Packing modes named by NAF_PARAM_UIDS_KS_CRYPT_OR_ZIP_FILES.</summary>
    internal static class SharedSejoursUtils
    {
        public enum cryptOrZipOrCryptAndZip { crypt, zip, cryptAndZip }
    }

    /// <summary>Column and table names of the stays table read by ListeTyptrtAsync.</summary>
    internal static class MColonnes
    {
        public static class ColDFmtFull { public const string ColFmtFirst = "fmt_first", ColFmtSecond = "fmt_second"; }
        public static class ColSejId { public const string SejIdCol = "sej_id"; }
    }

    internal static class MTablesNames
    {
        public const string SejVTable = "sejours_v", UidCol = "uid";
    }

    /// <summary>One row of the Main table written by FillInWithRecords (its column names).</summary>
    internal sealed class DruidesRecord
    {
        public string Id { get; set; }
        public string UidTraitement { get; set; }
        public string UidSejour { get; set; }
        public string Type { get; set; }
        public byte[] JsonDruidesRecord { get; set; }
        public byte[] BufferedDruidesRecord { get; set; }
        public bool IsItOK { get; set; }
        public string DateHeureSortieReconstituee { get; set; }
    }
}
