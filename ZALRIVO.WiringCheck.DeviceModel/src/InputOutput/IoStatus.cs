namespace ZALRIVO.WiringCheck.DeviceModel.InputOutput
{
    /// <summary>
    ///     Result of the wiring check of one I/O.
    /// </summary>
    public enum IoStatus
    {
        NotVerified = 0,
        Functional,
        NotFunctional
    }
}
