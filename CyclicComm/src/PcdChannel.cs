/*
 * Wraps one SComm channel handle on a shared connection. ConnPtr 0 means not open; IsConnected
 * asks SComm for the live port and connection flags.
 */
using System;
using ElveRo.SCommWrapper;
using log4net;

namespace CyclicComm
{
    internal class PcdChannel
    {
        private readonly IPcdConnection connection;

        internal PcdChannel(IPcdConnection conn)
        {
            this.connection = conn;
            ConnPtr = 0;
        }

        internal ISComm SComm
        {
            get { return connection.SComm; }
        }

        internal uint ConnPtr { get; private set; }

        internal void OpenChannel()
        {
            // A fresh channel has ConnPtr 0, so it always connects; only a repeated open on the
            // same object is skipped.
            if (!IsConnected())
            {
                uint conPtr = 0;
                // Properties cannot be passed by ref, so the open data is copied to a local. The
                // updated copy is written back to the shared connection, where later channels
                // start from it.
                tagPCDOPENDATA openData = connection.OpenData;
                SComm.PcdConnectChannel(ref conPtr, ref openData, 0, IntPtr.Zero);
                connection.OpenData = openData;
                ConnPtr = conPtr;
            }
        }

        internal void CloseChannel()
        {
            if (IsConnected())
            {
                SComm.PcdDisconnectChannel(ConnPtr, 0, IntPtr.Zero);
                ConnPtr = 0;
            }
        }

        internal bool IsConnected()
        {
            if (SComm == null || ConnPtr == 0)
            {
                return false;
            }
            tagPCDOPENDATA openData = SComm.PcdGetOpenData(ConnPtr);
            return openData.bPortOpen && openData.bConnected;
        }
    }
}
