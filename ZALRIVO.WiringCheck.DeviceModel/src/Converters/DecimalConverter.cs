using System;

namespace ZALRIVO.WiringCheck.DeviceModel.Converters
{
    /// <summary>
    ///     Shows a raw value divided by a fixed divisor (e.g. mV as V with divisor 1000).
    /// </summary>
    public class DecimalConverter : IValueToDecimalConverter
    {
        public static readonly DecimalConverter None = new DecimalConverter(1);

        private readonly int divisor;

        public DecimalConverter(int divisor)
        {
            this.divisor = divisor;
        }

        public double Convert(int raw)
        {
            return (double)raw / divisor;
        }

        public int ConvertBackTo(double value)
        {
            return (int)Math.Round(value * divisor);
        }
    }
}
