using System.Drawing;
using System.Drawing.Drawing2D;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Gdi
{
	internal class TemplateSettings
	{
		/// <summary>
		/// Walks the operators in order and consumes coordinate pairs from Points as each operator
		/// needs them, so operator and point counts must match or the indices drift.
		/// </summary>
		static internal GraphicsPath ConnectCommand(MivaFen.Rendering.Core.GraphicPath path)
		{
			GraphicsPath gdiPath = new GraphicsPath();

			// px/py hold the current point, which every line and curve starts from; it starts at
			// the origin if the path does not begin with MoveTo.
			float px = 0, py = 0, dx, dy, sx, sy, ex, ey;
			int ptr = path.PointsStart;
			int opptr = path.OperatorsStart;
			while (opptr < (path.OperatorsStart + path.OperatorsCount))
			{
				switch (path.Operators[opptr])
				{
					case MivaFen.Rendering.Core.PathOperators.MoveTo:
						px = (float)path.Points[ptr++];
						py = (float)path.Points[ptr++];
						gdiPath.StartFigure();
						break;
					case MivaFen.Rendering.Core.PathOperators.LineTo:
						dx = (float)path.Points[ptr++];
						dy = (float)path.Points[ptr++];
						gdiPath.AddLine(px, py, dx, dy);
						px = dx; py = dy;
						break;
					case MivaFen.Rendering.Core.PathOperators.CurveToFull:
						dx = (float)path.Points[ptr++];
						dy = (float)path.Points[ptr++];
						sx = (float)path.Points[ptr++];
						sy = (float)path.Points[ptr++];
						ex = (float)path.Points[ptr++];
						ey = (float)path.Points[ptr++];
						gdiPath.AddBezier(px, py, dx, dy, sx, sy, ex, ey);
						px = ex; py = ey;
						break;
					case MivaFen.Rendering.Core.PathOperators.CurveToActionStart:
						sx = (float)path.Points[ptr++];
						sy = (float)path.Points[ptr++];
						ex = (float)path.Points[ptr++];
						ey = (float)path.Points[ptr++];
						// This curve form omits the first control point, so the current point is
						// repeated in its place.
						gdiPath.AddBezier(px, py, px, py, sx, sy, ex, ey);
						px = ex; py = ey;
						break;
					case MivaFen.Rendering.Core.PathOperators.CurveToActionEnd:
						dx = (float)path.Points[ptr++];
						dy = (float)path.Points[ptr++];
						ex = (float)path.Points[ptr++];
						ey = (float)path.Points[ptr++];
						// This curve form omits the second control point, so the end point is
						// repeated in its place.
						gdiPath.AddBezier(px, py, dx, dy, ex, ey, ex, ey);
						px = ex; py = ey;
						break;
					case MivaFen.Rendering.Core.PathOperators.ClosePath:
						// Closing does not move px/py, so a following segment without a MoveTo
						// starts from the last drawn point.
						gdiPath.CloseFigure();
						break;
				}
				opptr++;
			}
			return gdiPath;
		}

		static internal Matrix ResolveXmlFile(PdfMatrix matrix)
		{
			// An all-zero linear part is replaced by identity scaling with the translation kept,
			// because such a matrix cannot be inverted and would collapse all drawing.
			if (matrix.M11 == 0)
			{
				if ((matrix.M12 == 0) && (matrix.M21 == 0) && (matrix.M22 == 0))
				{
					matrix.M11 = 1; matrix.M22 = 1;
				}
			}
			return new Matrix((float)matrix.M11, (float)matrix.M12, (float)matrix.M21, (float)matrix.M22, (float)matrix.TX, (float)matrix.TY);
		}

		/// <summary>
		/// Narrows each element to float for GDI+; an empty array gives an empty result.
		/// </summary>
		static internal float[] IncreaseConfig(double[] values)
		{
			float[] results = new float[values.Length];

			for (int i = 0; i < values.Length; i++)
			{
				results[i] = (float)values[i];
			}

			return results;
		}

	}
}
