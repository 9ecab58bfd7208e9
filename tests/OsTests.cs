/*
 * Checks OsUtils against the environment and fixed tick pairs, reading each tick difference as
 * unsigned 32-bit.
 */
using System;
using Xunit;

namespace Utils.Tests
{
    public class OsUtilsTests
    {
        [Fact]
        public void UserFolderTickDifferenceAndRam()
        {
            // Expects the HOME variable, which Unix-like systems set.
            Assert.Equal(Environment.GetEnvironmentVariable("HOME"), OsUtils.GetUserFolder());
            Assert.Equal(25, OsUtils.SysTickCountGetDifference(125, 100));
            Assert.True(OsUtils.SysTickCountGetElapsed(Environment.TickCount - 1000) >= 1000);
            Assert.True(OsUtils.GetRamUsedByThisApplication(out long bytes));
            Assert.True(bytes > 0);
        }

        [Fact]
        public void SysTickCountGetDifference_CountsAcrossTheWrap()
        {
            // Worked wrap: 0x80000005 minus 0x7FFFFFF5 is 16 once both are read as unsigned.
            Assert.Equal(16, OsUtils.SysTickCountGetDifference(int.MinValue + 5, int.MaxValue - 10));
            // Nearly the whole counter range: past the int range in the old int arithmetic.
            Assert.Equal((long)uint.MaxValue - 1, OsUtils.SysTickCountGetDifference(-1, 1));
            // Expects a long result, since int.MaxValue minus -10 exceeds the int range.
            Assert.Equal((long)int.MaxValue + 10, OsUtils.SysTickCountGetDifference(int.MaxValue, -10));
        }
    }
}
