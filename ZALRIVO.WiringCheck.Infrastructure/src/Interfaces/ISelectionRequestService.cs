/*
 * Contract exposing one Prism interaction request that carries a SelectionNotification to the
 * selection dialog.
 */
using ZALRIVO.WiringCheck.Infrastructure.UI;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace ZALRIVO.WiringCheck.Infrastructure.Interfaces
{
    public interface ISelectionRequestService
    {
        InteractionRequest<SelectionNotification> SelectionRequest { get; }
    }
}
