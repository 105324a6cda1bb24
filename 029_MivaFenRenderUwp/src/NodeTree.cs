/*
 * One flattened path point: its coordinates, an operation code, and a link to another point.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal class NodeTree
	{
		internal int operation;
		internal double x;
		internal double y;
		internal NodeTree next;

		internal NodeTree(double x, double y, int operation)
		{
			this.operation = operation;
			this.x = x;
			this.y = y;
		}
	}

}
