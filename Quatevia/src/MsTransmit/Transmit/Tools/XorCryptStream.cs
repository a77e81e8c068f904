/*
 * Wraps another stream and XORs every byte read or written with a key made by XORing the caller's
 * key with the fixed KEY. The key byte used for each data byte depends on that byte's position in
 * the wrapped stream, so a byte written at a position decodes when read back at the same position.
 * Flush, Seek, Length, Position and SetLength pass straight through.
 */
using System.IO;
using System.Text;

namespace MsTransmit.Transmit.Tools
{
    public class XorCryptStream : Stream
    {
        private static readonly byte[] KEY = Encoding.ASCII.GetBytes("43Wx01LG7R3!j4sH");
        private Stream _stream;
        private byte[] _krypt;
        private int _lenKrypt;

        public XorCryptStream(Stream stream, byte[] key)
        {
            // The combined key has the caller's key length, since Crypt sizes its output by its
            // first argument. That key must be non-empty because Read and Write take positions
            // modulo _lenKrypt.
            _krypt = Crypt(key, KEY);
            _lenKrypt = _krypt.Length;
            _stream = stream;
        }

        /// <summary>
        /// Cycles the key over the data: 5 bytes with a 2-byte key use key indices 0,1,0,1,0. XOR
        /// undoes itself, so a second call with the same key restores the input.
        /// </summary>
        public static byte[] Crypt(byte[] data, byte[] key)
        {
            var crypted = new byte[data.Length];

            for (var i = 0; i < crypted.Length; i++)
                crypted[i] = (byte)(data[i] ^ key[i % key.Length]);

            return crypted;
        }

        public static string Crypt(string data, string key)
        {
            var crypted = new char[data.Length];
            for (var i = 0; i < data.Length; i++)
            {
                crypted[i] = (char)(data[i] ^ key[i % key.Length]);
            }

            return new string(crypted);
        }

        public override bool CanRead => _stream.CanRead;

        public override bool CanSeek => _stream.CanSeek;

        public override bool CanWrite => _stream.CanWrite;

        public override void Flush()
        {
            _stream.Flush();
        }

        public override long Length => _stream.Length;

        public override long Position
        {
            get => _stream.Position;
            set => _stream.Position = value;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            var crypted = new byte[count];
            // The position is taken before reading, so byte i sits at pos + i. With pos 18 and a
            // 16-byte key, byte 0 uses key index 2.
            var pos = _stream.Position;
            var cnt = _stream.Read(crypted, 0, count);
            for (var i = 0; i < cnt; i++)
            {
                buffer[offset + i] = (byte)(crypted[i] ^ _krypt[(i + pos) % _lenKrypt]);
            }

            return cnt;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            var crypted = new byte[count];
            for (var i = 0; i < count; i++)
                crypted[i] =
                    (byte)(buffer[offset + i] ^ _krypt[(i + Position) % _lenKrypt]);

            _stream.Write(crypted, 0, count);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return _stream.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            _stream.SetLength(value);
        }
    }
}
