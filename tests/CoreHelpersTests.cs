/*
 * Pins down the behaviour of small helpers: array slicing and searching, bit setting, number
 * formatting, dictionary comparison, double matching, rounding and parsing, enum descriptions and
 * intervals. Each class pairs ordinary inputs with null, empty, out-of-range and unparseable ones,
 * and records what comes back in each case.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using Xunit;

namespace Utils.Tests
{
    public class ArraysTests
    {
        [Fact]
        public void Arrays_SliceFindCompareAndTextChecks()
        {
            int[] data = { 1, 2, 3, 4, 5 };
            // SubArray(1, 2) takes two elements starting at index 1, giving {2, 3}, and the
            // one-argument form takes the rest.
            Assert.Equal(new[] { 2, 3 }, data.SubArray(1, 2));
            Assert.Equal(new[] { 4, 5 }, data.SubArray(3));
            // The result is the index where the sequence starts: 3 sits at index 2.
            Assert.Equal(2, Arrays.GetSequencePos(data, new[] { 3, 4 }));
            Assert.True(Arrays.ByteArraysAreEqual(new byte[] { 1, 2 }, new byte[] { 1, 2 }));
            Assert.True(Arrays.IsAsciiArray(Encoding.ASCII.GetBytes("abc")));
            // CR, LF and angle brackets still count as text.
            Assert.True(Arrays.IsTextArrayAndValidXmlValue(Encoding.ASCII.GetBytes("a <b>\r\n")));
            Assert.Equal(15, Arrays.Summation(data));
        }

        [Fact]
        public void Arrays_NullOutOfRangeAndMismatch()
        {
            int[] data = { 1, 2, 3 };
            // With a count, a null array gives an empty result, yet the one-argument form on null
            // throws (next assertion below).
            Assert.Empty(((int[])null).SubArray(0, 2));
            Assert.Empty(data.SubArray(3, 1));
            Assert.Empty(data.SubArray(0, 0));
            // A count past the end is clipped, so only the two remaining elements come back.
            Assert.Equal(new[] { 2, 3 }, data.SubArray(1, 10));
            Assert.Throws<NullReferenceException>(() => ((int[])null).SubArray(0));

            // A match that would run past the end is not found, and neither is any sequence in a
            // null array.
            Assert.Equal(-1, Arrays.GetSequencePos(data, new[] { 3, 4 }));
            Assert.Equal(-1, Arrays.GetSequencePos(null, data));
            // An empty sequence is found at index 0.
            Assert.Equal(0, Arrays.GetSequencePos(data, new int[0]));

            // Two nulls do not count as equal.
            Assert.False(Arrays.ByteArraysAreEqual(null, null));
            Assert.False(Arrays.ByteArraysAreEqual(new byte[] { 1 }, new byte[] { 1, 2 }));
            Assert.False(Arrays.ByteArraysAreEqual(new byte[] { 1, 2 }, new byte[] { 1, 3 }));

            Assert.False(Arrays.IsAsciiArray(new byte[0]));
            // An empty array, a NUL byte and a byte of 0x80 or above all fail the ASCII check.
            Assert.False(Arrays.IsAsciiArray(new byte[] { 65, 0, 66 }));
            Assert.False(Arrays.IsAsciiArray(new byte[] { 65, 0x80 }));
            // 0x01 is a control character that XML 1.0 does not allow.
            Assert.False(Arrays.IsTextArrayAndValidXmlValue(new byte[] { 65, 0x01 }));
        }
    }

    public class BitUtilsTests
    {
        [Fact]
        public void SetBit_SetsAndClears32And64Bit()
        {
            // Bits are numbered from 0 at the least significant end, so setting bit 1 of 0b0100
            // gives 0b0110.
            Assert.True(BitUtils.SetBit(0b0100u, 1, true, out uint set32));
            Assert.Equal(0b0110u, set32);
            Assert.True(BitUtils.SetBit(0b0110u, 2, false, out uint cleared32));
            Assert.Equal(0b0010u, cleared32);
            Assert.True(BitUtils.SetBit(0UL, 63, true, out ulong set64));
            Assert.Equal(1UL << 63, set64);
        }

        [Fact]
        public void SetBit_RefusesBitsPastTheWidth()
        {
            Assert.True(BitUtils.SetBit(0u, 31, true, out uint top));
            Assert.Equal(0x80000000u, top);
            // A bit index at or past the type's width is refused, and the out value becomes 0
            // rather than the input 5.
            Assert.False(BitUtils.SetBit(5u, 32, true, out uint out32));
            Assert.Equal(0u, out32);
            Assert.False(BitUtils.SetBit(5UL, 64, true, out ulong out64));
            Assert.Equal(0UL, out64);
        }
    }

    public class DataUtilsTests
    {
        [Fact]
        public void DataUtils_TriStateYearAndLongStrings()
        {
            // Unknown is the default of the enum.
            Assert.Equal(DataUtils.TriStateBool.Unknown, default(DataUtils.TriStateBool));
            // The first moment of 2000 already counts as after the year 2000.
            Assert.True(DataUtils.IsAfterYear2000(new DateTime(2000, 1, 1)));
            Assert.False(DataUtils.IsAfterYear2000(new DateTime(1999, 12, 31, 23, 59, 59)));
            // Six decimals are written, and the es-ES culture uses a comma as the decimal
            // separator.
            Assert.Equal("0.500000", DataUtils.ToLongString(0.5));
            Assert.Equal("0,250000", DataUtils.ToLongString(0.25f, new CultureInfo("es-ES")));
            Assert.Equal("1234567890123", DataUtils.ToLongString(1234567890123L));
        }
    }

    public class DictionaryExtensionsTests
    {
        [Fact]
        public void ContentEquals_IgnoresOrderAndTreatsNullAsEmpty()
        {
            var a = new Dictionary<string, int> { { "x", 1 }, { "y", 2 } };
            var b = new Dictionary<string, int> { { "y", 2 }, { "x", 1 } };
            Assert.True(a.ContentEquals(b));
            Assert.False(a.ContentEquals(new Dictionary<string, int> { { "x", 1 }, { "y", 3 } }));
            // Null compares equal to an empty dictionary, but not to a non-empty one.
            Assert.True(((Dictionary<string, int>)null).ContentEquals(new Dictionary<string, int>()));
            Assert.False(a.ContentEquals(null));
        }
    }

    public class DoubleComparisonTests
    {
        [Fact]
        public void DoublesAndFloats_MatchToDecimals()
        {
            // Matching truncates to the given decimals: 1.239 becomes 1.23, while 1.24 stays
            // different.
            Assert.True(MathUtils.DoublesMatch(1.23, 1.239, 2));
            Assert.False(MathUtils.DoublesMatch(1.23, 1.24, 2));
            // Rounded to whole numbers, 1.6 and 2.4 both give 2.
            Assert.True(MathUtils.DoublesMatchToDecimalRounded(1.6, 2.4, 0));
            Assert.True(new DoubleComparer(2).Equals(3.141, 3.149));
            // 2.51 and 2.56 both truncate to 2.5, whereas rounding would give 2.5 and 2.6.
            Assert.True(new FloatComparer(1).Equals(2.51f, 2.56f));
        }

        [Fact]
        public void DoubleMatches_SignZeroAndNegativeDecimals()
        {
            // Truncated to two decimals, -0.0001 matches 0, so the sign of a zero result is
            // ignored.
            Assert.True(MathUtils.DoublesMatchToDecimalTruncated(0, -0.0001, 2));
            Assert.True(MathUtils.DoublesMatch(Math.Sin(Math.PI), 0.0, 6));
            Assert.False(MathUtils.DoublesMatchToDecimalTruncated(0.5, -0.5, 0));
            // Negative decimals truncate to tens or hundreds: 1234 and 1299 both give 1200, while
            // 1334 gives 1300.
            Assert.True(MathUtils.DoublesMatchToDecimalTruncated(1234, 1299, -2));
            Assert.False(MathUtils.DoublesMatchToDecimalTruncated(1234, 1334, -2));
            Assert.True(MathUtils.DoublesMatchToDecimalTruncated(1.9, 1.1, 0));
            // Rounded, -1 and 1 stay apart, and 1.2 and 1.6 round to 1 and 2.
            Assert.False(MathUtils.DoublesMatchToDecimalRounded(-1.0, 1.0, 0));
            Assert.False(MathUtils.DoublesMatchToDecimalRounded(1.2, 1.6, 0));
            Assert.Throws<NotImplementedException>(() => new FloatComparer(1).GetHashCode(1f));
        }
    }

    public class MathUtilsTests
    {
        [Fact]
        public void Math_RegressionRoundingParsingAndDecades()
        {
            // Through (0, 1) and (2, 5) the slope is (5 - 1) / 2 = 2 and the intercept is 1.
            Assert.True(MathUtils.CalculateLinearRegression(new List<Tuple<int, int>> { Tuple.Create(0, 1), Tuple.Create(2, 5) }, out double y_0, out double slope));
            Assert.Equal(1.0, y_0, 9);
            Assert.Equal(2.0, slope, 9);
            Assert.Equal(1.23, MathUtils.RoundDown(1.239, 2), 9);
            Assert.Equal(1.24, MathUtils.RoundUp(1.231, 2), 9);
            // Values already exact at two decimals come back unchanged by RoundDown and RoundUp.
            Assert.Equal(2.3, MathUtils.RoundDown(2.3, 2), 9);
            Assert.Equal(1.1, MathUtils.RoundUp(1.1, 2), 9);
            // The comma is accepted as a group separator, so "1,234.5" parses to 1234.5.
            Assert.True(MathUtils.DoubleGet("1,234.5", out double parsed));
            Assert.Equal(1234.5, parsed);
            Assert.True(MathUtils.DoubleGetInvariant("-2.5", out double negative));
            Assert.Equal(-2.5, negative);
            Assert.True(MathUtils.GetInt("42", out int i));
            Assert.Equal(42, i);
            // Two steps per decade split 1..10 into 1, 5.5 and 10, and the end value 20 closes the
            // list.
            Assert.Equal(new List<double> { 1, 5.5, 10, 20 }, MathUtils.ExtractPointDecadeDouble(1, 20, 2));
            Assert.Equal(new List<float> { 1, 5.5f, 10, 20 }, MathUtils.ExtractPointDecadeFloat(1, 20, 2));
            // Starting mid-decade at 7 gives 7, then the decade mark 10, then the end value 50.
            Assert.Equal(new List<double> { 7, 10, 50 }, MathUtils.ExtractPointDecadeDouble(7, 50, 2));
        }

        [Fact]
        public void Math_DegenerateFitsAndUnparseableInputs()
        {
            Assert.False(MathUtils.CalculateLinearRegression(new List<Tuple<int, int>>(), out _, out _));
            // Two points with the same X have no slope, so the fit is refused, as it is for an
            // empty list.
            Assert.False(MathUtils.CalculateLinearRegression(new List<Tuple<int, int>> { Tuple.Create(3, 1), Tuple.Create(3, 5) }, out _, out _));
            // A non-string argument is refused and the out value is 0.
            Assert.False(MathUtils.DoubleGet(1.5, out double not_string));
            Assert.Equal(0, not_string);
            Assert.False(MathUtils.DoubleGetInvariant("abc", out _));
            Assert.False(MathUtils.GetInt("", out int empty));
            // Trailing characters make the parse fail, and the out value is 0.
            Assert.False(MathUtils.GetInt("1.5x", out int bad));
            Assert.Equal(0, bad);
            // An int passed as the value is refused too, since only text is parsed.
            Assert.False(MathUtils.GetInt(7, out _));
        }

        [Fact]
        public void ConvertDoubleUseSeparator_EitherSeparatorAndFailure()
        {
            // The second argument names the decimal separator, and the other character is taken as
            // a group separator.
            Assert.Equal(1234.5, DoubleUtils.ConvertDoubleUseSeparator("1,234.5", "."));
            Assert.Equal(1234.5, DoubleUtils.ConvertDoubleUseSeparator("1.234,5", ","));
            // Surrounding spaces are ignored.
            Assert.Equal(-3.25, DoubleUtils.ConvertDoubleUseSeparator(" -3,25 ", ","));
            // Text that cannot be parsed gives 0.
            Assert.Equal(0, DoubleUtils.ConvertDoubleUseSeparator("twelve", "."));
        }
    }

    public class EnumExtensionsTests
    {
        private enum Mode
        {
            [Description("Fast mode")] Fast = 1,
            Slow = 2,
        }

        [Fact]
        public void EnumDescriptions_BothWays()
        {
            // The Description text is used when present, and otherwise the member name.
            Assert.Equal("Fast mode", Mode.Fast.GetDescription());
            Assert.Equal("Slow", Mode.Slow.GetDescription());
            Assert.Equal(Mode.Fast, EnumExtensions.GetValueFromDescription<Mode>("Fast mode"));
            Assert.Equal(Mode.Slow, EnumExtensions.GetValueFromDescription<Mode>("Slow"));
        }

        [Fact]
        public void EnumDescriptions_UnknownTextAndNameBehindDescription()
        {
            // Unknown text gives default(Mode), which is 0 and not a declared member.
            Assert.Equal(default(Mode), EnumExtensions.GetValueFromDescription<Mode>("Missing"));
            // A member with a Description is found by it alone, not by its name.
            Assert.Equal(default(Mode), EnumExtensions.GetValueFromDescription<Mode>("Fast"));
            // A value with no member is described by its number.
            Assert.Equal("3", ((Mode)3).GetDescription());
        }
    }

    public class IntervalTests
    {
        [Fact]
        public void Interval_KeepsBounds()
        {
            var interval = new Interval<double>(0.5, 2.5);
            Assert.Equal(0.5, interval.min);
            Assert.Equal(2.5, interval.max);
        }
    }
}
