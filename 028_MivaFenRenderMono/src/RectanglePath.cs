/*
 * Builds a fixed rectangle path from {x1, y1, x2, y2}: eight coordinates for the four corners and
 * a move-to, three line-tos and a close-path.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    internal class RectanglePath : ExtensibleGraphicPath
	{
		/// <summary>
		/// base(8) sizes both arrays to exactly eight slots; five operator slots are used.
		/// </summary>
		internal RectanglePath(double[] rectangle) : base(8)
		{
			this.points[0] = rectangle[0]; // x1
			this.points[1] = rectangle[1]; // y1
			this.points[2] = rectangle[2]; // x2
			this.points[3] = rectangle[1]; // y1
			this.points[4] = rectangle[2]; // x2
			this.points[5] = rectangle[3]; // y2
			this.points[6] = rectangle[0]; // x1
			this.points[7] = rectangle[3]; // y2
			this.pointsCount = this.points.Length;
			this.pointsStart = 0;

			this.operators[0] = 0; // moveTo
			this.operators[1] = 1; // lineTo
			this.operators[2] = 1; // lineTo
			this.operators[3] = 1; // lineTo
			this.operators[4] = CLOSE_PATH;
			this.operatorsCount = 5;
			this.operatorsStart = 0;
		}

		/// <summary>
		/// Left empty so that a later close call adds nothing after the built-in CLOSE_PATH.
		/// </summary>
		internal override void ClosePath()
		{
		}
	}
}
