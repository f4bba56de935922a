namespace ZALRIVO.WiringCheck.DeviceModel.Converters
{
    /// <summary>
    ///     Converts the raw integer value of an analog I/O to the value shown in its unit and back.
    /// </summary>
    public interface IValueToDecimalConverter
    {
        double Convert(int raw);

        int ConvertBackTo(double value);
    }
}
