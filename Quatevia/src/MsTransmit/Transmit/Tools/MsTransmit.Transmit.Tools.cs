/*
 * Rijndael encrypts and decrypts byte arrays through CryptoStreams built from the key and IV of a
 * RijndaelManaged held by the nested Keys class. Its string overloads use UTF-16 text and
 * backslash-separated decimal bytes, the same format as the RSA class. Keys converts implicitly to
 * and from a byte array holding the key followed by the IV, so both sides can share one array.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace MsTransmit.Transmit.Tools
{
	public sealed class Rijndael
	{
		private UnicodeEncoding _encoder;
		private Keys _keys;
		public Rijndael()
		{
			this._encoder = new UnicodeEncoding();
			// Generates a fresh random key and IV.
			this._keys = new Keys();
		}
		public Rijndael(Keys keys)
		{
			this._encoder = new UnicodeEncoding();
			this._keys = keys;
		}

		public Keys UsedKeys
		{
			get { return this._keys; }
			set { this._keys = value; }
		}

		public byte[] Encrypt(byte[] data)
		{
			ICryptoTransform Encryptor = this._keys.Service.CreateEncryptor(this._keys.Service.Key, this._keys.Service.IV);
			MemoryStream mStream = new MemoryStream();
			CryptoStream cStream = new CryptoStream(mStream, Encryptor, CryptoStreamMode.Write);
			cStream.Write(data, 0, data.Length);
			// FlushFinalBlock writes the last padded block; without it mStream would lack the
			// final block.
			cStream.FlushFinalBlock();
			return mStream.ToArray();
		}

		public byte[] Decrypt(byte[] data)
		{
			ICryptoTransform Decryptor = this._keys.Service.CreateDecryptor(this._keys.Service.Key, this._keys.Service.IV);
			CryptoStream cStream = new CryptoStream(new MemoryStream(data), Decryptor, CryptoStreamMode.Read);
			MemoryStream output = new MemoryStream();
			byte[] Buffer = new byte[data.Length];
			int read;
			// Reads until the stream returns 0; the buffer length only sets the chunk size.
			while ((read = cStream.Read(Buffer, 0, Buffer.Length)) > 0)
				output.Write(Buffer, 0, read);
			return output.ToArray();
		}

		public string Decrypt(string data)
		{
			string[] newTable = data.Split('\\');
			if (newTable.Length != 0)
			{
				byte[] bytes = new byte[newTable.Length];
				for (int i = 0; i < newTable.Length; i++)
				{
					// Tokens must be decimal 0 to 255, as written by Encrypt(string); anything
					// else throws.
					if (!byte.TryParse(newTable[i], out bytes[i]))
						throw new Exception(this.GetType().Name + ": " + "décodage impossible");
				}

				return this._encoder.GetString(Decrypt(bytes));
			}
			return string.Empty;
		}

		public string Encrypt(string data)
		{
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

		#region Keys
		public sealed class Keys
		{
			private RijndaelManaged service;

			internal RijndaelManaged Service { get { return this.service; } }

			public Keys()
			{
				this.service = new RijndaelManaged();
				this.service.GenerateKey();
				this.service.GenerateIV();
			}

			/// <summary>
			/// key must hold at least Key.Length + IV.Length bytes: the first part becomes the key
			/// and the rest the IV. With the defaults of 32 and 16 bytes, a 48-byte array splits at
			/// index 32; a shorter array throws.
			/// </summary>
			public Keys(byte[] key)
			{
				this.service = new RijndaelManaged();
				byte[] buffer = new byte[this.service.Key.Length];
				for (int i = 0; i < this.service.Key.Length; i++)
				{
					buffer[i] = key[i];
				}
				this.service.Key = buffer;

				buffer = new byte[this.service.IV.Length];
				for (int i = 0; i < this.service.IV.Length; i++)
				{
					buffer[i] = key[i + this.service.Key.Length];
				}
				this.service.IV = buffer;
			}

			public int Size { get { return this.service.Key.Length + this.service.IV.Length; } }

			public static implicit operator Keys(byte[] key)
			{
				return new Keys(key);
			}

			/// <summary>
			/// Same layout as the byte[] constructor, so converting back and forth keeps both key
			/// and IV.
			/// </summary>
			public static implicit operator byte[](Keys key)
			{
				byte[] buffer = new byte[key.Size];
				key.service.Key.CopyTo(buffer, 0);
				key.service.IV.CopyTo(buffer, key.service.Key.Length);
				return buffer;
			}
		} 
		#endregion	
	}
}
