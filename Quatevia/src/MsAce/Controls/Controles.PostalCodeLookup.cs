/*
 * Resolves a code to a result string: it screens the upper-cased code with a pattern, rejects two
 * prefixes, checks a third prefix against a fixed list, and otherwise reads a binary index file.
 * The index has a 64-byte preamble, then 2-byte slots chosen from the code's first three
 * characters, then 4-byte records. A slot and the slot after it give a start and an end record.
 * That range is scanned for a record whose first byte equals the code's fourth and fifth
 * characters read as a number. A hit passes the record's other three bytes to BuildCodeFromNumber,
 * and an empty range or a miss falls back to MapCodeToCategory.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
namespace MsAce.Controls
{
	public partial class Controles
	{
		/// <summary>
		/// NoInlining stops the JIT from inlining this method into its callers, so it always runs
		/// as its own frame.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string LookupRecordId(string code, string indexFilePath)
		{
			// This runs before the try, so a null code throws NullReferenceException directly,
			// without the rewrapping done by the catch blocks below.
			string upperCode = code.ToUpper();
			// Codes under the prefix tested further down are accepted only if they equal one of
			// these entries exactly after upper-casing, because Array.IndexOf uses string equality
			// and does no prefix or pattern matching.
			string[] starredCodes = new string[]
			{
				StringTable.StringLookup.Lookup(6694),
				StringTable.StringLookup.Lookup(6708),
				StringTable.StringLookup.Lookup(6722),
				StringTable.StringLookup.Lookup(6736),
				StringTable.StringLookup.Lookup(6750),
				StringTable.StringLookup.Lookup(6764),
				StringTable.StringLookup.Lookup(6778),
				StringTable.StringLookup.Lookup(6792),
				StringTable.StringLookup.Lookup(6806),
				StringTable.StringLookup.Lookup(6820),
				StringTable.StringLookup.Lookup(6834),
				StringTable.StringLookup.Lookup(6848),
				StringTable.StringLookup.Lookup(6862),
				StringTable.StringLookup.Lookup(6876),
				StringTable.StringLookup.Lookup(6890),
				StringTable.StringLookup.Lookup(6904),
				StringTable.StringLookup.Lookup(6918),
				StringTable.StringLookup.Lookup(6932),
				StringTable.StringLookup.Lookup(6946),
				StringTable.StringLookup.Lookup(6960),
				StringTable.StringLookup.Lookup(6974),
				StringTable.StringLookup.Lookup(6988),
				StringTable.StringLookup.Lookup(7002),
				StringTable.StringLookup.Lookup(7016),
				StringTable.StringLookup.Lookup(7030),
				StringTable.StringLookup.Lookup(7044),
				StringTable.StringLookup.Lookup(7058),
				StringTable.StringLookup.Lookup(7072),
				StringTable.StringLookup.Lookup(7086),
				StringTable.StringLookup.Lookup(7100),
				StringTable.StringLookup.Lookup(7114),
				StringTable.StringLookup.Lookup(7128),
				StringTable.StringLookup.Lookup(7142),
				StringTable.StringLookup.Lookup(7156),
				StringTable.StringLookup.Lookup(7170),
				StringTable.StringLookup.Lookup(7184),
				StringTable.StringLookup.Lookup(7198),
				StringTable.StringLookup.Lookup(7212),
				StringTable.StringLookup.Lookup(7226),
				StringTable.StringLookup.Lookup(7240),
				StringTable.StringLookup.Lookup(7254),
				StringTable.StringLookup.Lookup(7268),
				StringTable.StringLookup.Lookup(7282),
				StringTable.StringLookup.Lookup(7296),
				StringTable.StringLookup.Lookup(7310),
				StringTable.StringLookup.Lookup(7324),
				StringTable.StringLookup.Lookup(7338),
				StringTable.StringLookup.Lookup(7352),
				StringTable.StringLookup.Lookup(7366),
				StringTable.StringLookup.Lookup(7380),
				StringTable.StringLookup.Lookup(7394),
				StringTable.StringLookup.Lookup(7408),
				StringTable.StringLookup.Lookup(7422),
				StringTable.StringLookup.Lookup(7436),
				StringTable.StringLookup.Lookup(7450),
				StringTable.StringLookup.Lookup(7464),
				StringTable.StringLookup.Lookup(7478),
				StringTable.StringLookup.Lookup(7492),
				StringTable.StringLookup.Lookup(7506),
				StringTable.StringLookup.Lookup(7520),
				StringTable.StringLookup.Lookup(7534),
				StringTable.StringLookup.Lookup(7548),
				StringTable.StringLookup.Lookup(7562),
				StringTable.StringLookup.Lookup(7576),
				StringTable.StringLookup.Lookup(7590),
				StringTable.StringLookup.Lookup(7604),
				StringTable.StringLookup.Lookup(7618),
				StringTable.StringLookup.Lookup(7632),
				StringTable.StringLookup.Lookup(7646),
				StringTable.StringLookup.Lookup(7660),
				StringTable.StringLookup.Lookup(7674),
				StringTable.StringLookup.Lookup(7688),
				StringTable.StringLookup.Lookup(7702),
				StringTable.StringLookup.Lookup(7716),
				StringTable.StringLookup.Lookup(7730),
				StringTable.StringLookup.Lookup(7744),
				StringTable.StringLookup.Lookup(7758),
				StringTable.StringLookup.Lookup(7772),
				StringTable.StringLookup.Lookup(7786),
				StringTable.StringLookup.Lookup(7800),
				StringTable.StringLookup.Lookup(7814),
				StringTable.StringLookup.Lookup(7828),
				StringTable.StringLookup.Lookup(7842),
				StringTable.StringLookup.Lookup(7856),
				StringTable.StringLookup.Lookup(7870),
				StringTable.StringLookup.Lookup(7884),
				StringTable.StringLookup.Lookup(7898),
				StringTable.StringLookup.Lookup(7912),
				StringTable.StringLookup.Lookup(7926),
				StringTable.StringLookup.Lookup(7940),
				StringTable.StringLookup.Lookup(7954),
				StringTable.StringLookup.Lookup(7968),
				StringTable.StringLookup.Lookup(7982),
				StringTable.StringLookup.Lookup(7996),
				StringTable.StringLookup.Lookup(8010),
				StringTable.StringLookup.Lookup(8024),
				StringTable.StringLookup.Lookup(8038),
				StringTable.StringLookup.Lookup(8052),
				StringTable.StringLookup.Lookup(8066),
				StringTable.StringLookup.Lookup(8080),
				StringTable.StringLookup.Lookup(8094),
				StringTable.StringLookup.Lookup(8108),
				StringTable.StringLookup.Lookup(8122),
				StringTable.StringLookup.Lookup(8136),
				StringTable.StringLookup.Lookup(8150),
				StringTable.StringLookup.Lookup(8164),
				StringTable.StringLookup.Lookup(8178),
				StringTable.StringLookup.Lookup(8192),
				StringTable.StringLookup.Lookup(8206),
				StringTable.StringLookup.Lookup(8220),
				StringTable.StringLookup.Lookup(8234),
				StringTable.StringLookup.Lookup(8248),
				StringTable.StringLookup.Lookup(8262),
				StringTable.StringLookup.Lookup(8276),
				StringTable.StringLookup.Lookup(8290),
				StringTable.StringLookup.Lookup(8304),
				StringTable.StringLookup.Lookup(8318),
				StringTable.StringLookup.Lookup(8332),
				StringTable.StringLookup.Lookup(8346),
				StringTable.StringLookup.Lookup(8360),
				StringTable.StringLookup.Lookup(8374),
				StringTable.StringLookup.Lookup(8388),
				StringTable.StringLookup.Lookup(8402),
				StringTable.StringLookup.Lookup(8416),
				StringTable.StringLookup.Lookup(8430),
				StringTable.StringLookup.Lookup(8444),
				StringTable.StringLookup.Lookup(8458),
				StringTable.StringLookup.Lookup(8472),
				StringTable.StringLookup.Lookup(8486),
				StringTable.StringLookup.Lookup(8500),
				StringTable.StringLookup.Lookup(8514),
				StringTable.StringLookup.Lookup(8528),
				StringTable.StringLookup.Lookup(8542),
				StringTable.StringLookup.Lookup(8556),
				StringTable.StringLookup.Lookup(8570),
				StringTable.StringLookup.Lookup(8584),
				StringTable.StringLookup.Lookup(8598),
				StringTable.StringLookup.Lookup(8612),
				StringTable.StringLookup.Lookup(8626),
				StringTable.StringLookup.Lookup(8640),
				StringTable.StringLookup.Lookup(8654),
				StringTable.StringLookup.Lookup(8668),
				StringTable.StringLookup.Lookup(8682),
				StringTable.StringLookup.Lookup(8696),
				StringTable.StringLookup.Lookup(8710),
				StringTable.StringLookup.Lookup(8724),
				StringTable.StringLookup.Lookup(8738),
				StringTable.StringLookup.Lookup(8752),
				StringTable.StringLookup.Lookup(8766),
				StringTable.StringLookup.Lookup(8780),
				StringTable.StringLookup.Lookup(8794),
				StringTable.StringLookup.Lookup(8808),
				StringTable.StringLookup.Lookup(8822),
				StringTable.StringLookup.Lookup(8836),
				StringTable.StringLookup.Lookup(8850),
				StringTable.StringLookup.Lookup(8864),
				StringTable.StringLookup.Lookup(8878),
				StringTable.StringLookup.Lookup(8892),
				StringTable.StringLookup.Lookup(8906),
				StringTable.StringLookup.Lookup(8920),
				StringTable.StringLookup.Lookup(8934),
				StringTable.StringLookup.Lookup(8948),
				StringTable.StringLookup.Lookup(8962),
				StringTable.StringLookup.Lookup(8976),
				StringTable.StringLookup.Lookup(8990),
				StringTable.StringLookup.Lookup(9004),
				StringTable.StringLookup.Lookup(9018),
				StringTable.StringLookup.Lookup(9032),
				StringTable.StringLookup.Lookup(9046),
				StringTable.StringLookup.Lookup(9060),
				StringTable.StringLookup.Lookup(9074),
				StringTable.StringLookup.Lookup(9088),
				StringTable.StringLookup.Lookup(9102),
				StringTable.StringLookup.Lookup(9116),
				StringTable.StringLookup.Lookup(9130),
				StringTable.StringLookup.Lookup(9144),
				StringTable.StringLookup.Lookup(9158),
				StringTable.StringLookup.Lookup(9172),
				StringTable.StringLookup.Lookup(9186),
				StringTable.StringLookup.Lookup(9200),
				StringTable.StringLookup.Lookup(9214),
				StringTable.StringLookup.Lookup(9228),
				StringTable.StringLookup.Lookup(9242),
				StringTable.StringLookup.Lookup(9256),
				StringTable.StringLookup.Lookup(9270),
				StringTable.StringLookup.Lookup(9284),
				StringTable.StringLookup.Lookup(9298),
				StringTable.StringLookup.Lookup(9312),
				StringTable.StringLookup.Lookup(9326),
				StringTable.StringLookup.Lookup(9340),
				StringTable.StringLookup.Lookup(9354),
				StringTable.StringLookup.Lookup(9368),
				StringTable.StringLookup.Lookup(9382),
				StringTable.StringLookup.Lookup(9396),
				StringTable.StringLookup.Lookup(9410),
				StringTable.StringLookup.Lookup(9424),
				StringTable.StringLookup.Lookup(9438),
				StringTable.StringLookup.Lookup(9452),
				StringTable.StringLookup.Lookup(9466),
				StringTable.StringLookup.Lookup(9480),
				StringTable.StringLookup.Lookup(9494),
				StringTable.StringLookup.Lookup(9508),
				StringTable.StringLookup.Lookup(9522),
				StringTable.StringLookup.Lookup(9536),
				StringTable.StringLookup.Lookup(9550),
				StringTable.StringLookup.Lookup(9564),
				StringTable.StringLookup.Lookup(9578),
				StringTable.StringLookup.Lookup(9592),
				StringTable.StringLookup.Lookup(9606),
				StringTable.StringLookup.Lookup(9620),
				StringTable.StringLookup.Lookup(9634),
				StringTable.StringLookup.Lookup(9648),
				StringTable.StringLookup.Lookup(6664)
			};
			// These are declared outside the try so the finally block can close whatever was
			// opened, whichever path returns or throws.
			FileStream fileStream = null;
			BinaryReader binaryReader = null;
			try
			{
				// Any code that fails the pattern returns the rejection value at once, before any
				// prefix test or file access.
				if (!Regex.IsMatch(upperCode, StringTable.StringLookup.Lookup(926)))
				{
					return StringTable.StringLookup.Lookup(6664);
				}
				// Codes starting with either of these two prefixes are rejected the same way, so
				// they never reach the index file.
				if (upperCode.StartsWith(StringTable.StringLookup.Lookup(9662)) || upperCode.StartsWith(StringTable.StringLookup.Lookup(9670)))
				{
					return StringTable.StringLookup.Lookup(6664);
				}
				// Codes with this prefix never use the index file. The code is returned
				// upper-cased when it is in starredCodes and rejected otherwise.
				if (upperCode.StartsWith(StringTable.StringLookup.Lookup(9678)))
				{
					if (Array.IndexOf<string>(starredCodes, upperCode) == -1)
					{
						return StringTable.StringLookup.Lookup(6664);
					}
					return upperCode;
				}
				else
				{
					// A missing index file raises an exception here, which the outer catch rewraps
					// before it reaches the caller.
					if (File.Exists(indexFilePath))
					{
						if (fileStream == null)
						{
							// FileShare.Read lets other readers open the same index while this
							// stream is open.
							fileStream = new FileStream(indexFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
						}
						if (binaryReader == null)
						{
							// Only ReadByte and ReadBytes are used, so the encoding given here has
							// no effect on the values read.
							binaryReader = new BinaryReader(fileStream, Encoding.Default);
						}
					}
					else
					{
						throw new Exception(StringTable.StringLookup.Lookup(9686));
					}
					try
					{
						int preambleSize = 64;
						int slotSize = 2;
						int slotNumber;
						// The slot number comes from the first three characters. The >= test runs
						// first, so the two equality tests below only see codes whose first two
						// characters sort below that string. string.Compare with these arguments
						// compares only two characters, using the current culture. In the first
						// branch, a code starting "123" gives slot 123 + 20 = 143. Non-digit
						// characters make Convert.ToInt32 throw FormatException.
						if (string.Compare(upperCode, 0, StringTable.StringLookup.Lookup(9750), 0, 2) >= 0)
						{
							slotNumber = Convert.ToInt32(upperCode.Substring(0, 3)) + 20;
						}
						else if (string.Compare(upperCode, 0, StringTable.StringLookup.Lookup(9758), 0, 2) == 0)
						{
							// The third character is appended to a fixed string and the result is
							// parsed as the slot number, so codes that share these two leading
							// characters map to a run of slots set by that string.
							slotNumber = Convert.ToInt32(StringTable.StringLookup.Lookup(9750) + upperCode.Substring(2, 1));
						}
						else if (string.Compare(upperCode, 0, StringTable.StringLookup.Lookup(9766), 0, 2) == 0)
						{
							slotNumber = Convert.ToInt32(StringTable.StringLookup.Lookup(9774) + upperCode.Substring(2, 1));
						}
						else
						{
							// Codes that match none of the tested prefixes use their first three
							// characters directly as the slot number.
							slotNumber = Convert.ToInt32(upperCode.Substring(0, 3));
						}
						// Header slots are 2 bytes each after a 64-byte preamble, so slot n sits
						// at (n - 1) * 2 + 64; for slotNumber = 5 that is offset 72. Slot 1 is the first
						// entry, so slotNumber of 0 would seek to 62, inside the preamble.
						int slotOffset = (slotNumber - 1) * slotSize + preambleSize;
						fileStream.Seek((long)slotOffset, SeekOrigin.Begin);
						// Each slot is a big-endian 16-bit value, with the high byte first, so
						// bytes 0x01 0x2C give 300. The next two bytes are the following slot,
						// whose start serves as this slot's exclusive end.
						int firstRecord = Convert.ToInt32((int)binaryReader.ReadByte() * 256 + (int)binaryReader.ReadByte());
						int endRecord = Convert.ToInt32((int)binaryReader.ReadByte() * 256 + (int)binaryReader.ReadByte());
						// Equal start and end mean the slot has no records, so the code is
						// resolved by category without reading any records.
						if (endRecord - firstRecord == 0)
						{
							return this.MapCodeToCategory(upperCode);
						}
						// The record area starts after 1020 slots of 2 bytes plus the 64-byte
						// preamble, at byte 2104. Record k sits at 2104 + 4k, so a firstRecord of
						// 10 seeks to 2144.
						int headerSlotCount = 1020;
						int recordSize = 4;
						byte[] records = new byte[(endRecord - firstRecord) * recordSize];
						fileStream.Seek((long)(headerSlotCount * slotSize + firstRecord * recordSize + preambleSize), SeekOrigin.Begin);
						records = binaryReader.ReadBytes((endRecord - firstRecord) * recordSize);
						// The fourth and fifth characters form the suffix to match. For "12345"
						// the suffix is 45, which fits in the single key byte of each record.
						int suffix = Convert.ToInt32(upperCode.Substring(3, 2));
						int position = 0;
						// The first record is tested before the loop. The loop then advances four
						// bytes at a time and checks each record's key byte.
						bool notFound = (int)records[position] != suffix;
						// This is a linear scan in steps of 4 through the records for this prefix.
						// The inner bound check stops the read one record past the end, so a miss
						// leaves position equal to the record count times 4.
						while (notFound && position < (endRecord - firstRecord) * 4)
						{
							position += 4;
							if (position < (endRecord - firstRecord) * 4)
							{
								notFound = ((int)records[position] != suffix);
							}
						}
						// A position still inside the buffer means a record matched. Its three
						// bytes after the key form a big-endian 24-bit value, so 0x01 0x00 0x05
						// gives 65541.
						if (position < (endRecord - firstRecord) * 4)
						{
							long value = (long)((int)records[position + 1] * 256 * 256 + (int)records[position + 2] * 256 + (int)records[position + 3]);
							return this.BuildCodeFromNumber(value);
						}
						// When no record in the range matches the suffix, the code falls back to
						// the same category mapping used for empty slots.
						return this.MapCodeToCategory(upperCode);
					}
					catch (Exception ex)
					{
						// The new exception takes the caught exception's message and its
						// InnerException, not the caught exception itself. The outer catch then
						// wraps it a second time in the same way.
						throw new Exception(ex.Message, ex.InnerException);
					}
				}
			}
			catch (Exception ex2)
			{
				throw new Exception(ex2.Message, ex2.InnerException);
			}
			finally
			{
				// The finally block runs on every early return as well. Those returns happen
				// before either object is created, so the null checks are what keep them from
				// failing here.
				if (fileStream != null)
				{
					fileStream.Close();
					fileStream.Dispose();
				}
				if (binaryReader != null)
				{
					binaryReader.Close();
				}
			}
		}
	}
}
