/*
 * The About box: the program's name and version from AboutViewModel, in a window owned by the
 * window passed in.
 */
using System.Windows;
using WiringCheck.ViewModels;

namespace WiringCheck.Views
{
    public partial class AboutBox : Window
    {
        public AboutBox(Window owner)
        {
            InitializeComponent();
            Owner = owner;
            DataContext = new AboutViewModel();
        }
    }
}
