/*
 * Flattens a cubic Bézier curve into a list of points by recursive midpoint subdivision, then
 * hands the points out one at a time. FindContext must run first: it sets the point factory and
 * tolerances, subdivides at the scaled size and divides the results back. UpdateTreeNode or
 * LoadPath then read the list in order, and EnablePath rewinds it. End points are made with flag 0
 * and points added by subdivision with 128, which LoadPath returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.Render.Mono
{
    internal class ReferenceTree
    {
        /// <summary>
        /// Threshold below which a control point counts as lying on the chord from the first to the
        /// last point.
        /// </summary>
        const double CollinearityEpsilon = 1.0000000031710769E-30;
        /// <summary>
        /// Squared distance limit of 0.25, so a control point may sit up to 0.5 units off the
        /// chord.
        /// </summary>
        double distanceToleranceSquare;
        double flatnessTolerance;
        int vertexIndex;
        List<OptionsFactory> points;
        MenuItemOptions pointFactory;

        /// <summary>
        /// Only the list is created; the arguments are not used, so FindContext is still needed
        /// before any points exist.
        /// </summary>
        internal ReferenceTree(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale, MenuItemOptions pointFactory)
        {
            points = new List<OptionsFactory>();
        }//Contructor

		internal void ClearBitmap()
        {
            points.Clear();
            vertexIndex = 0;
		}//end method
		
        internal void FindContext(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale, MenuItemOptions pointFactory)
        {
			int index = 0;
			this.pointFactory = pointFactory;
			this.points.Clear();
			this.distanceToleranceSquare = 0.25;
			this.flatnessTolerance = 4;
			RemoveFunction(x1 * scale, y1 * scale, x2 * scale, y2 * scale, x3 * scale, y3 * scale, x4 * scale, y4 * scale);
			// The curve is subdivided at scaled size, so the point count follows the scale, and then
			// each point is divided back to the original coordinates for any non-zero scale but 1.
			if (scale != 1 && scale != 0)
			{
                index = 0;
                while (index < points.Count)
                {
                    points[index].activeUserData = points[index].activeUserData / scale;
                    points[index].generatorHandle = points[index].generatorHandle / scale;
					index++;
                } //end while
			} //end if
			vertexIndex = 0;
		}//end method
		
        internal void EnablePath()
        {
            vertexIndex = 0;
		}//end method
		
        /// <summary>
        /// Returns 1 for the first point, 2 for every later one, and 0 once the list is exhausted;
        /// activeUserData is read as x and generatorHandle as y.
        /// </summary>
        internal int UpdateTreeNode(ref double x, ref double y)
        {
			OptionsFactory point = null;
            if (vertexIndex >= points.Count)
            {
				return 0;
			}//end if
            point = points[vertexIndex++];
			x = point.activeUserData;
			y = point.generatorHandle;
			if (vertexIndex != 1)
			{
				return 2;
			}//end if
			return 1;
		}//end method
		
        /// <summary>
        /// Same as UpdateTreeNode but also returns the point's filterList flag.
        /// </summary>
        internal int LoadPath(ref double x, ref double y, ref int flags)
        {
			OptionsFactory point = null;
            if (vertexIndex >= points.Count)
            {
                return 0;
            }//end if
            point = points[vertexIndex++];
			x = point.activeUserData;
			y = point.generatorHandle;
			flags = point.filterList;
			if (vertexIndex != 1)
			{
				return 2;
			}//end if
			return 1;
		}//end method
		
        internal int ListOutline()
        {
            return points.Count;
		}//end method
		
        /// <summary>
        /// First and last points are added around the subdivision, which fills in the points
        /// between them in curve order.
        /// </summary>
        internal void RemoveFunction(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
        {
            this.points.Add(this.pointFactory.ClearPlugin(x1, y1, 0));
            ExtractTemplate(x1, y1, x2, y2, x3, y3, x4, y4, 0);
            this.points.Add(this.pointFactory.ClearPlugin(x4, y4, 0));
		}//end method
		
        /// <summary>
        /// Computes the midpoints of the control polygon; x1234,y1234 is the curve's middle and
        /// splits it into two halves, which the last two lines subdivide left half first so the
        /// list stays ordered. Past level 12 a half adds no point.
        /// </summary>
        internal void ExtractTemplate(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, int level)
        {
            if (level > 12)
            {
				return;
			}//end if
			
			double x12 = (x1 + x2) / 2;
			double y12 = (y1 + y2) / 2;
			double x23 = (x2 + x3) / 2;
			double y23 = (y2 + y3) / 2;
			double x34 = (x3 + x4) / 2;
			double y34 = (y3 + y4) / 2;
			double x123 = (x12 + x23) / 2;
			double y123 = (y12 + y23) / 2;
			double x234 = (x23 + x34) / 2;
			double y234 = (y23 + y34) / 2;
			double x1234 = (x123 + x234) / 2;
			double y1234 = (y123 + y234) / 2;
			
			double dx = x4 - x1;
			double dy = y4 - y1;
			// d2 and d3 are cross products of the chord with the vectors from the end point to
			// each inner control point, that is each control point's distance from the chord times
			// the chord length.
			double d2 = Math.Abs((x2 - x4) * dy - (y2 - y4) * dx);
			double d3 = Math.Abs((x3 - x4) * dy - (y3 - y4) * dx);
			// The case number has 2 added when control point 2 is off the chord and 1 added when
			// point 3 is.
			switch ((d2 > CollinearityEpsilon ? 2 : 0) + (d3 > CollinearityEpsilon ? 1 : 0))
			{
				case 0:
					// When both inner points lie on the chord, flatness is judged instead by the
					// summed second differences against flatnessTolerance 4.
					if (Math.Abs(x1 + x3 - x2 - x2) + Math.Abs(y1 + y3 - y2 - y2) + Math.Abs(x2 + x4 - x3 - x3) + Math.Abs(y2 + y4 - y3 - y3) <= this.flatnessTolerance)
					{
                        this.points.Add(this.pointFactory.ClearPlugin(x1234, y1234, 128));
						return;
					}//end if
					break;
				case 1:
					// Dividing both sides by the chord length squared compares the true distance
					// with 0.5. Example: a chord of length 10 gives a limit of 25, met for d3 up
					// to 5, which is a distance of 0.5.
					if (d3 * d3 <= this.distanceToleranceSquare * (dx * dx + dy * dy))
					{
                        this.points.Add(this.pointFactory.ClearPlugin(x23, y23, 128));
						return;
					}//end if
					break;
				case 2:
					if (d2 * d2 <= this.distanceToleranceSquare * (dx * dx + dy * dy))
					{
						this.points.Add(this.pointFactory.ClearPlugin(x23, y23, 128));
						return;
					}//end if
					break;
                case 3:
					if ((d2 + d3) * (d2 + d3) <= this.distanceToleranceSquare * (dx * dx + dy * dy))
					{
						this.points.Add(this.pointFactory.ClearPlugin(x23, y23, 128));
						return;
					}//end if
					break;
				default:
					break;
			}//end switch
			ExtractTemplate(x1, y1, x12, y12, x123, y123, x1234, y1234, level + 1);
			ExtractTemplate(x1234, y1234, x234, y234, x34, y34, x4, y4, level + 1);
		}//end method
    }//Class
}
