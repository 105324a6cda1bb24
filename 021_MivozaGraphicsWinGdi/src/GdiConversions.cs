/*
 * Converts renderer-neutral path and matrix data into System.Drawing GDI+ objects. ToGraphicsPath
 * walks the linked list of path items from Start through Next and tracks a current point, so each
 * segment begins where the previous one ended. ToMatrix and ToSingleArray narrow double values to
 * the float precision GDI+ uses.
 */
using System.Drawing.Drawing2D;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Gdi
{
    internal class GdiConversions
    {
        internal static GraphicsPath ToGraphicsPath(GraphicPath path)
        {
            GraphicsPath result = new GraphicsPath();
            // The current point starts at the origin, so a segment that comes before any move
            // begins at (0,0).
            float currentX = 0f;
            float currentY = 0f;
            for (GraphicPathItem item = path.Start; item != null; item = item.Next)
            {
                switch (item.ItemCommand)
                {
                    // A move updates the current point and starts a new figure without drawing
                    // anything.
                    case 1:
                        currentX = (float)item.Points[0];
                        currentY = (float)item.Points[1];
                        result.StartFigure();
                        break;
                    case 2:
                        result.AddLine(currentX, currentY, (float)item.Points[0], (float)item.Points[1]);
                        currentX = (float)item.Points[0];
                        currentY = (float)item.Points[1];
                        break;
                    // A full cubic curve: Points[0..3] are the two control points and Points[4..5]
                    // is the end point.
                    case 3:
                        result.AddBezier(currentX, currentY, (float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], (float)item.Points[4], (float)item.Points[5]);
                        currentX = (float)item.Points[4];
                        currentY = (float)item.Points[5];
                        break;
                    // The first control point is the current point. For example, current (0,0) and
                    // Points {10,10,20,0} give the Bezier (0,0),(0,0),(10,10),(20,0).
                    case 4:
                        result.AddBezier(currentX, currentY, currentX, currentY, (float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3]);
                        currentX = (float)item.Points[2];
                        currentY = (float)item.Points[3];
                        break;
                    // The second control point repeats the end point, so only one control point is
                    // given explicitly.
                    case 5:
                        result.AddBezier(currentX, currentY, (float)item.Points[0], (float)item.Points[1], (float)item.Points[2], (float)item.Points[3], (float)item.Points[2], (float)item.Points[3]);
                        currentX = (float)item.Points[2];
                        currentY = (float)item.Points[3];
                        break;
                    // Closing a figure leaves the current point unchanged. Commands other than 1
                    // to 6 are skipped.
                    case 6:
                        result.CloseFigure();
                        break;
                }
            }
            return result;
        }

        internal static Matrix ToMatrix(MivaFen.Graphics.PdfMatrix matrix)
        {
            // When the linear part is all zero, it is replaced with identity scaling, so the
            // resulting matrix keeps only the translation.
            if (matrix.M11 == 0.0 && matrix.M12 == 0.0 && matrix.M21 == 0.0 && matrix.M22 == 0.0)
            {
                matrix.M11 = 1.0;
                matrix.M22 = 1.0;
            }
            return new Matrix((float)matrix.M11, (float)matrix.M12, (float)matrix.M21, (float)matrix.M22, (float)matrix.TX, (float)matrix.TY);
        }

        internal static float[] ToSingleArray(double[] values)
        {
            float[] result = new float[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (float)values[i];
            }
            return result;
        }
    }
}
