/*
 * Equality comparer for doubles that passes both values and the stored decimal count to
 * MathUtils.DoublesMatchToDecimalTruncated.
 */
using System;
using System.Collections.Generic;

namespace Utils
{
    public class DoubleComparer : IEqualityComparer<double>
    {
        private uint _up_to_decimal;

        public DoubleComparer(uint up_to_decimal)
        {
            _up_to_decimal = up_to_decimal;
        }

        public bool Equals(double x, double y)
        {
// ReSharper disable once EventExceptionNotDocumented
            return MathUtils.DoublesMatchToDecimalTruncated(x, y, (int)_up_to_decimal);
        }

        public int GetHashCode(double f)
        {
            // Always throws, so this comparer fits only callers that use Equals, not hash-based
            // sets or dictionaries.
            throw new NotImplementedException("Sorry, Don't know what GetHashCode should do for this class");
        }
    }
}
