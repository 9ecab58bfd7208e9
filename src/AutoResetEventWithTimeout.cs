using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Utils.Logging;
using System.Timers;

namespace Utils
{
    /// <summary>
    /// A one-shot wait that returns when Set is called or when the timeout elapses, whichever comes
    /// first.
    /// </summary>
    public class AutoResetEventWithTimeout
    {
        public bool is_set
        {
            get { return _autoreset_is_set; }
        }

        private AutoResetEvent _ring_ring = null;
        private bool _timeout_hit = false;
        private int _timeout_msec = 0;
        private System.Timers.Timer _timer = null;
        private bool _autoreset_is_set = false;

        public AutoResetEventWithTimeout(int timeout_msec)
        {
            // Clamped to at least 1 ms, so zero or negative timeouts still arm the timer.
            _timeout_msec = Math.Max(1, timeout_msec);
        }

        [SuppressMessage("ReSharper", "EmptyEmbeddedStatement")]
        ~AutoResetEventWithTimeout()
        {
            try
            {
                if (_timer != null)
                {
                    _timer.Enabled = false;
                    _timer.Dispose();
                }
            }
            catch (Exception)
            {
                // Something went very wrong here, no use trying to log this
            }
        }


        public bool WaitOne()
        {
            // Reset on every wait so a timeout from an earlier call does not leak into this
            // result.
            _timeout_hit = false;
            _autoreset_is_set = false;

            using (_ring_ring = new AutoResetEvent(false))
            {
                // System.Timers.Timer has a dynamic amount of overhead, so you
                // should only instantiate one if you really need it
                _timer = new System.Timers.Timer(_timeout_msec);
                _timer.Elapsed += OnTimeoutTimerTick;
                _timer.AutoReset = false; // make it fire only once
                _timer.Enabled = true;

                // Will block until SetAutoResetEvent is signalled,
                // or timer has elapsed
                _ring_ring.WaitOne();
                // Stopping the timer before disposal keeps a late tick from signalling after the
                // wait has ended.
                _timer.Enabled = false;
                _timer.Dispose();
                _timer = null;
              
            }
            _ring_ring.Dispose();
            _ring_ring = null;
            // True means Set was called before the timer fired.
            return !_timeout_hit;
        }

        public bool Set()
        {
            return SetAutoResetEvent();
        }

        private bool SetAutoResetEvent()
        {
            bool retVal = false;

            // Set has no effect while no wait is in progress, and then returns false.
            if (_ring_ring != null)
            {
                try
                {
                    lock (this)
                    {
                        // is_set tells of a Set call only: the timer's tick marks _timeout_hit
                        // first, and then leaves is_set false.
                        _autoreset_is_set = !_timeout_hit;
                        retVal = _ring_ring.Set();
                    }
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                    // Probably don't like the applicaiton to come to a violent end.
                    retVal = false;
                }
            }

            return retVal;
        }

        private void OnTimeoutTimerTick(object source, ElapsedEventArgs e)
        {
            // The flag must be written before signalling, or WaitOne could return before it sees
            // the timeout. A Set that came first wins, and the wait then reports no timeout.
            lock (this)
            {
                _timeout_hit = !_autoreset_is_set;
                this.SetAutoResetEvent();
            }
        }

    }
}
