/*
 * Destination by page, page number or name, valued 0 to 2.
 */
namespace MivaFen.Destinations
{
public enum PdfDestinationType
{
PageDestination,
PageNumberDestination,
NamedDestination,
}
}
