/*
 * Holds a latitude and longitude as given, with no range check, unlike GeoPoint.
 */
namespace DorreVik.Addresses.Compatibility;

public sealed class CoordinateValues
{
    public CoordinateValues(double latitude, double longitude)
    {
        this.Latitude = latitude;
        this.Longitude = longitude;
    }

    public double Latitude { get; }

    public double Longitude { get; }
}
