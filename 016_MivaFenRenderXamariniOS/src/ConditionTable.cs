using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Closed rectangle path built from bounds laid out as [x1, y1, x2, y2].
	/// </summary>
	internal class ConditionTable : ExtensibleGraphicPath
	{
		internal ConditionTable(double[] bounds)
			: base(8)
		{
			// The corners go (x1,y1), (x2,y1), (x2,y2), (x1,y2), so the edges run around the
			// rectangle in order.
			points [0] = bounds [0];
			points [1] = bounds [1];

			points [2] = bounds [2];
			points [3] = bounds [1];

			points [4] = bounds [2];
			points [5] = bounds [3];

			points [6] = bounds [0];
			points [7] = bounds [3];

			// This count is in coordinates, not points: 8 values for 4 corners.
			this.pointsCount = points.Length;
			this.pointsStart = 0;


			operators [0] = (byte)MGraphicsPath.MGraphicsPathPointType.Start;

			operators [1] = (byte)MGraphicsPath.MGraphicsPathPointType.Line;
			operators [2] = (byte)MGraphicsPath.MGraphicsPathPointType.Line;
			operators [3] = (byte)MGraphicsPath.MGraphicsPathPointType.Line;

			// The last operator closes the subpath and takes no point, which joins the final corner
			// back to the first.
			operators [4] = CLOSE_PATH;

			this.operatorsCount = 5;
			this.operatorsStart = 0;
		}

		internal override void BatchBuildTreeNode()
		{
		}
	}
}
