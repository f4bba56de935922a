/*
 * Read-only naming contract for device objects: internal name and display name.
 */
namespace ZALRIVO.WiringCheck.DeviceModel
{
    public interface IObjectInfo
    {
        string Name { get; }

        string DisplayName { get; }
    }
}
