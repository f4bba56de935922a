using System.ComponentModel.Composition;
using System.Linq;
using ZALRIVO.App.Infrastructure.Interfaces;
using ZALRIVO.App.Infrastructure.Utils;
using ZALRIVO.App.Infrastructure.ViewModels;

namespace ZALRIVO.App.Infrastructure.Services
{
    /// <summary>
    /// The menu tree: an item goes under the item of its parent path ("/file/new" under "/file"),
    /// a top-level path into Menus. The File and Help menus, which no module registers, are made
    /// here.
    /// </summary>
    [Export(typeof(IMenuService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class MenuService : IMenuService
    {
        public MenuService()
        {
            Menus = new ObservableSortedList<MenuItemViewModel>();
            RegisterMenuItem(new MenuItemViewModel("/file") { Text = Resources.Language.LabelFile, Order = 1 });
            RegisterMenuItem(new MenuItemViewModel("/help") { Text = Resources.Language.LabelHelp, Order = 100 });
        }

        public ObservableSortedList<MenuItemViewModel> Menus { get; private set; }

        public void RegisterMenuItem(MenuItemViewModel item)
        {
            int last = item.Path.LastIndexOf('/');
            if (last <= 0)
            {
                Menus.Add(item);
                return;
            }

            MenuItemViewModel parent = GetMenuItem(item.Path.Substring(0, last));
            if (parent != null)
            {
                parent.Children.Add(item);
            }
        }

        public MenuItemViewModel GetMenuItem(string path)
        {
            return Find(Menus, path);
        }

        private static MenuItemViewModel Find(ObservableSortedList<MenuItemViewModel> items, string path)
        {
            return items.FirstOrDefault(item => item.Path == path)
                ?? items.Select(item => Find(item.Children, path)).FirstOrDefault(found => found != null);
        }
    }
}
