/*
 * Converts renderer-neutral drawing data into System.Drawing types for GDI+ output. A path made of
 * operator codes and a flat coordinate list becomes a GraphicsPath, a six-number affine matrix
 * becomes a Matrix, and a double dash array becomes a float array. The three methods are static
 * and independent, and none keeps state between calls.
 */
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Gdi
{
	internal class MenuInfo
	{
		#region Methods

		/// <summary>
		/// Walks the operators from OperatorsStart for OperatorsCount entries and takes coordinates
		/// from Points starting at PointsStart. Each code uses a fixed number of values: move and
		/// line take 2, a full cubic takes 6, the shortened cubics take 4 and close takes 0.
		/// Operators and points must stay in step, or later segments read the wrong coordinates; an
		/// unknown code uses no points.
		/// </summary>
		internal static global::System.Drawing.Drawing2D.GraphicsPath QuotePackage(MivaFen.Rendering.Core.GraphicPath wrapper)
		{
			var path = new global::System.Drawing.Drawing2D.GraphicsPath();
			// The current point starts at the origin, so a segment drawn before any move begins at
			// (0,0).
			float currentX = 0f, currentY = 0f;
			float x, y;
			float x2, y2, x3, y3;
			int pointsIndex = wrapper.PointsStart;
			for(int i = wrapper.OperatorsStart; i < wrapper.OperatorsStart + wrapper.OperatorsCount; i++)
			{
				switch (wrapper.Operators[i])
				{
					case 0: //move;
						currentX = (float)wrapper.Points[pointsIndex++];
						currentY = (float)wrapper.Points[pointsIndex++];
						// Opening a new figure keeps the next segment from joining the previous
						// subpath.
						path.StartFigure();
						break;
					case 1: //line;
						x = (float)wrapper.Points[pointsIndex++];
						y = (float)wrapper.Points[pointsIndex++];
						path.AddLine(currentX, currentY, x, y);
						currentX = x;
						currentY = y;
						break;
					case 2: //cubic;
						x = (float)wrapper.Points[pointsIndex++];
						y = (float)wrapper.Points[pointsIndex++];
						x2 = (float)wrapper.Points[pointsIndex++];
						y2 = (float)wrapper.Points[pointsIndex++];
						x3 = (float)wrapper.Points[pointsIndex++];
						y3 = (float)wrapper.Points[pointsIndex++];
						path.AddBezier(currentX, currentY, x, y, x2, y2, x3, y3);
						currentX = x3;
						currentY = y3;
						break;
					case 3: //cubic, first control point at the current point;
						x2 = (float)wrapper.Points[pointsIndex++];
						y2 = (float)wrapper.Points[pointsIndex++];
						x3 = (float)wrapper.Points[pointsIndex++];
						y3 = (float)wrapper.Points[pointsIndex++];
						path.AddBezier(currentX, currentY, currentX, currentY, x2, y2, x3, y3);
						currentX = x3;
						currentY = y3;
						break;
					case 4: //cubic, second control point at the end point;
						x = (float)wrapper.Points[pointsIndex++];
						y = (float)wrapper.Points[pointsIndex++];
						x3 = (float)wrapper.Points[pointsIndex++];
						y3 = (float)wrapper.Points[pointsIndex++];
						path.AddBezier(currentX, currentY, x, y, x3, y3, x3, y3);
						currentX = x3;
						currentY = y3;
						break;
					case 5: //close;
						// Closing adds no point and leaves currentX/currentY at the last end
						// point.
						path.CloseFigure();
						break;
				}
			}
			return path;
		}

		internal static global::System.Drawing.Drawing2D.Matrix OpenNode(PdfMatrix matrix)
		{
			// An all-zero linear part is replaced by identity scaling and the translation is kept,
			// so (0,0,0,0,5,7) becomes (1,0,0,1,5,7).
			if (matrix.M11 == 0 && matrix.M12 == 0 && matrix.M21 == 0 && matrix.M22 == 0)
			{
				matrix.M11 = 1;
				matrix.M22 = 1;
			}

			return new global::System.Drawing.Drawing2D.Matrix((float)matrix.M11, (float)matrix.M12, (float)matrix.M21, (float)matrix.M22, (float)matrix.TX, (float)matrix.TY);
		}

		/// <summary>
		/// Converts element by element, so an empty array yields an empty array.
		/// </summary>
		internal static float[] LoadAspect(double[] array)
		{
			var dashPattern = new float[array.Length];
			for (int i = 0; i < array.Length; i++)
			{
				dashPattern[i] = (float) array[i];
			}

			return dashPattern;
		}
		#endregion

	}
}
