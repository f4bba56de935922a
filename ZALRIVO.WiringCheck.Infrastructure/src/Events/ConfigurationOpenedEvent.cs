/*
 * Prism pub-sub event whose payload is an untyped object.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace ZALRIVO.WiringCheck.Infrastructure.Events
{
    public class ConfigurationOpenedEvent : PubSubEvent<object>
    {
    }
}
