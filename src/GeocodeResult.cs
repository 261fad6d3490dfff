/*
 * A lookup's status and candidates, with the producing source and observation time.
 */
namespace DorreVik.Addresses.Resolution;
using System;
using System.Collections.Generic;

public sealed record GeocodeResult(CatalogStatus Status, IReadOnlyList<GeocodeCandidate> Candidates, string Source, DateTimeOffset ObservedAt);
