using System;

namespace ZALRIVO.WiringCheck.Online
{
    /// <summary>
    /// An exception that may occur during an online operation.
    /// </summary>
    internal class OnlineException : ApplicationException
    {
        public OnlineException()
        { }
        public OnlineException(string message) : base(message)
        { }
        public OnlineException(string message, Exception inner) : base(message, inner)
        { }
    }
}
