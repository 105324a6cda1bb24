/*
 * Builds a closed rectangle path from a bounds array read as x0, y0, x1, y1: four corner points
 * followed by one move, three lines and a close.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ActionType : ExtensibleGraphicPath
	{
		private const int MoveToOperator = 0;

		private const int LineToOperator = 1;

		private const int CloseOperator = 5;

		internal ActionType(double[] bounds)
			: base(8)
		{
			// Corner order starts at (x0,y0) and goes round the box, so bounds {0,0,4,2} gives
			// (0,0), (4,0), (4,2), (0,2).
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

			this.operators[0] = MoveToOperator;
			this.operators[1] = LineToOperator;
			this.operators[2] = LineToOperator;
			this.operators[3] = LineToOperator;
			this.operators[4] = CloseOperator;
			this.operatorsCount = 5;
			this.operatorsStart = 0;
		}

		internal override void CleanEditor()
		{
		}
	}
}
