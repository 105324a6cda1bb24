/*
 * Extends the SymbolService point with an int value and a link to a following AssemblySet.
 */
namespace MivaFen.Render.Mono;

internal class AssemblySet : SymbolService
{
	internal int nextWrapper;

	internal AssemblySet queryHandle;

	internal AssemblySet(double x, double y, int command)
		: base(x, y)
	{
		nextWrapper = command;
	}
}
