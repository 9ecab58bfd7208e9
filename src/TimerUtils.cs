/*
 * Calls a handler once after a delay, using a System.Timers.Timer with AutoReset off. The call
 * returns at once, and the handler runs on a thread-pool thread.
 */
using System.Timers;

namespace Utils
{
    public class TimerUtils
    {
        public static void RunDelayedFunction(ElapsedEventHandler function, int timeout_msecs)
        {
            // The delay must be above zero, or the Timer constructor throws.
            Timer aTimer = new Timer(timeout_msecs);

            aTimer.Elapsed += new ElapsedEventHandler(function);
            aTimer.AutoReset = false;
            aTimer.Enabled = true;
        }
    }
}
