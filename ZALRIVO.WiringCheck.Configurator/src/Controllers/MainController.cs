/*
 * Switches the shell's views in response to published events. A selected slot or slot container is
 * shown in the detail region. An opened configuration navigates the main region to the main view
 * and initializes the project navigation. It is one shared instance that subscribes in its
 * constructor, and every handler runs on the UI thread. Views are reused per region by name, so
 * repeated selections only swap the model on the existing view model.
 */
namespace ZALRIVO.WiringCheck.Configurator.Controllers
{
    using System.ComponentModel.Composition;
    using System.Windows.Controls;
    using log4net;
    using Microsoft.Practices.Prism.PubSubEvents;
    using Microsoft.Practices.Prism.Regions;
    using Microsoft.Practices.ServiceLocation;
    using ZALRIVO.WiringCheck.Configurator.Events;
    using ZALRIVO.WiringCheck.Configurator.ViewModels;
    using ZALRIVO.WiringCheck.Configurator.Views;
    using ZALRIVO.WiringCheck.DeviceModel.Element;
    using ZALRIVO.WiringCheck.Infrastructure;
    using ZALRIVO.WiringCheck.Infrastructure.Events;
    using ZALRIVO.WiringCheck.Infrastructure.Interfaces;

    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class MainController
    {
        #region COMPOSITION

        [ImportingConstructor]
        public MainController(IRegionManager regionManager, IEventAggregator eventAggregator,
            IServiceLocator serviceLocator, IWiringCheckContext wiringCheckContext)
        {
            this.regionManager = regionManager;
            this.eventAggregator = eventAggregator;
            this.serviceLocator = serviceLocator;
            this.wiringCheckContext = wiringCheckContext;

            // ThreadOption.UIThread dispatches the handlers to the UI thread, where they must run
            // because they add and activate WPF views.
            this.eventAggregator.GetEvent<SlotSelectedEvent>().Subscribe(OnSlotSelected,
                ThreadOption.UIThread);
            this.eventAggregator.GetEvent<SlotContainerSelectedEvent>().Subscribe(OnContainerSelected,
                ThreadOption.UIThread);
            this.eventAggregator.GetEvent<ConfigurationOpenedEvent>().Subscribe(OnConfigurationOpened,
                ThreadOption.UIThread);
        }

        #endregion

        #region EVENT_HANDLERS
        private void OnSlotSelected(Slot slot)
        {
            var slotView = GetOrCreateView<SlotView>(RegionNames.DetailRegion, "SlotView");

            var slotVm = slotView.DataContext as SlotViewModel;
            if (slotVm != null)
            {
                // Setting Slot on the reused view model changes what the detail view shows. A view
                // whose DataContext is not a SlotViewModel is left unchanged.
                slotVm.Slot = slot;
            }
        }


        private void OnContainerSelected(AbstractSlotContainer container)
        {
            var slotContainerView = GetOrCreateView<SlotContainerView>(RegionNames.DetailRegion, "SlotContainerView");

            var slotContainerVm = slotContainerView.DataContext as SlotContainerViewModel;
            if (slotContainerVm != null)
            {
                slotContainerVm.Container = container;
            }
        }
        #endregion
        #region PRIVATE METHODS
        private void OnConfigurationOpened(object obj)
        {
            // A freshly opened configuration counts as unchanged, so the flag is reset before any
            // view is shown.
            wiringCheckContext.HasConfigurationChangedSinceLastSave = false;
            // This region name comes from the application infrastructure's RegionNames, not from
            // the one used for the detail and navigation regions.
            regionManager.RequestNavigate(ZALRIVO.App.Infrastructure.RegionNames.MainRegion, "/MainView");

            var view = GetOrCreateView<ProjectNavigationView>(RegionNames.NavigationRegion, "ProjectNavigationView");
            var vm = view.DataContext as ProjectNavigationViewModel;
            if (vm != null)
            {
                // Init runs for every opened configuration, also when the view already existed, so
                // the reused view model is initialized again each time.
                vm.Init();
            }
        }

        /// <summary>
        /// This helper method return the view of a given name if it already exists
        /// otherwise creates it
        /// </summary>
        /// <typeparam name="TV">Any control of type Usercontrol</typeparam>
        /// <param name="regionName">The region to which the view belongs</param>
        /// <param name="viewName">The view to get</param>
        /// <returns>The View</returns>
        private TV GetOrCreateView<TV>(string regionName, string viewName) where TV : UserControl
        {
            // GetOrCreate view is void if we do not check, 
            // if this is a valid region
            IRegion region = regionManager.Regions[regionName];
            if (region == null)
                return default(TV);
            // Views are found by the name passed to region.Add below, so a later call with the
            // same name reuses the view made by an earlier one.
            var view = region.GetView(viewName) as TV;
            if (view == null)
            {
                // A new view comes from the service locator and is registered under viewName
                // before it is activated.
                view = serviceLocator.GetInstance<TV>();
                region.Add(view, viewName);
                region.Activate(view);
            }
            else
            {
                // Activating an existing view makes it the active view again, e.g. when the detail
                // region goes back from the slot view to the container view.
                region.Activate(view);
            }
            return view;
        }

        #endregion

        private static readonly ILog log = LogManager.GetLogger(typeof (MainController));

        private readonly IEventAggregator eventAggregator;
        private readonly IRegionManager regionManager;
        private readonly IServiceLocator serviceLocator;
        private readonly IWiringCheckContext wiringCheckContext;
    }
}
