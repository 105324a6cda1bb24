/*
 * Converts the rendering core's path, matrix and double-array data into System.Drawing (GDI+)
 * objects, narrowing every coordinate from double to float. The path conversion walks the operator
 * list and a flat coordinate list in step, keeping the current point so that each segment can
 * start where the last one ended. The three methods are static and independent, share no state and
 * need no call order.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Gdi
{
	/// <summary>
	/// Realiza la conversión de objetos propios de pdf a objetos compatibles con la librería GDI+
	/// </summary>
	class GdiConverter
    {
        /// <summary>
        /// Convierte un object GraphicPath a GraphicsPath
        /// </summary>
        /// <param name="path">Objeto a convertir</param>
        /// <returns>Objeto convertido</returns>
        internal static System.Drawing.Drawing2D.GraphicsPath ToGraphicsPath(GraphicPath path)
        {
            System.Drawing.Drawing2D.GraphicsPath result = new System.Drawing.Drawing2D.GraphicsPath();
            float x1;
            float y1;
            float x2;
            float y2;
            float x3;
            float y3;
            float currentX = 0.0f;
            float currentY = 0.0f;
            // Points and operators are read from their Start offsets, so the path may describe a
            // slice of larger shared arrays; pointIndex advances only as each operator consumes
            // its x,y pairs.
            int pointIndex = path.PointsStart;
            int operatorIndex = path.OperatorsStart;
            while (operatorIndex < (path.OperatorsStart + path.OperatorsCount))
            {
                switch (path.Operators[operatorIndex])
                {
                    // A move adds no geometry: it only sets the current point, and StartFigure
                    // keeps the next segment from joining the previous figure.
                    case ExtensibleGraphicPath.MOVE_TO:
                        currentX = (float)path.Points[pointIndex++];
                        currentY = (float)path.Points[pointIndex++];
                        result.StartFigure();
                        break;

                    case ExtensibleGraphicPath.LINE_TO:
                        x1 = (float)path.Points[pointIndex++];
                        y1 = (float)path.Points[pointIndex++];
                        // Each line begins at the tracked current point, so a path that starts
                        // without a move begins its first segment at (0,0).
                        result.AddLine(currentX, currentY, x1, y1);
                        currentX = x1;
                        currentY = y1;
                        break;

                    case ExtensibleGraphicPath.C_CURVE_TO:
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

                    // This form supplies only the second control point and the end, so the current
                    // point is passed again as the first control point.
                    case ExtensibleGraphicPath.V_CURVE_TO:
                        x2 = (float)path.Points[pointIndex++];
                        y2 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        result.AddBezier(currentX, currentY, currentX, currentY, x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;

                    // This form supplies only the first control point and the end, so the end
                    // point is repeated as the second control point.
                    case ExtensibleGraphicPath.Y_CURVE_TO:
                        x1 = (float)path.Points[pointIndex++];
                        y1 = (float)path.Points[pointIndex++];
                        x3 = (float)path.Points[pointIndex++];
                        y3 = (float)path.Points[pointIndex++];
                        result.AddBezier(currentX, currentY, x1, y1, x3, y3, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;

                    // CloseFigure joins the figure back to its start and leaves the current point
                    // where it was. Operators matched by no case are skipped without reading any
                    // points.
                    case ExtensibleGraphicPath.CLOSE_PATH:
                        result.CloseFigure();
                        break;
                }
                operatorIndex++;
            }
            return result;
        }

        /// <summary>
        /// Convierte un objeto PdfMatrix a Matrix
        /// </summary>
        /// <param name="matrix">Objeto a convertir</param>
        /// <returns>Objeto convertido</returns>
        internal static System.Drawing.Drawing2D.Matrix ToMatrix(PdfMatrix matrix)
        {
            // An all-zero linear part is replaced by identity scaling while the translation is
            // kept, e.g. (0,0,0,0,5,7) becomes (1,0,0,1,5,7), a pure shift by 5,7, so the result
            // can still be inverted.
            if (matrix.M11 == 0.0 && matrix.M12 == 0.0 && matrix.M21 == 0.0 && matrix.M22 == 0.0)
            {
                matrix.M11 = 1.0;
                matrix.M22 = 1.0;
            }
            return new System.Drawing.Drawing2D.Matrix((float)matrix.M11, (float)matrix.M12, (float)matrix.M21, (float)matrix.M22, (float)matrix.TX, (float)matrix.TY);
        }

        /// <summary>
        /// Convierte un array double a float
        /// </summary>
        /// <param name="values">Objeto a convertir</param>
        /// <returns>Objeto convertido</returns>
        internal static float[] ToFloatArray(double[] values)
        {
            // The result has the same length as the input, so an empty array gives an empty array.
            float[] result = new float[values.Length];
            for (int index = 0; index < values.Length; index++)
            {
                result[index] = (float)values[index];
            }
            return result;
        }
    }
}
