// Stand-in for Android's main looper: the device's one UI thread, running posted work in order,
// with a SynchronizationContext so that awaits come back to it.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper
    {
        private readonly Queue<Action> _queue = new Queue<Action>();
        private Thread _thread;
        private bool _quit;
        private bool _busy;

        public static Looper MainLooper { get; private set; } = new Looper();

        /// <summary>
        /// Raised on the UI thread whenever the posted work has run out.
        /// </summary>
        public event EventHandler Idle;

        /// <summary>
        /// Raised on the UI thread when posted work throws: on a phone the app would crash.
        /// </summary>
        public event EventHandler<Exception> Crashed;

        public bool IsCurrentThread { get { return Thread.CurrentThread == _thread; } }

        /// <summary>
        /// True once the loop has been told to quit: it runs no more posted work.
        /// </summary>
        public bool HasQuit { get { lock (_queue) return _quit; } }

        /// <summary>
        /// Starts a new UI thread for a fresh run of the device.
        /// </summary>
        public static Looper PrepareMainLooper()
        {
            MainLooper.Quit();
            MainLooper = new Looper();
            MainLooper._thread = new Thread(MainLooper.Loop) { IsBackground = true, Name = "main" };
            MainLooper._thread.Start();
            return MainLooper;
        }

        public void Post(Action action)
        {
            lock (_queue)
            {
                _queue.Enqueue(action);
                Monitor.PulseAll(_queue);
            }
        }

        public void Quit()
        {
            lock (_queue)
            {
                _quit = true;
                Monitor.PulseAll(_queue);
            }
        }

        /// <summary>
        /// Blocks until the UI thread has ended.
        /// </summary>
        public void WaitQuit()
        {
            _thread?.Join();
        }

        /// <summary>
        /// Blocks until the UI thread has had nothing to do for the settle time.
        /// </summary>
        public void WaitIdle(int settleMilliseconds = 60)
        {
            lock (_queue)
            {
                while (!_quit)
                {
                    if (_busy || _queue.Count > 0)
                        Monitor.Wait(_queue, 20);
                    else if (!Monitor.Wait(_queue, settleMilliseconds))
                        return;
                }
            }
        }

        private void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new LooperContext(this));
            while (true)
            {
                Action action;
                lock (_queue)
                {
                    while (_queue.Count == 0 && !_quit) Monitor.Wait(_queue);
                    if (_quit) return;
                    action = _queue.Dequeue();
                    _busy = true;
                }
                try
                {
                    action();
                    if (_queue.Count == 0) Idle?.Invoke(this, EventArgs.Empty);
                }
                catch (Exception e)
                {
                    Crashed?.Invoke(this, e);
                }
                lock (_queue)
                {
                    _busy = false;
                    Monitor.PulseAll(_queue);
                }
            }
        }

        private class LooperContext : SynchronizationContext
        {
            private readonly Looper _looper;

            public LooperContext(Looper looper)
            {
                _looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                _looper.Post(() => d(state));
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }
}
