// Stand-in for the Android main (UI) thread and for the screen's notices: a single-threaded
// SynchronizationContext that runs the app's work until it is idle, and a log of what the app
// showed or asked the device to do (alerts, browser, dialer, SMS, e-mail, maps, downloads).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Xamarin.Forms
{
    public static class Host
    {
        private static readonly ConcurrentQueue<string> reports = new ConcurrentQueue<string>();

        public static void Report(string line) => reports.Enqueue(line);

        /// <summary>What was reported since the last call.</summary>
        public static List<string> TakeReports()
        {
            var lines = new List<string>();
            while (reports.TryDequeue(out string line))
                lines.Add(line);
            return lines;
        }
    }

    public sealed class UiThread : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback Callback, object State)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        private int operations;

        /// <summary>Runs the action on this thread as the main thread, then everything it started (async handlers included) until idle.</summary>
        public void Run(Action action)
        {
            var previous = Current;
            SetSynchronizationContext(this);
            try
            {
                action();
                while (true)
                {
                    if (!queue.TryTake(out var work))
                    {
                        if (Volatile.Read(ref operations) == 0)
                            return;
                        work = queue.Take();
                    }
                    work.Callback(work.State);
                }
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state) => d(state);

        public override void OperationStarted() => Interlocked.Increment(ref operations);

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref operations);
            queue.Add((_ => { }, null));
        }

        public override SynchronizationContext CreateCopy() => this;
    }
}
