/*
 * Base for reading and writing one symbol over a channel, with a factory that picks the access
 * class from the symbol type. F gets FlagAccess, R gets RegisterAccess, and any other type gets
 * null, leaving the symbol without an access object.
 */
using CyclicComm.entities;
using System;

namespace CyclicComm.access
{
    abstract class AbstractSymbolAccess
    {
        internal PcdSymbol Symbol { get; private set; }

        protected AbstractSymbolAccess(PcdSymbol symbol)
        {
            Symbol = symbol;
        }

        abstract internal void Write(PcdChannel channel);

        abstract internal void Read(PcdChannel channel);

        internal static AbstractSymbolAccess GetAccessInstance(PcdSymbol symbol)
        {
            switch (symbol.SymType)
            {
                case PcdSymbol.Type.F:
                    return new FlagAccess(symbol);
                case PcdSymbol.Type.R:
                    return new RegisterAccess(symbol);
            }
            return null;
        }
    }
}
