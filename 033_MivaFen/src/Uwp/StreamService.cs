/*
 * Immutable pair of a uint and a PaneSet, set once in the constructor and exposed read-only.
 */
namespace MivaFen.Uwp;

internal class StreamService
{
	private uint nameMap;

	private PaneSet currentHandler;

	internal uint ShowDirectory => nameMap;

	internal PaneSet CleanSymbol => currentHandler;

	internal StreamService(uint nameMap, PaneSet currentHandler)
	{
		this.nameMap = nameMap;
		this.currentHandler = currentHandler;
	}
}
