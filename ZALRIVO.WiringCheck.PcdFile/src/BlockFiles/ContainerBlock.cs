using ElveRo.PG5;
using System.Diagnostics.CodeAnalysis;

namespace ZALRIVO.WiringCheck.PcdFile.BlockFiles
{

    [SuppressMessage("ReSharper", "InconsistentNaming")]

    /// <summary>
    /// Implementation of a Container block element for PCD file
    /// </summary>
    public class ContainerBlock : BlockFile
    {
        /// <summary>
        /// Constructor for container.
        /// </summary>
        /// <param name="flags">Flags for Container Block</param>
        /// <param name="block">Block to put into the container.</param>
        public ContainerBlock(uint flags, BlockFile block)
            : base((uint)BlockType.Container, flags, block)
        {
        }

        public ContainerBlock(uint flags, BlockList blocks)
            : base((uint)BlockType.Container, flags)
        {
            // Manually loop around calculating CRC 
            var crc = unchecked((uint) -1);

            // Keep track of total length
            var totalLength = 0;

            foreach (var block in blocks)
            {
                var data = block.ToByteArray();
                crc = LanverexLib.Crc32Partial(crc, data, data.Length);
                totalLength += data.Length;
            }

            // Turn list of blocks into byte array of data
            Data = blocks.ToByteArray();

            // Length of data must be set for constructor
            Header.Length = (uint)totalLength;

            // Set Crc (note ^ -1 at end) 
            Header.Crc = crc ^ unchecked((uint)-1);
        }
    }
}
