/*
 * Equality comparer for floats that widens both values to double and calls MathUtils.DoublesMatch
 * with the stored decimal count.
 */
using System;
using System.Collections.Generic;

namespace Utils
{
    public class FloatComparer : IEqualityComparer<float>
    {
        private uint _up_to_decimal;

        public FloatComparer(uint up_to_decimal)
        {
            _up_to_decimal = up_to_decimal;
        }

        public bool Equals(float x, float y)
        {
            return MathUtils.DoublesMatch(x, y, _up_to_decimal);
        }

        public int GetHashCode(float f)
        {
            // Always throws, so hash-based collections cannot use this comparer.
            throw new NotImplementedException("Sorry, Don't know what GetHashCode should do for this class");
        }
    }
}
