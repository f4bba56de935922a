namespace ZALRIVO.WiringCheck.DeviceModel.Element
{
    /// <summary>
    ///     An element shown in the navigation: a slot container or a slot.
    /// </summary>
    public interface IContainer
    {
    }
}
