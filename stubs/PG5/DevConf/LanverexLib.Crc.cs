/*
 * Stand-in for the maker's library ElveRo.PG5.LanverexLib (not to be had): its CRC-32 members,
 * the standard reflected CRC-32 (polynomial 0xEDB88320). Crc32 == ~Crc32Partial(~0u, ...).
 */
namespace ElveRo.PG5
{
    public static partial class LanverexLib
    {
        private static readonly uint[] crcTable = MakeCrcTable();

        private static uint[] MakeCrcTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                var c = n;
                for (var k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }

        /// <summary>CRC-32 of the first length bytes of data.</summary>
        public static uint Crc32(byte[] data, int length)
        {
            return ~Crc32Partial(0xFFFFFFFFu, data, length);
        }

        /// <summary>Continues a CRC-32 over the first length bytes of data (no initial or final inversion).</summary>
        public static uint Crc32Partial(uint crc, byte[] data, int length)
        {
            for (var i = 0; i < length; i++)
            {
                crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            }
            return crc;
        }
    }
}
