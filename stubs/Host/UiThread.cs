// Stand-in for the phone platform: the one UI thread, a loop running queued work, timers and await continuations.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Host
{
    /// <summary>
    /// The UI thread. Work posted from any thread runs here in order; async void methods started here
    /// are counted until they end, so settling can wait for their network calls.
    /// </summary>
    internal static class UiThread
    {
        private class Timer
        {
            public long Due;
            public long Interval;
            public Func<bool> Callback;
            public bool Repeated;
        }

        private static readonly object _lock = new object();
        private static readonly Queue<(Action Action, bool IsWork)> _queue = new Queue<(Action, bool)>();
        private static readonly List<Timer> _timers = new List<Timer>();
        private static readonly Stopwatch _clock = Stopwatch.StartNew();
        private static Thread _thread;
        private static bool _busy;
        private static long _lastWork;
        private static int _operations;
        private static int _settledOperations;

        public static bool IsCurrent => Thread.CurrentThread == _thread;

        private static long Now => _clock.ElapsedMilliseconds;

        public static void Start()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            _thread.Start();
        }

        /// <summary>
        /// Queues work; only work that is not the host's own (isWork) delays settling.
        /// </summary>
        public static void Post(Action action, bool isWork = true)
        {
            lock (_lock)
            {
                _queue.Enqueue((action, isWork));
                Monitor.Pulse(_lock);
            }
        }

        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var ms = Math.Max(1, (long)interval.TotalMilliseconds);
            lock (_lock)
            {
                _timers.Add(new Timer { Due = Now + ms, Interval = ms, Callback = callback });
                Monitor.Pulse(_lock);
            }
        }

        public static T Run<T>(Func<T> func, bool isWork = true)
        {
            if (IsCurrent)
                return func();

            T result = default;
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        result = func();
                    }
                    catch (Exception e)
                    {
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                    done.Set();
                }, isWork);
                done.Wait();
            }
            error?.Throw();
            return result;
        }

        /// <summary>
        /// Waits until nothing is queued, no short one-shot timer is pending and no work ran for the quiet
        /// time; async void methods started since the last settling hold this off up to 5 s of quiet (those
        /// still running then count as background work). Returns false at the deadline.
        /// </summary>
        public static bool WaitQuiet(int quietMs, DateTime deadline)
        {
            while (true)
            {
                lock (_lock)
                {
                    var quiet = Now - _lastWork;
                    var operations = Volatile.Read(ref _operations);
                    var busy = _busy || _queue.Any(q => q.IsWork) || _timers.Any(t => !t.Repeated && t.Interval <= 1000);
                    var settled = !busy && quiet >= quietMs && (operations <= _settledOperations || quiet >= 5000);
                    if (settled || DateTime.UtcNow >= deadline)
                    {
                        _settledOperations = operations;
                        return settled;
                    }
                }
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Counts as work just done, so settling waits a quiet time again.
        /// </summary>
        public static void Touch()
        {
            lock (_lock)
                _lastWork = Now;
        }

        private static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new UiContext());
            while (true)
            {
                Action action = null;
                var isWork = false;
                Timer timer;
                lock (_lock)
                {
                    while (true)
                    {
                        timer = _timers.Where(t => t.Due <= Now).OrderBy(t => t.Due).FirstOrDefault();
                        if (timer != null)
                        {
                            _timers.Remove(timer);
                            break;
                        }
                        if (_queue.Count > 0)
                        {
                            (action, isWork) = _queue.Dequeue();
                            break;
                        }
                        Monitor.Wait(_lock, _timers.Count == 0 ? Timeout.Infinite : (int)Math.Max(1, _timers.Min(t => t.Due) - Now));
                    }
                    _busy = isWork;
                }

                try
                {
                    if (timer == null)
                    {
                        action();
                    }
                    else if (timer.Callback())
                    {
                        // A timer that asks to run again repeats for ever, so it no longer holds off settling.
                        lock (_lock)
                        {
                            timer.Due = Now + timer.Interval;
                            timer.Repeated = true;
                            _timers.Add(timer);
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    Phone.Note($"Error: {e.GetType().Name}: {e.Message}");
                }

                lock (_lock)
                {
                    _busy = false;
                    if (isWork)
                        _lastWork = Now;
                }
            }
        }

        /// <summary>
        /// Sends await continuations back to the UI thread and counts running async void methods.
        /// </summary>
        private sealed class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => UiThread.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => Run(() =>
            {
                d(state);
                return 0;
            });

            public override void OperationStarted() => Interlocked.Increment(ref _operations);

            public override void OperationCompleted() => Interlocked.Decrement(ref _operations);

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
