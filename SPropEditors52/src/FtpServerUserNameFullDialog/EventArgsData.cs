/*
 * Event data that carries one previous value as an untyped, writable field.
 */
namespace ElveRo.PG5.FtpServerUserNameFullDialog
{
    public class EventArgsData : System.EventArgs
    {
        public object OldValue;

        public EventArgsData(object oldValue)
        {
            OldValue = oldValue;
        }

    }
}
