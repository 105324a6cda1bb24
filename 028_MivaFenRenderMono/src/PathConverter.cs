/*
 * Flattens one cubic Bezier at a time into a list of pooled points and lets callers read them back
 * in order. IncreaseLine scales the control points, recursively subdivides the curve until each
 * piece is flat enough, then divides coordinates back by scale. UncheckQueue or IncreaseLine
 * rewind the read cursor, and ResolveSymbol or JoinStub return each point with command 1 for the
 * first and 2 after. Points come from the DialogTree passed to IncreaseLine, so they hold their
 * values only until that pool refills them.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal class PathConverter
    {

        #region Private Fields

        private const double Epsilon = 1e-30f;

        /// <summary>
        /// Set to 0.25 in IncreaseLine; compared against squared cross products in scaled
        /// coordinates.
        /// </summary>
        private double collinearityTolerance;

        /// <summary>
        /// Set to 4 in IncreaseLine; bounds the summed second differences when the control points
        /// lie on the chord.
        /// </summary>
        private double distanceTolerance;

        private int position;

        private List<DockingPaneLayout> points;

        /// <summary>
        /// Node source for new points; null until IncreaseLine sets it.
        /// </summary>
        private DialogTree pool;

        #endregion

        #region Internal Constructors

        internal PathConverter(double x1, double y1, double x2, double y2,
            double x3, double y3, double x4, double y4, double scale,
            DialogTree pointPool)
        {
            // Tolerances and pool stay unset here; IncreaseLine sets them before any point is
            // produced.
            points = new List<DockingPaneLayout>();
        }

        #endregion

        #region Internal Functions

        internal void EnableXmlFile()
        {
            points.Clear();
            position = 0;
        }

        internal void IncreaseLine(double x1, double y1, double x2, double y2,
            double x3, double y3, double x4, double y4, double scale,
            DialogTree pointPool)
        {
            this.pool = pointPool;
            points.Clear();
            collinearityTolerance = 0.25;
            distanceTolerance = 4;
            // Points are computed in scaled space, e.g. with scale 2 a control point (10, 0) is
            // flattened at (20, 0) and divided back to (10, 0), so a larger scale enlarges
            // measured deviation against the fixed tolerances and yields more points.
            FreeEmulator(x1 * scale, y1 * scale, x2 * scale, y2 * scale, x3 * scale, y3 * scale, x4 * scale, y4 * scale);
            // Points are mapped back to unscaled space for any non-zero scale; at 0 nothing can
            // be recovered, so they stay in scaled space.
            if (scale != 0)
            {
                for (int i = 0; i < points.Count; i++)
                {
                    points[i].categoryList = points[i].categoryList / scale;
                    points[i].parentValues = points[i].parentValues / scale;
                }
            }
            // Rewinds so JoinStub and ResolveSymbol read from the first point.
            position = 0;
        }

        internal void UncheckQueue()
        {
            position = 0;
        }

        /// <summary>
        /// Returns 1 for the first point, 2 for each later one and 0 when exhausted, leaving x and
        /// y unchanged then; JoinStub does the same and also returns the point's flags.
        /// </summary>
        internal int ResolveSymbol(ref double x, ref double y)
        {
            if (position >= points.Count)
                return 0;
            DockingPaneLayout point = points[position++];
            x = point.categoryList;
            y = point.parentValues;
            return position == 1 ? 1 : 2;
        }

        internal int JoinStub(ref double x, ref double y, ref int flags)
        {
            if (position >= points.Count)
                return 0;
            DockingPaneLayout point = points[position++];
            x = point.categoryList;
            y = point.parentValues;
            flags = point.nodeCache;
            return position == 1 ? 1 : 2;
        }

        internal int FreeTemplate()
        {
            return points.Count;
        }

        #endregion

        #region Internal Functions

        /// <summary>
        /// Output order is start point, subdivision points from left to right, then end point;
        /// endpoints carry flags 0 and subdivision points 128.
        /// </summary>
        internal void FreeEmulator(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
        {
            points.Add(pool.SortActivator(x1, y1, 0));
            UnregisterPackage(x1, y1, x2, y2, x3, y3, x4, y4, 0);
            points.Add(pool.SortActivator(x4, y4, 0));
        }

        /// <summary>
        /// Splits the cubic at its midpoint with de Casteljau steps, then either adds one point for
        /// a piece flat enough or recurses into both halves, left first. Calls past level 12 return
        /// without adding anything.
        /// </summary>
        internal void UnregisterPackage(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, int level)
        {
            if (level > 12)
                return;
            // Mid point for segment 1
            double x12 = (x1 + x2) * 0.5;
            double y12 = (y1 + y2) * 0.5;
            // Mid point for segment 2
            double x23 = (x2 + x3) * 0.5;
            double y23 = (y2 + y3) * 0.5;
            // Mid point for segment 3
            double x34 = (x3 + x4) * 0.5;
            double y34 = (y3 + y4) * 0.5;
            // Mid point for segment 1-2
            double x123 = (x12 + x23) * 0.5;
            double y123 = (y12 + y23) * 0.5;
            // Mid point for segment 2-3
            double x234 = (x23 + x34) * 0.5;
            double y234 = (y23 + y34) * 0.5;
            // Mid point for segment 1-2-3
            double x1234 = (x123 + x234) * 0.5;
            double y1234 = (y123 + y234) * 0.5;
            // measure how much the path deviates from a straight line
            double dx = x4 - x1;
            double dy = y4 - y1;
            // d2 and d3 are cross products of p2 and p3 with the chord p1-p4, each equal to that
            // point's distance from the chord times the chord length.
            double d2 = Math.Abs(((x2 - x4) * dy - (y2 - y4) * dx));
            double d3 = Math.Abs(((x3 - x4) * dy - (y3 - y4) * dx));
            // Index 2 marks p2 off the chord and 1 marks p3, so 3 means both.
            switch ((d2 > Epsilon ? 2 : 0) + (d3 > Epsilon ? 1 : 0))
            {
                // All collinear OR p1==p4
                case 0:
                    // Sum of second differences; e.g. (0,0), (1,0), (2,0), (3,0) gives 0, at most
                    // 4, so the curve's midpoint (1.5, 0) is added.
                    double deviation = Math.Abs(x1 + x3 - x2 - x2) + Math.Abs(y1 + y3 - y2 - y2) + Math.Abs(x2 + x4 - x3 - x3) + Math.Abs(y2 + y4 - y3 - y3);
                    if (deviation <= distanceTolerance)
                    {
                        points.Add(pool.SortActivator(x1234, y1234, 128));
                        return;
                    }
                    break;
                // p1,p2,p4 are collinear, p3 is significant
                case 1:
                    // Because d3 is distance times chord length, this holds when p3 lies within
                    // 0.5 scaled units of the chord.
                    if (d3*d3 <= collinearityTolerance*(dx*dx + dy*dy))
                    {
                        points.Add(pool.SortActivator(x23, y23, 128));
                        return;
                    }
                    break;
                // p1,p3,p4 are collinear, p2 is significant
                case 2:
                    // Example: chord (0,0)-(10,0) with p2 (3, 0.4) and p3 (7, 0) gives d2 = 4, d3
                    // = 0, so case 2; 16 <= 0.25 * 100 = 25, and the midpoint of p2 and p3, (5,
                    // 0.2), is added.
                    if (d2*d2 <= collinearityTolerance*(dx*dx + dy*dy))
                    {
                        points.Add(pool.SortActivator(x23, y23, 128));
                        return;
                    }
                    break;
                // Regular case
                case 3:
                    // Holds when the two control points' distances from the chord sum to at most
                    // 0.5 scaled units.
                    if ((d2 + d3)*(d2 + d3) <= collinearityTolerance*(dx*dx + dy*dy))
                    {
                        points.Add(pool.SortActivator(x23, y23, 128));
                        return;
                    }
                    break;
            }

            // Continue subdivision
            UnregisterPackage(x1, y1, x12, y12, x123, y123, x1234, y1234, level + 1);
            UnregisterPackage(x1234, y1234, x234, y234, x34, y34, x4, y4, level + 1);
        }

        #endregion
    }
}
