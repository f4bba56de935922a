/*
 * Declares a toolbar registry: ToolbarItemViewModel entries are registered, looked up by name, and
 * exposed as an ObservableSortedList.
 */
using ZALRIVO.App.Infrastructure.Utils;
using ZALRIVO.App.Infrastructure.ViewModels;

namespace ZALRIVO.App.Infrastructure.Interfaces
{
    public interface IToolbarService
    {
        ObservableSortedList<ToolbarItemViewModel> Items { get; }
        void RegisterToolbarItem(ToolbarItemViewModel item);
        ToolbarItemViewModel GetToolbarItem(string name);
    }
}
