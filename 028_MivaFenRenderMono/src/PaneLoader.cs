/*
 * One stored vertex: coordinates x and y, command bits i, and a link field next.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	class PaneLoader
	{
		internal int i;
		internal double x;
		internal double y;
	    internal PaneLoader next;

		internal PaneLoader(double x, double y, int i)
		{
			this.i = i;
			this.x = x;
			this.y = y;
		}
	}
}
