/*
 * Flattens a cubic Bezier curve into a list of points by recursive midpoint subdivision and lets
 * callers read them back in order. ShowCommand runs the whole job: it stores the point factory,
 * scales the four control points, subdivides, then divides the stored coordinates back by the
 * scale. ViewSelection and CopyAction walk the list through a shared cursor, which ShowCommand,
 * PublishFile and PrintActivity reset.
 */
using System;
using System.Collections.Generic;


namespace MivaFen.Render.Uwp
{
    class ToolbarHelper
    {
        const double cEPSILON = 1e-30f;

        /// <summary>
        /// Squared-distance tolerance for the chord test, set to 0.25 by ShowCommand, so control
        /// points may lie up to 0.5 units from the chord.
        /// </summary>
        double vrtixHelper;

        /// <summary>
        /// Limit on the summed second differences used when both control points lie on the chord
        /// line; set to 4.
        /// </summary>
        double rndrHelper;

        int index;

        List<ActivatorAttribute> points;

        PartitionSet sys;

        //constructor
        internal ToolbarHelper(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4,
        double scale, PartitionSet pointFactory)
        {
            // The constructor ignores its arguments and only creates the list; sys is set only by
            // ShowCommand, which must run before any flattening.
            this.points = new List<ActivatorAttribute>();
        }

        internal void PublishFile()
        {
            points.Clear();
            index = 0;
        }

        internal void ShowCommand(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale, PartitionSet pointFactory)
        {
            this.sys = pointFactory;
            this.points.Clear();
            vrtixHelper = 0.25;
            rndrHelper = 4;
            // Scaling first makes the fixed tolerances act in scaled units: with scale 2, a 0.5
            // deviation limit means 0.25 in the original units, which yields more points.
            FormatBitmap(x1 * scale, y1 * scale,
                        x2 * scale, y2 * scale,
                        x3 * scale, y3 * scale,
                        x4 * scale, y4 * scale);

            // scale the points back
            if (scale != 1 && scale != 0)
            {
                // Scale 0 skips the division and leaves the zeroed coordinates as they are.
                for (int i = 0; i < this.points.Count; i++)
                {
                    this.points[i].keywordsToken /= scale;
                    this.points[i].idInitialized /= scale;
                }
            }

            index = 0;
        }

        internal void PrintActivity()
        {
            index = 0;
        }

        internal int ViewSelection(ref double x, ref double y)
        {
            if (index >= points.Count)
                return 0;

            ActivatorAttribute point = points[index++];
            x = point.keywordsToken;
            y = point.idInitialized;
            // Returns 1 for the first point, 2 for each later one, and 0 once the list is used up.
            return (index == 1) ? 1 : 2;
        }

        internal int CopyAction(ref double x, ref double y, ref int flags)
        {
            if (index >= points.Count)
                return 0;

            ActivatorAttribute point = points[index++];
            x = point.keywordsToken;
            y = point.idInitialized;
            // Same walk as ViewSelection, also handing back the point's pathAvailable through
            // flags.
            flags = point.pathAvailable;
            return (index == 1) ? 1 : 2;
        }

        internal int ProcessCondition()
        {
            return points.Count;
        }

        internal void FormatBitmap(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
        {
            // End points pass 0 as the third argument, while each subdivision point passes 128.
            this.points.Add(sys.ResolveSymbol(x1, y1, 0));
            EditOptions(x1, y1, x2, y2, x3, y3, x4, y4, 0);
            this.points.Add(sys.ResolveSymbol(x4, y4, 0));
        }

        internal void EditOptions(double x1, double y1, double x2, double y2,
            double x3, double y3, double x4, double y4, int level)
        {
            // Limit the recursion depth
            if (level > 12)
                return;

            // Calculate all the mid-points of the line segments
            double x1mid = (x1 + x2) / 2;
            double y1mid = (y1 + y2) / 2;
            double x2mid = (x2 + x3) / 2;
            double y2mid = (y2 + y3) / 2;
            double x3mid = (x3 + x4) / 2;
            double y3mid = (y3 + y4) / 2;
            double x12mid = (x1mid + x2mid) / 2;
            double y12mid = (y1mid + y2mid) / 2;
            double x23mid = (x2mid + x3mid) / 2;
            double y23mid = (y2mid + y3mid) / 2;
            // (x123mid, y123mid) is the curve point at t = 0.5; the other midpoints become the
            // control points of the two halves.
            double x123mid = (x12mid + x23mid) / 2;
            double y123mid = (y12mid + y23mid) / 2;



            //Try to approximate the full cubic curve by a single straight line
            double dx = x4 - x1;
            double dy = y4 - y1;
            // d2 and d3 are cross products with the chord p1-p4, equal to each control point's
            // distance from the chord line times the chord length.
            double d2 = Math.Abs(((x2 - x4) * dy - (y2 - y4) * dx));
            double d3 = Math.Abs(((x3 - x4) * dy - (y3 - y4) * dx));

            // Value 2 marks p2 off the chord line and value 1 marks p3, so the sum picks one of
            // four cases.
            switch ((int)((d2 > cEPSILON) ? 2 : 0) + (int)((d3 > cEPSILON) ? 1 : 0))
            {
                // Both control points lie on the chord line; a small enough sum of second
                // differences means the curve is nearly straight, so only its t = 0.5 point is
                // emitted.
                case 0:
                    // All collinear OR p1==p4
                    if (Math.Abs(x1 + x3 - x2 - x2) + Math.Abs(y1 + y3 - y2 - y2) + Math.Abs(x2 + x4 - x3 - x3) + Math.Abs(y2 + y4 - y3 - y3) <= rndrHelper)
                    {
                        points.Add(sys.ResolveSymbol(x123mid, y123mid, 128));
                        return;
                    }

                    break;

                case 1:
                    // p1,p2,p4 are collinear, p3 is significant
                    if (d3 * d3 <= vrtixHelper * (dx * dx + dy * dy))
                    {
                        // Accepting adds the midpoint of p2 and p3, not a point on the curve.
                        points.Add(sys.ResolveSymbol(x2mid, y2mid, 128));
                        return;
                    }

                    break;

                case 2:
                    // p1,p3,p4 are collinear, p2 is significant
                    if (d2 * d2 <= vrtixHelper * (dx * dx + dy * dy))
                    {
                        points.Add(sys.ResolveSymbol(x2mid, y2mid, 128));
                        return;
                    }

                    break;

                // Example: a chord length of 10 gives a limit of 0.25 * 100 = 25; d2 + d3 = 4, a
                // summed distance of 0.4, squares to 16 and stops subdividing.
                case 3:
                    // Regular case
                    if ((d2 + d3) * (d2 + d3) <= vrtixHelper * (dx * dx + dy * dy))
                    {
                        points.Add(sys.ResolveSymbol(x2mid, y2mid, 128));
                        return;
                    }

                    break;
            }


            // Otherwise both halves are handled first to last, so points stay in order along the
            // curve; a branch that reaches level 13 returns without adding a point.
            EditOptions(x1, y1, x1mid, y1mid, x12mid, y12mid, x123mid, y123mid, level + 1);
            EditOptions(x123mid, y123mid, x23mid, y23mid, x3mid, y3mid, x4, y4, level + 1);

        }


    }
}
