/*
 * A RangeItem subtype that adds no members; all behaviour comes from RangeItem.
 */
namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    public class UniqueRangeItem : RangeItem
    {
    }
}
