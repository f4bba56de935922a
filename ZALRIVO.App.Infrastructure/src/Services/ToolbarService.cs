/*
 * Keeps one shared list of toolbar items for all importers, placing each new item by its
 * comparison order after any equal items, and finds items by their path.
 */
using System.ComponentModel.Composition;
using System.Linq;
using ZALRIVO.App.Infrastructure.Interfaces;
using ZALRIVO.App.Infrastructure.Utils;
using ZALRIVO.App.Infrastructure.ViewModels;

namespace ZALRIVO.App.Infrastructure.Services
{
    /// <summary>
    /// The main toolbar's items, sorted by Order and found by their path.
    /// </summary>
    [Export(typeof(IToolbarService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ToolbarService : IToolbarService
    {
        public ToolbarService()
        {
            Items = new ObservableSortedList<ToolbarItemViewModel>();
        }

        public ObservableSortedList<ToolbarItemViewModel> Items { get; private set; }

        public void RegisterToolbarItem(ToolbarItemViewModel item)
        {
            Items.Add(item);
        }

        public ToolbarItemViewModel GetToolbarItem(string name)
        {
            // This is an exact, case-sensitive match on Path. With duplicate paths the first in
            // sorted order wins, and null comes back when none matches.
            return Items.FirstOrDefault(item => item.Path == name);
        }
    }
}
