/*
 * Builds a fixed closed path from a bounds array read as x1, y1, x2, y2, with corners (x1,y1),
 * (x2,y1), (x2,y2), (x1,y2) in that order and the five operator codes 0, 1, 1, 1 and 5.
 */
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class AspectLayout : ExtensibleGraphicPath
	{
		internal AspectLayout(double[] bounds) : base(8)
		{
			this.points[0] = bounds[0];
			this.points[1] = bounds[1];
			this.points[2] = bounds[2];
			this.points[3] = bounds[1];
			this.points[4] = bounds[2];
			this.points[5] = bounds[3];
			this.points[6] = bounds[0];
			this.points[7] = bounds[3];
			this.pointsCount = this.points.Length;
			this.pointsStart = 0;
			this.operators[0] = 0;
			this.operators[1] = 1;
			this.operators[2] = 1;
			this.operators[3] = 1;
			this.operators[4] = 5;
			this.operatorsCount = 5;
			this.operatorsStart = 0;
		}

		internal override void SearchAspect()
		{
		}
	}
}
