/*
 * Reads and writes one register value per symbol through SComm's register calls, logging SComm
 * errors and rethrowing them unchanged.
 */
using CyclicComm.entities;
using log4net;
using ElveRo.SCommWrapper;

namespace CyclicComm.access
{
    class RegisterAccess : AbstractSymbolAccess
    {

        private static readonly ILog log = LogManager.GetLogger(typeof(RegisterAccess));

        internal RegisterAccess(PcdSymbol symbol): base(symbol){}

        internal override void Write(PcdChannel channel)
        {
            // The uint value is cast to int for the write. In the default unchecked context, a
            // value above int.MaxValue such as 4294967295 is sent as -1.
            int[] writeValue = new int[] { (int)Symbol.Value };
            try
            {
                channel.SComm.PcdWrRTC(channel.ConnPtr, Symbol.GetTypeChar(), Symbol.Address, writeValue);
            }
            catch (SCommErrorException e)
            {
                log.Error("Write", e);
                throw;
            }
        }

        internal override void Read(PcdChannel channel)
        {
            try
            {
                // A count of 1 is requested, and the first element of the returned array becomes
                // the symbol's value.
                uint[] values = channel.SComm.PcdRdRTC(channel.ConnPtr, Symbol.GetTypeChar(), Symbol.Address, 1);
                Symbol.Value = values[0];
            }
            catch (SCommErrorException e)
            {
                log.Error("Read", e);
                throw;
            }
        }
    }
}
