namespace DorreVik.Addresses.Geography;
using System;

public sealed class GeoPoint
{
    public GeoPoint(double latitude, double longitude)
    {
        // Written as "not within" so that NaN is out of range too.
        if (!(latitude >= -90 && latitude <= 90)) throw new ArgumentOutOfRangeException(nameof(latitude));
        if (!(longitude >= -180 && longitude <= 180)) throw new ArgumentOutOfRangeException(nameof(longitude));
        this.Latitude = latitude;
        this.Longitude = longitude;
    }

    public double Latitude { get; }

    public double Longitude { get; }
}
