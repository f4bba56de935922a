/*
 * Exposes an item's names, current and default integer values and range validator.
 */
namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    public interface IItemValue
    {
        string Name { get; }

        string DisplayName { get; }

        int Value { get; }

        int DefaultValue { get; }

        MinMaxValidator MinMaxValidator { get; }
    }
}
