/*
 * Flattens a cubic Bézier curve into a list of points by recursive midpoint subdivision.
 * ListProject scales the four control points by a factor, fills vectorPath with the start point,
 * interior points tagged 128, and the end point, then scales the points back. SaveNode and
 * DeployAction then read the points one at a time. Points come from the shared QueueTable, so they
 * stay valid only until that pool is rewound and reused.
 */
using System;
using System.Collections.Generic;


namespace MivaFen.Render.Win
{
    #region TeltanexResolver

    internal class TeltanexResolver
    {
        #region Fields

        private const double epsilon = 1.0000000031710769e-30;
        private double distanceFlatness;
        private double distanceTolerance;
        private int bezierStepIndex;
        private List<PageDesigner> vectorPath;
        private QueueTable bezierStepCache;

        #endregion
        
        #region Constructors
        internal TeltanexResolver(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4,double xx,QueueTable bezierStepCache)
        {
            // The constructor ignores its arguments; bezierStepCache stays null until ListProject
            // sets it, so ListProject must run before ClearEditor.
            vectorPath = new List<PageDesigner>();
        }

        #endregion

        #region Methods

        internal void HideBuilder()
        {
            vectorPath.Clear();
            bezierStepIndex = 0;
        }

        internal void ListProject(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double xx, QueueTable bezierStepCache)
        {
            this.bezierStepCache = bezierStepCache;
            vectorPath.Clear();
            distanceFlatness = (1.0 / 4.0);
            distanceTolerance = 4.0;
            // Scaling up first makes the fixed tolerances finer in the curve's own units; a factor
            // of 4 turns the 0.5-unit flatness limit into 0.125 original units.
            ClearEditor(x1 * xx, y1 * xx, x2 * xx, y2 * xx, x3 * xx, y3 * xx, x4 * xx, y4 * xx);
            // With a factor of 1 or less the points are left as computed, so a factor below 1
            // leaves them in scaled coordinates.
            if (xx > 1)
            {
                for (int i = 0; i < vectorPath.Count; i++)
                {
                    vectorPath[i].versionAvailable = vectorPath[i].versionAvailable / xx;
                    vectorPath[i].generator = vectorPath[i].generator / xx;
                }
            }
            bezierStepIndex = 0;
        }

        internal void FormatBookmark()
        {
            bezierStepIndex = 0;
        }

        internal int SaveNode(ref double x, ref double y)
        {
            if (bezierStepIndex >= vectorPath.Count)
            {
                return 0;
            }

            PageDesigner vertexStep = vectorPath[bezierStepIndex++];
            x = vertexStep.versionAvailable;
            y = vertexStep.generator;
            // Returns 0 when no points remain, 1 for the first point and 2 for every later one.
            return (bezierStepIndex == 1) ? 1 : 2;
        }

        internal int DeployAction(ref double x, ref double y, ref int curveStepType)
        {
            if (bezierStepIndex >= vectorPath.Count)
            {
                return 0;
            }

            PageDesigner vertexStep = vectorPath[bezierStepIndex++];
            x = vertexStep.versionAvailable;
            y = vertexStep.generator;
            // curveStepType receives the point's tag: 0 for the curve ends and 128 for subdivision
            // points.
            curveStepType = vertexStep.parentCaption;
            return (bezierStepIndex == 1) ? 1 : 2;
        }

        internal int TestEmulator()
        {
            return vectorPath.Count;
        }

        

        internal void ClearEditor(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
        {

            vectorPath.Add(bezierStepCache.SplitDockingPane(x1, y1, 0));
            JoinActivity(x1, y1, x2, y2, x3, y3, x4, y4, 0);
            vectorPath.Add(bezierStepCache.SplitDockingPane(x4, y4, 0));
            }

        internal void JoinActivity(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, int xx)
        {

            // Recursion stops after depth 12, so one curve yields at most 2^13 interior points,
            // plus its two ends.
            if (xx > 12)
            {
                return;
            }

            double x12 = (x1 + x2) / 2.0;
            double y12 = (y1 + y2) / 2.0;
            double x23 = (x2 + x3) / 2.0;
            double y23 = (y2 + y3) / 2.0;
            double x34 = (x3 + x4) / 2.0;
            double y34 = (y3 + y4) / 2.0;
            double x123 = (x12 + x23) / 2.0;
            double y123 = (y12 + y23) / 2.0;
            double x234 = (x23 + x34) / 2.0;
            double y234 = (y23 + y34) / 2.0;
            double x1234 = (x123 + x234) / 2.0;
            double y1234 = (y123 + y234) / 2.0;

            double dx = (x4 - x1);
            double dy = (y4 - y1);

            // Each d value is the cross product of a control point's offset from the end point
            // with the chord, which equals that point's distance from the chord line times the
            // chord length.
            double d2 = Math.Abs(((x2 - x4) * dy) - ((y2 - y4) * dx));
            double d3 = Math.Abs(((x3 - x4) * dy) - ((y3 - y4) * dx));
            // Bit 2 means the second control point is off the chord and bit 1 means the third is;
            // case 0 also covers a zero-length chord, where both cross products are 0.
            switch (((d2 > epsilon ? 2 : 0) + (d3 > epsilon ? 1 : 0)))
            {
                case 0:
                    // With both control points on the chord, the sum of the absolute second
                    // differences, along x and y, must not exceed 4 before the curve midpoint is
                    // taken as a single point.
                    if ((Math.Abs(x1 + x3 - x2 - x2) + Math.Abs(y1 + y3 - y2 - y2) + Math.Abs(x2 + x4 - x3 - x3) + Math.Abs(y2 + y4 - y3 - y3)) <= distanceTolerance)
                    {
                        vectorPath.Add(bezierStepCache.SplitDockingPane(x1234, y1234, 128));
                        return;
                    }
                    break;
                case 1:
                    // Dividing both sides by the squared chord length gives distance squared no
                    // more than 0.25, so the point lies within 0.5 units of the chord.
                    if (d3 * d3 <= distanceFlatness * (dx * dx + dy * dy))
                    {
                        // The accepted point is the midpoint of the two control points, not a
                        // point on the curve.
                        vectorPath.Add(bezierStepCache.SplitDockingPane(x23, y23, 128));
                        return;
                    }
                    break;
                case 2:
                    if (d2 * d2 <= distanceFlatness * (dx * dx + dy * dy))
                    {
                        vectorPath.Add(bezierStepCache.SplitDockingPane(x23, y23, 128));
                        return;
                    }
                    break;
                case 3:
                    // Here the two distances added together must stay within 0.5 units of the
                    // chord.
                    if ((d2 + d3) * (d2 + d3) <= distanceFlatness * (dx * dx + dy * dy))
                    {
                        vectorPath.Add(bezierStepCache.SplitDockingPane(x23, y23, 128));
                        return;
                    }
                    break;
            }
            // The left half is flattened before the right half so the points are added in order
            // along the curve.
            JoinActivity(x1, y1, x12, y12, x123, y123, x1234, y1234, xx + 1);
            JoinActivity(x1234, y1234, x234, y234, x34, y34, x4, y4, xx + 1);
        }

        #endregion
    }

    #endregion
}
