/*
 * Produces file fingerprints: the lowercase hex SHA-256 of one file, a SHA-256 over several files
 * concatenated into a temporary file, an MD5 written in a 32-symbol alphabet, and a version value
 * hashing a temporary list of per-file SHA-256 values. The MD5 path turns each digest byte into a
 * fixed-width binary string and then into base-32 symbols through the conversion helpers. Each
 * method wraps a failure in a new Exception whose message is a French prefix followed directly by
 * the caught message.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CreateArchive.Archiver
{
	public class ControlIntegrite
	{
		/// <summary>
		/// One symbol per 5-bit value: indexes 0–9 give the digits and 10–31 give 'A'–'V', so 31
		/// maps to 'V'.
		/// </summary>
		private static char[] baseChars = new char[]
		{
			'0',
			'1',
			'2',
			'3',
			'4',
			'5',
			'6',
			'7',
			'8',
			'9',
			'A',
			'B',
			'C',
			'D',
			'E',
			'F',
			'G',
			'H',
			'I',
			'J',
			'K',
			'L',
			'M',
			'N',
			'O',
			'P',
			'Q',
			'R',
			'S',
			'T',
			'U',
			'V'
		};
		/// <summary>
		/// An empty array returns string.Empty. Otherwise the hash covers the files' bytes joined
		/// in array order, so reordering the same files changes it, while file names play no part.
		/// </summary>
		public static string CalculHashFiles(string[] sFilesPath)
		{
			if (sFilesPath.Length == 0)
			{
				return string.Empty;
			}
			TempFileCollection tempFileCollection = null;
			FileStream fileStream = null;
			FileStream fileStream2 = null;
			string result;
			try
			{
				tempFileCollection = new TempFileCollection();
				// With keepFile false, the Delete call in finally removes the temporary file
				// whether hashing succeeds or fails.
				tempFileCollection.AddFile(tempFileCollection.BasePath + ".toHash.txt", false);
				fileStream = new FileStream(tempFileCollection.BasePath + ".toHash.txt", FileMode.Create);
				for (int i = 0; i < sFilesPath.Length; i++)
				{
					fileStream2 = null;
					try
					{
						fileStream2 = new FileStream(sFilesPath[i], FileMode.Open, FileAccess.Read, FileShare.Read);
						byte[] array = new byte[fileStream2.Length];
						fileStream2.Read(array, 0, (int)fileStream2.Length);
						fileStream.Write(array, 0, (int)fileStream2.Length);
						fileStream.Flush();
					}
					finally
					{
						if (fileStream2 != null)
						{
							fileStream2.Close();
						}
					}
				}
				// Closing first flushes every written byte and releases the write handle before
				// CalculSha256HashFile opens the file for reading.
				fileStream.Close();
				result = ControlIntegrite.CalculSha256HashFile(tempFileCollection.BasePath + ".toHash.txt");
			}
			catch (Exception ex)
			{
				throw new Exception("Erreur lors du calcul du hash" + ex.Message);
			}
			finally
			{
				if (tempFileCollection != null)
				{
					tempFileCollection.Delete();
				}
				if (fileStream != null)
				{
					fileStream.Close();
				}
				if (fileStream2 != null)
				{
					fileStream2.Close();
				}
			}
			return result;
		}

		/// <summary>
		/// Each of the 16 MD5 bytes becomes a 10-digit binary string, which BinToBase32 splits into
		/// two symbols, giving 32 characters. Byte 255 is 0011111111, read as 00111 = 7 and 11111 =
		/// 31, so it yields "7V".
		/// </summary>
		public static string CalculHashFile(string sFilePath)
		{
			FileStream fileStream = null;
			string result;
			try
			{
				fileStream = new FileStream(sFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
				StringBuilder stringBuilder = new StringBuilder();
				MD5CryptoServiceProvider mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
				byte[] array = mD5CryptoServiceProvider.ComputeHash(fileStream);
				for (int i = 0; i < array.Length; i++)
				{
					stringBuilder.Append(ControlIntegrite.BinToBase32(ControlIntegrite.IntToBin(Convert.ToInt32(array[i]), 10)));
				}
				result = stringBuilder.ToString();
			}
			catch (Exception ex)
			{
				throw new Exception("Erreur lors du calcul du hash" + ex.Message);
			}
			finally
			{
				if (fileStream != null)
				{
					fileStream.Close();
				}
			}
			return result;
		}

		public static string CalculSha256HashFile(string sFilePath)
		{
			string result;
			try
			{
				using (SHA256 sha = SHA256.Create())
				{
					using (FileStream fileStream = File.OpenRead(sFilePath))
					{
						byte[] array = sha.ComputeHash(fileStream);
						string text = "";
						foreach (byte b in array)
						{
							text += b.ToString("x2");
						}
						result = text;
					}
				}
			}
			catch (Exception ex)
			{
				throw new Exception("Erreur lors du calcul du hash" + ex.Message);
			}
			return result;
		}

		/// <summary>
		/// Left-pads with zeros to a multiple of five and maps each 5-bit group through baseChars.
		/// "101" becomes "00101", which is 5, so the result is "5". An empty string gives an empty
		/// result.
		/// </summary>
		public static string BinToBase32(string sValue)
		{
			string result;
			try
			{
				int num = sValue.Length;
				if (num % 5 != 0)
				{
					num = (num / 5 + 1) * 5;
				}
				string text = sValue.PadLeft(num, '0');
				StringBuilder stringBuilder = new StringBuilder();
				for (int i = 0; i < num / 5; i++)
				{
					stringBuilder.Append(ControlIntegrite.baseChars[ControlIntegrite.BinToInt(text.Substring(5 * i, 5))]);
				}
				result = stringBuilder.ToString();
			}
			catch (Exception ex)
			{
				throw new Exception("Erreur lors de la conversion Binaire -> Base32" + ex.Message);
			}
			return result;
		}

		/// <summary>
		/// Reads most-significant digit first, doubling the total and adding each digit: "00111"
		/// runs 0, 0, 1, 3, 7.
		/// </summary>
		public static int BinToInt(string sValue)
		{
			int num = 0;
			try
			{
				for (int i = 0; i < sValue.Length; i++)
				{
					num = Convert.ToInt32(sValue.Substring(i, 1)) + 2 * num;
				}
			}
			catch (Exception ex)
			{
				throw new Exception("Erreur lors de la conversion Binaire -> Décimal" + ex.Message);
			}
			return num;
		}

		/// <summary>
		/// Each recursion level halves the value and lowers the width by one, and the last 0 or 1
		/// is padded to the remaining width. IntToBin(5, 10) therefore returns "0000000101".
		/// </summary>
		public static string IntToBin(int iValue, int iNbDigit)
		{
			string result;
			try
			{
				if (iValue / 2 == 0)
				{
					result = Convert.ToString(iValue % 2).PadLeft(iNbDigit, '0');
				}
				else
				{
					result = ControlIntegrite.IntToBin(iValue / 2, iNbDigit - 1) + Convert.ToString(iValue % 2);
				}
			}
			catch (Exception ex)
			{
				throw new Exception("Erreur lors de la conversion Décimal -> Binaire" + ex.Message);
			}
			return result;
		}

		/// <summary>
		/// Writes each file's SHA-256 hex and Environment.NewLine in list order to a UTF-8 file
		/// without a byte-order mark, then hashes that file. The value changes with any file's
		/// content, the list order or the platform newline. An empty list hashes an empty file.
		/// </summary>
		public static string CalculVersion(List<string> saLstFic)
		{
			StreamWriter streamWriter = null;
			TempFileCollection tempFileCollection = null;
			string result;
			try
			{
				Encoding encoding = new UTF8Encoding(false);
				tempFileCollection = new TempFileCollection();
				tempFileCollection.AddFile(tempFileCollection.BasePath + ".toHash.txt", false);
				streamWriter = new StreamWriter(tempFileCollection.BasePath + ".toHash.txt", false, encoding);
				for (int i = 0; i < saLstFic.Count; i++)
				{
					streamWriter.Write(ControlIntegrite.CalculSha256HashFile(saLstFic[i]) + Environment.NewLine);
				}
				streamWriter.Close();
				result = ControlIntegrite.CalculSha256HashFile(tempFileCollection.BasePath + ".toHash.txt");
			}
			catch (Exception ex)
			{
				throw new Exception("Erreur lors du calcul de la version d'auto complétion" + ex.Message);
			}
			finally
			{
				if (tempFileCollection != null)
				{
					tempFileCollection.Delete();
				}
				if (streamWriter != null)
				{
					streamWriter.Close();
				}
			}
			return result;
		}
	}
}
