/*
 * How precisely a candidate's point matches, from Exact down to Area.
 */
namespace DorreVik.Addresses.Resolution;

public enum GeocodeAccuracy
{
    Unknown,
    Exact,
    Near,
    Street,
    Locality,
    Area
}
