namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    /// <summary>
    ///     The state a digital output takes on reset.
    /// </summary>
    public class LinkableResetOption : SelectionOption
    {
        public LinkableResetOption(string displayName)
            : base(displayName)
        {
        }
    }
}
