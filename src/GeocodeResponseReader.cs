/*
 * Turns geocoder JSON responses from three sources into GeocodeResult values, each holding a
 * status, the parsed candidates, a source tag and the observation time. Each public reader gives
 * Read a selector for the item array and a per-item converter. Read does the parsing, the optional
 * meta.code check and the status aggregation. Field and Path return a default element for any
 * missing step, so converters see absent data as null text rather than exceptions.
 */
namespace DorreVik.Addresses.Geography.Sources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using DorreVik.Addresses.Resolution;
public sealed class GeocodeResponseReader
{
    public GeocodeResult ReadNominatim(string json, DateTimeOffset observedAt) => Read(json, "nominatim", observedAt, root => root, item => Candidate(Field(item, "lat"), Field(item, "lon"), GeocodeAccuracy.Unknown, Text(Field(item, "type"))));
    public GeocodeResult ReadYandex(string json, DateTimeOffset observedAt) => Read(json, "yandex", observedAt, root => Path(root, "response", "GeoObjectCollection", "featureMember"), item =>
    {
        // Yandex sends pos as one string of space-separated numbers, and anything other than
        // exactly two parts makes the item unreadable.
        var geo = Field(item, "GeoObject"); var pos = Text(Path(geo, "Point", "pos")); if (pos is null) return null; var parts = pos.Split(new[]{' '}, StringSplitOptions.RemoveEmptyEntries); if (parts.Length != 2) return null;
        var meta = Path(geo, "metaDataProperty", "GeocoderMetaData"); var precision = Text(Field(meta, "precision")); var kind = Text(Field(meta, "kind"));
        // Only house results are split by precision: house with exact gives Exact and house with
        // near gives Near. A house with any other precision, or any kind not listed, falls to
        // Unknown.
        var accuracy = kind == "house" && precision == "exact" ? GeocodeAccuracy.Exact : kind == "house" && precision == "near" ? GeocodeAccuracy.Near : kind == "street" ? GeocodeAccuracy.Street : kind == "locality" ? GeocodeAccuracy.Locality : kind == "province" ? GeocodeAccuracy.Area : GeocodeAccuracy.Unknown;
        // pos holds longitude first, so "37.6 55.7" becomes latitude 55.7 and longitude 37.6.
        return Point(parts[1], parts[0], accuracy, precision, kind);
    });
    public GeocodeResult ReadTwoGis(string json, DateTimeOffset observedAt) => Read(json, "two-gis", observedAt, root => Path(root, "result", "items"), item => Candidate(Path(item, "point", "lat"), Path(item, "point", "lon"), GeocodeAccuracy.Unknown, Text(Field(item, "type"))), inspectStatus:true);
    private static GeocodeResult Read(string json, string source, DateTimeOffset at, Func<JsonElement,JsonElement> selectItems, Func<JsonElement,GeocodeCandidate?> readCandidate, bool inspectStatus=false)
    {
        // A missing or non-integer meta.code counts as Invalid. Any code other than 200 returns no
        // candidates: 404 maps to NotFound, 429 to RateLimited, 401 and 403 to Unauthorized, any
        // other code below 500 to Invalid, and 500 or above to Unavailable.
        try { using var document = JsonDocument.Parse(json); var root=document.RootElement; if(inspectStatus){var code=Path(root,"meta","code"); if(code.ValueKind!=JsonValueKind.Number||!code.TryGetInt32(out var value))return Empty(CatalogStatus.Invalid,source,at); if(value!=200)return Empty(value==404?CatalogStatus.NotFound:value==429?CatalogStatus.RateLimited:value is 401 or 403?CatalogStatus.Unauthorized:value<500?CatalogStatus.Invalid:CatalogStatus.Unavailable,source,at);}
            // One unreadable item does not discard the rest: one valid item plus one null gives
            // Partial with one candidate. All null gives Invalid, an empty array gives NotFound,
            // and all readable gives Exact.
            var items=selectItems(root); if(items.ValueKind!=JsonValueKind.Array)return Empty(CatalogStatus.Invalid,source,at); var found=new List<GeocodeCandidate>(); var invalid=false; foreach(var item in items.EnumerateArray()){var candidate=readCandidate(item);if(candidate is null)invalid=true;else found.Add(candidate);} return new GeocodeResult(invalid?found.Count==0?CatalogStatus.Invalid:CatalogStatus.Partial:found.Count==0?CatalogStatus.NotFound:CatalogStatus.Exact,found,source,at);
        } catch(JsonException){return Empty(CatalogStatus.Invalid,source,at);} catch(ArgumentNullException){return Empty(CatalogStatus.Invalid,source,at);}
    }
    private static GeocodeResult Empty(CatalogStatus status,string source,DateTimeOffset at) => new(status,Array.Empty<GeocodeCandidate>(),source,at);
    /// <summary>
    /// Yields a default (Undefined) element when the value is not an object or lacks the property,
    /// and Path carries that through every later step.
    /// </summary>
    private static JsonElement Field(JsonElement value,string name)=>value.ValueKind==JsonValueKind.Object&&value.TryGetProperty(name,out var property)?property:default;
    private static JsonElement Path(JsonElement value,params string[] names){foreach(var name in names)value=Field(value,name);return value;}
    private static string? Text(JsonElement value)=>value.ValueKind==JsonValueKind.String?value.GetString():null;
    /// <summary>
    /// Accepts coordinates sent either as JSON numbers or as strings.
    /// </summary>
    private static string? NumberText(JsonElement value)=>value.ValueKind==JsonValueKind.Number?value.GetRawText():Text(value);
    private static GeocodeCandidate? Candidate(JsonElement latitude,JsonElement longitude,GeocodeAccuracy accuracy,string? quality)=>Point(NumberText(latitude),NumberText(longitude),accuracy,quality);
    /// <summary>
    /// The candidate is null if either coordinate fails to parse under the invariant culture, or if
    /// building the point throws ArgumentOutOfRangeException. Read counts a null candidate as
    /// invalid.
    /// </summary>
    private static GeocodeCandidate? Point(string? latitude,string? longitude,GeocodeAccuracy accuracy,string? quality,string? kind=null){if(!double.TryParse(latitude,NumberStyles.Float,CultureInfo.InvariantCulture,out var lat)||!double.TryParse(longitude,NumberStyles.Float,CultureInfo.InvariantCulture,out var lon))return null;try{return new GeocodeCandidate(new GeoPoint(lat,lon),accuracy,quality,null,kind);}catch(ArgumentOutOfRangeException){return null;}}
}
