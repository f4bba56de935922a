/*
 * Adds the online functions to the Prism shell as a MEF-exported module. The constructor only
 * stores the injected services and the online view model. Prism's module manager then calls
 * Initialize, which registers a quick-start upload button, an Online menu with go-online,
 * settings, separator, upload and download entries, and three toolbar buttons. Every entry takes
 * its command from the same view model, so enabling and behaviour live there. Icons are looked up
 * by key among the application resources. WPF's FindResource throws when a key is missing, and the
 * "as BitmapImage" cast leaves the image null when the resource has another type.
 */
using log4net;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using ZALRIVO.App.Infrastructure.Interfaces;
using ZALRIVO.App.Infrastructure.ViewModels;
using ZALRIVO.WiringCheck.Infrastructure.Resources;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Media.Imaging;

namespace ZALRIVO.WiringCheck.Online
{
    /// <summary>
    /// Exported under the name "OnlineModule" for Prism's module catalog; the Shared creation
    /// policy gives one instance per container.
    /// </summary>
    [ModuleExport("OnlineModule", typeof(IModule))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class OnlineModule : IModule
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(OnlineModule));
        
        private readonly IMenuService menuService;
        private readonly IToolbarService toolbarService;
        private readonly IQuickStartService<ProjectFile> quickStartService;
        private readonly IRegionManager regionManager;
        private readonly ViewModels.OnlineModuleViewModel viewModel;
        private IServiceLocator serviceLocator;

        /// <summary>
        /// Only stores the dependencies; all registration waits for Initialize, so the services
        /// must be ready by then, not at construction.
        /// </summary>
        [ImportingConstructor]
        public OnlineModule(IRegionManager regionManager, IServiceLocator serviceLocator, 
            IMenuService menuService, IToolbarService toolbarService, IQuickStartService<ProjectFile> quickStartService,
            ViewModels.OnlineModuleViewModel onlineModuleViewModel)
        {
            this.regionManager = regionManager;
            this.serviceLocator = serviceLocator;
            this.menuService = menuService;
            this.toolbarService = toolbarService;
            this.quickStartService = quickStartService;
            this.viewModel = onlineModuleViewModel;
        }

        /// <summary>
        /// Registers the quick start, menu and toolbar items of the online functions.
        /// </summary>
        public void Initialize()
        {
            // register QuickStart button for upload
            quickStartService.RegisterItem(new ToolbarItemViewModel("upload")
            {
                Text = Language.LabelUploadToolbar,
                ImageSource = Application.Current.FindResource("UploadIconImage") as BitmapImage,
                Command = viewModel.UploadCommand,
                Order = 4
            });

            // The underscore in "_Online" makes O the menu's access key in WPF. The child entries
            // below attach to it through paths that start with "/online".
            menuService.RegisterMenuItem(new MenuItemViewModel("/online") { Text = "_Online", Order = 5 });
            // The Order values under /online are: go online 1, settings 3, separator 4, upload 5,
            // download 6.
            menuService.RegisterMenuItem(new MenuItemViewModel("/online/upload") { Text = Language.LabelUpload, ImageSource = Application.Current.FindResource("UploadIconImage") as BitmapImage, Command = viewModel.UploadCommand, Order = 5 });
            // The text is copied once from OnlineMenuText at registration; this code does not pass
            // on later changes to that property.
            menuService.RegisterMenuItem(new MenuItemViewModel("/online/goonline") { Text = viewModel.OnlineMenuText, ImageSource = Application.Current.FindResource("ConnectIconImage") as BitmapImage, Command = viewModel.GoOnlineCmd, Order = 1 });
            menuService.RegisterMenuItem(new MenuItemViewModel("/online/settings") { Text = Language.LabelOnlineSettings, ImageSource = Application.Current.FindResource("SettingsIconImage") as BitmapImage, Command = viewModel.OnlineSettingsCmd, Order = 3 });
            menuService.RegisterMenuItem(new MenuItemViewModel("/online/separator1") { IsSeparator = true, Order = 4 });
            menuService.RegisterMenuItem(new MenuItemViewModel("/online/download") { Text = Language.LabelDownload, ImageSource = Application.Current.FindResource("DownloadIconImage") as BitmapImage, Command = viewModel.DownloadCommand, Order = 6 });

            // The toolbar Order values are: download 1, upload 2, go online 3. The quick-start
            // upload button, with Order 4, belongs to a separate service.
            toolbarService.RegisterToolbarItem(new ToolbarItemViewModel("download") { Text = Language.LabelDownloadToolbar, ImageSource = Application.Current.FindResource("DownloadIconImage") as BitmapImage, Command = viewModel.DownloadCommand, Order = 1 });
            toolbarService.RegisterToolbarItem(new ToolbarItemViewModel("upload") { Text = Language.LabelUploadToolbar, ImageSource = Application.Current.FindResource("UploadIconImage") as BitmapImage, Command = viewModel.UploadCommand, Order = 2 });
            // As with the menu, OnlineToolbarText is read only once, here.
            toolbarService.RegisterToolbarItem(new ToolbarItemViewModel("goonline") { Text = viewModel.OnlineToolbarText, ImageSource = Application.Current.FindResource("ConnectIconImage") as BitmapImage, Command = viewModel.GoOnlineCmd, Order = 3 });
        }
    }
}
