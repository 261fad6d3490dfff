/*
 * One geocoder hit: a range-checked point, its accuracy and optional source text.
 */
namespace DorreVik.Addresses.Resolution;
using DorreVik.Addresses.Geography;

public sealed record GeocodeCandidate(GeoPoint Point, GeocodeAccuracy Accuracy, string? Quality, string? Address, string? Kind);
