/*
 * Converts the rendering library's path, matrix and number data into System.Drawing GDI+ types.
 * QuoteAction walks a path's operator codes and reads coordinates from its Points array to build a
 * GraphicsPath. SearchEditor turns a PdfMatrix into a GDI+ Matrix, and SortAddin narrows double
 * arrays to float. The methods are static and share no state, so they can be called in any order.
 */
using System.Drawing;
using MivaFen.Rendering.Core;
using System.Drawing.Drawing2D;
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Rendering.IO;

namespace Mivoza.Graphics.Wpf.Gdi
{
	internal class PluginSet
	{
        /// <summary>
        /// Reads OperatorsCount codes from OperatorsStart, and each code takes a fixed number of
        /// doubles from Points, starting at PointsStart: codes 0 and 1 take two, 2 takes six, 3 and
        /// 4 take four, and 5 takes none; any other code is skipped without reading a point.
        /// </summary>
        internal static GraphicsPath QuoteAction(GraphicPath path)
        {
            GraphicsPath result = new GraphicsPath();
            // Holds the pen position that each segment starts from; it starts at (0,0), so a line
            // drawn before any code 0 begins at the origin.
            float currentX = 0, currentY = 0;
            float x1, y1, x2, y2, x3, y3;
            int pointIndex = path.PointsStart;
            int operatorIndex = path.OperatorsStart;
            while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
            {
                switch (path.Operators[operatorIndex])
                { 
                    case 0:
                        currentX = (float)path.Points[pointIndex++];
                        currentY = (float)path.Points[pointIndex++];
                        // Starts a new figure so the next segment is not joined to the previous
                        // figure.
                        result.StartFigure();
                        break;
                    case 1:
                        x1 = (float)path.Points[pointIndex++];
                        y1 = (float)path.Points[pointIndex++];
                        result.AddLine(currentX, currentY, x1, y1);
                        currentX = x1;
                        currentY = y1;
                        break;
                    case 2:
                        x1 = (float)path.Points[pointIndex++];
                        y1 = (float)path.Points[pointIndex++];
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        result.AddBezier(currentX, currentY, x1, y1, x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    case 3:
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        // The first control point repeats the current point, so from (0,0) with
                        // points (5,5),(10,0) the curve is (0,0),(0,0),(5,5),(10,0).
                        result.AddBezier(currentX, currentY, currentX, currentY, x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    case 4:
                        x1 = (float)path.Points[pointIndex++];
                        y1 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        // Here the second control point repeats the end point (x3,y3).
                        result.AddBezier(currentX, currentY, x1, y1, x3, y3, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    case 5:
                        result.CloseFigure();
                        break;
                }
                operatorIndex++;
            }
            return result;
        }

        internal static Matrix SearchEditor(PdfMatrix matrix)
        {
            // An all-zero linear part cannot be inverted; setting M11 and M22 to 1 makes it a pure
            // translation, so (0,0,0,0,3,4) becomes a shift by (3,4).
            if (matrix.M11 == 0)
                if (matrix.M12 == 0)
                    if (matrix.M21 == 0)
                        if (matrix.M22 == 0)
                        {
                            matrix.M11 = matrix.M22 = 1;
                        }
            return new Matrix((float)matrix.M11, (float)matrix.M12, (float)matrix.M21, (float)matrix.M22, (float)matrix.TX, (float)matrix.TY);
        }

        internal static float[] SortAddin(double[] values)
        {
            // An empty input gives an empty array, and precision beyond float is lost in each
            // cast.
            float[] result = new float[values.Length];
            for (int index = 0; index < values.Length; index++)
            {
                result[index] = (float)values[index];
            }
            return result;
        }

    }

}
