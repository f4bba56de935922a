/*
 * Byte helpers: Swap reverses the byte order of 16- and 32-bit unsigned values, which
 * BlockFile.Write and VarSizeBlock.Add apply before writing, and HexDump formats byte arrays for
 * the debug logs.
 */
using System;
using System.Linq;

namespace ZALRIVO.WiringCheck.PcdFile.BlockFiles
{
    public static class Pglib
    {
        // Code to swap the endianness of UInt32 and UInt16 values
        public static ushort Swap(ushort value)
        {
            // Swaps the two bytes, so 0x1234 becomes 0x3412.
            return (ushort)(((value & 0xFF) << 8) | ((value  & 0xFF00) >> 8));
        }


        public static uint Swap (uint value)
        {
            // Each byte moves to its mirrored position, so 0x11223344 becomes 0x44332211.
            return (value&0xff) << 24 |
                (value&0xff00)<<8 |
                (value&0xff0000)>>8 |
                (value&0xff000000)>>24;
        }


        public static string HexDump(byte[] data, int bytesPerLine = 16)
        {
            if (data == null)
                return "Null";
            // Splits bytes into lines of bytesPerLine, each prefixed with its six-digit decimal
            // offset; 20 bytes give lines at 000000 and 000016.
            return data
                .Select((t, i) => new { t, chunk = i / bytesPerLine })
                .GroupBy(c => c.chunk)
                .Select(g => g.Select(c => string.Format("{0:X2} ", c.t)).Aggregate((s, i) => s + i))
                .Select((s, i) => string.Format("{0:d6}: {1}", i * bytesPerLine, s))
                .Aggregate("", (s, i) => s + i + Environment.NewLine)
                .TrimEnd(Environment.NewLine.ToCharArray());
        }

    }
}
