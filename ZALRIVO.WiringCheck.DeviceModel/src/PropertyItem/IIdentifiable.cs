/*
 * Gives an element the name by which it is identified.
 */
namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    public interface IIdentifiable
    {
        string Name { get; }
    }
}
