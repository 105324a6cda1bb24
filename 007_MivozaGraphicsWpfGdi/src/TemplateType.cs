using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Gdi
{
    /// <summary>
    /// Converts PDF paths, matrices and number arrays into their GDI+ float equivalents for
    /// drawing.
    /// </summary>
    internal class TemplateType
    {
        /// <summary>
        /// Walks the operators of one path slice and consumes points in step: SetPoint and LineTo
        /// take two values, BezierTo six, BezierTo2 and BezierTo3 four each. Operators not listed
        /// consume no points.
        /// </summary>
        internal static System.Drawing.Drawing2D.GraphicsPath CloseDisk(GraphicPath path)
        {
            var value = new System.Drawing.Drawing2D.GraphicsPath();
            // Tracks the current point; each segment starts here, so it must be updated after
            // every segment.
            var x = 0f;
            var y = 0f;
            float x2, y2, x3, y3, x4, y4;
            var pointIndex = path.PointsStart;
            var actionCounter = path.OperatorsStart;
            while (actionCounter < path.OperatorsStart + path.OperatorsCount)
            {
                switch ((GraphicPathOperator)path.Operators[actionCounter])
                {
                    case GraphicPathOperator.SetPoint:
                        x = (float)path.Points[pointIndex++];
                        y = (float)path.Points[pointIndex++];
                        // Starts a new figure so the next segment does not connect to the previous
                        // one.
                        value.StartFigure();
                        break;
                    case GraphicPathOperator.LineTo:
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        value.AddLine(x, y, x2, y2);
                        x = x2;
                        y = y2;
                        break;
                    case GraphicPathOperator.BezierTo:
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        x4 = (float)path.Points[pointIndex++];
                        y4 = (float)path.Points[pointIndex++];
                        value.AddBezier(x, y, x2, y2, x3, y3, x4, y4);
                        x = x4;
                        y = y4;
                        break;
                    case GraphicPathOperator.BezierTo2:
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        x4 = (float)path.Points[pointIndex++];
                        y4 = (float)path.Points[pointIndex++];
                        // BezierTo2 omits the first control point, so the current point stands in
                        // for it.
                        value.AddBezier(x, y, x, y, x3, y3, x4, y4);
                        x = x4;
                        y = y4;
                        break;
                    case GraphicPathOperator.BezierTo3:
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        x4 = (float)path.Points[pointIndex++];
                        y4 = (float)path.Points[pointIndex++];
                        // BezierTo3 omits the second control point, so the end point is repeated
                        // in its place.
                        value.AddBezier(x, y, x2, y2, x4, y4, x4, y4);
                        x = x4;
                        y = y4;
                        break;
                    // Closing consumes no points and leaves the current point unchanged.
                    case GraphicPathOperator.CloseSubpath:
                        value.CloseFigure();
                        break;
                }
                actionCounter++;
            }
            return value;
        }

        internal static System.Drawing.Drawing2D.Matrix ExtractEditor(PdfMatrix matrix)
        {
            // An all-zero linear part would give a singular GDI+ matrix, so it falls back to
            // identity scaling while keeping the translation.
            if (matrix.M11 == 0d && matrix.M12 == 0d && matrix.M21 == 0d && matrix.M22 == 0d)
            {
                matrix.M11 = 1;
                matrix.M22 = 1;
            }
            return new System.Drawing.Drawing2D.Matrix((float)matrix.M11, (float)matrix.M12, (float)matrix.M21, (float)matrix.M22, (float)matrix.TX, (float)matrix.TY);
        }

        /// <summary>
        /// Narrows each double to float one to one; an empty input gives an empty array.
        /// </summary>
        internal static float[] FindCommand(double[] values)
        {
            var result = new float[values.Length];
            for (var i = 0; i < values.Length; i++)
            {
                result[i] = (float)values[i];
            }
            return result;
        }

    }
}
