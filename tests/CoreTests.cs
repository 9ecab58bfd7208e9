/*
 * Checks two sets of extension helpers: SafeInvoke on a delegate, and List helpers for cloning,
 * comparing contents and element-wise arithmetic. The SafeInvoke fact blocks the handler on an
 * event to show that the caller gets control back before the handler ends. The list facts add the
 * cases of duplicates, nulls and unequal lengths.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Xunit;

namespace Utils.Tests
{
    public class EventHandlerExtensionsTests
    {
        [Fact]
        public void SafeInvoke_RaisesActionWithoutWaiting()
        {
            using var release = new ManualResetEventSlim();
            using var done = new ManualResetEventSlim();
            int received = 0;
            // The handler waits for release before writing received, so it can only finish after
            // the test allows it.
            Action<int> evt = v => { release.Wait(); received = v; done.Set(); };

            evt.SafeInvoke(7);

            // SafeInvoke has returned while the handler is still blocked, so the handler does not
            // run on the calling thread.
            Assert.Equal(0, received);
            release.Set();
            // done gives the test a bounded wait for the handler to finish.
            Assert.True(done.Wait(5000));
            Assert.Equal(7, received);
        }
    }
}

namespace Utils.Tests
{
    public class ListExtensionsTests
    {
        private class Item : ICloneable
        {
            public int value;
            public object Clone() => new Item { value = value };
        }

        [Fact]
        public void ListHelpers_CloneCompareAndTransform()
        {
            var original = new List<Item> { new Item { value = 1 } };
            // Clone copies each item through ICloneable, so changing the copy leaves the
            // original's value at 1.
            var copy = original.Clone();
            copy[0].value = 2;
            Assert.Equal(1, original[0].value);

            Assert.True(new List<int> { 1, 2, 3 }.ContentMatchesNotConsideringOrder(new List<int> { 3, 1, 2 }));
            Assert.False(new List<int> { 1, 2, 3 }.ContentMatchesInOrder(new List<int> { 3, 1, 2 }));
            Assert.True(new List<int> { 1, 2 }.ContentMatchesInOrder(new List<int> { 1, 2 }));

            var values = new List<double> { 2, 3 };
            // SquareItems and the other helpers return new lists; AddItems below is the one that
            // changes its first list.
            Assert.Equal(new List<double> { 4, 9 }, ListExtensions.SquareItems(values));
            Assert.Equal(new List<double> { 2, 3 }, ListExtensions.SquareRootItems(new List<double> { 4, 9 }));
            Assert.Equal(new List<double> { 1, 1.5 }, ListExtensions.MultiplyItems(values, 0.5));
            // AddItems adds element by element into its first list in place and returns true when
            // the lengths match: {2, 3} + {1, 1} gives {3, 4}.
            Assert.True(ListExtensions.AddItems(values, new List<double> { 1, 1 }));
            Assert.Equal(new List<double> { 3, 4 }, values);
        }

        [Fact]
        public void ContentMatches_DuplicateCountsNullsAndLengths()
        {
            // Same length and same distinct values, but different counts of each, so there is no
            // match.
            Assert.False(new List<int> { 1, 1, 2 }.ContentMatchesNotConsideringOrder(new List<int> { 1, 2, 2 }));
            Assert.False(ListExtensions.ContentMatchesNotConsideringOrder(null, new List<int>()));
            Assert.False(new List<int> { 1 }.ContentMatchesInOrder(new List<int> { 1, 1 }));
            // The in-order check throws on a null first list, where the order-free check returns
            // false.
            Assert.Throws<NullReferenceException>(() => ListExtensions.ContentMatchesInOrder(null, new List<int>()));

            var accum = new List<double> { 1 };
            // A length mismatch returns false and leaves the accumulator unchanged.
            Assert.False(ListExtensions.AddItems(accum, new List<double> { 1, 2 }));
            Assert.Equal(new List<double> { 1 }, accum);
        }
    }
}
