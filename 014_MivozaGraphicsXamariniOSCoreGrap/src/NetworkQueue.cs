using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	/// <summary>
	/// Fills surface pixels with PDF shading fills. Each fill comes in three forms: split-row int
	/// surfaces, split-row byte surfaces, and flat surfaces indexed as y * Width + x. Pixels
	/// outside a shape are skipped, never cleared.
	/// </summary>
	internal class NetworkQueue
	{
		internal const int ColorTableSize = 256;

		#region Constructors and Destructors

		public NetworkQueue()
		{
		}

		#endregion


		#region Internal Methods

		/// <summary>
		/// Returns inverse(renderMatrix) multiplied by inverse(shading Matrix), mapping a device
		/// pixel back into the shading's domain space. With no Matrix entry, the
		/// default-constructed matrix is used for the shading part.
		/// </summary>
		private static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix renderMatrix)
		{
			PdfMatrix matrix = new PdfMatrix();

			PdfCosArray cosMatrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (cosMatrix != null)
			{
				matrix = new PdfMatrix(cosMatrix.GetElementAsNumber(0), cosMatrix.GetElementAsNumber(1), cosMatrix.GetElementAsNumber(2), cosMatrix.GetElementAsNumber(3), cosMatrix.GetElementAsNumber(4), cosMatrix.GetElementAsNumber(5));
			}

			PdfMatrix matrix1 = new PdfMatrix(renderMatrix);
			matrix1.Invert();
			PdfMatrix matrix2 = new PdfMatrix(matrix);
			matrix2.Invert();
			// The order of the two inverses matters. Reversing it maps pixels through the two
			// transforms in the wrong sequence whenever both are non-trivial.
			matrix1.Multiply(matrix2, true);

			return matrix1;
		}

		/// <summary>
		/// Intersects a horizontal scan line with the edge from (sLen, sCoord) to (eLen, eCoord),
		/// with the coordinate as the vertical axis. On a hit it writes the horizontal crossing
		/// into rParam. Horizontal edges (sCoord == eCoord) never hit, which also keeps the
		/// division below from being by zero.
		/// </summary>
		private static bool IntersectEdge(int scanLine, double sLen, double sCoord, double eLen, double eCoord, ref double rParam)
		{
			if (sCoord == eCoord)
			{
				return false;
			}

			if (sCoord < eCoord)
			{
				// The test is inclusive at both ends, so a scan line passing exactly through a
				// vertex hits both edges that meet there.
				if (scanLine < sCoord || scanLine > eCoord)
				{
					return false;
				}
			}
			else if (scanLine < eCoord || scanLine > sCoord)
			{
				return false;
			}

			// Linear interpolation along the edge. For example, an edge from (10, 0) to (20, 10)
			// on scan line 5 gives 10 + 10 * 5 / 10 = 15.
			rParam = sLen + (eLen - sLen) * (scanLine - sCoord) / (eCoord - sCoord);

			return true;
		}

		/// <summary>
		/// Function-based fill on an int surface. Every pixel is mapped into shading space, and the
		/// colour function is evaluated per pixel, with no lookup table.
		/// </summary>
		internal static void InsertBookmark(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix renderMatrix, int alpha, int conversionFlags)
		{
			PdfMatrix iMatrix = GetInverseShadingMatrix(shading, renderMatrix);
			if (iMatrix == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			// Domain must hold four numbers [x0 x1 y0 y1]; a missing one defaults to [0 1 0 1].
			// With fewer, nothing is painted.
			if (domain.Length < 4)
			{
				return;
			}

			double x11 = domain.GetElementAsNumber(0);
			double x12 = domain.GetElementAsNumber(1);
			double y11 = domain.GetElementAsNumber(2);
			double y12 = domain.GetElementAsNumber(3);

			int iWidth = surface.Width;
			int iHeight = surface.Height;

			double[] t = new double[2];

			double[] rgb;

			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;

			int[][] bits = surface.Bitmap;

			for (int y = 0; y < iHeight; y++)
			{
				for (int x = 0; x < iWidth; x++)
				{
					double x1 = x;
					double y1 = y;

					iMatrix.TransformPoint(ref x1, ref y1);

					// Pixels whose mapped point falls outside the Domain rectangle keep their
					// existing value.
					if (x1 < x11 || x1 > x12 || y1 < y11 || y1 > y12)
					{
						continue;
					}

					t[0] = x1;
					t[1] = y1;

					rgb = shading.CalculateColor(t);

					shading.ColorSpace.ConvertToRgb(rgb, 0, rgba, 0, conversionFlags);

					// Packs the pixel as ARGB, taking alpha from the argument rather than from the
					// converted bytes.
					bits[y][x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + (rgba[2]);
				}
			}
		}

		/// <summary>
		/// Byte variant of the function-based fill. Each pixel is 4 bytes in the order ConvertToRgb
		/// writes them, starting at x * 4 in row y.
		/// </summary>
		internal static void InsertBookmark(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix renderMatrix, int alpha, int conversionFlags)
		{
			PdfMatrix iMatrix = GetInverseShadingMatrix(shading, renderMatrix);
			if (iMatrix == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}

			double x11 = domain.GetElementAsNumber(0);
			double x12 = domain.GetElementAsNumber(1);
			double y11 = domain.GetElementAsNumber(2);
			double y12 = domain.GetElementAsNumber(3);

			int iWidth = surface.Width;
			int iHeight = surface.Height;

			double[] t = new double[2];

			double[] rgb;

			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;

			byte[][] bits = surface.Bitmap;

			for (int y = 0; y < iHeight; y++)
			{
				for (int x = 0; x < iWidth; x++)
				{
					double x1 = x;
					double y1 = y;

					iMatrix.TransformPoint(ref x1, ref y1);

					if (x1 < x11 || x1 > x12 || y1 < y11 || y1 > y12)
					{
						continue;
					}

					t[0] = x1;
					t[1] = y1;

					rgb = shading.CalculateColor(t);

					shading.ColorSpace.ConvertToRgb(rgb, 0, rgba, 0, conversionFlags);

					// Copies 4 bytes, so the fourth byte (alpha, set before the loop) goes out
					// with each pixel. This assumes ConvertToRgb leaves index 3 alone.
					Buffer.BlockCopy(rgba, 0, bits[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Axial (linear) blend on an int surface. Colours are precomputed into a 256-entry table,
		/// and each pixel is mapped to an index along the axis.
		/// </summary>
		internal static void CloneClient(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix renderMatrix, int alpha, int conversionFlags)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// Coords must give both axis end points, x1 y1 x2 y2.
			if (coords == null || coords.Length < 4)
			{
				return;
			}

			double x1 = coords.GetElementAsNumber(0);
			double y1 = coords.GetElementAsNumber(1);
			double x2 = coords.GetElementAsNumber(2);
			double y2 = coords.GetElementAsNumber(3);
			// Without a Domain of at least two numbers, t runs over the default range [0, 1].
			double t1 = 0.000000;
			double t2 = 1.000000;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t1 = domain.GetElementAsNumber(0);
					t2 = domain.GetElementAsNumber(1);
				}
			}

			int iWidth = surface.Width;
			int iHeight = surface.Height;

			double dx = x2 - x1;
			double dy = y2 - y1;
			// d is the squared axis length. When both end points coincide it is zero, and the
			// projection below divides by it.
			double d = dx * dx + dy * dy;

			PdfMatrix iMatrix = new PdfMatrix(renderMatrix);
			iMatrix.Invert();

			int[][] bits = surface.Bitmap;
			const int index3 = 3;
			const int index2 = 2;
			const int index1 = 1;
			const int index0 = 0;

			var t = new double[1];
			double[] rgb;

			// 256 entries of 4 bytes each. Entry i holds the colour at t1 + (t2 - t1) * i / 256.
			byte[] radrgb = new byte[1024];
			byte[] rgb3 = new byte[3];

			for (int i = 0; i < 256; i++)
			{
				t[0] = (t2 - t1) * i / 256.000000 + t1;
				rgb = shading.CalculateColor(t);
				shading.ColorSpace.ConvertToRgb(rgb, 0, rgb3, 0, conversionFlags);
				// Index 3 is alpha, and the RGB bytes are stored reversed (B, G, R at 0..2). Read
				// as little-endian ints, each entry becomes 0xAARRGGBB.
				radrgb[i * 4 + (index3)] = (byte)alpha;
				radrgb[i * 4 + (index2)] = rgb3[0];
				radrgb[i * 4 + (index1)] = rgb3[1];
				radrgb[i * 4 + (index0)] = rgb3[2];
			}


			for (int y = 0; y < iHeight; y++)
			{
				for (int x = 0; x < iWidth; x++)
				{
					double x1f = x;
					double y1f = y;

					iMatrix.TransformPoint(ref x1f, ref y1f);

					// Projects the pixel onto the axis and scales it to 0..255. For example, with
					// an axis from (0,0) to (100,0), a point at x = 50 gives 50 * 100 / 10000 *
					// 255 = 127.5, which truncates to 127.
					int t0 = (int)(((x1f - x1) * dx + (y1f - y1) * dy) / d * 255);
					// Before the start of the axis, the pixel is painted with the first colour
					// only when Extend[0] is set, otherwise left alone. Past the end, Extend[1]
					// decides in the same way.
					if (t0 < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						t0 = 0;
					}
					else if (t0 >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						t0 = 255;
					}

					// A block copy of 4 bytes into an int row, at a byte offset of x * 4.
					Buffer.BlockCopy(radrgb, t0 * 4, bits[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Byte-surface variant of the axial blend. The same as the int version except that the
		/// table bytes keep R, G, B order.
		/// </summary>
		internal static void CloneClient(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix renderMatrix, int alpha, int conversionFlags)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}

			double x1 = coords.GetElementAsNumber(0);
			double y1 = coords.GetElementAsNumber(1);
			double x2 = coords.GetElementAsNumber(2);
			double y2 = coords.GetElementAsNumber(3);
			double t1 = 0.000000;
			double t2 = 1.000000;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t1 = domain.GetElementAsNumber(0);
					t2 = domain.GetElementAsNumber(1);
				}
			}

			int iWidth = surface.Width;
			int iHeight = surface.Height;

			double dx = x2 - x1;
			double dy = y2 - y1;
			double d = dx * dx + dy * dy;

			PdfMatrix iMatrix = new PdfMatrix(renderMatrix);
			iMatrix.Invert();

			const int index0 = 0;
			const int index1 = 1;
			const int index2 = 2;
			const int index3 = 3;
			byte[][] bits = surface.Bitmap;

			var t = new double[1];
			double[] rgb;

			byte[] radrgb = new byte[1024];
			byte[] rgb3 = new byte[3];

			for (int i = 0; i < 256; i++)
			{
				t[0] = (t2 - t1) * i / 256.000000 + t1;
				rgb = shading.CalculateColor(t);
				shading.ColorSpace.ConvertToRgb(rgb, 0, rgb3, 0, conversionFlags);
				// Here the colour bytes are stored in R, G, B, A order, unlike the int form.
				radrgb[i * 4 + (index3)] = (byte)alpha;
				radrgb[i * 4 + (index0)] = rgb3[0];
				radrgb[i * 4 + (index1)] = rgb3[1];
				radrgb[i * 4 + (index2)] = rgb3[2];
			}

			for (int y = 0; y < iHeight; y++)
			{
				for (int x = 0; x < iWidth; x++)
				{
					double x1f = x;
					double y1f = y;

					iMatrix.TransformPoint(ref x1f, ref y1f);

					int t0 = (int)(((x1f - x1) * dx + (y1f - y1) * dy) / d * 255);
					if (t0 < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						t0 = 0;
					}
					else if (t0 >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						t0 = 255;
					}

					Buffer.BlockCopy(radrgb, t0 * 4, bits[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Radial blend between circle (x1, y1, r1) and circle (x2, y2, r2) on an int surface. For
		/// each pixel it solves for the parameter s of the circle that passes through the pixel.
		/// </summary>
		internal static void SortVector(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix renderMatrix, int alpha, int conversionFlags)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// Six numbers are needed: the centre and radius of each circle.
			if (coords == null || coords.Length < 6)
			{
				return;
			}

			double x1 = coords.GetElementAsNumber(0);
			double y1 = coords.GetElementAsNumber(1);
			double r1 = coords.GetElementAsNumber(2);
			double x2 = coords.GetElementAsNumber(3);
			double y2 = coords.GetElementAsNumber(4);
			double r2 = coords.GetElementAsNumber(5);
			double t1 = 0.000000;
			double t2 = 1.000000;

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t1 = domain.GetElementAsNumber(0);
					t2 = domain.GetElementAsNumber(1);
				}
			}

			// The quadratic coefficient, |c1 - c2|^2 - (r1 - r2)^2. It is zero when one circle
			// touches the other internally, and the equation then becomes linear.
			double a = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2);

			int iWidth = surface.Width;
			int iHeight = surface.Height;

			PdfMatrix iMatrix = new PdfMatrix(renderMatrix);
			iMatrix.Invert();

			// overlap means circle 2 lies wholly inside circle 1, judged on the truncated centre
			// distance. It selects which root is preferred below.
			bool overlap = false;
			if (r1 > r2)
			{
				if ((int)Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2)) < r1 - r2)
				{
					overlap = true;
				}
			}

			const int index2 = 2;
			const int index1 = 1;
			const int index0 = 0;
			const int index3 = 3;
			int[][] bits = surface.Bitmap;

			var t = new double[1];
			double[] rgb;

			byte[] radrgb = new byte[1024];
			byte[] rgb3 = new byte[3];

			for (int i = 0; i < 256; i++)
			{
				t[0] = (t2 - t1) * i / 256.000000 + t1;
				rgb = shading.CalculateColor(t);
				shading.ColorSpace.ConvertToRgb(rgb, 0, rgb3, 0, conversionFlags);
				radrgb[i * 4 + (index3)] = (byte)alpha;
				radrgb[i * 4 + (index2)] = rgb3[0];
				radrgb[i * 4 + (index1)] = rgb3[1];
				radrgb[i * 4 + (index0)] = rgb3[2];
			}


			for (int y = 0; y < iHeight; y++)
			{
				for (int x = 0; x < iWidth; x++)
				{
					double x1f = x;
					double y1f = y;

					iMatrix.TransformPoint(ref x1f, ref y1f);

					// Solve a*s^2 + b*s + c = 0 for the blend parameter s
					double b = -2.000000 * ((x1f - x1) * (x2 - x1) + (y1f - y1) * (y2 - y1) + r1 * (r2 - r1));
					double c = (x1f - x1) * (x1f - x1) + (y1f - y1) * (y1f - y1) - r1 * r1;
					double s;
					s = 0.000000;
					int t0;
					// With a == 0 only the linear term remains. If b is also zero, s becomes
					// infinite or NaN.
					if (a == 0.000000)
					{
						//linear case
						s = (-c) / (b);
					}
					else
					{
						//Quadratic equation
						double disc = b * b - 4.000000 * a * c;

						// With no real root, no circle in the family passes through this pixel, so
						// it is left unpainted.
						if (disc < 0.000000)
						{
							continue;
						}

						double discroot = Math.Sqrt(disc);
						double ta, tb;
						// Dividing by a negative a swaps the roots' order. This branch keeps ta as
						// the smaller root and tb as the larger.
						if (a > 0.000000)
						{
							ta = ((-b) - discroot) / (2.000000 * a);
							tb = ((-b) + discroot) / (2.000000 * a);
						}
						else
						{
							tb = ((-b) - discroot) / (2.000000 * a);
							ta = ((-b) + discroot) / (2.000000 * a);
						}
						if (overlap)
						{
							// For the nested case, prefer the smaller root unless it is negative
							// and Extend[0] is off.
							if (ta >= 0.000000 || (shading.Extend[0]))
							{
								s = ta;
							}
							else
							{
								s = tb;
							}
						}
						else
						{
							// Otherwise prefer the larger root (the circle drawn on top) unless it
							// goes past 1 and Extend[1] is off.
							if (tb <= 1.000000 || (shading.Extend[1]))
							{
								s = tb;
							}
							else
							{
								s = ta;
							}
						}

						// Skip points that map to a circle with a negative radius
						if (r1 + s * (r2 - r1) < 0)
						{
							continue;
						}
					}
					// s in 0..1 maps onto table indices 0..255. The table is not rescaled by
					// Domain here, because it already spans t1..t2 in 256 steps.
					t0 = (int)(s * 255);
					if (t0 < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						t0 = 0;
					}
					// This is a separate if rather than else-if, but t0 clamped to 0 can never
					// reach 256.
					if (t0 >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						t0 = 255;
					}

					Buffer.BlockCopy(radrgb, t0 * 4, bits[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Byte-surface variant of the radial blend, with the table in R, G, B, A byte order.
		/// </summary>
		internal static void SortVector(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix renderMatrix, int alpha, int conversionFlags)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
			{
				return;
			}

			double x1 = coords.GetElementAsNumber(0);
			double y1 = coords.GetElementAsNumber(1);
			double r1 = coords.GetElementAsNumber(2);
			double x2 = coords.GetElementAsNumber(3);
			double y2 = coords.GetElementAsNumber(4);
			double r2 = coords.GetElementAsNumber(5);
			double t1 = 0.000000;
			double t2 = 1.000000;

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				t1 = domain.GetElementAsNumber(0);
				t2 = domain.GetElementAsNumber(1);
			}

			double a = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2);

			int iWidth = surface.Width;
			int iHeight = surface.Height;

			PdfMatrix iMatrix = new PdfMatrix(renderMatrix);
			iMatrix.Invert();

			bool overlap = false;
			if (r1 > r2)
			{
				if ((int)Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2)) < r1 - r2)
				{
					overlap = true;
				}
			}

			const int index0 = 0;
			const int index1 = 1;
			const int index2 = 2;
			const int index3 = 3;

			byte[][] bits = surface.Bitmap;

			var t = new double[1];
			double[] rgb;

			byte[] radrgb = new byte[1024];
			byte[] rgb3 = new byte[3];

			for (int i = 0; i < 256; i++)
			{
				t[0] = (t2 - t1) * i / 256.000000 + t1;
				rgb = shading.CalculateColor(t);
				shading.ColorSpace.ConvertToRgb(rgb, 0, rgb3, 0, conversionFlags);
				radrgb[i * 4 + index3] = (byte)alpha;
				radrgb[i * 4 + index0] = rgb3[0];
				radrgb[i * 4 + index1] = rgb3[1];
				radrgb[i * 4 + index2] = rgb3[2];
			}

			for (int y = 0; y < iHeight; y++)
			{
				for (int x = 0; x < iWidth; x++)
				{
					double x1f = x;
					double y1f = y;

					iMatrix.TransformPoint(ref x1f, ref y1f);

					// Solve a*s^2 + b*s + c = 0 for the blend parameter s
					double b = -2.000000 * ((x1f - x1) * (x2 - x1) + (y1f - y1) * (y2 - y1) + r1 * (r2 - r1));
					double c = (x1f - x1) * (x1f - x1) + (y1f - y1) * (y1f - y1) - r1 * r1;
					double s;
					s = 0.000000;
					int t0;
					if (a == 0.000000)
					{
						//linear case
						s = (-c) / (b);
					}
					else
					{
						//Quadratic equation
						double disc = b * b - 4.000000 * a * c;

						if (disc < 0.000000)
						{
							continue;
						}

						double discroot = Math.Sqrt(disc);
						double ta, tb;
						if (a > 0.000000)
						{
							ta = ((-b) - discroot) / (2.000000 * a);
							tb = ((-b) + discroot) / (2.000000 * a);
						}
						else
						{
							tb = ((-b) - discroot) / (2.000000 * a);
							ta = ((-b) + discroot) / (2.000000 * a);
						}
						if (overlap)
						{
							if (ta >= 0.000000 || shading.Extend[0])
							{
								s = ta;
							}
							else
							{
								s = tb;
							}
						}
						else
						{
							if (tb <= 1.000000 || (shading.Extend[1]))
							{
								s = tb;
							}
							else
							{
								s = ta;
							}
						}

						// Skip points that map to a circle with a negative radius
						if (r1 + s * (r2 - r1) < 0)
						{
							continue;
						}
					}
					t0 = (int)(s * 255);
					if (t0 < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						t0 = 0;
					}
					if (t0 >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						t0 = 255;
					}

					Buffer.BlockCopy(radrgb, t0 * 4, bits[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh on an int surface. Vertices stream from the RegistryFactory
		/// until ClearTextFile becomes true, and each new vertex forms one triangle.
		/// </summary>
		internal static void AddIcon(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix renderMatrix, int alpha, int conversionFlags)
		{
			RegistryFactory lat = new RegistryFactory();

			if (!lat.DeployIcon(shading))
			{
				return;
			}

			ProjectOptions[] extra = { new ProjectOptions(), new ProjectOptions(), new ProjectOptions() };

			while (!lat.ClearTextFile)
			{
				ProjectOptions node = new ProjectOptions();
				// The returned flag chooses how the new vertex joins the strip. 0 starts a fresh
				// triangle and reads two more vertices. 1 drops the oldest vertex. Any other value
				// keeps extra[0] and replaces the middle one, which gives a fan.
				int ret = lat.DetachTemplate(node, renderMatrix, conversionFlags);
				if (ret == 0)
				{
					// The vertex objects are reused by reference. The shift below must move slot 1
					// before slot 2 is overwritten, or a vertex is lost.
					extra[0] = node;
					for (int i = 1; i < 3; i++)
					{
						lat.DetachTemplate(extra[i], renderMatrix, conversionFlags);
					}
				}
				else
				{
					if (ret == 1)
					{
						extra[0] = extra[1];
					}

					extra[1] = extra[2];
					extra[2] = node;
				}

				FillTriangle(surface, alpha, extra);
			}
		}

		internal static void AddIcon(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix renderMatrix, int alpha, int conversionFlags)
		{
			RegistryFactory lat = new RegistryFactory();

			if (!lat.DeployIcon(shading))
			{
				return;
			}

			ProjectOptions[] extra = { new ProjectOptions(), new ProjectOptions(), new ProjectOptions() };

			while (!lat.ClearTextFile)
			{
				ProjectOptions node = new ProjectOptions();
				int ret = lat.DetachTemplate(node, renderMatrix, conversionFlags);
				if (ret == 0)
				{
					extra[0] = node;
					for (int i = 1; i < 3; i++)
					{
						lat.DetachTemplate(extra[i], renderMatrix, conversionFlags);
					}
				}
				else
				{
					if (ret == 1)
					{
						extra[0] = extra[1];
					}

					extra[1] = extra[2];
					extra[2] = node;
				}

				FillTriangle(surface, alpha, extra);
			}
		}

		/// <summary>
		/// Lattice mesh on an int surface. Two rows of verticesPerRow vertices are kept in nn; each
		/// pass reads one new row over the older one and fills the quads between them as two
		/// triangles.
		/// </summary>
		internal static void InsertMenu(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix renderMatrix, int alpha, int conversionFlags)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			// At least two vertices per row are needed to make a quad.
			if (verticesPerRow < 2)
			{
				return;
			}

			RegistryFactory lat = new RegistryFactory();

			if (!lat.DeployIcon(shading))
			{
				return;
			}


			ProjectOptions[] nn = ReadFirstRows(lat, verticesPerRow, renderMatrix, conversionFlags);
			if (nn == null)
			{
				return;
			}

			ProjectOptions[] extra = new ProjectOptions[3];
			int j = 0;
			int d;
			int u;

			while (true)
			{
				// d indexes the row kept from the last pass and u the row being overwritten. j
				// flips each pass, so the two halves of nn alternate roles.
				d = j * verticesPerRow;
				u = (1 - j) * verticesPerRow;
				// The loop ends only when UpdateIcon fails to supply a row, which marks the end of
				// the data.
				if (!lat.UpdateIcon(nn, u, verticesPerRow, renderMatrix, conversionFlags))
				{
					return;
				}

				for (int i = 1; i < verticesPerRow; i++)
				{
					extra[0] = nn[d + i];
					extra[1] = nn[u + i - 1];
					extra[2] = nn[d + i - 1];
					FillTriangle(surface, alpha, extra);

					// The second triangle shares its first two vertices with the first triangle,
					// so only the third slot changes.
					extra[2] = nn[u + i];
					FillTriangle(surface, alpha, extra);
				}

				j = 1 - j;
			}
		}

		internal static void InsertMenu(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix renderMatrix, int alpha, int conversionFlags)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2)
			{
				return;
			}

			RegistryFactory lat = new RegistryFactory();

			if (!lat.DeployIcon(shading))
			{
				return;
			}

			ProjectOptions[] nn = ReadFirstRows(lat, verticesPerRow, renderMatrix, conversionFlags);
			if (nn == null)
			{
				return;
			}

			var extra = new ProjectOptions[3];

			int j = 0;
			int d;
			int u;

			while (true)
			{
				d = j * verticesPerRow;
				u = (1 - j) * verticesPerRow;
				if (!lat.UpdateIcon(nn, u, verticesPerRow, renderMatrix, conversionFlags))
				{
					return;
				}
				for (int i = 1; i < verticesPerRow; i++)
				{
					extra[0] = nn[d + i];
					extra[1] = nn[u + i - 1];
					extra[2] = nn[d + i - 1];
					FillTriangle(surface, alpha, extra);

					extra[2] = nn[u + i];
					FillTriangle(surface, alpha, extra);
				}
				j = 1 - j;
			}
		}

		/// <summary>
		/// Scan-converts one triangle with Gouraud shading on an int surface. lastUserData is the
		/// vertical pixel coordinate, keywordsAvailable the horizontal one, and namesCount,
		/// handlerCollection and propStoreHeader the three colour channels in 0..1.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ProjectOptions[] nn)
		{
			double minCoord = nn[0].lastUserData;
			double maxCoord = nn[0].lastUserData;

			for (int i = 1; i < 3; i++)
			{
				if (minCoord > nn[i].lastUserData)
				{
					minCoord = nn[i].lastUserData;
				}

				if (maxCoord < nn[i].lastUserData)
				{
					maxCoord = nn[i].lastUserData;
				}
			}

			// A triangle with no vertical extent covers no scan line.
			if (minCoord == maxCoord)
			{
				return;
			}

			int ibMinCoord = (int)Math.Floor(minCoord);
			int ibMaxCoord = (int)Math.Ceiling(maxCoord);
			if (ibMinCoord < 0)
			{
				ibMinCoord = 0;
			}

			int iWidth = surface.Width;
			int iHeight = surface.Height;
			var run = new double[3];
			double[] pStart = new double[3];
			double[] iStart = new double[3];
			double[] kStart = new double[3];

			int ch;
			int cw;
			int m0;
			int m1;
			int start;
			int end;
			double inc1, inc2, inc3;
			double pp, ii, kk;
			int index2, index1, index0, index3;
			int[][] bits = surface.Bitmap;

			byte[] po = new byte[4];
			index3 = 3;
			index2 = 2;
			index1 = 1;
			index0 = 0;
			po[index3] = (byte)alpha;
			// Rows are clamped to the surface on both sides, so rows outside the surface are never
			// touched.
			if (ibMaxCoord >= iHeight)
			{
				ibMaxCoord = iHeight - 1;
			}

			for (int y = ibMinCoord; y <= ibMaxCoord; y++)
			{
				int n = 0;
				for (int i = 0; i < 3; i++)
				{
					ProjectOptions p1 = nn[i];
					ProjectOptions p2 = nn[(i + 1) % 3];
					// run holds three slots, although only two crossings are used. A scan line
					// through a vertex can hit three edges, which sets n to 3, and that row is
					// then skipped.
					if (IntersectEdge(y, p1.keywordsAvailable, p1.lastUserData, p2.keywordsAvailable, p2.lastUserData, ref run[n]))
					{
						// Each colour is interpolated along the crossed edge by the same fraction
						// as the horizontal position.
						pStart[n] = p1.namesCount + (p2.namesCount - p1.namesCount) * (y - p1.lastUserData) / (p2.lastUserData - p1.lastUserData);
						iStart[n] = p1.handlerCollection + (p2.handlerCollection - p1.handlerCollection) * (y - p1.lastUserData) / (p2.lastUserData - p1.lastUserData);
						kStart[n] = p1.propStoreHeader + (p2.propStoreHeader - p1.propStoreHeader) * (y - p1.lastUserData) / (p2.lastUserData - p1.lastUserData);
						n++;
					}
				}

				// Spans are drawn only when exactly two edges are crossed.
				if (n == 2)
				{
					if (run[0] < run[1])
					{
						ch = (int)Math.Floor(run[0]);
						cw = (int)Math.Ceiling(run[1]);
						m0 = 0;
						m1 = 1;
					}
					else
					{
						ch = (int)Math.Floor(run[1]);
						cw = (int)Math.Ceiling(run[0]);
						m0 = 1;
						m1 = 0;
					}
					start = ch;
					end = cw;
					if (start < 0)
					{
						start = 0;
					}

					if (end > iWidth)
					{
						end = iWidth;
					}

					// The per-pixel colour step across the span uses the unclamped span width, so
					// clipping at the left does not distort the gradient. A span where floor
					// equals ceil gives a width of 0.
					inc1 = (pStart[m1] - pStart[m0]) / (cw - ch);
					inc2 = (iStart[m1] - iStart[m0]) / (cw - ch);
					inc3 = (kStart[m1] - kStart[m0]) / (cw - ch);
					// Starts the colour at the clipped left edge by advancing (start - ch) steps
					// from the true span start.
					pp = pStart[m0] + (start - ch) * inc1;
					ii = iStart[m0] + (start - ch) * inc2;
					kk = kStart[m0] + (start - ch) * inc3;

					for (int x = start; x < end; x++)
					{
						// The increment is applied before writing, so the first pixel already gets
						// one step past the left edge colour.
						pp += inc1;
						ii += inc2;
						kk += inc3;
						// Rounds 0..1 to 0..255. For example, 0.5 gives 128. Values outside 0..1
						// wrap when cast to byte.
						po[index2] = (byte)(pp * 255 + .5);
						po[index1] = (byte)(ii * 255 + .5);
						po[index0] = (byte)(kk * 255 + .5);
						Buffer.BlockCopy(po, 0, bits[y], x * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Byte-surface variant of the triangle fill, with channels written in R, G, B, A order.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ProjectOptions[] nn)
		{
			double minCoord = nn[0].lastUserData;
			double maxCoord = nn[0].lastUserData;

			for (int i = 1; i < 3; i++)
			{
				if (minCoord > nn[i].lastUserData)
				{
					minCoord = nn[i].lastUserData;
				}
				if (maxCoord < nn[i].lastUserData)
				{
					maxCoord = nn[i].lastUserData;
				}
			}

			if (minCoord == maxCoord)
			{
				return;
			}

			int ibMinCoord = (int)Math.Floor(minCoord);
			int ibMaxCoord = (int)Math.Ceiling(maxCoord);
			if (ibMinCoord < 0)
			{
				ibMinCoord = 0;
			}

			int iWidth = surface.Width;
			int iHeight = surface.Height;
			var run = new double[3];
			double[] pStart = new double[3];
			double[] iStart = new double[3];
			double[] kStart = new double[3];

			int ch;
			int cw;
			int m0;
			int m1;
			int start;
			int end;
			double inc1, inc2, inc3;
			double pp, ii, kk;
			int index2, index1, index0, index3;
			byte[][] bits = surface.Bitmap;

			byte[] po = new byte[4];
			index3 = 3;
			index2 = 2;
			index1 = 1;
			index0 = 0;
			po[index3] = (byte)alpha;
			if (ibMaxCoord >= iHeight)
			{
				ibMaxCoord = iHeight - 1;
			}

			for (int y = ibMinCoord; y <= ibMaxCoord; y++)
			{
				int n = 0;
				for (int i = 0; i < 3; i++)
				{
					ProjectOptions p1 = nn[i];
					ProjectOptions p2 = nn[(i + 1) % 3];
					if (IntersectEdge(y, p1.keywordsAvailable, p1.lastUserData, p2.keywordsAvailable, p2.lastUserData, ref run[n]))
					{
						pStart[n] = p1.namesCount + (p2.namesCount - p1.namesCount) * (y - p1.lastUserData) / (p2.lastUserData - p1.lastUserData);
						iStart[n] = p1.handlerCollection + (p2.handlerCollection - p1.handlerCollection) * (y - p1.lastUserData) / (p2.lastUserData - p1.lastUserData);
						kStart[n] = p1.propStoreHeader + (p2.propStoreHeader - p1.propStoreHeader) * (y - p1.lastUserData) / (p2.lastUserData - p1.lastUserData);
						n++;
					}
				}
				if (n == 2)
				{
					if (run[0] < run[1])
					{
						ch = (int)Math.Floor(run[0]);
						cw = (int)Math.Ceiling(run[1]);
						m0 = 0;
						m1 = 1;
					}
					else
					{
						ch = (int)Math.Floor(run[1]);
						cw = (int)Math.Ceiling(run[0]);
						m0 = 1;
						m1 = 0;
					}

					start = ch;
					end = cw;
					if (start < 0)
					{
						start = 0;
					}

					if (end > iWidth)
					{
						end = iWidth;
					}

					inc1 = (pStart[m1] - pStart[m0]) / (cw - ch);
					inc2 = (iStart[m1] - iStart[m0]) / (cw - ch);
					inc3 = (kStart[m1] - kStart[m0]) / (cw - ch);
					pp = pStart[m0] + (start - ch) * inc1;
					ii = iStart[m0] + (start - ch) * inc2;
					kk = kStart[m0] + (start - ch) * inc3;

					for (int x = start; x < end; x++)
					{
						pp += inc1;
						ii += inc2;
						kk += inc3;
						po[index0] = (byte)(pp * 255 + .5);
						po[index1] = (byte)(ii * 255 + .5);
						po[index2] = (byte)(kk * 255 + .5);
						Buffer.BlockCopy(po, 0, bits[y], x * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface form of the function-based fill. The Bitmap is a single array indexed as y
		/// * Width + x. Surfaces that are neither int nor byte are left untouched.
		/// </summary>
		internal static void InsertBookmark(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix renderMatrix, int alpha, int conversionFlags)
		{
			PdfMatrix iMatrix = GetInverseShadingMatrix(shading, renderMatrix);
			if (iMatrix == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}

			double x11 = domain.GetElementAsNumber(0);
			double x12 = domain.GetElementAsNumber(1);
			double y11 = domain.GetElementAsNumber(2);
			double y12 = domain.GetElementAsNumber(3);

			int iWidth = surface.Width;
			int iHeight = surface.Height;

			double[] t = new double[2];

			double[] rgb;

			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;

			PdfIntRenderingSurface surfaceInt = surface as PdfIntRenderingSurface;
			if (surfaceInt != null)
			{
				int[] bits = surfaceInt.Bitmap;

				for (int y = 0; y < iHeight; y++)
				{
					for (int x = 0; x < iWidth; x++)
					{
						double x1 = x;
						double y1 = y;

						iMatrix.TransformPoint(ref x1, ref y1);

						if (x1 < x11 || x1 > x12 || y1 < y11 || y1 > y12)
						{
							continue;
						}

						t[0] = x1;
						t[1] = y1;

						rgb = shading.CalculateColor(t);

						shading.ColorSpace.ConvertToRgb(rgb, 0, rgba, 0, conversionFlags);

						// Same ARGB packing as the split-row version.
						bits[y * iWidth + x] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + (rgba[2]);
					}
				}

				return;
			}

			PdfByteRenderingSurface surfaceByte = surface as PdfByteRenderingSurface;
			if (surfaceByte != null)
			{
				byte[] bits = surfaceByte.Bitmap;

				for (int y = 0; y < iHeight; y++)
				{
					for (int x = 0; x < iWidth; x++)
					{
						double x1 = x;
						double y1 = y;

						iMatrix.TransformPoint(ref x1, ref y1);

						if (x1 < x11 || x1 > x12 || y1 < y11 || y1 > y12)
						{
							continue;
						}

						t[0] = x1;
						t[1] = y1;

						rgb = shading.CalculateColor(t);

						shading.ColorSpace.ConvertToRgb(rgb, 0, rgba, 0, conversionFlags);

						// The byte offset is the pixel index times 4.
						Buffer.BlockCopy(rgba, 0, bits, (y * iWidth + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface axial blend. The index variables choose the channel order per surface type,
		/// so a single table-filling loop serves both.
		/// </summary>
		internal static void CloneClient(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix renderMatrix, int alpha, int conversionFlags)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}

			double x1 = coords.GetElementAsNumber(0);
			double y1 = coords.GetElementAsNumber(1);
			double x2 = coords.GetElementAsNumber(2);
			double y2 = coords.GetElementAsNumber(3);
			double t1 = 0.000000;
			double t2 = 1.000000;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t1 = domain.GetElementAsNumber(0);
					t2 = domain.GetElementAsNumber(1);
				}
			}

			int iWidth = surface.Width;
			int iHeight = surface.Height;

			double dx = x2 - x1;
			double dy = y2 - y1;
			double d = dx * dx + dy * dy;

			PdfMatrix iMatrix = new PdfMatrix(renderMatrix);
			iMatrix.Invert();

			Array bits = null;
			int index3 = 0;
			int index2 = 0;
			int index1 = 0;
			int index0 = 0;

			PdfIntRenderingSurface surfaceInt = surface as PdfIntRenderingSurface;
			if (surfaceInt != null)
			{
				bits = surfaceInt.Bitmap;

				index3 = 3;
				index2 = 2;
				index1 = 1;
				index0 = 0;
			}
			else
			{
				PdfByteRenderingSurface surfaceByte = surface as PdfByteRenderingSurface;
				if (surfaceByte != null)
				{
					// The byte surface gets R, G, B, A order, and the int surface the reversed B,
					// G, R, A order.
					index2 = 0;
					index1 = 1;
					index0 = 2;
					index3 = 3;

					bits = surfaceByte.Bitmap;
				}
			}

			if (bits != null)
			{
				var t = new double[1];
				double[] rgb;

				byte[] radrgb = new byte[1024];
				byte[] rgb3 = new byte[3];

				for (int i = 0; i < 256; i++)
				{
					t[0] = (t2 - t1) * i / 256.000000 + t1;
					rgb = shading.CalculateColor(t);
					shading.ColorSpace.ConvertToRgb(rgb, 0, rgb3, 0, conversionFlags);
					radrgb[i * 4 + (index3)] = (byte)alpha;
					radrgb[i * 4 + (index2)] = rgb3[0];
					radrgb[i * 4 + (index1)] = rgb3[1];
					radrgb[i * 4 + (index0)] = rgb3[2];
				}


				for (int y = 0; y < iHeight; y++)
				{
					for (int x = 0; x < iWidth; x++)
					{
						double x1f = x;
						double y1f = y;

						iMatrix.TransformPoint(ref x1f, ref y1f);

						int t0 = (int)(((x1f - x1) * dx + (y1f - y1) * dy) / d * 255);
						if (t0 < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							t0 = 0;
						}
						else if (t0 >= 256)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							t0 = 255;
						}

						// Buffer.BlockCopy works on the untyped Array, taking byte offsets for
						// either element type.
						Buffer.BlockCopy(radrgb, t0 * 4, bits, (y * iWidth + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface radial blend, with the same root selection and Extend rules as the
		/// split-row forms.
		/// </summary>
		internal static void SortVector(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix renderMatrix, int alpha, int conversionFlags)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
			{
				return;
			}

			double x1 = coords.GetElementAsNumber(0);
			double y1 = coords.GetElementAsNumber(1);
			double r1 = coords.GetElementAsNumber(2);
			double x2 = coords.GetElementAsNumber(3);
			double y2 = coords.GetElementAsNumber(4);
			double r2 = coords.GetElementAsNumber(5);
			double t1 = 0.000000;
			double t2 = 1.000000;

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t1 = domain.GetElementAsNumber(0);
					t2 = domain.GetElementAsNumber(1);
				}
			}

			double a = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2);

			int iWidth = surface.Width;
			int iHeight = surface.Height;

			PdfMatrix iMatrix = new PdfMatrix(renderMatrix);
			iMatrix.Invert();

			bool overlap = false;
			if (r1 > r2)
			{
				if ((int)Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2)) < r1 - r2)
				{
					overlap = true;
				}
			}

			Array bits = null;
			int index2, index1, index0, index3;
			index2 = 0;
			index1 = 0;
			index0 = 0;
			index3 = 0;

			PdfIntRenderingSurface surfaceInt = surface as PdfIntRenderingSurface;
			if (surfaceInt != null)
			{
				bits = surfaceInt.Bitmap;

				index3 = 3;
				index2 = 2;
				index1 = 1;
				index0 = 0;
			}
			else
			{
				PdfByteRenderingSurface surfaceByte = surface as PdfByteRenderingSurface;
				if (surfaceByte != null)
				{
					index2 = 0;
					index1 = 1;
					index0 = 2;
					index3 = 3;

					bits = surfaceByte.Bitmap;
				}
			}

			if (bits != null)
			{
				var t = new double[1];
				double[] rgb;

				byte[] radrgb = new byte[1024];
				byte[] rgb3 = new byte[3];

				for (int i = 0; i < 256; i++)
				{
					t[0] = (t2 - t1) * i / 256.000000 + t1;
					rgb = shading.CalculateColor(t);
					shading.ColorSpace.ConvertToRgb(rgb, 0, rgb3, 0, conversionFlags);
					radrgb[i * 4 + (index3)] = (byte)alpha;
					radrgb[i * 4 + (index2)] = rgb3[0];
					radrgb[i * 4 + (index1)] = rgb3[1];
					radrgb[i * 4 + (index0)] = rgb3[2];
				}


				for (int y = 0; y < iHeight; y++)
				{
					for (int x = 0; x < iWidth; x++)
					{
						double x1f = x;
						double y1f = y;

						iMatrix.TransformPoint(ref x1f, ref y1f);

						// Solve a*s^2 + b*s + c = 0 for the blend parameter s
						double b = -2.000000 * ((x1f - x1) * (x2 - x1) + (y1f - y1) * (y2 - y1) + r1 * (r2 - r1));
						double c = (x1f - x1) * (x1f - x1) + (y1f - y1) * (y1f - y1) - r1 * r1;
						double s;
						s = 0.000000;
						int t0;
						if (a == 0.000000)
						{
							//linear case
							s = (-c) / (b);
						}
						else
						{
							//Quadratic equation
							double disc = b * b - 4.000000 * a * c;

							if (disc < 0.000000)
							{
								continue;
							}

							double discroot = Math.Sqrt(disc);
							double ta, tb;
							if (a > 0.000000)
							{
								ta = ((-b) - discroot) / (2.000000 * a);
								tb = ((-b) + discroot) / (2.000000 * a);
							}
							else
							{
								tb = ((-b) - discroot) / (2.000000 * a);
								ta = ((-b) + discroot) / (2.000000 * a);
							}

							if (overlap)
							{
								if (ta >= 0.000000 || (shading.Extend[0]))
								{
									s = ta;
								}
								else
								{
									s = tb;
								}
							}
							else
							{
								if (tb <= 1.000000 || (shading.Extend[1]))
								{
									s = tb;
								}
								else
								{
									s = ta;
								}
							}

							// Skip points that map to a circle with a negative radius
							if (r1 + s * (r2 - r1) < 0)
							{
								continue;
							}
						}
						t0 = (int)(s * 255);
						if (t0 < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							t0 = 0;
						}
						if (t0 >= 256)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							t0 = 255;
						}

						Buffer.BlockCopy(radrgb, t0 * 4, bits, (y * iWidth + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface free-form triangle mesh, with the same vertex-flag handling as the
		/// split-row forms.
		/// </summary>
		internal static void AddIcon(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix renderMatrix, int alpha, int conversionFlags)
		{
			RegistryFactory lat = new RegistryFactory();

			if (!lat.DeployIcon(shading))
			{
				return;
			}

			ProjectOptions[] extra = { new ProjectOptions(), new ProjectOptions(), new ProjectOptions() };

			while (!lat.ClearTextFile)
			{
				ProjectOptions node = new ProjectOptions();
				int ret = lat.DetachTemplate(node, renderMatrix, conversionFlags);
				if (ret == 0)
				{
					extra[0] = node;
					for (int i = 1; i < 3; i++)
					{
						lat.DetachTemplate(extra[i], renderMatrix, conversionFlags);
					}
				}
				else
				{
					if (ret == 1)
					{
						extra[0] = extra[1];
					}

					extra[1] = extra[2];
					extra[2] = node;
				}

				FillTriangle(surface, alpha, extra);
			}
		}

		/// <summary>
		/// Flat-surface lattice mesh, with the same two-row rotation as the split-row forms.
		/// </summary>
		internal static void InsertMenu(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix renderMatrix, int alpha, int conversionFlags)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2)
			{
				return;
			}

			RegistryFactory lat = new RegistryFactory();

			if (!lat.DeployIcon(shading))
			{
				return;
			}

			ProjectOptions[] nn = ReadFirstRows(lat, verticesPerRow, renderMatrix, conversionFlags);
			if (nn == null)
			{
				return;
			}

			var extra = new ProjectOptions[3];

			int j = 0;
			int d;
			int u;

			while (true)
			{
				d = j * verticesPerRow;
				u = (1 - j) * verticesPerRow;
				if (!lat.UpdateIcon(nn, u, verticesPerRow, renderMatrix, conversionFlags))
				{
					return;
				}
				for (int i = 1; i < verticesPerRow; i++)
				{
					extra[0] = nn[d + i];
					extra[1] = nn[u + i - 1];
					extra[2] = nn[d + i - 1];
					FillTriangle(surface, alpha, extra);

					extra[2] = nn[u + i];
					FillTriangle(surface, alpha, extra);
				}

				j = 1 - j;
			}
		}

		/// <summary>
		/// Reads the first row (verticesPerRow vertices) into a two-row buffer whose second row
		/// gets fresh vertices, which the caller reads. Returns null if the count overflows an
		/// int or the stream runs out.
		/// </summary>
		private static ProjectOptions[] ReadFirstRows(RegistryFactory lat, int verticesPerRow, PdfMatrix renderMatrix, int conversionFlags)
		{
			// The multiply is done in long, so a very large verticesPerRow cannot overflow before
			// the check.
			long total = (long)verticesPerRow * 2;
			if (total > int.MaxValue)
			{
				return null;
			}

			// Grow the buffer only as far as vertices are actually read
			ProjectOptions[] nn = new ProjectOptions[Math.Min(verticesPerRow, 256)];
			int read = 0;

			while (true)
			{
				for (int i = read; i < nn.Length; i++)
				{
					nn[i] = new ProjectOptions();
				}

				// Each call fills only the newly added slots, from read to the end of the array.
				if (!lat.UpdateIcon(nn, read, nn.Length - read, renderMatrix, conversionFlags))
				{
					return null;
				}

				read = nn.Length;
				if (read >= verticesPerRow)
				{
					Array.Resize(ref nn, (int)total);
					for (int i = read; i < nn.Length; i++)
					{
						nn[i] = new ProjectOptions();
					}
					return nn;
				}

				// Doubles the array, capped at one row. For example, with 600 vertices per row it
				// grows 256, then 512, then 600.
				Array.Resize(ref nn, (int)Math.Min(verticesPerRow, (long)read * 2));
			}
		}

		/// <summary>
		/// Flat-surface triangle fill. The channel order is chosen as in the other flat fills.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, ProjectOptions[] nn)
		{
			double minCoord = nn[0].lastUserData;
			double maxCoord = nn[0].lastUserData;

			for (int i = 1; i < 3; i++)
			{
				if (minCoord > nn[i].lastUserData)
				{
					minCoord = nn[i].lastUserData;
				}

				if (maxCoord < nn[i].lastUserData)
				{
					maxCoord = nn[i].lastUserData;
				}
			}

			if (minCoord == maxCoord)
			{
				return;
			}

			int ibMinCoord = (int)Math.Floor(minCoord);
			int ibMaxCoord = (int)Math.Ceiling(maxCoord);
			if (ibMinCoord < 0)
			{
				ibMinCoord = 0;
			}

			int iWidth = surface.Width;
			int iHeight = surface.Height;

			var run = new double[3];
			double[] pStart = new double[3];
			double[] iStart = new double[3];
			double[] kStart = new double[3];

			int ch;
			int cw;
			int m0;
			int m1;
			int start;
			int end;
			double inc1, inc2, inc3;
			double pp, ii, kk;

			int index2, index1, index0, index3;

			Array bits = null;

			index0 = 0;
			index1 = 0;
			index2 = 0;
			index3 = 0;

			PdfIntRenderingSurface surfaceInt = surface as PdfIntRenderingSurface;
			if (surfaceInt != null)
			{
				bits = surfaceInt.Bitmap;

				index3 = 3;
				index2 = 2;
				index1 = 1;
				index0 = 0;
			}
			else
			{
				PdfByteRenderingSurface surfaceByte = surface as PdfByteRenderingSurface;
				if (surfaceByte != null)
				{
					index2 = 0;
					index1 = 1;
					index0 = 2;
					index3 = 3;

					bits = surfaceByte.Bitmap;
				}
			}

			byte[] po = new byte[4];
			// If the surface is of neither known type, every index stays 0, bits stays null and
			// the copy below would fail.
			po[index3] = (byte)alpha;

			if (ibMaxCoord >= iHeight)
			{
				ibMaxCoord = iHeight - 1;
			}

			for (int y = ibMinCoord; y <= ibMaxCoord; y++)
			{
				int n = 0;
				for (int i = 0; i < 3; i++)
				{
					ProjectOptions p1 = nn[i];
					ProjectOptions p2 = nn[(i + 1) % 3];
					if (IntersectEdge(y, p1.keywordsAvailable, p1.lastUserData, p2.keywordsAvailable, p2.lastUserData, ref run[n]))
					{
						pStart[n] = p1.namesCount + (p2.namesCount - p1.namesCount) * (y - p1.lastUserData) / (p2.lastUserData - p1.lastUserData);
						iStart[n] = p1.handlerCollection + (p2.handlerCollection - p1.handlerCollection) * (y - p1.lastUserData) / (p2.lastUserData - p1.lastUserData);
						kStart[n] = p1.propStoreHeader + (p2.propStoreHeader - p1.propStoreHeader) * (y - p1.lastUserData) / (p2.lastUserData - p1.lastUserData);
						n++;
					}
				}

				if (n == 2)
				{
					if (run[0] < run[1])
					{
						ch = (int)Math.Floor(run[0]);
						cw = (int)Math.Ceiling(run[1]);
						m0 = 0;
						m1 = 1;
					}
					else
					{
						ch = (int)Math.Floor(run[1]);
						cw = (int)Math.Ceiling(run[0]);
						m0 = 1;
						m1 = 0;
					}

					start = ch;
					end = cw;
					if (start < 0)
					{
						start = 0;
					}

					if (end > iWidth)
					{
						end = iWidth;
					}

					inc1 = (pStart[m1] - pStart[m0]) / (cw - ch);
					inc2 = (iStart[m1] - iStart[m0]) / (cw - ch);
					inc3 = (kStart[m1] - kStart[m0]) / (cw - ch);
					pp = pStart[m0] + (start - ch) * inc1;
					ii = iStart[m0] + (start - ch) * inc2;
					kk = kStart[m0] + (start - ch) * inc3;

					for (int x = start; x < end; x++)
					{
						pp += inc1;
						ii += inc2;
						kk += inc3;
						po[index2] = (byte)(pp * 255 + .5);
						po[index1] = (byte)(ii * 255 + .5);
						po[index0] = (byte)(kk * 255 + .5);
						Buffer.BlockCopy(po, 0, bits, (y * iWidth + x) * 4, 4);
					}
				}
			}
		}
		#endregion
	}
}
