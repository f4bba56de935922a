/*
 * Starts the shell and hooks into its lifetime as one shared instance, exported for both
 * application start and closing. The constructor builds the About and Settings commands and passes
 * the interface language to the device templates. Initialize then fills AppRegion, decides whether
 * to show the start page, and registers the menu items that fire those commands. On closing it
 * always allows exit and saves the options that the settings dialog changed in memory.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using ElveRo.PG5;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using ZALRIVO.App.Infrastructure;
using ZALRIVO.App.Infrastructure.Interfaces;
using ZALRIVO.App.Infrastructure.ViewModels;
using ZALRIVO.WiringCheck.Infrastructure.Interfaces;
using ZALRIVO.WiringCheck.DeviceTemplate;
using WiringCheck.Views;
using ZALRIVO.App.Infrastructure.Utils;

namespace WiringCheck
{
    [Export(typeof(IApplication))]
    [Export(typeof(IApplicationClosing))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class WiringCheckApplication : IApplication, IApplicationClosing
    {
        private readonly IRegionManager regionManager;
        private readonly IServiceLocator serviceLocator;
        private readonly IMenuService menuService;

        public DelegateCommand ShowAboutBoxCommand { get; private set; }
        public DelegateCommand ShowSettingsDialogCommand { get; private set; }

        [ImportingConstructor]
        public WiringCheckApplication(IRegionManager regionManager, 
            IServiceLocator serviceLocator,
            IMenuService menuService,
            IApplicationLanguage language)
        {
            this.regionManager = regionManager;
            this.serviceLocator = serviceLocator;
            this.menuService = menuService;

            ShowAboutBoxCommand = new DelegateCommand(ShowAboutBox);
            ShowSettingsDialogCommand = new DelegateCommand(ShowSettings);
            // Set once, when this shared instance is composed, from the language in effect at
            // startup.
            SingletonTemplateMgr.TemplateLanguage = language.Language;
        }

        public void Initialize()
        {
            // AppView hosts the MainRegion content control, so it is placed into AppRegion before
            // anything is sent to MainRegion.
            regionManager.RequestNavigate(RegionNames.AppRegion, "/AppView");
            // The first argument is the program path, so a length of 1 means no extra arguments. A
            // run with one file argument gives 2 and skips the start page.
            if (Environment.GetCommandLineArgs().Length <= 1)
            {
                regionManager.RequestNavigate(RegionNames.MainRegion, "/QuickStartView");
            }

            InitMenus(menuService);
        }

        private void ShowSettings()
        {
            // The view is non-shared, so each call gets a new window whose view model is loaded
            // from the current options.
            SettingsView settingsDialog = serviceLocator.GetInstance<SettingsView>();
            settingsDialog.Owner = Application.Current.MainWindow;
            settingsDialog.ShowDialog();
        }

        private void ShowAboutBox()
        {
            new AboutBox(Application.Current.MainWindow).ShowDialog();
        }

        private void InitMenus(IMenuService menuService)
        {
            menuService.RegisterMenuItem(new MenuItemViewModel("/file/seperator1") { IsSeparator = true, Order = 90 });

            //Tools
            menuService.RegisterMenuItem(new MenuItemViewModel("/tools") { Text = ZALRIVO.App.Infrastructure.Resources.Language.LabelTools, Order = 50 });
            // Paths place items in the menu tree and Order sorts them among siblings. FindResource
            // throws if the icon key is missing, and the cast gives null if the resource is not a
            // BitmapImage.
            menuService.RegisterMenuItem(new MenuItemViewModel("/tools/settings")
            {
                Text = ZALRIVO.App.Infrastructure.Resources.Language.LabelSettings,
                ImageSource = Application.Current.FindResource("SettingsIconImage") as System.Windows.Media.Imaging.BitmapImage,
                Command = ShowSettingsDialogCommand,
                Order = 50
            });

            //Help
            menuService.RegisterMenuItem(new MenuItemViewModel("/help/seperator1") { IsSeparator = true, Order = 95 });
            // The help separator at 95 sorts ahead of About at 100.
            menuService.RegisterMenuItem(new MenuItemViewModel("/help/about")
            {
                Text = ZALRIVO.App.Infrastructure.Resources.Language.LabelAbout,
                ImageSource = Application.Current.FindResource("AboutIconImage") as System.Windows.Media.Imaging.BitmapImage,
                Command = ShowAboutBoxCommand,
                Order = 100
            });
        }

        public bool CanExit()
        {
            return true;
        }

        public void OnExit()
        {
            // Writes out the values SettingsViewModel put into Options.Instance, which until now
            // are held only in memory.
            ZALRIVO.App.Infrastructure.Utils.Options.Save();
        }
    }
}
