/*
 * Public entry point for symbol access over one connection: a cyclic reader for registered
 * symbols, plus one-off asynchronous writes, asynchronous reads and a blocking read. Each call
 * works on a clone of the caller's collection and opens its own PcdChannel on the shared
 * connection, so later edits by the caller do not affect an access in progress. Completion events
 * go through the scheduler captured in the constructor. Cyclic reads and ReadAsync both report
 * through ReadCompleted.
 */
using CyclicComm.entities;
using log4net;
using System;
using System.Threading.Tasks;

namespace CyclicComm
{
    public class SymbolManager
    {
        private readonly IPcdConnection conn;
        private readonly CyclicReader cycler;
        private readonly TaskScheduler scheduler;
        private static readonly ILog log = LogManager.GetLogger(typeof(SymbolManager));

        public event EventHandler<SymbolAccessEventArgs> ReadCompleted;
        public event EventHandler<SymbolAccessEventArgs> WriteCompleted;
        public event EventHandler<OnlineStateEventArgs> OnlineStateChanged;

        public SymbolManager(IPcdConnection connection)
        {
            conn = connection;
            // Init runs before any channel is made, so SComm and the open data exist by the time
            // the reader opens its channel.
            conn.Init();

            try
            {
                // Captured once here; all later completions, cyclic or one-off, run in the
                // synchronization context of the thread that constructed this object.
                scheduler = TaskScheduler.FromCurrentSynchronizationContext();
            }
            catch
            {
                // "Always call the TaskScheduler.FromCurrentSynchronizationContext method from 
                // the GUI thread in a GUI application, or there will be an InvalidOperationException 
                // (the current SynchronizationContext may not be used as a TaskScheduler)." MSDN
                scheduler = TaskScheduler.Current;
            }
            cycler = new CyclicReader(conn, scheduler);
            // Cyclic results are rewrapped so that handlers see this manager as the sender.
            cycler.ReadCycleCompleted += (sender, args) => { OnReadCompleted(new AccessResult(args.Symbols, args.Error)); };
            cycler.OnlineStateChanged += (sender, args) => { OnOnlineStateChanged(args.IsOnline); };
        }

        /// <summary>
        /// interval is the pause in milliseconds after each read cycle; calling again while cycling
        /// only changes the pause.
        /// </summary>
        public void StartInforming(int interval = 1000)
        {
            log.Debug("StartInforming");
            cycler.StartCycling(interval);
        }

        public void StopInforming()
        {
            log.Debug("StopInforming");
            cycler.StopCycling();
        }

        public bool IsInforming()
        {
            return cycler.IsCycleActive();
        }

        /// <summary>
        /// Because of the clone, the reader's set does not follow later edits to the caller's
        /// collection; the new set is read from the next cycle.
        /// </summary>
        public void RegisterRead(PcdSymbolCollection symbols)
        {
            PcdSymbolCollection symbolsCopy = symbols.Clone() as PcdSymbolCollection;
            cycler.RegisterSymbols(symbolsCopy);
        }

        public void ClearReadRegistration()
        {
            cycler.ClearRegitstration();
        }

        public void Write(PcdSymbolCollection symbols)
        {
            PcdSymbolCollection symbolsCopy = symbols.Clone() as PcdSymbolCollection;

            if (symbolsCopy == null)
            {
                log.InfoFormat("Nothing to write");
                return;
            }

            // A separate channel for each write, so writes never use the cyclic reader's handle.
            PcdChannel writeChannel = new PcdChannel(conn);

            try
            {
                // Opening happens on the caller's thread, and a failure raises WriteCompleted
                // there at once, with no symbols.
                writeChannel.OpenChannel();
            }
            catch (Exception e)
            {
                log.ErrorFormat("Write {0}", e.Message);
                OnWriteCompleted(new AccessResult(e));
                return;
            }
            // Writes run in collection order on a task; the first failing symbol ends the loop, so
            // later symbols are not written.
            Task.Factory.StartNew(() =>
            {
                foreach (PcdSymbol symbol in symbolsCopy)
                {
                    symbol.PcdAccess.Write(writeChannel);
                }
            }).ContinueWith((writeTask) =>
            {
                // The continuation runs whatever the outcome, on the captured scheduler, and
                // closes the channel before any handler runs.
                writeChannel.CloseChannel();
                if (writeTask.IsFaulted)
                {
                    if (writeTask.Exception != null)
                    {
                        log.ErrorFormat("Write {0}", writeTask.Exception.InnerException.Message);
                        // The failed result still carries the copy, so handlers can see which
                        // symbols were to be written.
                        OnWriteCompleted(new AccessResult(symbolsCopy, writeTask.Exception.InnerException));
                    }
                    return;
                }
                OnWriteCompleted(new AccessResult(symbolsCopy));
            }, scheduler); 
        }

        /// <summary>
        /// Blocks the caller until all reads finish and returns the copy with fresh values instead
        /// of raising an event. Called on a UI thread, it holds that thread for the whole read.
        /// </summary>
        public AccessResult ReadSymbolsSync(PcdSymbolCollection symbols)
        {
            PcdSymbolCollection symbolsCopy = symbols.Clone() as PcdSymbolCollection;

            if (symbolsCopy == null)
            {
                log.InfoFormat("Nothing to read");
                return null;
            }

            PcdChannel readSyncChannel = new PcdChannel(conn);

            try
            {
                readSyncChannel.OpenChannel();
            }
            catch (Exception e)
            {
                log.ErrorFormat("ReadSymbolsSync {0}", e.Message);
                return new AccessResult(e);
            }

            Task task = Task.Factory.StartNew(() =>
            {
                foreach (PcdSymbol symbol in symbolsCopy)
                {
                    symbol.PcdAccess.Read(readSyncChannel);
                }
            });

            try
            {
                // A read failure comes out of Wait as an AggregateException; its InnerException
                // becomes the result's error, and the channel is closed on that path too.
                task.Wait();
            }
            catch (AggregateException ae)
            {
                log.ErrorFormat("ReadSymbolsSync {0}", ae.InnerException.Message);
                readSyncChannel.CloseChannel();
                return new AccessResult(ae.InnerException);
            }

            readSyncChannel.CloseChannel();

            return new AccessResult(symbolsCopy);
        }

        /// <summary>
        /// Works like Write but reads: the copy with fresh values arrives through ReadCompleted,
        /// the same event that carries cyclic results.
        /// </summary>
        public void ReadAsync(PcdSymbolCollection symbols)
        {
            PcdSymbolCollection symbolsCopy = symbols.Clone() as PcdSymbolCollection;

            if (symbolsCopy == null)
            {
                log.InfoFormat("Nothing to read");
                return;
            }

            PcdChannel readChannel = new PcdChannel(conn);

            try
            {
                readChannel.OpenChannel();
            }
            catch (Exception e)
            {
                OnReadCompleted(new AccessResult(e));
                return;
            }

            Task.Factory.StartNew(() =>
            {
                foreach (PcdSymbol symbol in symbolsCopy)
                {
                    symbol.PcdAccess.Read(readChannel);
                }
            }).ContinueWith((readTask) =>
            {
                readChannel.CloseChannel();
                if (readTask.IsFaulted)
                {
                    if (readTask.Exception != null)
                    {
                        log.ErrorFormat("ReadAsync {0}", readTask.Exception.InnerException.Message);
                        OnReadCompleted(new AccessResult(symbolsCopy, readTask.Exception.InnerException));
                    }
                    return;
                }
                OnReadCompleted(new AccessResult(symbolsCopy));
            }, scheduler);
        }

        /// <summary>
        /// Handlers run on the thread that calls this: the captured scheduler for task results, or
        /// the caller's thread for open failures.
        /// </summary>
        private void OnReadCompleted(AccessResult result)
        {
            if (ReadCompleted != null)
            {
                ReadCompleted(this, new SymbolAccessEventArgs(result));
            }
        }

        private void OnWriteCompleted(AccessResult result)
        {
            if (WriteCompleted != null)
            {
                WriteCompleted(this, new SymbolAccessEventArgs(result));
            }
        }

        private void OnOnlineStateChanged(bool isOnline)
        {
            if (OnlineStateChanged != null)
            {
                OnlineStateChanged(this, new OnlineStateEventArgs(isOnline));
            }
        }
    }
}
