/*
 * Finds the FINESS code in an RSF file. The file is read line by line, and all whitespace and a
 * leading byte-order mark are removed from each line. The code is the 9-character field of the
 * first line starting with 'A'. PositionRsfA gives the field's offset from the length of the
 * compacted line. If no line starts with 'A', an empty string is returned.
 */
namespace DruidesClient.Services
{
    using Quatevia.Magiclib;
    using SharedRsfMcoOqn.Utils;
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Text.RegularExpressions;

    public class RsfOqnSrv
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetFinessRsfa(string fileRsf)
        {
            string ligne = string.Empty;
            UTF8Encoding encoding = new UTF8Encoding(false);
            using (StreamReader reader = new StreamReader(fileRsf, encoding))
            {
                while ((ligne = reader.ReadLine()) != null)
                {
                    // Every whitespace run is removed, not only the ends, so the offsets from
                    // PositionRsfA apply to the compacted line and not to the raw file layout.
                    ligne = string.Join("", Regex.Split(ligne, "\\s+")).TrimStart(new char[] { '\uFEFF' });
                    if ((ligne.Length > 0) && (ligne.Substring(0, 1) == "A"))
                    {
                        // Substring throws if the compacted line is shorter than the computed
                        // offset plus 9.
                        return ligne.Substring(PositionRsfA.FinessPmsi(ligne.Length), 9);
                    }
                }
            }
            return string.Empty;
        }
    }
}
