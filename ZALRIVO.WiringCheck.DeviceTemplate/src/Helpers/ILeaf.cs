/*
 * Generic contract for an object exposing a readable and writable Value.
 */
namespace ZALRIVO.WiringCheck.DeviceTemplate.Helpers
{
    internal interface ILeaf<T>
    {
        T Value { get; set; }
    }
}
