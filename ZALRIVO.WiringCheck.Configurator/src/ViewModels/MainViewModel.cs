using log4net;
using ZALRIVO.App.Infrastructure.Interfaces;
using ZALRIVO.App.Infrastructure.Services;
using ZALRIVO.WiringCheck.Infrastructure.Events;
using ZALRIVO.WiringCheck.Infrastructure.Interfaces;
using ZALRIVO.WiringCheck.Infrastructure.Resources;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using System.ComponentModel.Composition;

namespace ZALRIVO.WiringCheck.Configurator.ViewModels
{
    /// <summary>
    /// Import the constructor.
    /// It is accessible from WiringCheck.Configurator.Views
    /// </summary>
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public class MainViewModel : BindableBase
    {
        private readonly IEventAggregator eventAggregator;
        private static readonly ILog log = LogManager.GetLogger(typeof(MainViewModel));

        private bool isWindowEnabled;
        private string statusInfo;

        /// <summary>
        /// Logger for user data.
        /// </summary>
        public IDataLogger UserLogger => DataLogger.GetInstance();

        /// <summary>
        /// Interface  setup app connection
        /// </summary>
        public IOnline Online { get; private set; }

        /// <summary>
        /// Determine if the window is enabled for editing
        /// </summary>
        public bool IsWindowEnabled
        {
            get { return this.isWindowEnabled; }
            set { SetProperty(ref this.isWindowEnabled, value, nameof(this.IsWindowEnabled)); }
        }

        /// <summary>
        /// The text of the status info text
        /// </summary>
        /// <remarks>
        /// This is only the text of the message sent by the invoker.
        /// </remarks>
        public string StatusInfo
        {
            get { return this.statusInfo; }
            set { SetProperty(ref this.statusInfo, value, nameof(this.StatusInfo)); }
        }

        /// <summary>
        /// Publishes the opened configuration and updates the status info
        /// whenever the online state changes
        /// </summary>
        [ImportingConstructor]
        public MainViewModel(IEventAggregator eventAggregator, IMenuService menuService, IOnline online)
        {
            this.eventAggregator = eventAggregator;

            this.Online = online;

            this.IsWindowEnabled = true;

            this.EmitProjectLoaded();

            Online.PropertyChanged += (sender, args) =>
            {
                if(args.PropertyName== "IsOnline")
                {
                    if (Online.IsOnline)
                    {
                        StatusInfo = string.Format(Language.LabelConnected, Online.ReadPcdType());
                    }
                    else
                    {
                        StatusInfo = Language.LabelOffline; 
                    }
                }
            };
        }

        private void EmitProjectLoaded()
        {
            eventAggregator.GetEvent<ConfigurationOpenedEvent>().Publish(null);
        }
    }
}
