using System;
using System.Threading;
using ElveRo.SCommWrapper;

namespace Tests
{
    // What the tests of the online parts share: access to the simulated controller and polling.
    internal static class SimulatedController
    {
        // Reads or writes the simulated controller on a connection of its own.
        public static T OnController<T>(Func<ISComm, uint, T> access)
        {
            ISComm scomm = CSComm.CreateObject(AppDomain.CurrentDomain.BaseDirectory);
            var openData = new tagPCDOPENDATA();
            uint handle = 0;
            scomm.PcdConnectChannel(ref handle, ref openData, 0, IntPtr.Zero);
            try
            {
                return access(scomm, handle);
            }
            finally
            {
                scomm.PcdComClose(handle, 0, IntPtr.Zero);
            }
        }

        public static void OnController(Action<ISComm, uint> access)
        {
            OnController((s, h) => { access(s, h); return 0; });
        }

        public static bool Eventually(Func<bool> condition)
        {
            for (int i = 0; i < 120 && !condition(); i++)
            {
                Thread.Sleep(50);
            }
            return condition();
        }
    }
}
