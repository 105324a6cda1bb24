/*
 * Converts geometry from the MivaFen rendering types into System.Drawing objects for GDI+ drawing.
 * A path given as operator codes plus a flat coordinate array becomes a GraphicsPath, a PdfMatrix
 * becomes a Matrix, and a double array becomes a float array, with every value narrowed from
 * double to float.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using System.Drawing.Drawing2D;

namespace Mivoza.Graphics.Win.Gdi
{
    internal class EmulatorTable
    {
        /// <summary>
        /// Walks OperatorsCount codes from OperatorsStart and takes coordinate pairs from Points
        /// starting at PointsStart, tracking the current point so each segment starts where the
        /// previous one ended. Unknown codes are skipped without taking any points. For example,
        /// codes [0,1,5] with points [0,0,10,0] give a figure starting at (0,0) with a line to
        /// (10,0), then closed.
        /// </summary>
        internal static GraphicsPath UpdateRegistry(GraphicPath windowInstance)
        {
            GraphicsPath path = new GraphicsPath();
            float x1, y1, x2, y2, x3, y3;
            // Because the current point starts at the origin, a segment placed before any move
            // code begins at (0,0).
            float currentX = 0, currentY = 0;
            int pointsIndex = windowInstance.PointsStart;
            int operatorsIndex = windowInstance.OperatorsStart;
            while (operatorsIndex < windowInstance.OperatorsStart + windowInstance.OperatorsCount)
            {
                switch (windowInstance.Operators[operatorsIndex])
                {
                    case 0:
                        currentX = (float)windowInstance.Points[pointsIndex++];
                        currentY = (float)windowInstance.Points[pointsIndex++];
                        // The move only records the new current point, and StartFigure makes the
                        // following segments begin a new subpath.
                        path.StartFigure();
                        break;
                    case 1:
                        x1 = (float)windowInstance.Points[pointsIndex++];
                        y1 = (float)windowInstance.Points[pointsIndex++];
                        path.AddLine(currentX, currentY, x1, y1);
                        currentX = x1;
                        currentY = y1;
                        break;
                    case 2:
                        x1 = (float)windowInstance.Points[pointsIndex++];
                        y1 = (float)windowInstance.Points[pointsIndex++];
                        x2 = (float)windowInstance.Points[pointsIndex++];
                        y2 = (float)windowInstance.Points[pointsIndex++];
                        x3 = (float)windowInstance.Points[pointsIndex++];
                        y3 = (float)windowInstance.Points[pointsIndex++];
                        path.AddBezier(currentX, currentY, x1, y1, x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    case 3:
                        x2 = (float)windowInstance.Points[pointsIndex++];
                        y2 = (float)windowInstance.Points[pointsIndex++];
                        x3 = (float)windowInstance.Points[pointsIndex++];
                        y3 = (float)windowInstance.Points[pointsIndex++];
                        // Code 3 takes four values and uses the current point as the first control
                        // point of the cubic curve.
                        path.AddBezier(currentX, currentY, currentX, currentY, x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    case 4:
                        x1 = (float)windowInstance.Points[pointsIndex++];
                        y1 = (float)windowInstance.Points[pointsIndex++];
                        x3 = (float)windowInstance.Points[pointsIndex++];
                        y3 = (float)windowInstance.Points[pointsIndex++];
                        // Code 4 takes four values and uses the end point again as the second
                        // control point.
                        path.AddBezier(currentX, currentY, x1, y1, x3, y3, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    case 5:
                        path.CloseFigure();
                        break;
                    default:
                        break;
                }
                operatorsIndex++;
            }
            return path;
        }

        /// <summary>
        /// All four linear terms being zero would give a singular matrix, so they are replaced by a
        /// unit scale while TX and TY are kept, which yields a pure translation.
        /// </summary>
        internal static System.Drawing.Drawing2D.Matrix EnableEmulator(PdfMatrix windowInstance)
        {
            if (windowInstance.M11 == 0 && windowInstance.M12 == 0 && windowInstance.M21 == 0 && windowInstance.M22 == 0)
            {
                windowInstance.M11 = 1;
                windowInstance.M22 = 1;
            }
            return new System.Drawing.Drawing2D.Matrix((float)windowInstance.M11, (float)windowInstance.M12, (float)windowInstance.M21, (float)windowInstance.M22, (float)windowInstance.TX, (float)windowInstance.TY);
        }

        /// <summary>
        /// Narrows each element in place order, and an empty input gives an empty result.
        /// </summary>
        internal static float[] ResolveAssembly(double[] windowInstance)
        {
            float[] result = new float[windowInstance.Length];
            for (int i = 0; i < windowInstance.Length; i++)
            {
                result[i] = (float)windowInstance[i];
            }
            return result;
        }

    }
}
