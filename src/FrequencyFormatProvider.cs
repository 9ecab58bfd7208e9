/*
 * Formats numbers as frequencies when the format string starts with a lowercase f, scaling them to
 * Hz, kHz, MHz or GHz. Any other format, a string argument, or a value that is not convertible
 * falls back to ordinary formatting. For example, string.Format(provider, "{0:f2}", 1500) gives
 * 1.50 kHz.
 */
using System;

namespace Utils
{
    public class FrequencyFormatProvider : IFormatProvider, ICustomFormatter
    {
        public const string NOT_A_NUMBER = "NAN";
        private const string frequencyFormat = "f";
        private static readonly decimal OneKilo = 1000;
        private static readonly decimal OneMega = 1000000;
        private static readonly decimal OneGiga = 1000000000;

        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
                return this;

            return null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (format == null || !format.StartsWith(frequencyFormat))
            {
                return defaultFormat(format, arg, formatProvider);
            }

            if (arg is string)
            {
                return defaultFormat(format, arg, formatProvider);
            }

            decimal frequency;

            try
            {
                // Values that are not convertible go to ordinary formatting, while other
                // conversion failures, such as a double NaN or infinity, give NAN.
                frequency = Convert.ToDecimal(arg);
            }
            catch (InvalidCastException)
            {
                return defaultFormat(format, arg, formatProvider);
            }
            catch (Exception)
            {
                return NOT_A_NUMBER;
            }

            string suffix;

            // Only positive values move to a larger unit; a negative value such as -1500 stays in
            // Hz unscaled.
            if (frequency >= OneGiga)
            {
                frequency /= OneGiga;
                suffix = " GHz";
            }
            else if (frequency >= OneMega)
            {
                frequency /= OneMega;
                suffix = " MHz";
            }
            else if (frequency >= OneKilo)
            {
                frequency /= OneKilo;
                suffix = " kHz";
            }
            else
            {
                suffix = " Hz";
            }

            decimal dCopy = frequency;
            int decimalPlaces = 0;
            // Counts the digits after the point by shifting left until the value is whole: 1.5
            // becomes 15 after one step, giving 1.
            while (dCopy != decimal.Round(dCopy))
            {
                dCopy *= 10;
                decimalPlaces++;
            }


            string precision = format.Substring(1);
            if (string.IsNullOrEmpty(precision))
            {
                // With a bare f, the counted places become the precision, so 1500 prints as 1.5
                // kHz, while f2 forces 1.50 kHz.
                precision = decimalPlaces.ToString();
            }

            // N adds group separators from the current culture, not from formatProvider.
            return string.Format("{0:N" + precision + "}{1}", frequency, suffix);
        }

        private static string defaultFormat(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg is IFormattable formattableArg)
            {
                return formattableArg.ToString(format, formatProvider);
            }
            else
                return arg?.ToString() ?? string.Empty;
        }
    }
}
