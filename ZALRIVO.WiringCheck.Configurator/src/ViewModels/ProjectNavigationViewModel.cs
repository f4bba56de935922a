/*
 * Drives a navigation tree over the wiring check configuration. Init copies the functional unit's
 * slots, slot containers and elements into observable collections and selects one element, and
 * SelectItem publishes the selection as a slot event or a slot-container event for other views.
 * The remove, replace and add-extension commands are enabled only while offline, and their
 * CanExecute state is refreshed when IsOnline or SelectedItem changes. Replacing and adding open a
 * chooser through SelectionRequest, and the callback acts only on a confirmed choice with a
 * selected item. It then edits the functional unit through the shared context, marks the
 * configuration as changed and usually rebuilds the collections with Init, which must have run
 * before the commands that read SlotContainers or AllSlots.
 */
namespace ZALRIVO.WiringCheck.Configurator.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;

    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.Mvvm;
    using Microsoft.Practices.Prism.PubSubEvents;

    using Events;

    using ZALRIVO.App.Infrastructure.Interfaces;
    using ZALRIVO.App.Infrastructure.Services;
    using ZALRIVO.WiringCheck.DeviceModel;
    using ZALRIVO.WiringCheck.DeviceModel.Element;
    using ZALRIVO.WiringCheck.DeviceTemplate;
    using ZALRIVO.WiringCheck.Infrastructure.Interfaces;
    using ZALRIVO.WiringCheck.Infrastructure.UI;
    using ZALRIVO.WiringCheck.Infrastructure.Resources;

    using log4net;

    using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

    using Module = ZALRIVO.WiringCheck.DeviceModel.Element.Module;
    using IContainer = ZALRIVO.WiringCheck.DeviceModel.Element.IContainer;

    /// <summary>
    /// ViewModel for project navigation
    /// </summary>
    [System.ComponentModel.Composition.Export]
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class ProjectNavigationViewModel : BindableBase
    {
        #region Fields
        /// <summary>
        /// Logger
        /// </summary>
        static private readonly ILog log = LogManager.GetLogger(typeof(ProjectNavigationViewModel));

        /// <summary>
        /// Event aggregator to publish and subscribe to global events
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// WiringCheck context with wiring check data
        /// </summary>
        private readonly IWiringCheckContext wiringCheckContext;

        /// <summary>
        /// Collection of all elements
        /// </summary>
        private ObservableCollection<IContainer> allElements;

        /// <summary>
        /// Collection of all slots
        /// </summary>
        private ObservableCollection<Slot> allSlots;

        /// <summary>
        /// Currently selected item
        /// </summary>
        private IContainer selectedItem;

        /// <summary>
        /// Collection of all slot containers, e.g. controller, extensions
        /// </summary>
        private ObservableCollection<AbstractSlotContainer> slotContainers;

        /// <summary>
        /// Provides access to templates from XML files
        /// </summary>
        private readonly TemplateAccess templateAccess;
        #endregion

        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="online">Online state</param>
        /// <param name="eventAggregator">Event aggregator</param>
        /// <param name="wiringCheckContext">WiringCheck context with wiring check data</param>
        [System.ComponentModel.Composition.ImportingConstructor]
        public ProjectNavigationViewModel(IOnline online, IEventAggregator eventAggregator, IWiringCheckContext wiringCheckContext)
        {
            this.wiringCheckContext = wiringCheckContext;
            this.eventAggregator = eventAggregator;
            Online = online;

            templateAccess = new TemplateAccess();

            // Remove uses a named CanExecute method, while the other commands use inline
            // conditions.
            RemoveSelectedItemCommand = new DelegateCommand(RemoveSelectedItem, CanExecuteRemoveSelectedItem);
            // Enabled for any non-null container and independent of the online state, so neither
            // change handler below has to refresh it.
            SelectModuleIfNullItemCommand =
                new DelegateCommand<IContainer>(
                    SelectModuleIfNullItem,
                    container=>container != null);
            // Replacement needs a selection and offline mode, and excludes onboard slots and slots
            // whose module is fixed. Unlike removal, it allows controllers and empty slots, so a
            // slot with Module null can be replaced but not removed.
            ReplaceSelectedItemCommand =
                new DelegateCommand(
                    ReplaceSelectedItem, 
                    () => SelectedItem != null 
                        && !Online.IsOnline 
                        && !(SelectedItem is OnboardSlot)
                        && (!(SelectedItem is Slot) || !((Slot)SelectedItem).IsModuleFixed));
            SelectItemCommand = new DelegateCommand(SelectItem);
            // Needs a loaded configuration; Init refreshes this command at its end because the
            // configuration may only become available later.
            AddExtensionCommand =
                new DelegateCommand(
                    AddExtension, 
                    () => !Online.IsOnline && wiringCheckContext.Configuration != null);
            
            // Shared by AddExtension and ReplaceSelectedItem; the bound view shows the choices and
            // calls back with the returned notification.
            SelectionRequest = new InteractionRequest<SelectionNotification>();

            // Delegate commands do not re-evaluate on their own, so a change of IsOnline (matched
            // by property name) makes the UI re-query all three offline-only commands.
            Online.PropertyChanged +=
                (sender, args) =>
                    {
                        if (args.PropertyName == "IsOnline")
                        {
                            RemoveSelectedItemCommand.RaiseCanExecuteChanged();
                            ReplaceSelectedItemCommand.RaiseCanExecuteChanged();
                            AddExtensionCommand.RaiseCanExecuteChanged();
                        }
                    };
            // Raised through SetProperty in the SelectedItem setter; AddExtension does not depend
            // on the selection and is not refreshed here.
            PropertyChanged +=
                (sender, args) =>
                    {
                        if (args.PropertyName == "SelectedItem")
                        {
                            RemoveSelectedItemCommand.RaiseCanExecuteChanged();
                            ReplaceSelectedItemCommand.RaiseCanExecuteChanged();
                        }
                    };
        }

        /// <summary>
        /// Returns false with nothing selected, while online, or for an onboard slot, a
        /// fixed-module slot or a controller. A remaining slot is removable only if it holds a
        /// module; any other container, such as an extension, is removable.
        /// </summary>
        private bool CanExecuteRemoveSelectedItem()
        {
            if (SelectedItem == null 
                || Online.IsOnline
                || SelectedItem is OnboardSlot 
                || (SelectedItem is Slot && ((Slot)SelectedItem).IsModuleFixed)
                || SelectedItem is Controller)
                return false;

            var slot = SelectedItem as Slot;
            return slot == null || slot.Module != null;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Accessor for the <see cref="Online"/> state
        /// </summary>
        public IOnline Online { get; private set; }
        
        /// <summary>
        /// Accessor to UserLogger
        /// </summary>
        public IDataLogger UserLogger
        {
            get
            {
                // Fetched from DataLogger on every read rather than kept in a field.
                return DataLogger.GetInstance();
            }
        }

        /// <summary>
        /// Accessor for the <see cref="SelectedItem"/>
        /// </summary>
        public IContainer SelectedItem
        {
            get
            {
                return selectedItem;
            }

            set
            {
                // SetProperty raises PropertyChanged only when the value differs, which in turn
                // triggers the command refresh wired in the constructor.
                SetProperty(ref selectedItem, value);
            }
        }

        /// <summary>
        /// Accessor for the <see cref="SlotContainers"/>
        /// </summary>
        public ObservableCollection<AbstractSlotContainer> SlotContainers
        {
            get
            {
                return slotContainers;
            }

            set
            {
                SetProperty(ref slotContainers, value);
            }
        }

        /// <summary>
        /// Accessor for the <see cref="AllSlots"/>
        /// </summary>
        public ObservableCollection<Slot> AllSlots
        {
            get
            {
                return allSlots;
            }

            set
            {
                // Init assigns whole new collections rather than editing existing ones, so these
                // setters are what notify bindings of a rebuilt tree.
                SetProperty(ref allSlots, value);
            }
        }

        /// <summary>
        /// Accessor for the <see cref="AllElements"/>
        /// </summary>
        public ObservableCollection<IContainer> AllElements
        {
            get
            {
                return allElements;
            }

            set
            {
                SetProperty(ref allElements, value);
            }
        }

        /// <summary>
        /// Accessor for the <see cref="SelectItemCommand"/>
        /// </summary>
        public DelegateCommand SelectItemCommand { get; private set; }
        /// <summary>
        /// Accessor for the <see cref="ReplaceSelectedItemCommand"/>
        /// </summary>
        public DelegateCommand ReplaceSelectedItemCommand { get; private set; }
        /// <summary>
        /// Accessor for the <see cref="RemoveSelectedItemCommand"/>
        /// </summary>
        public DelegateCommand RemoveSelectedItemCommand { get; private set; }
        /// <summary>
        /// Accessor for the <see cref="SelectModuleIfNullItemCommand"/>
        /// </summary>
        public DelegateCommand<IContainer> SelectModuleIfNullItemCommand { get; set; }
        /// <summary>
        /// Accessor for the <see cref="AddExtensionCommand"/>
        /// </summary>
        public DelegateCommand AddExtensionCommand { get; private set; }

        /// <summary>
        /// Accessor for the <see cref="SelectionRequest"/>
        /// </summary>
        public InteractionRequest<SelectionNotification> SelectionRequest { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Select item and (if no module is available and the device is offline) select replacement module
        /// </summary>
        /// <param name="item">Item to select</param>
        private void SelectModuleIfNullItem(IContainer item)
        {
            // The item is selected first, so the selection changes even when online or when no
            // chooser follows.
            SelectedItem = item;
            if (Online.IsOnline)
                return;
            var slot = item as Slot;
            // Only an empty slot, while offline, goes straight to the module chooser; any other
            // item is just selected.
            if (slot != null && slot.Module == null)
            {
                SelectedItem = slot;
                ReplaceSelectedItem();
            }
        }

        /// <summary>
        /// Add extension
        /// </summary>
        private void AddExtension()
        {
            var notification = new SelectionNotification();
            // Offers the extensions allowed after the functional unit's last container, the one
            // the new extension will follow.
            templateAccess.GetAllAllowedExtensions(wiringCheckContext.Configuration.FunctionalUnit.LastContainer()).ForEach(extension => notification.Items.Add(extension));
            notification.Title = Language.TextChooseExtension;

            SelectionRequest.Raise(
                notification,
                returned =>
                    {
                        // A cancelled dialog, a null result or no selected entry leaves the
                        // configuration untouched.
                        if (returned != null && returned.Confirmed && returned.SelectedItem != null)
                        {
                            // The template is looked up by the chosen entry's name.
                            var newExtension = templateAccess.GetExtensionFromTemplate(returned.SelectedItem.Name);
                            wiringCheckContext.Configuration.FunctionalUnit.AddExtension(newExtension);
                            templateAccess.UpdateDefaultSymbolNames(newExtension);

                            wiringCheckContext.HasConfigurationChangedSinceLastSave = true;
                            // Rebuilds the collections so the new extension appears, and resets
                            // the selection to element 1.
                            Init();
                        }
                    });
        }

        /// <summary>
        /// Remove selected item
        /// </summary>
        private void RemoveSelectedItem()
        {
            if (SelectedItem == null)
                return;

            var selectedSlot = SelectedItem as Slot;
            if (selectedSlot != null)
            {
                // For a slot, only its module is cleared; the slot object stays in AllSlots, so no
                // rebuild follows and the selection stays on it.
                selectedSlot.Module = null;
                wiringCheckContext.HasConfigurationChangedSinceLastSave = true;
                return;
            }
            var ext = SelectedItem as Extension;
            if (ext != null)
            {
                // Removing an extension changes the container list, so Init rebuilds the tree.
                // Controllers and other types fall through with no change.
                wiringCheckContext.Configuration.FunctionalUnit.RemoveExtension(ext);
                wiringCheckContext.HasConfigurationChangedSinceLastSave = true;

                Init();
            }
        }

        /// <summary>
        /// Replace currently selected item
        /// </summary>
        private void ReplaceSelectedItem()
        {
            if (SelectedItem == null)
                return;

            var slot = SelectedItem as Slot;
            if (slot != null)
            {
                var notification = new SelectionNotification();
                // The allowed modules depend on the slot's container and its index within that
                // container.
                templateAccess.GetAllAllowedModules(slot.Container, slot.SlotIndex).ForEach(module => notification.Items.Add(module));
                notification.Title = Language.TextChooseModule;

                SelectionRequest.Raise(
                    notification,
                    returned =>
                        {
                            if (returned != null && returned.Confirmed && returned.SelectedItem != null)
                            {
                                // The callback uses the captured slot, so the module is set on the
                                // slot that was selected when the dialog opened.
                                slot.Module = templateAccess.GetModuleFromTemplate(returned.SelectedItem.Name);

                                // Default symbol names are derived from the slot's absolute index
                                // across the whole functional unit, not its index inside its
                                // container.
                                templateAccess.UpdateDefaultSymbolNames(slot.Module, slot.GetAbsoluteSlotIdx());

                                // No Init is needed because the slot object stays in AllSlots;
                                // selecting it again and publishing lets other views show the new
                                // module.
                                SelectSlot(slot);
                                SelectItem();

                                wiringCheckContext.HasConfigurationChangedSinceLastSave = true;
                            }
                        });
                return;
            }

            var extension = SelectedItem as Extension;
            if (extension != null)
            {
                var notification = new SelectionNotification();

                // SlotContainers is ordered with the controller at index 0 and extensions after
                // it. Example: replacing the extension at index 3 gives prevExtensionIndex 2, so
                // the choices are those allowed after the container at index 2.
                int prevExtensionIndex = SlotContainers.IndexOf(extension) - 1;
                // SlotContainers.IndexOf(extension) <= 0 cannot be the case

                var prevExtension = SlotContainers[prevExtensionIndex];

                templateAccess.GetAllAllowedExtensions(prevExtension).ForEach(ext => notification.Items.Add(ext));
                notification.Title = Language.TextChooseExtension;

                SelectionRequest.Raise(
                    notification,
                    returned =>
                        {
                            if (returned != null && returned.Confirmed && returned.SelectedItem != null)
                            {
                                var newExtension = templateAccess.GetExtensionFromTemplate(returned.SelectedItem.Name);
                                
                                // If the next extension cannot directly be added to the new extension, remove all
                                // trailing extensions to introduce the possibility to use a base extension
                                var nextExtensionIndex = prevExtensionIndex + 2;
                                // nextExtensionIndex is the replaced extension's index plus one.
                                // Example: replacing index 3 with Count 4 gives no next extension,
                                // so nothing is removed.
                                var nextExtension = SlotContainers.Count > nextExtensionIndex ? SlotContainers[nextExtensionIndex] : null;
                                if (nextExtension != null
                                    && templateAccess.GetAllAllowedExtensions(newExtension).All(allowedExtension => allowedExtension.Name != nextExtension.Name) )
                                {
                                    // SlotContainers is a copy made by Init and is not changed by
                                    // these removals, so the indexes stay stable until Init runs.
                                    for (int i = nextExtensionIndex; i < SlotContainers.Count; i++)
                                    {
                                        wiringCheckContext.Configuration.FunctionalUnit.RemoveExtension(SlotContainers[i] as Extension);
                                    }
                                }

                                // Done after the trailing removals, so the new extension replaces
                                // the old one in the shortened chain.
                                wiringCheckContext.Configuration.FunctionalUnit.ReplaceExtension(extension, newExtension);
                                templateAccess.UpdateDefaultSymbolNames(newExtension);

                                // Init afterwards rebuilds the collections from the edited
                                // functional unit.
                                wiringCheckContext.HasConfigurationChangedSinceLastSave = true;
                                Init();
                            }
                        });
                return;
            }

            if (SelectedItem is Controller)
            {
                var notification = new SelectionNotification();

                // Every controller template is offered, unfiltered by the current extensions.
                templateAccess.GetAllController().ForEach(c => notification.Items.Add(c));
                notification.Title = Language.TextChooseController;

                SelectionRequest.Raise(
                    notification,
                    returned =>
                        {
                            if (returned != null && returned.Confirmed && returned.SelectedItem != null)
                            {
                                var newController = templateAccess.GetControllerFromTemplate(returned.SelectedItem.Name);

                                // If the first extension cannot directly be added to the new controller, remove all
                                // trailing extensions to introduce the possibility to use a base extension
                                var firstExtension = SlotContainers.Count > 1 ? SlotContainers[1] : null;
                                // Index 1 is the first container after the controller. Example:
                                // with [controller, A, B], if the new controller does not allow A,
                                // the loop removes A and B (i = 1, 2).
                                if (firstExtension != null
                                    && templateAccess.GetAllAllowedExtensions(newController).All(allowedExtension => allowedExtension.Name != firstExtension.Name))
                                {
                                    for (int i = 1; i < SlotContainers.Count; i++)
                                    {
                                        wiringCheckContext.Configuration.FunctionalUnit.RemoveExtension(SlotContainers[i] as Extension);
                                    }
                                }

                                // The controller is replaced only after any incompatible
                                // extensions have been removed.
                                wiringCheckContext.Configuration.FunctionalUnit.ReplaceController(newController);
                                templateAccess.UpdateDefaultSymbolNames(newController);

                                wiringCheckContext.HasConfigurationChangedSinceLastSave = true;
                                Init();
                            }
                        });
            }
        }

        /// <summary>
        /// Select slot
        /// </summary>
        /// <param name="slot">Slot to select</param>
        private void SelectSlot(Slot slot)
        {
            // The slot must be present in AllSlots; the lookup resolves it through the list's
            // equality check.
            SelectedItem = AllSlots[AllSlots.IndexOf(slot)];
            RemoveSelectedItemCommand.RaiseCanExecuteChanged();
            ReplaceSelectedItemCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Initialize view model
        /// </summary>
        public void Init()
        {
            // Without a configuration, the error is logged and the collections and selection stay
            // as they were.
            if (wiringCheckContext.Configuration == null)
            {
                log.Error("Configuration is null");
                return;
            }
            // All three collections are fresh snapshots of the functional unit, rebuilt on every
            // Init.
            AllSlots = new ObservableCollection<Slot>(wiringCheckContext.Configuration.FunctionalUnit.EnumerateSlots(false));
            SlotContainers = new ObservableCollection<AbstractSlotContainer>(wiringCheckContext.Configuration.FunctionalUnit.EnumerateSlotContainers());
            AllElements = new ObservableCollection<IContainer>(wiringCheckContext.Configuration.FunctionalUnit.EnumerateAllElements(false));

            // Element 1 is selected rather than element 0. With fewer than two elements, the
            // previous SelectedItem is kept and no selection event is published.
            if (AllElements.Count > 1)
            {
                SelectedItem = AllElements[1];
                SelectItem();
            }
            
            // The configuration may have become available since construction, so add-extension
            // availability is re-checked.
            AddExtensionCommand.RaiseCanExecuteChanged();
        }
        #endregion

        /// <summary>
        /// Trigger selction event
        /// </summary>
        private void SelectItem()
        {
            // The two checks are independent. An item that is neither a Slot nor an
            // AbstractSlotContainer publishes nothing.
            if (SelectedItem is Slot)
            {
                var slot = (Slot)SelectedItem;
                eventAggregator.GetEvent<SlotSelectedEvent>().Publish(slot);
            }
            if (SelectedItem is AbstractSlotContainer)
            {
                var container = (AbstractSlotContainer)SelectedItem;
                eventAggregator.GetEvent<SlotContainerSelectedEvent>().Publish(container);
            }
        }
    }
}
