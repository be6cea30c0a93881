// Stand-in for Android's main looper: the UI thread's queue. It also counts the app's async
// work (network calls, alerts) so the device knows when the app is idle.
using System.Collections.Concurrent;
using System.Threading;

namespace Android.OS
{
    class Looper : SynchronizationContext
    {
        internal static readonly Looper Main = new Looper();

        readonly BlockingCollection<(SendOrPostCallback callback, object state)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        int running;

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state) => d(state);

        public override void OperationStarted() => Interlocked.Increment(ref running);

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref running);
            Post(_ => { }, null);
        }

        // Runs the UI thread's work until nothing is queued and no async work is still running.
        internal void RunUntilIdle()
        {
            while (queue.Count > 0 || Volatile.Read(ref running) > 0)
            {
                var item = queue.Take();
                item.callback(item.state);
            }
        }
    }
}
