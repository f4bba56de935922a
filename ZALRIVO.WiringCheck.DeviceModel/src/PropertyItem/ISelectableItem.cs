/*
 * Names an entry that a selection option can offer and select.
 */
namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    public interface ISelectableItem
    {
        string Name { get; set; }

        string DisplayName { get; set; }
    }
}
