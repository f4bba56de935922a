/*
 * Serializes a list of blocks in list order, either to a caller's BinaryWriter or to a fresh byte
 * array.
 */
using System.Collections.Generic;
using System.IO;

namespace ZALRIVO.WiringCheck.PcdFile.BlockFiles
{
	public class BlockList : List<BlockFile>
    {
		public BlockList()
        {
			this.Clear();
		}
		
		public BlockList(BlockFile block) : this()
        {
			this.Add(block);
		}
		
		public void Write(BinaryWriter writer)
        {
			foreach (BlockFile block in this)
            {
				block.Write(writer);
			}
		}
		
		public byte[] ToByteArray()
        {
			byte[] returnData;
			using (MemoryStream stream = new MemoryStream())
			{
				using (BinaryWriter writer = new BinaryWriter(stream))
				{
					foreach (BlockFile block in this)
                    {
						block.Write(writer);
					}
					
					// The array is taken while the writer is still open, so it holds every byte
					// written by the blocks above.
					returnData = stream.ToArray();
				}
			}
			return returnData;
		}
    }
}
