using ZALRIVO.App.Infrastructure.Behaviors;
using ZALRIVO.WiringCheck.Configurator.ViewModels;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace ZALRIVO.WiringCheck.Configurator.Views
{
    /// <summary>
    /// Interaction logic for SlotContainerView.xaml
    /// </summary>
    [Export]
    [ViewExport("SlotContainerView")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class SlotContainerView : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks>
        /// We use the ImportingConstructor so we can also inject the viewModel
        /// </remarks>
        [ImportingConstructor]
        public SlotContainerView(SlotContainerViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
        }
    }
}
