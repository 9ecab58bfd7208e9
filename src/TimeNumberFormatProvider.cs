/*
 * Formats a number of seconds as a compact duration when string.Format is given this provider and
 * a format starting with t. Any other format is passed through to the value's own formatting.
 * GetFormat hands out this object as the ICustomFormatter, which is how string.Format reaches
 * Format.
 */
using System;
using System.Globalization;
using System.Text;

namespace Utils
{
    public class TimeNumberFormatProvider : IFormatProvider, ICustomFormatter
    {
        private const string timeFormat = "t";

        //----------------------------------------------------

        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
            {
                return this;
            }
            else
            {
                return null;
            }
        }

        //----------------------------------------------------

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // Any format starting with t takes the duration path, e.g. {0:t}. A null format goes
            // to default formatting.
            if ((format == null) || (!(format.StartsWith(timeFormat))))
            {
                return defaultFormat(format, arg, formatProvider);
            }
            else
            {
                TimeSpan t;
                double t_secs;

                if (arg is string)
                {
                    // Strings are parsed with the current culture; other values are converted with
                    // the invariant culture.
                    if (double.TryParse((string)arg, out t_secs))
                    {
                        t = TimeSpan.FromSeconds(t_secs);
                    }
                    else
                    {
                        return defaultFormat(format, arg, formatProvider);
                    }
                }
                else
                {
                    try
                    {
                        t = TimeSpan.FromSeconds(Convert.ToDouble(arg, CultureInfo.InvariantCulture));                        
                    }
                    catch (InvalidCastException)
                    {
                        // Only InvalidCastException falls back to default formatting, e.g. for a
                        // DateTime. Other conversion errors propagate.
                        return defaultFormat(format, arg, formatProvider);
                    }
                }

                StringBuilder sb = new StringBuilder();

                // 3725.5 gives 1h2m5s500ms. Zero parts are left out, so zero or a negative value
                // gives an empty string, and days carry a trailing space.
                if (t.Days > 0)
                    sb.Append(string.Format("{0}d ", t.Days));

                if (t.Hours > 0)
                    sb.Append(string.Format("{0}h", t.Hours));

                if (t.Minutes > 0)
                    sb.Append(string.Format("{0}m", t.Minutes));

                if (t.Seconds > 0)
                    sb.Append(string.Format("{0}s", t.Seconds));

                if (t.Milliseconds > 0)
                    sb.Append(string.Format("{0}ms", t.Milliseconds));

                return sb.ToString();
            }
        }

        //----------------------------------------------------

        private static string defaultFormat(string format, object arg, IFormatProvider formatProvider)
        {
            IFormattable formattableArg = arg as IFormattable;

            if (formattableArg != null)
            {
                // This provider returns no NumberFormatInfo, so numbers formatted here use the
                // current culture's format.
                return formattableArg.ToString(format, formatProvider);
            }

            // Values that are not IFormattable ignore the format string. A null value gives an
            // empty string, as in string.Format.
            return arg?.ToString() ?? string.Empty;
        }
    }
}
