using ZALRIVO.App.Infrastructure.Behaviors;
using ZALRIVO.WiringCheck.Configurator.ViewModels;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace ZALRIVO.WiringCheck.Configurator.Views
{
    /// <summary>
    /// Interaction logic for ProjectNavigationView.xaml
    /// </summary>
    [Export]
    [ViewExport("ProjectNavigationView")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ProjectNavigationView : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks>
        /// We use the ImportingConstructor so we can also inject the viewModel
        /// </remarks>
        [ImportingConstructor]
        public ProjectNavigationView(ProjectNavigationViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
        }
    }
}
