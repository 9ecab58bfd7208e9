/*
 * Runs event handlers and actions without waiting: each method copies the delegate to a local, so
 * the null check and the call see the same one, then starts it as a Task on the current task
 * scheduler.
 */
using System;
using System.Threading.Tasks;

namespace Utils
{
    public static class EventHandlerExtensions
    {
        public static void SafeInvoke<T>(this EventHandler<T> evt, object sender, T e) where T : EventArgs
        {
            EventHandler<T> event_copy = evt;
            if (null != event_copy)
            {
                // The caller gets no report of a failure: any exception from a handler stays
                // inside the started task.
                Task task = new Task(() => event_copy(sender, e));
                task.Start();
            }
        }

        public static void SafeInvoke<T>(this Action<T> evt, T parameter)
        {
            var event_copy = evt;
            if (null != event_copy)
            {
                Task task = new Task(() => event_copy(parameter));
                task.Start();
            }
        }

        public static void SafeInvoke(this Action evt)
        {
            var event_copy = evt;
            if (null != event_copy)
            {
                Task task = new Task(event_copy);
                task.Start();
            }
        }
    }
}
