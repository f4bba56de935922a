/*
 * Declares a menu registry: MenuItemViewModel entries are registered, looked up by a string path,
 * and exposed as an ObservableSortedList.
 */
using ZALRIVO.App.Infrastructure.Utils;
using ZALRIVO.App.Infrastructure.ViewModels;

namespace ZALRIVO.App.Infrastructure.Interfaces
{
    public interface IMenuService
    {
        void RegisterMenuItem(MenuItemViewModel item);
        MenuItemViewModel GetMenuItem(string path);
        ObservableSortedList<MenuItemViewModel> Menus { get; }
    }
}
