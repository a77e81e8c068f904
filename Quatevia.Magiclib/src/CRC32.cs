// Stand-in written for the build: the CRC32 helper MagicSign calls (standard CRC-32, polynomial 0xEDB88320, ASCII input).
using System;
using System.Text;

namespace Quatevia.Magiclib
{
    internal static class CRC32
    {
        private static uint[] table;

        internal static void Init()
        {
            table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                table[i] = c;
            }
        }

        internal static byte[] Crc32(string data)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.ASCII.GetBytes(data)) crc = table[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return BitConverter.GetBytes(~crc);
        }
    }
}
