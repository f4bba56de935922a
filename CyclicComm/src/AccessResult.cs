/*
 * Carries the outcome of a symbol read or write: the symbol collection, the exception, or both.
 * Failed accesses in SymbolManager keep the symbols they were working on, so HasError is the test
 * for failure, not a null Symbols.
 */
using CyclicComm.entities;
using System;

namespace CyclicComm
{
    public class AccessResult
    {
        internal AccessResult(PcdSymbolCollection symobls, Exception e)
        {
            Symbols = symobls;
            Error = e;
        }

        internal AccessResult(PcdSymbolCollection symbols) : this(symbols, null) { }

        internal AccessResult(Exception e) : this(null, e) { }

        public PcdSymbolCollection Symbols { get; private set; }
        public Exception Error { get; private set; }

        public bool HasError { get { return Error != null; } }
    }
}
