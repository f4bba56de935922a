/*
 * Extends the menu item view model with a bindable checked state; everything else, including child
 * items, comes from the base class.
 */
using System.Windows.Markup;
using Microsoft.Practices.Prism.Mvvm;
using ZALRIVO.App.Infrastructure.Utils;

namespace ZALRIVO.App.Infrastructure.ViewModels
{
    /// <summary>
    /// Lets menu items nested in XAML fill Children here too.
    /// </summary>
    [ContentProperty("Children")]
    public class CheckboxMenuItemViewModel : MenuItemViewModel
    {
        #region View properties

        private bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            set { SetProperty(ref isChecked, value, "IsChecked"); }
        }

        #endregion

        public CheckboxMenuItemViewModel(string path) : base(path)
        {
        }
    }
}
