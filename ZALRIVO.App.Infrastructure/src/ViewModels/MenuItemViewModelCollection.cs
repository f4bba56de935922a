/*
 * Gives the sorted list of menu items a non-generic name that only this assembly can use.
 */
using ZALRIVO.App.Infrastructure.Utils;

namespace ZALRIVO.App.Infrastructure.ViewModels
{
    class MenuItemViewModelCollection : ObservableSortedList<MenuItemViewModel>
    {
    }
}
