/*
 * List of symbols that keeps one entry per symbol, as judged by List.Contains, and gives each
 * added symbol an access object for its type. Clone rebuilds every symbol from its address, type
 * and value, so the copy shares no symbol objects with the source. Values a reader writes into the
 * copy therefore never reach the original.
 */
using CyclicComm.access;
using System;
using System.Collections.Generic;

namespace CyclicComm.entities
{
    public class PcdSymbolCollection : List<PcdSymbol>, ICloneable
    {
        public object Clone()
        {
            PcdSymbolCollection copy = new PcdSymbolCollection();
            foreach(PcdSymbol symbol in this)
            {
                copy.Add(symbol.Address, symbol.SymType, symbol.Value);
            }
            return copy;
        }

        public void AddFlag(uint address, bool value)
        {
            // true is stored as 1 and false as 0. This method and AddRegister set the access class
            // directly rather than through the factory.
            PcdSymbol symbol = new PcdSymbol(address, PcdSymbol.Type.F, value?1u:0u);
            symbol.PcdAccess = new FlagAccess(symbol);
            if (!Contains(symbol))
            {
                Add(symbol);
            }
        }

        public void AddRegister(uint address, uint value)
        {
            PcdSymbol symbol = new PcdSymbol(address, PcdSymbol.Type.R, value);
            symbol.PcdAccess = new RegisterAccess(symbol);
            if (!Contains(symbol))
            {
                Add(symbol);
            }
        }

        public void Add(uint address, PcdSymbol.Type type, uint value)
        {
            PcdSymbol symbol = new PcdSymbol(address, type, value);
            symbol.PcdAccess = AbstractSymbolAccess.GetAccessInstance(symbol);
            if (!Contains(symbol))
            {
                Add(symbol);
            }
        }

        public new void Add(PcdSymbol symbol)
        {
            // The access object is reassigned even when the symbol is already present and not
            // added. Declared new, this hides List.Add only for calls made through a
            // PcdSymbolCollection reference.
            symbol.PcdAccess = AbstractSymbolAccess.GetAccessInstance(symbol);
            if (!Contains(symbol))
            {
                base.Add(symbol);
            }
        }

        public void AddRange(IEnumerable<PcdSymbol> symbols)
        {
            foreach(PcdSymbol symbol in symbols)
            {
                Add(symbol);
            }
        }

        /// <summary>
        /// Adds the symbols themselves, not copies, and keeps their existing access objects. The
        /// IEnumerable overload instead goes through Add and rebuilds each access object.
        /// </summary>
        public void AddRange(PcdSymbolCollection symbols)
        {
            foreach (PcdSymbol symbol in symbols)
            {
                if (!Contains(symbol))
                {
                    base.Add(symbol);
                }
            }
        }

        internal void Remove(PcdSymbol symbol)
        {
            if (Contains(symbol))
            {
                base.Remove(symbol);
            }
        }
    }
}
