/*
 * Reads only the first coordinate pair from a Nominatim or Yandex JSON response and returns null
 * instead of throwing for malformed input. Property lookups ignore case. Nominatim values are
 * parsed as JSON numbers or invariant-culture strings, while Yandex pos text goes to
 * PermissiveCoordinateParser with the caller's culture.
 */
namespace DorreVik.Addresses.Geography.Sources;
using System;
using System.Globalization;
using System.Text.Json;
using DorreVik.Addresses.Compatibility;

public sealed class LegacyGeocodeResponseReader
{
    private readonly PermissiveCoordinateParser _coordinates = new PermissiveCoordinateParser();

    public CoordinateValues? ReadFirstNominatim(string json)
    {
        try
        {
            using var document = JsonDocument.Parse(json);
            var root = document.RootElement;

            // A non-array root or an empty array gives null, and items after the first are never
            // read.
            if (root.ValueKind != JsonValueKind.Array || root.GetArrayLength() == 0) return null;
            var first = root[0];
            if (first.ValueKind != JsonValueKind.Object) return null;
            // A missing lat or lon yields 0 from Number rather than null, so an object with
            // neither field still returns (0, 0).
            var lat = Number(Field(first, "lat"));
            var lon = Number(Field(first, "lon"));
            return new CoordinateValues(lat, lon);
        }
        catch (JsonException) { return null; }
        catch (ArgumentException) { return null; }
        catch (FormatException) { return null; }
        catch (OverflowException) { return null; }
    }

    public CoordinateValues? ReadFirstYandex(string json, CultureInfo culture)
    {
        // This check sits outside the try, so a null culture throws instead of becoming null like
        // the other failures.
        if (culture == null) throw new ArgumentNullException(nameof(culture));
        try
        {
            using var document = JsonDocument.Parse(json);
            var members = Field(Field(Field(document.RootElement, "response"), "GeoObjectCollection"), "featureMember");
            if (members.ValueKind != JsonValueKind.Array || members.GetArrayLength() == 0) return null;
            var pos = Field(Field(Field(members[0], "GeoObject"), "Point"), "pos");
            if (pos.ValueKind != JsonValueKind.String) return null;
            var value = pos.GetString();
            return value == null ? null : this._coordinates.ParseLongitudeLatitude(value, culture);
        }
        catch (JsonException) { return null; }
        catch (ArgumentException) { return null; }
        catch (IndexOutOfRangeException) { return null; }
    }

    private static JsonElement Field(JsonElement value, string name)
    {
        // Returns the first property whose name matches ignoring case, so "LAT" also matches lat.
        if (value.ValueKind == JsonValueKind.Object)
            foreach (var property in value.EnumerateObject())
                if (string.Equals(name, property.Name, StringComparison.OrdinalIgnoreCase)) return property.Value;
        return default;
    }

    private static double Number(JsonElement value)
    {
        if (value.ValueKind == JsonValueKind.Undefined) return 0;
        if (value.ValueKind == JsonValueKind.Number) return value.GetDouble();
        if (value.ValueKind == JsonValueKind.String)
            return double.Parse(value.GetString() ?? "", NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
        // Booleans, objects, arrays and JSON null end up here and make the caller return null.
        throw new FormatException();
    }
}
