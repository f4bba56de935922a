/*
 * Start page exported as QuickStartView for MainRegion. Each instance gets a fresh
 * QuickStartViewModel, whose RecentList fills the left list and whose quick start items fill the
 * right one.
 */
using System.Windows.Controls;
using System.ComponentModel.Composition;
using WiringCheck.ViewModels;
using ZALRIVO.App.Infrastructure.Behaviors;

namespace WiringCheck.Views
{
    /// <summary>
    /// The main quick start view.
    /// </summary>
    [Export]
    [ViewExport("QuickStartView")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class QuickStartView : UserControl
    {
        [ImportingConstructor]
        public QuickStartView(QuickStartViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
        }
    }
}
