using System;
using System.Globalization;
using System.Text;

namespace Utils.FileSystem
{
    public class FileInfoFormatString
    {
        /// <summary>
        /// For example 1536 gives "1.50kiB" and 500 gives "500 B".
        /// </summary>
        public static string GetReadableDiskSpace(long num_bytes)
        {
            return string.Format(new FileSizeFormatProvider(), "{0:fs}", num_bytes);
        }

        public static string GetReadableSpeed(double num_bytes_s)
        {
            var bld = new StringBuilder();
            // A speed of 2097152 bytes/s gives "2.00MiB/s".
            bld.Append(string.Format(new FileSizeFormatProvider(), "{0:fs}", num_bytes_s));
            bld.Append("/s");
            return bld.ToString();
        }

    }

    // https://docs.microsoft.com/en-us/dotnet/standard/base-types/how-to-define-and-use-custom-numeric-format-providers
    public class FileSizeFormatProvider : IFormatProvider, ICustomFormatter
    {
        /// <summary>
        /// Units are binary: each step is 1024 times the previous one.
        /// </summary>
        private static readonly decimal OneKiloByte = 1024M;
        private static readonly decimal OneMegaByte = OneKiloByte * 1024M;
        private static readonly decimal OneGigaByte = OneMegaByte * 1024M;

        // Format Strings https://msdn.microsoft.com/en-us/library/0c899ak8(v=vs.110).aspx#NFormatString
        private const string fileSizeFormat = "fs";

        /// <summary>
        /// string.Format asks for ICustomFormatter; returning this routes every placeholder through
        /// Format below.
        /// </summary>
        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter)) return this;

            return null;
        }

        /// <summary>
        /// Returns a composite format pattern and not a formatted value; the reduced size is
        /// computed but not returned.
        /// </summary>
        public string GetFormatString(string format, decimal size)
        {
            bool decimals = true;

            string suffix;
            if (size >= OneGigaByte)
            {
                size /= OneGigaByte;
                suffix = "GiB";
            }
            else if (size >= OneMegaByte)
            {
                size /= OneMegaByte;
                suffix = "MiB";
            }
            else if (size >= OneKiloByte)
            {
                size /= OneKiloByte;
                suffix = "kiB";
            }
            else
            {
                suffix = " B";
                decimals = false;
            }

            // Any text after "fs" is taken as the decimal count, so "fs1" gives one decimal place.
            string precision = format.Substring(2);
            if (String.IsNullOrEmpty(precision))
            {
                if (decimals)
                {
                    precision = "2";
                }
                else
                {
                    precision = "0";
                }
            }

            return "{0:N" + precision + "}" + suffix;
        }

        /// <summary>
        /// Double.ToString(String, IFormatProvider) Method
        /// https://msdn.microsoft.com/en-us/library/dwhawy9k(v=vs.110).aspx#Anchor_7
        /// 
        /// Double.ToString(String) Method
        /// https://msdn.microsoft.com/en-us/library/kfsatb94(v=vs.110).aspx#Anchor_7
        /// 
        /// Standard Numeric Format Strings
        /// https://msdn.microsoft.com/en-us/library/dwhawy9k(v=vs.110).aspx#Anchor_7
        /// </summary>
        /// <param name="format">The format to use.-or-A null reference (Nothing in Visual Basic) to use the default format defined for the type of the System.IFormattable implementation.</param>
        /// <param name="arg">The value to format.</param>
        /// <param name="formatProvider">The provider to use to format the value.-or-A null reference (Nothing in Visual Basic) to obtain the numeric format information from the current locale setting of the operating system.</param>
        /// <returns>The value of the current instance in the specified format.</returns>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            bool decimals = true;

            // Placeholders without "fs" are formatted as usual, so the provider can serve an
            // entire format string.
            if (format == null || !format.StartsWith(fileSizeFormat))
            {
                return defaultFormat(format, arg, formatProvider);
            }

            // Strings are excluded because Convert.ToDecimal would try to parse them.
            if (arg is string)
            {
                return defaultFormat(format, arg, formatProvider);
            }

            decimal size;

            try
            {
                size = Convert.ToDecimal(arg);
            }
            catch (InvalidCastException)
            {
                return defaultFormat(format, arg, formatProvider);
            }
            catch (OverflowException)
            {
                // Values outside the decimal range, such as an infinite or NaN speed, keep their
                // own text, e.g. "Infinity".
                return defaultFormat(null, arg, formatProvider);
            }

            string suffix;
            // Thresholds are inclusive: exactly 1024 becomes "1.00kiB" and 1023 stays "1,023 B".
            if (size >= OneGigaByte)
            {
                size /= OneGigaByte;
                suffix = "GiB";
            }
            else if (size >= OneMegaByte)
            {
                size /= OneMegaByte;
                suffix = "MiB";
            }
            else if (size >= OneKiloByte)
            {
                size /= OneKiloByte;
                suffix = "kiB";
            }
            else
            {
                // Plain bytes have a leading space so they line up with the three-letter units.
                suffix = " B";
                decimals = false;
            }

            string precision = format.Substring(2);
            if (String.IsNullOrEmpty(precision))
            {
                if (decimals)
                {
                    precision = "2";
                }
                else
                {
                    precision = "0";
                }
            }

            // The invariant culture fixes the separators, giving "1,536.00" style output wherever
            // the code runs.
            return string.Format(CultureInfo.InvariantCulture, "{0:N" + precision + "}{1}", size, suffix);
        }

        private static string defaultFormat(string format, object arg, IFormatProvider formatProvider)
        {
            IFormattable formattableArg = arg as IFormattable;
            if (formattableArg != null)
            {
                return formattableArg.ToString(format, formatProvider);
            }
            // A null value gives an empty string, as in string.Format.
            return arg?.ToString() ?? string.Empty;
        }
    }
}
