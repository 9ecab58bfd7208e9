/*
 * Small data helpers: a three-state flag, a year check, number formatting that defaults to the
 * invariant culture, and a string of zeros.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace Utils
{
    public class DataUtils
    {
        public enum TriStateBool
        {
            /// <summary>
            /// Unknown is 0, so a default TriStateBool reads as Unknown.
            /// </summary>
            Unknown = 0,
            True,
            False
        };

        public static bool IsAfterYear2000(DateTime date_time)
        {
            bool retVal = false;

            // The year 2000 itself counts, so 1 January 2000 returns true.
            if (date_time.Year >= 2000)
            {
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Represent value in decimal notation with 6 decimals: 0.123456
        /// </summary>
        public static string ToLongString(double input, IFormatProvider format = null)
        {
            // With no provider given, the invariant culture is used, so 0.1234567 prints as
            // 0.123457 with a point separator; F6 rounds rather than truncates.
            if (format == null) format = System.Globalization.CultureInfo.InvariantCulture;
            return input.ToString("F6", format);
        }

        /// <summary>
        /// Represent value in decimal notation with 6 decimals: 0.123456
        /// </summary>
        public static string ToLongString(float input, IFormatProvider format = null)
        {
            if (format == null) format = System.Globalization.CultureInfo.InvariantCulture;
            return input.ToString("F6", format);
        }

        /// <summary>
        /// Represent value in decimal notation: 0
        /// </summary>
        public static string ToLongString(long input, IFormatProvider format = null)
        {
            if (format == null) format = System.Globalization.CultureInfo.InvariantCulture;
            // G prints the whole number with no group separators, so 1234567 prints as 1234567.
            return input.ToString("G", format);
        }

        private static string GetZeros(uint number_of_zeros)
        {
            StringBuilder retVal = new StringBuilder();

            // Appends one zero per count, so 3 gives 000 and 0 gives an empty string.
            for (ulong ix = 0; ix < number_of_zeros; ++ix)
            {
                retVal.Append("0");
            }

            return retVal.ToString();
        }

    }
}
