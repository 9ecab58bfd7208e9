/*
 * Times a delegate run a given number of times, using a Stopwatch. GetAverageMs divides Run's
 * total time by that count.
 */
using System;
using System.Diagnostics;

namespace Utils
{
    public static class PerformaceEvaluator
    {
        //----------------------------------------------

        public static TimeSpan Run(uint iterations, Action action)
        {
            Stopwatch sw = new Stopwatch();

            sw.Start();

            // A long counter covers every uint count.
            for (long i = 0; i < iterations; i++)
                action();

            sw.Stop();
            
            return sw.Elapsed;
        }  

        //----------------------------------------------

        public static double GetAverageMs(uint iterations, Action action)
        {
            // Zero iterations divide by zero in floating point, giving NaN or infinity rather than
            // an exception.
            double avg_ms = Run(iterations, action).TotalMilliseconds / iterations;

            return avg_ms;
        }
    }
}
