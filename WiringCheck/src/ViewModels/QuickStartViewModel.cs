/*
 * Feeds the start page its recent-project list from the MRU manager and exposes the quick start
 * service and the user data logger. The list is not stored here. It is fetched on each read, and a
 * change event from the manager tells bindings to read it again.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Mvvm;
using ZALRIVO.App.Infrastructure.Interfaces;
using log4net;
using ZALRIVO.App.Infrastructure.Services;

namespace WiringCheck.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class QuickStartViewModel : BindableBase
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(QuickStartViewModel));

        public IQuickStartService<ProjectFile> QuickStartService { get; set; }
        private readonly IMruManager mruManager;

        [ImportingConstructor]
        public QuickStartViewModel(IMenuService menuService,
            IQuickStartService<ProjectFile> quickStartService,
            IEventAggregator eventAggregator,
            IMruManager mruManager
            )
        {
            QuickStartService = quickStartService;
            this.mruManager = mruManager;

            // Raising PropertyChanged for RecentList makes the bound ListView call the getter
            // again and pick up the new list.
            this.mruManager.RecentFilesChanged += (sender, args) => OnPropertyChanged("RecentList");
        }

        public List<ProjectFile> RecentList
        {
            get
            {
                // Asks the manager for four entries on every read. No copy is cached here.
                return mruManager.RecentFiles(4);
            }
        }

        /// <summary>
        /// Resolved through DataLogger.GetInstance on each access rather than stored.
        /// </summary>
        public IDataLogger UserLogger { get { return DataLogger.GetInstance(); } }
    }
}
