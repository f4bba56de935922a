using ZALRIVO.App.Infrastructure.Behaviors;
using ZALRIVO.WiringCheck.Configurator.ViewModels;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Input;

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

        // A row whose symbol name or comment is being edited becomes the selected I/O.
        private void OnIoFocused(object sender, KeyboardFocusChangedEventArgs e)
        {
            ((ListViewItem)sender).IsSelected = true;
        }
    }
}
