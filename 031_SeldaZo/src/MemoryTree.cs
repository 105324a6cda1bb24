/*
 * Builds a closed four-corner path from a bounds array read as x1, y1, x2, y2. The corners are
 * (x1,y1), (x2,y1), (x2,y2), (x1,y2), in that order, tagged with five operator codes.
 * SelectOptions is overridden to do nothing.
 */
using MivaFen.Rendering.Core;
namespace SeldaZo;
internal class MemoryTree : ExtensibleGraphicPath
{
	internal MemoryTree(double[] lastPropStore)
		: base(8)
	{
		points[0] = lastPropStore[0];
		points[1] = lastPropStore[1];
		points[2] = lastPropStore[2];
		points[3] = lastPropStore[1];
		points[4] = lastPropStore[2];
		points[5] = lastPropStore[3];
		points[6] = lastPropStore[0];
		points[7] = lastPropStore[3];
		pointsCount = points.Length;
		pointsStart = 0;
		operators[0] = 0;
		operators[1] = 1;
		operators[2] = 1;
		operators[3] = 1;
		operators[4] = 5;
		operatorsCount = 5;
		operatorsStart = 0;
	}

	internal override void SelectOptions()
	{
	}
}
