/*
 * Static string helpers: date format constants, character filtering and replacement with regular
 * expressions, hex parsing, list joining and tab layout, and readable time spans and frequencies.
 * Each method works on its arguments alone. The only shared state is one FrequencyFormatProvider,
 * used by FormatFrequency, and one Random, used by GetRandomString. Methods that read text.Length
 * or call a method on the input throw on null, while IsHexString and IsAsciiAndLineBreaksOnly
 * return false for it.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Utils
{
    public class StringUtils
    {
        public const string ISO8601_DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
        public const string ISO8601_DATE_FORMAT = "yyyy-MM-dd";
        public const string ISO8601_TIME_FORMAT = "HH:mm:ss";
        /// <summary>
        /// In custom .NET formats, '/' and ':' are replaced by the culture's date and time
        /// separators, so these patterns can print differently per culture unless an invariant
        /// culture is used.
        /// </summary>
        public const string DATE_TIME_FORMAT_EEUU = "MM/dd/yyyy HH:mm:ss";
        public const string DATE_FORMAT_EEUU = "MM/dd/yyyy";
        public const string DATE_TIME_FORMAT_EUROPE = "dd-MM-yyyy HH:mm:ss";
        public const string DATE_FORMAT_EUROPE = "dd-MM-yyyy";

        //------------------------------------------------------------------------

        static FrequencyFormatProvider _frequency_format_provider = new FrequencyFormatProvider();
        private static readonly Random random = new Random();
            
        //------------------------------------------------------------------------

        public static string CollapseDuplicatedChar(string str, char chr)
        {
            string char_str = chr.ToString();
            string char_double_str = char_str + char_str;

            // Replace makes one non-overlapping pass, so a run of three needs two passes: aaa
            // becomes aa and then a.
            while (str.IndexOf(char_double_str) >= 0)
            {
                str = str.Replace(char_double_str, char_str);
            }

            return str;
        }
        
        //------------------------------------------------------------------------

        // https://stackoverflow.com/questions/752232/how-can-i-sanitize-a-filename-in-c

        public static string MakeValidFileName(string name)
        {
            string invalidChars = Regex.Escape(new string(Path.GetInvalidFileNameChars()));
            // The first alternative matches invalid characters followed by one or more dots at the
            // very end; the second matches any run of invalid characters. Each match becomes one
            // underscore, e.g. a<b>.. gives a_b_.
            string invalidReStr = string.Format(@"([{0}]*\.+$)|([{0}]+)", invalidChars);
            
            return Regex.Replace(name, invalidReStr, "_");
        }

        //------------------------------------------------------------------------

        public static string StringifyList<T>(List<T> data, string separator = "; ")
        {
            // The separator goes between items only. An empty list gives an empty string, and a
            // null item makes ToString throw.
            bool first_time = true;
            StringBuilder builder = new StringBuilder();
                        
            foreach (T value in data)
            {
                if (!first_time)
                    builder.Append(separator);
                else
                    first_time = false;

                builder.Append(value.ToString());
            }

            return builder.ToString();
        }
        
        //------------------------------------------------------------------------

        public static string TabulateValues<T>(List<T> values, int[] values_per_line)
        {
            string[] values_str = new string[values.Count];

            for (int i = 0; i < values.Count; i++)
                values_str[i] = values[i].ToString();

            // Each value is turned into text with ToString, then laid out by the string overload.
            return TabulateValues(values_str, values_per_line);
        }

        //------------------------------------------------------------------------

        // several values in string array = 
        //      [ (val1) (val2) (val3) ... (valN) ]
        // to be arranged in lines containing up to values_per_line[] values X line
        // and with a TAB char as separator between values
            
        public static string TabulateValues(string[] values, int[] values_per_line)
        {
            // Example: values a to f with values_per_line {2, 3} give a, tab, b, a newline, then
            // c, d and e tab-separated, a newline, then f. Once every line count is used up, the
            // remaining values go on one last line with no newline at its end.
            StringBuilder builder = new StringBuilder();
            int current_value_num = 0;
            int current_line = 0;
            int i = 0;

            for (i = 0; ((i < values.Length) && (current_line < values_per_line.Length)); i++)
            {
                if (current_value_num > 0)
                    builder.Append('\t');

                builder.Append(values[i]);

                current_value_num++;

                // A count of 0 or less still closes the line after one value, because
                // current_value_num is at least 1 here.
                if (current_value_num >= values_per_line[current_line])
                {
                    builder.Append(Environment.NewLine);

                    current_line++;
                    current_value_num = 0;
                }
            }
                                                
            // Continues from where the first loop stopped. current_value_num is 0 after a
            // completed line, so no leading tab is added. An empty values_per_line puts every
            // value on this one line.
            for ( ; (i < values.Length) ; i++)
            {
                if (current_value_num++ > 0)
                {
                    builder.Append('\t');
                }

                builder.Append(values[i]);
            }

            return builder.ToString();
        }

        //-------------

        public static string RemoveNonNumericChars(string text)
        {
            // \d in .NET matches any Unicode decimal digit, not just 0-9. Example: +34 (91) 555
            // becomes 3491555.
            Regex regex = new Regex(@"[^\d]");

            if ((text.Length > 0) && (regex.IsMatch(text)))
                text = regex.Replace(text, "");

            return text;
        }

        //-------------

        public static string RemoveNonHexChars(string text)
        {
            // 0x1F becomes 01F: the x is removed and the leading 0 stays.
            Regex regex = new Regex(@"[^0-9a-fA-F]");
            
            if ((text.Length > 0) && (regex.IsMatch(text)))
                text = regex.Replace(text, "");

            return text;
        }

        //-------------
        
        public static string RemoveNonAlphanumericChars(string text)
        {
            // Keeps only ASCII letters, digits, space, hyphen and underscore, so Año-1 becomes
            // Ao-1.
            Regex regex = new Regex(@"[^a-zA-Z0-9 \-_]");
            
            if ((text.Length > 0) && (regex.IsMatch(text)))
                text = regex.Replace(text, "");

            return text;
        }

        //-------------

        public static bool IsHexString(string text)
        {
            Regex regex = new Regex(@"[^0-9a-fA-F]");
            bool is_hex = false;

            // Null or empty gives false. An odd length still counts as hex.
            if ((text != null) && (text.Length > 0) && (!regex.IsMatch(text)))
            {
                is_hex = true;
            }

            return is_hex;
        }

        //-------------

        // https://stackoverflow.com/questions/321370/how-can-i-convert-a-hex-string-to-a-byte-array-based-on-a-character-hex-valu

        public static bool StringToByteArray(string hex, out byte[] result)
        {
            bool success = false;
            result = null;

            if (IsHexString(hex))
            {
                try
                {
                    // Takes two characters at each even index, e.g. 0aFF gives {0x0A, 0xFF}. With
                    // an odd length the last Substring runs past the end and throws, and the
                    // exception is caught.
                    result = Enumerable.Range(0, hex.Length).Where(x => x % 2 == 0).Select(x => Convert.ToByte(hex.Substring(x, 2), 16)).ToArray();
                    success = true;
                }
                catch
                {
                    // do nothing
                }
            }

            // Any failure returns an empty array rather than null, so result.Length can always be
            // read.
            if (!success)
            {
                result = new byte[] { };
                success = false;
            }

            return success;
        }

        //-------------

        public static string FormatTimeSpan(TimeSpan timeSpan, int num_units = 0)
        {
            // num_units of 0 or less means no limit; otherwise at most that many nonzero units are
            // written, largest first. Example: 1 day 2 h 0 min 5 s 250 ms gives 1 d 2 h 5" 250 ms,
            // or just 1 d 2 h with num_units 2.
            int unit_num = 0;

            // Whole days come from TotalDays; the other parts are the components below a day.
            int days = (int)timeSpan.TotalDays;
            int hours = timeSpan.Hours;
            int minutes = timeSpan.Minutes;
            int seconds = timeSpan.Seconds;
            int milliseconds = timeSpan.Milliseconds;

            // Days are truncated toward zero and every part is made positive. The sign is written
            // once below, with no space after it: spaces go between units only.
            TimeSpan span = new TimeSpan(Math.Abs(days), Math.Abs(hours), Math.Abs(minutes), Math.Abs(seconds), Math.Abs(milliseconds));

            StringBuilder result = new StringBuilder();

            // Example: -90 seconds gives -1' 30".
            if (timeSpan.TotalDays < 0)
                result.Append("-");

            if ((span.Days > 0) && ((unit_num < num_units) || !(num_units > 0)))
            {
                result.Append(span.Days + " d");
                unit_num++;
            }

            if ((span.Hours > 0) && ((unit_num < num_units) || !(num_units > 0)))
            {
                if (unit_num > 0)
                    result.Append(" ");
                
                result.Append(span.Hours + " h");
                unit_num++;
            }

            if ((span.Minutes > 0) && ((unit_num < num_units) || !(num_units > 0)))
            {
                if (unit_num > 0)
                    result.Append(" ");
                
                result.Append(span.Minutes + "'");
                unit_num++;
            }

            // Seconds also appear when nothing has been written yet and there are no milliseconds.
            // So a zero span gives 0", while 500 ms alone gives 500 ms.
            if (((span.Seconds > 0) || ((unit_num == 0) && (span.Milliseconds == 0))) && ((unit_num < num_units) || !(num_units > 0)))
            {
                if (unit_num > 0)
                    result.Append(" ");

                result.Append(span.Seconds + "\"");
                unit_num++;
            }

            if ((span.Milliseconds > 0) && ((unit_num < num_units) || !(num_units > 0)))
            {
                if (unit_num > 0)
                    result.Append(" ");

                result.Append(span.Milliseconds + " ms");
                unit_num++;
            }

            return result.ToString();
        }

        //-------------

        public static string FormatFrequency(double freq_hz, uint num_decimals)
        {
            // num_decimals 2 builds {0:f2}, which is formatted through the shared provider.
            return string.Format(_frequency_format_provider, "{0:f" + num_decimals.ToString() + "}", freq_hz);
        }

        //------------------------------------------------------------------------

        // https://stackoverflow.com/questions/1344221/how-can-i-generate-random-alphanumeric-strings

        public static string GetRandomString(int length)
        {
            string result = string.Empty;

            if (length > 0)
            {
                // Each position is drawn independently from 26 uppercase letters and 10 digits. A
                // length of 0 or less gives an empty string.
                result = new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", length).Select(s => s[random.Next(s.Length)]).ToArray());
            }

            return result;
        }

        //-------------

        // https://stackoverflow.com/questions/31308969/how-to-check-whether-a-string-contains-only-printable-ascii

        public static bool IsAsciiAndLineBreaksOnly(string text)
        {
            // The range from space to tilde is printable ASCII, and only CR and LF are allowed
            // besides, so a tab fails. Null or empty gives false.
            Regex regex = new Regex(@"[^ -~\r\n]");

            return (!string.IsNullOrEmpty(text)) && (!regex.IsMatch(text));
        }

        //-------------

        public static string ReplaceNonAsciiPrintableChars(string text, string replacement)
        {
            // Each offending character is replaced on its own, e.g. a tab b with ? gives a?b.
            Regex regex = new Regex(@"[^ -~\r\n]");

            if ((text.Length > 0) && (regex.IsMatch(text)))
                text = regex.Replace(text, replacement);

            return text;
        }

        //-------------

        public static string ReplaceBetween(string strSource, string strStart, string strEnd, string strReplace)
        {
            // If the start marker is missing, or a non-empty end marker is missing from the text,
            // the result is an empty string, not the source.
            if ((strSource.Contains(strStart)) && ((strSource.Contains(strEnd)) || (strEnd == string.Empty)))
            {                
                int Start = strSource.IndexOf(strStart, 0) + strStart.Length;
                int End;
                string strNew;

                // An empty end marker replaces everything from the start marker onward, and a CRLF
                // is appended.
                if (strEnd == string.Empty)
                {
                    string part1 = strSource.Substring(0, Start - strStart.Length);
                    
                    strNew = part1 + strReplace + "\r\n";
                }
                else
                {
                    // The end marker is searched from just after the start marker, and both
                    // markers go along with the text between them: a[x]b with [, ] and Y gives
                    // aYb.
                    End = strSource.IndexOf(strEnd, Start);
                    // An end marker found only before the start marker counts as no markers.
                    if (End < 0)
                        return string.Empty;

                    int SecondHalfStart = End + strEnd.Length;
                    int SecondHalfEnd = strSource.Length;

                    string part1 = strSource.Substring(0, Start - strStart.Length);
                    string part2 = strSource.Substring(SecondHalfStart, SecondHalfEnd - SecondHalfStart);                                        

                    strNew = part1 + strReplace + part2;
                }
                    
                return strNew;
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
