namespace ZALRIVO.WiringCheck.DeviceModel.InputOutput
{
    /// <summary>
    ///     What an I/O of a module is used for, as the templates map it.
    /// </summary>
    public enum IoUsage
    {
        Undefined = 0,
        Free,
        Input,
        Output,
        AnalogDigital,
        ModifiableInterruptInput,
        BasicInterruptInput,
        PulseWidthModulation,
        WatchDog,
        Universal,
        Power,
        AnalogueSupplyVoltage,
        DigitalSupplyVoltage,
        AnalogueReference,
        AnalogueGround,
        CommonSupplyVoltage
    }
}
