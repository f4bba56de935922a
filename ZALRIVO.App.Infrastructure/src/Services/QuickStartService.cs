/*
 * Holds the start page's toolbar items as one shared part. Modules add items with RegisterItem,
 * and an item can be looked up by its Path. OpenRecentCommand is only stored here, and whoever
 * sets it decides what opening a recent file does.
 */
using System.ComponentModel.Composition;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using ZALRIVO.App.Infrastructure.Interfaces;
using ZALRIVO.App.Infrastructure.Utils;
using ZALRIVO.App.Infrastructure.ViewModels;

namespace ZALRIVO.App.Infrastructure.Services
{
    /// <summary>
    /// The start page's items, sorted by Order, and the command that opens a recent file.
    /// </summary>
    [Export(typeof(IQuickStartService<ProjectFile>))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class QuickStartService : IQuickStartService<ProjectFile>
    {
        public QuickStartService()
        {
            Items = new ObservableSortedList<ToolbarItemViewModel>();
        }

        public ObservableSortedList<ToolbarItemViewModel> Items { get; private set; }

        public DelegateCommand<ProjectFile> OpenRecentCommand { get; set; }

        public void RegisterItem(ToolbarItemViewModel item)
        {
            Items.Add(item);
        }

        public ToolbarItemViewModel GetItem(string name)
        {
            // Returns null when no item has this path, and the first match when several do.
            return Items.FirstOrDefault(item => item.Path == name);
        }
    }
}
