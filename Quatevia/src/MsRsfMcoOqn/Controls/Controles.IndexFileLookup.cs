/*
 * Looks up a code in a binary index file and turns it into a result string. ResolveEntry first
 * screens the uppercased code with a pattern and prefix rules, some of which return an empty
 * string or the code itself without reading the file. Otherwise it opens the file, reads a slot
 * range from a table of 16-bit offsets after a 64-byte header, and scans 4-byte records in that
 * range for the code's fourth and fifth characters. A match is decoded and passed to ExpandCode,
 * and a miss falls back to ResolveCodePrefix.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace MsRsfMcoOqn.Controls
{
    public partial class Controles
    {
        #region "méthodes serveur"
        #region "acceder fichiers"
        /// <summary>
        /// Opens and closes its own stream on each call, so no file state is kept between lookups.
        /// </summary>
        private string ResolveEntry(string sCode, string sPathFileRet)
        {
            string ret = default;
            System.IO.FileStream fs = null;
            System.IO.BinaryReader br = null;
            // Only consulted for codes starting with J, where membership decides between returning
            // the code unchanged and returning an empty string.
            string[] mArrErreur = new[] { "99999", "99997", "99998", "88888", "77777", "66666", "55555", "44444", "33333", "E9998", "99999D", "99999E", "99999MO", "99999MP", "99999LF", "99999LG", "99999LH", "99999P", "99999R", "99999RM", "99999RST", "99999ST", "99999RM", "GOG9999", "99999D5", "99999D51", "99999SR", "99999Z", "99999DP", "E9999", "99999HA", "99999HC", "99999HD", "99999HJ", "99999HK", "99999HM", "99999HP", "99999HS", "99999N", "RAA9999", "SPC9999", "99999AD", "1100099", "1110099", "1440099", "1901099", "99999M", "99999S", "99999SA", "99999SC", "99999SD", "99999SF", "99999SG", "99999SH", "99999SJ", "99999SK", "99999SM", "99999SP", "99999SR", "99999SS", "99999ST", "99999SV", "99999SX", "99999SY", "99999SJ6", "99999SR7", "99999SR0", "99999SI5", "99999SA6", "99999SB7", "99999SC8", "99999SD9", "99999SE0", "99999SF1", "99999SZ9", "99999SX7", string.Empty };
            var mIntTailleStructure = default(int);
            var mIntIteration = default(int);
            var mIntCle = default(int);
            var mByteBuffer = default(byte[]);
            string mStrCodeTmp;
            var mIntTailleCleTotal = default(int);
            var mIntTailleCle20 = default(int);
            var mBlnTrouve = default(bool);
            long mLonValeurRetour = 0;
            // Uppercasing first makes the L, B and J prefix tests below ignore case.
            mStrCodeTmp = sCode.ToUpper();

            try
            {
                // The pattern is not anchored, so any code holding five consecutive digits
                // anywhere passes, and the optional D and Z add nothing to the test.
                if (Regex.IsMatch(mStrCodeTmp, @"\d{5}D?Z?") == false)
                {
                    ret = string.Empty;
                    return ret;
                }
                if (mStrCodeTmp.StartsWith(@"L") == true || mStrCodeTmp.StartsWith(@"B") == true)
                {
                    ret = string.Empty;
                    return ret;
                }
                if (mStrCodeTmp.Substring(0, 1) == @"J")
                {
                    if (Array.IndexOf(mArrErreur, mStrCodeTmp) == -1)
                    {
                        ret = string.Empty;
                        return ret;
                    }

                    ret = mStrCodeTmp;
                    return ret;
                }

                // A missing index file is an error rather than an empty result, unlike the
                // rejected codes above.
                if (File.Exists(sPathFileRet) == true)
                {
                    if (fs == null)
                    {
                        fs = new FileStream(sPathFileRet, FileMode.Open, FileAccess.Read, FileShare.Read);
                    }

                    if (br == null)
                    {
                        // Both the reader and the stream are released in the finally block,
                        // including on the early returns below.
                        br = new BinaryReader(fs, System.Text.Encoding.Default);
                    }
                }
                else
                {
                    throw new Exception(@"le fichier Cim ref n'existe pas");
                }

                try
                {
                    int mIntPosition;
                    // Slots are 2 bytes apart but 4 bytes are read at each, so a slot's end offset
                    // is the next slot's start.
                    int mIntTailleEntete = 64;
                    int mIntTailleEntier = 2;
                    int mIntTailleHeaderCim = 0;

                    if (string.Compare(mStrCodeTmp, 0, @"A00", 0, 2) >= 0)
                    {
                        mIntTailleHeaderCim = Convert.ToInt32(mStrCodeTmp.Substring(0, 3)) + 20;
                    }
                    else if (string.Compare(mStrCodeTmp, 0, @"A99", 0, 2) == 0)
                    {
                        mIntTailleHeaderCim = Convert.ToInt32(@"A00" + mStrCodeTmp.Substring(2, 1));
                    }
                    else if (string.Compare(mStrCodeTmp, 0, "A9", 0, 2) == 0)
                    {
                        mIntTailleHeaderCim = Convert.ToInt32(@"A1000" + mStrCodeTmp.Substring(2, 1));
                    }
                    else
                    {
                        // For example "12345" gives slot 123.
                        mIntTailleHeaderCim = Convert.ToInt32(mStrCodeTmp.Substring(0, 3));
                    }

                    // Slot 123 sits at (123 - 1) * 2 + 64 = 308 bytes from the start of the file.
                    mIntPosition = (mIntTailleHeaderCim - 1) * mIntTailleEntier + mIntTailleEntete;
                    fs.Seek(mIntPosition, SeekOrigin.Begin);
                    // Each 16-bit value is read high byte first.
                    mLonValeurRetour = Convert.ToInt64((br.ReadByte() * 256) + br.ReadByte());
                    mIntTailleStructure = Convert.ToInt32((br.ReadByte() * 256) + br.ReadByte());
                    // Equal start and end mean the slot has no records, and the code goes straight
                    // to ResolveCodePrefix.
                    if (mIntTailleStructure - mLonValeurRetour != 0)
                    {
                        mIntTailleCleTotal = 1020;
                        mIntTailleCle20 = 4;
                        mByteBuffer = new byte[(mIntTailleStructure - mLonValeurRetour) * mIntTailleCle20];

                        // charge toutes les cles ds un tableau

                        fs.Seek(mIntTailleCleTotal * mIntTailleEntier + mLonValeurRetour * mIntTailleCle20 + mIntTailleEntete, SeekOrigin.Begin);
                        mByteBuffer = br.ReadBytes(Convert.ToInt32((mIntTailleStructure - mLonValeurRetour) * mIntTailleCle20));
                        // The fourth and fifth characters, for example "45" gives 45, are compared
                        // with each record's first byte.
                        mIntCle = Convert.ToInt32(mStrCodeTmp.Substring(3, 2));
                        mIntIteration = 0;
                        mBlnTrouve = mByteBuffer[mIntIteration] != mIntCle;
                        // Steps one record at a time and stops at the first match or at the end of
                        // the buffer.
                        while (mBlnTrouve == true && mIntIteration < (mIntTailleStructure - mLonValeurRetour) * 4)
                        {
                            mIntIteration = mIntIteration + 4;
                            if (mIntIteration < (mIntTailleStructure - mLonValeurRetour) * 4)
                            {
                                mBlnTrouve = mByteBuffer[mIntIteration] != mIntCle;
                            }
                        }

                        if (mIntIteration < (mIntTailleStructure - mLonValeurRetour) * 4)
                        {
                            // The last three bytes of the matching record form a 24-bit value,
                            // high byte first.
                            mLonValeurRetour = mByteBuffer[mIntIteration + 1] * 256 * 256 + mByteBuffer[mIntIteration + 2] * 256 + mByteBuffer[mIntIteration + 3];
                            return ExpandCode(mLonValeurRetour);
                        }

                        // No record in the range matched.
                        return ResolveCodePrefix(mStrCodeTmp);
                    }

                    return ResolveCodePrefix(mStrCodeTmp);
                }
                catch (Exception ex)
                {
                    // Rethrows as a plain Exception that keeps the message and the original's
                    // inner exception.
                    throw new Exception(ex.Message, ex.InnerException);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }
            finally
            {
                // Runs after any return value, including ExpandCode's, has been computed.
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }

                if (br != null)
                {
                    br.Close();
                }
            }
        }
        #endregion "acceder fichiers"
        #endregion "méthodes serveur"
    }
}
