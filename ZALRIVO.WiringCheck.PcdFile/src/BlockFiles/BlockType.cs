/*
 * Numeric block type codes stored as ushort, spanning 700 to 799.
 */
namespace ZALRIVO.WiringCheck.PcdFile.BlockFiles
{
    public enum BlockType : ushort
    {
        Base = 700,
        Version = 701,
        IoSlot = 702,
        Onboard = 703,
        Container = 799,
    }
}
