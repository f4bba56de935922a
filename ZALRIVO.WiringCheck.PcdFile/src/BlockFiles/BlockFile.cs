using log4net;
using ElveRo.PG5;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace ZALRIVO.WiringCheck.PcdFile.BlockFiles
{

    [SuppressMessage("ReSharper", "InconsistentNaming")]
    
    /// <summary>
    /// Base class for all of the elements in a PCD file
    /// </summary>
    public abstract class BlockFile
    {
        private readonly static ILog log = LogManager.GetLogger(typeof (BlockFile));

        public static readonly byte[] Id = new byte[] {0x53, 0x41, 0x49, 0x41};

        public byte[] Data;
        public BlocHeader Header;

        /// <summary>
        /// Constructor, create an empty block
        /// </summary>
        protected BlockFile(uint type=0, uint flags=0)
        {
            Header.Id = System.BitConverter.ToUInt32(Id, 0);
            Header.Type = type;
            Header.Flags = flags;
            log.DebugFormat("<ctor> : type={0} flags={1}", Header.Type, Header.Flags);
        }

        /// <summary>
        /// Constructor, create a Block with a bit of binary data in it
        /// </summary>
        /// <param name="type">Type of block</param>
        /// <param name="flags">Block flags</param>
        /// <param name="data">Data to go into block</param>
        protected BlockFile(uint type, uint flags, byte[] data)
            : this(type,flags)
        {
            Data = data;
            Header.Length = (uint) Data.Length;
            Header.Crc = LanverexLib.Crc32(Data, Data.Length);
            log.DebugFormat("<ctor> : size={0} crc={1}\n{2}", Header.Length, Header.Crc, Pglib.HexDump(Data));
        }

        /// <summary>
        /// Constructor, create the data block with a data inside, and have it serialise for us...
        /// </summary>
        /// <param name="data">Data</param>
        protected BlockFile(uint type, uint flags, BlockFile data)
            : this(type,flags,data.ToByteArray())
        {
        }

        /// <summary>
        /// Change the data payload
        /// </summary>
        public void SetData(byte[] data)
        {
            Data = data;
            Header.Length = (uint)data.Length;
            Header.Crc = LanverexLib.Crc32(Data, Data.Length);
            log.DebugFormat("SetData : size={0} crc={1}\n{2}", Header.Length, Header.Crc, Pglib.HexDump(Data));
        }

        public void SetData(BlockFile data)
        {
            SetData(data.ToByteArray());
        }

        /// <summary>
        /// Serializer/marshaller
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            writer.Write( Header.Id);
            writer.Write( Pglib.Swap(Header.Type));
            writer.Write( Pglib.Swap(Header.Flags));
            writer.Write( Pglib.Swap(Header.Length));
            writer.Write( Pglib.Swap(Header.Crc));
            writer.Write( Data);
            writer.Flush();
        }

        /// <summary>
        /// Convert to byte array, using convoluted block and method of dealing with BinaryWriter
        /// </summary>
        public byte[] ToByteArray()
        {
            using (var mem = new MemoryStream())
            {
                using (var writer = new BinaryWriter(mem))
                {
                    Write(writer);
                    return mem.ToArray();
                }
            }
        }

    }
}
