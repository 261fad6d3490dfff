namespace DorreVik.Addresses.Compatibility;
using System;
using System.Globalization;

public sealed class PermissiveCoordinateParser
{
    /// <summary>
    /// Reads white-space separated longitude then latitude in the given culture. A number that does
    /// not parse throws ArgumentException; a missing latitude throws IndexOutOfRangeException.
    /// </summary>
    public CoordinateValues ParseLongitudeLatitude(string text, CultureInfo culture)
    {
        var parts = text.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries);
        var longitude = Number(parts[0], culture);
        var latitude = Number(parts[1], culture);
        return new CoordinateValues(latitude, longitude);
    }

    private static double Number(string text, CultureInfo culture)
    {
        if (!double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, culture, out var value))
            throw new ArgumentException("Not a number: " + text, nameof(text));
        return value;
    }
}
