/*
 * Contract for one module I/O: its position, direction, raw value, check status and option list.
 */
using System.Collections.ObjectModel;
using ZALRIVO.WiringCheck.DeviceModel.PropertyItem;

namespace ZALRIVO.WiringCheck.DeviceModel.InputOutput
{
    public interface IInputOutput
    {
        int Index { get; set; }

        bool IsInput { get; set; }

        int Value { get; set; }

        IoStatus Status { get; set; }

        ObservableCollection<IIoOption> IoOptions { get; }
    }
}
