using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    public interface IIoOption : IValidity, INotifyPropertyChanged
    {
        string Name { get; }

        string DisplayName { get; }

        bool ReadOnly { get; set; }

        /// <summary>
        ///     The options holding a value of their own (a composite returns those of its parts).
        /// </summary>
        IEnumerable<IIoOption> GetLeafOptions();

        /// <summary>
        ///     All options below this one, each followed by its own children.
        /// </summary>
        IEnumerable<IIoOption> GetChildOptions();

        event EventHandler<EventArgs> IoOptionChanged;
    }
}
