using ZALRIVO.App.Infrastructure.Behaviors;
using ZALRIVO.WiringCheck.Configurator.ViewModels;
using System.ComponentModel.Composition;                                // [Export],[ImportingConstructor]
using System.Windows.Controls;                                          // UserControl

namespace ZALRIVO.WiringCheck.Configurator.Views
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// Use ViewExportAttribute to comunicate the RegionController the ViewNames
    /// Use Export decorator because it is referenced by the main aplication
    /// </summary>
    [Export]
    [ViewExport("MainView")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class MainView : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks>
        /// We use the ImportingConstructor so we can also inject the viewModel
        /// </remarks>
        [ImportingConstructor]
        public MainView(MainViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
        }
    }
}
