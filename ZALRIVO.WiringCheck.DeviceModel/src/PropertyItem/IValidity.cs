/*
 * Reports whether an element is valid and announces changes of validity.
 */
using System;

namespace ZALRIVO.WiringCheck.DeviceModel.PropertyItem
{
    public interface IValidity
    {
        bool IsValid { get; }

        event EventHandler<ValitationEventArgs> ValidityChanged;
    }
}
