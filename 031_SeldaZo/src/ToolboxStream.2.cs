/*
 * Turns a graphic path's flat operator and coordinate arrays into a path-markup string of M, L, C
 * and Z commands, and formats a PDF matrix as a MatrixTransform element. Both produce text that
 * the rest of the class writes as XML attribute values. Numbers always go through the invariant
 * culture, so decimals keep a dot whatever the thread's culture.
 */
using System.Linq;
using System.Text;

using System.Windows;
using System.Windows.Media;

using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Annotations;

namespace SeldaZo
{
    internal partial class ToolboxStream : TeltanexConverter
    {
        /// <summary>
        /// Walks OperatorsCount codes from OperatorsStart while a separate cursor moves through the
        /// coordinate array from PointsStart, each code consuming its own count of coordinates.
        /// Every command ends with a space, so the result has a trailing space. Example: codes 0,
        /// 1, 5 with coordinates 10 20 30 40 give "M 10 20 L 30 40 Z ". Codes outside 0 to 5 append
        /// nothing and move neither cursor.
        /// </summary>
        internal static string AddStream(GraphicPath path)
        {
            // The last end point is tracked because code 3 needs it as its first control point.
            double curX = 0.0;
            double curY = 0.0;

            System.Text.StringBuilder stringPath = new System.Text.StringBuilder();
            var culture = System.Globalization.CultureInfo.InvariantCulture;

            var points = path.Points;
            var or = path.PointsStart;
            var operaters = path.Operators;
            var zt = path.OperatorsStart;

            for (int i = path.OperatorsCount, nextPointIdx = zt; nextPointIdx < zt + i; nextPointIdx++)
            {
                switch (operaters[nextPointIdx])
                {
                    case 0: // moveto
                        stringPath.AppendFormat(culture, "M {0} {1} ", points[or], points[or + 1]);
                        curX = points[or++];
                        curY = points[or++];
                        break;

                    case 1: // lineto
                        var op_1 = stringPath.AppendFormat(culture, "L {0} {1} ", points[or], points[or + 1]);
                        curX = points[or++];
                        curY = points[or++];
                        break;

                    case 2: // curveto to x2,y2 with control points x0,y0 and x1,y1
                        var op_2 = stringPath.AppendFormat(culture, "C {0} {1} {2} {3} {4} {5} ",
                            points[or + 0], points[or + 1], points[or + 2], points[or + 3], points[or + 4], points[or + 5]);
                        curX = points[or + 4];
                        curY = points[or + 5];
                        or += 6;
                        break;

                    // Only four coordinates are stored here; the current point supplies the first
                    // control point, giving the six values a C command takes.
                    case 3: // curveto to x1,y1 with the current point and x0,y0 as control points
                        stringPath.AppendFormat(culture, "C {0} {1} {2} {3} {4} {5} ",
                            curX, curY, points[or + 0], points[or + 1], points[or + 2], points[or + 3]);
                        curX = points[or + 2];
                        curY = points[or + 3];
                        or += 4;
                        break;

                    // The end point is repeated as the second control point, widening four stored
                    // values to six.
                    case 4: // curveto to x1,y1 with control points x0,y0 and x1,y1
                        var op_4 = stringPath.AppendFormat(culture, "C {0} {1} {2} {3} {4} {5} ",
                            points[or + 0], points[or + 1], points[or + 2], points[or + 3], points[or + 2], points[or + 3]);
                        curX = points[or + 2];
                        curY = points[or + 3];
                        or += 4;
                        break;

                    // Consumes no coordinates and leaves the current point unchanged.
                    case 5: // closepath
                        var op_5 = stringPath.Append("Z ");
                        break;
                }
            }

            return stringPath.ToString();
        }

        /// <summary>
        /// Components are written in the order M11, M12, M21, M22, TX, TY, the order the Matrix
        /// attribute of a MatrixTransform takes.
        /// </summary>
        private static string FormatMatrixTransform(PdfMatrix matrix)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "<MatrixTransform Matrix=\"{0}, {1}, {2}, {3}, {4}, {5}\" />",
                matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
        }
    }
}
