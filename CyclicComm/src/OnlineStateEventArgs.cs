/*
 * Event data telling handlers whether the cyclic reader has just gone online or offline.
 */
using System;

namespace CyclicComm
{
    public class OnlineStateEventArgs : EventArgs
    {
        public OnlineStateEventArgs(bool isOnline)
        {
            IsOnline = isOnline;
        }

        public bool IsOnline { get; set; }
    }
}
