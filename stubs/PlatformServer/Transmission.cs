// Stand-in platform (see Program.cs): e-PMSI transmission. Takes the announce (TransmitFile.ashx) and the archive pieces
// (TransmitInSeparationFile.ashx), joins the pieces in the order their descriptions give and keeps the archive; the
// dtransmit calls report the archives held.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace PlatformServer
{
    static partial class Platform
    {
        const string Denied = "ERREUR : identifiant ou mot de passe invalide, ou FINESS non autorisé.";

        /// <summary>Announce of an archive (Basket): "OK" for a known user holding the FINESS.</summary>
        static Reply Announce(Req r) => Reply.Text(Auth(r.F("login"), r.F("password"), r.F("finess")) == null ? Denied : "OK");

        /// <summary>
        /// One piece: a zip whose Description.xml names the archive (uuid), its number of parts and this part's
        /// number. When every part is in, the archive is kept: a single part as sent, several joined into Donnees.dat.
        /// </summary>
        static Reply Piece(Req r)
        {
            var user = Auth(r.F("login"), r.F("password"), r.F("finess"));
            if (user == null) return Reply.Text(Denied);
            if (r.File == null) return Reply.Text("ERREUR : aucun fichier reçu.");
            var d = Description(r.File);
            if (d == null) return Reply.Text("ERREUR : l'archive n'a pas de description.");
            string key = Regex.Replace(D(d, "uuid") != "" ? D(d, "uuid") : $"{D(d, "fin")}_{D(d, "an")}_{D(d, "periode")}_{D(d, "typeArchive")}", "[^A-Za-z0-9_.-]", "_");
            int parts = System.Math.Max(1, Int(D(d, "parties")));
            string dir = Path.Combine(DataDir, "incoming", key);
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, Int(D(d, "numero")) + ".zip"), r.File);
            var pieces = Enumerable.Range(0, parts).Select(i => Path.Combine(dir, i + ".zip")).ToList();
            if (pieces.All(File.Exists))
            {
                Keep(d, parts == 1 ? r.File : Join(pieces), user.Login);
                Directory.Delete(dir, true);
            }
            return Reply.Text("OK");
        }

        static Dictionary<string, string> Description(byte[] zip)
        {
            using (var z = new ZipArchive(new MemoryStream(zip)))
            {
                var e = z.GetEntry("Description.xml");
                if (e == null) return null;
                using (var s = e.Open())
                    return XDocument.Load(s).Descendants().Where(x => !x.HasElements).GroupBy(x => x.Name.LocalName).ToDictionary(g => g.Key, g => g.First().Value);
            }
        }

        static string D(Dictionary<string, string> d, string key) => d.TryGetValue(key, out var v) ? v.Trim() : "";

        /// <summary>The parts' data files end to end as Donnees.dat, with the first piece's description.</summary>
        static byte[] Join(List<string> pieces)
        {
            using (var ms = new MemoryStream())
            {
                using (var outZip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    using (var data = outZip.CreateEntry("Donnees.dat").Open())
                        foreach (var piece in pieces)
                        {
                            byte[] b = File.ReadAllBytes(piece);
                            using (var z = new ZipArchive(new MemoryStream(b)))
                            using (var s = z.GetEntry(D(Description(b), "dataFileName")).Open()) s.CopyTo(data);
                        }
                    using (var z = new ZipArchive(File.OpenRead(pieces[0])))
                    using (var s = z.GetEntry("Description.xml").Open())
                    using (var t = outZip.CreateEntry("Description.xml").Open()) s.CopyTo(t);
                }
                return ms.ToArray();
            }
        }

        /// <summary>Keeps a complete archive with what its description says; a resent archive replaces the earlier one.</summary>
        static void Keep(Dictionary<string, string> d, byte[] zip, string login)
        {
            var a = new Archive
            {
                Id = ++State.LastId, Uuid = D(d, "uuid"), Finess = D(d, "fin"), Year = Int(D(d, "an")), Period = Int(D(d, "periode")),
                Champ = D(d, "pmsi"), Statut = D(d, "statut"), Type = D(d, "typeArchive"), Libelle = D(d, "commentaire"),
                TransmissionId = D(d, "transmissionId") == "" ? null : D(d, "transmissionId"), BasketSignature = D(d, "basketSignature"),
                Login = login, Received = Now(),
            };
            a.File = $"{a.Id}_{Regex.Replace(a.Finess, "[^A-Za-z0-9]", "_")}_{a.Year}_{a.Period}.zip";
            foreach (var old in State.Archives.Where(x => x.Uuid != "" && x.Uuid == a.Uuid && x.Finess == a.Finess).ToList())
            {
                File.Delete(Path.Combine(DataDir, "archives", old.File));
                State.Archives.Remove(old);
            }
            File.WriteAllBytes(Path.Combine(DataDir, "archives", a.File), zip);
            State.Archives.Add(a);
            Save();
        }

        /// <summary>GET dtransmit/years/{y}/periods/{p}/...: the archive codes held for the period.</summary>
        static Reply ExpectedArchives(Req r, Match m) => Reply.Json(new
        {
            list = Held(null, Int(m.Groups[1].Value), Int(m.Groups[2].Value)).Select(a => a.Type).Distinct().Select(code => new { code })
        });

        /// <summary>dtransmit.php archives.getarchivestate: the archives held for the FINESS (typeueo) and period.</summary>
        static Reply ArchiveStates(Req r)
        {
            if (r.F("request") != "archives.getarchivestate") return Reply.Text("Unknown request", 400);
            if (Auth(r.F("username"), r.F("password"), r.F("typeueo")) == null) return Reply.Text(Denied, 401);
            return Reply.Json(new
            {
                archiveStatesList = Held(r.F("typeueo"), Int(r.F("year")), Int(r.F("period"))).Select(a => new
                {
                    archiveFileState = Processing(a) != null ? "2" : "1",
                    archiveFileTypeSigle = a.Type,
                    archiveFileTypeLibelle = a.Libelle,
                    lastTransmissionTime = a.Received,
                    DruidesTransmissionId = a.TransmissionId,
                })
            });
        }
    }
}
