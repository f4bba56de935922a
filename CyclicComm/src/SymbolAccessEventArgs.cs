/*
 * Event data that exposes an AccessResult's symbols, error and error flag to handlers.
 */
using CyclicComm.entities;
using log4net;
using System;

namespace CyclicComm
{
    public class SymbolAccessEventArgs : EventArgs
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SymbolAccessEventArgs));

        private readonly AccessResult result;

        internal SymbolAccessEventArgs(PcdSymbolCollection symbols, Exception e)
        {
            // Constructors that build the result from symbols and an exception log the error
            // message. The constructor taking a ready AccessResult, used by CyclicReader and
            // SymbolManager, does not log.
            if (e != null)
            {
                log.ErrorFormat("SymbolAccessEventArgs: {0}", e.Message);
            }
            result = new AccessResult(symbols, e);
        }

        internal SymbolAccessEventArgs(Exception e) : this(null, e) { }

        internal SymbolAccessEventArgs(PcdSymbolCollection symbols) : this(symbols, null){}

        internal SymbolAccessEventArgs(AccessResult result)
        {
            this.result = result;
        }

        public PcdSymbolCollection Symbols { get { return result.Symbols; } }
        public Exception Error { get { return result.Error; } }
        public bool HasError { get { return result.HasError; } }
    }
}
