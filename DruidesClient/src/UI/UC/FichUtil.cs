// Written from its caller (ucMcoFichsup.Controle, which puts the text after the application folder).
using System.IO;

namespace DruidesClient.UI.UC
{
    internal static class FichUtil
    {
        /// <summary>The text as the next part of a path: one directory separator before it.</summary>
        public static string SlashRight(string texte) => Path.DirectorySeparatorChar + (texte ?? string.Empty).TrimStart('\\', '/');
    }
}
