using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Gdi
{
	using System.Drawing.Drawing2D;
	using MivaFen.Graphics;

	internal class GdiConverter
	{
	    /// <summary>
	    /// Each operator code consumes a fixed number of coordinates from Points, starting at
	    /// PointsStart: MoveTo and LineTo take 2, CurveTo takes 6, and codes 3 and 4 take 4.
	    /// Unknown codes consume none and are skipped.
	    /// </summary>
	    internal static GraphicsPath ToGraphicsPath(GraphicPath graphicPath)
        {
            GraphicsPath path = new GraphicsPath();
            // sx and sy track the current point. Every segment starts there, and GraphicsPath
            // needs both ends of a segment explicitly.
            float sx = 0, sy = 0;
	        int pi = graphicPath.PointsStart;
            for (int opi = graphicPath.OperatorsStart; opi < (graphicPath.OperatorsStart + graphicPath.OperatorsCount); opi++)
            {
                switch (graphicPath.Operators[opi])
                {
                    case 0: // MoveTo
                        sx = (float)graphicPath.Points[pi++];
                        sy = (float)graphicPath.Points[pi++];		
                        // MoveTo adds no point. It only opens a new figure, so the next segment
                        // starts from (sx, sy).
                        path.StartFigure();                    
                        break;
                    case 1: // LineTo
                        float ex = (float)graphicPath.Points[pi++];
                        float ey = (float)graphicPath.Points[pi++];
                        path.AddLine(sx, sy, ex, ey);
                        sx = ex;
                        sy = ey; 
                        break;
                    case 2: // CurveTo
                        float cx1 = (float)graphicPath.Points[pi++];
                        float cy1 = (float)graphicPath.Points[pi++];
                        float cx2 = (float)graphicPath.Points[pi++];
                        float cy2 = (float)graphicPath.Points[pi++];
                        float ex2 = (float)graphicPath.Points[pi++];
                        float ey2 = (float)graphicPath.Points[pi++];
                        path.AddBezier(sx, sy, cx1, cy1, cx2, cy2, ex2, ey2);
                        sx = ex2;
                        sy = ey2; 
                        break;
                    case 3: // AddBezierV
                        cx2 = (float)graphicPath.Points[pi++];
                        cy2 = (float)graphicPath.Points[pi++];
                        ex2 = (float)graphicPath.Points[pi++];
                        ey2 = (float)graphicPath.Points[pi++];
                        // The first control point is the current point itself.
                        path.AddBezier(sx, sy, sx, sy, cx2, cy2, ex2, ey2);
                        sx = ex2;
                        sy = ey2; 
                        break;
                    case 4: // AddBezierY
                        cx1 = (float)graphicPath.Points[pi++];
                        cy1 = (float)graphicPath.Points[pi++];
                        ex2 = (float)graphicPath.Points[pi++];
                        ey2 = (float)graphicPath.Points[pi++];
                        // The second control point coincides with the end point.
                        path.AddBezier(sx, sy, cx1, cy1, ex2, ey2, ex2, ey2);
                        sx = ex2;
                        sy = ey2; 
                        break;
                    case 5: // ClosePath
                        // The current point is left unchanged, so a segment after ClosePath
                        // without a MoveTo starts where the last segment ended.
                        path.CloseFigure();
                        break;

                }
            }
            return path;
        }

	    internal static Matrix ToMatrix(PdfMatrix pdfMatrix)
        {
            // A matrix whose linear part is all zero would collapse everything to a point. The
            // scale is forced to 1 and the translation is kept, so [0 0 0 0 5 7] becomes [1 0 0 1
            // 5 7].
            if((pdfMatrix.M11 == 0) && (pdfMatrix.M12 == 0) && (pdfMatrix.M21 == 0) && (pdfMatrix.M22 == 0))
            {
                pdfMatrix.M11 = 1;
                pdfMatrix.M22 = 1;
            }
            Matrix matrix = new Matrix((float)pdfMatrix.M11, (float)pdfMatrix.M12, (float)pdfMatrix.M21, (float)pdfMatrix.M22, (float)pdfMatrix.TX, (float)pdfMatrix.TY);
		    return matrix;
        }

	    /// <summary>
	    /// Narrows each value to float for GDI+. The result has the same length, and an empty input
	    /// gives an empty array.
	    /// </summary>
	    internal static float[] ToFloatArray(double[] values)
        {
            float[] list = new float[values.Length];
            for(int i = 0; i < values.Length; i++)
            {
                list[i] = (float)values[i];
            }
            return list;
        }
	}
}
