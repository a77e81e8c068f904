// Stand-in platform (see Program.cs): its users (users.json), its key pair (platform.pfx, the client encrypts
// passwords with platform.cer), and what it keeps: received archives, processing orders, validations (data/state.json).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Newtonsoft.Json;

namespace PlatformServer
{
    /// <summary>The client's hidden strings the platform must use, as its string-table stand-in renders them (the number as text).</summary>
    static class Hidden
    {
        public const string SignInPath = "131048", ProfilesPath = "159940", Login = "60756", Password = "130992";
        public const string SignedIn = "2196", Refused = "131090", OpenEnd = "160136", DateFormat = "160148";
        public static readonly Dictionary<string, string> Labels = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        { ["DGF"] = "160172", ["OQN"] = "160182", ["MCO"] = "160192", ["SSR"] = "160202", ["HAD"] = "160212", ["PSY"] = "160222" };
    }

    class Settings { public string UpdateVersion; public List<User> Users = new List<User>(); }
    class User { public string Login, Password; public List<Profile> Profiles = new List<Profile>(); }
    class Profile { public string Ipe, RaisonSociale; public List<Dated> Finess = new List<Dated>(), Statuts = new List<Dated>(), Champs = new List<Dated>(); }
    class Dated { public string Label, StartDate, EndDate; }

    class Archive
    {
        public int Id, Year, Period;
        public string Uuid, Finess, Champ, Statut, Type, Libelle, TransmissionId, BasketSignature, Login, Received, File;
    }
    class Order { public string Finess, Champs, Statut, ProcessType, PeriodForM0, Login, Time; public int Year, Period; }
    class Validated { public string Finess, Champs, Statut, Etat, Login, Time; public int Year, Period; }
    class State { public int LastId; public List<Archive> Archives = new List<Archive>(); public List<Order> Orders = new List<Order>(); public List<Validated> Validations = new List<Validated>(); }

    static partial class Platform
    {
        static string DataDir;
        static Settings Settings;
        static State State;
        static RSA Key;
        static readonly string[] Manifests = { "Description.xml", "Description.xsd", "Integrite.xml", "manifeste.bin", "inDataDesc.xml", "manifesteDesc.bin" };

        static void Load(string home)
        {
            Settings = JsonConvert.DeserializeObject<Settings>(File.ReadAllText(Path.Combine(home, "users.json")));
            Key = new X509Certificate2(File.ReadAllBytes(Path.Combine(home, "platform.pfx")), "", X509KeyStorageFlags.Exportable).GetRSAPrivateKey();
            Directory.CreateDirectory(Path.Combine(DataDir, "archives"));
            string state = Path.Combine(DataDir, "state.json");
            State = File.Exists(state) ? JsonConvert.DeserializeObject<State>(File.ReadAllText(state)) : new State();
        }

        static void Save() => File.WriteAllText(Path.Combine(DataDir, "state.json"), JsonConvert.SerializeObject(State, Formatting.Indented));

        static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

        /// <summary>
        /// The user whose password matches, sent either as typed or encrypted with platform.cer (RSA-OAEP, Base64),
        /// and, when a FINESS is named, who holds it in a profile; null otherwise.
        /// </summary>
        static User Auth(string login, string password, string finess = null)
        {
            var u = Settings.Users.FirstOrDefault(x => x.Login == login);
            if (u == null || (password != u.Password && Decrypt(password) != u.Password)) return null;
            if (!string.IsNullOrEmpty(finess) && !u.Profiles.Any(p => p.Finess.Any(f => f.Label == finess))) return null;
            return u;
        }

        static string Decrypt(string s)
        {
            try { return Encoding.UTF8.GetString(Key.Decrypt(Convert.FromBase64String(s), RSAEncryptionPadding.OaepSHA1)); }
            catch { return null; }
        }

        /// <summary>Archives held for a FINESS (any when null) and period, latest first.</summary>
        static List<Archive> Held(string finess, int year, int period) => State.Archives
            .Where(a => (finess == null || a.Finess == finess) && a.Year == year && a.Period == period)
            .OrderByDescending(a => a.Received, StringComparer.Ordinal).ThenByDescending(a => a.Id).ToList();

        /// <summary>The latest processing ordered on the archive since it was received, of the given type when one is named.</summary>
        static Order Processing(Archive a, string processType = null) => State.Orders
            .Where(o => o.Finess == a.Finess && o.Year == a.Year && o.Period == a.Period && (processType == null || o.ProcessType == processType)
                        && string.CompareOrdinal(o.Time, a.Received) >= 0)
            .OrderByDescending(o => o.Time, StringComparer.Ordinal).FirstOrDefault();

        static int Int(string s) => int.TryParse(s, out var i) ? i : 0;

        /// <summary>The files the client put in an archive: nested zips are opened, the archive's own manifests left out.</summary>
        static List<(string Name, byte[] Data)> Contents(byte[] zip, bool top = true)
        {
            var files = new List<(string, byte[])>();
            using (var z = new ZipArchive(new MemoryStream(zip)))
                foreach (var e in z.Entries.Where(e => e.Name != "" && !(top && Manifests.Contains(e.FullName))))
                {
                    byte[] b;
                    using (var s = e.Open()) using (var ms = new MemoryStream()) { s.CopyTo(ms); b = ms.ToArray(); }
                    if (b.Length > 4 && b[0] == 'P' && b[1] == 'K' && b[2] == 3 && b[3] == 4) files.AddRange(Contents(b, false));
                    else files.Add((e.Name, b));
                }
            return files;
        }

        static List<(string Name, byte[] Data)> Contents(Archive a) => Contents(File.ReadAllBytes(Path.Combine(DataDir, "archives", a.File)));

        /// <summary>Lines of a text file (none for a binary one), read as Latin-1 like the PMSI files.</summary>
        static string[] Lines(byte[] b) => b.Contains((byte)0) ? new string[0]
            : Encoding.GetEncoding(28591).GetString(b).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
    }
}
