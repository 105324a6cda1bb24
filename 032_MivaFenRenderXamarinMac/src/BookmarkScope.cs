/*
 * Builds a closed path with four corners from a rectangle array, and does nothing when
 * ToggleDockingPane is called.
 */
using System.Runtime.CompilerServices;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class BookmarkScope : ExtensibleGraphicPath
	{
		internal BookmarkScope(double[] rect)
			: base(8)
		{
			// rect is read as x1, y1, x2, y2, giving corners (x1,y1), (x2,y1), (x2,y2), (x1,y2),
			// followed by five operator codes.
			this.points[0] = rect[0];
			this.points[1] = rect[1];
			this.points[2] = rect[2];
			this.points[3] = rect[1];
			this.points[4] = rect[2];
			this.points[5] = rect[3];
			this.points[6] = rect[0];
			this.points[7] = rect[3];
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

		internal override void ToggleDockingPane()
		{
		}
	}
}
