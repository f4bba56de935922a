/*
 * Hosts the selection dialog's layout and binds it to a SelectionViewModel that is constructed
 * directly in code, so each view owns its own view model.
 */
using System.Windows.Controls;
using System.ComponentModel.Composition;
using ZALRIVO.App.Infrastructure.Behaviors;

namespace ZALRIVO.WiringCheck.Infrastructure.UI
{
    /// <summary>
    /// Interaction logic for SelectionView.xaml
    /// </summary>
    [Export]
    [ViewExport("SelectionView")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class SelectionView : UserControl
    {
        public SelectionView()
        {
            InitializeComponent();
            this.DataContext = new SelectionViewModel();
        }
    }
}
