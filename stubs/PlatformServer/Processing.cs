// Stand-in platform (see Program.cs): processing (order and status), validation (set and read back), results and
// valuation, all answered from the archives held and the orders and validations received.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace PlatformServer
{
    static partial class Platform
    {
        /// <summary>
        /// ApiTraitement "process": format hb3zip orders the processing (done at once on the archives held), format
        /// json reports it: DATAFILES_UNAVAILABLE with no archive, FREE until ordered, SUCCESS once ordered.
        /// </summary>
        static Reply Process(Req r)
        {
            string finess = r.F("finess"), type = r.F("typeTraitementSouhaite");
            int year = Int(r.F("exercice")), period = Int(r.F("periode"));
            var user = Auth(r.F("userName"), r.F("password"), finess);
            if (r.F("format") != "json")
            {
                if (user == null) return Reply.Json(new { code = "1", title = Denied });
                if (Held(finess, year, period).Count == 0) return Reply.Json(new { code = "2", title = $"Aucune archive reçue pour {finess} en {year}-{period:00}." });
                State.Orders.Add(new Order { Finess = finess, Year = year, Period = period, Champs = r.F("archivesType"), Statut = r.F("statut"), ProcessType = type, PeriodForM0 = r.F("overidenPeriod"), Login = user.Login, Time = Now() });
                Save();
                return Reply.Json(new { code = "0", title = $"Traitement {type} commandé pour {finess} en {year}-{period:00}." });
            }
            if (user == null) return Reply.Json(new { Outcome = "KO", ErrorMessage = Denied });
            return Reply.Json(States(finess, year, period, type, false));
        }

        /// <summary>
        /// State of a processing on the archives held (latest first). The valuation (miwig) speaks its own words and is
        /// completed by any processing ordered on the latest archive.
        /// </summary>
        static object States(string finess, int year, int period, string processType, bool miwig)
        {
            var held = Held(finess, year, period);
            var order = held.Count == 0 ? null : Processing(held[0], miwig ? null : processType);
            string state = held.Count == 0 ? (miwig ? "NoData" : "DATAFILES_UNAVAILABLE")
                : order != null ? (miwig ? "Completed" : "SUCCESS") : (miwig ? "Waiting" : "FREE");
            return new
            {
                Outcome = "OK",
                ErrorMessage = (string)null,
                ProcessStatesList = new[]
                {
                    new
                    {
                        LastCommandTime = order?.Time ?? "",
                        LastSuccesTime = order?.Time ?? "",
                        State = state,
                        Code = processType,
                        Libelle = processType,
                        RelatedArchiveFilesList = held.Count == 0 ? null : held.Select(a => new
                        {
                            LastTransmissionTime = a.Received,
                            ArchiveFileState = miwig ? "SendSuccessful" : Processing(a) != null ? "2" : "1",
                            ArchiveFileTypeSigle = a.Type,
                            ArchiveFileTypeLibelle = a.Libelle,
                            DruidesTransmissionId = a.TransmissionId,
                            DruidesBasketSignature = a.BasketSignature,
                        }).ToList(),
                    }
                }
            };
        }

        /// <summary>ApiValidation "devapi": with "etat" the validation is set (on a period with an archive), without it read back.</summary>
        static Reply Validation(Req r)
        {
            string finess = r.F("finess");
            int year = Int(r.F("annee")), period = Int(r.F("mois"));
            var user = Auth(r.F("username"), r.F("password"), finess);
            var last = State.Validations.LastOrDefault(v => v.Finess == finess && v.Year == year && v.Period == period);
            if (!r.Form.ContainsKey("etat"))
            {
                if (user == null) return Reply.Json(new { outcome = "KO", errorMessage = Denied });
                return Reply.Json(new
                {
                    outcome = "OK",
                    errorMessage = (string)null,
                    applicationStateCode = last?.Etat ?? "VALIDABLE",
                    applicationStateTitle = last?.Etat ?? "VALIDABLE",
                    hospitalValidationDate = last?.Time ?? "",
                    arsValidationDate = "",
                });
            }
            if (user == null) return Reply.Json(new { code = "ERROR", title = Denied });
            if (Held(finess, year, period).Count == 0) return Reply.Json(new { code = "ERROR", title = $"Aucune archive reçue pour {finess} en {year}-{period:00}." });
            State.Validations.Add(new Validated { Finess = finess, Year = year, Period = period, Champs = r.F("champs"), Statut = r.F("statut"), Etat = r.F("etat"), Login = user.Login, Time = Now() });
            Save();
            return Reply.Json(new { code = "OK", title = "Validation enregistrée." });
        }

        /// <summary>ResultatHTM.aspx/ExporterResultat: an HTML report named RESULTAT on the files of the archives held.</summary>
        static Reply Results(Req r)
        {
            string finess = r.F("ETABLISSEMENT"), name = r.F("RESULTAT");
            int year = Int(r.F("ANNEE")), period = Int(r.F("MOIS"));
            if (Auth(r.F("USERNAME"), r.F("PASSWORD"), finess) == null) return Reply.Text(Denied, 401);
            var held = Held(finess, year, period);
            if (held.Count == 0) return Reply.Text("Aucune archive reçue.", 404);
            var h = new StringBuilder($"<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>{E(name)}</title></head><body>\n<h1>{E(name)} : FINESS {E(finess)}, {year}-{period:00}</h1>\n");
            foreach (var a in held)
            {
                h.Append($"<h2>Archive {E(a.Type)} {E(a.Uuid)} reçue le {a.Received}</h2>\n<table border=\"1\"><tr><th>Fichier</th><th>Octets</th><th>Lignes</th></tr>\n");
                foreach (var f in Contents(a)) h.Append($"<tr><td>{E(f.Name)}</td><td>{f.Data.Length}</td><td>{Lines(f.Data).Length}</td></tr>\n");
                h.Append("</table>\n");
            }
            return Reply.Bytes(Encoding.UTF8.GetBytes(h.Append("</body></html>\n").ToString()), "text/html; charset=utf-8");
        }

        static string E(string s) => WebUtility.HtmlEncode(s ?? "");

        /// <summary>OQN valuation "api/miwig/process": with processType the valuation's state, with fileType its zip.</summary>
        static Reply Miwig(Req r)
        {
            string finess = r.F("finess");
            int year = Int(r.F("annee")), period = Int(r.F("periode"));
            if (Auth(r.F("username"), r.F("password"), finess) == null) return Reply.Text(Denied, 401);
            if (r.Form.ContainsKey("processType")) return Reply.Json(States(finess, year, period, r.F("processType"), true));
            return ValoZip(finess, year, period, r.F("fileType"));
        }

        /// <summary>
        /// DGF valuation "get_transmission_id/{y}/{p}/{finess}/{type}" (Basic credentials): the latest archive's
        /// transmission id when numeric, else the number the platform gave it; -1 with none. Written as a decimal
        /// number, which the client reads as a double.
        /// </summary>
        static Reply TransmissionId(Req r, Match m)
        {
            string basic = (r.Headers["Authorization"] ?? "").Replace("Basic ", "");
            string[] cred;
            try { cred = Encoding.UTF8.GetString(Convert.FromBase64String(basic)).Split(new[] { ':' }, 2); }
            catch (FormatException) { cred = new string[0]; }
            if (cred.Length < 2 || Auth(cred[0], cred[1], m.Groups[3].Value) == null) return Reply.Text(Denied, 401);
            var a = Held(m.Groups[3].Value, Int(m.Groups[1].Value), Int(m.Groups[2].Value)).FirstOrDefault();
            long id = a == null ? -1 : long.TryParse(a.TransmissionId, out var n) ? n : a.Id;
            return Reply.Bytes(Encoding.UTF8.GetBytes(id.ToString(CultureInfo.InvariantCulture) + ".0"), "application/json");
        }

        static Reply ValoZip(Req r, Match m) => ValoZip(m.Groups[3].Value, Int(m.Groups[1].Value), Int(m.Groups[2].Value), m.Groups[4].Value);

        /// <summary>
        /// Valuation zip: the files of the archives held, and VisualValo_OQN.csv (fileType VISUAL_OQN) or
        /// VisualValo_MCO.csv with one row per record line received (FINESS, key, file, record number, record).
        /// </summary>
        static Reply ValoZip(string finess, int year, int period, string fileType)
        {
            var held = Held(finess, year, period);
            if (held.Count == 0) return Reply.Text("Aucune archive reçue.", 404);
            bool oqn = fileType == "VISUAL_OQN";
            var csv = new StringBuilder(oqn ? "FINESS;RSA;CLE_RETOUR;LIBELLE_RETOUR\r\n" : "FINESS;CLE_RETOUR;FICHIER;RSA;LIBELLE_RETOUR\r\n");
            int n = 0;
            using (var ms = new MemoryStream())
            {
                using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    var names = new HashSet<string>();
                    foreach (var f in held.SelectMany(Contents))
                    {
                        if (names.Add(f.Name))
                            using (var s = zip.CreateEntry(f.Name).Open()) s.Write(f.Data, 0, f.Data.Length);
                        int line = 0;
                        foreach (var l in Lines(f.Data))
                        {
                            string key = $"{f.Name}:{++line}", text = l.Trim().Replace(';', ',');
                            n++;
                            csv.Append(oqn ? $"{finess};{n};{key};{text}\r\n" : $"{finess};{key};{f.Name};{n};{text}\r\n");
                        }
                    }
                    byte[] b = new UTF8Encoding(false).GetBytes(csv.ToString());
                    using (var s = zip.CreateEntry(oqn ? "VisualValo_OQN.csv" : "VisualValo_MCO.csv").Open()) s.Write(b, 0, b.Length);
                }
                return Reply.Bytes(ms.ToArray(), "application/zip");
            }
        }
    }
}
