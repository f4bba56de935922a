/*
 * Backs the online menu and toolbar with commands to open online settings, toggle device polling,
 * upload from the device and download to it. It keeps the go-online menu item and toolbar button
 * text and icon in step with IOnline.IsOnline. It is a shared part, also exported as
 * IApplicationClosing. Upload and download are enabled only while offline, and going online or
 * downloading needs a loaded configuration. Each upload or download resolves its view model
 * through the service locator.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.ServiceLocation;
using ZALRIVO.App.Infrastructure.Interfaces;
using ZALRIVO.WiringCheck.Infrastructure.Interfaces;
using ZALRIVO.WiringCheck.Infrastructure.Resources;
using log4net;
using ZALRIVO.App.Infrastructure.Utils;

namespace ZALRIVO.WiringCheck.Online.ViewModels
{
    [Export(typeof(OnlineModuleViewModel))]    
    [Export(typeof(IApplicationClosing))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class OnlineModuleViewModel : BindableBase, IApplicationClosing
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(OnlineModuleViewModel));
        private readonly IOnline online;
        private readonly IServiceLocator serviceLocator;
        private readonly IWiringCheckContext wiringCheckContext;

        [ImportingConstructor]
        public OnlineModuleViewModel(IServiceLocator serviceLocator, IMenuService menuService, IToolbarService toolbarService, IWiringCheckContext wiringCheckContext, IOnline online)
        {
            this.serviceLocator = serviceLocator;
            this.wiringCheckContext = wiringCheckContext;
            this.online = online;

            OnlineSettingsCmd = new DelegateCommand(ShowOnlineSettings);
            // These CanExecute conditions read IOnline and the context live, so they refresh only
            // when the change handlers below raise CanExecuteChanged.
            UploadCommand = new DelegateCommand(UploadFromPcd, () => !this.online.IsOnline);
            GoOnlineCmd = new DelegateCommand(GoOnlineAction, () => this.wiringCheckContext.Configuration != null);
            DownloadCommand = new DelegateCommand(Download, () => this.wiringCheckContext.Configuration != null && !this.online.IsOnline);

            // On every IsOnline change, the menu item and toolbar button are relabelled and their
            // icon is swapped between disconnect and connect, and Upload and Download are
            // re-queried.
            this.online.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == "IsOnline")
                {
                    var menu = menuService.GetMenuItem("/online/goonline");
                    menu.Text = OnlineMenuText;
                    menu.ImageSource = this.online.IsOnline
                        ? Application.Current.FindResource("DisconnectIconImage") as System.Windows.Media.Imaging.BitmapImage
                        : Application.Current.FindResource("ConnectIconImage") as System.Windows.Media.Imaging.BitmapImage;
                    var toolbarItem = toolbarService.GetToolbarItem("goonline");
                    toolbarItem.Text = OnlineToolbarText;
                    toolbarItem.ImageSource = this.online.IsOnline
                        ? Application.Current.FindResource("DisconnectIconImage") as System.Windows.Media.Imaging.BitmapImage
                        : Application.Current.FindResource("ConnectIconImage") as System.Windows.Media.Imaging.BitmapImage;
                    UploadCommand.RaiseCanExecuteChanged();
                    DownloadCommand.RaiseCanExecuteChanged();
                }
            };

            this.wiringCheckContext.PropertyChanged += (sender, args) =>
            {
                // A newly set or cleared configuration changes whether Go Online and Download may
                // run.
                if (args.PropertyName == "Configuration")
                {
                    GoOnlineCmd.RaiseCanExecuteChanged();
                    DownloadCommand.RaiseCanExecuteChanged();
                    GoOnlineCmd.CanExecute();
                }
            };
        }

        private void UploadFromPcd()
        {
            serviceLocator.GetInstance<UploadViewModel>().StartUpload();
        }

        public DelegateCommand OnlineSettingsCmd { get; private set; }

        public DelegateCommand GoOnlineCmd { get; private set; }

        public DelegateCommand DownloadCommand { get; private set; }

        // Upload from Device
        public DelegateCommand UploadCommand { get; set; }

        /// <summary>
        /// Shows the action the toggle will perform: the go-online label while offline and the
        /// go-offline label while online.
        /// </summary>
        public string OnlineMenuText
        {
            get
            {
                if (!online.IsOnline)
                {
                    return Language.LabelGoOnline;
                }
                return Language.LabelGoOffline;
            }
        }

        public string OnlineToolbarText
        {
            get
            {
                if (!online.IsOnline)
                {
                    return Language.LabelGoOnlineToolbar;
                }
                return Language.LabelGoOfflineToolbar;
            }
        }

        /// <summary>
        /// Always returns true, so this part never holds up closing the application.
        /// </summary>
        public bool CanExit()
        {
            return true;
        }

        /// <summary>
        /// Polling is stopped only when online, but the driver is unloaded in every case.
        /// </summary>
        public void OnExit()
        {
            if (online.IsOnline)
            {
                log.Info("Stop polling, go offline");
                online.StopPolling();
            }

            online.UnloadDriver();
            log.Info("Exit application");
        }

        /// <summary>
        /// An invalid functional unit stops the download with an error box before any device
        /// traffic. Configuration is not null-checked here, because DownloadCommand's CanExecute
        /// requires it.
        /// </summary>
        private void Download()
        {
            if (!wiringCheckContext.Configuration.FunctionalUnit.IsValid())
            {
                MessageBox.Show(Language.MsgConfigurationErrorOnDownload, Language.MsgConfigurationError,
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            // DownloadViewModel is exported NonShared, so each download gets a new instance with
            // fresh state and an empty progress list.
            serviceLocator.GetInstance<DownloadViewModel>().StartDownload();
        }

        /// <summary>
        /// Goes online by starting polling and goes offline by stopping it.
        /// </summary>
        private void GoOnlineAction()
        {
            if (!online.IsOnline)
            {
                online.StartPolling();
            }
            else
            {
                online.StopPolling();
            }
        }

        private void ShowOnlineSettings()
        {
            online.ShowOnlineSettings();
        }
    }
}
