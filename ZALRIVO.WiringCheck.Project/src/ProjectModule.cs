/*
 * Sets up the project module of the application. When the module initializes, it opens a
 * configuration file if one was passed on the command line. It then registers quick-start toolbar
 * items and File menu entries, all bound to commands on one shared `MenuViewModel`. On shutdown it
 * acts as the exit guard and offers to save a configuration that is unsaved or changed. The
 * constructor stores the injected services and wires the recent-file command. `Initialize` and
 * `CanExit` then use those stored references. So the toolbar, the menu, the recent-file list and
 * the exit prompt all act through the same view model.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using ZALRIVO.App.Infrastructure.ViewModels;
using ZALRIVO.App.Infrastructure.Interfaces;
using ZALRIVO.WiringCheck.Infrastructure.Resources;
using System.Windows;
using ZALRIVO.WiringCheck.Infrastructure.Interfaces;
using ZALRIVO.WiringCheck.Project.ViewModels;

namespace ZALRIVO.WiringCheck.Project
{
    /// <summary>
    /// The class is exported under two contracts: as a Prism module and as an application-closing
    /// guard. The Shared creation policy makes the MEF container hand out a single instance for
    /// both, so the module that registered the menus is the same object asked about exiting.
    /// </summary>
    [Export(typeof(IApplicationClosing))]
    [ModuleExport("ProjectModule", typeof(IModule))]
    [PartCreationPolicy(CreationPolicy.Shared)]

    public class ProjectModule : IModule, IApplicationClosing
    {
        private readonly IMenuService menuService;
        /// <summary>
        /// This is the single source of commands for the toolbar, the menu and the recent-file
        /// command. `CanExit` also calls it to save before closing.
        /// </summary>
        private readonly MenuViewModel menuViewModel;
        private readonly IWiringCheckContext wiringCheckContext;
        private readonly IMruManager mruManager;
        private readonly IQuickStartService<ProjectFile> quickStartService;

        [ImportingConstructor]
        public ProjectModule(
            IMenuService menuService, 
            IWiringCheckContext wiringCheckContext, 
            IMruManager mruManager, 
            IQuickStartService<ProjectFile> quickStartService,
            MenuViewModel menuViewModel)
        {
            this.menuService = menuService;
            this.wiringCheckContext = wiringCheckContext;
            this.mruManager = mruManager;
            this.quickStartService = quickStartService;
            this.menuViewModel = menuViewModel;

            // Opening a recent file routes its Path through the same `OpenConfigurationFile`
            // method that the command-line start uses. The command is assigned once, here in the
            // constructor.
            quickStartService.OpenRecentCommand = new DelegateCommand<ProjectFile>(
                file => { menuViewModel.OpenConfigurationFile(file.Path); });
        }

        /// <summary>
        /// Returning false vetoes the exit. A prompt appears only when a configuration is loaded
        /// and it either has no file name or has changed since its last save. A null `FileName`
        /// covers new configurations and ones loaded from plain .xml, because the serializer clears
        /// `FileName` after an .xml load. Yes: the result of `SaveConfiguration` decides, so a save
        /// that returns false keeps the application open. Cancel: returns false. No: falls through
        /// to true and the changes are dropped.
        /// </summary>
        public bool CanExit()
        {
            if (wiringCheckContext.Configuration != null && (wiringCheckContext.Configuration.FileName == null || wiringCheckContext.HasConfigurationChangedSinceLastSave))
            {
                var result = MessageBox.Show(
                    Language.MsgConfigurationChangedOnExit,
                    Language.MsgHeaderExitConfirmation,
                    MessageBoxButton.YesNoCancel,
                    MessageBoxImage.Question);

                if (result == MessageBoxResult.Yes)
                {
                    return menuViewModel.SaveConfiguration();
                }

                if (result == MessageBoxResult.Cancel)
                {
                    return false;
                }
            }

            // Reached when there was nothing to save or the user answered No.
            return true;
        }

        public void OnExit()
        {
        }

        public void Initialize()
        {
            // Index 0 of `GetCommandLineArgs` is the program itself, so a length above 1 means at
            // least one extra argument. Only the first extra argument is treated as a
            // configuration path; any further arguments are ignored.
            if (Environment.GetCommandLineArgs().Length > 1)
            {
                menuViewModel.OpenConfigurationFile(Environment.GetCommandLineArgs()[1]);
            }
            // Control bar icons
            quickStartService.RegisterItem(new ToolbarItemViewModel("new")
                {
                    Text = Language.LabelNewConfiguration,
                    ImageSource = Application.Current.FindResource("NewIconImage") as System.Windows.Media.Imaging.BitmapImage,
                    Command = menuViewModel.NewConfigurationCommand,
                    Order = 1
                });
            // `FindResource` throws when the key is not found. The `as BitmapImage` cast gives a
            // null image when the resource exists but is another type. The Order values 1 to 3
            // rank the three toolbar items.
            quickStartService.RegisterItem(new ToolbarItemViewModel("open")
                {
                    Text = Language.LabelOpenConfiguration,
                    ImageSource = Application.Current.FindResource("OpenIconImage") as System.Windows.Media.Imaging.BitmapImage,
                    Command = menuViewModel.OpenConfigurationCommand,
                    Order = 2
                });
            // Uses the same `ImportFromLanverexDevCommand` as the "/file/import" menu entry, so
            // both entry points run one command instance.
            quickStartService.RegisterItem(new ToolbarItemViewModel("import")
                {
                    Text = Language.LabelImportFromPg5,
                    ImageSource = Application.Current.FindResource("ImportIconImage") as System.Windows.Media.Imaging.BitmapImage,
                    Command = menuViewModel.ImportFromLanverexDevCommand,
                    Order = 3
                });
            // Menu items
            menuService.RegisterMenuItem(new MenuItemViewModel("/file/new")
                {
                    Text = App.Infrastructure.Resources.Language.LabelNew,
                    ImageSource = Application.Current.FindResource("NewIconImage") as System.Windows.Media.Imaging.BitmapImage,
                    Command = menuViewModel.NewConfigurationCommand,
                    Order = 1,
                    KeyBinding = new KeyBinding (menuViewModel.NewConfigurationCommand, System.Windows.Input.Key.N,System.Windows.Input.ModifierKeys.Control),
                    InputGestureText = App.Infrastructure.Resources.Language.ShotcutKeyNew
                });

            // The `KeyBinding` ties Ctrl+O to the same command the menu item runs.
            // `InputGestureText` is only the shortcut text shown next to the label and does not
            // bind the key itself.
            menuService.RegisterMenuItem(new MenuItemViewModel("/file/open")
                {
                    Text = App.Infrastructure.Resources.Language.LabelOpen,
                    ImageSource = Application.Current.FindResource("OpenIconImage") as System.Windows.Media.Imaging.BitmapImage,
                    Command = menuViewModel.OpenConfigurationCommand,
                    Order = 2,
                    KeyBinding = new KeyBinding(menuViewModel.OpenConfigurationCommand, System.Windows.Input.Key.O, System.Windows.Input.ModifierKeys.Control),
                    InputGestureText = App.Infrastructure.Resources.Language.ShortcutKeyOpen
                });

            menuService.RegisterMenuItem(new MenuItemViewModel("/file/save")
                {
                    Text = App.Infrastructure.Resources.Language.LabelSave,
                    ImageSource = Application.Current.FindResource("SaveIconImage") as System.Windows.Media.Imaging.BitmapImage,
                    Command = menuViewModel.SaveConfigurationCommand,
                    Order = 3,
                    KeyBinding = new KeyBinding(menuViewModel.SaveConfigurationCommand, System.Windows.Input.Key.S, System.Windows.Input.ModifierKeys.Control),
                    InputGestureText = App.Infrastructure.Resources.Language.ShortcutKeySave
                });

            // Save As has no `KeyBinding` or gesture text, so it is reachable only through the
            // menu. It reuses the Save icon.
            menuService.RegisterMenuItem(new MenuItemViewModel("/file/saveas")
            {
                Text = App.Infrastructure.Resources.Language.LabelSaveAs,
                ImageSource = Application.Current.FindResource("SaveIconImage") as System.Windows.Media.Imaging.BitmapImage,
                Command = menuViewModel.SaveAsConfigurationCommand,
                Order = 4
            });

            // Separators are ordinary entries with `IsSeparator` set. Order 5 falls between Save
            // As (4) and the recent-projects list (6).
            menuService.RegisterMenuItem(new MenuItemViewModel("/file/seperator2")
                { IsSeparator = true, Order = 5 });

            // The recent-projects entry receives the MRU manager and the menu view model, so its
            // items come from the MRU list and open through the shared view model.
            menuService.RegisterMenuItem(new MruMenuItemViewModel("/file/recent", mruManager, menuViewModel)
                {
                    Text = Language.LabelRecentProjects,
                    Order = 6
                });

            // No entry registered in this module uses Order 7, so this separator directly follows
            // the recent-projects entry (6) in the sequence.
            menuService.RegisterMenuItem(new MenuItemViewModel("/file/seperator3")
                { IsSeparator = true, Order = 8 });
            // Export appears only in the menu. Import appears in both the menu and the toolbar.
            menuService.RegisterMenuItem(new MenuItemViewModel("/file/export")
                {
                    Text = Language.LabelExportSaiadev,
                    ImageSource = Application.Current.FindResource("ExportIconImage") as System.Windows.Media.Imaging.BitmapImage,
                    Command = menuViewModel.ExportToLanverexDevCommand,
                    Order = 9
                });
            menuService.RegisterMenuItem(new MenuItemViewModel("/file/import")
                {
                    Text = Language.LabelImportSaiadev,
                    ImageSource = Application.Current.FindResource("ImportIconImage") as System.Windows.Media.Imaging.BitmapImage,
                    Command = menuViewModel.ImportFromLanverexDevCommand,
                    Order = 10
                });
        }
    }
}
