using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    /// <summary>
    ///     An element holding a list of I/O options (an I/O or a controller).
    /// </summary>
    public interface IIoOptionRoot
    {
        ObservableCollection<IIoOption> IoOptions { get; }

        IEnumerable<IIoOption> GetLeafOptions();
    }
}
