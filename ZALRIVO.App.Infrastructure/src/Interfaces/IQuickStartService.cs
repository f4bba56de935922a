/*
 * Declares a quick-start registry of named toolbar items in a sorted observable list, plus a
 * settable command, typed by T, for opening recent items.
 */
using Microsoft.Practices.Prism.Commands;
using ZALRIVO.App.Infrastructure.Utils;
using ZALRIVO.App.Infrastructure.ViewModels;

namespace ZALRIVO.App.Infrastructure.Interfaces
{
    public interface IQuickStartService<T>
    {
        ObservableSortedList<ToolbarItemViewModel> Items { get; }
        void RegisterItem(ToolbarItemViewModel item);
        ToolbarItemViewModel GetItem(string name);
        DelegateCommand<T> OpenRecentCommand { get; set; }
    }
}
