/*
 * Collects user log messages in one ObservableCollection shared by the whole program. The first
 * call to GetInstance or Add that finds a synchronization context fixes that context and its
 * thread. Later adds from that thread go straight into Logs, and adds from any other thread are
 * posted to that context.
 */
using System.Collections.ObjectModel;
using System.Threading;
using ZALRIVO.App.Infrastructure.Interfaces;

namespace ZALRIVO.App.Infrastructure.Services
{
    /// <summary>
    /// The user log: one instance, whose Logs change on the thread of the first synchronization
    /// context seen (the UI thread), or directly when there is none.
    /// </summary>
    public class DataLogger : IDataLogger
    {
        private static readonly DataLogger instance = new DataLogger();
        private SynchronizationContext context;
        private Thread contextThread;

        private DataLogger()
        {
            Logs = new ObservableCollection<string>();
        }

        public static DataLogger GetInstance()
        {
            instance.CaptureContext();
            return instance;
        }

        public ObservableCollection<string> Logs { get; private set; }

        public void Add(string message)
        {
            CaptureContext();
            // While no context has been found, CaptureContext tries again on every call, and each
            // add goes into Logs on the caller's own thread.
            if (context == null || contextThread == Thread.CurrentThread)
            {
                Logs.Add(message);
            }
            else
            {
                // Post is asynchronous, so the message reaches Logs only when the context's thread
                // runs the posted delegate.
                context.Post(state => Logs.Add(message), null);
            }
        }

        public void AddFormat(string fmt, params object[] args)
        {
            Add(string.Format(fmt, args));
        }

        private void CaptureContext()
        {
            if (context == null)
            {
                context = SynchronizationContext.Current;
                contextThread = Thread.CurrentThread;
            }
        }
    }
}
