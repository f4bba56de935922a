/*
 * Block header of five unsigned 32-bit fields, kept in declaration order by sequential layout.
 */
using System.Runtime.InteropServices;

namespace ZALRIVO.WiringCheck.PcdFile.BlockFiles
{
    [StructLayout(LayoutKind.Sequential)]
    public struct BlocHeader
    {
        public uint Id;
        public uint Type;
        public uint Flags;
        public uint Length;
        public uint Crc;
    }
}
