using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Quatevia.Druides.MiWig.Sejours.Utils
{
    /// <summary>
    /// Packing of the stays file, written from DruidesLocalDb.SaveSejoursToFile, its only caller:
    /// the temp file src goes into the archive dest (with the cnam key file when it exists), under
    /// the name given by the template ("$uid$" and "$file$" replaced; empty template: the file
    /// name). Each method returns the name the file got in the archive.
    /// </summary>
    internal static class ZipHelper
    {
        /// <summary>When set, the crypt step moves the file as it is instead of crypting it.</summary>
        public static bool MoveOrCrypt { get; set; }

        public static string ZipZip(string name, string dest, string src, string cnam, string uid, string template, string pass)
            => Pack(dest, src, EntryName(name, uid, template), cnam, uid, null);

        public static string ZipCrypt(string name, string dest, string src, string cnam, string uid, string template, string pass)
        {
            if (!MoveOrCrypt) return Pack(dest, src, EntryName(name, uid, template), cnam, uid, pass);
            File.Copy(src, dest, true);
            return Path.GetFileName(dest);
        }

        public static string ZipCryptAndZip(string name, string dest, string src, string cnam, string uid, string template, string pass)
        {
            var crypted = dest + ".crypt";
            var entry = ZipCrypt(name, crypted, src, cnam, uid, template, pass);
            Pack(dest, crypted, entry + ".zip", null, uid, null);
            File.Delete(crypted);
            return entry;
        }

        private static string EntryName(string name, string uid, string template)
            => string.IsNullOrEmpty(template) ? Path.GetFileName(name) : template.Replace("$uid$", uid).Replace("$file$", Path.GetFileName(name));

        private static string Pack(string dest, string src, string entry, string cnam, string uid, string pass)
        {
            using (var zip = new ZipOutputStream(File.Create(dest)))
            {
                zip.SetComment(uid ?? "");
                if (!string.IsNullOrEmpty(pass)) zip.Password = pass;
                Add(zip, src, entry, pass);
                if (!string.IsNullOrEmpty(cnam) && File.Exists(cnam)) Add(zip, cnam, Path.GetFileName(cnam), pass);
            }
            return entry;
        }

        private static void Add(ZipOutputStream zip, string file, string entry, string pass)
        {
            zip.PutNextEntry(new ZipEntry(entry) { AESKeySize = string.IsNullOrEmpty(pass) ? 0 : 256 });
            using (var input = File.OpenRead(file)) input.CopyTo(zip);
            zip.CloseEntry();
        }
    }
}
