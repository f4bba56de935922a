namespace ZALRIVO.WiringCheck.Configurator.ViewModels
{
    using System.ComponentModel;
    using System.Windows;

    using Microsoft.Practices.Prism.Mvvm;

    using ZALRIVO.WiringCheck.DeviceModel.Element;
    using ZALRIVO.WiringCheck.Infrastructure.Interfaces;

    /// <summary>
    /// View model for <see cref="AbstractSlotContainer"/> elements
    /// </summary>
    [System.ComponentModel.Composition.Export]
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class SlotContainerViewModel : BindableBase
    {
        #region Fields
        /// <summary>
        /// WiringCheck context
        /// </summary>
        private readonly IWiringCheckContext wiringCheckContext;
        /// <summary>
        /// Slot container
        /// </summary>
        private AbstractSlotContainer container;
        #endregion

        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="online">Online state</param>
        /// <param name="wiringCheckContext">WiringCheck context</param>
        [System.ComponentModel.Composition.ImportingConstructor]
        public SlotContainerViewModel(IOnline online, IWiringCheckContext wiringCheckContext)
        {
            Online = online;
            this.wiringCheckContext = wiringCheckContext;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Currently relevant slot container element
        /// </summary>
        public AbstractSlotContainer Container
        {
            get
            {
                return container;
            }

            set
            {
                SetProperty(ref container, value);
            }
        }

        /// <summary>
        /// online state
        /// </summary>
        public IOnline Online { get; private set; }

        /// <summary>
        /// Visiblity of slots
        /// </summary>
        public Visibility SlotVisibility
        {
            get
            {
                return Visibility.Visible;
            }
        }
        #endregion
    }
}
