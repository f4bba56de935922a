/*
 * Gives the options of an I/O that the user edits: its leaf options, the selections and values
 * that its composite options are made of.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;

namespace ZALRIVO.WiringCheck.Configurator.Views
{
    public class LeafOptionsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var io = value as InputOutput;
            return io == null ? null : io.GetLeafOptions().ToList();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
