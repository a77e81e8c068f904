// Stand-in for the remote platform servers the client talks to, for local runs: one HttpListener on
// http://127.0.0.1:<port>/ (first argument, default 5080) answering by path; what it receives is kept under a data
// folder (second argument, default "data" beside the program) and every answer is built from it.
// Usage: mono PlatformServer.exe [port] [dataFolder]
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Newtonsoft.Json;

namespace PlatformServer
{
    /// <summary>One request: path, query, form fields (url-encoded or multipart) and the uploaded file, if any.</summary>
    class Req
    {
        public string Method, Path;
        public Uri Url;
        public NameValueCollection Query, Headers;
        public Dictionary<string, string> Form = new Dictionary<string, string>();
        public byte[] File;
        public string FileName;
        public string F(string name) => Form.TryGetValue(name, out var v) ? v : "";
    }

    class Reply
    {
        public int Status = 200;
        public string Type = "text/plain; charset=utf-8";
        public byte[] Body;
        public static Reply Text(string s, int status = 200) => new Reply { Status = status, Body = Encoding.UTF8.GetBytes(s) };
        public static Reply Json(object o) => new Reply { Type = "application/json; charset=utf-8", Body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(o)) };
        public static Reply Bytes(byte[] b, string type) => new Reply { Type = type, Body = b };
    }

    static partial class Platform
    {
        // Paths as the client builds them; matched on the end of the path so any base address prefix is accepted.
        static readonly (string Method, Regex Path, Func<Req, Match, Reply> Handle)[] Routes =
        {
            ("POST", new Regex("^/$"), (r, m) => CheckLogin(r)),
            ("POST", new Regex("/" + Hidden.SignInPath + "$"), (r, m) => SignIn(r)),
            ("POST", new Regex("/" + Hidden.ProfilesPath + "$"), (r, m) => Profiles(r)),
            ("POST", new Regex("/TransmitFile\\.ashx$", RegexOptions.IgnoreCase), (r, m) => Announce(r)),
            ("POST", new Regex("/TransmitInSeparationFile\\.ashx$", RegexOptions.IgnoreCase), (r, m) => Piece(r)),
            ("GET", new Regex("/dtransmit/years/(\\d+)/periods/(\\d+)/statuses/([^/]*)/champs/([^/]*)$"), ExpectedArchives),
            ("POST", new Regex("/dtransmit\\.php$"), (r, m) => ArchiveStates(r)),
            ("POST", new Regex("/api/miwig/process$"), (r, m) => Miwig(r)),
            ("POST", new Regex("/process$"), (r, m) => Process(r)),
            ("POST", new Regex("/devapi$"), (r, m) => Validation(r)),
            ("POST", new Regex("/ResultatHTM\\.aspx/ExporterResultat$"), (r, m) => Results(r)),
            ("GET", new Regex("/api/transmissions/get_transmission_id/(\\d+)/(\\d+)/([^/]+)/([^/]*)$"), TransmissionId),
            ("GET", new Regex("/api/visuvalo/get/(\\d+)/(\\d+)/([^/]+)/([^/]*)$"), ValoZip),
            ("GET", new Regex("\\.xml$", RegexOptions.IgnoreCase), (r, m) => UpdateDescription(r)),
        };

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            string home = AppDomain.CurrentDomain.BaseDirectory;
            DataDir = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(home, "data"));
            Load(home);
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Console.WriteLine($"PlatformServer on http://127.0.0.1:{port}/, data in {DataDir}");
            while (true)
            {
                var ctx = listener.GetContext();
                Reply reply;
                try { reply = Dispatch(Read(ctx.Request)); }
                catch (Exception e) { reply = Reply.Text(e.Message, 500); }
                Console.WriteLine($"{DateTime.Now:HH:mm:ss} {ctx.Request.HttpMethod} {ctx.Request.Url.PathAndQuery} -> {reply.Status}");
                try
                {
                    ctx.Response.StatusCode = reply.Status;
                    ctx.Response.ContentType = reply.Type;
                    ctx.Response.ContentLength64 = reply.Body.Length;
                    ctx.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                    ctx.Response.Close();
                }
                catch (Exception e) { Console.WriteLine("  reply not sent: " + e.Message); }
            }
        }

        static Reply Dispatch(Req r)
        {
            foreach (var route in Routes)
            {
                var m = route.Path.Match(r.Path);
                if (m.Success && route.Method == r.Method) return route.Handle(r, m);
            }
            return Reply.Text("Not found: " + r.Path, 404);
        }

        static Req Read(HttpListenerRequest hr)
        {
            var r = new Req { Method = hr.HttpMethod, Url = hr.Url, Path = hr.Url.AbsolutePath, Query = hr.QueryString, Headers = hr.Headers };
            byte[] body;
            using (var ms = new MemoryStream()) { hr.InputStream.CopyTo(ms); body = ms.ToArray(); }
            string type = hr.ContentType ?? "";
            if (type.StartsWith("application/x-www-form-urlencoded"))
            {
                var q = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body), Encoding.UTF8);
                foreach (string k in q.AllKeys) if (k != null) r.Form[k] = q[k];
            }
            else if (type.StartsWith("multipart/form-data"))
                ReadMultipart(r, body, Regex.Match(type, "boundary=\"?([^\";]+)").Groups[1].Value);
            return r;
        }

        /// <summary>Splits a multipart body on its boundary: text parts become fields, the part with a file name the file.</summary>
        static void ReadMultipart(Req r, byte[] body, string boundary)
        {
            byte[] delim = Encoding.ASCII.GetBytes("--" + boundary), blank = Encoding.ASCII.GetBytes("\r\n\r\n");
            int pos = IndexOf(body, delim, 0);
            while (pos >= 0 && pos + delim.Length + 2 <= body.Length && body[pos + delim.Length] != '-')
            {
                int start = pos + delim.Length + 2, next = IndexOf(body, delim, start), head = IndexOf(body, blank, start);
                if (next < 0 || head < 0) break;
                string headers = Encoding.UTF8.GetString(body, start, head - start);
                var data = new byte[Math.Max(0, next - 2 - (head + 4))];
                Array.Copy(body, head + 4, data, 0, data.Length);
                string name = Regex.Match(headers, "[; ]name=\"?([^\";\r\n]*)").Groups[1].Value;
                var file = Regex.Match(headers, "filename=\"?([^\";\r\n]*)");
                if (file.Success) { r.File = data; r.FileName = file.Groups[1].Value; }
                else r.Form[name] = Encoding.UTF8.GetString(data);
                pos = next;
            }
        }

        static int IndexOf(byte[] s, byte[] p, int from)
        {
            for (int i = from; i <= s.Length - p.Length; i++)
            {
                int j = 0;
                while (j < p.Length && s[i + j] == p[j]) j++;
                if (j == p.Length) return i;
            }
            return -1;
        }
    }
}
