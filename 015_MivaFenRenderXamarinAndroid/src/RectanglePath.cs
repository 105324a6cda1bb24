/*
 * Builds a closed four-corner path from a four-entry rectangle array, using indices 0 and 2 as x
 * values and indices 1 and 3 as y values.
 */
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Xamarin.Android {
	internal class RectanglePath : ExtensibleGraphicPath {
		internal RectanglePath (double[] rect) : base (8)
		{
			// The corners go in order (r0,r1), (r2,r1), (r2,r3), (r0,r3), so {0,0,10,5} gives
			// (0,0), (10,0), (10,5), (0,5). The array needs at least four entries.
			this.points [0] = rect [0];
			this.points [1] = rect [1];
			this.points [2] = rect [2];
			this.points [3] = rect [1];
			this.points [4] = rect [2];
			this.points [5] = rect [3];
			this.points [6] = rect [0];
			this.points [7] = rect [3];
			// All eight doubles are used, which is four points.
			this.pointsCount = this.points.Length;
			this.pointsStart = 0;
			this.operators [0] = 0;
			this.operators [1] = 1;
			this.operators [2] = 1;
			this.operators [3] = 1;
			this.operators [4] = 5;
			this.operatorsCount = 5;
			this.operatorsStart = 0;
		}
		internal override void PrintDockingPane ()
		{
		}
	}
}
