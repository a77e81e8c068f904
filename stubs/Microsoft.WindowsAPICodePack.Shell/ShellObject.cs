// Stand-in for the Windows API Code Pack (NuGet Microsoft.WindowsAPICodePack-Shell, not served here):
// ShellObject.FromParsingName, resolving a file system path to a shell item.
using System;
using System.IO;

namespace Microsoft.WindowsAPICodePack.Shell
{
    public class ShellObject
    {
        private ShellObject(string parsingName) { ParsingName = parsingName; }

        public string ParsingName { get; }

        /// <summary>The item for an existing file or folder; a path that names nothing throws.</summary>
        public static ShellObject FromParsingName(string parsingName)
        {
            if (string.IsNullOrEmpty(parsingName)) throw new ArgumentNullException(nameof(parsingName));
            string full = Path.GetFullPath(parsingName);
            if (!File.Exists(full) && !Directory.Exists(full)) throw new FileNotFoundException("The system cannot find the file specified.", full);
            return new ShellObject(full);
        }
    }
}
