/*
 * Drives the file menu: new, open, save, save as, export to and import from a device configuration
 * file, plus a recent-files submenu. The current configuration lives in the shared
 * IWiringCheckContext. Commands read and replace it, and each replacement publishes
 * ConfigurationOpenedEvent with a null payload, so listeners read the context. Before replacing,
 * new, open and import call SaveQuestionIfChanged, which can save first or cancel. Saves go
 * through ConfigurationSerializer, clear the dirty flag and record the file with the MRU manager.
 * MruMenuItemViewModel rebuilds entries from that list and routes clicks to OpenConfigurationFile.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Windows;
using ZALRIVO.App.Infrastructure.Interfaces;
using ZALRIVO.App.Infrastructure.Services;
using ZALRIVO.App.Infrastructure.ViewModels;
using log4net;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Win32;
using ZALRIVO.WiringCheck.DeviceModel;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.DeviceTemplate;
using ZALRIVO.WiringCheck.Infrastructure.Events;
using ZALRIVO.WiringCheck.Infrastructure.Interfaces;
using ZALRIVO.WiringCheck.Infrastructure.Resources;
using ZALRIVO.WiringCheck.Infrastructure.UI;
using ZALRIVO.WiringCheck.PcdFile;
using ZALRIVO.WiringCheck.Project.Serialization;
using Microsoft.Practices.Prism.PubSubEvents;

namespace ZALRIVO.WiringCheck.Project.ViewModels
{
    /// <summary>
    /// The Shared creation policy gives every importer from the MEF container the same instance,
    /// with the same commands and state.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class MenuViewModel : BindableBase
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(MenuViewModel));
        private readonly IEventAggregator eventAggregator;
        private readonly IServiceLocator serviceLocator;
        private readonly IWiringCheckContext wiringCheckContext ;
        private readonly IPcdFileService pcdFileService;
        private readonly IMruManager mruManager;
        private readonly ISelectionRequestService selectionRequestService;

        [ImportingConstructor]
        public MenuViewModel(IEventAggregator eventAggregator, IServiceLocator serviceLocator,
                             IWiringCheckContext wiringCheckContext, IPcdFileService pcdFileService,
                             IMruManager mruManager, ISelectionRequestService selectionRequestService)
        {
            this.eventAggregator = eventAggregator;
            this.serviceLocator = serviceLocator;
            this.wiringCheckContext = wiringCheckContext;
            this.pcdFileService = pcdFileService;
            this.mruManager = mruManager;
            this.selectionRequestService = selectionRequestService;
            OpenConfigurationCommand = new DelegateCommand(OpenConfiguration);
            NewConfigurationCommand = new DelegateCommand(NewConfiguration);
            // Save, Save As and Export are enabled only while a configuration exists. Their
            // CanExecute is re-queried only by the PropertyChanged handler below.
            SaveConfigurationCommand = new DelegateCommand(SaveConfigurationAction,
                                                           () => Configuration != null);
            SaveAsConfigurationCommand = new DelegateCommand(SaveAsConfigurationAction, () => Configuration != null);
            ExportToLanverexDevCommand = new DelegateCommand(ExportConfiguration, () => Configuration != null);
            ImportFromLanverexDevCommand = new DelegateCommand(ImportFromLanverexDev);

            // Without this handler, the three buttons would keep the enabled state they had when
            // the configuration was replaced. The string must match the context's property name
            // exactly.
            wiringCheckContext.PropertyChanged += (sender, args) =>
                {
                    if(args.PropertyName == "Configuration")
                    {
                        SaveConfigurationCommand.RaiseCanExecuteChanged();
                        SaveAsConfigurationCommand.RaiseCanExecuteChanged();
                        ExportToLanverexDevCommand.RaiseCanExecuteChanged();
                    }
                };

        }

        public IDataLogger UserLogger { get { return DataLogger.GetInstance(); } }

        public DelegateCommand OpenConfigurationCommand { get; private set; }
        public DelegateCommand OpenConfigurationFileCommand { get; private set; }
        public DelegateCommand NewConfigurationCommand { get; private set; }
        public DelegateCommand SaveConfigurationCommand { get; set; }
        public DelegateCommand SaveAsConfigurationCommand { get; set; }
        public DelegateCommand ExportToLanverexDevCommand { get; set; }
        public DelegateCommand ImportFromLanverexDevCommand { get; set; }

        /// <summary>
        /// This property is a read-only passthrough; replacing the configuration means setting
        /// wiringCheckContext.Configuration.
        /// </summary>
        public Configuration Configuration
        {
            get { return wiringCheckContext.Configuration; }
        }

        /// <summary>
        /// Save As always asks for a path, even when one is already set. Cancelling leaves FileName
        /// unchanged and saves nothing.
        /// </summary>
        private void SaveAsConfigurationAction()
        {
            if (Configuration == null) return;

            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.AddExtension = true;
            saveFileDialog.DefaultExt = ".wcproj";
            // Suggests the current name without folder or extension, e.g. "C:\p\plant.wcproj"
            // becomes "plant".
            saveFileDialog.FileName = Path.GetFileNameWithoutExtension(Configuration.FileName);
            saveFileDialog.Filter = "Wcproj|*.wcproj";
            saveFileDialog.OverwritePrompt = true;
            if (saveFileDialog.ShowDialog(Application.Current.MainWindow) == false) return;

            // FileName is set before saving, so the serializer writes to the chosen path and that
            // path becomes the current file.
            Configuration.FileName = saveFileDialog.FileName;
            SaveConfigurationFile();
        }

        private void SaveConfigurationAction()
        {
            SaveConfiguration();
        }

        private void ExportConfiguration()
        {
            // An invalid functional unit stops the export with a message, before any file dialog
            // opens.
            if (!Configuration.FunctionalUnit.IsValid())
            {
                MessageBox.Show(Language.MsgConfigurationErrorOnExport, Language.MsgConfigurationError,
                                MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            var saveFileDialog = new SaveFileDialog
                                     {
                                         AddExtension = true,
                                         DefaultExt = ".saiadev",
                                         FileName = Path.GetFileNameWithoutExtension(Configuration.FileName),
                                         Filter = "Device Configuration|*.saiadev|All files|*.*",
                                         OverwritePrompt = true
                                     };
            if (saveFileDialog.ShowDialog(Application.Current.MainWindow) == false) return;

            // Export writes only the device file; the configuration's FileName and the dirty flag
            // are untouched.
            pcdFileService.CreateLanverexDeviceConfiguration(Configuration, saveFileDialog.FileName);
            log.InfoFormat("Exported {0}", saveFileDialog.FileName);
        }

        /// <summary>
        /// Returns false when nothing was saved, either because there is no configuration or the
        /// dialog was cancelled. It asks for a path only when FileName is null or empty, as after
        /// New or an import with no prior project.
        /// </summary>
        internal bool SaveConfiguration()
        {
            if (Configuration == null) return false;
            if (String.IsNullOrEmpty(Configuration.FileName))
            {
                var saveFileDialog = new SaveFileDialog();
                saveFileDialog.AddExtension = true;
                saveFileDialog.DefaultExt = ".wcproj";
                saveFileDialog.FileName = Path.GetFileNameWithoutExtension(Configuration.FileName);
                saveFileDialog.Filter = "Wcproj|*.wcproj";
                saveFileDialog.OverwritePrompt = true;
                if (saveFileDialog.ShowDialog() == false) return false;

                Configuration.FileName = saveFileDialog.FileName;
            }
            SaveConfigurationFile();
            return true;
        }

        /// <summary>
        /// The order is serialize, clear the dirty flag, then register in MRU. If Save throws, the
        /// flag stays set and the MRU list is unchanged.
        /// </summary>
        private void SaveConfigurationFile()
        {
            new ConfigurationSerializer().Save(Configuration);
            wiringCheckContext.HasConfigurationChangedSinceLastSave = false;
            if (wiringCheckContext.Configuration != null)
                mruManager.InsertFile(wiringCheckContext.Configuration.FileName);
            log.InfoFormat("Saved {0}", Configuration.FileName);
        }

        /// <summary>
        /// The new configuration has no FileName, so the next Save prompts for a path.
        /// </summary>
        private void NewConfiguration()
        {
            if (!SaveQuestionIfChanged()) return;
            var notification = new SelectionNotification();
            var templateAccess = new TemplateAccess();
            // The selection list shows every controller found in the templates.
            templateAccess.GetAllController().ForEach(controller => notification.Items.Add(controller));
            notification.Title = Language.TextChooseController;
            selectionRequestService.SelectionRequest.Raise(notification, returned =>
                {
                    // Cancelling or picking nothing keeps the current configuration, even if the
                    // save question was already answered.
                    if (returned != null && returned.Confirmed && returned.SelectedItem != null)
                    {
                        Controller controller = templateAccess.GetControllerFromTemplate(returned.SelectedItem.Name);
                        wiringCheckContext.Configuration = new Configuration
                                                               {FunctionalUnit = new FunctionalUnit {Controller = controller}};
                        // Default symbol names are filled on the controller after it is placed in
                        // the new configuration.
                        templateAccess.UpdateDefaultSymbolNames(controller);
                        eventAggregator.GetEvent<ConfigurationOpenedEvent>().Publish(null);
                    }
                });
        }

        private void OpenConfiguration()
        {
            var openFileDialog = new OpenFileDialog();
            openFileDialog.CheckFileExists = true;
            openFileDialog.Filter = "Wcproj|*.wcproj|Xml|*.xml|All files|*.*";
            openFileDialog.ReadOnlyChecked = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.RestoreDirectory = true;
            // CheckFileExists keeps nonexistent paths out; RestoreDirectory resets the working
            // directory when the dialog closes.
            if (openFileDialog.ShowDialog(Application.Current.MainWindow) == false) return;

            OpenConfigurationFile(openFileDialog.FileName);
        }

        /// <summary>
        /// The file is picked before the save question, so cancelling the picker never prompts.
        /// </summary>
        private void ImportFromLanverexDev()
        {
            var openFileDialog = new OpenFileDialog();
            openFileDialog.CheckFileExists = true;
            openFileDialog.Filter = "Device Configuration|*.saiadev";
            openFileDialog.ReadOnlyChecked = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog(Application.Current.MainWindow) == false) return;

            if (!SaveQuestionIfChanged()) return;

            // Keeps the previous project path for the imported configuration, so Save writes
            // there. With no prior configuration it is "", and SaveConfiguration will then ask for
            // a path.
            var fileName = wiringCheckContext.Configuration != null ? wiringCheckContext.Configuration.FileName : "";
            wiringCheckContext.Configuration = pcdFileService.LoadFromLanverexDev(openFileDialog.FileName);
            // Restore file name
            if (wiringCheckContext.Configuration != null) wiringCheckContext.Configuration.FileName = fileName;

            // Send the opened configuration by an event
            eventAggregator.GetEvent<ConfigurationOpenedEvent>().Publish(null);
            // The import is marked unsaved, so a later open, new or import asks to save first.
            wiringCheckContext.HasConfigurationChangedSinceLastSave = true;
        }

        /// <summary>
        /// Returns false only when the user picks Cancel. It prompts only when a configuration
        /// exists and either has a null FileName or is dirty.
        /// </summary>
        private bool SaveQuestionIfChanged()
        {
            if (wiringCheckContext.Configuration != null)
                if (wiringCheckContext.Configuration.FileName == null ||
                    wiringCheckContext.HasConfigurationChangedSinceLastSave)
                {
                    var result = MessageBox.Show(Language.MsgConfigurationChanged, Language.MsgHeaderContiueConfirmation,
                                                 MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                    // SaveConfiguration's result is not checked; if its file dialog is cancelled,
                    // the caller still goes on and the unsaved changes are replaced.
                    if (result == MessageBoxResult.Yes) SaveConfiguration();
                    if (result == MessageBoxResult.Cancel) return false;
                }
            return true;
        }

        /// <summary>
        /// This method is public so recent-file entries can call it. When Load returns null, the
        /// context is left with no configuration, yet the event is still published.
        /// </summary>
        public void OpenConfigurationFile(string fileName)
        {
            if (!SaveQuestionIfChanged()) return;

            IConfigurationSerializer serializer = new ConfigurationSerializer();
            wiringCheckContext.Configuration = serializer.Load(fileName);

            // Check if deserialization was successful
            if (wiringCheckContext.Configuration == null)
            {
                // the file could not be opened
                log.ErrorFormat("Cannot load {0}", fileName);
                // the file is known to the MRU manager but it could not be opened
                log.InfoFormat("Cannot load {0}", fileName);
            }
            else
                log.InfoFormat("Loaded {0}", Configuration.FileName);

            // Send the opened configuration by an event
            eventAggregator.GetEvent<ConfigurationOpenedEvent>().Publish(null);

            // Insert the configuration to the MRU manager
            if (wiringCheckContext.Configuration != null)
                mruManager.InsertFile(wiringCheckContext.Configuration.FileName);
        }
    }

    /// <summary>
    /// Builds the recent-files submenu under the menu path given to the base constructor.
    /// </summary>
    public class MruMenuItemViewModel : MenuItemViewModel
    {
        private readonly IMruManager mruManager;
        private readonly MenuViewModel menuViewModel;

        public MruMenuItemViewModel(string path, IMruManager mruManager, MenuViewModel menuViewModel)
            : base(path)
        {
            this.mruManager = mruManager;
            this.menuViewModel = menuViewModel;
            UpdateChilds();
            // Every RecentFilesChanged clears and rebuilds the whole child list.
            this.mruManager.RecentFilesChanged += (sender, args) => UpdateChilds();
        }

        private void UpdateChilds()
        {
            Children.Clear();
            int i = 0;
            // Order numbers the entries 0, 1, 2, ... in the sequence the manager returns them.
            foreach (ProjectFile projectFile in mruManager.RecentFiles(10))
            {
                // The copy gives each command's lambda its own path to open.
                string filePath = projectFile.Path;
                // Path here is the inherited menu path, not System.IO.Path: parent "File/Recent"
                // with "C:\a.wcproj" gives "File/Recent/C:\a.wcproj".
                Children.Add(new MenuItemViewModel(Path + "/" + filePath)
                {
                    Text = filePath,
                    Order = i++,
                    Command = new DelegateCommand(() => menuViewModel.OpenConfigurationFile(filePath))
                });
            }
        }
    }
}
