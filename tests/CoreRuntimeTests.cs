/*
 * Runs xUnit facts over runtime helpers: two counting locks, an auto-reset event with a timeout, a
 * timing helper, reflection helpers, string utilities, number format providers, a delayed timer
 * and a message-pumping waiter. The lock facts share HoldLock, which takes the lock on a second
 * thread and returns only once that thread holds it. Each assertion after it therefore runs
 * against a lock known to be taken, and setting the release event and joining the thread frees it
 * again. Facts that wait on other threads poll with SpinWait.SpinUntil or wait with a bounded
 * timeout, so a failing case ends instead of hanging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utils.FileSystem;
using Utils.Reflection;
using Xunit;

namespace Utils.Tests
{
    public class LockTests
    {
        /// <summary>
        /// Holds the lock on a thread of its own until released.
        /// </summary>
        private static Thread HoldLock(LockCounted lock_counted, ManualResetEventSlim release)
        {
            // held is disposed when HoldLock returns; the thread touches it only through the Set
            // that the held.Wait below has already seen.
            using var held = new ManualResetEventSlim();
            // The thread enters, signals, then blocks on release, so Exit runs on the same thread
            // that entered, and only after the test sets release.
            var thread = new Thread(() => { lock_counted.TryEnter(); held.Set(); release.Wait(); lock_counted.Exit(); });
            thread.Start();
            // Returning only after this wait lets callers assert on the taken lock at once, with
            // no race against the thread start.
            held.Wait();
            return thread;
        }

        [Fact]
        public void LockCounted_CountsHoldersAndTimedOutWaiters()
        {
            var lock_counted = new LockCounted();
            using var release = new ManualResetEventSlim();
            Thread holder = HoldLock(lock_counted, release);
            // One holder and no waiters give a count of 1.
            Assert.Equal(1, lock_counted.counter);

            // A 50 ms attempt against the held lock times out and returns false.
            Assert.False(lock_counted.TryEnter(50));
            // The timed-out caller is no longer counted once it gives up, so the count is back to
            // the single holder.
            Assert.Equal(1, lock_counted.counter);

            release.Set();
            holder.Join();
            // Joining the holder makes sure its Exit has run before the count is read.
            Assert.Equal(0, lock_counted.counter);
            // With the lock free, even a zero timeout succeeds; the Exit after it leaves the lock
            // free at the end of the fact.
            Assert.True(lock_counted.TryEnter(0));
            lock_counted.Exit();
        }

        [Fact]
        public void LockLimitedQueue_RefusesPastTheQueueLength()
        {
            // A queue length of 1 is filled by the holder alone.
            var limited = new LockLimitedQueue(1);
            using var release = new ManualResetEventSlim();
            Thread holder = HoldLock(limited, release);

            // With the queue full, a plain attempt and a 5 s attempt are both refused, and neither
            // adds to the count.
            Assert.False(limited.TryEnter());
            Assert.False(limited.TryEnter(5000));
            Assert.Equal(1, limited.counter);

            release.Set();
            holder.Join();
            // Once the holder has left, the queue has room and the lock can be taken again.
            Assert.True(limited.TryEnter(100));
            limited.Exit();

            // A caller waiting for the lock holds back no other: the one past the queue is
            // refused at once.
            var two = new LockLimitedQueue(2);
            using var release_two = new ManualResetEventSlim();
            Thread holder_two = HoldLock(two, release_two);
            // This task takes the second place in a queue of length 2 and waits up to 3 s; if it
            // gets the lock it exits at once, so its result alone reports success.
            Task<bool> waiting = Task.Run(() => { bool got = two.TryEnter(3000); if (got) two.Exit(); return got; });
            // Polling for a count of 2 makes sure the waiter has joined the queue before the third
            // caller tries.
            Assert.True(SpinWait.SpinUntil(() => two.counter == 2, 5000));
            var refused = System.Diagnostics.Stopwatch.StartNew();
            Assert.False(two.TryEnter(3000));
            // The 1 s bound tells an immediate refusal from a wait that ran out its 3 s timeout.
            Assert.InRange(refused.ElapsedMilliseconds, 0, 1000);
            release_two.Set();
            holder_two.Join();
            // After the holder leaves, the queued waiter gets the lock within its 3 s, so it was
            // kept waiting and not dropped.
            Assert.True(waiting.Result);
        }
    }

    public class AutoResetEventWithTimeoutTests
    {
        [Fact]
        public void WaitOne_ReturnsTrueWhenSetBeforeTimeout()
        {
            // The 10 s timeout is well above the setter's 5 s spin, so WaitOne is expected to end
            // through Set, not through the timeout.
            var evt = new AutoResetEventWithTimeout(10000);
            // With no wait in progress, Set returns false.
            Assert.False(evt.Set());
            // The setter keeps calling Set until one returns true, which places the signal while
            // WaitOne is in progress.
            var setter = Task.Run(() => { SpinWait.SpinUntil(() => evt.Set(), 5000); });
            Assert.True(evt.WaitOne());
            // Set marks is_set only after it wakes the wait, so the setter is awaited first.
            setter.Wait();
            Assert.True(evt.is_set);
        }

        [Fact]
        public void WaitOne_ReturnsFalseOnTimeout()
        {
            var evt = new AutoResetEventWithTimeout(50);
            // With no Set, the wait runs out its 50 ms and returns false.
            Assert.False(evt.WaitOne());
        }
    }

    public class PerformaceEvaluatorTests
    {
        [Fact]
        public void Run_CallsTheActionAndMeasuresIt()
        {
            int calls = 0;
            // Three calls sleeping 20 ms each take at least 60 ms; the check uses 55 ms to allow
            // for timer granularity.
            TimeSpan elapsed = PerformaceEvaluator.Run(3, () => { calls++; Thread.Sleep(20); });
            Assert.Equal(3, calls);
            Assert.True(elapsed.TotalMilliseconds >= 55);
            // Two 20 ms runs average close to 20 ms; 18 ms is the lower bound with slack.
            Assert.True(PerformaceEvaluator.GetAverageMs(2, () => Thread.Sleep(20)) >= 18);
        }
    }

    public class ReflectionTests
    {
        private class Base { }
        private class Derived : Base { }
        /// <summary>
        /// Answer is a const field and NotConst a static readonly one; GetConstants is expected to
        /// return only the first.
        /// </summary>
        private class Constants
        {
            public const int Answer = 42;
            public static readonly int NotConst = 1;
        }

        [Fact]
        public void Reflection_DerivationCallerNameAndConstants()
        {
            // IsDerivedClass takes the base type first and the candidate second; a type is not
            // derived from itself, and swapping the two gives false.
            Assert.True(DotNetUtils.IsDerivedClass(typeof(Base), typeof(Derived)));
            Assert.False(DotNetUtils.IsDerivedClass(typeof(Derived), typeof(Derived)));
            Assert.False(DotNetUtils.IsDerivedClass(typeof(Derived), typeof(Base)));
            // The name returned is that of the method that calls GetCurrentMethodName, here this
            // fact.
            Assert.Equal(nameof(Reflection_DerivationCallerNameAndConstants), DotNetUtils.GetCurrentMethodName());
            Assert.Equal(new[] { "Answer" }, typeof(Constants).GetConstants().Select(f => f.Name));
        }
    }

    public class StringUtilsTests
    {
        [Fact]
        public void Strings_CleanFormatAndConvert()
        {
            Assert.Equal("a,b", StringUtils.CollapseDuplicatedChar("a,,,,b", ','));
            // The expected output is one character shorter than the five-character input, so not
            // every invalid character maps to its own '_'.
            Assert.Equal("a_b_", StringUtils.MakeValidFileName("a/\0b."));
            Assert.Equal("1, 2", StringUtils.StringifyList(new List<int> { 1, 2 }, ", "));
            // The counts give the number of values per row: {2, 1} puts two values on the first
            // row and one on the second; TrimEnd drops whatever follows the last row.
            Assert.Equal("1\t2" + Environment.NewLine + "3", StringUtils.TabulateValues(new List<int> { 1, 2, 3 }, new[] { 2, 1 }).TrimEnd());
            // Seven values with {3, 2}: rows of 3 and 2, then the last two values form a third
            // row, with no line break after it.
            Assert.Equal("1\t2\t3" + Environment.NewLine + "4\t5" + Environment.NewLine + "6\t7", StringUtils.TabulateValues(new[] { "1", "2", "3", "4", "5", "6", "7" }, new[] { 3, 2 }));
            Assert.Equal("123", StringUtils.RemoveNonNumericChars("a1b2c3"));
            // The 'x' and the 'g' are dropped, and the hex digits keep their order and case.
            Assert.Equal("0aF", StringUtils.RemoveNonHexChars("0xaFg"));
            // Space, '-' and '_' are kept; only '!' and '?' are removed.
            Assert.Equal("a b-_1", StringUtils.RemoveNonAlphanumericChars("a b-_1!?"));
            // Two hex digits make one byte: "0a" gives 0x0A and "FF" gives 0xFF.
            Assert.True(StringUtils.StringToByteArray("0aFF", out byte[] bytes));
            Assert.Equal(new byte[] { 0x0A, 0xFF }, bytes);
            // 90.5 s gives 1 minute ('), 30 seconds (") and 500 ms.
            Assert.Equal("1' 30\" 500 ms", StringUtils.FormatTimeSpan(TimeSpan.FromSeconds(90.5)));
            // The second argument caps the number of units shown: 1 d 2 h 3 min 4 s keeps only
            // days and hours.
            Assert.Equal("1 d 2 h", StringUtils.FormatTimeSpan(new TimeSpan(1, 2, 3, 4), 2));
            // Only upper-case letters and digits are allowed, exactly 12 of them.
            Assert.Matches("^[A-Z0-9]{12}$", StringUtils.GetRandomString(12));
            Assert.True(StringUtils.IsAsciiAndLineBreaksOnly("ab c\r\n"));
            // é is outside printable ASCII, so it is replaced by the given string.
            Assert.Equal("a?b", StringUtils.ReplaceNonAsciiPrintableChars("a\u00e9b", "?"));
            // The delimiters are replaced together with the text between them.
            Assert.Equal("aYb", StringUtils.ReplaceBetween("a[x]b", "[", "]", "Y"));
        }

        [Fact]
        public void Strings_EmptyAndInvalidInput()
        {
            Assert.False(StringUtils.IsHexString(null));
            Assert.False(StringUtils.IsHexString("12G4"));
            // An odd number of digits can't be split into byte pairs: the result is false and an
            // empty array rather than null.
            Assert.False(StringUtils.StringToByteArray("abc", out byte[] odd));
            Assert.Empty(odd);
            // Non-hex digits give false and an empty array in the same way.
            Assert.False(StringUtils.StringToByteArray("zz", out byte[] not_hex));
            Assert.Empty(not_hex);
            Assert.Equal("", StringUtils.RemoveNonNumericChars(""));
            Assert.Equal("", StringUtils.StringifyList(new List<int>()));
            Assert.Equal("", StringUtils.GetRandomString(0));
            // A tab is not counted as a line break, so the check fails.
            Assert.False(StringUtils.IsAsciiAndLineBreaksOnly("a\tb"));
            // An empty string does not pass the ASCII check.
            Assert.False(StringUtils.IsAsciiAndLineBreaksOnly(""));
            // Zero formats as 0 seconds, not as an empty string.
            Assert.Equal("0\"", StringUtils.FormatTimeSpan(TimeSpan.Zero));
            // A negative span gets a leading '-' and still ends with its unit.
            string negative = StringUtils.FormatTimeSpan(TimeSpan.FromHours(-1));
            Assert.StartsWith("-", negative);
            Assert.EndsWith("1 h", negative);
            // A missing start delimiter, or an end delimiter that comes before the start, gives an
            // empty string rather than the input.
            Assert.Equal("", StringUtils.ReplaceBetween("abc", "[", "]", "Y"));
            Assert.Equal("", StringUtils.ReplaceBetween("]a[b", "[", "]", "Y"));
            // With an empty end delimiter the replacement takes the rest of the text, and the
            // expected result ends with \r\n.
            Assert.Equal("aY\r\n", StringUtils.ReplaceBetween("a[xyz", "[", "", "Y"));
            // Null input throws NullReferenceException.
            Assert.Throws<NullReferenceException>(() => StringUtils.RemoveNonNumericChars(null));
        }
    }

    public class FormatProviderTests
    {
        [Fact]
        public void Formatting_FrequenciesSecondsSizesAndSpeeds()
        {
            var frequency = new FrequencyFormatProvider();
            // 2 450 000 000 Hz with the 'f' specifier gives 2.45 GHz.
            Assert.Equal("2.45 GHz", string.Format(frequency, "{0:f}", 2450000000L));
            // 1500 Hz with 3 decimals gives 1.500 kHz.
            Assert.Equal("1.500 kHz", StringUtils.FormatFrequency(1500, 3));
            // 3661.5 s is 1 h + 1 min + 1 s + 500 ms, written without spaces.
            Assert.Equal("1h1m1s500ms", string.Format(new TimeNumberFormatProvider(), "{0:t}", 3661.5));
            // 1536 bytes is 1.5 × 1024, shown as 1.50kiB with two decimals and no space before the
            // unit.
            Assert.Equal("1.50kiB", FileInfoFormatString.GetReadableDiskSpace(1536));
            // 2097152 is 2 × 1024², shown as 2.00MiB/s.
            Assert.Equal("2.00MiB/s", FileInfoFormatString.GetReadableSpeed(2097152));
        }

        [Fact]
        public void Formatting_UnitThresholdsAndFallBacks()
        {
            var frequency = new FrequencyFormatProvider();
            // 999 stays in Hz, while exactly 1 000 000 moves up to MHz; whole values show no
            // decimals.
            Assert.Equal("999 Hz", string.Format(frequency, "{0:f}", 999));
            Assert.Equal("1 MHz", string.Format(frequency, "{0:f}", 1000000));
            // A non-number passes through as text, and a specifier other than 'f' falls back to
            // standard numeric formatting.
            Assert.Equal("text", string.Format(frequency, "{0:f}", "text"));
            Assert.Equal("3.14", string.Format(frequency, "{0:F2}", 3.14159));
            // double.MaxValue gives the NOT_A_NUMBER text.
            Assert.Equal(FrequencyFormatProvider.NOT_A_NUMBER, string.Format(frequency, "{0:f}", double.MaxValue));

            var time = new TimeNumberFormatProvider();
            // A numeric string is parsed as seconds: 86401 s is 1 day and 1 s, and the zero units
            // between them are left out.
            Assert.Equal("1d 1s", string.Format(time, "{0:t}", "86401"));
            // Negative seconds give an empty string.
            Assert.Equal("", string.Format(time, "{0:t}", -5));
            // Text that is not a number is returned unchanged, and a format other than 't' formats
            // the number normally.
            Assert.Equal("abc", string.Format(time, "{0:t}", "abc"));
            Assert.Equal("2.5", string.Format(time, "{0:0.0}", 2.5));

            var size = new FileSizeFormatProvider();
            // Values under 1024 stay in bytes and keep the group separator.
            Assert.Equal("1,023 B", string.Format(size, "{0:fs}", 1023));
            Assert.Equal("1.00kiB", string.Format(size, "{0:fs}", 1024));
            // "fs1" asks for one decimal: 1024³ bytes gives 1.0GiB.
            Assert.Equal("1.0GiB", string.Format(size, "{0:fs1}", 1073741824L));
            Assert.Equal("7", string.Format(size, "{0:fs}", "7"));
            // GetFormatString returns the composite format for the unit the value needs: 1048576
            // is 1024², so MiB with N2.
            Assert.Equal("{0:N2}MiB", size.GetFormatString("fs", 1048576));

            // An infinite speed keeps its own text; a null value gives an empty string.
            Assert.Equal(double.PositiveInfinity.ToString() + "/s", FileInfoFormatString.GetReadableSpeed(double.PositiveInfinity));
            Assert.Equal("[]", string.Format(time, "[{0}]", (object)null));
            Assert.Equal("[]", string.Format(frequency, "[{0}]", (object)null));
            Assert.Equal("[]", string.Format(size, "[{0}]", (object)null));
        }
    }

    public class TimerAndWaiterTests
    {
        [Fact]
        public void RunDelayedFunction_CallsOnceAfterTheDelay()
        {
            int calls = 0;
            var started = DateTime.UtcNow;
            DateTime called = DateTime.MinValue;
            // The handler records when it ran and counts with Interlocked, since it may run on
            // another thread.
            TimerUtils.RunDelayedFunction((s, e) => { called = DateTime.UtcNow; Interlocked.Increment(ref calls); }, 100);
            // Right after the call the handler has not run yet; the delay holds it back.
            Assert.Equal(0, calls);
            Assert.True(SpinWait.SpinUntil(() => calls == 1, 5000));
            // A margin of 90 ms allows for timer slack on a 100 ms delay.
            Assert.True((called - started).TotalMilliseconds >= 90);
            // Waiting 300 ms more shows that the handler fires once, not again and again.
            Thread.Sleep(300);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void Waiter_PumpsMessagesUntilConditionOrTimeout()
        {
            using var control = new Control();
            // CreateControl gives the control a handle, which BeginInvoke needs before it can
            // post.
            control.CreateControl();
            bool invoked = false;
            control.BeginInvoke(new Action(() => invoked = true));
            // BeginInvoke posts to this thread's message queue, so invoked turns true only if the
            // wait pumps messages.
            Assert.True(Waiter.WaitForConditionWithTimeout(() => invoked, 5000));
            // This overload passes 3 to the predicate; even with a timeout of 0 it returns true,
            // so the condition is checked before the deadline.
            Assert.True(Waiter.WaitForConditionWithTimeout(v => v == 3, 3, 0));

            var waiter = new Waiter(100);
            Assert.False(Waiter.WaitForConditionWithTimeout(() => false, 100));
            // A Waiter built with 100 ms reports hit once that time has passed, here after the 100
            // ms wait above.
            Assert.True(waiter.hit);
            // A negative time gives hit at once.
            Assert.True(new Waiter(-5).hit);
            var blocking = System.Diagnostics.Stopwatch.StartNew();
            Waiter.BlockingWait(50);
            // The 45 ms bound allows timer slack on a 50 ms wait.
            Assert.True(blocking.ElapsedMilliseconds >= 45);

            // A long wait keeps pumping: a message posted during it runs well before its end.
            long ran_at = 0;
            blocking.Restart();
            // Posts a message to the control from another thread about 100 ms into the long wait
            // below.
            Task.Run(() => { Thread.Sleep(100); control.BeginInvoke(new Action(() => ran_at = blocking.ElapsedMilliseconds)); });
            Waiter.BlockingWait(1500);
            Assert.InRange(ran_at, 1, 1000);
        }
    }
}
