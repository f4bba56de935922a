/*
 * Exports, through MEF under ISelectionRequestService, a holder for one InteractionRequest of
 * SelectionNotification. The request is created once in the constructor and is never replaced,
 * because its setter is private.
 */
using System.ComponentModel.Composition;
using ZALRIVO.WiringCheck.Infrastructure.Interfaces;
using ZALRIVO.WiringCheck.Infrastructure.UI;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace ZALRIVO.WiringCheck.Infrastructure.Services
{
    [Export(typeof(ISelectionRequestService))]
    public class SelectionRequestService : ISelectionRequestService
    {
        public InteractionRequest<SelectionNotification> SelectionRequest { get; private set; }

        public SelectionRequestService()
        {
            SelectionRequest = new InteractionRequest<SelectionNotification>();
        }
    }
}
