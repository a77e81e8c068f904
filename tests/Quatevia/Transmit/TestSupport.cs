using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Quatevia.Tests.Transmit
{
    /// <summary>Answers each request in-process from a table (path -> status, body); nothing leaves the machine.</summary>
    internal sealed class CannedHandler : HttpMessageHandler
    {
        private readonly Dictionary<string, Tuple<HttpStatusCode, string>> answers = new Dictionary<string, Tuple<HttpStatusCode, string>>();
        public readonly List<string> Requests = new List<string>();

        public CannedHandler On(string pathEnd, string body, HttpStatusCode status = HttpStatusCode.OK)
        {
            answers[pathEnd] = Tuple.Create(status, body);
            return this;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken token)
        {
            var path = request.RequestUri.AbsolutePath;
            Requests.Add(request.Method + " " + path + (request.Content == null ? "" : " " + await request.Content.ReadAsStringAsync()));
            foreach (var a in answers)
                if (path.EndsWith(a.Key))
                    return new HttpResponseMessage(a.Value.Item1) { Content = new StringContent(a.Value.Item2, Encoding.UTF8, "application/json") };
            return new HttpResponseMessage(HttpStatusCode.NotFound) { Content = new StringContent("") };
        }
    }

    internal static class TempWork
    {
        private static readonly object cwdLock = new object();

        public static string NewDir()
        {
            var d = Path.Combine(Path.GetTempPath(), "qtransmit_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            return d;
        }

        /// <summary>Some services read their reference files from the working folder when built.</summary>
        public static T BuiltIn<T>(string dir, Func<T> build)
        {
            lock (cwdLock)
            {
                var old = Directory.GetCurrentDirectory();
                Directory.SetCurrentDirectory(dir);
                try { return build(); }
                finally { Directory.SetCurrentDirectory(old); }
            }
        }
    }
}
