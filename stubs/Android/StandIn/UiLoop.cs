// Stand-in for Android's main looper: the one UI thread of the app (the thread that runs the
// device's commands), its message queue (Handler posts, RunOnUiThread, async continuations) and
// the rule that an exception escaping app code on that thread crashes the app.
using System;
using System.Collections.Generic;
using System.Threading;

namespace StandIn
{
    internal static class UiLoop
    {
        sealed class Item { public long Due; public Action Run; public object Owner; public int Gen; }

        static readonly List<Item> queue = new List<Item>();
        internal static Thread Owner;

        internal static bool IsUiThread => Owner == Thread.CurrentThread;
        internal static long Now => Environment.TickCount64;

        /// <summary>Queues work for the UI thread; gen is the app process it belongs to (-1: the current one).</summary>
        internal static void Post(Action run, long delayMs = 0, object owner = null, int gen = -1)
        {
            var it = new Item { Due = Now + Math.Max(0, delayMs), Run = run, Owner = owner, Gen = gen < 0 ? Am.Generation : gen };
            lock (queue)
            {
                int i = queue.FindIndex(x => x.Due > it.Due);
                if (i < 0) queue.Add(it); else queue.Insert(i, it);
                Monitor.PulseAll(queue);
            }
        }

        /// <summary>Handler.RemoveCallbacks: matches by Delegate.Equals, so a new delegate for the same method matches.</summary>
        internal static void Remove(object owner, Action run)
        {
            lock (queue) queue.RemoveAll(x => x.Owner == owner && x.Run.Equals(run));
        }

        internal static void Clear() { lock (queue) queue.Clear(); }

        internal static void RunOnUi(Action run, int gen = -1)
        {
            if (IsUiThread) run(); else Post(run, 0, null, gen);
        }

        internal static long NextDue { get { lock (queue) return queue.Count == 0 ? long.MaxValue : queue[0].Due; } }

        /// <summary>Runs every queued item that is due (items of an ended process are dropped).</summary>
        internal static void RunDue()
        {
            for (int n = 0; n < 100000; n++)
            {
                Item it;
                lock (queue)
                {
                    if (queue.Count == 0 || queue[0].Due > Now) return;
                    it = queue[0];
                    queue.RemoveAt(0);
                }
                if (it.Gen == Am.Generation) Guard(it.Run);
            }
        }

        /// <summary>Sleeps until work is posted or becomes due, or until the given time.</summary>
        internal static void WaitForWork(long until)
        {
            lock (queue)
            {
                long next = queue.Count == 0 ? long.MaxValue : queue[0].Due;
                long t = Math.Min(next, until) - Now;
                if (t > 0) Monitor.Wait(queue, (int)Math.Min(t, 50));
            }
        }

        /// <summary>Runs app code as the main thread does: an exception that escapes it crashes the app.</summary>
        internal static void Guard(Action run)
        {
            try { run(); }
            catch (ProcessEnd) { }
            catch (Exception e) { Am.Crash(e); }
        }
    }

    /// <summary>The UI thread's SynchronizationContext, so that async void handlers continue there.</summary>
    internal sealed class UiContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) => UiLoop.Post(() => d(state));
        public override void Send(SendOrPostCallback d, object state) => UiLoop.RunOnUi(() => d(state));
        public override SynchronizationContext CreateCopy() => this;
    }

    /// <summary>Thrown where the app process ends (Process.KillProcess), so the caller's code does not go on.</summary>
    internal sealed class ProcessEnd : Exception
    {
        internal ProcessEnd() : base("The app process has ended.") { }
    }

    /// <summary>A command of the user that the phone cannot carry out (no such view, no dialog...).</summary>
    public sealed class UserError : Exception
    {
        public UserError(string message) : base(message) { }
    }
}
