/*
 * Shell view exported under the name AppView, which Initialize navigates into AppRegion. Each
 * resolution gives a new view with its own injected AppViewModel.
 */
using System.Windows.Controls;
using System.ComponentModel.Composition;
using WiringCheck.ViewModels;
using ZALRIVO.App.Infrastructure.Behaviors;

namespace WiringCheck.Views
{
    [Export]
    [ViewExport("AppView")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class AppView : UserControl
    {
        [ImportingConstructor]
        public AppView(AppViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
