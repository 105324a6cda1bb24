/*
 * An AspectInvoker point extended with a command and a link to the next node; DockingPaneSite uses
 * it as a list entry.
 */
namespace SeldaZo
{
	internal class IconScope : AspectInvoker
	{
		internal int activeValues;

		internal IconScope parentNames;

		internal IconScope(double x, double y, int command) : base(x, y)
		{
			activeValues = command;
		}
	}
}
