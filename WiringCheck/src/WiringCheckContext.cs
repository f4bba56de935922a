/*
 * Holds the current device configuration and a flag for unsaved changes, as one shared instance
 * for all importers. SetProperty raises PropertyChanged only when the new value differs from the
 * stored one.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Mvvm;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.Infrastructure.Interfaces;

namespace WiringCheck
{
    [Export(typeof(IWiringCheckContext))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class WiringCheckContext : BindableBase, IWiringCheckContext
    {
        private Configuration configuration;
        private bool hasConfigurationChangedSinceLastSave;

        public Configuration Configuration
        {
            set { SetProperty(ref this.configuration, value); }
            get { return this.configuration; }
        }

        public bool HasConfigurationChangedSinceLastSave
        {
            set { SetProperty(ref this.hasConfigurationChangedSinceLastSave, value); }
            get { return this.hasConfigurationChangedSinceLastSave; }
        }
    }
}
