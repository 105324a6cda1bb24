/*
 * Static helpers that turn geometry into a sequence of numeric operands and fixed tokens on a
 * System.IO.Stream. Pure geometry routines rotate a point about a pivot (ShowClient), clip a
 * polygon to an axis-aligned rectangle, and split elliptical arcs into cubic Bézier segments.
 * Writer routines hand operands to WindowLayout.DisposeImage, or WindowLayout.ReplaceAddin for
 * integers, and then a token from OptionsService.QuoteComponent to WindowLayout.QuoteComponent.
 * Shape methods are built from the small writers: InsertSymbol opens an outline, CloneGroup,
 * ResolveTreeNode and IncreaseTreeNode append segments, and FormatSolution ends some of them. No
 * state is kept, so the order of calls on one stream is the order their output lands.
 */
namespace MivaFen.Xamarin.iOS
{
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using System;

    internal class
QueueDictionary
    {
        /// <summary>
        /// Rotates (pointX, pointY) about (centerX, centerY) by angle degrees. The angle is
        /// measured with Y growing downward, so a positive angle turns toward smaller Y. Example:
        /// center (0,0), point (1,0), angle 90 gives (0,-1). A point equal to the center returns
        /// the center, because distance is 0.
        /// </summary>
        internal static void
 ShowClient(double
 centerX, double
 centerY, double
 pointX, double
 pointY, double 
angle, out double 
rotatedX, out double 
rotatedY)
        {
            rotatedX
 = pointX;
            rotatedY
 = pointY;
            // The radius stays fixed during the rotation, so only the polar angle changes.
            double
 distance = Math.Sqrt((pointX - centerX)*(pointX - centerX) + (pointY - centerY)*(pointY -centerY));
            // centerY - pointY flips Y before Atan2, so the result is in degrees with Y pointing
            // down. Atan2 covers all four quadrants.
            double
 pointAngle = (Math.Atan2(centerY - pointY, pointX - centerX) * 180)/ Math.PI;
            // Adding the requested turn here is the whole rotation. The two lines below convert
            // back from polar form.
            pointAngle
 += angle;
            // The Sin term is subtracted for Y below, which undoes the flip made when the angle
            // was taken.
            rotatedX 
= centerX + distance*Math.Cos(pointAngle*Math.PI / 180);
            rotatedY 
= centerY - distance*Math.Sin(pointAngle*Math.PI/180);
        }

        /// <summary>
        /// Wraps the six values in a PdfMatrix and returns whatever its IncreasePlugin computes.
        /// Every part of the result comes from that type.
        /// </summary>
        internal static double
 QuoteComponent(double
[] 
matrix)        {
            PdfMatrix
 pdfMatrix = new PdfMatrix(matrix); return
 pdfMatrix.IncreasePlugin();
        }

        /// <summary>
        /// Builds a six-value matrix (a, b, c, d, e, f) for a page rotation from box = {x0, y0, x1,
        /// y1}. Read as x' = a·x + c·y + e and y' = b·x + d·y + f, each case maps one box corner to
        /// the origin. Any rotation other than 0, 90, 180 or 270 returns null, so callers must
        /// handle null.
        /// </summary>
        internal static double
            [] DisposeImage(double
            [] 
box, int rotation)
        {
            double
 [] 
matrix = null;            switch(rotation)
            {
                // Plain translation. Example: box {10, 20, 110, 220} gives {1,0,0,1,-10,-20},
                // which moves (10,20) to (0,0).
                case
 0:
                    matrix
 = new double[]
 {1, 0, 0, 1, -box[0], -box[1]}; break;
                    // x' = -y + box[3] and y' = x - box[0], so corner (box[0], box[3]) lands at
                    // the origin.
                    case
 90:
                        matrix
 = new double[]{0, 1, -1, 0, box[3], -box[0]}; break;
                        // Both axes are negated and shifted by box[2] and box[3], so corner
                        // (box[2], box[3]) lands at the origin.
                        case
 180:
                            matrix
 = new double[]{-1, 0, 0, -1, box[2], box[3]}; break;
                            // x' = y - box[1] and y' = -x + box[2], so corner (box[2], box[1])
                            // lands at the origin.
                            case
 270:
                                matrix
 = new double[]{0, -1, 1, 0, -box[1], box[2]}; break;
            }
            // Still null when the switch matched no case.
            return
 matrix;
        }

        /// <summary>
        /// Returns true only when every point satisfies rectangle.IsPointInRectangle. An empty
        /// array returns true.
        /// </summary>
        internal static bool
 ReplaceAddin(PdfStandardRectangle 
rectangle, PdfPoint
[] 
points)
        {
            bool
 allInside = true; for (int
 i = 0; i < points.Length; i++)
            {
                // Because && short-circuits, the rectangle test stops running once any point
                // fails, although the loop still walks the rest of the array.
                allInside
 = allInside && rectangle.IsPointInRectangle(points[i]);             }

            return
 allInside;
        }

        /// <summary>
        /// True when rectangle.RemoveForm returns a non-empty array for these points. How that
        /// array is built is up to PdfStandardRectangle.
        /// </summary>
        internal static bool
 RemoveForm(PdfStandardRectangle 
rectangle, PdfPoint
[] 
points)
        {
            return
 rectangle.RemoveForm(points).Length > 0;
        }

        /// <summary>
        /// Clips a closed polygon to the rectangle whose low corner is clipCorners[0] and high
        /// corner is clipCorners[1], in the Sutherland–Hodgman style. The rectangle is applied one
        /// edge at a time, and each pass feeds its output list into the next. Once a pass leaves an
        /// empty list, the later passes and the result stay empty.
        /// </summary>
        internal static PdfPoint
 [] 
SortIcon(PdfPoint
[] 
clipCorners, PdfPoint
[] 
polygon)
        {
            // First pass: keeps the part of the polygon with Y <= the high corner's Y. The input
            // array is copied into a new list, so the caller's array is not changed.
            var
 clipped = FormatImage(clipCorners[1].Y, new System.Collections.Generic.List<PdfPoint>(polygon));
            clipped
 =BuildBuilder(clipCorners[1].X, clipped);
            // The last two passes keep Y >= the low Y, then X >= the low X.
            clipped
 = IncreasePlugin(clipCorners[0].Y, clipped);
            clipped
 = DisableOutline(clipCorners[0].X, clipped);
 return
 clipped.ToArray();
        }

        /// <summary>
        /// One clipping pass against the horizontal line Y = limit, keeping the side where Y &lt;=
        /// limit. Each edge runs from current to next, and the last vertex wraps to the first, so
        /// the polygon is treated as closed.
        /// </summary>
        private static System.Collections.Generic.List<PdfPoint> FormatImage
(double
 limit, System.Collections.Generic.List<PdfPoint> points)
        {
            var
 result = new System.Collections.Generic.List<PdfPoint>();            for (int
 i = 0; i < points.Count; i++)
            {
                PdfPoint
 current = points[i];                var
 next = (i == points.Count - 1) ? points[0] : points[i + 1];                if (current.Y <= limit)
                {
                    result.Add(current);                }
                // The edge must cross the line strictly. A vertex lying exactly on the limit
                // counts as inside and adds no extra intersection, so points on the boundary are
                // not duplicated.
                if ((current.Y < limit && next.Y > limit) || (current.Y > limit && next.Y < limit))
                {
                    // A vertical edge meets the line at its own X. This check keeps ViewActivity
                    // from working with an infinite slope.
                    if (current.X == next.X)
                    {
                        result.Add(new
 PdfPoint(current.X, limit));                    }
                    else
                    {
                        // The intersection follows current in the output, which keeps the vertices
                        // in the polygon's original order.
                        var
 intersection = ViewActivity(limit, current, next);                        result.Add(intersection);                    }
                }
            }
            return
 result;
        }

        /// <summary>
        /// Same pass as FormatImage but against the vertical line X = limit, keeping X &lt;= limit.
        /// Example with limit 10 and polygon (5,5),(15,5),(5,8): the result is
        /// (5,5),(10,5),(10,6.5),(5,8).
        /// </summary>
        private static System.Collections.Generic.List<PdfPoint> BuildBuilder
(double
 limit, System.Collections.Generic.List<PdfPoint> points)
        {
            var
 result = new System.Collections.Generic.List<PdfPoint>();            for (int
 i = 0; i < points.Count; i++)
            {
                PdfPoint
 current = points[i];                var
 next = (i == points.Count - 1) ? points[0] : points[i + 1];
                // Points with X exactly at the limit are kept.
                if (current.X <= limit)                    {
                        result.Add(current);                    }
                // Only a strict crossing of X = limit adds a point.
                if ((current.X < limit && next.X > limit) || (current.X > limit && next.X < limit))                {
                    if (current.Y == next.Y)                        {
                        result.Add(new
 PdfPoint(limit, current.Y));
                    }
                    else
                    {
                        // In the example, edge (15,5)-(5,8) has slope -0.3 and intercept 9.5, so Y
                        // at X=10 is 6.5.
                        var
 intersection = RemoveOptions(limit, current, next);                        result.Add(intersection);
                    }
                }
            }
            return
 result;
        }

        /// <summary>
        /// Mirror of FormatImage for the low Y edge: keeps Y &gt;= limit, and inserts crossings of
        /// Y = limit the same way.
        /// </summary>
        private static System.Collections.Generic.List<PdfPoint> IncreasePlugin
(double
 limit, System.Collections.Generic.List<PdfPoint> points)
        {
            var
 result = new System.Collections.Generic.List<PdfPoint>();            for (int
 i = 0; i < points.Count; i++)
            {
                PdfPoint
 current = points[i];                var
 next = (i == points.Count - 1) ? points[0] : points[i + 1];                if (current.Y >= limit)
                {
                    result.Add(current);                }
                if ((current.Y > limit && next.Y < limit) || (current.Y < limit && next.Y > limit))
                {
                    if (current.X == next.X)
                    {
                        result.Add(new
 PdfPoint(current.X, limit));                    }
                    else
                    {
                        var
 intersection = ViewActivity(limit, current, next);                        result.Add(intersection);                    }
                }
            }
            return
 result;
        }

        /// <summary>
        /// Mirror of BuildBuilder for the low X edge: keeps X &gt;= limit. A horizontal edge
        /// crossing the line yields (limit, current.Y) directly.
        /// </summary>
        private static System.Collections.Generic.List<PdfPoint> DisableOutline
(double
 limit, System.Collections.Generic.List<PdfPoint> points)
        {
            var
 result = new System.Collections.Generic.List<PdfPoint>();            for (int
 i = 0; i < points.Count; i++)
            {
                PdfPoint
 current = points[i];                var
 next = (i == points.Count - 1) ? points[0] : points[i + 1];                if (current.X >= limit)
                {
                    result.Add(current);                }
                if ((current.X < limit && next.X > limit) || (current.X > limit && next.X < limit))
                {
                    if (current.Y == next.Y)
                    {
                        result.Add(new
 PdfPoint(limit, current.Y));                    }
                    else
                    {
                        var
 intersection = RemoveOptions(limit, current, next);                        result.Add(intersection);                    }
                }
            }
            return
 result;
        }

        /// <summary>
        /// Returns the point on the line through start and end at the given X. Callers skip
        /// horizontal edges, for which they already know Y, before calling.
        /// </summary>
        private static PdfPoint RemoveOptions
(double
 x, PdfPoint
 start, PdfPoint
 end)
        {
            double
 slope, intercept; ConnectDevice(start, end, out slope, out intercept);            return new
 PdfPoint {X = x, Y = slope * x + intercept};
        }

        /// <summary>
        /// Returns the point on the line through start and end at the given Y by solving y =
        /// slope·x + intercept for x. Callers handle vertical edges themselves before calling.
        /// </summary>
        private static PdfPoint ViewActivity
(double
 y, PdfPoint
 start, PdfPoint
 end)
        {
            double
 slope, intercept; ConnectDevice(start, end, out slope, out intercept);            return new
 PdfPoint {X = (y - intercept) / slope, Y = y};
        }

        /// <summary>
        /// Computes the line y = slope·x + intercept through the two points. Both values divide by
        /// end.X - start.X, so start and end must not share an X.
        /// </summary>
        private static void ConnectDevice
(PdfPoint
 start, PdfPoint
 end, out double 
slope, out double 
intercept)
        {
            slope
 = (end.Y - start.Y) / (end.X - start.X);
            // At x = start.X this expression gives y = start.Y. Example: (15,5) and (5,8) give
            // intercept (25 - 120) / (-10) = 9.5.
            intercept
 = (start.Y * end.X - end.Y * start.X) / (end.X - start.X);
        }

        /// <summary>
        /// Approximates an elliptical arc inside the box (x, y, width, height) with cubic Bézier
        /// segments. It returns 8 values per segment: start, control 1, control 2, end. Angles are
        /// in degrees, with positive angles turning toward smaller Y.
        /// </summary>
        internal static double
 [] CloneConnection
(double
 x, double
 y, double
 width, double
 height, double 
startAngle, double 
sweepAngle)
        {
            // A sweep of up to 90 degrees in magnitude is one segment. A larger sweep is split
            // evenly so that no segment exceeds 90 degrees.
            double
 segmentAngle;            int
 segmentCount;            if (Math.Abs(sweepAngle) <= 90.0)
            {
                segmentAngle
 = sweepAngle; segmentCount = 1;            }
            else
            {
                // Example: a sweep of 200 gives Ceiling(2.22) = 3 segments of 66.67 degrees each.
                // A sweep of -200 gives 3 segments of -66.67.
                segmentCount
 = (int)Math.Ceiling(Math.Abs(sweepAngle) / 90.0);                segmentAngle
 = sweepAngle / segmentCount;
            }
            // controlFactor is 4/3·tan(segment/4), written as (1 - cos h) / sin h with h = half
            // the segment angle. For a 90-degree segment it is about 0.5523. Abs keeps it
            // positive, so the sign of the sweep is handled by the branches below.
            double
 [] points = new double
[segmentCount * 8]; double
 radiusX = width / 2.0; double
 radiusY = height / 2.0; double
 halfSegment = segmentAngle* Math.PI / 360.0;            double
 controlFactor = Math.Abs(4.0 / 3.0 * (1 - Math.Cos(halfSegment)) / Math.Sin(halfSegment));
            // The center is recomputed in each iteration but never changes. Each segment starts
            // where the previous one ended, because angle2 of segment k equals angle1 of segment
            // k+1.
            for (int
 segment = 0; segment < segmentCount; segment++)
            {
                double
 centerX = x + width / 2.0;                double
 centerY = y + height / 2.0;                double
 angle1 = (startAngle + segment * segmentAngle) * Math.PI / 180.0;                double
 angle2 = (startAngle + (segment + 1.0) * segmentAngle) * Math.PI / 180.0;                double
 cos1 = Math.Cos(angle1);                double
 cos2 = Math.Cos(angle2);                double
 sin1 = Math.Sin(angle1);                double
 sin2 = Math.Sin(angle2);                if (segmentAngle > 0)
                {
                    // Controls lie along the tangent from each endpoint, at controlFactor times
                    // the radii. For a positive sweep, the tangent at angle1 on (cos, -sin) points
                    // along (-sin, -cos).
                    points[8 * segment]
 = centerX + radiusX * cos1;                    points[8 * segment + 1] = centerY - radiusY * sin1;                    points[8 * segment + 2] = centerX + radiusX * (cos1 - controlFactor * sin1);                    points[8 * segment + 3] = centerY - radiusY * (sin1 + controlFactor * cos1);                    points[8 * segment + 4] = centerX + radiusX * (cos2 + controlFactor * sin2);                    points[8 * segment + 5] = centerY - radiusY * (sin2 - controlFactor * cos2);                    points[8 * segment + 6] = centerX + radiusX * cos2;                    points[8 * segment + 7] = centerY - radiusY * sin2;
                }
                else
                {
                    // For a negative sweep the direction of travel reverses, so every control
                    // offset changes sign compared with the branch above.
                    points[8 * segment]
 = centerX + radiusX * cos1;                    points[8 * segment + 1] = centerY - radiusY * sin1;                    points[8 * segment + 2] = centerX + radiusX * (cos1 + controlFactor * sin1);                    points[8 * segment + 3] = centerY - radiusY * (sin1 - controlFactor * cos1);                    points[8 * segment + 4] = centerX + radiusX * (cos2 - controlFactor * sin2);                    points[8 * segment + 5] = centerY - radiusY * (sin2 + controlFactor * cos2);                    points[8 * segment + 6] = centerX + radiusX * cos2;                    points[8 * segment + 7] = centerY - radiusY * sin2;
                }
            }
            return
 points;
        }

        /// <summary>
        /// Writes a token, one corner of the box chosen by rotation, the token that AddDevice also
        /// writes after its matrix, and a further token. Rotation 0 uses (x1,y2), 90 uses (x1,y1),
        /// 180 uses (x2,y1), and 270 or -90 uses (x2,y2). Any other rotation writes nothing.
        /// </summary>
        internal static void ChangeOutline
(System.IO.Stream stream, double
 x1, double
 y1, double
 x2, double 
y2, int 
rotation)
        {
            // The rotation cases compare exact integers and do not overlap, so at most one block
            // runs.
            if (rotation == 0)             {
                WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24570));
                WindowLayout.DisposeImage(stream, new double
[] {x1, y2});
                WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24587));
                WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24594));            }
            // Only the 90 case writes two tokens between the fixed token and the final 24594
            // token.
            if (rotation == 90)             {
                WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24570));
                WindowLayout.DisposeImage(stream, new double
[] {x1, y1});
                WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24587));
                WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24627));
                WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24594));            }
            // The 180 case ends after its own token and writes no trailing 24594 token.
            if (rotation == 180)             {
                WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24570));
                WindowLayout.DisposeImage(stream, new double
[] {x2, y1});
                WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24587));
                WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24660));            }
            // -90 is accepted here as an alias for 270.
            if (rotation == 270 || rotation == -90)             {
                WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24570));
                WindowLayout.DisposeImage(stream, new double
[] {x2, y2});
                WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24587));
                WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24693));
                WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24594));            }
        }

        /// <summary>
        /// The four methods from here to ShowEditor each write a single operand followed by their
        /// own token. OpenAddin and ShowEditor take an int, which becomes a double when it goes
        /// into the array.
        /// </summary>
        internal static void UnregisterActivator
(System.IO.Stream stream, double
 value)
        {
            WindowLayout.DisposeImage(stream, new double
[] {value});
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24726));
        }

        internal static void FormatStub
(System.IO.Stream stream, double
 value)
        {
            WindowLayout.DisposeImage(stream, new double
[] {value});
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24731));
        }

        internal static void OpenAddin
(System.IO.Stream stream, int 
value)
        {
            WindowLayout.DisposeImage(stream, new double
[] {value});
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24736));
        }

        internal static void ShowEditor
(System.IO.Stream stream, int 
value)
        {
            WindowLayout.DisposeImage(stream, new double
[] {value});
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24741));
        }

        /// <summary>
        /// Writes a number array and a phase framed by three tokens. A null pattern writes one
        /// different token and nothing else.
        /// </summary>
        internal static void AttachDeployment
(System.IO.Stream stream, double
            [] pattern, double
 phase)
        {
            // An empty but non-null array does not take this branch. It still goes through the
            // full form below with zero entries between the tokens.
            if (pattern == null)
            {
                WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24746));                return;            }

            // The order is: token, the pattern values, token, the phase, and the final token on
            // the next line.
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24761));            WindowLayout.DisposeImage(stream, pattern);            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24764));            WindowLayout.DisposeImage(stream, new double
[] {phase});
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24769));
        }

        /// <summary>
        /// Writes the six matrix values in the order given, followed by token 24587. ChangeOutline
        /// and OpenMethod use the same token after their own operands.
        /// </summary>
        internal static void AddDevice
(System.IO.Stream stream, double
 m11, double
 m12, double
 m21, double 
m22, double 
offsetX, double 
offsetY)
        {
            WindowLayout.DisposeImage(stream, new double
[] {m11, m12, m21, m22, offsetX, offsetY});
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24587));
        }

        /// <summary>
        /// OpenIcon, BuildDatabase, HideMenuItem and EnableStream write the name exactly as passed.
        /// They do not pass it through FormService.SortIcon the way FreeConnection does.
        /// </summary>
        internal static void OpenIcon
(System.IO.Stream stream, string 
name)
        {
            WindowLayout.QuoteComponent(stream, name);            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24774));
        }

        /// <summary>
        /// This is the same token OpenMethod writes first, before its matrices and text.
        /// </summary>
        internal static void ReduceReference
(System.IO.Stream stream)
        {
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24783));
        }

        internal static void ConnectEditor
(System.IO.Stream stream)
        {
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24565));
        }

        internal static void SelectStub
(System.IO.Stream stream)
        {
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24788));
        }

        internal static void InsertSolution
(System.IO.Stream stream)
        {
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24797));
        }

        /// <summary>
        /// OpenMethod uses this method, together with HideMenuItem, to write default gray color
        /// settings.
        /// </summary>
        internal static void BuildDatabase
(System.IO.Stream stream, string 
name)
        {
            WindowLayout.QuoteComponent(stream, name);            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24808));
        }

        internal static void HideMenuItem
(System.IO.Stream stream, string 
name)
        {
            WindowLayout.QuoteComponent(stream, name);            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24817));
        }

        /// <summary>
        /// Writes count components starting at offset, then the color space's NavigateRegistry
        /// string joined to token 24826. DeleteTreeNode is the same except that it uses the color
        /// space's DeleteTreeNode string.
        /// </summary>
        internal static void UncheckImage
(System.IO.Stream stream, PdfColorSpace 
colorSpace, double
            [] 
components, int 
offset, int 
count)
        {
            WindowLayout.DisposeImage(stream, components, offset, count);
            WindowLayout.QuoteComponent(stream, colorSpace.NavigateRegistry + OptionsService.QuoteComponent(24826));
        }

        /// <summary>
        /// Each part is optional: components are written only when not null, and the pattern name
        /// only when not null. The closing token is written in every case. The colorSpace argument
        /// is not read.
        /// </summary>
        internal static void NavigateRegistry
(System.IO.Stream stream, PdfColorSpace 
colorSpace, string 
patternName, double
[] 
components, int 
offset, int 
count)
        {
            // When components is null, offset and count are ignored.
            if (components != null)
            {
                WindowLayout.DisposeImage(stream, components, offset, count);
            }

            // The pattern name is followed by the same token that DisableMenuItem and
            // FreeConnection append after a name.
            if (patternName != null)
            {
                WindowLayout.QuoteComponent(stream, patternName + OptionsService.QuoteComponent(18537));
            }

            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24829));
        }

        /// <summary>
        /// Counterpart of UncheckImage. It uses the color space's DeleteTreeNode string with the
        /// same trailing token.
        /// </summary>
        internal static void DeleteTreeNode
(System.IO.Stream stream, PdfColorSpace 
colorSpace, double
            [] 
components, int 
offset, int 
count)
        {
            WindowLayout.DisposeImage(stream, components, offset, count);
            WindowLayout.QuoteComponent(stream, colorSpace.DeleteTreeNode + OptionsService.QuoteComponent(24826));
        }

        /// <summary>
        /// Same layout as NavigateRegistry but ends with token 24838. colorSpace is likewise not
        /// read here.
        /// </summary>
        internal static void JoinActivity
(System.IO.Stream stream, PdfColorSpace 
colorSpace, string 
patternName, double
[] 
components, int 
offset, int 
count)
        {
            if (components != null)
            {
                WindowLayout.DisposeImage(stream, components, offset, count);
            }

            if (patternName != null)
            {
                WindowLayout.QuoteComponent(stream, patternName + OptionsService.QuoteComponent(18537));
            }
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24838));
        }

        /// <summary>
        /// The methods from here to SplitProject, and FormatSolution below, each write one fixed
        /// token and nothing else.
        /// </summary>
        internal static void ToggleAspect
(System.IO.Stream stream)
        {
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24847));
        }

        internal static void AttachReference
(System.IO.Stream stream)
        {
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24852));
        }

        internal static void FindStore
(System.IO.Stream stream)
        {
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24857));
        }

        internal static void DisableXmlFile
(System.IO.Stream stream)
        {
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24864));
        }

        internal static void ResolveQueue
(System.IO.Stream stream)
        {
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24869));
        }

        internal static void SplitProject
(System.IO.Stream stream)
        {
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24876));
        }

        /// <summary>
        /// Writes the name as given, then token 24881.
        /// </summary>
        internal static void EnableStream
(System.IO.Stream stream, string 
name)
        {
            WindowLayout.QuoteComponent(stream, name);            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24881));
        }

        internal static void FormatSolution
(System.IO.Stream stream)
        {
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24890));
        }

        /// <summary>
        /// Writes (x, y) and token 24895. Every outline built by the shape methods below begins
        /// with this call.
        /// </summary>
        internal static void InsertSymbol
(System.IO.Stream stream, double
 x, double
 y)
        {
            WindowLayout.DisposeImage(stream, new double
[] {x, y});
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24895));
        }

        /// <summary>
        /// Writes (x, y) and token 24900. The shape methods use it for each straight step after the
        /// first point.
        /// </summary>
        internal static void CloneGroup(System.IO.Stream stream, double
 x, double
 y)
        {
            WindowLayout.DisposeImage(stream, new double
[] {x, y});
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24900));
        }

        /// <summary>
        /// Writes three points (six values) and token 24905. The arc and rounded-shape methods pass
        /// two Bézier control points and an end point.
        /// </summary>
        internal static void IncreaseTreeNode
(System.IO.Stream stream, double
 x1, double
 y1, double
 x2, double 
y2, double 
x3, double 
y3)
        {
            WindowLayout.DisposeImage(stream, new double
[] {x1, y1, x2, y2, x3, y3});
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24905));
        }

        /// <summary>
        /// Writes two points and token 24910, like ResolveTreeNode but with a different token.
        /// </summary>
        internal static void FormatTemplate
(System.IO.Stream stream, double
 x1, double
 y1, double
 x2, double 
y2)
        {
            WindowLayout.DisposeImage(stream, new double
[] {x1, y1, x2, y2});
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24910));
        }

        /// <summary>
        /// Writes two points and token 24915. NavigateOutline passes each box corner followed by
        /// the point beyond it.
        /// </summary>
        internal static void ResolveTreeNode
(System.IO.Stream stream, double
 x1, double
 y1, double
 x2, double 
y2)
        {
            WindowLayout.DisposeImage(stream, new double
[] {x1, y1, x2, y2});
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24915));
        }

        /// <summary>
        /// Two points joined by one straight step, with no closing token, so the output can be
        /// extended by further calls.
        /// </summary>
        internal static void CloneFile
(System.IO.Stream stream, double
 x1, double
 y1, double
 x2, double 
y2)
        {
            InsertSymbol(stream, x1, y1);
            CloneGroup(stream, x2, y2);
        }

        /// <summary>
        /// Outlines the box (x, y, width, height) turned by angle about its corner (x, y), then
        /// closes with FormatSolution. Example: (0,0), width 10, height 5, angle 90 gives the
        /// corners (0,0), (0,-10), (5,-10), (5,0).
        /// </summary>
        internal static void ViewServer
(System.IO.Stream stream, double
 x, double
 y, double
 width, double 
height, double 
angle)
        {
            double
 corner2X; double
 corner2Y;
            // Corner 1 is the pivot itself, so it is written without calling ShowClient.
            ShowClient(x, y, x + width, y, angle, out corner2X, out corner2Y);
            double
 corner3X; double
 corner3Y;
            ShowClient(x, y, x + width, y + height, angle, out corner3X, out corner3Y);
            double
 corner4X; double
 corner4Y;
            ShowClient(x, y, x, y + height, angle, out corner4X, out corner4Y);
            // The corners are written in order 1→2→3→4. The closing token after the last corner
            // ends the outline, so no step back to corner 1 is written.
            InsertSymbol(stream, x, y);
            CloneGroup(stream, corner2X, corner2Y);
            CloneGroup(stream, corner3X, corner3Y);
            CloneGroup(stream, corner4X, corner4Y);
            FormatSolution(stream);
        }

        /// <summary>
        /// Outlines a box whose corners are replaced by two-point segments. Each edge is shortened
        /// by cornerWidth/2 or cornerHeight/2 at both ends. All points are rotated about (x, y). No
        /// closing token is written.
        /// </summary>
        internal static void NavigateOutline
(System.IO.Stream stream, double
 x, double
 y, double
 width, double 
height, double 
cornerWidth, double 
cornerHeight, double 
angle)
        {
            // Points 1–4 are the box corners. 5/6 lie on the top edge, 7/8 on the right edge, 9/10
            // on the bottom edge and 11/12 on the left edge, each inset by half the corner size.
            double
 x1 = x; double y1 = y;            double
 x2 = x + width; double y2 = y;            double
 x3 = x + width; double y3 = y + height;            double x4 = x; double y4 = y + height;            double
 x5 = x1 + cornerWidth / 2; double y5 = y1;            double
 x6 = x2 - cornerWidth / 2; double y6 = y2;            double x7 = x2; double
 y7 = y2 + cornerHeight / 2;            double
 x8 = x3; double y8 = y3 - cornerHeight / 2;            double
 x9 = x3 - cornerWidth / 2; double y9 = y3;            double
 x10 = x4 + cornerWidth / 2; double y10 = y4;            double
 x11 = x4; double y11 = y4 - cornerHeight / 2;            double x12 = x1; double y12 = y1 + cornerHeight / 2;
            // Point 1 equals the pivot, so only points 2 to 12 need rotating.
            ShowClient(x, y, x2, y2, angle, out x2, out y2);
            ShowClient(x, y, x3, y3, angle, out x3, out y3);
            ShowClient(x, y, x4, y4, angle, out x4, out y4);
            ShowClient(x, y, x5, y5, angle, out x5, out y5);
            ShowClient(x, y, x6, y6, angle, out x6, out y6);
            ShowClient(x, y, x7, y7, angle, out x7, out y7);
            ShowClient(x, y, x8, y8, angle, out x8, out y8);
            ShowClient(x, y, x9, y9, angle, out x9, out y9);
            ShowClient(x, y, x10, y10, angle, out x10, out y10);
            ShowClient(x, y, x11, y11, angle, out x11, out y11);
            ShowClient(x, y, x12, y12, angle, out x12, out y12);
            // The path goes top edge, corner 2, right edge, corner 3, bottom edge, corner 4, left
            // edge, corner 1. It ends back at point 5.
            InsertSymbol(stream, x5, y5);
            CloneGroup(stream, x6, y6);
            ResolveTreeNode(stream, x2, y2, x7, y7);
            CloneGroup(stream, x8, y8);
            ResolveTreeNode(stream, x3, y3, x9, y9);
            CloneGroup(stream, x10, y10);
            ResolveTreeNode(stream, x4, y4, x11, y11);
            CloneGroup(stream, x12, y12);
            // The final segment returns to the starting point 5 instead of writing a closing
            // token.
            ResolveTreeNode(stream, x1, y1, x5, y5);
        }

        /// <summary>
        /// Rounded box: four straight edges and four corner curves, each drawn as a cubic Bézier
        /// using kappa 0.55 of the corner radius. Everything is rotated about (x, y). Point 17
        /// repeats point 1, so the outline ends where it began, without a closing token.
        /// </summary>
        internal static void DeleteSymbol
(System.IO.Stream stream, double
 x, double
 y, double
 width, double 
height, double 
cornerWidth, double 
cornerHeight, double 
angle) {
            // Example: (0,0), width 100, height 50, cornerWidth 20, cornerHeight 10 gives radii 10
            // and 5. The top edge runs from x1=10 to x2=90, the controls are (95.5,0) and
            // (100,2.25), and the curve ends at (100,5).
            double
 kappa = 0.55; double radiusX = cornerWidth / 2; double radiusY = cornerHeight / 2;            double
 x1 = x + radiusX; double y1 = y; double x2 = x + width - radiusX; double y2 = y;            double
 x3 = x2 + kappa * radiusX; double y3 = y; double x4 = x + width; double y4 = y + radiusY - kappa * radiusY;            double
 x5 = x + width; double y5 = y + radiusY; double x6 = x + width; double y6 = y + height - radiusY;            double
 x7 = x + width; double y7 = y6 + kappa * radiusY; double x8 = x + width - radiusX + kappa * radiusX; double y8 = y + height;            double
 x9 = x + width - radiusX; double y9 = y + height; double x10 = x + radiusX; double y10 = y + height;            double
 x11 = x10 - kappa * radiusX; double y11 = y + height; double x12 = x; double y12 = y + height - radiusY + kappa * radiusY;            double
 x13 = x; double y13 = y + height - radiusY; double x14 = x; double y14 = y + radiusY;            double
 x15 = x; double y15 = y + radiusY - kappa * radiusY; double x16 = x + radiusX - kappa * radiusX; double y16 = y; double x17 = x1; double y17 = y1;
            // Each point, including the start, is rotated separately. The same ShowClient call on
            // the pivot would leave it unchanged.
            ShowClient(x, y, x1, y1, angle, out x1, out y1);
            ShowClient(x, y, x2, y2, angle, out x2, out y2);
            ShowClient(x, y, x3, y3, angle, out x3, out y3);
            ShowClient(x, y, x4, y4, angle, out x4, out y4);
            ShowClient(x, y, x5, y5, angle, out x5, out y5);
            ShowClient(x, y, x6, y6, angle, out x6, out y6);
            ShowClient(x, y, x7, y7, angle, out x7, out y7);
            ShowClient(x, y, x8, y8, angle, out x8, out y8);
            ShowClient(x, y, x9, y9, angle, out x9, out y9);
            ShowClient(x, y, x10, y10, angle, out x10, out y10);
            ShowClient(x, y, x11, y11, angle, out x11, out y11);
            ShowClient(x, y, x12, y12, angle, out x12, out y12);
            ShowClient(x, y, x13, y13, angle, out x13, out y13);
            ShowClient(x, y, x14, y14, angle, out x14, out y14);
            ShowClient(x, y, x15, y15, angle, out x15, out y15);
            ShowClient(x, y, x16, y16, angle, out x16, out y16);
            ShowClient(x, y, x17, y17, angle, out x17, out y17);
            // The order is top edge, top-right curve, right edge, bottom-right curve, bottom edge,
            // bottom-left curve, left edge, top-left curve.
            InsertSymbol(stream, x1, y1);
            CloneGroup(stream, x2, y2);
            IncreaseTreeNode(stream, x3, y3, x4, y4, x5, y5);
            CloneGroup(stream, x6, y6);
            IncreaseTreeNode(stream, x7, y7, x8, y8, x9, y9);
            CloneGroup(stream, x10, y10);
            IncreaseTreeNode(stream, x11, y11, x12, y12, x13, y13);
            CloneGroup(stream, x14, y14);
            // The last curve ends at x17/y17, which is the rotated start point.
            IncreaseTreeNode(stream, x15, y15, x16, y16, x17, y17);
        }

        /// <summary>
        /// points is a flat list of x,y pairs. The first pair opens the outline, every later pair
        /// adds a straight step, and FormatSolution closes it. The array needs at least two values,
        /// and an odd count makes points[i + 1] throw IndexOutOfRangeException.
        /// </summary>
        internal static void ExtractForm
(System.IO.Stream stream, double
            [] 
points)
        {
            // The loop starts at index 2 because the first pair has already been written.
            InsertSymbol(stream, points[0], points[1]);            for (int
 i = 2; i < points.Length; i += 2)            {
                CloneGroup(stream, points[i], points[i + 1]);            }
            FormatSolution(stream);
        }

        /// <summary>
        /// Writes each polygon as its own closed outline, in array order, onto the same stream.
        /// </summary>
        internal static void OrderDrive
(System.IO.Stream stream, double
            [][] 
polygons)
        {
            for (int
 i = 0; i < polygons.Length; i++)            {
                ExtractForm(stream, polygons[i]);            }
        }

        /// <summary>
        /// Full ellipse in the box (x, y, width, height), built from four cubic Bézier quarters
        /// with kappa 0.55. It is rotated about the box corner (x, y), not about the ellipse
        /// center. No closing token is written.
        /// </summary>
        internal static void DeployTextFile
(System.IO.Stream stream, double
 x, double
 y, double
 width, double 
height, double 
angle)
        {
            // The start point is the right-middle point (x+width, y+radiusY). With Y downward, the
            // quarters go through the bottom, left and top midpoints and end back at the start
            // (point 13).
            double
 kappa = 0.55; double radiusX = width / 2; double radiusY = height / 2;            double
 x1 = x + width; double y1 = y + radiusY; double x2 = x + width; double y2 = y + radiusY + kappa * radiusY;            double
 x3 = x + radiusX + kappa * radiusX; double y3 = y + height; double x4 = x + radiusX; double y4 = y + height;            double
 x5 = x + radiusX - kappa * radiusX; double y5 = y + height; double x6 = x; double y6 = y + radiusY + kappa * radiusY;            double
 x7 = x; double y7 = y + radiusY; double x8 = x; double y8 = y + radiusY - kappa * radiusY;            double
 x9 = x + radiusX - kappa * radiusX; double y9 = y; double x10 = x + radiusX; double y10 = y;            double
 x11 = x + radiusX + kappa * radiusX; double y11 = y; double x12 = x + width; double y12 = y + radiusY - kappa * radiusY;            double
 x13 = x + width; double y13 = y + radiusY;
            ShowClient(x, y, x1, y1, angle, out x1, out y1);
            ShowClient(x, y, x2, y2, angle, out x2, out y2);
            ShowClient(x, y, x3, y3, angle, out x3, out y3);
            ShowClient(x, y, x4, y4, angle, out x4, out y4);
            ShowClient(x, y, x5, y5, angle, out x5, out y5);
            ShowClient(x, y, x6, y6, angle, out x6, out y6);
            ShowClient(x, y, x7, y7, angle, out x7, out y7);
            ShowClient(x, y, x8, y8, angle, out x8, out y8);
            ShowClient(x, y, x9, y9, angle, out x9, out y9);
            ShowClient(x, y, x10, y10, angle, out x10, out y10);
            ShowClient(x, y, x11, y11, angle, out x11, out y11);
            ShowClient(x, y, x12, y12, angle, out x12, out y12);
            ShowClient(x, y, x13, y13, angle, out x13, out y13);
            // Each IncreaseTreeNode call takes two control points and the next midpoint.
            InsertSymbol(stream, x1, y1);
            IncreaseTreeNode(stream, x2, y2, x3, y3, x4, y4);
            IncreaseTreeNode(stream, x5, y5, x6, y6, x7, y7);
            IncreaseTreeNode(stream, x8, y8, x9, y9, x10, y10);
            IncreaseTreeNode(stream, x11, y11, x12, y12, x13, y13);
        }

        /// <summary>
        /// Writes an elliptical arc split as in CloneConnection, with every point rotated about (x,
        /// y). mode chooses how the arc begins and whether it is closed. Mode 0 starts at the arc.
        /// Mode 1 starts at the center and steps to the arc. Mode 2 starts at the arc and closes.
        /// Mode 3 with joinPath steps to the arc from wherever the stream's outline already is, and
        /// closes.
        /// </summary>
        internal static void ShowDirectory(System.IO.Stream stream, double
 x, double
 y, double
 width, double 
height, double 
startAngle, double 
sweepAngle, double 
angle, int 
mode, bool 
joinPath)
        {
            // Segment splitting is the same as in CloneConnection: at most 90 degrees per segment,
            // in equal parts.
            double
 segmentAngle; int
 segmentCount;            if (Math.Abs(sweepAngle) <= 90)
            {
                segmentAngle
 = sweepAngle; segmentCount = 1;            }
            else
            {
                segmentCount
 = (int)Math.Ceiling(Math.Abs(sweepAngle) / 90);                segmentAngle
 = sweepAngle / segmentCount;
            }

            // firstSegment makes sure the opening point is written only once, before the first
            // curve.
            double
 radiusX = width / 2; double
 radiusY = height / 2;            double
 halfSegment = segmentAngle * Math.PI / 360; double controlFactor = Math.Abs(4.0 / 3.0 * (1 - Math.Cos(halfSegment)) / Math.Sin(halfSegment));            bool
 firstSegment = true; double
 [] curve = null;            for (int
 segment = 0; segment < segmentCount; segment++)
            {
                double
 centerX = x + width / 2; double centerY = y + height / 2;                double
 angle1 = (startAngle + segment * segmentAngle) * Math.PI / 180; double angle2 = (startAngle + (segment + 1) * segmentAngle) * Math.PI / 180;                double
 cos1 = Math.Cos(angle1); double cos2 = Math.Cos(angle2);                double
 sin1 = Math.Sin(angle1); double sin2 = Math.Sin(angle2);                if (segmentAngle > 0)
                {
                    curve
 = new double[]
 {centerX + radiusX * cos1, centerY - radiusY * sin1, centerX + radiusX * (cos1 - controlFactor * sin1), centerY - radiusY * (sin1 + controlFactor * cos1), centerX + radiusX * (cos2 + controlFactor * sin2), centerY - radiusY * (sin2 - controlFactor * cos2), centerX + radiusX * cos2, centerY - radiusY * sin2}; }                else
                {
                    // The center is rotated in each iteration, starting from its unrotated value,
                    // so every segment gets the same result. It is read only by mode 1.
                    curve
 = new double[]{centerX + radiusX * cos1, centerY - radiusY * sin1, centerX + radiusX * (cos1 + controlFactor * sin1), centerY - radiusY * (sin1 - controlFactor * cos1), centerX + radiusX * (cos2 - controlFactor * sin2), centerY - radiusY * (sin2 + controlFactor * cos2), centerX + radiusX * cos2, centerY - radiusY * sin2}; }                ShowClient(x, y, centerX, centerY, angle, out centerX, out centerY);
                ShowClient(x, y, curve
[0], curve
[1], angle, out curve
[0], out curve
[1]);
                ShowClient(x, y, curve
[2], curve
[3], angle, out curve
[2], out curve
[3]);
                ShowClient(x, y, curve
[4], curve
[5], angle, out curve
[4], out curve
[5]);
                ShowClient(x, y, curve
[6], curve
[7], angle, out curve
[6], out curve
[7]);
                // Mode values other than 0 to 3 write no opening point, only the curves.
                if (firstSegment)
                {
                    switch(mode)
                    {
                        case
 0:
                            InsertSymbol(stream, curve
[0], curve
[1]);                        break;                        
// Opens at the rotated center and then steps straight to the arc start.
case
 1:
                            InsertSymbol(stream, centerX, centerY);
                            CloneGroup(stream, curve
[0], curve
[1]);                        break;
                        // Mode 3 without joinPath opens at the arc start like mode 2, but it is
                        // not closed at the end. The single & on bools gives the same result as
                        // &&.
                        case
 2:
                        case
 3:
                            if (mode == 3 & joinPath)
                            {
                                CloneGroup(stream, curve
[0], curve
[1]);
                            }
                            else
                            {
                                InsertSymbol(stream, curve
[0], curve
[1]);
                            }
                            break;
                    }
                    firstSegment = false;                }

                IncreaseTreeNode(stream, curve
[2], curve
[3], curve
[4], curve
[5], curve
[6], curve
[7]); }

            // Only modes 1, 2 and mode 3 with joinPath write the closing token. Mode 0 and mode 3
            // without joinPath leave the outline open.
            if (mode == 1 || mode == 2 || (mode == 3 & joinPath))            {
                FormatSolution(stream);
            }
        }

        /// <summary>
        /// Writes the same rotated arc as ShowDirectory but runs it backward, from the sweep's end
        /// to its start. With continuePath set, it omits the opening point and assumes the stream's
        /// outline is already at the arc's far end.
        /// </summary>
        internal static void CopyProject(System.IO.Stream stream, double
 x, double
 y, double
 width, double 
height, double 
startAngle, double 
sweepAngle, double 
angle, bool
 continuePath)
        {
            double
 segmentAngle; int
 segmentCount;            if (Math.Abs(sweepAngle) <= 90)
            {
                segmentAngle
 = sweepAngle; segmentCount = 1;            }
            else
            {
                segmentCount
 = (int)Math.Ceiling(Math.Abs(sweepAngle) / 90);                segmentAngle
 = sweepAngle / segmentCount;
            }

            double
 radiusX = width / 2; double
 radiusY = height / 2;            double
 halfSegment = segmentAngle * Math.PI / 360; double controlFactor = Math.Abs(4.0 / 3.0 * (1 - Math.Cos(halfSegment)) / Math.Sin(halfSegment));            var
 coordinates = new System.Collections.Generic.List<double>();            bool
 firstSegment = true; double
 [] curve = null; int
 index;            for (int
 segment = 0; segment < segmentCount; segment++)
            {
                double
 centerX = x + width / 2; double centerY = y + height / 2;                double
 angle1 = (startAngle + segment * segmentAngle) * Math.PI / 180; double angle2 = (startAngle + (segment + 1) * segmentAngle) * Math.PI / 180;                double
 cos1 = Math.Cos(angle1); double cos2 = Math.Cos(angle2);                double
 sin1 = Math.Sin(angle1); double sin2 = Math.Sin(angle2);                if (segmentAngle > 0)
                {
                    curve
 = new double[]{centerX + radiusX * cos1, centerY - radiusY * sin1, centerX + radiusX * (cos1 - controlFactor * sin1), centerY - radiusY * (sin1 + controlFactor * cos1), centerX + radiusX * (cos2 + controlFactor * sin2), centerY - radiusY * (sin2 - controlFactor * cos2), centerX + radiusX * cos2, centerY - radiusY * sin2}; }                else
                {
                    curve
 = new double[]{centerX + radiusX * cos1, centerY - radiusY * sin1, centerX + radiusX * (cos1 + controlFactor * sin1), centerY - radiusY * (sin1 - controlFactor * cos1), centerX + radiusX * (cos2 - controlFactor * sin2), centerY - radiusY * (sin2 + controlFactor * cos2), centerX + radiusX * cos2, centerY - radiusY * sin2}; }                ShowClient(x, y, centerX, centerY, angle, out centerX, out centerY);
                ShowClient(x, y, curve
[0], curve
[1], angle, out curve
[0], out curve
[1]);
                ShowClient(x, y, curve
[2], curve
[3], angle, out curve
[2], out curve
[3]);
                ShowClient(x, y, curve
[4], curve
[5], angle, out curve
[4], out curve
[5]);
                ShowClient(x, y, curve
[6], curve
[7], angle, out curve
[6], out curve
[7]);
                // Pairs are stored as Y then X on purpose. Reversing the whole list later turns
                // each (Y, X) into (X, Y) and reverses the point order in one step.
                if (firstSegment)
                {
                    coordinates.Add(curve
[1]);
                    coordinates.Add(curve
[0]);
                    firstSegment = false;
                }

                // Per segment: control 1, control 2, end, each stored Y first. After reversal this
                // becomes end, control 2, control 1, start, which is the same curve traced
                // backward.
                coordinates.Add(curve
[3]);
                coordinates.Add(curve
[2]);
                coordinates.Add(curve
[5]);
                coordinates.Add(curve
[4]);
                coordinates.Add(curve
[7]);
                coordinates.Add(curve
[6]);
            }

            // Drops the last (Y, X) pair, which is the arc's final end point. After reversal, the
            // list then starts directly with the curve data. Example: 2 segments give 14 values,
            // or 12 after removal.
            if (continuePath)
            {
                coordinates.RemoveRange(coordinates.Count - 2, 2);
            }

            // Without continuePath, the list now starts with the far end point, followed by groups
            // of six values.
            coordinates.Reverse();
            index
 = 0;            if (!continuePath)
            {
                // The two index++ operands are evaluated left to right, so X comes from index 0
                // and Y from index 1.
                InsertSymbol(stream, coordinates
[index++], coordinates
[index++]);
            }
            // The remaining count is a multiple of six in both cases, so every IncreaseTreeNode
            // call gets a full set of values.
            while(index < coordinates.Count)
            {
                IncreaseTreeNode(stream, coordinates
[index], coordinates
[index + 1], coordinates
[index + 2], coordinates
[index + 3], coordinates
[index + 4], coordinates
[index + 5]); index += 6; }
        }

        /// <summary>
        /// Opens at point 1 and adds one three-point curve. No closing token is written.
        /// </summary>
        internal static void ClearWindow
(System.IO.Stream stream, double
 x1, double
 y1, double
 x2, double 
y2, double 
x3, double 
y3, double 
x4, double 
y4)
        {
            InsertSymbol(stream, x1, y1);
            IncreaseTreeNode(stream, x2, y2, x3, y3, x4, y4);
        }

        /// <summary>
        /// Flat array: a start pair, then groups of six values for each curve, then a closing
        /// token. The length must be 2 + 6·k, or points[i + 5] will throw.
        /// </summary>
        internal static void DeployDirectory(System.IO.Stream stream, double
            [] 
points)
        {
            InsertSymbol(stream, points[0], points[1]);            for (int
 i = 2; i < points.Length; i += 6)            {
                IncreaseTreeNode(stream, points[i], points[i + 1], points[i + 2], points[i + 3], points[i + 4], points[i + 5]);            }
            FormatSolution(stream);
        }

        /// <summary>
        /// Writes text placed inside the box (x, y, width, height) turned by angle. directionX and
        /// directionY are ±1 mirror flags that both pick the anchor corner and flip the scale
        /// matrix.
        /// </summary>
        internal static void OpenMethod(System.IO.Stream stream, string
 text, double
 x, double
 y, double 
width, double 
height, double 
angle, double 
scaleX, double 
scaleY, int 
directionY, int 
directionX, bool 
setDefaultColors)
        {
            // The angle is negated so that the matrix rotation matches ShowClient's Y-down
            // convention.
            angle
 = -angle;
            // By default the anchor is (x, y+height) rotated about (x, y). Example: angle 90 makes
            // sin -1 and cos 0, giving (x+height, y), the same point ShowClient gives for angle
            // 90.
            double
 sin = Math.Sin(Math.PI * angle / 180.0); double cos = Math.Cos(Math.PI * angle / 180.0);            double
 originX = x - height * sin; double originY = y + height * cos;            if (directionY == -1 && directionX == -1)            {
                // Passing -angle undoes the negation above, so this rotates by the caller's
                // original angle.
                ShowClient(x, y, x + width, y, -angle, out originX, out originY);            }
            else if (directionY == -1)            {
                // With only Y mirrored, the anchor is the unrotated pivot itself.
                originX
 = x; originY = y;            }
            else if (directionX == -1)            {
                // With only X mirrored, the anchor is the opposite corner (x+width, y+height),
                // rotated.
                ShowClient(x, y, x + width, y + height, -angle, out originX, out originY);            }

            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24783));
            // new double[1] holds a single 0, so both color calls write a gray value of 0.
            if (setDefaultColors)            {
                HideMenuItem(stream, OptionsService.QuoteComponent(15258));
                DeleteTreeNode(stream, new PdfGrayColorSpace(), new double
[1], 0, 1);
                BuildDatabase(stream, OptionsService.QuoteComponent(15258));
                UncheckImage(stream, new PdfGrayColorSpace(), new double
[1], 0, 1);
            }
            // First matrix: the rotation by the negated angle, moved to the chosen anchor.
            WindowLayout.DisposeImage(stream, new double
[] {cos, sin, -(sin), cos, originX, originY});
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24587));
            // Second matrix: scale with mirroring. Y is also negated, so with directionY = 1 the Y
            // axis is flipped. Example: scaleX 2, scaleY 3, both directions 1 gives
            // {2,0,0,-3,0,0}.
            WindowLayout.DisposeImage(stream, new double
[] {scaleX * directionX, 0, 0, -(scaleY * directionY), 0, 0});
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24587));
            // The text is joined to the final token exactly as passed, with no escaping here.
            WindowLayout.QuoteComponent(stream, text + OptionsService.QuoteComponent(24920));
        }

        /// <summary>
        /// Writes one run of text bytes. First UncheckLine sets position, mode and scaling, then
        /// DisableMenuItem writes the font, then BatchBuildGroup writes the bytes, and
        /// UncheckServer writes its token last.
        /// </summary>
        internal static void UncheckMenu(System.IO.Stream stream, byte
[] 
text, string 
fontName, double
 fontSize, int 
mode, double 
scaling, double 
x, double 
y, double 
angle)
        {
            UncheckLine(stream, mode, scaling, x, y, angle);
            DisableMenuItem(stream, fontName, fontSize);
            BatchBuildGroup(stream, text);
            UncheckServer(stream);
        }

        /// <summary>
        /// Writes a token, a matrix, another token, the mode number with its token, and finally the
        /// scaling through CloseView.
        /// </summary>
        internal static void UncheckLine(System.IO.Stream stream, int
 mode, double
 scaling, double
 x, double 
y, double 
angle)
        {
            // As in OpenMethod, the angle is negated before the matrix is built.
            angle
 = -angle;
            double
 sin = Math.Sin(Math.PI * angle / 180.0); double cos = Math.Cos(Math.PI * angle/180.0);            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24933));
            // Unlike OpenMethod, this matrix also flips Y. Angle 0 gives {1,0,0,-1,x,y}.
            WindowLayout.DisposeImage(stream, new double
[] {cos, sin, sin, -(cos), x, y});
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24940));
            // The mode is written as its decimal string with no space before the token, so the
            // token string sets any separation.
            WindowLayout.QuoteComponent(stream, mode.ToString() + OptionsService.QuoteComponent(24947));
            CloseView(stream, scaling);
        }

        /// <summary>
        /// The value goes out as a long through WindowLayout.ReplaceAddin instead of the double
        /// path the other writers use.
        /// </summary>
        internal static void NavigateStub
(System.IO.Stream stream, int 
value)
        {
            WindowLayout.ReplaceAddin(stream, new
 long[] {value});
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24956));
        }

        /// <summary>
        /// Writes all of data. data must not be null, because its Length is read.
        /// </summary>
        internal static void BatchBuildGroup(System.IO.Stream stream, byte
[] 
data)
        {
            BatchBuildGroup(stream, data, data.Length);
        }

        /// <summary>
        /// Writes the first length bytes of data between a '[' byte and token 24963.
        /// </summary>
        internal static void BatchBuildGroup(System.IO.Stream stream, byte
[] 
data, int
 length)
        {
            // The bytes go to the stream unchanged, so this method adds no escaping of its own.
            stream.WriteByte((byte)'[');            stream.Write(data, 0, length);            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24963));
        }

        /// <summary>
        /// BuildContext, ToggleCommand and ProcessClient each write their operands and then their
        /// own token.
        /// </summary>
        internal static void BuildContext(System.IO.Stream stream, double
 value)
        {
            WindowLayout.DisposeImage(stream, new double
[] {value});
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24974));
        }

        internal static void ToggleCommand(System.IO.Stream stream, double
 x, double
 y)
        {
            WindowLayout.DisposeImage(stream, new double
[] {x, y});
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24981));
        }

        /// <summary>
        /// Writes the font name with the same trailing token used after pattern names, then the
        /// size, then token 24988.
        /// </summary>
        internal static void DisableMenuItem(System.IO.Stream stream, string
 fontName, double
 fontSize)
        {
            WindowLayout.QuoteComponent(stream, fontName + OptionsService.QuoteComponent(18537));
            WindowLayout.DisposeImage(stream, new double
[] {fontSize});
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24988));
        }

        /// <summary>
        /// UncheckMenu writes this token last, after the text bytes.
        /// </summary>
        internal static void UncheckServer
(System.IO.Stream stream)
        {
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(24995));
        }

        /// <summary>
        /// UncheckLine uses this to write the scaling operand and its token.
        /// </summary>
        internal static void CloseView
(System.IO.Stream stream, double
 value)
        {
            WindowLayout.DisposeImage(stream, new double
[] {value});
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(25002));
        }

        internal static void ProcessClient
(System.IO.Stream stream, double
 value)
        {
            WindowLayout.DisposeImage(stream, new double
[] {value});
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(25009));
        }

        /// <summary>
        /// Passes the name through FormService.SortIcon before writing it. The flag tells it
        /// whether the name already starts with the string from OptionsService.QuoteComponent(131).
        /// </summary>
        internal static void FreeConnection(System.IO.Stream stream, string
 name)
        {
            // The escaped name and token 25016 are written together as one string.
            var
 escapedName = FormService.SortIcon(name, name.StartsWith(OptionsService.QuoteComponent(131)));            WindowLayout.QuoteComponent(stream, escapedName + OptionsService.QuoteComponent(25016));
        }

        /// <summary>
        /// Same name handling as the one-argument overload, but the name is followed by a
        /// serialized property dictionary and then token 25027.
        /// </summary>
        internal static void FreeConnection(System.IO.Stream stream, string
 name, PdfCosDictionary 
properties)
        {
            var
 escapedName = FormService.SortIcon(name, name.StartsWith(OptionsService.QuoteComponent(131))); WindowLayout.QuoteComponent(stream, escapedName + OptionsService.QuoteComponent(18537));
            // A new SolutionInfo writer wraps the same stream, so the dictionary's output lands
            // between the name and the closing token.
            var
 writer = new SolutionInfo(0, stream, new NetworkCollection(), false); properties.CloneGroup(writer, 0L); WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(25027));
        }

        /// <summary>
        /// Writes one string: a token, the raw name, and the same token 25027 that ends the
        /// dictionary form of FreeConnection. The name is not escaped.
        /// </summary>
        internal static void OrderOutline(System.IO.Stream stream, string
 name)
        {
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(25038) + name + OptionsService.QuoteComponent(25027));
        }

        /// <summary>
        /// Writes the single token 25047.
        /// </summary>
        internal static void IncreaseEditor(System.IO.Stream stream)
        {
            WindowLayout.QuoteComponent(stream, OptionsService.QuoteComponent(25047));
        }
    }
}
