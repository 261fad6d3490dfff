/*
 * Checks LegacyGeocodeResponseReader, which returns only the first point of a reply, or null when
 * it cannot read one. The tests show it accepts string or numeric coordinates, matches property
 * names ignoring case, reads a missing latitude as zero and parses Yandex pos in a supplied
 * culture.
 */
namespace DorreVik.Addresses.Tests;
using System;
using System.Globalization;
using DorreVik.Addresses.Geography.Sources;
using Xunit;

public sealed class LegacyGeocodeResponseReaderTests
{
    private readonly LegacyGeocodeResponseReader _reader = new LegacyGeocodeResponseReader();

    private static string Yandex(string pos) =>
        "{\"response\":{\"GeoObjectCollection\":{\"featureMember\":[{\"GeoObject\":{\"Point\":{\"pos\":\"" + pos + "\"}}}]}}}";

    [Fact]
    public void ReadFirstNominatim_ReadsFirstItem()
    {
        // A numeric lon is accepted; the second item is never read.
        var point = this._reader.ReadFirstNominatim("[{\"lat\":\"55.75\",\"lon\":37.62},{\"lat\":\"1\",\"lon\":\"2\"}]");
        Assert.NotNull(point);
        Assert.Equal((55.75, 37.62), (point.Latitude, point.Longitude));
    }

    [Fact]
    public void ReadFirstYandex_ReadsLongitudeFirstInCulture()
    {
        // de-DE uses a comma decimal separator, so "37,6 55,7" reads as longitude 37.6, latitude
        // 55.7.
        var point = this._reader.ReadFirstYandex(Yandex("37,6 55,7"), new CultureInfo("de-DE"));
        Assert.NotNull(point);
        Assert.Equal((55.7, 37.6), (point.Latitude, point.Longitude));
    }

    [Fact]
    public void ReadFirstNominatim_MatchesNamesIgnoringCaseAndReadsMissingAsZero()
    {
        // "1,037.5" reads as 1037.5 with thousands grouping, the first case-variant lon key is
        // used, and the absent lat becomes 0.
        var point = this._reader.ReadFirstNominatim("[{\"LON\":\"1,037.5\",\"Lon\":\"9\"}]");
        Assert.NotNull(point);
        Assert.Equal((0, 1037.5), (point.Latitude, point.Longitude));
    }

    [Theory]
    [InlineData("{}")]
    [InlineData("[{\"lat\":\"x\"}]")]
    [InlineData("[{\"lat\":true}]")]
    [InlineData("not json")]
    public void ReadFirstNominatim_BadReplyGivesNull(string json)
    {
        Assert.Null(this._reader.ReadFirstNominatim(json));
    }

    [Theory]
    [InlineData("37.6 x")]
    [InlineData("37.6")]
    public void ReadFirstYandex_BadPosGivesNull(string pos)
    {
        Assert.Null(this._reader.ReadFirstYandex(Yandex(pos), CultureInfo.InvariantCulture));
    }

    [Fact]
    public void ReadFirstYandex_NullCultureThrows()
    {
        // A null culture throws ArgumentNullException rather than giving null.
        Assert.Throws<ArgumentNullException>(() => this._reader.ReadFirstYandex(Yandex("37.6 55.7"), null!));
    }
}
