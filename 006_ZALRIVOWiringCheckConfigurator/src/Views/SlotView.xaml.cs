using ZALRIVO.App.Infrastructure.Behaviors;
using ZALRIVO.WiringCheck.Configurator.ViewModels;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace ZALRIVO.WiringCheck.Configurator.Views
{
    /// <summary>
    /// Interaction logic for SlotView.xaml
    /// </summary>
    [Export]
    [ViewExport("SlotView")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class SlotView : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks>
        /// We use the ImportingConstructor so we can also inject the viewModel
        /// </remarks>
        [ImportingConstructor]
        public SlotView(SlotViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
        }
    }
}
