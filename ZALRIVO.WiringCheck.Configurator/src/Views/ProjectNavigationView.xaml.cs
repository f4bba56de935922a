/*
 * Shows the project navigation list as an exported view bound to an injected
 * ProjectNavigationViewModel. The constructor routes the model's selection requests to a
 * SelectionWindow shown over this view, and a click on a list row runs two model commands in
 * order: a module selection guarded by CanExecute, then item selection.
 */
using ZALRIVO.App.Infrastructure.Behaviors;
using ZALRIVO.WiringCheck.Configurator.ViewModels;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Input;
using ZALRIVO.WiringCheck.DeviceModel.Element;
using ZALRIVO.WiringCheck.Infrastructure.UI;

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
            vm.SelectionRequest.Raised += (sender, e) => SelectionWindow.Show(this, e);
        }

        private void OnItemClicked(object sender, MouseButtonEventArgs e)
        {
            var vm = (ProjectNavigationViewModel)DataContext;
            // The item is null when the clicked row's data is not an IContainer, and the
            // CanExecute check then decides whether the click goes on.
            var item = ((ListViewItem)sender).DataContext as IContainer;
            if (vm.SelectModuleIfNullItemCommand.CanExecute(item))
            {
                vm.SelectModuleIfNullItemCommand.Execute(item);
                // This runs only after the guarded module command has run, and it is executed
                // without its own CanExecute check.
                vm.SelectItemCommand.Execute();
            }
        }
    }
}
