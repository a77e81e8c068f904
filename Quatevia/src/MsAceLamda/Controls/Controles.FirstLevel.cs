/*
 * Maps an upper-cased code to a result string by reading a binary file at a given path. Codes that
 * fail a format check, or start with either of two excluded prefixes, yield an empty string. Codes
 * starting with CM are checked against an in-memory list without opening the file. For all other
 * codes, the first three characters pick a directory slot near the start of the file, and that
 * slot gives a range of four-byte records. Characters four and five are searched for among those
 * records: a match passes a three-byte address to ComposeLookupCode, while no match or an empty
 * range falls back to GetCategoryFromPrefix.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace MsAceLamda.Controls
{
    /// <summary>
    /// Overided class of control
    /// </summary>
    public partial class Controles
    {
        #region methode de protection

        /// <summary>
        /// Décode le code en argument en fonction de la liste de passe
        /// </summary>
        /// <param name="p_codeACoder">Code à décoder</param>
        /// <param name="p_chemin">chemin du coffre</param>
        /// <returns>Le code décodé</returns>
        private string ResolveCode(string p_codeACoder, string p_chemin)
        {
            // Déclaration des variables locales
            string l_codeACoder = p_codeACoder.ToUpper();
            // Consulted only for codes beginning with CM, which are kept only if they equal one
            // entry exactly, trailing spaces included.
            string[] l_tableauDesPremiersChifres = { "008095", "170195", "187595", "498395",
                                                     "022989", "022999", "42", "41", "43", "44", "46", "22", "45", "47", "463", "483",
                                                     "502995", "512995", "602695", "643195", "340899", "360899", "482899",
                                                     "47", "48",
                                                     "523195", "0", "00", "07", "02", "03", "06", "3", "51", "52", "53",
                                                     "60", "61", "62", "63", "64", "65", "66", "68", "73", "74", "75", "76", "77", "78", "79", "80", "81",
                                                     "82", "83", "84", "85", "86", "87", "88", "89", "90", "91", "63", "92", "64", "93", "94", "95", "96",
                                                     "99 ", "22", "23", "26", "28", "31", "32", "33", "35", "36", "38", "42", "43", "46", "47", "49", "11 ",
                                                     "12 ", "13 ", "15 ", "16 ", "17 ", "20 ", "21 ", "18 ", "19 ", "181", "191", "222", "232", "262", "282",
                                                     "312", "322", "332", "352", "362", "382", "422", "432", "462", "472", "492", "112", "121", "131", "151",
                                                     "161", "171", "201", "211", "181", "191", "102", "112", "172", "182", "292", "312", String.Empty };
            // Declared outside the try so the finally block can close whatever was opened, on
            // every exit path.
            FileStream stream = null;
            BinaryReader r = null;
            try
            {
                // test le format du code
                if (!Regex.IsMatch(l_codeACoder, "^[0-9A-Z][0-9]*"))
                {
                    // The pattern only requires a leading digit or uppercase letter, so an empty
                    // code is rejected here, and later characters are left to the numeric
                    // conversions below, which throw on non-digits.
                    return String.Empty;
                }
                // Evite de retourner ces codes faux
                if (l_codeACoder.StartsWith("89900100") || l_codeACoder.StartsWith("870002"))
                {
                    return String.Empty;
                }
                if (l_codeACoder.StartsWith("CM"))
                {
                    if (Array.IndexOf(l_tableauDesPremiersChifres, l_codeACoder) == -1)
                    {
                        return String.Empty;
                    }
                    return l_codeACoder;
                }
                // vérifie si le fichier exist, l'ouvre en mode lecture seul  
                if (System.IO.File.Exists(p_chemin))
                {
                    if (stream == null)
                    {
                        stream = new FileStream(p_chemin, FileMode.Open, FileAccess.Read, FileShare.Read);
                    }
                    if (r == null)
                    {
                        r = new BinaryReader(stream, Encoding.Default);
                    }
                }
                else
                {
                    // A missing file is an error rather than an empty result, and the outer catch
                    // wraps it again.
                    throw new Exception("Fichier de protection introuvable");
                }

                // Section de recherche du Code de sortie par le code en argument
                try
                {
                    // définition des variables intementaire
                    int l_longueur;
                    // Offsets used below: the directory starts at byte 64, each directory slot is
                    // 2 bytes, records start after 1020 slots, and each record is 4 bytes.
                    int l_enteteIdx = 64;
                    int l_longueurIdx = 2;
                    int l_index = 0;
                    bool l_test;
                    int l_initialisation = 1020;
                    int l_longueurEnregistrementPropriete = 4;
                    /* Conversion du code sur 3 positions */
                    if (string.Compare(l_codeACoder, 0, "900", 0, 2) >= 0)
                    {
                        // Codes whose first two characters sort at or after 90 use their first
                        // three digits plus 20, so 905xx gives index 925.
                        l_index = System.Convert.ToInt32(l_codeACoder.Substring(0, 3)) + 20;
                    }
                    else if (string.Compare(l_codeACoder, 0, "90", 0, 2) == 0)
                    {
                        l_index = System.Convert.ToInt32("90" + l_codeACoder.Substring(2, 1));
                    }
                    else if (string.Compare(l_codeACoder, 0, "87", 0, 2) == 0)
                    {
                        // Codes beginning with 87 are placed by their third digit, so 873xx gives
                        // index 943.
                        l_index = System.Convert.ToInt32("94" + l_codeACoder.Substring(2, 1));
                    }
                    else
                    {
                        // Any other code uses its first three characters as the index, which
                        // throws unless all three are digits.
                        l_index = System.Convert.ToInt32(l_codeACoder.Substring(0, 3));
                    }
                    /* index de répertoire du code de 3 caractères à rechercher */
                    l_longueur = (l_index - 1) * l_longueurIdx + l_enteteIdx;
                    /* Positionnemnt à l'entrée dans la plage */
                    stream.Seek(l_longueur, SeekOrigin.Begin);
                    /* lecture de la longueur */
                    int l_valeurDebut = System.Convert.ToInt32(r.ReadByte() * 256 + r.ReadByte());
                    // The start value read just before and this end value are each two bytes, high
                    // byte first, read from the slot at (index - 1) * 2 + 64; for code 12345 the
                    // index is 123 and the slot sits at byte 308.
                    int l_valeurFin = System.Convert.ToInt32(r.ReadByte() * 256 + r.ReadByte());
                    if ((l_valeurFin - l_valeurDebut) != 0)
                    {
                        long l_adressePropriete;
                        // Records for the slot begin at 64 + 1020 * 2 + start * 4, so a start of
                        // 10 gives byte 2144, and (end - start) records of 4 bytes are read from
                        // there.
                        byte[] Data = new byte[(l_valeurFin - l_valeurDebut) * l_longueurEnregistrementPropriete];
                        /* Positionnement sur la table de propriete */
                        stream.Seek(l_initialisation * l_longueurIdx + l_valeurDebut * l_longueurEnregistrementPropriete + l_enteteIdx, SeekOrigin.Begin);
                        Data = r.ReadBytes((l_valeurFin - l_valeurDebut) * l_longueurEnregistrementPropriete);
                        // Characters four and five give the value sought, and a code shorter than
                        // five characters throws here.
                        int l_propriete = System.Convert.ToInt32(l_codeACoder.Substring(3, 2));
                        int IdxTable = 0;
                        l_test = (Data[IdxTable] != l_propriete);
                        // Checks the first byte of each record in turn; on exit IdxTable is either
                        // the offset of the match or the buffer length when nothing matched.
                        while (l_test && IdxTable < ((l_valeurFin - l_valeurDebut) * 4))
                        {
                            IdxTable = IdxTable + 4;
                            if (IdxTable < ((l_valeurFin - l_valeurDebut) * 4))
                            {
                                l_test = (Data[IdxTable] != l_propriete);
                            }
                        }
                        if (IdxTable < ((l_valeurFin - l_valeurDebut) * 4))
                        {
                            // The other three bytes form an address, high byte first: bytes 1, 2
                            // and 3 give 65536 + 512 + 3 = 66051.
                            l_adressePropriete = (Data[IdxTable + 1] * 256 * 256) + (Data[IdxTable + 2] * 256) + Data[IdxTable + 3];
                            return ComposeLookupCode(l_adressePropriete);
                        }
                        else
                        {
                            return GetCategoryFromPrefix(l_codeACoder);
                        }
                    }
                    else
                    {
                        return GetCategoryFromPrefix(l_codeACoder);
                    }
                }
                catch (Exception ex)
                {
                    // Rethrows as a new Exception that carries the original message and inner
                    // exception.
                    throw new Exception(ex.Message, ex.InnerException);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }
            finally
            {
                /* Arrete la séquence */
                if (stream != null)
                {
                    // Also runs after the early returns above, which leave both objects null, so
                    // nothing is closed in that case.
                    stream.Close();
                    stream.Dispose();
                }
                if (r != null)
                {
                    r.Close();
                }
            }
        }
        #endregion
    }
}
