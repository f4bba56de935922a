/*
 * Runs a background loop that reads every registered symbol over one channel. It then hands a
 * cloned snapshot to ReadCycleCompleted on the given scheduler, pauses for the interval, and
 * applies any pending register or clear request. Calls from other threads only store a request
 * under requestLock; the loop alone changes readCollection, between cycles, so the collection is
 * not altered mid-read. StartCycling opens the channel and reports online before starting the
 * task, and StopCycling reports offline, cancels, waits briefly and closes the channel. A fault in
 * the loop is reported through ReadCycleCompleted, and cycling then stops.
 */
using CyclicComm.entities;
using log4net;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace CyclicComm
{
    class CyclicReader
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CyclicReader));

        /// <summary>
        /// Only one pending request is kept: a later Register or Clear overwrites an earlier one
        /// that has not yet been processed.
        /// </summary>
        private enum Request { None, Clear, Register };

        private readonly Stopwatch watch = new Stopwatch();
        private readonly object requestLock = new object();
        private readonly PcdChannel readChannel;
        private readonly PcdSymbolCollection readCollection;
        private readonly TaskScheduler scheduler;

        private int cyclingInterval;
        private PcdSymbolCollection queuedSymbols;
        private Task readTask;
        private Request request;
        private CancellationTokenSource tokenSource;

        internal CyclicReader(IPcdConnection conn, TaskScheduler scheduler)
        {
            readCollection = new PcdSymbolCollection();
            readChannel = new PcdChannel(conn);

            this.scheduler = scheduler;
            request = Request.None;
        }

        internal event EventHandler<SymbolAccessEventArgs> ReadCycleCompleted;
        internal event EventHandler<OnlineStateEventArgs> OnlineStateChanged;

        internal void StartCycling(int interval)
        {
            // Stored before the active check, so calling again on a running loop still changes the
            // pause, because Wait reads cyclingInterval afresh each cycle.
            cyclingInterval = interval;

            if (IsCycleActive())
            {
                return;
            }

            // An open failure is reported as an error result on the caller's thread, without
            // raising OnlineStateChanged and without starting the loop.
            try
            {
                readChannel.OpenChannel();
            }
            catch (Exception e)
            {
                OnReadCycleCompleted(new AccessResult(e));
                return;
            }

            OnOnlineStateChanged(true);

            tokenSource = new CancellationTokenSource();
            readTask = new Task(() => { Read(tokenSource.Token); }, tokenSource.Token);

            // Runs only if Read throws. By then readTask is completed, so StopCycling reports
            // offline and goes straight to closing the channel.
            readTask.ContinueWith((task) =>
            {
                OnReadCycleCompleted(new AccessResult(task.Exception.InnerException));
                StopCycling();
            }, CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, scheduler);

            readTask.Start();
        }

        internal bool IsCycleActive()
        {
            // False before the first start, then true until the task ends in any state, including
            // faulted or cancelled.
            return readTask != null ? !readTask.IsCompleted : false;
        }

        internal void StopCycling()
        {
            // Offline is reported even when no loop is running.
            OnOnlineStateChanged(false);

            if (!IsCycleActive())
            {
                readChannel.CloseChannel();
                return;
            }

            tokenSource.Cancel();
            try
            {
                // Waits at most 1000 ms, and the channel is closed afterwards whether or not the
                // loop has finished. Wait rethrows a faulted task's exception as
                // AggregateException, which is only logged here.
                readTask.Wait(1000);
            }
            catch (Exception e)
            {
                log.ErrorFormat("Exception while waiting for readTask to end: {0}", e.StackTrace);
            }
            readChannel.CloseChannel();
        }

        internal void RegisterSymbols(PcdSymbolCollection symbols)
        {
            SetRequest(Request.Register, symbols);
        }

        internal void ClearRegitstration()
        {
            SetRequest(Request.Clear);
        }

        private void Read(CancellationToken token)
        {
            if (token.IsCancellationRequested)
            {
                return;
            }

            do
            {
                // Each access stores the value it reads into its symbol, so readCollection holds
                // the latest values after this loop.
                foreach (PcdSymbol symbol in readCollection)
                {
                    symbol.PcdAccess.Read(readChannel);
                }
                // Handlers get a clone because the loop overwrites readCollection's symbols in the
                // next cycle. Clone rebuilds each symbol from its address, type and value.
                PcdSymbolCollection readCopy = readCollection.Clone() as PcdSymbolCollection;
                // Raised on the scheduler passed in and not awaited, so the next cycle does not
                // wait for handlers to finish.
                Task.Factory.StartNew(() => { OnReadCycleCompleted(new AccessResult(readCopy)); }, CancellationToken.None, TaskCreationOptions.None, scheduler);
                Wait(token);
                // Requests are applied only here, after the pause, so a registration takes effect
                // from the next cycle. Until then, cycles read an empty collection and still raise
                // the event with it.
                ProcessRequests();
            } while (!token.IsCancellationRequested);
        }

        private void Wait(CancellationToken token)
        {
            watch.Restart();
            // Polls every 5 ms, so a cancel is seen within about that time. With an interval of
            // 1000 the pause after a read is about one second; an interval of 0 or less skips the
            // pause.
            while (watch.ElapsedMilliseconds < cyclingInterval)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }
                Thread.Sleep(5);
            }
            watch.Stop();
        }

        private void ProcessRequests()
        {
            lock (requestLock)
            {
                switch (request)
                {
                    case Request.Clear:
                        readCollection.Clear();
                        break;
                    case Request.Register:
                        // Register replaces the whole set rather than merging. AddRange with a
                        // PcdSymbolCollection keeps the queued symbols' own access objects.
                        readCollection.Clear();
                        readCollection.AddRange(queuedSymbols);
                        queuedSymbols = null;
                        break;
                }
                request = Request.None;
            }
        }

        private void OnReadCycleCompleted(AccessResult result)
        {
            if (ReadCycleCompleted != null)
            {
                ReadCycleCompleted(this, new SymbolAccessEventArgs(result));
            }
        }

        private void OnOnlineStateChanged(bool isOnline)
        {
            if (OnlineStateChanged != null)
            {
                OnlineStateChanged(this, new OnlineStateEventArgs(isOnline));
            }
        }

        /// <summary>
        /// symbols defaults to null, so a Clear also drops any queued registration.
        /// </summary>
        private void SetRequest(Request request, PcdSymbolCollection symbols = null)
        {
            lock (requestLock)
            {
                this.request = request;
                queuedSymbols = symbols;
            }
        }
    }
}
