/*
 * Checks how GeocodeResponseReader turns raw Nominatim, Yandex and two-gis reply text into a
 * GeocodeResult: which status is chosen, which candidates survive, and how each source's fields
 * land in point, accuracy, quality and kind. Every call passes the fixed instant At.
 */
namespace DorreVik.Addresses.Tests;
using System;
using DorreVik.Addresses.Geography.Sources;
using DorreVik.Addresses.Resolution;
using Xunit;

public sealed class GeocodeResponseReaderTests
{
    /// <summary>
    /// A fixed UTC instant, so ObservedAt can be asserted by equality.
    /// </summary>
    private static readonly DateTimeOffset At = new DateTimeOffset(2026, 12, 13, 12, 0, 0, TimeSpan.Zero);
    private readonly GeocodeResponseReader _reader = new GeocodeResponseReader();

    private static string Yandex(string pos, string kind, string precision) =>
        "{\"response\":{\"GeoObjectCollection\":{\"featureMember\":[{\"GeoObject\":{\"metaDataProperty\":{\"GeocoderMetaData\":{\"kind\":\"" + kind +
        "\",\"precision\":\"" + precision + "\"}},\"Point\":{\"pos\":\"" + pos + "\"}}}]}}}";

    [Fact]
    public void ReadNominatim_ReadsItems()
    {
        // Coordinates arrive as JSON strings; type becomes Quality while Accuracy stays Unknown.
        var result = this._reader.ReadNominatim("[{\"lat\":\"55.75\",\"lon\":\"37.62\",\"type\":\"house\"}]", At);
        Assert.Equal(CatalogStatus.Exact, result.Status);
        Assert.Equal("nominatim", result.Source);
        Assert.Equal(At, result.ObservedAt);
        var candidate = Assert.Single(result.Candidates);
        Assert.Equal((55.75, 37.62), (candidate.Point.Latitude, candidate.Point.Longitude));
        Assert.Equal((GeocodeAccuracy.Unknown, "house"), (candidate.Accuracy, candidate.Quality));
    }

    [Fact]
    public void ReadYandex_SwapsPosAndKeepsKind()
    {
        // Yandex pos lists longitude first, so "37.6 55.7" gives latitude 55.7, longitude 37.6.
        var result = this._reader.ReadYandex(Yandex("37.6 55.7", "house", "exact"), At);
        Assert.Equal(CatalogStatus.Exact, result.Status);
        var candidate = Assert.Single(result.Candidates);
        Assert.Equal((55.7, 37.6), (candidate.Point.Latitude, candidate.Point.Longitude));
        Assert.Equal((GeocodeAccuracy.Exact, "exact", "house"), (candidate.Accuracy, candidate.Quality, candidate.Kind));
    }

    [Fact]
    public void ReadTwoGis_ReadsNumericPoints()
    {
        // Here lat and lon are JSON numbers, and meta code 200 yields Exact.
        var result = this._reader.ReadTwoGis("{\"meta\":{\"code\":200},\"result\":{\"items\":[{\"type\":\"building\",\"point\":{\"lat\":55.75,\"lon\":37.62}}]}}", At);
        Assert.Equal((CatalogStatus.Exact, "two-gis"), (result.Status, result.Source));
        var candidate = Assert.Single(result.Candidates);
        Assert.Equal((55.75, 37.62, "building"), (candidate.Point.Latitude, candidate.Point.Longitude, candidate.Quality));
    }

    /// <summary>
    /// Any code but numeric 200 drops the valid item: a missing code or string "200" is Invalid,
    /// others map to their statuses.
    /// </summary>
    [Theory]
    [InlineData("{}", CatalogStatus.Invalid)]
    [InlineData("{\"code\":\"200\"}", CatalogStatus.Invalid)]
    [InlineData("{\"code\":404}", CatalogStatus.NotFound)]
    [InlineData("{\"code\":429}", CatalogStatus.RateLimited)]
    [InlineData("{\"code\":401}", CatalogStatus.Unauthorized)]
    [InlineData("{\"code\":400}", CatalogStatus.Invalid)]
    [InlineData("{\"code\":503}", CatalogStatus.Unavailable)]
    public void ReadTwoGis_MapsMetaCode(string meta, CatalogStatus expected)
    {
        var result = this._reader.ReadTwoGis("{\"meta\":" + meta + ",\"result\":{\"items\":[{\"point\":{\"lat\":1,\"lon\":2}}]}}", At);
        Assert.Equal(expected, result.Status);
        Assert.Empty(result.Candidates);
    }

    /// <summary>
    /// None kept from an empty array is NotFound, none from items is Invalid, some kept is Partial:
    /// latitude 95 falls outside GeoPoint's range. Objects, non-JSON and null are Invalid.
    /// </summary>
    [Theory]
    [InlineData("[]", CatalogStatus.NotFound, 0)]
    [InlineData("[{\"lat\":\"x\",\"lon\":\"2\"}]", CatalogStatus.Invalid, 0)]
    [InlineData("[{\"lat\":\"1\",\"lon\":\"2\"},{\"lat\":\"95\",\"lon\":\"2\"}]", CatalogStatus.Partial, 1)]
    [InlineData("{\"lat\":\"1\",\"lon\":\"2\"}", CatalogStatus.Invalid, 0)]
    [InlineData("not json", CatalogStatus.Invalid, 0)]
    [InlineData(null, CatalogStatus.Invalid, 0)]
    public void ReadNominatim_StatusFollowsItems(string? json, CatalogStatus expected, int count)
    {
        var result = this._reader.ReadNominatim(json!, At);
        Assert.Equal((expected, count), (result.Status, result.Candidates.Count));
    }

    /// <summary>
    /// A house needs exact or near precision, else Unknown; street, locality and province map by
    /// kind; hydro stays Unknown.
    /// </summary>
    [Theory]
    [InlineData("house", "near", GeocodeAccuracy.Near)]
    [InlineData("house", "other", GeocodeAccuracy.Unknown)]
    [InlineData("street", "exact", GeocodeAccuracy.Street)]
    [InlineData("locality", "other", GeocodeAccuracy.Locality)]
    [InlineData("province", "other", GeocodeAccuracy.Area)]
    [InlineData("hydro", "exact", GeocodeAccuracy.Unknown)]
    public void ReadYandex_MapsKindAndPrecision(string kind, string precision, GeocodeAccuracy expected)
    {
        Assert.Equal(expected, Assert.Single(this._reader.ReadYandex(Yandex("37.6 55.7", kind, precision), At).Candidates).Accuracy);
    }

    [Fact]
    public void ReadYandex_OneNumberPosIsInvalid()
    {
        // One number cannot give both coordinates, so the reply is Invalid.
        Assert.Equal(CatalogStatus.Invalid, this._reader.ReadYandex(Yandex("37.6", "house", "exact"), At).Status);
    }
}
