using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Quatevia.Druides.MiWig.SejoursLamda.Utils
{
    /// <summary>
    /// Members the other pieces of DruidesLocalDb and SejoursLamdaMcoProcess use and none defines,
    /// written from their callers.
    /// </summary>
    public partial class DruidesLocalDb
    {
        /// <summary>Temp folder and database file set by InitDb.</summary>
        internal string _temppath, _dbFilePath;

        // Export state read by WriteVerifErrorsFileAsync (the values SaveSejoursLamdaToFile takes); nothing sets them.
        private Dictionary<string, StreamWriter> lof_sw;
        private string finess, year, periode, kscryptfilenane, kscryptcnamfilenane;
        private bool fusion;

        /// <summary>Key/value table read by the export methods.</summary>
        private const string TableName = "records";

        /// <summary>Secret prefixed to the control-line MD5; none is given in the code, so the hash has none.</summary>
        private string GetLabel() => string.Empty;
    }

    /// <summary>Codes of the verifications stored by InsertStockVerificationsAvant.</summary>
    internal static class VerifConstants
    {
        public const string REGLE = "Regle", RETOUR = "Retour";
        public const string VIGILANCE = "131", ALERTE = "104", URGENCE_VITALE = "701";
        public const string EANo_211 = "211", EANo_212 = "212", EANo_216 = "216", EANo_218 = "218", EANo_219 = "219", EANo_224 = "224", EANo_225 = "225";
    }

    /// <summary>
    /// Folders and options of the stays-lamda output, read from the program's settings file
    /// (appSettings keys "SejoursLamda.*").
    /// </summary>
    public sealed class ConfigUtils
    {
        private static string Get(string key) => ConfigurationManager.AppSettings["SejoursLamda." + key];

        public static ConfigUtils GetSingletonInstance { get; } = new ConfigUtils();
        public static string DATWORKSPACEPATH => Get("DATWORKSPACEPATH");
        public static string DATZIPPATH => Get("DATZIPPATH");
        public static string INPUTZIPPATH => Get("INPUTZIPPATH");
        public static bool KEEPINPUTFILE => string.Equals(Get("KEEPINPUTFILE"), "true", StringComparison.OrdinalIgnoreCase);
        /// <summary>Reference lines of the counters file, one "status;type;6 values" per line.</summary>
        public static string LIGNESFILENAME => Get("LIGNESFILENAME");
        /// <summary>Password of the output zips (empty: no password).</summary>
        public string ZIPPASSWORD => Get("ZIPPASSWORD");
    }

    internal static class FichierUtils
    {
        /// <summary>Full form of path, its folder created when missing.</summary>
        public static string GetSafepath(string path)
        {
            var full = Path.GetFullPath(path);
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            return full;
        }

        /// <summary>The reference lines of ConfigUtils.LIGNESFILENAME as (status, type, "v1;...;v6").</summary>
        public static List<(string, string, string)> GetLignesFileName()
        {
            var res = new List<(string, string, string)>();
            foreach (var line in File.ReadAllLines(ConfigUtils.LIGNESFILENAME))
            {
                var f = line.Split(new[] { ';' }, 3);
                if (f.Length == 3) res.Add((f[0], f[1], f[2]));
            }
            return res;
        }
    }

    internal static class ZipUtils
    {
        /// <summary>
        /// Zips the files (keys of files, closed) and the two key files when present into zipPath,
        /// entries named relative to workDir, with the configured password. Returns zipPath.
        /// </summary>
        public static string zipFilesWithPwd(string workDir, string zipPath, Dictionary<string, StreamWriter> files, string keyFile, string cnamKeyFile, ConfigUtils config)
        {
            var pass = config.ZIPPASSWORD;
            var all = new List<string>(files.Keys);
            foreach (var k in new[] { keyFile, cnamKeyFile }) if (!string.IsNullOrEmpty(k) && File.Exists(k)) all.Add(k);
            using (var zip = new ZipOutputStream(File.Create(zipPath)))
            {
                if (!string.IsNullOrEmpty(pass)) zip.Password = pass;
                foreach (var file in all)
                {
                    var name = Path.GetFullPath(file).StartsWith(Path.GetFullPath(workDir)) ? Path.GetFullPath(file).Substring(Path.GetFullPath(workDir).Length).TrimStart('\\', '/') : Path.GetFileName(file);
                    zip.PutNextEntry(new ZipEntry(name) { AESKeySize = string.IsNullOrEmpty(pass) ? 0 : 256 });
                    using (var input = File.OpenRead(file)) input.CopyTo(zip);
                    zip.CloseEntry();
                }
            }
            return zipPath;
        }
    }
}

namespace Quatevia.Druides.MiWig.SejoursLamda.Config
{
    internal static class SejoursLamdaTraitements
    {
        /// <summary>Prefix of the result keys in the key/value table.</summary>
        public const string DIR_RESULTAT = "resultat/";
    }
}
