/*
 * Shell view exported under the name AppView, which Initialize navigates into AppRegion. Each
 * resolution gives a new view with its own injected AppViewModel.
 */
using System.Windows.Controls;
using System.ComponentModel.Composition;
using WiringCheck.ViewModels;
using ZALRIVO.App.Infrastructure.Behaviors;
using ZALRIVO.WiringCheck.Infrastructure.UI;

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
            viewModel.SelectionRequestService.SelectionRequest.Raised += (sender, e) => SelectionWindow.Show(this, e);
        }
    }
}
