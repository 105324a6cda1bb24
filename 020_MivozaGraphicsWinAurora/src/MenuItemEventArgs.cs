/*
 * Flattens one range of a GraphicPath into two parallel arrays: one byte letter per path operator,
 * and the coordinates those operators consume in order. Both arrays are then passed to
 * DisconnectSolution. Operators are walked from OperatorsStart, and points are read sequentially
 * from PointsStart.
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Aurora
{
	internal class MenuItemEventArgs
	{
        internal static void NavigateComponent(GraphicPath nodeDisposed, PackageInvoker rootVariable)
	    {
            // Every handled case writes exactly one byte, so OperatorsCount entries fill this
            // array.
            var b0 = new byte[nodeDisposed.OperatorsCount];
	        var nextIndex = 0;
	        // Each read copies a single double, so PointsCount counts coordinate values rather
	        // than x,y pairs.
	        var n0 = new double[nodeDisposed.PointsCount];
	        var pointIndex = 0;
	        
	        // This cursor into Points moves independently of i and advances only by what each
	        // operator consumes.
	        var pointsIndex = nodeDisposed.PointsStart;

	        var endIndex = nodeDisposed.OperatorsStart + nodeDisposed.OperatorsCount;

	        for (var i = nodeDisposed.OperatorsStart; i < endIndex; i++)
	        {
                switch (nodeDisposed.Operators[i])
	            {
                    case PathPointType.MoveTo:
                        b0[nextIndex++] = (byte)'m';

	                    n0[pointIndex++] = nodeDisposed.Points[pointsIndex++];
	                    n0[pointIndex++] = nodeDisposed.Points[pointsIndex++];

	                    break;

                    case PathPointType.LineTo:
                        b0[nextIndex++] = (byte)'l';

	                    n0[pointIndex++] = nodeDisposed.Points[pointsIndex++];
	                    n0[pointIndex++] = nodeDisposed.Points[pointsIndex++];

	                    break;

                    // A curve takes three x,y pairs (six doubles), while 'v' and 'y' take two
                    // pairs each.
                    case PathPointType.CurveTo:
                        b0[nextIndex++] = (byte)'c';

	                    n0[pointIndex++] = nodeDisposed.Points[pointsIndex++];
	                    n0[pointIndex++] = nodeDisposed.Points[pointsIndex++];

	                    n0[pointIndex++] = nodeDisposed.Points[pointsIndex++];
	                    n0[pointIndex++] = nodeDisposed.Points[pointsIndex++];

	                    n0[pointIndex++] = nodeDisposed.Points[pointsIndex++];
	                    n0[pointIndex++] = nodeDisposed.Points[pointsIndex++];

	                    break;

                    case PathPointType.VCurveTo:
                        b0[nextIndex++] = (byte)'v';

	                    n0[pointIndex++] = nodeDisposed.Points[pointsIndex++];
	                    n0[pointIndex++] = nodeDisposed.Points[pointsIndex++];

	                    n0[pointIndex++] = nodeDisposed.Points[pointsIndex++];
	                    n0[pointIndex++] = nodeDisposed.Points[pointsIndex++];

	                    break;

                    case PathPointType.YCurveTo:
                        b0[nextIndex++] = (byte)'y';

	                    n0[pointIndex++] = nodeDisposed.Points[pointsIndex++];
	                    n0[pointIndex++] = nodeDisposed.Points[pointsIndex++];

	                    n0[pointIndex++] = nodeDisposed.Points[pointsIndex++];
	                    n0[pointIndex++] = nodeDisposed.Points[pointsIndex++];

	                    break;

                    // Closing consumes no coordinates.
                    case PathPointType.CloseSubpath:
                        b0[nextIndex++] = (byte)'h';

	                    break;
	            }
	        }

            // For example, MoveTo, LineTo, CurveTo, CloseSubpath yields "mlch" and 2+2+6 = 10
            // doubles.
            rootVariable.DisconnectSolution(b0, n0);
	    }
	}
}
