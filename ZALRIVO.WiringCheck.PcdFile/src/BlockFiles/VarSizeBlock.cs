/*
 * Collects a block's payload piece by piece: ParseDbx creates one per record, passes each parsed
 * element to Add(object), then calls Finalise, which copies the gathered bytes into Data and sets
 * the header length and CRC. Multi-byte numbers are stored byte-swapped and strings are
 * zero-terminated. Until Finalise runs, Data stays unset and the header length and CRC keep their
 * initial values.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics.CodeAnalysis;

namespace ZALRIVO.WiringCheck.PcdFile.BlockFiles
{

    [SuppressMessage("ReSharper", "InconsistentNaming")]

    /// <summary>
    /// This is a variable size block of bins and bytes to go into a container block
    /// </summary>
    public class VarSizeBlock : BlockFile
    {
        private readonly static ILog log = LogManager.GetLogger(typeof(VarSizeBlock));

        /// <summary>
        /// Grows with every Add; later adds reach Data only when Finalise is called again.
        /// </summary>
        private readonly List<byte> byteBuffer;

        public VarSizeBlock(ushort type, ushort flags)
            : base(type,flags)
        {
            byteBuffer = new List<byte>();
        }

        public void Add(byte[] values)
        {
            foreach (var b in values)
            {
                byteBuffer.Add(b);
            }
        }

        public void Add(byte value)
        {
            byteBuffer.Add(value);
        }

        public void Add(ushort value)
        {
            // Swapping before GetBytes stores 0x1234 as bytes 12 34 on a little-endian machine.
            var data = System.BitConverter.GetBytes(Pglib.Swap(value));
            Add(data);
        }
        
        public void Add(uint value)
        {
            var data = System.BitConverter.GetBytes(Pglib.Swap(value));
            Add(data);
        }

        public void Add(string value)
        {
            // The trailing zero byte terminates the string, so "AB" adds three bytes.
            var data = Encoding.Default.GetBytes(value);
            Add(data);
            Add((byte)0);
        }

        public void Add(object obj)
        {
            // Dispatches on the boxed runtime type; any other type, such as int, is logged and
            // dropped.
            if (obj is uint) Add((uint)obj);
            else if (obj is ushort) Add((ushort)obj);
            else if (obj is byte) Add((byte)obj);
            else if (obj is byte[]) Add((byte[])obj);
            else if (obj is string) Add((string)obj);
            else 
                log.ErrorFormat("Add object of unexpected type {0}", obj.GetType().FullName);
        }

        public void Finalise()
        {
            // Call after the last Add and before ToByteArray or Write, which emit Data and Header
            // as they stand.
            Data = byteBuffer.ToArray();
            Header.Length = (uint) Data.Length;
            Header.Crc = ElveRo.PG5.LanverexLib.Crc32(Data, Data.Length);
        }
    }
}
