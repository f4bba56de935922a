/*
 * Reads and writes a single flag through SComm as a one-character string, mapping the symbol's
 * numeric value to and from "0" or "1".
 */
using CyclicComm.entities;
using log4net;
using ElveRo.SCommWrapper;

namespace CyclicComm.access
{
    class FlagAccess : AbstractSymbolAccess
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(FlagAccess));

        internal FlagAccess(PcdSymbol symbol) : base(symbol){}

        internal override void Write(PcdChannel channel)
        {
            // Only a value of exactly 1 is written as set; a value of 5, for example, is written
            // as "0".
            string writeValue = Symbol.Value == 1 ? "1" : "0";
            try
            {
                channel.SComm.PcdWrOF(channel.ConnPtr, Symbol.GetTypeChar(), Symbol.Address, 1, writeValue);
            }
            catch (SCommErrorException e)
            {
                log.Error("Write", e);
                // SComm errors are logged and rethrown unchanged, so the running task faults;
                // other exception types pass through without logging.
                throw;
            }
        }

        internal override void Read(PcdChannel channel)
        {
            try{
                string val = channel.SComm.PcdRdIOF(channel.ConnPtr, Symbol.GetTypeChar(), Symbol.Address, 1);
                // Any returned text other than "1" reads as 0.
                Symbol.Value = val == "1" ? 1u : 0;
            }
            catch (SCommErrorException e)
            {
                log.Error("Read", e);
                throw;
            }
        }
    }
}
