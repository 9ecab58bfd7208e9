/*
 * Measures a deadline from construction with a Stopwatch and waits toward it without freezing a
 * Windows Forms UI. WaitForMs loops on Application.DoEvents with sleeps of at most 10 ms, and the
 * static WaitForConditionWithTimeout methods poll a condition every 40 ms until it holds or the
 * timeout passes. Because DoEvents runs the calling thread's pending messages, event handlers can
 * run in the middle of any wait.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;

namespace Utils
{
    public class Waiter
    {
        private Stopwatch _stop_watch;
        private long _max_wait_time_ms = 0;

        //-----------------------------

        public static void BlockingWait(long msecs)
        {
            Waiter wf = new Waiter(msecs);

            wf.WaitUntilCompletionBlocking();
        }

        //-----------------------------

        public double msecs_elapsed { get { return _stop_watch.Elapsed.TotalMilliseconds; } }

        //-----------------------------

        public double msecs_left { get { return _max_wait_time_ms - msecs_elapsed; } }

        //-----------------------------

        public int msecs_left_int { get { return ((int)Math.Min(int.MaxValue, msecs_left)); } }

        //-----------------------------

        public bool hit { get { return (msecs_left <= 0); } }

        //-----------------------------

        public long max_wait_time_ms { get { return _max_wait_time_ms; } }

        //-----------------------------

        public Waiter(long msecs)
        {
            // A negative wait becomes 0, so hit is true at once.
            _max_wait_time_ms = Math.Max(0, msecs);

            _stop_watch = new Stopwatch();
            _stop_watch.Start();
        }

        //-----------------------------

        public static bool WaitForConditionWithTimeout<T>(Func<T, bool> ConditionIsMet, T param, int timeout_ms)
        {
            bool condition_is_met;
            Waiter w = new Waiter(timeout_ms);

            // The condition is checked once before any wait, so one that is already true returns
            // without pumping messages. The result is whatever the last check saw.
            condition_is_met = ConditionIsMet(param);

            while (!condition_is_met && !w.hit)
            {
                Application.DoEvents();
                // WaitForMs never waits past this Waiter's deadline, so the last poll is cut short
                // rather than overrunning the timeout.
                w.WaitForMs(40);

                condition_is_met = ConditionIsMet(param);
            }

            return condition_is_met;
        }

        //-----------------------------

        public static bool WaitForConditionWithTimeout(Func<bool> ConditionIsMet, int timeout_ms)
        {
            bool condition_is_met;
            Waiter w = new Waiter(timeout_ms);
            
            condition_is_met = ConditionIsMet();

            while (!condition_is_met && !w.hit)
            {
                Application.DoEvents();
                w.WaitForMs(40);

                condition_is_met = ConditionIsMet();
            }

            return condition_is_met;
        }

        //-----------------------------

        public void Reset()
        {
            // Restarts the clock, which moves the deadline to max_wait_time_ms from now.
            _stop_watch.Restart();
        }

        //-----------------------------

        public void WaitUntilCompletionBlocking()
        {
            // Ceiling rounds a fractional remainder up, and WaitForMs still stops at the deadline.
            WaitForMs((long)(Math.Ceiling(msecs_left)));
        }

        //-----------------------------

        public void WaitForMs(long ms)
        {
            // A wait is cut to the time left: with a 1000 ms limit and 900 ms elapsed,
            // WaitForMs(200) waits about 100 ms. A zero or negative ms returns at once.
            double end_ms = Math.Min(ms, msecs_left) + msecs_elapsed;
            int num_millis;
            double end_minus_curr;

            // this keeps the UI responsive

            while (msecs_elapsed < end_ms)
            {
                Application.DoEvents();

                end_minus_curr = (end_ms - msecs_elapsed);

                if (end_minus_curr > int.MaxValue)
                {
                    num_millis = int.MaxValue;
                }
                else
                {
                    num_millis = Math.Max(0, (int)Math.Ceiling(end_minus_curr));
                }

                // Sleeps at most 10 ms at a time, so messages are pumped all through a long wait.
                if (num_millis > 0)
                {
                    Thread.Sleep(Math.Min(num_millis, 10));
                }
            }
        }
    }
}
