/*
 * RSA encrypts byte arrays of any length by cutting them into blocks of key size minus 11 bytes,
 * the room left by PKCS#1 v1.5 padding, and encrypting each block to a full key-size block.
 * Decrypt reverses this block by block. Both rely on Library.CopyByteArray and GetByteArrayRange,
 * which clamp lengths to the arrays instead of throwing. The string overloads turn text into
 * UTF-16 bytes and write ciphertext as decimal byte values joined by backslashes. Library also
 * detects the Windows version and caches it, uppercases text while dropping French accents, and
 * builds a WebProxy with optional credentials.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Net;

namespace MsTransmit.Transmit.Tools
{
	public sealed class RSA
	{
		private RSACryptoServiceProvider _rsa;
		private UnicodeEncoding _encoder;
		/// <summary>
		/// Key size in bytes and largest plaintext per block; with a 1024-bit key these are 128 and
		/// 117.
		/// </summary>
		private int myKeySize;
		private int mySrcBlockLength;

		public RSA()
		{
			this._rsa = new RSACryptoServiceProvider();
			this._encoder = new UnicodeEncoding();
			computeSizes();
		}

		/// <summary>
		/// Sizes are computed after the import because KeySize comes from the imported modulus.
		/// </summary>
		public RSA(string xmlPublicKey)
		{
			this._rsa = new RSACryptoServiceProvider();
			this._encoder = new UnicodeEncoding();
			RsaXmlKeys.XmlKeyConverter.ImportXmlKey(this._rsa, xmlPublicKey);
			computeSizes();
		}

		private void computeSizes()
		{
			this.myKeySize = this._rsa.KeySize / 8;
			this.mySrcBlockLength = this.myKeySize - 11;
		}
		/// <summary>
		/// Serializes with private parameters included, so the provider must hold a private key for
		/// this to succeed.
		/// </summary>
		public string PublicKey { get { return this._rsa.ToXmlString(true); } }

		public byte[] Encrypt(byte[] data)
		{
			// Empty input is returned as the same array. Example with a 1024-bit key: 250 bytes
			// gives 2 full blocks plus a 16-byte remainder, so 3 blocks and a 384-byte result.
			if (data.Length == 0)
				return data;
			int myKeySize = (this._rsa.KeySize / 8);
			int mySrcBlockLength = myKeySize - 11;
			int blockCount = (data.Length / mySrcBlockLength);
			if (data.Length % mySrcBlockLength > 0)
				blockCount++;
			byte[] result = new byte[myKeySize * blockCount];
			for (int i = 0; i < blockCount; i++)
			{
				int srcBlockOffst = i * mySrcBlockLength;
				int srcBlockEnd = srcBlockOffst + mySrcBlockLength - 1;
				// GetByteArrayRange shortens the last block to the bytes left; each ciphertext
				// block fills exactly myKeySize bytes at i * myKeySize.
				Library.CopyByteArray(this._rsa.Encrypt(Library.GetByteArrayRange(data, srcBlockOffst, srcBlockEnd - srcBlockOffst + 1), false), 0, result, i * myKeySize, myKeySize);
			}
			return result;
		}

		/// <summary>
		/// crypte un nombre d’octets défini à partir d’une position donnée depuis le buffer source vers un buffer de destination
		/// </summary>
		/// <param name="src">Buffer source</param>
		/// <param name="srcOffset">Position de départ dans le buffer source</param>
		/// <param name="srcLength">Nombre d’octets depuis la position de départ</param>
		/// <param name="dst">Buffer de destination</param>
		/// <returns>Nombre d’octets réellement cryptés</returns>
		public int Encrypt(byte[] src, int srcOffset, int srcLength, byte[] dst)
		{
			if (src.Length == 0 || srcLength == 0 || this._rsa == null)
				return 0;
			// Ceiling of srcLength over the block length, e.g. 118 bytes with 117-byte blocks
			// gives 2 blocks.
			int blockCount = (srcLength / this.mySrcBlockLength);
			if (srcLength % this.mySrcBlockLength > 0)
				blockCount++;
			int totalCryptedLength = blockCount * this.myKeySize;

			// Ciphertext always starts at dst[0], whatever srcOffset is, so dst needs blockCount *
			// myKeySize bytes.
			if (dst.Length < totalCryptedLength)
				throw new Exception("Buffer destination trop petit.");

			int currentBlock = 0;
			int currentSrcOffest = srcOffset;
			int currentDstOffset = 0;
			while (currentBlock < blockCount)
			{
				// Math.Min trims the final block to the bytes remaining before srcOffset +
				// srcLength.
				Library.CopyByteArray(this._rsa.Encrypt(Library.GetByteArrayRange(src, currentSrcOffest, Math.Min(this.mySrcBlockLength, srcOffset + srcLength - currentSrcOffest)), false), 0, dst, currentDstOffset, this.myKeySize);
				currentBlock++;
				currentSrcOffest += this.mySrcBlockLength;
				currentDstOffset += this.myKeySize;
			}

			return totalCryptedLength;
		}

		/// <summary>
		/// Décrypte le buffer reçu
		/// </summary>
		/// <param name="data">Buffer source</param>
		/// <returns>Buffer décrypté</returns>
		public byte[] Decrypt(byte[] data)
		{
			if (data.Length == 0 || this._rsa == null)
				return new byte[0];

			// A decrypted block is at most mySrcBlockLength bytes, so this buffer can hold the
			// last one.
			byte[] dataBloc = new byte[this.mySrcBlockLength];

			// On décrypte le dernier bloc décrypté à part pour ne pas avoir à déplacer les données à chaque fois
			int decryptedLength = this.Decrypt(data, data.Length - this.myKeySize, this.myKeySize, dataBloc);

			// Puis on crée le buffer de résultat à la taille estimée
			byte[] result = new byte[this.mySrcBlockLength * (data.Length / this.myKeySize - 1) + decryptedLength];

			// Et on copie le dernier bloc décrypté
			Library.CopyByteArray(dataBloc, 0, result, result.Length - decryptedLength, decryptedLength);

			// décryptage normal
			Decrypt(data, 0, data.Length - this.myKeySize, result);
			return result;
		}

		/// <summary>
		/// décrypte un nombre d’octets défini à partir d’une position donnée depuis le buffer source vers un buffer de destination
		/// </summary>
		/// <param name="src">Buffer source</param>
		/// <param name="srcOffset">Position de départ dans le buffer source</param>
		/// <param name="srcLength">Nombre d’octets depuis la position de départ</param>
		/// <param name="dst">Buffer de destination</param>
		/// <returns>Nombre d’octets réellement décryptés</returns>
		public int Decrypt(byte[] src, int srcOffset, int srcLength, byte[] dst)
		{
			if (src.Length == 0 || srcLength == 0 || this._rsa == null)
				return 0;

			// Ciphertext only comes in whole key-size blocks; any other length is rejected before
			// decrypting.
			if ((srcLength % this.myKeySize) > 0)
				throw new Exception("impossible to decrypt a fragment with a length which is'nt multiple of " + this.myKeySize.ToString() + ".");

			int totalDecryptLength = 0;
			int blockCount = (srcLength / this.myKeySize);
			byte[] dataBloc = new byte[this.myKeySize];

			for (int i = 0; i < blockCount; i++)
			{
				int index = srcOffset + (i * this.myKeySize);
				Library.CopyByteArray(src, index, dataBloc, 0, this.myKeySize);
				byte[] decryptedData = this._rsa.Decrypt(dataBloc, false);
				// Blocks are written back to back from dst[0], so the return value is the sum of
				// the actual plaintext lengths; CopyByteArray clamps the copy if dst is too short.
				Library.CopyByteArray(decryptedData, 0, dst, totalDecryptLength, decryptedData.Length);
				totalDecryptLength += decryptedData.Length;
			}

			return totalDecryptLength;
		}

		public string Decrypt(string data)
		{
			if (data.Equals(string.Empty))
				return string.Empty;
			// Inverse of Encrypt(string): parses backslash-separated decimal bytes, throwing on
			// any token outside 0 to 255, then decrypts and decodes the result as UTF-16.
			string[] newTable = data.Split('\\');
			if (newTable.Length != 0)
			{
				byte[] bytes = new byte[newTable.Length];
				for (int i = 0; i < newTable.Length; i++)
				{
					if (!byte.TryParse(newTable[i], out bytes[i]))
						throw new Exception(this.GetType().Name + ": " + "impossible to decrypt string: null parameters");
				}
				return this._encoder.GetString(Decrypt(bytes));
			}
			return string.Empty;
		}

		public string Encrypt(string data)
		{
			// Each ciphertext byte is written in decimal and joined by backslashes, e.g. bytes 12
			// and 255 become "12\255"; an empty string gives an empty result.
			byte[] buffer = this.Encrypt(this._encoder.GetBytes(data));

			StringBuilder sBuilder = new StringBuilder();
			for (int i = 0; i < buffer.Length; i++)
			{
				if (sBuilder.Length > 0)
					sBuilder.Append("\\");
				sBuilder.Append(buffer[i].ToString());
			}
			return sBuilder.ToString();
		}

	}

	public static class Library
	{

		/// <summary>
		/// Unknown doubles as "not detected yet", so detection reruns on every call while the
		/// platform stays unmapped.
		/// </summary>
		internal static WindowsVersion systemVersion = WindowsVersion.Unknown;

		/// <summary>
		/// Win32Windows is told apart by minor version and Win32NT by major version; major 5 with
		/// minor 0 is Windows2000 and any other minor is WindowsXP, while unlisted values leave
		/// Unknown.
		/// </summary>
		public static WindowsVersion GetSystemVersion()
		{
			if (systemVersion == WindowsVersion.Unknown)
			{
				systemVersion = WindowsVersion.Unknown;
				OperatingSystem os = Environment.OSVersion;
				switch (os.Platform)
				{
					case PlatformID.Win32Windows:
						switch (os.Version.Minor)
						{
							case 0:
								systemVersion = WindowsVersion.Windows95; break;
							case 10:
								// Revision is compared as text; with minor 10, any other revision
								// maps to Windows98.
								if (os.Version.Revision.ToString() == "2222")
									systemVersion = WindowsVersion.Windows98SecondEdition;
								else
									systemVersion = WindowsVersion.Windows98; break;
							case 90:
								systemVersion = WindowsVersion.WindowsMe; break;
						}
						break;
					case PlatformID.Win32NT:
						switch (os.Version.Major)
						{
							case 3:
								systemVersion = WindowsVersion.WindowsNT3_51; break;
							case 4:
								systemVersion = WindowsVersion.WindowsNT4; break;
							case 5:
								if (os.Version.Minor == 0)
									systemVersion = WindowsVersion.Windows2000;
								else
									systemVersion = WindowsVersion.WindowsXP; break;
						}
						break;
				}
			}
			return systemVersion;
		}

		/// <summary>
		/// Maps the listed lowercase accented letters to unaccented capitals and uppercases
		/// everything else with the current culture; e.g. "été" becomes "ETE". Accented capitals
		/// such as 'É' fall to the default branch and keep their accent.
		/// </summary>
		public static string UpperAndFilterEmphasis(string _string)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < _string.Length; i++)
			{
				switch (_string[i])
				{
					case 'à':
					case 'â':
					case 'ä':
						sb.Append("A"); break;
					case 'é':
					case 'è':
					case 'ê':
					case 'ë':
						sb.Append("E"); break;
					case 'ç':
						sb.Append("C"); break;
					case 'î':
					case 'ï':
						sb.Append("I"); break;
					case 'ù':
					case 'û':
						sb.Append("U"); break;
					case 'ô':
						sb.Append("O"); break;
					default:
						sb.Append(_string[i].ToString().ToUpper()); break;
				}
			}
			return sb.ToString();
		}

		public static void CopyByteArray(byte[] source, int sourceOffset, byte[] destination, int destinationOffset, int length)
		{
			// Length is cut to what fits in both arrays; e.g. a 10-byte source at offset 8 with
			// length 5 copies 2 bytes. A negative result copies nothing.
			if ((sourceOffset + length) > source.Length)
				length = source.Length - sourceOffset;
			if ((destinationOffset + length) > destination.Length)
				length = destination.Length - destinationOffset;

			for (int i = 0; i < length; i++)
			{
				destination[destinationOffset] = source[sourceOffset];
				destinationOffset++;
				sourceOffset++;
			}
		}

		public static byte[] GetByteArrayRange(byte[] array, int offset, int length)
		{
			// An offset past the end yields an empty array; an offset equal to the length also
			// does, through a clamped length of 0.
			if (offset > array.Length)
			{
				return new byte[0];
			}
			else if (offset + length > array.Length)
				length = array.Length - offset;
			byte[] returnedByteArray = new byte[length];
			CopyByteArray(array, offset, returnedByteArray, 0, length);
			return returnedByteArray;
		}


		/// <summary>
		/// Returns null when _useProxy is false; otherwise builds the proxy from host and port and
		/// adds credentials when _useAuthentification is set.
		/// </summary>
		public static WebProxy CreateProxy(
				bool _useProxy,
				string _proxyHost,
				int _proxyPort,
				bool _useAuthentification,
				string _proxyUser,
				string _proxyPassword)
		{
			WebProxy webProxy = null;
			if (_useProxy)
			{
				#region Sanity check
				// Appends the port unless the host text already contains it, after trimming
				// trailing slashes and backslashes; e.g. "host/" with 8080 becomes "host:8080".
				if (_proxyPort > 0 && !_proxyHost.Contains(":" + _proxyPort.ToString()))
				{
					_proxyHost = _proxyHost.TrimEnd('/').TrimEnd('\\') + ":" + _proxyPort.ToString();
				}
				Uri uri = null;

				if (Uri.TryCreate(_proxyHost, UriKind.RelativeOrAbsolute, out uri))
				{
					bool sansPort = false;
					try
					{
						// Port throws for a relative URI; the empty catch then leaves sansPort
						// false.
						sansPort = uri.Port != 80;
					}
					catch
					{
					}

					string c = uri.OriginalString;
					try
					{
						// AbsoluteUri throws for relative URIs, so c keeps OriginalString in that
						// case.
						c = uri.AbsoluteUri;
					}
					catch { }

					// The host-and-port constructor is used only for a relative URI with a
					// non-zero port; every other parsed case passes the address string alone.
					if (_proxyPort != 0 && !sansPort && !uri.IsAbsoluteUri)
					{
						webProxy = new WebProxy(c, _proxyPort);
					}
					else
					{
						webProxy = new WebProxy(c);
					}
				}
				else
				{
					// Text that Uri cannot parse is passed straight to WebProxy together with the
					// port.
					webProxy = new WebProxy(_proxyHost, _proxyPort);
				}

				if (_useAuthentification)
				{
					//patch pour assurer la retro compatibilité du séparateur de style NT Domain '/'
					_proxyUser = _proxyUser.Replace("/", @"\");

					if (_proxyUser.Contains(@"\"))
					{
						string[] operandes = _proxyUser.Split(new char[] { '\\' });
						NetworkCredential nc = new NetworkCredential(operandes[1], _proxyPassword, operandes[0]);
						webProxy.Credentials = nc;
					}
					else
					{
						NetworkCredential nc = new NetworkCredential(_proxyUser, _proxyPassword);
						webProxy.Credentials = nc;
					}
				}
			}
			return webProxy;
		}
	}
} 
#endregion
