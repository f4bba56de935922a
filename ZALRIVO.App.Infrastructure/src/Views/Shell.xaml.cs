/*
 * The shell window of the application framework: the menu of IMenuService, the toolbar of
 * IToolbarService and the region AppRegion that the application fills.
 */
using System.Collections.Generic;
using System.Windows;
using ZALRIVO.App.Infrastructure.Interfaces;
using ZALRIVO.App.Infrastructure.ViewModels;

namespace ZALRIVO.App.Infrastructure.Views
{
    public partial class Shell : Window
    {
        public Shell(IMenuService menuService, IToolbarService toolbarService)
        {
            MenuService = menuService;
            ToolbarService = toolbarService;
            InitializeComponent();
            DataContext = this;
        }

        public IMenuService MenuService { get; private set; }

        public IToolbarService ToolbarService { get; private set; }

        /// <summary>
        /// Makes the key bindings of the given menu items and their children work in this window.
        /// </summary>
        public void AddKeyBindings(IEnumerable<MenuItemViewModel> items)
        {
            foreach (var item in items)
            {
                if (item.KeyBinding != null)
                    InputBindings.Add(item.KeyBinding);
                AddKeyBindings(item.Children);
            }
        }
    }
}
