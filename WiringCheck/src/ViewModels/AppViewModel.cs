/*
 * Data context for AppView. It exposes the injected selection request service so the view's
 * bindings can reach it. A new instance is made per view.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Mvvm;
using ZALRIVO.WiringCheck.Infrastructure.Interfaces;
using log4net;

namespace WiringCheck.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AppViewModel : BindableBase
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(AppViewModel));

        public ISelectionRequestService SelectionRequestService { get; set; }

        [ImportingConstructor]
        public AppViewModel(ISelectionRequestService selectionRequestService)
        {
            SelectionRequestService = selectionRequestService;
        }
    }
}
