/*
 * Holds one pooled point: its coordinates, a flags word, and the link to the next node in an
 * ActionStream chain.
 */
namespace MivaFen.Inspector
{
	internal class SelectionResolver
	{
		internal int lineAvailable;

		internal double managerInitialized;

		internal double activeMessage;

		internal SelectionResolver lastPropStore;

		internal SelectionResolver(double x, double y, int flags)
		{
			lineAvailable = flags;
			managerInitialized = x;
			activeMessage = y;
		}
	}
}
