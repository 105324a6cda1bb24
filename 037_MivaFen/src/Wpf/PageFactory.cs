/*
 * Builds page geometry and writes it to a Stream. Pure-math helpers rotate points about a pivot,
 * build six-value transforms for page rotations, clip polygons against an axis-aligned box, and
 * approximate elliptical arcs with cubic Bezier pieces. The writer methods pass numeric operands
 * to NetworkDictionary.UncheckActivity and then a fixed string from FormSerializer.CloseTeltanex.
 * Shape writers compute their points, rotate each through AttachAssembly about the shape's corner,
 * and emit them through ExitTextFile (first point), AttachOptions (one point), DisableToolbar (two
 * points) and ResolveNetwork (three points). The class holds no fields, so the only ordering that
 * matters is the order of calls on the stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Wpf;

/// <summary>
/// No fields are declared and every member besides the constructor is static, so an instance
/// carries nothing; callers use the static methods directly.
/// </summary>
internal class PageFactory
{
    public PageFactory()
    {
    }

    /// <summary>
    /// Rotates the point (previousVersion, firstUserData) about the pivot (dataPosition,
    /// activeNode) by syncObjectHeader degrees and returns it in parentLock and queryCache. The
    /// point is turned into a radius and an angle, the angle is shifted, and the point is rebuilt.
    /// Example: pivot (0, 0), point (1, 0) and 90 degrees give radius 1, start angle 0, final angle
    /// 90 and output (0, -1). A point equal to the pivot has radius 0 and comes back unchanged.
    /// </summary>
    internal static void AttachAssembly(double dataPosition, double activeNode, double previousVersion, double firstUserData,
        double syncObjectHeader, out double parentLock, out double queryCache)
    {
        parentLock = previousVersion;
        queryCache = firstUserData;
        
        double radius = Math.Sqrt((previousVersion - dataPosition) * (previousVersion - dataPosition) + (firstUserData - activeNode) * (firstUserData - activeNode));
        // Atan2 takes pivot y minus point y, and the y output below subtracts the sine, so the two
        // flips cancel and an angle of 0 returns the point where it was.
        double angle = Math.Atan2(activeNode - firstUserData, previousVersion - dataPosition) * 180 / Math.PI;
        angle += syncObjectHeader;
        parentLock = dataPosition + radius * Math.Cos(angle * Math.PI / 180);
        queryCache = activeNode - radius * Math.Sin(angle * Math.PI / 180);
    }

    /// <summary>
    /// The array goes into PdfMatrix without any check here, and the result is whatever that
    /// matrix's AllocateAction computes.
    /// </summary>
    internal static double CloseTeltanex(double[] dataPosition)
    {
        PdfMatrix matrix = new PdfMatrix(dataPosition);

        return matrix.AllocateAction();
    }

    /// <summary>
    /// Builds a six-value transform [a, b, c, d, e, f] that moves the rectangle [x1, y1, x2, y2]
    /// onto the origin for a rotation of 0, 90, 180 or 270; any other value, including -90 or 360,
    /// returns null. Read as x' = a·x + c·y + e and y' = b·x + d·y + f, the rectangle [10, 20, 110,
    /// 220] at 90 gives [0, 1, -1, 0, 220, -10]. Corner (10, 20) maps to (200, 0) and (110, 220) to
    /// (0, 100), so the 100 by 200 box becomes 200 by 100.
    /// </summary>
    internal static double[] UncheckActivity(double[] dataPosition, int activeNode)
    {
        double[] matrixRotation = null;
        switch (activeNode)
        {
            case 0:
                // At 0 degrees only the translation by (-x1, -y1) applies, so [10, 20, 110, 220]
                // lands on [0, 0, 100, 200].
                matrixRotation = new double[] {1, 0, 0, 1, -dataPosition[0], -dataPosition[1]};
                break;

            case 90:
                matrixRotation = new double[] {0, 1, -1, 0, dataPosition[3], -dataPosition[0]};
                break;

            case 180:
                // At 180 degrees both axes flip and the far corner (x2, y2) becomes the origin.
                matrixRotation = new double[] {-1, 0, 0, -1, dataPosition[2], dataPosition[3]};
                break;

            case 270:
                // At 270 degrees x' = y - y1 and y' = x2 - x, so the corner (x2, y1) lands on the
                // origin.
                matrixRotation = new double[] {0, -1, 1, 0, -dataPosition[1], dataPosition[2]};
                break;
        }

        return matrixRotation;
    }

    /// <summary>
    /// Returns true only when IsPointInRectangle accepts every point, and an empty array returns
    /// true. After the first failure, &amp;&amp; short-circuits and later points are not tested,
    /// though the loop still runs to the end.
    /// </summary>
    internal static bool BatchBuildTemplate(PdfStandardRectangle dataPosition, PdfPoint[] activeNode)
    {
        bool inRectangle = true;
        for (int i = 0; i < activeNode.Length; i++)
        {
            inRectangle = inRectangle && dataPosition.IsPointInRectangle(activeNode[i]);
        }
        return inRectangle;
    }

    /// <summary>
    /// True when the rectangle's own CloneSelection returns at least one element for these points;
    /// an empty result gives false.
    /// </summary>
    internal static bool CloneSelection(PdfStandardRectangle dataPosition, PdfPoint[] activeNode)
    {
        return dataPosition.CloneSelection(activeNode).Length > 0;
    }

    /// <summary>
    /// Clips the closed polygon activeNode to the box whose lower x and y bounds come from
    /// dataPosition[0] and whose upper bounds come from dataPosition[1]. It makes four passes, in
    /// the order upper y, upper x, lower y, lower x, and each pass feeds the next. dataPosition
    /// needs at least two points. An empty polygon gives an empty array, and a polygon wholly
    /// outside the box loses every vertex. Vertices lying exactly on a bound are kept.
    /// </summary>
    internal static PdfPoint[] NavigateMemory(PdfPoint[] dataPosition, PdfPoint[] activeNode)
    {
        // The array is copied into a new list, so the clipping passes never change the caller's
        // array.
        List<PdfPoint> tempList = UnregisterBuilder(dataPosition[1].Y, new List<PdfPoint>(activeNode));
        tempList = DisablePackage(dataPosition[1].X, tempList);
        tempList = AllocateAction(dataPosition[0].Y, tempList);
        tempList = UncheckBookmark(dataPosition[0].X, tempList);

        return tempList.ToArray();
    }

    /// <summary>
    /// One clipping pass that keeps the part of the polygon with Y at or below the bound. Edge i
    /// runs from vertex i to vertex i + 1, and the last vertex pairs with the first to close the
    /// shape. A vertex on the kept side is added first, then a crossing point if the edge passes
    /// strictly through the line. Example: bound 5 and the square (0,0), (10,0), (10,10), (0,10)
    /// give (0,0), (10,0), (10,5), (0,5).
    /// </summary>
    private static List<PdfPoint> UnregisterBuilder(double dataPosition, List<PdfPoint> activeNode)
    {
        List<PdfPoint> closedPolygon = new List<PdfPoint>();
        
        for (int i = 0; i < activeNode.Count; i++)
        {
            PdfPoint p1 = activeNode[i];
            PdfPoint p2 = i == activeNode.Count - 1 ? activeNode[0] : activeNode[i + 1];
            
            if (p1.Y <= dataPosition)
                closedPolygon.Add(p1);

            // Only strict crossings add a point. An edge end lying exactly on the line is already
            // added as a kept vertex when it becomes the start of its own edge, so it is not added
            // twice.
            if (p1.Y < dataPosition && p2.Y > dataPosition || p1.Y > dataPosition && p2.Y < dataPosition)
            {
                // A vertical edge has no finite slope, so its crossing is built from p1.X
                // directly; the slope helper would divide by zero here.
                if (p1.X == p2.X)
                {
                    closedPolygon.Add(new PdfPoint(p1.X, dataPosition));
                }
                else
                {
                    // Change divides by the slope. That slope is nonzero here because a strict
                    // crossing means p1.Y and p2.Y differ, and the vertical case was taken above.
                    PdfPoint intersectPoint = Change(dataPosition, p1, p2);
                    closedPolygon.Add(intersectPoint);
                }
            }
        }

        return closedPolygon;
    }

    /// <summary>
    /// The same pass against a vertical line: it keeps vertices with X at or below the bound and
    /// inserts a point wherever an edge passes strictly from one side to the other.
    /// </summary>
    private static List<PdfPoint> DisablePackage(double dataPosition, List<PdfPoint> activeNode)
    {
        List<PdfPoint> closedPolygon = new List<PdfPoint>();

        for (int i = 0; i < activeNode.Count; i++)
        {
            PdfPoint p1 = activeNode[i];
            PdfPoint p2 = i == activeNode.Count - 1 ? activeNode[0] : activeNode[i + 1];

            if (p1.X <= dataPosition)
                closedPolygon.Add(p1);

            if (p1.X < dataPosition && p2.X > dataPosition || p1.X > dataPosition && p2.X < dataPosition)
            {
                // A horizontal edge meets the line exactly at p1.Y. Other edges go through
                // ListMenu, whose division is defined because a strict crossing means the two ends
                // differ in X.
                if (p1.Y == p2.Y)
                {
                    closedPolygon.Add(new PdfPoint(dataPosition, p1.Y));
                }
                else // line intersection
                {
                    PdfPoint intersectPoint = ListMenu(dataPosition, p1, p2);
                    closedPolygon.Add(intersectPoint);
                }
            }
        }

        return closedPolygon;
    }

    /// <summary>
    /// Mirror of the upper-y pass: it keeps vertices with Y at or above the bound, which
    /// NavigateMemory takes from dataPosition[0].Y.
    /// </summary>
    private static List<PdfPoint> AllocateAction(double dataPosition, List<PdfPoint> activeNode)
    {
        List<PdfPoint> closedPolygon = new List<PdfPoint>();

        for (int i = 0; i < activeNode.Count; i++)
        {
            PdfPoint p1 = activeNode[i];
            PdfPoint p2 = i == activeNode.Count - 1 ? activeNode[0] : activeNode[i + 1];

            if (p1.Y >= dataPosition)
                closedPolygon.Add(p1);

            if (p1.Y > dataPosition && p2.Y < dataPosition || p1.Y < dataPosition && p2.Y > dataPosition)
            {
                if (p1.X == p2.X)
                {
                    closedPolygon.Add(new PdfPoint(p1.X, dataPosition));
                }
                else
                {
                    PdfPoint intersectPoint = Change(dataPosition, p1, p2);
                    closedPolygon.Add(intersectPoint);
                }
            }
        }

        return closedPolygon;
    }

    /// <summary>
    /// Mirror of the upper-x pass: it keeps vertices with X at or above the bound. The crossing
    /// test lists the two directions in the other order but accepts the same edges.
    /// </summary>
    private static List<PdfPoint> UncheckBookmark(double dataPosition, List<PdfPoint> activeNode)
    {
        List<PdfPoint> closedPolygon = new List<PdfPoint>();

        for (int i = 0; i < activeNode.Count; i++)
        {
            PdfPoint p1 = activeNode[i];
            PdfPoint p2 = i == activeNode.Count - 1 ? activeNode[0] : activeNode[i + 1];

            if (p1.X >= dataPosition)
                closedPolygon.Add(p1);

            if (p1.X < dataPosition && p2.X > dataPosition || p1.X > dataPosition && p2.X < dataPosition)
            {
                if (p1.Y == p2.Y)
                {
                    closedPolygon.Add(new PdfPoint(dataPosition, p1.Y));
                }
                else
                {
                    PdfPoint intersectPoint = ListMenu(dataPosition, p1, p2);
                    closedPolygon.Add(intersectPoint);
                }
            }
        }

        return closedPolygon;
    }

    /// <summary>
    /// Returns the point where the line through activeNode and previousVersion meets the vertical
    /// line x = dataPosition. Example: ends (0, 1) and (2, 5) give slope 2 and intercept 1, so at x
    /// = 1 the result is (1, 3).
    /// </summary>
    private static PdfPoint ListMenu(double dataPosition, PdfPoint activeNode, PdfPoint previousVersion)
    {
        double slope, constant;
        
        PrintToolbar(activeNode, previousVersion, out slope, out constant);

        return new PdfPoint {X = dataPosition, Y = slope * dataPosition + constant};
    }

    /// <summary>
    /// Returns the point where the same line meets y = dataPosition, found by solving y = slope·x +
    /// constant for x. With ends (0, 1) and (2, 5) and y = 3, x = (3 - 1) / 2 = 1.
    /// </summary>
    private static PdfPoint Change(double dataPosition, PdfPoint activeNode, PdfPoint previousVersion)
    {
        double slope, constant;

        PrintToolbar(activeNode, previousVersion, out slope, out constant);

        return new PdfPoint {X = (dataPosition - constant) / slope, Y = dataPosition};
    }

    /// <summary>
    /// Returns the slope and y-intercept of the line through the two points, in previousVersion and
    /// firstUserData. The intercept (y1·x2 - y2·x1) / (x2 - x1) equals y1 - slope·x1 but is
    /// computed without the slope. Both results divide by x2 - x1, so the points must differ in X.
    /// </summary>
    private static void PrintToolbar(PdfPoint dataPosition, PdfPoint activeNode, out double previousVersion, out double firstUserData)
    {
        previousVersion = (activeNode.Y - dataPosition.Y) / (activeNode.X - dataPosition.X);
        firstUserData = (dataPosition.Y * activeNode.X - activeNode.Y * dataPosition.X) / (activeNode.X - dataPosition.X);
    }

    /// <summary>
    /// Approximates an elliptical arc with cubic Bezier pieces and returns them flat, eight values
    /// per piece: start, first control, second control and end. The ellipse fills the box at
    /// (dataPosition, activeNode) with width previousVersion and height firstUserData. The arc
    /// starts at syncObjectHeader degrees and sweeps parentLock degrees; a negative sweep runs the
    /// other way. An angle of 90 lands at ye - ry, so angles grow toward smaller y.
    /// </summary>
    internal static double[] LoadMemory(double dataPosition, double activeNode, double previousVersion,
        double firstUserData, double syncObjectHeader, double parentLock)
    {
        double step;
        int segments;

        // A sweep of up to 90 degrees is one piece. Larger sweeps are cut into equal pieces of at
        // most 90 degrees so that each cubic stays close to the arc. Example: 200 degrees gives
        // Ceiling(2.22) = 3 pieces of 66.67 degrees, and -270 gives 3 pieces of -90.
        if (Math.Abs(parentLock) <= 90.0)
        {
            step = parentLock;
            segments = 1;
        }
        else
        {
            segments = (int) Math.Ceiling(Math.Abs(parentLock) / 90.0);
            step = parentLock / segments;
        }

        double[] bezierPoints = new double[segments * 2 * 4];

        double rx = previousVersion / 2;
        double ry = firstUserData / 2;
        double halfStep = (double)(step * Math.PI / 360);

        // f is the control-point distance as a fraction of the radius: 4/3·(1 - cos h) / sin h,
        // where h is half the piece angle in radians, which equals 4/3·tan(step/4). A 90 degree
        // step gives h = π/4 and f ≈ 0.5523. Abs keeps f positive, and the sign of step chooses
        // the tangent direction below.
        double f = (double) Math.Abs(1.3333333333333333 * (1 - Math.Cos(halfStep)) / Math.Sin(halfStep));

        for (int i = 0; i < segments; i++)
        {
            // The centre does not depend on i; it is simply recomputed on every pass.
            double xe = dataPosition + previousVersion / 2;
            double ye = activeNode + firstUserData / 2;
            double beta1 = (double)((syncObjectHeader + i * step) * Math.PI / 180);
            double beta2 = (double)((syncObjectHeader + (i + 1) * step) * Math.PI / 180);

            double cosBeta1 = (double) Math.Cos(beta1);
            double cosBeta2 = (double) Math.Cos(beta2);
            double sinBeta1 = (double) Math.Sin(beta1);
            double sinBeta2 = (double) Math.Sin(beta2);

            // With a positive step, the first control point is the start moved f along the tangent
            // (-sin β1, cos β1), and the second is the end moved back f along the tangent at β2,
            // both before the y terms are subtracted. A negative step reverses both tangents.
            if (step > 0)
            {
                bezierPoints[8 * i + 0] = xe + rx * cosBeta1;
                bezierPoints[8 * i + 1] = ye - ry * sinBeta1;
                bezierPoints[8 * i + 2] = xe + rx * (cosBeta1 - f * sinBeta1);
                bezierPoints[8 * i + 3] = ye - ry * (sinBeta1 + f * cosBeta1);
                bezierPoints[8 * i + 4] = xe + rx * (cosBeta2 + f * sinBeta2);
                bezierPoints[8 * i + 5] = ye - ry * (sinBeta2 - f * cosBeta2);
                bezierPoints[8 * i + 6] = xe + rx * cosBeta2;
                bezierPoints[8 * i + 7] = ye - ry * sinBeta2;
            }
            else
            {
                bezierPoints[8 * i + 0] = xe + rx * cosBeta1;
                bezierPoints[8 * i + 1] = ye - ry * sinBeta1;
                bezierPoints[8 * i + 2] = xe + rx * (cosBeta1 + f * sinBeta1);
                bezierPoints[8 * i + 3] = ye - ry * (sinBeta1 - f * cosBeta1);
                bezierPoints[8 * i + 4] = xe + rx * (cosBeta2 - f * sinBeta2);
                bezierPoints[8 * i + 5] = ye - ry * (sinBeta2 + f * cosBeta2);
                bezierPoints[8 * i + 6] = xe + rx * cosBeta2;
                bezierPoints[8 * i + 7] = ye - ry * sinBeta2;
            }
        }

        return bezierPoints;
    }

    /// <summary>
    /// For a rotation of 0, 90, 180, 270 or -90 in parentLock, writes fixed strings around one
    /// coordinate pair. The pair takes its x from activeNode or firstUserData and its y from
    /// previousVersion or syncObjectHeader: 0 uses (activeNode, syncObjectHeader), 90 (activeNode,
    /// previousVersion), 180 (firstUserData, previousVersion), and 270 or -90 (firstUserData,
    /// syncObjectHeader). Any other value writes nothing. Every branch opens with the 24010 string
    /// and puts the 24027 string after the pair.
    /// </summary>
    internal static void AddRegistry(Stream dataPosition, double activeNode, double previousVersion, double firstUserData, double syncObjectHeader, int parentLock)
    {
        if (parentLock == 0)
        {
            NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24010));
            NetworkDictionary.UncheckActivity(dataPosition, new double[] {activeNode, syncObjectHeader});
            NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24027));
            NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24034));
        }
        if (parentLock == 90)
        {
            NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24010));
            NetworkDictionary.UncheckActivity(dataPosition, new double[] {activeNode, previousVersion});
            NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24027));
            NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24067));
            NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24034));
        }
        if (parentLock == 180)
        {
            NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24010));
            NetworkDictionary.UncheckActivity(dataPosition, new double[] {firstUserData, previousVersion});
            NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24027));
            NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24100));
        }
        if (parentLock == 270 || parentLock == -90)
        {
            NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24010));
            NetworkDictionary.UncheckActivity(dataPosition, new double[] {firstUserData, syncObjectHeader});
            NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24027));
            NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24133));
            NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24034));
        }
    }

    /// <summary>
    /// Writes one number, then a fixed string. BatchBuildProject, OrderMenu and DisposeTextFile
    /// have the same shape with other strings; the last two widen their int to double.
    /// </summary>
    internal static void AddPackage(Stream dataPosition, double activeNode)
    {
        NetworkDictionary.UncheckActivity(dataPosition, new double[] {activeNode});
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24166));
    }

    internal static void BatchBuildProject(Stream dataPosition, double activeNode)
    {
        NetworkDictionary.UncheckActivity(dataPosition, new double[] {activeNode});
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24171));
    }

    internal static void OrderMenu(Stream dataPosition, int activeNode)
    {
        NetworkDictionary.UncheckActivity(dataPosition, new double[] {activeNode});
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24176));
    }

    internal static void DisposeTextFile(Stream dataPosition, int activeNode)
    {
        NetworkDictionary.UncheckActivity(dataPosition, new double[] {activeNode});
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24181));
    }

    /// <summary>
    /// A null array writes only the 24186 string. Any non-null array, even an empty one, takes the
    /// second branch: the array and then the single number, each followed by its own fixed string,
    /// after an opening string.
    /// </summary>
    internal static void FormatTextFile(Stream dataPosition, double[] activeNode, double previousVersion)
    {
        if (activeNode == null)
        {
            NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24186));
        }
        else
        {
            NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24201));
            NetworkDictionary.UncheckActivity(dataPosition, activeNode);
            NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24204));
            NetworkDictionary.UncheckActivity(dataPosition, new double[] {previousVersion});
            NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24209));
        }
    }

    /// <summary>
    /// Writes six numbers, then the 24027 string, the same string ViewRegistry writes after each of
    /// its six-value transforms.
    /// </summary>
    internal static void AttachAssistant(Stream dataPosition, double activeNode, double previousVersion, double firstUserData, double syncObjectHeader, double parentLock, double queryCache)
    {
        NetworkDictionary.UncheckActivity(dataPosition, new double[] {activeNode, previousVersion, firstUserData, syncObjectHeader, parentLock, queryCache});
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24027));
    }

    /// <summary>
    /// Writes the given string unchanged, then a fixed string. DetachRegistry, DisposeTreeNode and
    /// FreeOutline have the same shape with their own suffixes.
    /// </summary>
    internal static void AttachFunction(Stream dataPosition, string activeNode)
    {
        NetworkDictionary.CloseTeltanex(dataPosition, activeNode);
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24214));
    }

    /// <summary>
    /// Each parameterless writer passes one fixed string. PrintMemory's string is also the first
    /// one ViewRegistry writes.
    /// </summary>
    internal static void PrintMemory(Stream dataPosition)
    {
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24223));
    }

    internal static void ShowBuilder(Stream dataPosition)
    {
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24005));
    }

    internal static void ShowDisk(Stream dataPosition)
    {
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24228));
    }

    internal static void AddProcess(Stream dataPosition)
    {
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24237));
    }

    internal static void DetachRegistry(Stream dataPosition, string activeNode)
    {
        NetworkDictionary.CloseTeltanex(dataPosition, activeNode);
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24248));
    }

    internal static void DisposeTreeNode(Stream dataPosition, string activeNode)
    {
        NetworkDictionary.CloseTeltanex(dataPosition, activeNode);
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24257));
    }

    /// <summary>
    /// Writes the numbers in previousVersion through the three-argument UncheckActivity overload,
    /// then the color space's PrintMemory value joined to the 24266 string. CleanDirectory is the
    /// same except that it reads ShowBuilder, so the two differ only in which property of the color
    /// space is written.
    /// </summary>
    internal static void SaveLine(Stream dataPosition, PdfColorSpace activeNode, double[] previousVersion, int firstUserData, int syncObjectHeader)
    {
        NetworkDictionary.UncheckActivity(dataPosition, previousVersion, firstUserData, syncObjectHeader);
        NetworkDictionary.CloseTeltanex(dataPosition, activeNode.PrintMemory + FormSerializer.CloseTeltanex(24266));
    }

    /// <summary>
    /// The components and the name are each optional; a null one is skipped, and the 24269 string
    /// is always written last. A name is followed by the 17989 string, as in DisconnectTreeNode.
    /// </summary>
    internal static void SearchProcess(Stream dataPosition, PdfColorSpace activeNode, string previousVersion, double[] firstUserData,
        int syncObjectHeader, int parentLock)
    {
        if (firstUserData != null)
            NetworkDictionary.UncheckActivity(dataPosition, firstUserData, syncObjectHeader, parentLock);
        if (previousVersion != null)
            NetworkDictionary.CloseTeltanex(dataPosition, previousVersion + FormSerializer.CloseTeltanex(17989));
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24269));
    }

    internal static void CleanDirectory(Stream dataPosition, PdfColorSpace activeNode, double[] previousVersion, int firstUserData, int syncObjectHeader)
    {
        NetworkDictionary.UncheckActivity(dataPosition, previousVersion, firstUserData, syncObjectHeader);
        NetworkDictionary.CloseTeltanex(dataPosition, activeNode.ShowBuilder + FormSerializer.CloseTeltanex(24266));
    }

    /// <summary>
    /// Same sequence as SearchProcess, but it ends with the 24278 string.
    /// </summary>
    internal static void CopyDockingPane(Stream dataPosition, PdfColorSpace activeNode, string previousVersion, double[] firstUserData,
        int syncObjectHeader, int parentLock)
    {
        if (firstUserData != null)
            NetworkDictionary.UncheckActivity(dataPosition, firstUserData, syncObjectHeader, parentLock);
        if (previousVersion != null)
            NetworkDictionary.CloseTeltanex(dataPosition, previousVersion + FormSerializer.CloseTeltanex(17989));
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24278));
    }

    /// <summary>
    /// These parameterless writers pass only a fixed string and differ only in the number handed to
    /// FormSerializer.
    /// </summary>
    internal static void ExtractGroup(Stream dataPosition)
    {
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24287));
    }

    internal static void ShowAspect(Stream dataPosition)
    {
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24292));
    }

    internal static void CloneLine(Stream dataPosition)
    {
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24297));
    }

    internal static void ExitDrive(Stream dataPosition)
    {
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24304));
    }

    internal static void DeployDeployment(Stream dataPosition)
    {
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24309));
    }

    internal static void UnregisterBitmap(Stream dataPosition)
    {
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24316));
    }

    internal static void FreeOutline(Stream dataPosition, string activeNode)
    {
        NetworkDictionary.CloseTeltanex(dataPosition, activeNode);
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24321));
    }

    /// <summary>
    /// This string is the one JoinRegistry, OpenStore, FreeStub and some RebuildFunction paths
    /// write after their last segment.
    /// </summary>
    internal static void ProcessTextFile(Stream dataPosition)
    {
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24330));
    }

    /// <summary>
    /// Writes a point, then the 24335 string. The shape writers here open with this call on their
    /// first point, except RebuildFunction with pathSet 3 and reasonHandle, and EditAspect with its
    /// flag set.
    /// </summary>
    internal static void ExitTextFile(Stream dataPosition, double activeNode, double previousVersion)
    {
        NetworkDictionary.UncheckActivity(dataPosition, new double[] {activeNode, previousVersion});
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24335));
    }

    /// <summary>
    /// Writes a point, then the 24340 string. The shape writers use it for single-point steps after
    /// the first point.
    /// </summary>
    internal static void AttachOptions(Stream dataPosition, double activeNode, double previousVersion)
    {
        NetworkDictionary.UncheckActivity(dataPosition, new double[] {activeNode, previousVersion});
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24340));
    }

    /// <summary>
    /// Writes three points (six numbers), then the 24345 string. The arc and ellipse writers pass
    /// two control points and an end point here.
    /// </summary>
    internal static void ResolveNetwork(Stream dataPosition, double activeNode, double previousVersion, double firstUserData, double syncObjectHeader, double parentLock, double queryCache)
    {
        NetworkDictionary.UncheckActivity(dataPosition, new double[] {activeNode, previousVersion, firstUserData, syncObjectHeader, parentLock, queryCache});
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24345));
    }

    /// <summary>
    /// UncheckNode and DisableToolbar each write two points and then their own string. InsertStore
    /// uses DisableToolbar with a corner point and the next inset point.
    /// </summary>
    internal static void UncheckNode(Stream dataPosition, double activeNode, double previousVersion, double firstUserData, double syncObjectHeader)
    {
        NetworkDictionary.UncheckActivity(dataPosition, new double[] {activeNode, previousVersion, firstUserData, syncObjectHeader});
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24350));
    }

    internal static void DisableToolbar(Stream dataPosition, double activeNode, double previousVersion, double firstUserData, double syncObjectHeader)
    {
        NetworkDictionary.UncheckActivity(dataPosition, new double[] {activeNode, previousVersion, firstUserData, syncObjectHeader});
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24355));
    }

    /// <summary>
    /// Writes the first point through ExitTextFile and the second through AttachOptions: a
    /// two-point path with no closing call.
    /// </summary>
    internal static void SearchPlugin(Stream dataPosition, double activeNode, double previousVersion, double firstUserData, double syncObjectHeader)
    {
        PageFactory.ExitTextFile(dataPosition, activeNode, previousVersion);
        PageFactory.AttachOptions(dataPosition, firstUserData, syncObjectHeader);
    }

    /// <summary>
    /// Writes a rectangle at (activeNode, previousVersion) with width firstUserData and height
    /// syncObjectHeader, turned by parentLock degrees about that corner. The corner is the pivot,
    /// so it is written unrotated; the other three corners are rotated, written in order, and
    /// closed with ProcessTextFile. At angle 0 the corners are (x, y), (x + w, y), (x + w, y + h),
    /// (x, y + h).
    /// </summary>
    internal static void JoinRegistry(Stream dataPosition, double activeNode, double previousVersion, double firstUserData,
        double syncObjectHeader, double parentLock)
    {
        double mp1x, mp1y;
        PageFactory.AttachAssembly(activeNode, previousVersion, activeNode + firstUserData, previousVersion, parentLock, out mp1x, out mp1y);
        double mp2x, mp2y;
        PageFactory.AttachAssembly(activeNode, previousVersion, activeNode + firstUserData, previousVersion + syncObjectHeader, parentLock, out mp2x, out mp2y);
        double mp3x, mp3y;
        PageFactory.AttachAssembly(activeNode, previousVersion, activeNode, previousVersion + syncObjectHeader, parentLock, out mp3x, out mp3y);

        PageFactory.ExitTextFile(dataPosition, activeNode, previousVersion);
        PageFactory.AttachOptions(dataPosition, mp1x, mp1y);
        PageFactory.AttachOptions(dataPosition, mp2x, mp2y);
        PageFactory.AttachOptions(dataPosition, mp3x, mp3y);
        PageFactory.ProcessTextFile(dataPosition);
    }

    /// <summary>
    /// Writes a rectangle with cut corners. Each corner becomes a two-point step from the corner
    /// point to a point inset along the next edge; the insets are parentLock / 2 along x and
    /// queryCache / 2 along y. Every point except the pivot (activeNode, previousVersion) is
    /// rotated by currentReason degrees before it is written.
    /// </summary>
    internal static void InsertStore(Stream dataPosition, double activeNode, double previousVersion, double firstUserData, double syncObjectHeader, double parentLock,
        double queryCache, double currentReason)
    {
        double mp0x = activeNode, mp0y = previousVersion;
        double mp1x = activeNode + firstUserData, mp1y = previousVersion;
        double mp2x = activeNode + firstUserData, mp2y = previousVersion + syncObjectHeader;
        double mp3x = activeNode, mp3y = previousVersion + syncObjectHeader;

        // mpAB lies on the edge from corner A toward corner B, inset from A. mp10 sits on the same
        // bottom edge but inset from corner 1, so the step from mp01 to mp10 covers the run
        // between the two corners.
        double mp01x = activeNode + parentLock / 2, mp01y = previousVersion;
        double mp12x = activeNode + firstUserData, mp12y = previousVersion + queryCache / 2;
        double mp23x = activeNode + firstUserData - parentLock / 2, mp23y = previousVersion + syncObjectHeader;
        double mp30x = activeNode, mp30y = previousVersion + syncObjectHeader - queryCache / 2;

        double mp10x = activeNode + firstUserData - parentLock / 2, mp10y = previousVersion;
        double mp21x = activeNode + firstUserData, mp21y = previousVersion + syncObjectHeader - queryCache / 2;
        double mp32x = activeNode + parentLock / 2, mp32y = previousVersion + syncObjectHeader;
        double mp03x = activeNode, mp03y = previousVersion + queryCache / 2;

        PageFactory.AttachAssembly(activeNode, previousVersion, mp1x, mp1y, currentReason, out mp1x, out mp1y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp2x, mp2y, currentReason, out mp2x, out mp2y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp3x, mp3y, currentReason, out mp3x, out mp3y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp01x, mp01y, currentReason, out mp01x, out mp01y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp12x, mp12y, currentReason, out mp12x, out mp12y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp23x, mp23y, currentReason, out mp23x, out mp23y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp30x, mp30y, currentReason, out mp30x, out mp30y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp10x, mp10y, currentReason, out mp10x, out mp10y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp21x, mp21y, currentReason, out mp21x, out mp21y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp32x, mp32y, currentReason, out mp32x, out mp32y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp03x, mp03y, currentReason, out mp03x, out mp03y);
        
        // Path order: start at mp01, step to mp10, go round the corner through mp1 to mp12, step
        // to mp21, and so on. The last corner goes through mp0 back to mp01, and no
        // ProcessTextFile follows.
        PageFactory.ExitTextFile(dataPosition, mp01x, mp01y);
        PageFactory.AttachOptions(dataPosition, mp10x, mp10y);
        PageFactory.DisableToolbar(dataPosition, mp1x, mp1y, mp12x, mp12y);
        PageFactory.AttachOptions(dataPosition, mp21x, mp21y);
        PageFactory.DisableToolbar(dataPosition, mp2x, mp2y, mp23x, mp23y);
        PageFactory.AttachOptions(dataPosition, mp32x, mp32y);
        PageFactory.DisableToolbar(dataPosition, mp3x, mp3y, mp30x, mp30y);
        PageFactory.AttachOptions(dataPosition, mp03x, mp03y);
        PageFactory.DisableToolbar(dataPosition, mp0x, mp0y, mp01x, mp01y);
    }

    /// <summary>
    /// Writes a rounded rectangle at (activeNode, previousVersion), width firstUserData, height
    /// syncObjectHeader, with corner radii rx = parentLock / 2 and ry = queryCache / 2, rotated by
    /// currentReason degrees about that corner. Each corner is one cubic from the end of one edge
    /// run to the start of the next, with control points f·r from those ends toward the corner.
    /// Example: width 100 and rx 10 make the bottom run go from x + 10 to x + 90, with its first
    /// control point at x + 95.5.
    /// </summary>
    internal static void UpdateMethod(Stream dataPosition, double activeNode, double previousVersion, double firstUserData, double syncObjectHeader,
        double parentLock, double queryCache, double currentReason)
    {
        double f = 0.55;
        double rx = parentLock / 2;
        double ry = queryCache / 2;

        double mp00x = activeNode + rx, mp00y = previousVersion;
        double mp10x = activeNode + firstUserData - rx, mp10y = previousVersion;
        double mp11x = mp10x + f * rx, mp11y = previousVersion;
        double mp12x = activeNode + firstUserData, mp12y = previousVersion + ry - f * ry;
        double mp13x = activeNode + firstUserData, mp13y = previousVersion + ry;
        double mp14x = activeNode + firstUserData, mp14y = previousVersion + syncObjectHeader - ry;
        double mp15x = activeNode + firstUserData, mp15y = mp14y + f * ry;
        double mp16x = activeNode + firstUserData - rx + f * rx, mp16y = previousVersion + syncObjectHeader;
        double mp17x = activeNode + firstUserData - rx, mp17y = previousVersion + syncObjectHeader;
        double mp20x = activeNode + rx, mp20y = previousVersion + syncObjectHeader;
        double mp21x = mp20x - f * rx, mp21y = previousVersion + syncObjectHeader;
        double mp23x = activeNode, mp23y = previousVersion + syncObjectHeader - ry + f * ry;
        double mp24x = activeNode, mp24y = previousVersion + syncObjectHeader - ry;
        double mp25x = activeNode, mp25y = previousVersion + ry;
        double mp26x = activeNode, mp26y = mp25y - f * ry;
        double mp27x = activeNode + rx - f * rx, mp27y = previousVersion;
        double mp30x = activeNode + rx, mp30y = previousVersion;

        // Every listed point is rotated. The pivot corner itself is never written, because each
        // corner is replaced by its curve.
        PageFactory.AttachAssembly(activeNode, previousVersion, mp00x, mp00y, currentReason, out mp00x, out mp00y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp10x, mp10y, currentReason, out mp10x, out mp10y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp11x, mp11y, currentReason, out mp11x, out mp11y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp12x, mp12y, currentReason, out mp12x, out mp12y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp13x, mp13y, currentReason, out mp13x, out mp13y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp14x, mp14y, currentReason, out mp14x, out mp14y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp15x, mp15y, currentReason, out mp15x, out mp15y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp16x, mp16y, currentReason, out mp16x, out mp16y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp17x, mp17y, currentReason, out mp17x, out mp17y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp20x, mp20y, currentReason, out mp20x, out mp20y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp21x, mp21y, currentReason, out mp21x, out mp21y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp23x, mp23y, currentReason, out mp23x, out mp23y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp24x, mp24y, currentReason, out mp24x, out mp24y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp25x, mp25y, currentReason, out mp25x, out mp25y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp26x, mp26y, currentReason, out mp26x, out mp26y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp27x, mp27y, currentReason, out mp27x, out mp27y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp30x, mp30y, currentReason, out mp30x, out mp30y);
        
        // The last curve ends at mp30, which equals mp00 both before and after rotation, so the
        // outline returns to its start without a ProcessTextFile call.
        PageFactory.ExitTextFile(dataPosition, mp00x, mp00y);
        PageFactory.AttachOptions(dataPosition, mp10x, mp10y);
        PageFactory.ResolveNetwork(dataPosition, mp11x, mp11y, mp12x, mp12y, mp13x, mp13y);
        PageFactory.AttachOptions(dataPosition, mp14x, mp14y);
        PageFactory.ResolveNetwork(dataPosition, mp15x, mp15y, mp16x, mp16y, mp17x, mp17y);
        PageFactory.AttachOptions(dataPosition, mp20x, mp20y);
        PageFactory.ResolveNetwork(dataPosition, mp21x, mp21y, mp23x, mp23y, mp24x, mp24y);
        PageFactory.AttachOptions(dataPosition, mp25x, mp25y);
        PageFactory.ResolveNetwork(dataPosition, mp26x, mp26y, mp27x, mp27y, mp30x, mp30y);
    }

    /// <summary>
    /// Writes a polyline from a flat [x0, y0, x1, y1, ...] array. The first pair opens the path,
    /// each later pair is one AttachOptions step, and ProcessTextFile ends it. The array needs at
    /// least two values and an even count; an odd count makes activeNode[i + 1] read past the end
    /// and throw.
    /// </summary>
    internal static void OpenStore(Stream dataPosition, double[] activeNode)
    {
        PageFactory.ExitTextFile(dataPosition, activeNode[0], activeNode[1]);
        for (int i = 2; i < activeNode.Length; i += 2)
            PageFactory.AttachOptions(dataPosition, activeNode[i], activeNode[i + 1]);
        PageFactory.ProcessTextFile(dataPosition);
    }

    /// <summary>
    /// Each inner array becomes its own path through OpenStore, written in array order; an empty
    /// outer array writes nothing.
    /// </summary>
    internal static void RegisterAddin(Stream dataPosition, double[][] activeNode)
    {
        for (int i = 0; i < activeNode.Length; i++)
            OpenStore(dataPosition, activeNode[i]);
    }

    /// <summary>
    /// Writes an ellipse filling the box at (activeNode, previousVersion), width firstUserData,
    /// height syncObjectHeader, as four cubic curves rotated by parentLock degrees about the box
    /// corner. The path starts at the middle of the x + width side and passes the y + height side,
    /// the x side and the y side. It ends at mp12, which equals mp00. Control points sit f·r from
    /// each quarter point, along the box sides.
    /// </summary>
    internal static void ExtractImage(Stream dataPosition, double activeNode, double previousVersion, double firstUserData, double syncObjectHeader, double parentLock)
    {
        double f = 0.55;
        double rx = firstUserData / 2;
        double ry = syncObjectHeader / 2;

        double mp00x = activeNode + firstUserData, mp00y = previousVersion + ry;
        double mp01x = activeNode + firstUserData, mp01y = previousVersion + ry + f * ry;
        double mp02x = activeNode + rx + f * rx, mp02y = previousVersion + syncObjectHeader;
        double mp03x = activeNode + rx, mp03y = previousVersion + syncObjectHeader;
        double mp04x = activeNode + rx - f * rx, mp04y = previousVersion + syncObjectHeader;
        double mp05x = activeNode, mp05y = previousVersion + ry + f * ry;
        double mp06x = activeNode, mp06y = previousVersion + ry;
        double mp07x = activeNode, mp07y = previousVersion + ry - f * ry;
        double mp08x = activeNode + rx - f * rx, mp08y = previousVersion;
        double mp09x = activeNode + rx, mp09y = previousVersion;
        double mp10x = activeNode + rx + f * rx, mp10y = previousVersion;
        double mp11x = activeNode + firstUserData, mp11y = previousVersion + ry - f * ry;
        double mp12x = activeNode + firstUserData, mp12y = previousVersion + ry;

        PageFactory.AttachAssembly(activeNode, previousVersion, mp00x, mp00y, parentLock, out mp00x, out mp00y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp01x, mp01y, parentLock, out mp01x, out mp01y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp02x, mp02y, parentLock, out mp02x, out mp02y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp03x, mp03y, parentLock, out mp03x, out mp03y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp04x, mp04y, parentLock, out mp04x, out mp04y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp05x, mp05y, parentLock, out mp05x, out mp05y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp06x, mp06y, parentLock, out mp06x, out mp06y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp07x, mp07y, parentLock, out mp07x, out mp07y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp08x, mp08y, parentLock, out mp08x, out mp08y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp09x, mp09y, parentLock, out mp09x, out mp09y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp10x, mp10y, parentLock, out mp10x, out mp10y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp11x, mp11y, parentLock, out mp11x, out mp11y);
        PageFactory.AttachAssembly(activeNode, previousVersion, mp12x, mp12y, parentLock, out mp12x, out mp12y);

        PageFactory.ExitTextFile(dataPosition, mp00x, mp00y);
        PageFactory.ResolveNetwork(dataPosition, mp01x, mp01y, mp02x, mp02y, mp03x, mp03y);
        PageFactory.ResolveNetwork(dataPosition, mp04x, mp04y, mp05x, mp05y, mp06x, mp06y);
        PageFactory.ResolveNetwork(dataPosition, mp07x, mp07y, mp08x, mp08y, mp09x, mp09y);
        PageFactory.ResolveNetwork(dataPosition, mp10x, mp10y, mp11x, mp11y, mp12x, mp12y);
    }

    /// <summary>
    /// Writes an arc of the ellipse in the box (activeNode, previousVersion, firstUserData,
    /// syncObjectHeader), starting at parentLock degrees and sweeping queryCache degrees. The arc
    /// is split as in LoadMemory and rotated by currentReason degrees about the box corner. pathSet
    /// sets how the path opens and ends: 0 opens at the arc start and leaves the path open; 1 opens
    /// at the centre and steps to the arc start, giving a wedge; 2 opens at the arc start and ends
    /// with ProcessTextFile; 3 with reasonHandle steps to the start through AttachOptions and ends
    /// with ProcessTextFile; 3 without reasonHandle acts like 0.
    /// </summary>
    internal static void RebuildFunction(Stream dataPosition, double activeNode, double previousVersion, double firstUserData, double syncObjectHeader,
        double parentLock, double queryCache, double currentReason, int pathSet, bool reasonHandle)
    {
        double step;
        int segments;

        if (Math.Abs(queryCache) <= 90.0)
        {
            step = queryCache;
            segments = 1;
        }
        else
        {
            segments = (int) Math.Ceiling(Math.Abs(queryCache) / 90.0);
            step = queryCache / segments;
        }

        double rx = firstUserData / 2;
        double ry = syncObjectHeader / 2;
        double halfStep = (double)(step * Math.PI / 360);

        double f = (double) Math.Abs(1.3333333333333333 * (1 - Math.Cos(halfStep)) / Math.Sin(halfStep));

        bool firstVisit = true;
        double[] bezierPoints = null;

        for (int i = 0; i < segments; i++)
        {
            double xe = activeNode + firstUserData / 2;
            double ye = previousVersion + syncObjectHeader / 2;
            double beta1 = (double)((parentLock + i * step) * Math.PI / 180);
            double beta2 = (double)((parentLock + (i + 1) * step) * Math.PI / 180);

            double cosBeta1 = (double) Math.Cos(beta1);
            double cosBeta2 = (double) Math.Cos(beta2);
            double sinBeta1 = (double) Math.Sin(beta1);
            double sinBeta2 = (double) Math.Sin(beta2);

            if (step > 0)
            {
                bezierPoints = new double[] {xe + rx * cosBeta1, ye - ry * sinBeta1, xe + rx * (cosBeta1 - f * sinBeta1), ye - ry * (sinBeta1 + f * cosBeta1),
                    xe + rx * (cosBeta2 + f * sinBeta2), ye - ry * (sinBeta2 - f * cosBeta2), xe + rx * cosBeta2, ye - ry * sinBeta2};
            }
            else
            {
                bezierPoints = new double[] {xe + rx * cosBeta1, ye - ry * sinBeta1, xe + rx * (cosBeta1 + f * sinBeta1), ye - ry * (sinBeta1 - f * cosBeta1),
                    xe + rx * (cosBeta2 - f * sinBeta2), ye - ry * (sinBeta2 + f * cosBeta2), xe + rx * cosBeta2, ye - ry * sinBeta2};
            }

            // The centre is rotated as well, because pathSet 1 writes it as the wedge's first
            // point. It is recomputed unrotated at the top of each pass.
            PageFactory.AttachAssembly(activeNode, previousVersion, xe, ye, currentReason, out xe, out ye);
            PageFactory.AttachAssembly(activeNode, previousVersion, bezierPoints[0], bezierPoints[1], currentReason, out bezierPoints[0], out bezierPoints[1]);
            PageFactory.AttachAssembly(activeNode, previousVersion, bezierPoints[2], bezierPoints[3], currentReason, out bezierPoints[2], out bezierPoints[3]);
            PageFactory.AttachAssembly(activeNode, previousVersion, bezierPoints[4], bezierPoints[5], currentReason, out bezierPoints[4], out bezierPoints[5]);
            PageFactory.AttachAssembly(activeNode, previousVersion, bezierPoints[6], bezierPoints[7], currentReason, out bezierPoints[6], out bezierPoints[7]);

            // Only the first piece writes an opening point; later pieces start where the previous
            // ResolveNetwork ended. A pathSet outside 0 to 3 writes no opening point at all.
            if (firstVisit)
            {
                switch (pathSet)
                {
                    case 0:
                    case 2:
                    case 3:
                        if (pathSet == 3 && reasonHandle)
                            PageFactory.AttachOptions(dataPosition, bezierPoints[0], bezierPoints[1]);
                        else
                            PageFactory.ExitTextFile(dataPosition, bezierPoints[0], bezierPoints[1]);
                        break;

                    case 1:
                        PageFactory.ExitTextFile(dataPosition, xe, ye);
                        PageFactory.AttachOptions(dataPosition, bezierPoints[0], bezierPoints[1]);
                        break;
                }
                firstVisit = false;
            }

            PageFactory.ResolveNetwork(dataPosition, bezierPoints[2], bezierPoints[3], bezierPoints[4], bezierPoints[5], bezierPoints[6], bezierPoints[7]);
        }

        // && binds tighter than ||, so this reads: pathSet 1, or 2, or (3 and reasonHandle).
        if (pathSet == 1 || pathSet == 2 || pathSet == 3 && reasonHandle)
        {
            PageFactory.ProcessTextFile(dataPosition);
        }
    }

    /// <summary>
    /// Writes the same rotated arc as RebuildFunction, but run from its end back to its start. With
    /// pathSet false the path opens at the arc's end. With it true the end point is dropped and the
    /// curves follow on from whatever point the path is already at. Nothing here ends the path.
    /// </summary>
    internal static void EditAspect(Stream dataPosition, double activeNode, double previousVersion, double firstUserData, double syncObjectHeader,
        double parentLock, double queryCache, double currentReason, bool pathSet)
    {
        double step;
        int segments;

        if (Math.Abs(queryCache) <= 90.0)
        {
            step = queryCache;
            segments = 1;
        }
        else
        {
            segments = (int)Math.Ceiling(Math.Abs(queryCache) / 90.0);
            step = queryCache / segments;
        }

        // f and g are the two radii and h is the control-point fraction, the same values as rx, ry
        // and f in RebuildFunction.
        double f = firstUserData / 2;
        double g = syncObjectHeader / 2;
        double halfStep = (double)(step * Math.PI / 360);

        double h = (double)Math.Abs(1.3333333333333333 * (1 - Math.Cos(halfStep)) / Math.Sin(halfStep));

        List<double> list = new List<double>();

        bool firstVisit = true;
        double[] bezierPoints = null;

        for (int i = 0; i < segments; i++)
        {
            double xe = activeNode + firstUserData / 2;
            double ye = previousVersion + syncObjectHeader / 2;
            double beta1 = (double)((parentLock + i * step) * Math.PI / 180);
            double beta2 = (double)((parentLock + (i + 1) * step) * Math.PI / 180);

            double cosBeta1 = (double)Math.Cos(beta1);
            double cosBeta2 = (double)Math.Cos(beta2);
            double sinBeta1 = (double)Math.Sin(beta1);
            double sinBeta2 = (double)Math.Sin(beta2);

            if (step > 0)
            {
                bezierPoints = new double[] {xe + f * cosBeta1, ye - g * sinBeta1, xe + f * (cosBeta1 - h * sinBeta1), ye - g * (sinBeta1 + h * cosBeta1),
                    xe + f * (cosBeta2 + h * sinBeta2), ye - g * (sinBeta2 - h * cosBeta2), xe + f * cosBeta2, ye - g * sinBeta2};
            }
            else
            {
                bezierPoints = new double[] {xe + f * cosBeta1, ye - g * sinBeta1, xe + f * (cosBeta1 + h * sinBeta1), ye - g * (sinBeta1 - h * cosBeta1),
                    xe + f * (cosBeta2 - h * sinBeta2), ye - g * (sinBeta2 + h * cosBeta2), xe + f * cosBeta2, ye - g * sinBeta2};
            }

            PageFactory.AttachAssembly(activeNode, previousVersion, xe, ye, currentReason, out xe, out ye);
            PageFactory.AttachAssembly(activeNode, previousVersion, bezierPoints[0], bezierPoints[1], currentReason, out bezierPoints[0], out bezierPoints[1]);
            PageFactory.AttachAssembly(activeNode, previousVersion, bezierPoints[2], bezierPoints[3], currentReason, out bezierPoints[2], out bezierPoints[3]);
            PageFactory.AttachAssembly(activeNode, previousVersion, bezierPoints[4], bezierPoints[5], currentReason, out bezierPoints[4], out bezierPoints[5]);
            PageFactory.AttachAssembly(activeNode, previousVersion, bezierPoints[6], bezierPoints[7], currentReason, out bezierPoints[6], out bezierPoints[7]);

            // Coordinates are stored y first, then x, so that reversing the whole list later
            // restores x, y order while also reversing the point order. One piece stored as [y0,
            // x0, y1, x1, y2, x2, y3, x3] reverses to [x3, y3, x2, y2, x1, y1, x0, y0]: it starts
            // at the old end with the control points swapped, which is the same cubic run
            // backwards.
            if (firstVisit)
            {
                list.Add(bezierPoints[1]);
                list.Add(bezierPoints[0]);
                firstVisit = false;
            }

            list.Add(bezierPoints[3]);
            list.Add(bezierPoints[2]);
            list.Add(bezierPoints[5]);
            list.Add(bezierPoints[4]);
            list.Add(bezierPoints[7]);
            list.Add(bezierPoints[6]);
        }

        // The last two entries are the final piece's end point. Removing them leaves the reversed
        // list starting at a control point and holding exactly six values per piece.
        if (pathSet)
            list.RemoveRange(list.Count - 2, 2);

        list.Reverse();

        int count = 0;

        // C# evaluates arguments left to right, so the first count++ reads x and the second reads
        // y.
        if (!pathSet)
            PageFactory.ExitTextFile(dataPosition, list[count++], list[count++]);

        // Each pass uses two control points and an end point. The list length is a multiple of six
        // here in both branches, so the reads stay in range.
        while (count < list.Count)
        {
            PageFactory.ResolveNetwork(dataPosition, list[count], list[count + 1], list[count + 2], list[count + 3], list[count + 4], list[count + 5]);
            count += 6;
        }
    }

    /// <summary>
    /// Writes one cubic piece, a start point followed by two control points and an end point,
    /// without ending the path.
    /// </summary>
    internal static void CleanSymbol(Stream dataPosition, double activeNode, double previousVersion, double firstUserData, double syncObjectHeader,
        double parentLock, double queryCache, double currentReason, double pathSet)
    {
        PageFactory.ExitTextFile(dataPosition, activeNode, previousVersion);
        PageFactory.ResolveNetwork(dataPosition, firstUserData, syncObjectHeader, parentLock, queryCache, currentReason, pathSet);
    }

    /// <summary>
    /// Reads a flat array of [x0, y0] followed by groups of six values, one cubic per group, and
    /// ends with ProcessTextFile. The length must be 2 plus a multiple of six; otherwise the last
    /// group reads past the end and throws.
    /// </summary>
    internal static void FreeStub(Stream dataPosition, double[] activeNode)
    {
        PageFactory.ExitTextFile(dataPosition, activeNode[0], activeNode[1]);
        for (int i = 2; i < activeNode.Length; i += 6)
            PageFactory.ResolveNetwork(dataPosition, activeNode[i], activeNode[i + 1], activeNode[i + 2], activeNode[i + 3], activeNode[i + 4], activeNode[i + 5]);
        PageFactory.ProcessTextFile(dataPosition);
    }

    /// <summary>
    /// Writes the string activeNode, with a fixed suffix, under two six-value transforms. The first
    /// rotates by queryCache degrees with translation (ax, ay); the second scales by (currentReason
    /// · syncObjectList, -pathSet · reasonHandle). reasonHandle and syncObjectList work as sign
    /// flags: a value of -1 moves the anchor, as chosen below, and flips that axis of the scale.
    /// </summary>
    internal static void ViewRegistry(Stream dataPosition, string activeNode, double previousVersion, double firstUserData,
        double syncObjectHeader, double parentLock, double queryCache, double currentReason, double pathSet,
        int reasonHandle, int syncObjectList, bool sessionToken)
    {
        // The angle is negated before sin and cos are taken. The AttachAssembly calls below pass
        // -queryCache, which restores the caller's angle.
        queryCache = -queryCache;
        double sin = Math.Sin(Math.PI * queryCache / 180);
        double cos = Math.Cos(Math.PI * queryCache / 180);
        // Default anchor: the point parentLock away from (previousVersion, firstUserData) along
        // the rotated y direction. At angle 0 with parentLock 12, sin is 0 and cos is 1, so the
        // anchor is (x, y + 12).
        double ax = previousVersion - parentLock * sin;
        double ay = firstUserData + parentLock * cos;

        // Both flags -1: the anchor is (x + syncObjectHeader, y) rotated; only reasonHandle -1:
        // the unrotated origin; only syncObjectList -1: (x + syncObjectHeader, y + parentLock)
        // rotated. If neither is -1, the default above stays.
        if (reasonHandle == -1 && syncObjectList == -1)
            PageFactory.AttachAssembly(previousVersion, firstUserData, previousVersion + syncObjectHeader, firstUserData, -queryCache, out ax, out ay);
        else if (reasonHandle == -1)
        {
            ax = previousVersion;
            ay = firstUserData;
        }
        else if (syncObjectList == -1)
            PageFactory.AttachAssembly(previousVersion, firstUserData, previousVersion + syncObjectHeader, firstUserData + parentLock, -queryCache, out ax, out ay);

        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24223));
        // With sessionToken set, the 14590 string is written twice, each time with a gray color
        // space entry built from a one-element array and the values 0 and 1, all before the
        // transforms.
        if (sessionToken)
        {
            PageFactory.DisposeTreeNode(dataPosition, FormSerializer.CloseTeltanex(14590));
            PageFactory.CleanDirectory(dataPosition, new PdfGrayColorSpace(), new double[1], 0, 1);
            PageFactory.DetachRegistry(dataPosition, FormSerializer.CloseTeltanex(14590));
            PageFactory.SaveLine(dataPosition, new PdfGrayColorSpace(), new double[1], 0, 1);
        }

        NetworkDictionary.UncheckActivity(dataPosition, new double[] {cos, sin, -sin, cos, ax, ay});
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24027));
        NetworkDictionary.UncheckActivity(dataPosition, new double[] {currentReason * syncObjectList, 0, 0, -pathSet * reasonHandle, 0, 0});
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24027));
        NetworkDictionary.CloseTeltanex(dataPosition, activeNode + FormSerializer.CloseTeltanex(24360));
    }

    /// <summary>
    /// Writes four parts in order: ClearResource's transform block, DisconnectTreeNode's name and
    /// number, the raw bytes through AllocateForm, and ViewTextFile's closing string. The arguments
    /// move on the way: syncObjectHeader becomes ClearResource's integer, parentLock and queryCache
    /// its two single values, currentReason and pathSet the translation, and reasonHandle the
    /// angle.
    /// </summary>
    internal static void UnregisterFunction(Stream dataPosition, byte[] activeNode, string previousVersion, double firstUserData,
        int syncObjectHeader, double parentLock, double queryCache, double currentReason, double pathSet, double reasonHandle)
    {
        PageFactory.ClearResource(dataPosition, syncObjectHeader, parentLock, queryCache, currentReason, pathSet, reasonHandle);
        PageFactory.DisconnectTreeNode(dataPosition, previousVersion, firstUserData);
        PageFactory.AllocateForm(dataPosition, activeNode);
        PageFactory.ViewTextFile(dataPosition);
    }

    /// <summary>
    /// The transform [cos, sin, sin, -cos, e, f] has determinant -1: a rotation combined with a
    /// flip, unlike ViewRegistry's [cos, sin, -sin, cos]. After it, the integer is written as text
    /// with a fixed suffix, followed by the two single values through AttachRegistry and
    /// RegisterAssembly.
    /// </summary>
    internal static void ClearResource(Stream dataPosition, int activeNode, double previousVersion, double firstUserData, double syncObjectHeader, double parentLock, double queryCache)
    {
        queryCache = -queryCache;
        double sin = Math.Sin(Math.PI * queryCache / 180);
        double cos = Math.Cos(Math.PI * queryCache / 180);
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24373));
        NetworkDictionary.UncheckActivity(dataPosition, new double[] {cos, sin, sin, -cos, syncObjectHeader, parentLock});
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24380));
        NetworkDictionary.CloseTeltanex(dataPosition, activeNode.ToString() + FormSerializer.CloseTeltanex(24387));
        PageFactory.AttachRegistry(dataPosition, previousVersion);
        PageFactory.RegisterAssembly(dataPosition, firstUserData);
    }

    /// <summary>
    /// The int is widened to long and passed through NetworkDictionary.BatchBuildTemplate rather
    /// than the double-based UncheckActivity used elsewhere, then a fixed string follows.
    /// </summary>
    internal static void IncreaseCondition(Stream dataPosition, int activeNode)
    {
        NetworkDictionary.BatchBuildTemplate(dataPosition, new long[]{activeNode});
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24396));
    }

    internal static void AllocateForm(Stream dataPosition, byte[] activeNode)
    {
        PageFactory.AllocateForm(dataPosition, activeNode, activeNode.Length);
    }

    /// <summary>
    /// Writes one fixed byte, the first previousVersion bytes of activeNode, then a fixed string.
    /// Stream.Write throws when previousVersion is negative or larger than the array, so the count
    /// must stay within activeNode.Length.
    /// </summary>
    internal static void AllocateForm(Stream dataPosition, byte[] activeNode, int previousVersion)
    {
        dataPosition.WriteByte(0x5B);
        dataPosition.Write(activeNode, 0, previousVersion);
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24403));
    }

    internal static void UnregisterXmlFile(Stream dataPosition, double activeNode)
    {
        NetworkDictionary.UncheckActivity(dataPosition, new double[] {activeNode});
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24414));
    }

    internal static void QuoteCondition(Stream dataPosition, double activeNode, double previousVersion)
    {
        NetworkDictionary.UncheckActivity(dataPosition, new double[] {activeNode, previousVersion});
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24421));
    }

    /// <summary>
    /// Writes the name joined to the 17989 string, then one number, then a closing string.
    /// </summary>
    internal static void DisconnectTreeNode(Stream dataPosition, string activeNode, double previousVersion)
    {
        NetworkDictionary.CloseTeltanex(dataPosition, activeNode + FormSerializer.CloseTeltanex(17989));
        NetworkDictionary.UncheckActivity(dataPosition, new double[] {previousVersion});
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24428));
    }

    internal static void ViewTextFile(Stream dataPosition)
    {
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24435));
    }

    internal static void AttachRegistry(Stream dataPosition, double activeNode)
    {
        NetworkDictionary.UncheckActivity(dataPosition, new double[] {activeNode});
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24442));
    }

    internal static void RegisterAssembly(Stream dataPosition, double activeNode)
    {
        NetworkDictionary.UncheckActivity(dataPosition, new double[] {activeNode});
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24449));
    }

    /// <summary>
    /// The string first goes through OptionsService.NavigateMemory, together with a flag for
    /// whether it starts with the 202 string, and the result is written with a fixed suffix. A null
    /// activeNode throws at StartsWith before anything is written.
    /// </summary>
    internal static void SortWindow(Stream dataPosition, string activeNode)
    {
        string enc = (OptionsService.NavigateMemory(activeNode, activeNode.StartsWith(FormSerializer.CloseTeltanex(202))));
        NetworkDictionary.CloseTeltanex(dataPosition, enc + FormSerializer.CloseTeltanex(24456));
    }

    /// <summary>
    /// Writes the same processed name, then the dictionary through a NetworkToken built on this
    /// stream with a new ViewService and the values 0 and false, then the closing string it shares
    /// with BatchBuildIcon.
    /// </summary>
    internal static void SortWindow(Stream dataPosition, string activeNode, PdfCosDictionary previousVersion)
    {
        string enc = (OptionsService.NavigateMemory(activeNode, activeNode.StartsWith(FormSerializer.CloseTeltanex(202))));
        NetworkDictionary.CloseTeltanex(dataPosition, enc + FormSerializer.CloseTeltanex(17989));
        NetworkToken networkWriter = new NetworkToken(0, dataPosition, new ViewService(), false);
        previousVersion.AttachOptions(networkWriter, 0);
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24467));
    }

    /// <summary>
    /// Prefix, raw string and suffix go out as one concatenated string in a single call. Unlike
    /// SortWindow, the string does not pass through OptionsService first.
    /// </summary>
    internal static void BatchBuildIcon(Stream dataPosition, string activeNode)
    {
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24478) + activeNode + FormSerializer.CloseTeltanex(24467));
    }

    internal static void DisableMenu(Stream dataPosition)
    {
        NetworkDictionary.CloseTeltanex(dataPosition, FormSerializer.CloseTeltanex(24487));
    }
}
