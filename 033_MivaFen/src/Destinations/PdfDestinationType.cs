/*
 * Lists how a destination names its target: by page, by page number or by name.
 */
namespace MivaFen.Destinations
{
	public enum PdfDestinationType
	{
		PageDestination,
		PageNumberDestination,
		NamedDestination
	}
}
