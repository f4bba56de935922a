namespace ZALRIVO.WiringCheck.DeviceModel.Visitors
{
    /// <summary>
    ///     An element built by a builder from the template of the named object.
    /// </summary>
    public interface IBuildable
    {
        void Accept(IBuilder builder, string objectName);
    }
}
