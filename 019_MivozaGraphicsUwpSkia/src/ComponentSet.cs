namespace Mivoza.Graphics.Uwp.Skia
{
	using System;
	using Pdf.Graphics;
	using Pdf.Core;
	using Pdf.Core.Cos;
	using Pdf.Rendering.Core;
	using Pdf.Rendering.RenderingSurfaces;

	internal class ComponentSet
	{
		internal const int valuesDisposed = 256;

		public ComponentSet()
		{

		}

		/// <summary>
		/// Maps device pixels back into shading space through the inverse CTM followed by the
		/// inverse of the shading's own Matrix. Matrix defaults to the identity when absent.
		/// </summary>
		private static PdfMatrix GetShadingInverseMatrix(GraphicShading shading, PdfMatrix ctm)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

			if (matrixArray != null)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0),
					matrixArray.GetElementAsNumber(1),
					matrixArray.GetElementAsNumber(2),
					matrixArray.GetElementAsNumber(3),
					matrixArray.GetElementAsNumber(4),
					matrixArray.GetElementAsNumber(5)
					);
			}

			PdfMatrix inverse = new PdfMatrix(ctm);
			inverse.Invert();
			PdfMatrix inverseShading = new PdfMatrix(shadingMatrix);
			inverseShading.Invert();
			// The second argument to Multiply sets composition order. Both inverses must be
			// applied, CTM first, to reach shading space.
			inverse.Multiply(inverseShading, true);

			return inverse;
		}

		/// <summary>
		/// VerticesPerRow must be at least 2 to form a lattice row. Values that are NaN, below 2 or
		/// above int.MaxValue / 2 return 0, so that verticesPerRow * 2 later cannot overflow.
		/// </summary>
		private static int GetVerticesPerRow(GraphicShading shading)
		{
			double value = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (double.IsNaN(value) || value < 2 || value > int.MaxValue / 2)
			{
				return 0;
			}

			return (int)value;
		}

		/// <summary>
		/// Finds where edge (x0,y0)-(x1,y1) meets horizontal scanline y. Horizontal edges never
		/// intersect. The endpoint with the smaller y counts as inside and the other does not, so
		/// the middle vertex of a triangle is hit by only one of the edges that meet there.
		/// </summary>
		private static bool IntersectScanline(int scanline, double x0, double y0, double x1, double y1, ref double x)
		{
			if (y0 == y1)
			{
				return false;
			}
			else if (y0 < y1)
			{
				if (scanline < y0 || scanline >= y1)
					return false;
			}
			else if (scanline < y1 || scanline >= y0)
				return false;

			// Linear interpolation along the edge. For an edge from (0,0) to (10,10), scanline 4
			// gives x = 4.
			x = x0 + (x1 - x0) * (scanline - y0) / (y1 - y0);

			return true;
		}

		/// <summary>
		/// Function-based shading on an int strip surface. Each pixel inside Domain is mapped back
		/// to shading space and coloured by calling the shading function directly, with no ramp.
		/// </summary>
		internal static void AttachStub(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int alpha, int colorOptions)
		{
			PdfMatrix invertedCTM = GetShadingInverseMatrix(shading, ctm);

			if (invertedCTM == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
			{
				return;
			}

			double x0Coordinate = domain.GetElementAsNumber(0);
			double x1Coordinate = domain.GetElementAsNumber(1);
			double y0Coordinate = domain.GetElementAsNumber(2);
			double y1Coordinate = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;
			double[] colorDomain = new double[2];
			double[] colorComponents;
			byte[] rgbColor = new byte[4];
			rgbColor[3] = (byte)alpha;
			int[][] bitmap = surface.Bitmap;

			for (int y = 0; y < height; ++y)
			{
				for (int x = 0; x < width; ++x)
				{
					double shadingX = x;
					double shadingY = y;
					invertedCTM.TransformPoint(ref shadingX, ref shadingY);

					//this will be clipping
					if ((shadingX < x0Coordinate) || (shadingX > x1Coordinate) || (shadingY < y0Coordinate) || (shadingY > y1Coordinate))
					{
						continue;
					}

					colorDomain[0] = shadingX;
					colorDomain[1] = shadingY;
					colorComponents = shading.CalculateColor(colorDomain);
					shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgbColor, 0, colorOptions);
					// Packs as ARGB in one int: alpha in the top byte, then red, green and blue.
					bitmap[y][x] = (alpha << 24) + (rgbColor[0] << 16) + (rgbColor[1] << 8) + rgbColor[2];
				}
			}
		}

		internal static void AttachStub(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int alpha, int colorOptions)
		{
			PdfMatrix invertedCTM = GetShadingInverseMatrix(shading, ctm);

			if (invertedCTM == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
			{
				return;
			}

			double x0Coordinate = domain.GetElementAsNumber(0);
			double x1Coordinate = domain.GetElementAsNumber(1);
			double y0Coordinate = domain.GetElementAsNumber(2);
			double y1Coordinate = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;
			double[] colorDomain = new double[2];
			double[] colorComponents;
			byte[] rgbColor = new byte[4];
			rgbColor[3] = (byte)alpha;
			byte[][] bitmap = surface.Bitmap;

			for (int y = 0; y < height; ++y)
			{
				for (int x = 0; x < width; ++x)
				{
					double shadingX = x;
					double shadingY = y;
					invertedCTM.TransformPoint(ref shadingX, ref shadingY);

					//this will be clipping
					if ((shadingX < x0Coordinate) || (shadingX > x1Coordinate) || (shadingY < y0Coordinate) || (shadingY > y1Coordinate))
					{
						continue;
					}

					colorDomain[0] = shadingX;
					colorDomain[1] = shadingY;
					colorComponents = shading.CalculateColor(colorDomain);
					shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgbColor, 0, colorOptions);
					// Copies rgbColor as is, with alpha in byte 3, so this byte surface receives
					// R,G,B,A order.
					Buffer.BlockCopy(rgbColor, 0, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Axial shading on an int strip surface. A 256-entry colour ramp is prebuilt once, then
		/// each pixel is projected onto the axis to pick an entry.
		/// </summary>
		internal static void CloseActivity(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int alpha, int colorOptions)
		{
			PdfCosArray shadingCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (shadingCoords == null || shadingCoords.Length < 4)
			{
				return;
			}

			double x0Coordinate = shadingCoords.GetElementAsNumber(0);
			double y0Coordinate = shadingCoords.GetElementAsNumber(1);
			double x1Coordinate = shadingCoords.GetElementAsNumber(2);
			double y1Coordinate = shadingCoords.GetElementAsNumber(3);
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			int width = surface.Width;
			int height = surface.Height;
			double dx = x1Coordinate - x0Coordinate;
			double dy = y1Coordinate - y0Coordinate;
			double lineLength = dx * dx + dy * dy;
			PdfMatrix invertedCTM = new PdfMatrix(ctm);
			invertedCTM.Invert();
			int[][] bitmap = surface.Bitmap;
			// Byte offsets inside one little-endian int give B,G,R,A memory order, which reads as
			// ARGB when the buffer is copied as ints.
			int alphaOffset = 3;
			int redOffset = 2;
			int greenOffset = 1;
			int blueOffset = 0;

			double[] ramp = new double[1];
			double[] colorComponents;
			// 256 ramp entries of 4 bytes each.
			byte[] rgbaRamp = new byte[1024];
			byte[] rgbColor = new byte[3];

			for (int i = 0; i < ComponentSet.valuesDisposed; ++i)
			{
				// Samples the domain at i/256, so the last entry sits one step short of domainEnd.
				// With domain [0, 1], entry 255 is evaluated at 0.99609375.
				ramp[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
				colorComponents = shading.CalculateColor(ramp);
				shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgbColor, 0, colorOptions);
				rgbaRamp[4 * i + alphaOffset] = (byte)alpha;
				rgbaRamp[4 * i + redOffset] = rgbColor[0];
				rgbaRamp[4 * i + greenOffset] = rgbColor[1];
				rgbaRamp[4 * i + blueOffset] = rgbColor[2];
			}

			for (int y = 0; y < height; ++y)
			{
				for (int x = 0; x < width; ++x)
				{
					double shadingX = x;
					double shadingY = y;
					invertedCTM.TransformPoint(ref shadingX, ref shadingY);

					//p dot v
					int i = (int)(((shadingX - x0Coordinate) * dx + (shadingY - y0Coordinate) * dy) / lineLength * 255);

					if (i < 0)
					{
						if (shading.Extend[0] == false)
						{
							continue;
						}

						i = 0;
					}
					else if (i >= ComponentSet.valuesDisposed)
					{
						if (shading.Extend[1] == false)
						{
							continue;
						}

						i = 255;
					}

					// BlockCopy measures in bytes, so x * 4 addresses pixel x in the int row.
					Buffer.BlockCopy(rgbaRamp, i * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		internal static void CloseActivity(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int alpha, int colorOptions)
		{
			PdfCosArray shadingCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (shadingCoords == null || shadingCoords.Length < 4)
			{
				return;
			}

			double x0Coordinate = shadingCoords.GetElementAsNumber(0);
			double y0Coordinate = shadingCoords.GetElementAsNumber(1);
			double x1Coordinate = shadingCoords.GetElementAsNumber(2);
			double y1Coordinate = shadingCoords.GetElementAsNumber(3);
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}

			int width = surface.Width;
			int height = surface.Height;
			double dx = x1Coordinate - x0Coordinate;
			double dy = y1Coordinate - y0Coordinate;
			double lineLength = dx * dx + dy * dy;
			PdfMatrix invertedCTM = new PdfMatrix(ctm);
			invertedCTM.Invert();
			// Byte surfaces take R,G,B,A order, unlike the int surfaces.
			int redOffset = 0;
			int greenOffset = 1;
			int blueOffset = 2;
			int alphaOffset = 3;
			byte[][] bitmap = surface.Bitmap;

			double[] ramp = new double[1];
			double[] colorComponents;
			byte[] rgbaRamp = new byte[1024];
			byte[] rgbColor = new byte[3];

			for (int i = 0; i < ComponentSet.valuesDisposed; ++i)
			{
				ramp[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
				colorComponents = shading.CalculateColor(ramp);
				shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgbColor, 0, colorOptions);
				rgbaRamp[4 * i + alphaOffset] = (byte)alpha;
				rgbaRamp[4 * i + redOffset] = rgbColor[0];
				rgbaRamp[4 * i + greenOffset] = rgbColor[1];
				rgbaRamp[4 * i + blueOffset] = rgbColor[2];
			}

			for (int y = 0; y < height; ++y)
			{
				for (int x = 0; x < width; ++x)
				{
					double shadingX = x;
					double shadingY = y;
					invertedCTM.TransformPoint(ref shadingX, ref shadingY);

					//p dot v
					int i = (int)(((shadingX - x0Coordinate) * dx + (shadingY - y0Coordinate) * dy) / lineLength * 255);

					if (i < 0)
					{
						if (shading.Extend[0] == false)
						{
							continue;
						}

						i = 0;
					}
					else if (i >= ComponentSet.valuesDisposed)
					{
						if (shading.Extend[1] == false)
						{
							continue;
						}

						i = 255;
					}

					Buffer.BlockCopy(rgbaRamp, i * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Radial shading on an int strip surface. For each pixel this solves for the parameter t
		/// of the circle that passes through it, then indexes the 256-entry ramp with t * 255.
		/// </summary>
		internal static void BuildOutline(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int alpha, int colorOptions)
		{
			PdfCosArray shadingCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (shadingCoords == null || shadingCoords.Length < 6)
			{
				return;
			}

			double x0Coordinate = shadingCoords.GetElementAsNumber(0);
			double y0Coordinate = shadingCoords.GetElementAsNumber(1);
			double r0Coordinate = shadingCoords.GetElementAsNumber(2);
			double x1Coordinate = shadingCoords.GetElementAsNumber(3);
			double y1Coordinate = shadingCoords.GetElementAsNumber(4);
			double r1Coordinate = shadingCoords.GetElementAsNumber(5);
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			// The quadratic coefficient for the circle parameter t: squared centre distance minus
			// squared radius difference. It is zero when one circle touches the other internally,
			// and the per-pixel solve then falls back to a linear equation.
			double rOuterSumSquares = (x0Coordinate - x1Coordinate) * (x0Coordinate - x1Coordinate) + (y0Coordinate - y1Coordinate) * (y0Coordinate - y1Coordinate) - (r0Coordinate - r1Coordinate) * (r0Coordinate - r1Coordinate);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix invertedCTM = new PdfMatrix(ctm);
			invertedCTM.Invert();
			bool outsideCircle = false;

			if (r0Coordinate > r1Coordinate)
			{
				// The centre distance is compared against the radius difference. A smaller
				// distance marks the end circle as lying inside the start circle.
				if (Math.Sqrt((x0Coordinate - x1Coordinate) * (x0Coordinate - x1Coordinate) + (y0Coordinate - y1Coordinate) * (y0Coordinate - y1Coordinate)) < r0Coordinate - r1Coordinate)
				{
					outsideCircle = true;
				}
			}

			int redOffset = 2;
			int greenOffset = 1;
			int blueOffset = 0;
			int alphaOffset = 3;
			int[][] bitmap = surface.Bitmap;

			double[] ramp = new double[1];
			double[] colorComponents;
			byte[] rgbaRamp = new byte[1024];
			byte[] rgbColor = new byte[3];

			for (int i = 0; i < ComponentSet.valuesDisposed; ++i)
			{
				ramp[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
				colorComponents = shading.CalculateColor(ramp);
				shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgbColor, 0, colorOptions);
				rgbaRamp[4 * i + alphaOffset] = (byte)alpha;
				rgbaRamp[4 * i + redOffset] = rgbColor[0];
				rgbaRamp[4 * i + greenOffset] = rgbColor[1];
				rgbaRamp[4 * i + blueOffset] = rgbColor[2];
			}

			for (int y = 0; y < height; ++y)
			{
				for (int x = 0; x < width; ++x)
				{
					double shadingX = x;
					double shadingY = y;
					invertedCTM.TransformPoint(ref shadingX, ref shadingY);

					// pdC and pOrigin are the linear and constant terms of the quadratic in t, for
					// the point's distance to the interpolated centre equalling the interpolated
					// radius.
					double pdC = -2 * ((shadingX - x0Coordinate) * (x1Coordinate - x0Coordinate) + (shadingY - y0Coordinate) * (y1Coordinate - y0Coordinate) + r0Coordinate * (r1Coordinate - r0Coordinate));
					double pOrigin = (shadingX - x0Coordinate) * (shadingX - x0Coordinate) + (shadingY - y0Coordinate) * (shadingY - y0Coordinate) - r0Coordinate * r0Coordinate;
					double d;

					if (rOuterSumSquares == 0)
					{
						// Linear case when the quadratic term vanishes. A zero pdC gives an
						// infinite or NaN d here.
						d = -pOrigin / pdC;
					}
					else
					{
						// A negative discriminant means no circle of the family passes through
						// this pixel, so it stays untouched.
						double det = pdC * pdC - 4 * rOuterSumSquares * pOrigin;

						if (det < 0)
						{
							continue;
						}

						double sq_det = Math.Sqrt(det);
						double r1;
						double r2;

						// Ordering the roots so that r2 is always the larger t, whatever the sign
						// of the leading coefficient, lets the choice below prefer the outermost
						// circle.
						if (rOuterSumSquares > 0)
						{
							r1 = (-pdC - sq_det) / (2 * rOuterSumSquares);
							r2 = (-pdC + sq_det) / (2 * rOuterSumSquares);
						}
						else
						{
							r2 = (-pdC - sq_det) / (2 * rOuterSumSquares);
							r1 = (-pdC + sq_det) / (2 * rOuterSumSquares);
						}

						// When the end circle is nested inside the start circle, the smaller root
						// is preferred. The larger root is used only if the smaller one is
						// negative and Extend[0] is off.
						if (outsideCircle == true)
						{
							if (r1 >= 0 || shading.Extend[0] == true)
							{
								d = r1;
							}
							else
							{
								d = r2;
							}
						}
						else
						{
							// Otherwise the larger root wins, unless it passes t = 1 without
							// Extend[1], in which case the smaller root is used.
							if (r2 <= 1 || shading.Extend[1] == true)
							{
								d = r2;
							}
							else
							{
								d = r1;
							}
						}

						// Reject the pixel when the chosen t gives a negative interpolated radius.
						if (r0Coordinate + d * (r1Coordinate - r0Coordinate) < 0)
						{
							continue;
						}
					}

					// Scales t in [0, 1] to a ramp index. Values past the ends are clamped only
					// when the matching Extend flag is set, and are skipped otherwise.
					int i = (int)(d * 255);

					if (i < 0)
					{
						if (shading.Extend[0] == false)
						{
							continue;
						}

						i = 0;
					}

					if (i >= ComponentSet.valuesDisposed)
					{
						if (shading.Extend[1] == false)
						{
							continue;
						}

						i = 255;
					}

					Buffer.BlockCopy(rgbaRamp, i * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		internal static void BuildOutline(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int alpha, int colorOptions)
		{
			PdfCosArray shadingCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (shadingCoords == null || shadingCoords.Length < 6)
			{
				return;
			}

			double x0Coordinate = shadingCoords.GetElementAsNumber(0);
			double y0Coordinate = shadingCoords.GetElementAsNumber(1);
			double r0Coordinate = shadingCoords.GetElementAsNumber(2);
			double x1Coordinate = shadingCoords.GetElementAsNumber(3);
			double y1Coordinate = shadingCoords.GetElementAsNumber(4);
			double r1Coordinate = shadingCoords.GetElementAsNumber(5);
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			double rOuterSumSquares = (x0Coordinate - x1Coordinate) * (x0Coordinate - x1Coordinate) + (y0Coordinate - y1Coordinate) * (y0Coordinate - y1Coordinate) - (r0Coordinate - r1Coordinate) * (r0Coordinate - r1Coordinate);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix invertedCTM = new PdfMatrix(ctm);
			invertedCTM.Invert();
			bool outsideCircle = false;

			if (r0Coordinate > r1Coordinate)
			{
				if (Math.Sqrt((x0Coordinate - x1Coordinate) * (x0Coordinate - x1Coordinate) + (y0Coordinate - y1Coordinate) * (y0Coordinate - y1Coordinate)) < r0Coordinate - r1Coordinate)
				{
					outsideCircle = true;
				}
			}

			int redOffset = 0;
			int greenOffset = 1;
			int blueOffset = 2;
			int alphaOffset = 3;
			byte[][] bitmap = surface.Bitmap;

			double[] ramp = new double[1];
			double[] colorComponents;
			byte[] rgbaRamp = new byte[1024];
			byte[] rgbColor = new byte[3];

			for (int i = 0; i < ComponentSet.valuesDisposed; ++i)
			{
				ramp[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
				colorComponents = shading.CalculateColor(ramp);
				shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgbColor, 0, colorOptions);
				rgbaRamp[4 * i + alphaOffset] = (byte)alpha;
				rgbaRamp[4 * i + redOffset] = rgbColor[0];
				rgbaRamp[4 * i + greenOffset] = rgbColor[1];
				rgbaRamp[4 * i + blueOffset] = rgbColor[2];
			}

			for (int y = 0; y < height; ++y)
			{
				for (int x = 0; x < width; ++x)
				{
					double shadingX = x;
					double shadingY = y;
					invertedCTM.TransformPoint(ref shadingX, ref shadingY);

					// pdC and pOrigin are the linear and constant terms of the quadratic in t.
					// Everything from here matches the int-surface version, including root
					// ordering and extend handling.
					double pdC = -2 * ((shadingX - x0Coordinate) * (x1Coordinate - x0Coordinate) + (shadingY - y0Coordinate) * (y1Coordinate - y0Coordinate) + r0Coordinate * (r1Coordinate - r0Coordinate));
					double pOrigin = (shadingX - x0Coordinate) * (shadingX - x0Coordinate) + (shadingY - y0Coordinate) * (shadingY - y0Coordinate) - r0Coordinate * r0Coordinate;
					double d;

					if (rOuterSumSquares == 0)
					{
						d = -pOrigin / pdC;
					}
					else
					{
						double det = pdC * pdC - 4 * rOuterSumSquares * pOrigin;

						if (det < 0)
						{
							continue;
						}

						double sq_det = Math.Sqrt(det);
						double r1;
						double r2;

						if (rOuterSumSquares > 0)
						{
							r1 = (-pdC - sq_det) / (2 * rOuterSumSquares);
							r2 = (-pdC + sq_det) / (2 * rOuterSumSquares);
						}
						else
						{
							r2 = (-pdC - sq_det) / (2 * rOuterSumSquares);
							r1 = (-pdC + sq_det) / (2 * rOuterSumSquares);
						}

						if (outsideCircle == true)
						{
							if (r1 >= 0 || shading.Extend[0] == true)
							{
								d = r1;
							}
							else
							{
								d = r2;
							}
						}
						else
						{
							if (r2 <= 1 || shading.Extend[1] == true)
							{
								d = r2;
							}
							else
							{
								d = r1;
							}
						}

						if (r0Coordinate + d * (r1Coordinate - r0Coordinate) < 0)
						{
							continue;
						}
					}

					int i = (int)(d * 255);

					if (i < 0)
					{
						if (shading.Extend[0] == false)
						{
							continue;
						}

						i = 0;
					}

					if (i >= ComponentSet.valuesDisposed)
					{
						if (shading.Extend[1] == false)
						{
							continue;
						}

						i = 255;
					}

					Buffer.BlockCopy(rgbaRamp, i * 4, bitmap[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh on an int strip surface. Vertices are streamed from ControlSite
		/// until IncreaseConnection is set, and each new vertex completes one triangle.
		/// </summary>
		internal static void UpdateMenu(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int alpha, int colorOptions)
		{
			ControlSite controlSite = new ControlSite();

			if (controlSite.ShowNode(shading) == false)
			{
				return;
			}

			// last visible triangle
			CommandInfo[] triangle = new CommandInfo[3];

			for (int i = 0; i < 3; ++i)
			{
				triangle[i] = new CommandInfo();
			}

			// With result 0, info and the two following vertices start a fresh triangle. Otherwise
			// the new vertex reuses two from the previous triangle: result 1 keeps the last two
			// vertices, and any other value keeps the first and last.
			while (!controlSite.IncreaseConnection)
			{
				CommandInfo info = new CommandInfo();
				int result = controlSite.AllocateDomain(info, ctm, colorOptions);

				if (result == 0)
				{
					triangle[0] = info;

					for (int i = 1; i < 3; ++i)
					{
						result = controlSite.AllocateDomain(triangle[i], ctm, colorOptions);
					}
				}
				else
				{
					if (result == 1)
					{
						triangle[0] = triangle[1];
					}

					triangle[1] = triangle[2];
					triangle[2] = info;
				}

				// Runs after every vertex, including the chained cases, so each streamed vertex
				// adds one triangle.
				FillTriangle(surface, alpha, triangle);
			}
		}

		internal static void UpdateMenu(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int alpha, int colorOptions)
		{
			ControlSite controlSite = new ControlSite();

			if (controlSite.ShowNode(shading) == false)
			{
				return;
			}

			// last visible triangle
			CommandInfo[] triangle = new CommandInfo[3];

			for (int i = 0; i < 3; ++i)
			{
				triangle[i] = new CommandInfo();
			}

			while (!controlSite.IncreaseConnection)
			{
				CommandInfo info = new CommandInfo();
				int result = controlSite.AllocateDomain(info, ctm, colorOptions);

				if (result == 0)
				{
					triangle[0] = info;

					for (int i = 1; i < 3; ++i)
					{
						result = controlSite.AllocateDomain(triangle[i], ctm, colorOptions);
					}
				}
				else
				{
					if (result == 1)
					{
						triangle[0] = triangle[1];
					}

					triangle[1] = triangle[2];
					triangle[2] = info;
				}

				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Lattice mesh on an int strip surface. Two rows of verticesPerRow vertices live in one
		/// buffer, and the halves swap roles each pass so the previous bottom row becomes the next
		/// top row without copying.
		/// </summary>
		internal static void UpdateAspect(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix ctm, int alpha, int colorOptions)
		{
			int verticesPerRow = GetVerticesPerRow(shading);

			if (verticesPerRow < 2)
			{
				return;
			}

			ControlSite controlSite = new ControlSite();

			if (controlSite.ShowNode(shading) == false)
			{
				return;
			}

			CommandInfo[] corners = new CommandInfo[verticesPerRow * 2];

			for (int i = 0; i < corners.Length; ++i)
			{
				corners[i] = new CommandInfo();
			}

			// Fills the first row at the start. Each later pass reads only a single new row into the
			// half that is no longer needed.
			if (controlSite.DisposeControl(corners, 0, verticesPerRow, ctm, colorOptions) == false)
			{
				return;
			}

			int currentOffset = 0;

			// The loop ends only when no further row can be read.
			while (true)
			{
				int topIndex = currentOffset * verticesPerRow;
				int bottomIndex = (1 - currentOffset) * verticesPerRow;

				if (controlSite.DisposeControl(corners, bottomIndex, verticesPerRow, ctm, colorOptions) == false)
				{
					return;
				}

				CommandInfo[] triangle = new CommandInfo[3];

				// Each lattice cell between columns triangleStart-1 and triangleStart splits into
				// two triangles that share the top-right and bottom-left corners.
				for (int triangleStart = 1; triangleStart < verticesPerRow; ++triangleStart)
				{
					triangle[0] = corners[topIndex + triangleStart];
					triangle[1] = corners[bottomIndex + triangleStart - 1];
					triangle[2] = corners[topIndex + triangleStart - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = corners[bottomIndex + triangleStart];
					FillTriangle(surface, alpha, triangle);
				}

				currentOffset = 1 - currentOffset;
			}
		}

		internal static void UpdateAspect(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix ctm, int alpha, int colorOptions)
		{
			int verticesPerRow = GetVerticesPerRow(shading);

			if (verticesPerRow < 2)
			{
				return;
			}

			ControlSite controlSite = new ControlSite();

			if (controlSite.ShowNode(shading) == false)
			{
				return;
			}

			CommandInfo[] corners = new CommandInfo[verticesPerRow * 2];

			for (int i = 0; i < corners.Length; ++i)
			{
				corners[i] = new CommandInfo();
			}

			if (controlSite.DisposeControl(corners, 0, verticesPerRow, ctm, colorOptions) == false)
			{
				return;
			}

			int currentOffset = 0;

			while (true)
			{
				int topIndex = currentOffset * verticesPerRow;
				int bottomIndex = (1 - currentOffset) * verticesPerRow;

				if (controlSite.DisposeControl(corners, bottomIndex, verticesPerRow, ctm, colorOptions) == false)
				{
					return;
				}

				CommandInfo[] triangle = new CommandInfo[3];

				for (int triangleStart = 1; triangleStart < verticesPerRow; ++triangleStart)
				{
					triangle[0] = corners[topIndex + triangleStart];
					triangle[1] = corners[bottomIndex + triangleStart - 1];
					triangle[2] = corners[topIndex + triangleStart - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = corners[bottomIndex + triangleStart];
					FillTriangle(surface, alpha, triangle);
				}

				currentOffset = 1 - currentOffset;
			}
		}

		/// <summary>
		/// Scanline fill with Gouraud interpolation of three per-vertex values. Rows clip to the
		/// surface height and spans clip to its width, and degenerate triangles with zero height
		/// draw nothing.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, CommandInfo[] vertices)
		{
			double topY = vertices[0].activeTimer;
			double bottomY = vertices[0].activeTimer;

			for (int i = 1; i < 3; ++i)
			{
				if (topY > vertices[i].activeTimer)
				{
					topY = vertices[i].activeTimer;
				}

				if (bottomY < vertices[i].activeTimer)
				{
					bottomY = vertices[i].activeTimer;
				}
			}

			// A triangle with zero height has no interior scanlines.
			if (topY == bottomY)
			{
				return;
			}

			int yStart = (int)Math.Floor(topY);
			int yEnd = (int)Math.Ceiling(bottomY);

			if (yStart < 0)
			{
				yStart = 0;
			}

			int width = surface.Width;
			int height = surface.Height;
			byte[] rgbaColor = new byte[4];
			double[] domainStart = new double[3];
			double[] xStart = new double[3];
			double[] colorCompStart = new double[3];
			double[] colorCompEnd = new double[3];
			int redOffset = 2;
			int greenOffset = 1;
			int blueOffset = 0;
			int alphaOffset = 3;
			int[][] bitmap = surface.Bitmap;

			rgbaColor[alphaOffset] = (byte)alpha;

			// Clamp so rows outside the surface are never touched. yStart is already clamped to 0
			// above.
			if (yEnd >= height)
			{
				yEnd = height - 1;
			}

			for (int y = yStart; y <= yEnd; ++y)
			{
				int intersections = 0;

				for (int i = 0; i < 3; ++i)
				{
					CommandInfo start = vertices[i];
					CommandInfo end = vertices[(i + 1) % 3];

					if (IntersectScanline(y, start.valuesDisposed, start.activeTimer, end.valuesDisposed, end.activeTimer, ref domainStart[intersections]) == true)
					{
						xStart[intersections] = start.currentContainer + (end.currentContainer - start.currentContainer) * (y - start.activeTimer) / (end.activeTimer - start.activeTimer);
						colorCompStart[intersections] = start.previousReason + (end.previousReason - start.previousReason) * (y - start.activeTimer) / (end.activeTimer - start.activeTimer);
						colorCompEnd[intersections] = start.timerCollection + (end.timerCollection - start.timerCollection) * (y - start.activeTimer) / (end.activeTimer - start.activeTimer);
						++intersections;
					}
				}

				// Only spans with exactly two edge crossings are filled.
				if (intersections == 2)
				{
					int start;
					int end;
					int out1;
					int out2;

					if (domainStart[0] < domainStart[1])
					{
						start = (int)Math.Floor(domainStart[0]);
						end = (int)Math.Ceiling(domainStart[1]);
						out1 = 0;
						out2 = 1;
					}
					else
					{
						start = (int)Math.Floor(domainStart[1]);
						end = (int)Math.Ceiling(domainStart[0]);
						out1 = 1;
						out2 = 0;
					}

					int adjStart = start;
					int adjEnd = end;

					if (adjStart < 0)
					{
						adjStart = 0;
					}

					if (adjEnd > width)
					{
						adjEnd = width;
					}

					// Per-pixel steps for the three interpolated channels, computed over the
					// unclipped span so that clipping the start still gives the correct colour. A
					// span with start equal to end divides by zero here.
					double deltaX = (xStart[out2] - xStart[out1]) / (end - start);
					double deltaCompStart = (colorCompStart[out2] - colorCompStart[out1]) / (end - start);
					double deltaCompEnd = (colorCompEnd[out2] - colorCompEnd[out1]) / (end - start);
					double currentX = xStart[out1] + (adjStart - start) * deltaX;
					double currentCompStart = colorCompStart[out1] + (adjStart - start) * deltaCompStart;
					double currentCompEnd = colorCompEnd[out1] + (adjStart - start) * deltaCompEnd;

					for (int x = adjStart; x < adjEnd; ++x)
					{
						// The value is stepped before the write, so the first pixel takes the
						// value one step in from the left edge.
						currentX += deltaX;
						currentCompStart += deltaCompStart;
						currentCompEnd += deltaCompEnd;
						// Each channel is expected in [0, 1] and rounded to a byte. With 0.5, 0.5
						// * 255 + 0.5 = 128.
						rgbaColor[redOffset] = (byte)(currentX * 255 + 0.5);
						rgbaColor[greenOffset] = (byte)(currentCompStart * 255 + 0.5);
						rgbaColor[blueOffset] = (byte)(currentCompEnd * 255 + 0.5);
						Buffer.BlockCopy(rgbaColor, 0, bitmap[y], x * 4, 4);
					}
				}
			}
		}

		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, CommandInfo[] vertices)
		{
			double topY = vertices[0].activeTimer;
			double bottomY = vertices[0].activeTimer;

			for (int i = 1; i < 3; ++i)
			{
				if (topY > vertices[i].activeTimer)
				{
					topY = vertices[i].activeTimer;
				}

				if (bottomY < vertices[i].activeTimer)
				{
					bottomY = vertices[i].activeTimer;
				}
			}

			if (topY == bottomY)
			{
				return;
			}

			int yStart = (int)Math.Floor(topY);
			int yEnd = (int)Math.Ceiling(bottomY);

			if (yStart < 0)
			{
				yStart = 0;
			}

			int width = surface.Width;
			int height = surface.Height;
			byte[] rgbaColor = new byte[4];
			double[] domainStart = new double[3];
			double[] xStart = new double[3];
			double[] colorCompStart = new double[3];
			double[] colorCompEnd = new double[3];
			int redOffset = 0;
			int greenOffset = 1;
			int blueOffset = 2;
			int alphaOffset = 3;
			byte[][] bitmap = surface.Bitmap;

			rgbaColor[alphaOffset] = (byte)alpha;

			if (yEnd >= height)
			{
				yEnd = height - 1;
			}

			for (int y = yStart; y <= yEnd; ++y)
			{
				int intersections = 0;

				for (int i = 0; i < 3; ++i)
				{
					CommandInfo start = vertices[i];
					CommandInfo end = vertices[(i + 1) % 3];

					if (IntersectScanline(y, start.valuesDisposed, start.activeTimer, end.valuesDisposed, end.activeTimer, ref domainStart[intersections]) == true)
					{
						xStart[intersections] = start.currentContainer + (end.currentContainer - start.currentContainer) * (y - start.activeTimer) / (end.activeTimer - start.activeTimer);
						colorCompStart[intersections] = start.previousReason + (end.previousReason - start.previousReason) * (y - start.activeTimer) / (end.activeTimer - start.activeTimer);
						colorCompEnd[intersections] = start.timerCollection + (end.timerCollection - start.timerCollection) * (y - start.activeTimer) / (end.activeTimer - start.activeTimer);
						++intersections;
					}
				}

				if (intersections == 2)
				{
					int start;
					int end;
					int out1;
					int out2;

					if (domainStart[0] < domainStart[1])
					{
						start = (int)Math.Floor(domainStart[0]);
						end = (int)Math.Ceiling(domainStart[1]);
						out1 = 0;
						out2 = 1;
					}
					else
					{
						start = (int)Math.Floor(domainStart[1]);
						end = (int)Math.Ceiling(domainStart[0]);
						out1 = 1;
						out2 = 0;
					}

					int adjStart = start;
					int adjEnd = end;

					if (adjStart < 0)
					{
						adjStart = 0;
					}

					if (adjEnd > width)
					{
						adjEnd = width;
					}

					double deltaX = (xStart[out2] - xStart[out1]) / (end - start);
					double deltaCompStart = (colorCompStart[out2] - colorCompStart[out1]) / (end - start);
					double deltaCompEnd = (colorCompEnd[out2] - colorCompEnd[out1]) / (end - start);
					double currentX = xStart[out1] + (adjStart - start) * deltaX;
					double currentCompStart = colorCompStart[out1] + (adjStart - start) * deltaCompStart;
					double currentCompEnd = colorCompEnd[out1] + (adjStart - start) * deltaCompEnd;

					for (int x = adjStart; x < adjEnd; ++x)
					{
						currentX += deltaX;
						currentCompStart += deltaCompStart;
						currentCompEnd += deltaCompEnd;
						rgbaColor[redOffset] = (byte)(currentX * 255 + 0.5);
						rgbaColor[greenOffset] = (byte)(currentCompStart * 255 + 0.5);
						rgbaColor[blueOffset] = (byte)(currentCompEnd * 255 + 0.5);
						Buffer.BlockCopy(rgbaColor, 0, bitmap[y], x * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Function-based shading on a whole-page surface. Rows are contiguous, so pixel (x, y)
		/// lives at y * width + x.
		/// </summary>
		internal static void AttachStub(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix ctm, int alpha, int colorOptions)
		{
			PdfMatrix invertedCTM = GetShadingInverseMatrix(shading, ctm);

			if (invertedCTM == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
			{
				return;
			}

			double x0Coordinate = domain.GetElementAsNumber(0);
			double x1Coordinate = domain.GetElementAsNumber(1);
			double y0Coordinate = domain.GetElementAsNumber(2);
			double y1Coordinate = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;
			double[] colorDomain = new double[2];
			double[] colorComponents;
			byte[] rgbColor = new byte[4];
			rgbColor[3] = (byte)alpha;

			// Only int and byte surfaces are handled. Any other surface type is left unchanged.
			PdfIntRenderingSurface rgbaSurface = surface as PdfIntRenderingSurface;

			if (rgbaSurface != null)
			{
				int[] bitmap = rgbaSurface.Bitmap;

				for (int y = 0; y < height; ++y)
				{
					for (int x = 0; x < width; ++x)
					{
						double shadingX = x;
						double shadingY = y;
						invertedCTM.TransformPoint(ref shadingX, ref shadingY);

						//this will be clipping
						if ((shadingX < x0Coordinate) || (shadingX > x1Coordinate) || (shadingY < y0Coordinate) || (shadingY > y1Coordinate))
						{
							continue;
						}

						colorDomain[0] = shadingX;
						colorDomain[1] = shadingY;
						colorComponents = shading.CalculateColor(colorDomain);
						shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgbColor, 0, colorOptions);
						bitmap[y * width + x] = (alpha << 24) + (rgbColor[0] << 16) + (rgbColor[1] << 8) + rgbColor[2];
					}
				}

				return;
			}

			PdfByteRenderingSurface bgraSurface = surface as PdfByteRenderingSurface;

			if (bgraSurface != null)
			{
				byte[] bitmap = bgraSurface.Bitmap;

				for (int y = 0; y < height; ++y)
				{
					for (int x = 0; x < width; ++x)
					{
						double shadingX = x;
						double shadingY = y;
						invertedCTM.TransformPoint(ref shadingX, ref shadingY);

						//this will be clipping
						if ((shadingX < x0Coordinate) || (shadingX > x1Coordinate) || (shadingY < y0Coordinate) || (shadingY > y1Coordinate))
						{
							continue;
						}

						colorDomain[0] = shadingX;
						colorDomain[1] = shadingY;
						colorComponents = shading.CalculateColor(colorDomain);
						shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgbColor, 0, colorOptions);
						Buffer.BlockCopy(rgbColor, 0, bitmap, (y * width + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Axial shading on a whole-page surface. The channel order is chosen by surface type
		/// before the ramp is built, so the ramp bytes can be copied straight into the bitmap.
		/// </summary>
		internal static void CloseActivity(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix ctm, int alpha, int colorOptions)
		{
			PdfCosArray shadingCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (shadingCoords == null || shadingCoords.Length < 4)
			{
				return;
			}

			double x0Coordinate = shadingCoords.GetElementAsNumber(0);
			double y0Coordinate = shadingCoords.GetElementAsNumber(1);
			double x1Coordinate = shadingCoords.GetElementAsNumber(2);
			double y1Coordinate = shadingCoords.GetElementAsNumber(3);
			double domainStart = 0;
			double domainEnd = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}

			int width = surface.Width;
			int height = surface.Height;
			double dx = x1Coordinate - x0Coordinate;
			double dy = y1Coordinate - y0Coordinate;
			double lineLength = dx * dx + dy * dy;
			PdfMatrix invertedCTM = new PdfMatrix(ctm);
			invertedCTM.Invert();

			Array bitmapArray = null;
			int redOffset = 0;
			int greenOffset = 0;
			int blueOffset = 0;
			int alphaOffset = 0;

			PdfIntRenderingSurface rgbaSurface = surface as PdfIntRenderingSurface;

			if (rgbaSurface != null)
			{
				bitmapArray = rgbaSurface.Bitmap;
				alphaOffset = 3;
				redOffset = 2;
				greenOffset = 1;
				blueOffset = 0;
			}
			else
			{
				PdfByteRenderingSurface bgraSurface = surface as PdfByteRenderingSurface;

				if (bgraSurface != null)
				{
					redOffset = 0;
					greenOffset = 1;
					blueOffset = 2;
					alphaOffset = 3;
					bitmapArray = bgraSurface.Bitmap;
				}
			}

			// A null bitmapArray means the surface is of neither known type, and nothing is drawn.
			if (bitmapArray != null)
			{
				double[] ramp = new double[1];
				double[] colorComponents;
				byte[] rgbaRamp = new byte[1024];
				byte[] rgbColor = new byte[3];

				for (int i = 0; i < ComponentSet.valuesDisposed; ++i)
				{
					ramp[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
					colorComponents = shading.CalculateColor(ramp);
					shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgbColor, 0, colorOptions);
					rgbaRamp[4 * i + alphaOffset] = (byte)alpha;
					rgbaRamp[4 * i + redOffset] = rgbColor[0];
					rgbaRamp[4 * i + greenOffset] = rgbColor[1];
					rgbaRamp[4 * i + blueOffset] = rgbColor[2];
				}

				for (int y = 0; y < height; ++y)
				{
					for (int x = 0; x < width; ++x)
					{
						double shadingX = x;
						double shadingY = y;
						invertedCTM.TransformPoint(ref shadingX, ref shadingY);

						//p dot v
						int i = (int)(((shadingX - x0Coordinate) * dx + (shadingY - y0Coordinate) * dy) / lineLength * 255);

						if (i < 0)
						{
							if (shading.Extend[0] == false)
							{
								continue;
							}

							i = 0;
						}
						else if (i >= ComponentSet.valuesDisposed)
						{
							if (shading.Extend[1] == false)
							{
								continue;
							}

							i = 255;
						}

						// The byte offset (y * width + x) * 4 works for both int[] and byte[],
						// since Buffer.BlockCopy addresses bytes.
						Buffer.BlockCopy(rgbaRamp, i * 4, bitmapArray, (y * width + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial shading on a whole-page surface, using the same solve as the strip versions and
		/// the same channel order chosen by surface type.
		/// </summary>
		internal static void BuildOutline(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix ctm, int alpha, int colorOptions)
		{
			PdfCosArray shadingCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (shadingCoords == null || shadingCoords.Length < 6)
			{
				return;
			}

			double x0Coordinate = shadingCoords.GetElementAsNumber(0);
			double y0Coordinate = shadingCoords.GetElementAsNumber(1);
			double r0Coordinate = shadingCoords.GetElementAsNumber(2);
			double x1Coordinate = shadingCoords.GetElementAsNumber(3);
			double y1Coordinate = shadingCoords.GetElementAsNumber(4);
			double r1Coordinate = shadingCoords.GetElementAsNumber(5);
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			double rOuterSumSquares = (x0Coordinate - x1Coordinate) * (x0Coordinate - x1Coordinate) + (y0Coordinate - y1Coordinate) * (y0Coordinate - y1Coordinate) - (r0Coordinate - r1Coordinate) * (r0Coordinate - r1Coordinate);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix invertedCTM = new PdfMatrix(ctm);
			invertedCTM.Invert();
			bool outsideCircle = false;

			if (r0Coordinate > r1Coordinate)
			{
				if (Math.Sqrt((x0Coordinate - x1Coordinate) * (x0Coordinate - x1Coordinate) + (y0Coordinate - y1Coordinate) * (y0Coordinate - y1Coordinate)) < r0Coordinate - r1Coordinate)
				{
					outsideCircle = true;
				}
			}

			Array bitmapArray = null;
			int redOffset = 0;
			int greenOffset = 0;
			int blueOffset = 0;
			int alphaOffset = 0;

			PdfIntRenderingSurface rgbaSurface = surface as PdfIntRenderingSurface;

			if (rgbaSurface != null)
			{
				bitmapArray = rgbaSurface.Bitmap;
				alphaOffset = 3;
				redOffset = 2;
				greenOffset = 1;
				blueOffset = 0;
			}
			else
			{
				PdfByteRenderingSurface bgraSurface = surface as PdfByteRenderingSurface;

				if (bgraSurface != null)
				{
					redOffset = 0;
					greenOffset = 1;
					blueOffset = 2;
					alphaOffset = 3;
					bitmapArray = bgraSurface.Bitmap;
				}
			}

			if (bitmapArray != null)
			{
				double[] ramp = new double[1];
				double[] colorComponents;
				byte[] rgbRamp = new byte[1024];
				byte[] rgbColor = new byte[3];

				for (int i = 0; i < ComponentSet.valuesDisposed; ++i)
				{
					ramp[0] = (domainEnd - domainStart) * i / 256.0 + domainStart;
					colorComponents = shading.CalculateColor(ramp);
					shading.ColorSpace.ConvertToRgb(colorComponents, 0, rgbColor, 0, colorOptions);
					rgbRamp[4 * i + alphaOffset] = (byte)alpha;
					rgbRamp[4 * i + redOffset] = rgbColor[0];
					rgbRamp[4 * i + greenOffset] = rgbColor[1];
					rgbRamp[4 * i + blueOffset] = rgbColor[2];
				}

				for (int y = 0; y < height; ++y)
				{
					for (int x = 0; x < width; ++x)
					{
						double shadingX = x;
						double shadingY = y;
						invertedCTM.TransformPoint(ref shadingX, ref shadingY);

						// Same radial solve as the strip versions. Only the addressing into the
						// flat bitmap differs.
						double pdC = -2 * ((shadingX - x0Coordinate) * (x1Coordinate - x0Coordinate) + (shadingY - y0Coordinate) * (y1Coordinate - y0Coordinate) + r0Coordinate * (r1Coordinate - r0Coordinate));
						double pOrigin = (shadingX - x0Coordinate) * (shadingX - x0Coordinate) + (shadingY - y0Coordinate) * (shadingY - y0Coordinate) - r0Coordinate * r0Coordinate;
						double d;

						if (rOuterSumSquares == 0)
						{
							d = -pOrigin / pdC;
						}
						else
						{
							double det = pdC * pdC - 4 * rOuterSumSquares * pOrigin;

							if (det < 0)
							{
								continue;
							}

							double sq_det = Math.Sqrt(det);
							double r1;
							double r2;

							if (rOuterSumSquares > 0)
							{
								r1 = (-pdC - sq_det) / (2 * rOuterSumSquares);
								r2 = (-pdC + sq_det) / (2 * rOuterSumSquares);
							}
							else
							{
								r2 = (-pdC - sq_det) / (2 * rOuterSumSquares);
								r1 = (-pdC + sq_det) / (2 * rOuterSumSquares);
							}

							if (outsideCircle == true)
							{
								if (r1 >= 0 || shading.Extend[0] == true)
								{
									d = r1;
								}
								else
								{
									d = r2;
								}
							}
							else
							{
								if (r2 <= 1 || shading.Extend[1] == true)
								{
									d = r2;
								}
								else
								{
									d = r1;
								}
							}

							if (r0Coordinate + d * (r1Coordinate - r0Coordinate) < 0)
							{
								continue;
							}
						}

						int i = (int)(d * 255);

						if (i < 0)
						{
							if (shading.Extend[0] == false)
							{
								continue;
							}

							i = 0;
						}

						if (i >= ComponentSet.valuesDisposed)
						{
							if (shading.Extend[1] == false)
							{
								continue;
							}

							i = 255;
						}

						Buffer.BlockCopy(rgbRamp, i * 4, bitmapArray, (y * width + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh on a whole-page surface. The vertex chaining matches the strip
		/// versions.
		/// </summary>
		internal static void UpdateMenu(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix ctm, int alpha, int colorOptions)
		{
			ControlSite controlSite = new ControlSite();

			if (controlSite.ShowNode(shading) == false)
			{
				return;
			}

			// last visible triangle
			CommandInfo[] triangle = new CommandInfo[3];

			for (int i = 0; i < 3; ++i)
			{
				triangle[i] = new CommandInfo();
			}

			while (!controlSite.IncreaseConnection)
			{
				CommandInfo info = new CommandInfo();
				int result = controlSite.AllocateDomain(info, ctm, colorOptions);

				if (result == 0)
				{
					triangle[0] = info;

					for (int i = 1; i < 3; ++i)
					{
						result = controlSite.AllocateDomain(triangle[i], ctm, colorOptions);
					}
				}
				else
				{
					if (result == 1)
					{
						triangle[0] = triangle[1];
					}

					triangle[1] = triangle[2];
					triangle[2] = info;
				}

				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Lattice mesh on a whole-page surface, with the same two-row rotating buffer as the strip
		/// versions.
		/// </summary>
		internal static void UpdateAspect(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix ctm, int alpha, int colorOptions)
		{
			int verticesPerRow = GetVerticesPerRow(shading);

			if (verticesPerRow < 2)
			{
				return;
			}

			ControlSite controlSite = new ControlSite();

			if (controlSite.ShowNode(shading) == false)
			{
				return;
			}

			CommandInfo[] corners = new CommandInfo[verticesPerRow * 2];

			for (int i = 0; i < corners.Length; ++i)
			{
				corners[i] = new CommandInfo();
			}

			if (controlSite.DisposeControl(corners, 0, verticesPerRow, ctm, colorOptions) == false)
			{
				return;
			}

			int currentOffset = 0;

			while (true)
			{
				int topIndex = currentOffset * verticesPerRow;
				int bottomIndex = (1 - currentOffset) * verticesPerRow;

				if (controlSite.DisposeControl(corners, bottomIndex, verticesPerRow, ctm, colorOptions) == false)
				{
					return;
				}

				CommandInfo[] triangle = new CommandInfo[3];

				for (int triangleStart = 1; triangleStart < verticesPerRow; ++triangleStart)
				{
					triangle[0] = corners[topIndex + triangleStart];
					triangle[1] = corners[bottomIndex + triangleStart - 1];
					triangle[2] = corners[topIndex + triangleStart - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = corners[bottomIndex + triangleStart];
					FillTriangle(surface, alpha, triangle);
				}

				currentOffset = 1 - currentOffset;
			}
		}

		/// <summary>
		/// Whole-page triangle fill. Interpolation and clipping match the strip versions, with
		/// channel order and the target array chosen by surface type.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, CommandInfo[] vertices)
		{
			double topY = vertices[0].activeTimer;
			double bottomY = vertices[0].activeTimer;

			for (int i = 1; i < 3; ++i)
			{
				if (topY > vertices[i].activeTimer)
				{
					topY = vertices[i].activeTimer;
				}

				if (bottomY < vertices[i].activeTimer)
				{
					bottomY = vertices[i].activeTimer;
				}
			}

			if (topY == bottomY)
			{
				return;
			}

			int yStart = (int)Math.Floor(topY);
			int yEnd = (int)Math.Ceiling(bottomY);

			if (yStart < 0)
			{
				yStart = 0;
			}

			int width = surface.Width;
			int height = surface.Height;
			byte[] rgbaColor = new byte[4];
			double[] domainStart = new double[3];
			double[] xStart = new double[3];
			double[] colorCompStart = new double[3];
			double[] colorCompEnd = new double[3];

			Array bitmapArray = null;
			int redOffset = 0;
			int greenOffset = 0;
			int blueOffset = 0;
			int alphaOffset = 0;

			PdfIntRenderingSurface rgbaSurface = surface as PdfIntRenderingSurface;

			if (rgbaSurface != null)
			{
				bitmapArray = rgbaSurface.Bitmap;
				alphaOffset = 3;
				redOffset = 2;
				greenOffset = 1;
				blueOffset = 0;
			}
			else
			{
				PdfByteRenderingSurface bgraSurface = surface as PdfByteRenderingSurface;

				if (bgraSurface != null)
				{
					redOffset = 0;
					greenOffset = 1;
					blueOffset = 2;
					alphaOffset = 3;
					bitmapArray = bgraSurface.Bitmap;
				}
			}

			// For a surface of neither type all offsets stay 0, and bitmapArray stays null for the
			// copy below.
			rgbaColor[alphaOffset] = (byte)alpha;

			if (yEnd >= height)
			{
				yEnd = height - 1;
			}

			for (int y = yStart; y <= yEnd; ++y)
			{
				int intersections = 0;

				for (int i = 0; i < 3; ++i)
				{
					CommandInfo start = vertices[i];
					CommandInfo end = vertices[(i + 1) % 3];

					if (IntersectScanline(y, start.valuesDisposed, start.activeTimer, end.valuesDisposed, end.activeTimer, ref domainStart[intersections]) == true)
					{
						xStart[intersections] = start.currentContainer + (end.currentContainer - start.currentContainer) * (y - start.activeTimer) / (end.activeTimer - start.activeTimer);
						colorCompStart[intersections] = start.previousReason + (end.previousReason - start.previousReason) * (y - start.activeTimer) / (end.activeTimer - start.activeTimer);
						colorCompEnd[intersections] = start.timerCollection + (end.timerCollection - start.timerCollection) * (y - start.activeTimer) / (end.activeTimer - start.activeTimer);
						++intersections;
					}
				}

				if (intersections == 2)
				{
					int start;
					int end;
					int out1;
					int out2;

					if (domainStart[0] < domainStart[1])
					{
						start = (int)Math.Floor(domainStart[0]);
						end = (int)Math.Ceiling(domainStart[1]);
						out1 = 0;
						out2 = 1;
					}
					else
					{
						start = (int)Math.Floor(domainStart[1]);
						end = (int)Math.Ceiling(domainStart[0]);
						out1 = 1;
						out2 = 0;
					}

					int adjStart = start;
					int adjEnd = end;

					if (adjStart < 0)
					{
						adjStart = 0;
					}

					if (adjEnd > width)
					{
						adjEnd = width;
					}

					double deltaX = (xStart[out2] - xStart[out1]) / (end - start);
					double deltaCompStart = (colorCompStart[out2] - colorCompStart[out1]) / (end - start);
					double deltaCompEnd = (colorCompEnd[out2] - colorCompEnd[out1]) / (end - start);
					double currentX = xStart[out1] + (adjStart - start) * deltaX;
					double currentCompStart = colorCompStart[out1] + (adjStart - start) * deltaCompStart;
					double currentCompEnd = colorCompEnd[out1] + (adjStart - start) * deltaCompEnd;

					for (int x = adjStart; x < adjEnd; ++x)
					{
						currentX += deltaX;
						currentCompStart += deltaCompStart;
						currentCompEnd += deltaCompEnd;
						rgbaColor[redOffset] = (byte)(currentX * 255 + 0.5);
						rgbaColor[greenOffset] = (byte)(currentCompStart * 255 + 0.5);
						rgbaColor[blueOffset] = (byte)(currentCompEnd * 255 + 0.5);
						Buffer.BlockCopy(rgbaColor, 0, bitmapArray, (y * width + x) * 4, 4);
					}
				}
			}
		}
	}
}
