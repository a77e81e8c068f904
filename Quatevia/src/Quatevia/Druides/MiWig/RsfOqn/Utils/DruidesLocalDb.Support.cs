using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;
using SharedCommon;

namespace Quatevia.Druides.MiWig.RsfOqn.Utils
{
    /// <summary>
    /// Members the other pieces of DruidesLocalDb and RsfOqnMcoProcess use and none defines,
    /// written from their callers.
    /// </summary>
    public partial class DruidesLocalDb
    {
        /// <summary>Makes GetContactsFromIdentificationData read the dbFilePath file.</summary>
        private bool useDepRss;

        /// <summary>File the counters of CreateDataCounterFromVerifStatus are written to.</summary>
        private string counterFile;

        private static string CreateTableCommand(string sql) => sql.Trim();

        /// <summary>Secret prefixed to the control-line MD5; none is given in the code, so the hash has none.</summary>
        private static string DecodeText() => string.Empty;

        private static class WficConst
        {
            public const string SqliteReadWrite = "Data Source=";
        }

        /// <summary>GZip packing of the values kept in the sequence column.</summary>
        private static class DataCompress
        {
            public static byte[] Compress(byte[] data)
            {
                using var output = new MemoryStream();
                using (var gz = new GZipStream(output, CompressionMode.Compress)) gz.Write(data, 0, data.Length);
                return output.ToArray();
            }

            public static byte[] Decompress(byte[] data)
            {
                using var output = new MemoryStream();
                using (var gz = new GZipStream(new MemoryStream(data), CompressionMode.Decompress)) gz.CopyTo(output);
                return output.ToArray();
            }
        }

        /// <summary>
        /// Starts the counters of one run from the error lines ("count\ttype\tdescription\tseq"),
        /// one counter per error type, and writes them to resFileCounter.
        /// </summary>
        private Dictionary<string, long> Compteurs(string champs, string processType, string finess, string idperiode, string resFileCounter, List<string> lstatus, string hatuid, string uid,
            out string refIdHatUid, out string etablissement, out string champ, out string periode, out string typeTraitement, out long nbErreurs)
        {
            refIdHatUid = hatuid + "_" + uid;
            etablissement = finess;
            champ = champs;
            periode = idperiode;
            typeTraitement = processType;
            nbErreurs = 0;
            var counters = new Dictionary<string, long>();
            foreach (var line in lstatus)
            {
                var f = line.Split('\t');
                var n = Convert.ToInt64(f[0]);
                counters[f[1]] = (counters.TryGetValue(f[1], out var c) ? c : 0) + n;
                nbErreurs += n;
            }
            counterFile = resFileCounter;
            WriteCounters(counters);
            return counters;
        }

        /// <summary>
        /// Adds one stay to the counters: the stays per GHS, the days between
        /// its first and last RUM, the over-billed stays; then rewrites the counter file.
        /// </summary>
        private void RecordsVerifStatusCounter(string finess, DateTime rumDeb, DateTime rumFin, string ghm, string ghs, string surfacturee, string etablissement, string periode, Dictionary<string, long> counters)
        {
            void Add(string k, long n) => counters[k] = (counters.TryGetValue(k, out var c) ? c : 0) + n;
            Add("GHS_" + ghs, 1);
            Add("JOURS", (rumFin - rumDeb).Days);
            if (surfacturee == "1") Add("SURFACTUREE", 1);
            WriteCounters(counters);
        }

        private void WriteCounters(Dictionary<string, long> counters)
        {
            var list = new List<DataCounter>();
            foreach (var kv in counters) list.Add(new DataCounter { recordtype = kv.Key, counter = kv.Value.ToString() });
            File.WriteAllText(counterFile, JsonConvert.SerializeObject(list), new UTF8Encoding(false));
        }

        /// <summary>Zipped log of the run, stored by SaveToDb under uid + "-Fichier".</summary>
        public Task<byte[]> GetLog(string uid) => ReadStoredFile(uid + "-Fichier");

        /// <summary>Archive stored by SaveToDb under uid + "_" + typeArchive ("archive", "verSej", "verArchi").</summary>
        public Task<byte[]> GetArch(string uid, string typeArchive) => ReadStoredFile(uid + "_" + typeArchive);

        /// <summary>Zip of the input files (uid + "_archive").</summary>
        public Task<byte[]> GetArchIn(string uid) => ReadStoredFile(uid + "_archive");

        /// <summary>Version zip of the stays (uid + "_verSej").</summary>
        public Task<byte[]> GetArchDif(string uid) => ReadStoredFile(uid + "_verSej");

        /// <summary>
        /// Content of the file whose name SaveToDb stored under key; empty when there is no such
        /// row or file.
        /// </summary>
        private async Task<byte[]> ReadStoredFile(string key)
        {
            using var connection = new SqliteConnection(dbFilePath);
            await connection.OpenAsync().ConfigureAwait(false);
            using var command = connection.CreateCommand();
            command.CommandText = "SELECT sequence FROM data WHERE id = @id";
            command.Parameters.AddWithValue("@id", key);
            if (await command.ExecuteScalarAsync().ConfigureAwait(false) is not byte[] stored) return new byte[0];
            var file = Encoding.UTF8.GetString(DataCompress.Decompress(stored));
            return File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
        }
    }
}
