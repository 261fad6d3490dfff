/*
 * Outcome of a lookup; GeocodeResult carries one as its Status.
 */
namespace DorreVik.Addresses.Resolution;

public enum CatalogStatus
{
    Exact,
    Partial,
    NotFound,
    Invalid,
    RateLimited,
    Unauthorized,
    Unavailable
}
