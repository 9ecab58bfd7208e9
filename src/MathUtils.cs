using System.Collections.Generic;
using System.Globalization;

namespace Utils {
    public class MathUtils {
        public MathUtils() {}

        /// <summary>
        /// Least-squares fit. Returns false when there are no points or all x values are equal. For
        /// example, (0,1) and (2,5) give slope 2 and y_0 1.
        /// </summary>
        public static bool CalculateLinearRegression(List<System.Tuple<int, int>> points, out double y_0, out double slope) {
            double x_average = 0.0;
            double y_average = 0.0;
            double xArea = 0.0;
            double dotProductArea = 0.0;
            bool real_fit = false;
            y_0 = 0.0;
            slope = 0.0;

            if (points.Count > 0) {

                int index = 0;
                for (; index < points.Count; ++index) {
                    x_average += points[index].Item1;
                    y_average += points[index].Item2;
                }
                x_average /= points.Count;
                y_average /= points.Count;

                index = 0;
                for (; index < points.Count; ++index) {
                    dotProductArea += (points[index].Item1 - x_average) * (points[index].Item2 - y_average);
                    xArea += (points[index].Item1 - x_average) * (points[index].Item1 - x_average);
                }

                if (xArea != 0) {
                    /* slope = dot  product/ squared distance     */
                    slope = dotProductArea / xArea;

                    /* y-intercept = ymean - slope * xmean  */
                    y_0 = y_average - slope * x_average;
                    real_fit = true;
                }
            }
            return real_fit;
        }

        public static bool DoublesMatch(double a, double b, uint up_to_decimal) {
            return DoublesMatchToDecimalTruncated(a, b, (int) up_to_decimal);
        }

        // Make double comparisons. They suck. By truncating, which is not the same
        // thing as rounding
        public static bool DoublesMatchToDecimalTruncated(double number1, double number2, int decimal_num) {
            bool result = false;

            // Numbers of different signs never match
            if (number1 * number2 < 0) {
                return result;
            }

            // A negative decimal_num compares digits to the left of the point. For example, -2
            // compares hundreds, so 1234 and 1299 match.
            if (decimal_num < 0) {
                // Negative decimal numbers means compare the significant decimal values
                // That is, truncate up to that bit
                decimal_num *= -1;
                double factor = System.Math.Pow(10, decimal_num);
                result = DoublesMatchToDecimalTruncated(number1 / factor, number2 / factor, 0);
                return result;
            }

            if (decimal_num == 0) {
                number1 = System.Math.Truncate(number1);
                number2 = System.Math.Truncate(number2);
            }

            // After scaling, the numbers match when they differ by less than one unit of the last
            // compared digit. For example, 1.23 and 1.239 at decimal_num 2 give 0.9, so they
            // match.
            double difference = System.Math.Abs(number1 - number2);
            difference *= System.Math.Pow(10, decimal_num);

            // Truncation is unreliable with floating point error,
            // so instead of doing the truncation, we need this
            difference = System.Math.Round(difference, 9);

            result = (difference < 1.0);
            return result;
        }

        public static bool DoublesMatchToDecimalRounded(double number1, double number2, int decimal_num) {
            bool result = false;

            // Numbers of different signs never match
            if (number1 * number2 < 0) {
                return result;
            }

            if (decimal_num < 0) {
                // Negative decimal numbers means compare the significant decimal values
                // That is, round up to that digit
                decimal_num *= -1;
                double factor = System.Math.Pow(10, decimal_num);
                result = DoublesMatchToDecimalRounded(number1 / factor, number2 / factor, 0);
                return result;
            }

            // Rounds both values first, then compares them with the truncating rule at the same
            // precision.
            number1 = System.Math.Round(number1, decimal_num);
            number2 = System.Math.Round(number2, decimal_num);

            result = DoublesMatchToDecimalTruncated(number1, number2, decimal_num);

            return result;
        }

        public static double RoundDown(double number, int decimalPlaces) {
            // Rounding to 9 places absorbs the binary error of the scaling. For example, 2.3 times
            // 100 gives 229.99999999999997, which would floor to 229.
            return System.Math.Floor(System.Math.Round(number * System.Math.Pow(10, decimalPlaces), 9)) / System.Math.Pow(10, decimalPlaces);
        }

        public static double RoundUp(double number, int decimalPlaces) {
            return System.Math.Ceiling(System.Math.Round(number * System.Math.Pow(10, decimalPlaces), 9)) / System.Math.Pow(10, decimalPlaces);
        }

        public static bool DoubleGet(object value, out double result) {
            bool success = false;
            result = 0.0;

            // Only strings are parsed. Any other type returns false with result 0.
            if (value is string) {
                success = DoubleGetInvariant((string) value, out result);
            }

            return success;
        }

        public static bool DoubleGetInvariant(string value, out double result) {
            bool success = false;
            result = 0.0;
            // NumberStyles.Any accepts thousands separators, currency symbols and parentheses.
            success = double.TryParse(
                value,
                NumberStyles.Any,
                CultureInfo.InvariantCulture,
                out result
            );
            return success;
        }

        public static bool GetInt(object value, out int result) {
            result = 0;
            bool success = false;

            if (value is string) {
                string value_string = value as string;

                bool parseSuccess = int.TryParse(
                    value_string,
                    NumberStyles.Any,
                    CultureInfo.InvariantCulture,
                    out result
                );
                if (
                    string.IsNullOrEmpty(value_string)
                    || !parseSuccess
                ) {
                    result = 0;
                }
                else {
                    success = true;
                }
            }

            return success;
        }

        // Given a range and the number of points within one decade, obtain a
        // list of points that starts at the range minimum rounded down, ends
        // at the range maximum, and in between holds points spaced evenly
        // within each decade that lies below the range maximum.
        public static List<float> ExtractPointDecadeFloat(
            float range_min,
            float range_max,
            int numPointsBetweenDecades
        ) {
            List<double> doubles = ExtractPointDecadeDouble(
                range_min,
                range_max,
                numPointsBetweenDecades
            );
            List<float> to_return = doubles.ConvertAll<float>(delegate(double x) { return (float) x; });
            return to_return;
        }

        /// <summary>
        /// Expects range_min &gt; 0, because Log10 of zero or a negative gives infinities or NaN.
        /// The first entry is range_min floored, and the last is range_max. For example, 1 to 20
        /// with 2 points gives 1, 5.5, 10, 55 trimmed to 20, which is 1, 5.5, 10, 20.
        /// </summary>
        public static List<double> ExtractPointDecadeDouble(
            double range_min,
            double range_max,
            int numPointsBetweenDecades
        ) {
            // Rounding to 3 places keeps an exact decade like 1000 from producing a log just above
            // 3.
            double lowLog  = System.Math.Round(System.Math.Log10(range_min), 3);
            double HighLog = System.Math.Round(System.Math.Log10(range_max), 3);

            int indexLow   = (int) System.Math.Floor(lowLog);
            int indexHigh  = (int) System.Math.Ceiling(HighLog);

            List<double> retList = new();

            // Round down to the nearest integer, such that it
            // is a starter for all these reading points.
            retList.Add((int) System.Math.Floor(range_min));

            for (int i = indexLow; i <= indexHigh; ++i) {
                double increment =
                    (System.Math.Pow(10, i + 1) - System.Math.Pow(10, i)) / numPointsBetweenDecades;
                // Each decade is split into equal steps, and the decade's own start is excluded.
                // Division by zero when numPointsBetweenDecades is 0 gives infinity, so only the
                // end points are added.
                for (int j = 1; j <= numPointsBetweenDecades; ++j) {
                    double value = System.Math.Pow(10, i) + increment * j;

                    if (value >= range_max) {
                        break;
                    }

                    if (value <= range_min) {
                        continue;
                    }

                    retList.Add(value);
                }
            }

            retList.Add(range_max);

            return retList;
        }
    }
}
