using System;

namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    /// <summary>
    ///     Tells the validity an option (or I/O) has after a change.
    /// </summary>
    public class ValitationEventArgs : EventArgs
    {
        public ValitationEventArgs(bool validChange)
        {
            ValidChange = validChange;
        }

        public bool ValidChange { get; private set; }
    }
}
