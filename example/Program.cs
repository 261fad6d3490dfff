/*
 * Reads a geocoder reply file named on the command line, passes its text to the
 * GeocodeResponseReader method picked by the source argument, and prints the resulting status
 * followed by one line per candidate.
 */
using System;
using System.Globalization;
using System.IO;
using DorreVik.Addresses.Geography.Sources;

// Reads one geocoder reply file and prints what GeocodeResponseReader makes of it.
if (args.Length != 2)
{
    Console.Error.WriteLine("usage: <nominatim|yandex|two-gis> <reply.json>");
    // Exit code 2 marks wrong usage; 0 is returned after printing.
    return 2;
}
var reader = new GeocodeResponseReader();
var json = File.ReadAllText(args[1]);
// An unrecognised source name throws from the default arm, so nothing is printed.
var result = args[0] switch
{
    "nominatim" => reader.ReadNominatim(json, DateTimeOffset.Now),
    "yandex" => reader.ReadYandex(json, DateTimeOffset.Now),
    "two-gis" => reader.ReadTwoGis(json, DateTimeOffset.Now),
    _ => throw new ArgumentException("unknown source: " + args[0])
};
Console.WriteLine(result.Status);
// Invariant culture keeps the decimal separator a dot whatever the machine locale.
foreach (var candidate in result.Candidates)
    Console.WriteLine(string.Join(" ", candidate.Point.Latitude.ToString(CultureInfo.InvariantCulture), candidate.Point.Longitude.ToString(CultureInfo.InvariantCulture), candidate.Accuracy, candidate.Quality, candidate.Kind));
return 0;
