using CoreGraphics;
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	/// <summary>
	/// Rasterises PDF shadings into raw pixel buffers. Each shading type exists in three overloads,
	/// for int strip surfaces, for byte strip surfaces, and for flat int or byte surfaces. Int
	/// pixels are packed as alpha in the top byte, then red, green and blue. Byte pixels are stored
	/// as R, G, B, A. The same colour bytes land in memory as B, G, R, A in the int case, so the
	/// offsets differ between the two.
	/// </summary>
	class IconToken
	{
		internal const int ColorCount = 256;

		/// <summary>
		/// Builds the mapping from device pixels back to shading space. It takes the inverse of the
		/// rendering matrix, then the inverse of the shading's own Matrix entry. The identity is
		/// used when that entry is missing.
		/// </summary>
		static PdfMatrix GetShadingInverseMatrix(GraphicShading shading, PdfMatrix matrix)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}

			PdfMatrix invMatrix = new PdfMatrix(matrix);
			invMatrix.Invert();
			PdfMatrix invShadingMatrix = new PdfMatrix(shadingMatrix);
			invShadingMatrix.Invert();
			// The order of the inverses matters. Device to user space must come first, and shading
			// space last.
			invMatrix.Multiply(invShadingMatrix, true);

			return invMatrix;
		}

		/// <summary>
		/// Finds where an edge crosses the line whose coordinate is x, with (xa, ya) and (xb, yb)
		/// as the ends. The result goes to y by linear interpolation. It returns false for an edge
		/// parallel to that line, because the division would be by zero. It also returns false when
		/// x lies outside the edge's span. The lower end is inclusive and the upper end exclusive,
		/// so a middle vertex exactly on the line counts for only one of the two edges that meet
		/// there.
		/// </summary>
		static bool IntersectEdge(int x, double ya, double xa, double yb, double xb, ref double y)
		{
			if (xb == xa)
				return false;
			if (xb > xa)
			{
				if (x < xa || x >= xb)
					return false;
			}
			else
			{
				if (x < xb || x >= xa)
					return false;
			}

			// Example: an edge from (xa=0, ya=10) to (xb=4, yb=30) at x=1 gives y = 10 + 20 * 1 /
			// 4 = 15.
			y = ya + (yb - ya) * (x - xa) / (xb - xa);
			return true;
		}

		#region RAW bitmaps

		/// <summary>
		/// Type 1
		/// </summary>
		internal static void ReplaceAddin(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int colorA, int colorB)
		{
			PdfMatrix invMatrix = GetShadingInverseMatrix(shading, matrix);

			if (invMatrix == null)
				return;

			// The Domain holds four numbers, giving xmin, xmax, ymin and ymax, and defaults to
			// [0 1 0 1] when absent. With fewer than four nothing is drawn.
			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domainArray.Length < 4)
				return;
			double xmin = domainArray.GetElementAsNumber(0);
			double xmax = domainArray.GetElementAsNumber(1);
			double ymin = domainArray.GetElementAsNumber(2);
			double ymax = domainArray.GetElementAsNumber(3);

			int renderingWidth = surface.Width;
			int renderingHeight = surface.Height;

			double[] values = new double[2];
			double[] color;
			byte[] result = new byte[4];
			// The alpha byte in result is never overwritten by ConvertToRgb, which fills only the
			// first three bytes. The byte surfaces therefore receive colorA as the fourth byte.
			result[3] = (byte)colorA;

			int[][] bitmap = surface.Bitmap;

			for (int i = 0; i < renderingHeight; i++)
			{
				for (int j = 0; j < renderingWidth; j++)
				{
					double x = j;
					double y = i;

					invMatrix.TransformPoint(ref x, ref y);
					// Points outside the Domain rectangle are left untouched. Type 1 shadings do
					// not extend.
					if (x < xmin || x > xmax || y < ymin || y > ymax)
						continue;

					values[0] = x;
					values[1] = y;
					color = shading.CalculateColor(values);
					shading.ColorSpace.ConvertToRgb(color, 0, result, 0, colorB);
					// Packs the pixel as ARGB in one int, matching the B, G, R, A byte order used
					// by the int tables elsewhere.
					bitmap[i][j] = (colorA << 24) + (result[0] << 16) + (result[1] << 8) + result[2];
				}
			}
		}

		internal static void ReplaceAddin(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int colorA, int colorB)
		{
			PdfMatrix invMatrix = GetShadingInverseMatrix(shading, matrix);

			if (invMatrix == null)
				return;

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domainArray.Length < 4)
				return;
			double xmin = domainArray.GetElementAsNumber(0);
			double xmax = domainArray.GetElementAsNumber(1);
			double ymin = domainArray.GetElementAsNumber(2);
			double ymax = domainArray.GetElementAsNumber(3);

			int renderingWidth = surface.Width;
			int renderingHeight = surface.Height;

			double[] values = new double[2];
			double[] color;
			byte[] result = new byte[4];
			result[3] = (byte)colorA;

			byte[][] bitmap = surface.Bitmap;

			for (int i = 0; i < renderingHeight; i++)
			{
				for (int j = 0; j < renderingWidth; j++)
				{
					double x = j;
					double y = i;

					invMatrix.TransformPoint(ref x, ref y);
					if (x < xmin || x > xmax || y < ymin || y > ymax)
						continue;

					values[0] = x;
					values[1] = y;
					color = shading.CalculateColor(values);
					shading.ColorSpace.ConvertToRgb(color, 0, result, 0, colorB);
					Buffer.BlockCopy(result, 0, bitmap[i], j * 4, 4);
				}
			}
		}


		/// <summary>
		/// Type 2
		/// </summary>
		internal static void RemoveForm(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int colorA, int colorB)
		{
			PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coordsArray == null || coordsArray.Length < 4)
				return;

			double x0 = coordsArray.GetElementAsNumber(0);
			double y0 = coordsArray.GetElementAsNumber(1);
			double x1 = coordsArray.GetElementAsNumber(2);
			double y1 = coordsArray.GetElementAsNumber(3);

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			double t0 = 0;
			double t1 = 1;
			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					t0 = domainArray.GetElementAsNumber(0);
					t1 = domainArray.GetElementAsNumber(1);
				}
			}
			int renderingWidth = surface.Width;
			int renderingHeight = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			double norm2 = dx * dx + dy * dy;

			PdfMatrix invMatrix = new PdfMatrix(matrix);
			invMatrix.Invert();

			int[][] bitmap = surface.Bitmap;

			int cnt = 256;
			int aOffset = 3;
			int rOffset = 2;
			int gOffset = 1;
			int bOffset = 0;
			double[] value = new double[1];
			double[] colorTemp;
			byte[] colors = new byte[cnt * 4];
			byte[] tempColorByte = new byte[3];
			for (int i = 0; i < cnt; i++)
			{
				// The table samples the Domain from t0 up to, but not including, t1. Entry i maps
				// to t0 + (t1 - t0) * i / 256, so entry 255 lies one step short of t1.
				value[0] = (t1 - t0) * i / 256 + t0;
				colorTemp = shading.CalculateColor(value);
				shading.ColorSpace.ConvertToRgb(colorTemp, 0, tempColorByte, 0, colorB);
				// The colour table is built once per call, so each pixel costs a single 4-byte
				// copy instead of a function evaluation and a colour-space conversion.
				colors[4 * i + aOffset] = (byte)colorA;
				colors[4 * i + rOffset] = tempColorByte[0];
				colors[4 * i + gOffset] = tempColorByte[1];
				colors[4 * i + bOffset] = tempColorByte[2];
			}

			for (int i = 0; i < renderingHeight; i++)
			{
				for (int j = 0; j < renderingWidth; j++)
				{
					double x = j;
					double y = i;

					invMatrix.TransformPoint(ref x, ref y);

					// The pixel is projected onto the axis to get t in 0..1, which is scaled to an
					// index in the 256-entry table. Example: with an axis from (0,0) to (10,0), x
					// = 5 gives 0.5 * 255 = 127.
					int colorPos = (int)((((x - x0) * dx + (y - y0) * dy) / norm2) * 255);
					// Pixels before the start point are drawn only when Extend[0] is set, using
					// the first colour. Pixels past the end point work the same way with Extend[1]
					// and the last colour. Pixels left out keep whatever colour they already had.
					if (colorPos < 0)
					{
						if (!shading.Extend[0])
							continue;
						colorPos = 0;
					}
					if (colorPos >= cnt)
					{
						if (!shading.Extend[1])
							continue;
						colorPos = 255;
					}

					Buffer.BlockCopy(colors, colorPos * 4, bitmap[i], j * 4, 4);
				}
			}
		}

		internal static void RemoveForm(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int colorA, int colorB)
		{
			PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coordsArray == null || coordsArray.Length < 4)
				return;

			double x0 = coordsArray.GetElementAsNumber(0);
			double y0 = coordsArray.GetElementAsNumber(1);
			double x1 = coordsArray.GetElementAsNumber(2);
			double y1 = coordsArray.GetElementAsNumber(3);

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			double t0 = 0;
			double t1 = 1;
			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					t0 = domainArray.GetElementAsNumber(0);
					t1 = domainArray.GetElementAsNumber(1);
				}
			}
			int renderingWidth = surface.Width;
			int renderingHeight = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			double norm2 = dx * dx + dy * dy;

			PdfMatrix invMatrix = new PdfMatrix(matrix);
			invMatrix.Invert();

			int rOffset = 0;
			int gOffset = 1;
			int bOffset = 2;
			int aOffset = 3;
			byte[][] bitmap = surface.Bitmap;

			int cnt = 256;
			double[] value = new double[1];
			double[] colorTemp;
			byte[] colors = new byte[cnt * 4];
			byte[] tempColorByte = new byte[3];
			for (int i = 0; i < cnt; i++)
			{
				value[0] = (t1 - t0) * i / 256 + t0;
				colorTemp = shading.CalculateColor(value);
				shading.ColorSpace.ConvertToRgb(colorTemp, 0, tempColorByte, 0, colorB);
				colors[4 * i + aOffset] = (byte)colorA;
				colors[4 * i + rOffset] = tempColorByte[0];
				colors[4 * i + gOffset] = tempColorByte[1];
				colors[4 * i + bOffset] = tempColorByte[2];
			}

			for (int i = 0; i < renderingHeight; i++)
			{
				for (int j = 0; j < renderingWidth; j++)
				{
					double x = j;
					double y = i;

					invMatrix.TransformPoint(ref x, ref y);

					int colorPos = (int)((((x - x0) * dx + (y - y0) * dy) / norm2) * 255);
					if (colorPos < 0)
					{
						if (!shading.Extend[0])
							continue;
						colorPos = 0;
					}
					if (colorPos >= cnt)
					{
						if (!shading.Extend[1])
							continue;
						colorPos = 255;
					}

					Buffer.BlockCopy(colors, colorPos * 4, bitmap[i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Type 3
		/// </summary>
		internal static void SortIcon(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int colorA, int colorB)
		{
			PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coordsArray == null || coordsArray.Length < 6)
				return;

			double x0 = coordsArray.GetElementAsNumber(0);
			double y0 = coordsArray.GetElementAsNumber(1);
			double r0 = coordsArray.GetElementAsNumber(2);
			double x1 = coordsArray.GetElementAsNumber(3);
			double y1 = coordsArray.GetElementAsNumber(4);
			double r1 = coordsArray.GetElementAsNumber(5);

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			double t0 = 0;
			double t1 = 1;
			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					t0 = domainArray.GetElementAsNumber(0);
					t1 = domainArray.GetElementAsNumber(1);
				}
			}
			// Solves |p - c(s)| = r(s) for s, where c and r are interpolated between the two
			// circles. This is the quadratic a*s^2 + b*s + c = 0, and a depends only on the
			// circles.
			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int renderingWidth = surface.Width;
			int renderingHeight = surface.Height;
			PdfMatrix invMatrix = new PdfMatrix(matrix);
			invMatrix.Invert();
			// The code treats the shading as concentric when the end circle lies inside a larger
			// start circle. In that case the smaller root is chosen, so the outer circle is the
			// one seen.
			bool concentric = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
				{
					concentric = true;
				}
			}

			int rOffset = 2;
			int gOffset = 1;
			int bOffset = 0;
			int aOffset = 3;
			int[][] bitmap = surface.Bitmap;

			int cnt = 256;
			double[] value = new double[1];
			double[] colorTemp;
			byte[] colors = new byte[cnt * 4];
			byte[] tempColorByte = new byte[3];
			for (int i = 0; i < cnt; i++)
			{
				value[0] = (t1 - t0) * i / 256 + t0;
				colorTemp = shading.CalculateColor(value);
				shading.ColorSpace.ConvertToRgb(colorTemp, 0, tempColorByte, 0, colorB);
				colors[4 * i + aOffset] = (byte)colorA;
				colors[4 * i + rOffset] = tempColorByte[0];
				colors[4 * i + gOffset] = tempColorByte[1];
				colors[4 * i + bOffset] = tempColorByte[2];
			}

			for (int i = 0; i < renderingHeight; i++)
			{
				for (int j = 0; j < renderingWidth; j++)
				{
					double x = j;
					double y = i;

					invMatrix.TransformPoint(ref x, ref y);

					double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double c = ((x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0);

					double s;
					// When a is zero the equation is linear. s = -c / b may give infinity or NaN
					// when b is zero too. An infinite index falls into the extend or skip branches
					// below.
					if (a == 0)
					{
						s = -c / b;
					}
					else
					{
						double delta = b * b - 4 * a * c;
						if (delta < 0)
						{
							continue;
						}

						double sqrtDelta = Math.Sqrt(delta);

						double s0, s1;
						// When a is negative the roots are swapped, so s0 is always the smaller
						// root and s1 the larger one.
						if (a > 0)
						{
							s0 = (-b - sqrtDelta) / (2 * a);
							s1 = (-b + sqrtDelta) / (2 * a);
						}
						else
						{
							s1 = (-b - sqrtDelta) / (2 * a);
							s0 = (-b + sqrtDelta) / (2 * a);
						}

						if (concentric)
						{
							if (s0 < 0 && !shading.Extend[0])
							{
								s = s1;
							}
							else
							{
								s = s0;
							}
						}
						else
						{
							// Normally the larger root wins, because later circles paint over
							// earlier ones. The smaller root is used only when the larger one lies
							// past the end and the end is not extended.
							if (s1 > 1 && !shading.Extend[1])
							{
								s = s0;
							}
							else
							{
								s = s1;
							}
						}

						// A negative interpolated radius is not a real circle, so that pixel is
						// skipped.
						if (r0 + s * (r1 - r0) < 0)
						{
							continue;
						}
					}

					int index = (int)(s * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
							continue;
						index = 0;
					}
					if (index >= cnt)
					{
						if (!shading.Extend[1])
							continue;
						index = 255;
					}

					Buffer.BlockCopy(colors, index * 4, bitmap[i], j * 4, 4);
				}
			}
		}

		internal static void SortIcon(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int colorA, int colorB)
		{
			PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coordsArray == null || coordsArray.Length < 6)
				return;

			double x0 = coordsArray.GetElementAsNumber(0);
			double y0 = coordsArray.GetElementAsNumber(1);
			double r0 = coordsArray.GetElementAsNumber(2);
			double x1 = coordsArray.GetElementAsNumber(3);
			double y1 = coordsArray.GetElementAsNumber(4);
			double r1 = coordsArray.GetElementAsNumber(5);

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			double t0 = 0;
			double t1 = 1;
			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					t0 = domainArray.GetElementAsNumber(0);
					t1 = domainArray.GetElementAsNumber(1);
				}
			}
			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int renderingWidth = surface.Width;
			int renderingHeight = surface.Height;
			PdfMatrix invMatrix = new PdfMatrix(matrix);
			invMatrix.Invert();
			bool concentric = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
				{
					concentric = true;
				}
			}

			int rOffset = 0;
			int gOffset = 1;
			int bOffset = 2;
			int aOffset = 3;
			byte[][] bitmap = surface.Bitmap;

			int cnt = 256;
			double[] value = new double[1];
			double[] colorTemp;
			byte[] colors = new byte[cnt * 4];
			byte[] tempColorByte = new byte[3];
			for (int i = 0; i < cnt; i++)
			{
				value[0] = (t1 - t0) * i / 256 + t0;
				colorTemp = shading.CalculateColor(value);
				shading.ColorSpace.ConvertToRgb(colorTemp, 0, tempColorByte, 0, colorB);
				colors[4 * i + aOffset] = (byte)colorA;
				colors[4 * i + rOffset] = tempColorByte[0];
				colors[4 * i + gOffset] = tempColorByte[1];
				colors[4 * i + bOffset] = tempColorByte[2];
			}

			for (int i = 0; i < renderingHeight; i++)
			{
				for (int j = 0; j < renderingWidth; j++)
				{
					double x = j;
					double y = i;

					invMatrix.TransformPoint(ref x, ref y);

					double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double c = ((x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0);

					double s;
					if (a == 0)
					{
						s = -c / b;
					}
					else
					{
						double delta = b * b - 4 * a * c;
						if (delta < 0)
						{
							continue;
						}

						double sqrtDelta = Math.Sqrt(delta);

						double s0, s1;
						if (a > 0)
						{
							s0 = (-b - sqrtDelta) / (2 * a);
							s1 = (-b + sqrtDelta) / (2 * a);
						}
						else
						{
							s1 = (-b - sqrtDelta) / (2 * a);
							s0 = (-b + sqrtDelta) / (2 * a);
						}

						if (concentric)
						{
							if (s0 < 0 && !shading.Extend[0])
							{
								s = s1;
							}
							else
							{
								s = s0;
							}
						}
						else
						{
							if (s1 > 1 && !shading.Extend[1])
							{
								s = s0;
							}
							else
							{
								s = s1;
							}
						}

						if (r0 + s * (r1 - r0) < 0)
						{
							continue;
						}
					}

					int index = (int)(s * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
							continue;
						index = 0;
					}
					if (index >= cnt)
					{
						if (!shading.Extend[1])
							continue;
						index = 255;
					}

					Buffer.BlockCopy(colors, index * 4, bitmap[i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Type 4
		/// </summary>
		internal static void FormatImage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int colorA, int colorB)
		{
			// The triangle mesh is read vertex by vertex. A result of 0 from AddDevice starts a
			// new triangle and reads two more vertices. A result of 1 keeps the last two vertices.
			// Any other result keeps the first and the last vertex, forming a fan. A triangle is
			// filled after each vertex.
			SolutionScope buffer = new SolutionScope();

			if (!buffer.FormatStub(shading))
				return;

			ClientConverter[] buffers = new ClientConverter[3];
			for (int i = 0; i < 3; i++)
			{
				buffers[i] = new ClientConverter();
			}

			// The loop runs until the reader reports that its data is used up.
			while (!buffer.UnregisterActivator)
			{
				ClientConverter temp = new ClientConverter();
				int ret = buffer.AddDevice(temp, matrix, colorB);
				if (ret == 0)
				{
					buffers[0] = temp;
					for (int i = 1; i < 3; i++)
					{
						int r = buffer.AddDevice(buffers[i], matrix, colorB);
					}
				}
				else
				{
					if (ret == 1)
					{
						buffers[0] = buffers[1];
					}
					buffers[1] = buffers[2];
					buffers[2] = temp;
				}

				FillTriangle(surface, colorA, buffers);
			}
		}

		internal static void FormatImage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int colorA, int colorB)
		{
			SolutionScope buffer = new SolutionScope();

			if (!buffer.FormatStub(shading))
				return;

			ClientConverter[] buffers = new ClientConverter[3];
			for (int i = 0; i < 3; i++)
			{
				buffers[i] = new ClientConverter();
			}

			while (!buffer.UnregisterActivator)
			{
				ClientConverter temp = new ClientConverter();
				int ret = buffer.AddDevice(temp, matrix, colorB);
				if (ret == 0)
				{
					buffers[0] = temp;
					for (int i = 1; i < 3; i++)
					{
						int r = buffer.AddDevice(buffers[i], matrix, colorB);
					}
				}
				else
				{
					if (ret == 1)
					{
						buffers[0] = buffers[1];
					}
					buffers[1] = buffers[2];
					buffers[2] = temp;
				}

				FillTriangle(surface, colorA, buffers);
			}
		}

		/// <summary>
		/// Type 5
		/// </summary>
		internal static void BuildBuilder(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int colorA, int colorB)
		{
			// At least two vertices per row are needed to form any quad. The upper bound keeps
			// verticesPerRow * 2 from overflowing int.
			int verticesPerRow = (int)(shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0));
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;

			SolutionScope buffer = new SolutionScope();

			if (!buffer.FormatStub(shading))
				return;

			ClientConverter[] buffers = new ClientConverter[verticesPerRow * 2];

			for (int i = 0; i < buffers.Length; i++)
			{
				buffers[i] = new ClientConverter();
			}

			// The first row is loaded on its own. After that, each pass refills the row that
			// is no longer the top row, so the two halves of buffers alternate as top and bottom.
			if (!buffer.OpenIcon(buffers, 0, verticesPerRow, matrix, colorB))
			{
				return;
			}

			int row = 0;
			int topRow, bottomRow;
			while (true)
			{
				topRow = row * verticesPerRow;
				bottomRow = (1 - row) * verticesPerRow;

				if (!buffer.OpenIcon(buffers, bottomRow, verticesPerRow, matrix, colorB))
				{
					break;
				}

				ClientConverter[] temp = new ClientConverter[3];
				// Each cell between two rows is split into two triangles that share the edge from
				// top[col] to bottom[col - 1].
				for (int col = 1; col < verticesPerRow; col++)
				{
					temp[0] = buffers[topRow + col];
					temp[1] = buffers[bottomRow + col - 1];
					temp[2] = buffers[topRow + col - 1];
					FillTriangle(surface, colorA, temp);
					temp[2] = buffers[bottomRow + col];
					FillTriangle(surface, colorA, temp);
				}

				row = 1 - row;
			}
		}

		internal static void BuildBuilder(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int colorA, int colorB)
		{
			int verticesPerRow = (int)(shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0));
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;

			SolutionScope buffer = new SolutionScope();

			if (!buffer.FormatStub(shading))
				return;

			ClientConverter[] buffers = new ClientConverter[verticesPerRow * 2];

			for (int i = 0; i < buffers.Length; i++)
			{
				buffers[i] = new ClientConverter();
			}

			if (!buffer.OpenIcon(buffers, 0, verticesPerRow, matrix, colorB))
			{
				return;
			}

			int row = 0;
			int topRow, bottomRow;
			while (true)
			{
				topRow = row * verticesPerRow;
				bottomRow = (1 - row) * verticesPerRow;

				if (!buffer.OpenIcon(buffers, bottomRow, verticesPerRow, matrix, colorB))
				{
					break;
				}

				ClientConverter[] temp = new ClientConverter[3];
				for (int col = 1; col < verticesPerRow; col++)
				{
					temp[0] = buffers[topRow + col];
					temp[1] = buffers[bottomRow + col - 1];
					temp[2] = buffers[topRow + col - 1];
					FillTriangle(surface, colorA, temp);
					temp[2] = buffers[bottomRow + col];
					FillTriangle(surface, colorA, temp);
				}

				row = 1 - row;
			}
		}

		static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ClientConverter[] buffers)
		{
			double ymin = buffers[0].managerHeader;
			double ymax = buffers[0].managerHeader;
			for (int i = 1; i < 3; i++)
			{
				if (ymin > buffers[i].managerHeader)
					ymin = buffers[i].managerHeader;
				if (ymax < buffers[i].managerHeader)
					ymax = buffers[i].managerHeader;
			}

			if (ymin == ymax)
				return;

			int minY = (int)Math.Floor(ymin);
			int maxY = (int)Math.Ceiling(ymax);
			if (minY < 0)
				minY = 0;

			int xStart = 0, xStop = 0;
			int width = surface.Width;
			int height = surface.Height;
			byte[] tempColor = new byte[4];

			double[] xs = new double[3];
			double[] colorX = new double[3];
			double[] colorY = new double[3];
			double[] colorZ = new double[3];

			int aOffset = 3;
			int rOffset = 2;
			int gOffset = 1;
			int bOffset = 0;
			int[][] bitmap = surface.Bitmap;

			tempColor[aOffset] = (byte)alpha;

			// Rows are clamped to the surface. minY is clamped to 0 above, so a triangle partly
			// off the surface draws only its visible rows.
			if (maxY >= height)
				maxY = height - 1;

			for (int y = minY; y <= maxY; y++)
			{
				int count = 0;
				for (int i = 0; i < 3; i++)
				{
					ClientConverter beginBuffer = buffers[i];
					ClientConverter endBuffer = buffers[(i + 1) % 3];

					if (IntersectEdge(y, beginBuffer.wrapperPosition, beginBuffer.managerHeader, endBuffer.wrapperPosition, endBuffer.managerHeader, ref xs[count]))
					{
						colorX[count] = beginBuffer.nodeAvailable + (endBuffer.nodeAvailable - beginBuffer.nodeAvailable) * (y - beginBuffer.managerHeader) / (endBuffer.managerHeader - beginBuffer.managerHeader);
						// The y in IntersectEdge's signature is the scan line, and the ya/xa pairs
						// are passed as (wrapperPosition, managerHeader), so managerHeader is the
						// coordinate compared against the row and wrapperPosition is the one
						// returned through xs. The division by the managerHeader difference is
						// never zero here, because IntersectEdge already returned false for edges
						// whose two managerHeader values are equal.
						colorY[count] = beginBuffer.lineList + (endBuffer.lineList - beginBuffer.lineList) * (y - beginBuffer.managerHeader) / (endBuffer.managerHeader - beginBuffer.managerHeader);
						colorZ[count] = beginBuffer.rootManager + (endBuffer.rootManager - beginBuffer.rootManager) * (y - beginBuffer.managerHeader) / (endBuffer.managerHeader - beginBuffer.managerHeader);
						count++;
					}
				}

				// Only a crossing made of exactly two edges is filled. Each edge leaves out its
				// upper end, so a row through the middle vertex still reports two hits. A row that
				// misses the triangle reports none and is skipped.
				if (count != 2)
					continue;

				int minX, maxX, b, e;
				if (xs[0] < xs[1])
				{
					minX = (int)Math.Floor(xs[0]);
					maxX = (int)Math.Ceiling(xs[1]);
					b = 0;
					e = 1;
				}
				else
				{
					minX = (int)Math.Floor(xs[1]);
					maxX = (int)Math.Ceiling(xs[0]);
					b = 1;
					e = 0;
				}

				xStart = minX;
				xStop = maxX;
				if (xStart < 0) xStart = 0;
				if (xStop > width) xStop = width;

				// The per-pixel step spreads the colour difference over the unclipped span. When
				// maxX equals minX the division gives infinity or NaN, but the loop below then
				// runs zero times, because xStop is at most maxX and xStart is at least minX.
				double r = (colorX[e] - colorX[b]) / (maxX - minX);
				double g = (colorY[e] - colorY[b]) / (maxX - minX);
				double z = (colorZ[e] - colorZ[b]) / (maxX - minX);

				// Starting at the clipped xStart keeps the gradient aligned with the unclipped
				// span. Example: minX = -3, xStart = 0, step 0.1 starts at colorX[b] + 0.3.
				double tcolorX = colorX[b] + (xStart - minX) * r;
				double tcolorY = colorY[b] + (xStart - minX) * g;
				double tcolorZ = colorZ[b] + (xStart - minX) * z;
				for (int x = xStart; x < xStop; x++)
				{
					// The step is added before the first write, so pixel xStart receives the
					// colour one step past its position.
					tcolorX += r;
					tcolorY += g;
					tcolorZ += z;

					// Channels are in 0..1 and are scaled to a byte with rounding. Example: 0.5 *
					// 255 + 0.5 = 128.
					tempColor[rOffset] = (byte)(tcolorX * 255 + 0.5);
					tempColor[gOffset] = (byte)(tcolorY * 255 + 0.5);
					tempColor[bOffset] = (byte)(tcolorZ * 255 + 0.5);

					Buffer.BlockCopy(tempColor, 0, bitmap[y], x * 4, 4);
				}
			}
		}

		static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ClientConverter[] buffers)
		{
			double ymin = buffers[0].managerHeader;
			double ymax = buffers[0].managerHeader;
			for (int i = 1; i < 3; i++)
			{
				if (ymin > buffers[i].managerHeader)
					ymin = buffers[i].managerHeader;
				if (ymax < buffers[i].managerHeader)
					ymax = buffers[i].managerHeader;
			}

			if (ymin == ymax)
				return;

			int minY = (int)Math.Floor(ymin);
			int maxY = (int)Math.Ceiling(ymax);
			if (minY < 0)
				minY = 0;

			int xStart = 0, xStop = 0;
			int width = surface.Width;
			int height = surface.Height;
			byte[] tempColor = new byte[4];

			double[] xs = new double[3];
			double[] colorX = new double[3];
			double[] colorY = new double[3];
			double[] colorZ = new double[3];

			int rOffset = 0;
			int gOffset = 1;
			int bOffset = 2;
			int aOffset = 3;
			byte[][] bitmap = surface.Bitmap;

			tempColor[aOffset] = (byte)alpha;

			if (maxY >= height)
				maxY = height - 1;

			for (int y = minY; y <= maxY; y++)
			{
				int count = 0;
				for (int i = 0; i < 3; i++)
				{
					ClientConverter beginBuffer = buffers[i];
					ClientConverter endBuffer = buffers[(i + 1) % 3];

					if (IntersectEdge(y, beginBuffer.wrapperPosition, beginBuffer.managerHeader, endBuffer.wrapperPosition, endBuffer.managerHeader, ref xs[count]))
					{
						colorX[count] = beginBuffer.nodeAvailable + (endBuffer.nodeAvailable - beginBuffer.nodeAvailable) * (y - beginBuffer.managerHeader) / (endBuffer.managerHeader - beginBuffer.managerHeader);
						colorY[count] = beginBuffer.lineList + (endBuffer.lineList - beginBuffer.lineList) * (y - beginBuffer.managerHeader) / (endBuffer.managerHeader - beginBuffer.managerHeader);
						colorZ[count] = beginBuffer.rootManager + (endBuffer.rootManager - beginBuffer.rootManager) * (y - beginBuffer.managerHeader) / (endBuffer.managerHeader - beginBuffer.managerHeader);
						count++;
					}
				}

				if (count != 2)
					continue;

				int minX, maxX, b, e;
				if (xs[0] < xs[1])
				{
					minX = (int)Math.Floor(xs[0]);
					maxX = (int)Math.Ceiling(xs[1]);
					b = 0;
					e = 1;
				}
				else
				{
					minX = (int)Math.Floor(xs[1]);
					maxX = (int)Math.Ceiling(xs[0]);
					b = 1;
					e = 0;
				}

				xStart = minX;
				xStop = maxX;
				if (xStart < 0) xStart = 0;
				if (xStop > width) xStop = width;

				double r = (colorX[e] - colorX[b]) / (maxX - minX);
				double g = (colorY[e] - colorY[b]) / (maxX - minX);
				double z = (colorZ[e] - colorZ[b]) / (maxX - minX);

				double tcolorX = colorX[b] + (xStart - minX) * r;
				double tcolorY = colorY[b] + (xStart - minX) * g;
				double tcolorZ = colorZ[b] + (xStart - minX) * z;
				for (int x = xStart; x < xStop; x++)
				{
					tcolorX += r;
					tcolorY += g;
					tcolorZ += z;

					tempColor[rOffset] = (byte)(tcolorX * 255 + 0.5);
					tempColor[gOffset] = (byte)(tcolorY * 255 + 0.5);
					tempColor[bOffset] = (byte)(tcolorZ * 255 + 0.5);

					Buffer.BlockCopy(tempColor, 0, bitmap[y], x * 4, 4);
				}
			}
		}

		#endregion

		#region RAW Arrays

		internal static void ReplaceAddin(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int colorA, int colorB)
		{
			PdfMatrix invMatrix = GetShadingInverseMatrix(shading, matrix);

			if (invMatrix == null)
				return;

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domainArray.Length < 4)
				return;
			double xmin = domainArray.GetElementAsNumber(0);
			double xmax = domainArray.GetElementAsNumber(1);
			double ymin = domainArray.GetElementAsNumber(2);
			double ymax = domainArray.GetElementAsNumber(3);

			int renderingWidth = surface.Width;
			int renderingHeight = surface.Height;

			double[] values = new double[2];
			double[] color;
			byte[] result = new byte[4];
			result[3] = (byte)colorA;

			// A flat surface is either int or byte. Any other kind is left blank.
			PdfIntRenderingSurface surfaceTemp0 = surface as PdfIntRenderingSurface;
			if (surfaceTemp0 != null)
			{
				int[] bitmap = surfaceTemp0.Bitmap;
				for (int i = 0; i < renderingHeight; i++)
				{
					for (int j = 0; j < renderingWidth; j++)
					{
						double x = j;
						double y = i;

						invMatrix.TransformPoint(ref x, ref y);
						if (x < xmin || x > xmax || y < ymin || y > ymax)
							continue;

						values[0] = x;
						values[1] = y;
						color = shading.CalculateColor(values);
						shading.ColorSpace.ConvertToRgb(color, 0, result, 0, colorB);
						// Flat buffers store row i starting at i * renderingWidth.
						bitmap[i * renderingWidth + j] = (colorA << 24) + (result[0] << 16) + (result[1] << 8) + result[2];
					}
				}

				return;
			}

			PdfByteRenderingSurface surfaceTemp1 = surface as PdfByteRenderingSurface;
			if (surfaceTemp1 != null)
			{
				byte[] bitmap = surfaceTemp1.Bitmap;

				for (int i = 0; i < renderingHeight; i++)
				{
					for (int j = 0; j < renderingWidth; j++)
					{
						double x = j;
						double y = i;

						invMatrix.TransformPoint(ref x, ref y);
						if (x < xmin || x > xmax || y < ymin || y > ymax)
							continue;

						values[0] = x;
						values[1] = y;
						color = shading.CalculateColor(values);
						shading.ColorSpace.ConvertToRgb(color, 0, result, 0, colorB);
						// In a byte buffer each pixel takes 4 bytes, so the offset is scaled by 4.
						Buffer.BlockCopy(result, 0, bitmap, (i * renderingWidth + j) * 4, 4);
					}
				}
			}
		}

		internal static void RemoveForm(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int colorA, int colorB)
		{
			PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coordsArray == null || coordsArray.Length < 4)
				return;

			double x0 = coordsArray.GetElementAsNumber(0);
			double y0 = coordsArray.GetElementAsNumber(1);
			double x1 = coordsArray.GetElementAsNumber(2);
			double y1 = coordsArray.GetElementAsNumber(3);

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			double t0 = 0;
			double t1 = 1;
			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					t0 = domainArray.GetElementAsNumber(0);
					t1 = domainArray.GetElementAsNumber(1);
				}
			}
			int renderingWidth = surface.Width;
			int renderingHeight = surface.Height;

			double dx = x1 - x0;
			double dy = y1 - y0;
			double norm2 = dx * dx + dy * dy;

			PdfMatrix invMatrix = new PdfMatrix(matrix);
			invMatrix.Invert();

			Array bitmap = null;
			int rOffset = 0;
			int gOffset = 0;
			int bOffset = 0;
			int aOffset = 0;

			PdfIntRenderingSurface surfaceTemp0 = surface as PdfIntRenderingSurface;
			if (surfaceTemp0 != null)
			{
				bitmap = surfaceTemp0.Bitmap;
				aOffset = 3;
				rOffset = 2;
				gOffset = 1;
				bOffset = 0;
			}
			else
			{
				PdfByteRenderingSurface surfaceTemp1 = surface as PdfByteRenderingSurface;
				if (surfaceTemp1 != null)
				{
					rOffset = 0;
					gOffset = 1;
					bOffset = 2;
					aOffset = 3;
					bitmap = surfaceTemp1.Bitmap;
				}
			}

			if (bitmap != null)
			{
				int cnt = 256;
				double[] value = new double[1];
				double[] colorTemp;
				byte[] colors = new byte[cnt * 4];
				byte[] tempColorByte = new byte[3];
				for (int i = 0; i < cnt; i++)
				{
					value[0] = (t1 - t0) * i / 256 + t0;
					colorTemp = shading.CalculateColor(value);
					shading.ColorSpace.ConvertToRgb(colorTemp, 0, tempColorByte, 0, colorB);
					colors[4 * i + aOffset] = (byte)colorA;
					colors[4 * i + rOffset] = tempColorByte[0];
					colors[4 * i + gOffset] = tempColorByte[1];
					colors[4 * i + bOffset] = tempColorByte[2];
				}

				for (int i = 0; i < renderingHeight; i++)
				{
					for (int j = 0; j < renderingWidth; j++)
					{
						double x = j;
						double y = i;

						invMatrix.TransformPoint(ref x, ref y);

						int colorPos = (int)((((x - x0) * dx + (y - y0) * dy) / norm2) * 255);
						if (colorPos < 0)
						{
							if (!shading.Extend[0])
								continue;
							colorPos = 0;
						}
						if (colorPos >= cnt)
						{
							if (!shading.Extend[1])
								continue;
							colorPos = 255;
						}

						// Buffer.BlockCopy counts in bytes even for an int array, so the index * 4
						// works for both element types.
						Buffer.BlockCopy(colors, colorPos * 4, bitmap, (i * renderingWidth + j) * 4, 4);
					}
				}
			}
		}

		internal static void SortIcon(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int colorA, int colorB)
		{
			PdfCosArray coordsArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coordsArray == null || coordsArray.Length < 6)
				return;

			double x0 = coordsArray.GetElementAsNumber(0);
			double y0 = coordsArray.GetElementAsNumber(1);
			double r0 = coordsArray.GetElementAsNumber(2);
			double x1 = coordsArray.GetElementAsNumber(3);
			double y1 = coordsArray.GetElementAsNumber(4);
			double r1 = coordsArray.GetElementAsNumber(5);

			PdfCosArray domainArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			double t0 = 0;
			double t1 = 1;
			if (domainArray != null)
			{
				if (domainArray.Length > 1)
				{
					t0 = domainArray.GetElementAsNumber(0);
					t1 = domainArray.GetElementAsNumber(1);
				}
			}
			double a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int renderingWidth = surface.Width;
			int renderingHeight = surface.Height;
			PdfMatrix invMatrix = new PdfMatrix(matrix);
			invMatrix.Invert();
			bool concentric = false;
			if (r0 > r1)
			{
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < (r0 - r1))
				{
					concentric = true;
				}
			}

			Array bitmap = null;
			int rOffset = 0;
			int gOffset = 0;
			int bOffset = 0;
			int aOffset = 0;

			PdfIntRenderingSurface surfaceTemp0 = surface as PdfIntRenderingSurface;
			if (surfaceTemp0 != null)
			{
				bitmap = surfaceTemp0.Bitmap;
				aOffset = 3;
				rOffset = 2;
				gOffset = 1;
				bOffset = 0;
			}
			else
			{
				PdfByteRenderingSurface surfaceTemp1 = surface as PdfByteRenderingSurface;
				if (surfaceTemp1 != null)
				{
					rOffset = 0;
					gOffset = 1;
					bOffset = 2;
					aOffset = 3;
					bitmap = surfaceTemp1.Bitmap;
				}
			}

			if (bitmap != null)
			{
				int cnt = 256;
				double[] value = new double[1];
				double[] colorTemp;
				byte[] colors = new byte[cnt * 4];
				byte[] tempColorByte = new byte[3];
				for (int i = 0; i < cnt; i++)
				{
					value[0] = (t1 - t0) * i / 256 + t0;
					colorTemp = shading.CalculateColor(value);
					shading.ColorSpace.ConvertToRgb(colorTemp, 0, tempColorByte, 0, colorB);
					colors[4 * i + aOffset] = (byte)colorA;
					colors[4 * i + rOffset] = tempColorByte[0];
					colors[4 * i + gOffset] = tempColorByte[1];
					colors[4 * i + bOffset] = tempColorByte[2];
				}

				for (int i = 0; i < renderingHeight; i++)
				{
					for (int j = 0; j < renderingWidth; j++)
					{
						double x = j;
						double y = i;

						invMatrix.TransformPoint(ref x, ref y);

						double b = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
						double c = ((x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0);

						double s;
						if (a == 0)
						{
							s = -c / b;
						}
						else
						{
							double delta = b * b - 4 * a * c;
							if (delta < 0)
							{
								continue;
							}

							double sqrtDelta = Math.Sqrt(delta);

							double s0, s1;
							if (a > 0)
							{
								s0 = (-b - sqrtDelta) / (2 * a);
								s1 = (-b + sqrtDelta) / (2 * a);
							}
							else
							{
								s1 = (-b - sqrtDelta) / (2 * a);
								s0 = (-b + sqrtDelta) / (2 * a);
							}

							if (concentric)
							{
								if (s0 < 0 && !shading.Extend[0])
								{
									s = s1;
								}
								else
								{
									s = s0;
								}
							}
							else
							{
								if (s1 > 1 && !shading.Extend[1])
								{
									s = s0;
								}
								else
								{
									s = s1;
								}
							}

							if (r0 + s * (r1 - r0) < 0)
							{
								continue;
							}
						}

						int index = (int)(s * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
								continue;
							index = 0;
						}
						if (index >= cnt)
						{
							if (!shading.Extend[1])
								continue;
							index = 255;
						}

						Buffer.BlockCopy(colors, index * 4, bitmap, (i * renderingWidth + j) * 4, 4);
					}
				}
			}
		}

		internal static void FormatImage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int colorA, int colorB)
		{
			SolutionScope buffer = new SolutionScope();

			if (!buffer.FormatStub(shading))
				return;

			ClientConverter[] buffers = new ClientConverter[3];
			for (int i = 0; i < 3; i++)
			{
				buffers[i] = new ClientConverter();
			}

			while (!buffer.UnregisterActivator)
			{
				ClientConverter temp = new ClientConverter();
				int ret = buffer.AddDevice(temp, matrix, colorB);
				if (ret == 0)
				{
					buffers[0] = temp;
					for (int i = 1; i < 3; i++)
					{
						int r = buffer.AddDevice(buffers[i], matrix, colorB);
					}
				}
				else
				{
					if (ret == 1)
					{
						buffers[0] = buffers[1];
					}
					buffers[1] = buffers[2];
					buffers[2] = temp;
				}

				FillTriangle(surface, colorA, buffers);
			}
		}

		internal static void BuildBuilder(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int colorA, int colorB)
		{
			int verticesPerRow = (int)(shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0));
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;

			SolutionScope buffer = new SolutionScope();

			if (!buffer.FormatStub(shading))
				return;

			ClientConverter[] buffers = new ClientConverter[verticesPerRow * 2];

			for (int i = 0; i < buffers.Length; i++)
			{
				buffers[i] = new ClientConverter();
			}

			if (!buffer.OpenIcon(buffers, 0, verticesPerRow, matrix, colorB))
			{
				return;
			}

			int row = 0;
			int topRow, bottomRow;
			while (true)
			{
				topRow = row * verticesPerRow;
				bottomRow = (1 - row) * verticesPerRow;

				if (!buffer.OpenIcon(buffers, bottomRow, verticesPerRow, matrix, colorB))
				{
					break;
				}

				ClientConverter[] temp = new ClientConverter[3];
				for (int col = 1; col < verticesPerRow; col++)
				{
					temp[0] = buffers[topRow + col];
					temp[1] = buffers[bottomRow + col - 1];
					temp[2] = buffers[topRow + col - 1];
					FillTriangle(surface, colorA, temp);
					temp[2] = buffers[bottomRow + col];
					FillTriangle(surface, colorA, temp);
				}

				row = 1 - row;
			}
		}

		static void FillTriangle(PdfRenderingSurface surface, int alpha, ClientConverter[] buffers)
		{
			double ymin = buffers[0].managerHeader;
			double ymax = buffers[0].managerHeader;
			for (int i = 1; i < 3; i++)
			{
				if (ymin > buffers[i].managerHeader)
					ymin = buffers[i].managerHeader;
				if (ymax < buffers[i].managerHeader)
					ymax = buffers[i].managerHeader;
			}

			if (ymin == ymax)
				return;

			int minY = (int)Math.Floor(ymin);
			int maxY = (int)Math.Ceiling(ymax);
			if (minY < 0)
				minY = 0;

			int xStart, xStop;
			int width = surface.Width;
			int height = surface.Height;
			byte[] tempColor = new byte[4];

			double[] xs = new double[3];
			double[] colorX = new double[3];
			double[] colorY = new double[3];
			double[] colorZ = new double[3];

			int rOffset = 0;
			int gOffset = 0;
			int bOffset = 0;
			int aOffset = 0;

			Array bitmap = null;

			PdfIntRenderingSurface surfaceTemp0 = surface as PdfIntRenderingSurface;
			if (surfaceTemp0 != null)
			{
				bitmap = surfaceTemp0.Bitmap;
				aOffset = 3;
				rOffset = 2;
				gOffset = 1;
				bOffset = 0;
			}
			else
			{
				PdfByteRenderingSurface surfaceTemp1 = surface as PdfByteRenderingSurface;
				if (surfaceTemp1 != null)
				{
					rOffset = 0;
					gOffset = 1;
					bOffset = 2;
					aOffset = 3;
					bitmap = surfaceTemp1.Bitmap;
				}
			}

			// aOffset stays 0 when the surface is neither int nor byte. In that case bitmap
			// remains null.
			tempColor[aOffset] = (byte)alpha;

			if (maxY >= height)
				maxY = height - 1;

			for (int y = minY; y <= maxY; y++)
			{
				int count = 0;
				for (int i = 0; i < 3; i++)
				{
					ClientConverter beginBuffer = buffers[i];
					ClientConverter endBuffer = buffers[(i + 1) % 3];

					if (IntersectEdge(y, beginBuffer.wrapperPosition, beginBuffer.managerHeader, endBuffer.wrapperPosition, endBuffer.managerHeader, ref xs[count]))
					{
						colorX[count] = beginBuffer.nodeAvailable + (endBuffer.nodeAvailable - beginBuffer.nodeAvailable) * (y - beginBuffer.managerHeader) / (endBuffer.managerHeader - beginBuffer.managerHeader);
						colorY[count] = beginBuffer.lineList + (endBuffer.lineList - beginBuffer.lineList) * (y - beginBuffer.managerHeader) / (endBuffer.managerHeader - beginBuffer.managerHeader);
						colorZ[count] = beginBuffer.rootManager + (endBuffer.rootManager - beginBuffer.rootManager) * (y - beginBuffer.managerHeader) / (endBuffer.managerHeader - beginBuffer.managerHeader);
						count++;
					}
				}

				if (count != 2)
					continue;

				int minX, maxX, b, e;
				if (xs[0] < xs[1])
				{
					minX = (int)Math.Floor(xs[0]);
					maxX = (int)Math.Ceiling(xs[1]);
					b = 0;
					e = 1;
				}
				else
				{
					minX = (int)Math.Floor(xs[1]);
					maxX = (int)Math.Ceiling(xs[0]);
					b = 1;
					e = 0;
				}

				xStart = minX;
				xStop = maxX;
				if (xStart < 0) xStart = 0;
				if (xStop > width) xStop = width;

				double r = (colorX[e] - colorX[b]) / (maxX - minX);
				double g = (colorY[e] - colorY[b]) / (maxX - minX);
				double z = (colorZ[e] - colorZ[b]) / (maxX - minX);

				double tcolorX = colorX[b] + (xStart - minX) * r;
				double tcolorY = colorY[b] + (xStart - minX) * g;
				double tcolorZ = colorZ[b] + (xStart - minX) * z;
				for (int x = xStart; x < xStop; x++)
				{
					tcolorX += r;
					tcolorY += g;
					tcolorZ += z;

					tempColor[rOffset] = (byte)(tcolorX * 255 + 0.5);
					tempColor[gOffset] = (byte)(tcolorY * 255 + 0.5);
					tempColor[bOffset] = (byte)(tcolorZ * 255 + 0.5);

					// The offset is in bytes, as in the flat overloads above. (y * width + x) * 4
					// points to the pixel for both int and byte arrays.
					Buffer.BlockCopy(tempColor, 0, bitmap, (y * width + x) * 4, 4);
				}
			}
		}

		#endregion
	}
}
