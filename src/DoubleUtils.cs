using System;

namespace Utils;

public static class DoubleUtils
{
    /// <summary>
    /// Returns 0 when something went wrong
    /// </summary>
    /// <param name="value"></param>
    /// <param name="separatorDecimal">"." or ","</param>
    /// <returns></returns>
    public static double ConvertDoubleUseSeparator(string value, string separatorDecimal)
    {
        // Remove the incorrect thousands separator
        var cleanedValue = value.Replace(separatorDecimal == "." ? "," : ".", string.Empty);

        // Create a culture based on the provided separator
        var culture = separatorDecimal == "." ?
            new System.Globalization.CultureInfo("en-US") :
            new System.Globalization.CultureInfo("es-ES");

        // Convert to double
        double.TryParse(cleanedValue,
            System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite |
            System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowTrailingSign |
            System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowThousands |
            System.Globalization.NumberStyles.AllowCurrencySymbol,
            culture, out var result);

        // A failed parse leaves result at 0, which looks the same as a real "0".
        return result;
    }
}
