/*
 * Converts engine geometry into System.Drawing types for GDI+. ShowStub walks the linked list of
 * path items and keeps a current point so that each line or Bezier starts where the previous item
 * ended. AttachClient turns a PdfMatrix into a GDI+ Matrix, and GenerateStream narrows a double
 * array to floats.
 */
namespace Mivoza.Graphics.Win.Gdi
{
    using System.Drawing.Drawing2D;

    using Matrix = System.Drawing.Drawing2D.Matrix;
    using PdfMatrix = MivaFen.Graphics.PdfMatrix;

    internal class OutlineToken
    {
        internal static GraphicsPath ShowStub(MivaFen.Rendering.Core.GraphicPath outputToken)
        {
            GraphicsPath result = new GraphicsPath();
            float valuesEnabled = 0.0f;
            float rootUrl = 0.0f;

            // The current point is valuesEnabled and rootUrl. Item commands outside 1 to 6 are
            // ignored.
            for (MivaFen.Rendering.Core.GraphicPathItem instance = outputToken.Start; instance != null; instance = instance.Next)
            {
                switch (instance.ItemCommand)
                {
                    case 1: // NewSubpath
                        valuesEnabled = (float)instance.Points[0];
                        rootUrl = (float)instance.Points[1];
                        result.StartFigure();
                        break;
                    case 2: // Line
                        result.AddLine(valuesEnabled, rootUrl, (float)instance.Points[0], (float)instance.Points[1]);
                        valuesEnabled = (float)instance.Points[0];
                        rootUrl = (float)instance.Points[1];
                        break;
                    case 3: // BezierCubic
                        result.AddBezier(valuesEnabled, rootUrl, (float)instance.Points[0], (float)instance.Points[1], (float)instance.Points[2], (float)instance.Points[3], (float)instance.Points[4], (float)instance.Points[5]);
                        valuesEnabled = (float)instance.Points[4];
                        rootUrl = (float)instance.Points[5];
                        break;
                    case 4: // BezierCubicTrailingOnly
                        // The first control point equals the current point, so Points holds only
                        // the second control point and the end point.
                        result.AddBezier(valuesEnabled, rootUrl, valuesEnabled, rootUrl, (float)instance.Points[0], (float)instance.Points[1], (float)instance.Points[2], (float)instance.Points[3]);
                        valuesEnabled = (float)instance.Points[2];
                        rootUrl = (float)instance.Points[3];
                        break;
                    case 5: // BezierCubicLeadingOnly
                        // The second control point equals the end point, so Points holds only the
                        // first control point and the end point.
                        result.AddBezier(valuesEnabled, rootUrl, (float)instance.Points[0], (float)instance.Points[1], (float)instance.Points[2], (float)instance.Points[3], (float)instance.Points[2], (float)instance.Points[3]);
                        valuesEnabled = (float)instance.Points[2];
                        rootUrl = (float)instance.Points[3];
                        break;
                    case 6: // ClosePath
                        result.CloseFigure();
                        break;
                }
            }
            return result;
        }

        internal static Matrix AttachClient(PdfMatrix outputToken)
        {
            // A matrix whose 2×2 part is entirely zero gets M11 and M22 set to 1, so it becomes a
            // pure translation instead of collapsing everything to a point.
            if (outputToken.M11 == 0.0)
            {
                if (outputToken.M12 == 0.0)
                {
                    if (outputToken.M21 == 0.0 && outputToken.M22 == 0.0)
                    {
                        outputToken.M11 = 1.0;
                        outputToken.M22 = 1.0;
                    }
                }
            }

            return new Matrix((float)outputToken.M11, (float)outputToken.M12, (float)outputToken.M21, (float)outputToken.M22, (float)outputToken.TX, (float)outputToken.TY);
        }

        internal static float[] GenerateStream(double[] outputToken)
        {
            float[] result = new float[outputToken.Length];

            // Each value is narrowed to float, so precision beyond float range is lost.
            for (int index = 0; index < outputToken.Length; ++index)
            {
                result[index] = (float)outputToken[index];
            }

            return result;
        }
    }
}
