/*
 * Converts drawing values into System.Drawing types: a GraphicPath becomes a GDI+ GraphicsPath, a
 * PdfMatrix becomes a Matrix, and a double array becomes a float array. JoinMemory walks the
 * operator list and takes coordinates from a shared point array, tracking the current point that
 * lines and curves start from.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Gdi
{
    internal class BuilderAttribute
    {
        /// <summary>
        /// Operators are read from OperatorsStart for OperatorsCount entries. Points are read from
        /// PointsStart, two values per coordinate pair, so the two lists must agree. Move and Line
        /// take 2 values, BezierA takes 6, BezierB and BezierC take 4, and Close takes none.
        /// Example: Move, Line, Close with points 0,0,10,0 gives one figure from (0,0) to (10,0),
        /// closed back to its start.
        /// </summary>
        internal static GraphicsPath JoinMemory(GraphicPath path)
        {
            var gdiPath = new GraphicsPath();

            var currentX = 0.0f;
            var currentY = 0.0f;
            float x1;
            float y1;
            float x2;
            float y2;
            float x3;
            float y3;

            var pointIndex = path.PointsStart;
            for (var operatorIndex = path.OperatorsStart; operatorIndex < path.OperatorsStart + path.OperatorsCount; operatorIndex++)
            {
                switch (path.Operators[operatorIndex])
                {
                    case PdfPathOperatorType.Move:
                        currentX = (float) path.Points[pointIndex++];
                        currentY = (float) path.Points[pointIndex++];
                        // Move adds no segment; it only updates the current point and begins a new
                        // figure, so the next line does not join the previous one.
                        gdiPath.StartFigure();
                        break;
                    case PdfPathOperatorType.Line:
                        x1 = (float) path.Points[pointIndex++];
                        y1 = (float) path.Points[pointIndex++];
                        gdiPath.AddLine(currentX, currentY, x1, y1);
                        currentX = x1;
                        currentY = y1;
                        break;
                    case PdfPathOperatorType.BezierA:
                        x1 = (float) path.Points[pointIndex++];
                        y1 = (float) path.Points[pointIndex++];
                        x2 = (float) path.Points[pointIndex++];
                        y2 = (float) path.Points[pointIndex++];
                        
                        x3 = (float) path.Points[pointIndex++];
                        y3 = (float) path.Points[pointIndex++];
                        gdiPath.AddBezier(currentX, currentY, x1, y1,
                            x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    // The first control point is the current point itself, so only the second
                    // control point and the end point are read.
                    case PdfPathOperatorType.BezierB:
                        x2 = (float) path.Points[pointIndex++];
                        y2 = (float) path.Points[pointIndex++];
                        
                        x3 = (float) path.Points[pointIndex++];
                        y3 = (float) path.Points[pointIndex++];
                        gdiPath.AddBezier(currentX, currentY, currentX, currentY,
                            x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    // The second control point coincides with the end point, so only the first
                    // control point and the end point are read.
                    case PdfPathOperatorType.BezierC:
                        x1 = (float) path.Points[pointIndex++];
                        y1 = (float) path.Points[pointIndex++];
                        
                        x3 = (float) path.Points[pointIndex++];
                        y3 = (float) path.Points[pointIndex++];
                        gdiPath.AddBezier(currentX, currentY, x1, y1,
                            x3, y3, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    case PdfPathOperatorType.Close:
                        gdiPath.CloseFigure();
                        break;
                }
            }
            return gdiPath;
        }

        /// <summary>
        /// An all-zero linear part is replaced by M11 = M22 = 1, while TX and TY are kept. For
        /// example, 0 0 0 0 5 7 becomes a pure translation by (5, 7) instead of collapsing
        /// everything to a point.
        /// </summary>
        internal static Matrix UpdateGroup(PdfMatrix matrix)
        {
            if (matrix.M11 == 0)
            {
                if (matrix.M12 == 0)
                {
                    if (matrix.M21 == 0)
                    {
                        if (matrix.M22 == 0)
                        {
                            matrix.M11 = 1.0;
                            matrix.M22 = 1.0;
                        }
                    }
                }
            }

            return new Matrix((float) matrix.M11, (float) matrix.M12, (float) matrix.M21,
                (float) matrix.M22, (float) matrix.TX, (float) matrix.TY);
        }

        /// <summary>
        /// Narrows each element to float, which can lose precision; an empty array gives an empty
        /// result.
        /// </summary>
        internal static float[] JoinSymbol(double[] values)
        {
            var result = new float[values.Length];
            for (var index = 0; index < values.Length; index++)
            {
                result[index] = (float) values[index];
            }
            return result;
        }
    }
}
