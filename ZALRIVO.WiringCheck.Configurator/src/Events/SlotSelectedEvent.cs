/*
 * Prism pub/sub event type whose subscribers receive a Slot payload.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using ZALRIVO.WiringCheck.DeviceModel.Element;

namespace ZALRIVO.WiringCheck.Configurator.Events
{
    class SlotSelectedEvent : PubSubEvent<Slot>
    {
    }
}
