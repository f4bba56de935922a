namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    /// <summary>
    ///     The reset value of an output, alone or as part of a reset option.
    /// </summary>
    public class LinkableResetValue : ValueOption
    {
    }
}
