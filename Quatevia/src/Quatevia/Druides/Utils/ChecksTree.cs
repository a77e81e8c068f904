// Stand-in written from DruidesApiControler.ExportFilesAsync (Crypto.ComputeChecksTreeAsync(files, hash), Item1 written
// to the .SHA512 file): checksum over a list of files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Quatevia.Magiclib.Security
{
    public static class Crypto
    {
        /// <summary>
        /// Hashes each file (Item2, hex, in list order), then hashes the joined file hashes into the root (Item1).
        /// </summary>
        public static Task<Tuple<string, List<string>>> ComputeChecksTreeAsync(IEnumerable<string> files, HashAlgorithm algorithm)
        {
            return Task.Run(() =>
            {
                var leaves = new List<string>();
                foreach (var file in files)
                {
                    using (var fs = File.OpenRead(file))
                    {
                        leaves.Add(ToHex(algorithm.ComputeHash(fs)));
                    }
                }
                var root = ToHex(algorithm.ComputeHash(Encoding.ASCII.GetBytes(string.Join("\n", leaves))));
                return Tuple.Create(root, leaves);
            });
        }

        private static string ToHex(byte[] hash) => BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
    }
}
