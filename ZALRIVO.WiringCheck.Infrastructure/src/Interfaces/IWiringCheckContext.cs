/*
 * Shared application state: the current configuration and whether it has changed since the last
 * save, with change notification.
 */
using System.ComponentModel;
using ZALRIVO.WiringCheck.DeviceModel;

namespace ZALRIVO.WiringCheck.Infrastructure.Interfaces
{
    public interface IWiringCheckContext : INotifyPropertyChanged
    {
        Configuration Configuration { get; set; }
        bool HasConfigurationChangedSinceLastSave { get; set; }
    }
}
