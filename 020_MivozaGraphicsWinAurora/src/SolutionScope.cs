/*
 * Paints PDF shadings of types 1 to 5 into 32-bit pixel buffers, with one set of overloads per
 * surface kind: strip surfaces whose Bitmap is an array of rows, and whole surfaces whose flat
 * Bitmap is found by testing for the int or byte surface class. Function, axial and radial
 * shadings invert the device matrix and take every device pixel back into shading space; axial and
 * radial ones first build a 256-entry colour table and turn each pixel into an index. Mesh
 * shadings read vertices through ConnectionConverter and hand each triangle to FillTriangle, which
 * scan-converts it with IntersectEdge and interpolates colour. Pixels outside a shading's coverage
 * are left untouched.
 */
using System;
using System.Security;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;
using MivaFen.Core.Cos;


namespace Mivoza.Graphics.Win.Aurora
{
	/// <summary>
	/// Handles GraphicShading rendering surface.
	/// </summary>
	internal class SolutionScope
	{
		/// <summary>
		/// Equals the entry count of the colour tables built by the axial and radial methods, which
		/// index them from 0 to 255 with four bytes per entry.
		/// </summary>
		internal const int ColorTableSize = 256;

		#region Construstors

		/// <summary>
		/// Every method is static, so an instance holds no state.
		/// </summary>
		public SolutionScope()
		{		
		}

		#endregion

		#region Methods

		/// <summary>
		/// Builds the transform from device pixels into the shading's own space by inverting both
		/// the device matrix and the shading's optional Matrix entry (six numbers) and multiplying
		/// the two inverses. When Matrix is absent, the default-constructed PdfMatrix stands in for
		/// it. The function-based overloads run every pixel through the result before evaluating
		/// the colour function.
		/// </summary>
		private static PdfMatrix GetDeviceToShadingMatrix(GraphicShading shading, PdfMatrix matrix)
		{
			PdfMatrix	matrix1 = new PdfMatrix();

			PdfCosArray	cosMatrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

			if (cosMatrix != null)
			{
				matrix1 = new PdfMatrix(cosMatrix.GetElementAsNumber (0),
					cosMatrix.GetElementAsNumber (1),
					cosMatrix.GetElementAsNumber (2),
					cosMatrix.GetElementAsNumber (3),
					cosMatrix.GetElementAsNumber (4),
					cosMatrix.GetElementAsNumber (5));
			}

			PdfMatrix	matrix2 = new PdfMatrix(matrix);
			// Inverting reverses each matrix's direction, so device points can be taken back
			// toward shading space rather than forward to the device.
			matrix2.Invert();

			PdfMatrix	matrix3 = new PdfMatrix(matrix1);
			matrix3.Invert();


			matrix2.Multiply(matrix3, true);

			return matrix2;
		}

		/// <summary>
		/// Finds where scanline y crosses the edge (x1,y1)-(x2,y2). Returns false when the edge is
		/// horizontal or when y lies outside its vertical span; the lower endpoint counts as inside
		/// and the upper one does not, so a row through a triangle's middle vertex is counted by
		/// only one of the two edges meeting there. For example, y = 5 on the edge (0,0)-(10,10)
		/// gives x = 5.
		/// </summary>
		private static bool IntersectEdge(int y, double x1, double y1, double x2, double y2, ref double x)
		{

			// Also guards the division below, whose denominator y2 - y1 is zero for a horizontal
			// edge.
			if (y1 == y2)
				return false;

			if (y1 < y2)
			{
				if (y < y1 || y >= y2)
					return false;
			}
			else
			{
				if (y < y2 || y >= y1)
					return false;
			}

			x = x1 + (x2 - x1) * (y - y1) / (y2 - y1);

			return true;
		}

		/// <summary>
		/// Makes room for count vertices and reads the first readCount of them from the shading
		/// stream; the rest are left for the caller to fill. Returns null as soon as one vertex
		/// fails to read, so a partly read lattice is never returned.
		/// </summary>
		private static ReferenceTree[] ReadLatticeVertices(ConnectionConverter shadingStream, int count, int readCount, PdfMatrix matrix, int renderingIntent)
		{
			// Starts with one slot and doubles whenever the next index reaches the length, capped
			// at count. For count = 6 the length goes 1, 2, 4, 6, so the final array has exactly
			// count slots.
			ReferenceTree[] vertices = new ReferenceTree[1];

			for (int i = 0; i < count; i++)
			{
				if (i == vertices.Length)
					Array.Resize(ref vertices, (int)Math.Min((long)count, vertices.Length * 2L));

				// Every slot gets an object, including those past readCount, so the caller can
				// later read whole rows into them.
				vertices[i] = new ReferenceTree();

				// Reads a single vertex into slot i; the short-circuit means slots at or past
				// readCount are never read here.
				if (i < readCount && !shadingStream.AttachResource(vertices, i, 1, matrix, renderingIntent))
					return null;
			}

			return vertices;
		}


		#region Device independent methods (Linear)

		/// <summary>
		///  [Type1] Function-based shading.
		/// </summary>
		internal static void JoinIcon(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			// Function-based shading evaluates its function at every covered pixel, so each device
			// pixel is first mapped into shading space with this matrix.
			PdfMatrix matrix1 = GetDeviceToShadingMatrix(shading, matrix);
			if (matrix1 == null)
				return;

			// Here Domain holds four numbers, read as xmin, xmax, ymin and ymax. If it is missing
			// it means [0 1 0 1]; if it is shorter than four, nothing is painted.
			PdfCosArray cBbox = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (cBbox.Length < 4)
				return;

			double d2 = cBbox.GetElementAsNumber(0);
			double d3 = cBbox.GetElementAsNumber(1);
			double d4 = cBbox.GetElementAsNumber(2);
			double d5 = cBbox.GetElementAsNumber(3);

			int n1 = surface.Width;
			int n2 = surface.Height;

			double[] t = new double[2];
			double[] comps;

			// Only indexes 0 to 2 of pix are read back below, as R, G and B.
			byte[] pix = new byte[4];
			pix[3] = (byte)alpha;

			int[][] tmpBuffer = surface.Bitmap;

			// Each pixel is sampled at its integer corner (x, y), not its centre. With a mapping
			// that leaves points unchanged and Domain [0 1 0 1], only pixels (0,0), (1,0), (0,1)
			// and (1,1) fall inside and get painted.
			for (int y = 0; y < n2; y++)
			{
				for (int x = 0; x < n1; x++)
				{
					double px = x;
					double py = y;
					matrix1.TransformPoint(ref px, ref py);

					// Bounds are inclusive, so a point exactly on the Domain edge is painted;
					// anything outside leaves the existing pixel as it was.
					if (!(px < d2 || px > d3 || py < d4 || py > d5))
					{

						t[0] = px;
						t[1] = py;
						// The colour function takes the two shading-space coordinates as its
						// input; the components it returns are in the shading's colour space and
						// are turned into RGB bytes next.
						comps = shading.CalculateColor(t);

						shading.ColorSpace.ConvertToRgb(comps, 0, pix, 0, renderingIntent);

						// Packs as 0xAARRGGBB: alpha 255 with RGB (10, 20, 30) gives 0xFF0A141E.
						// Addition works like OR here because the four fields do not overlap.
						tmpBuffer[y][x] = (alpha << 24) +
										  (((byte)pix[0]) << 16) +
										  (((byte)pix[1]) << 8) +
										  ((byte)pix[2]);
					}
				}
			}
		}

		/// <summary>
		///  [Type1] Function-based shading.
		/// </summary>
		internal static void JoinIcon(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			// Same mapping and Domain test as the int overload; only the pixel write differs.
			PdfMatrix matrix1 = GetDeviceToShadingMatrix(shading, matrix);
			if (matrix1 == null)
				return;

			PdfCosArray cBbox = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (cBbox.Length < 4)
				return;

			double d2 = cBbox.GetElementAsNumber(0);
			double d3 = cBbox.GetElementAsNumber(1);
			double d4 = cBbox.GetElementAsNumber(2);
			double d5 = cBbox.GetElementAsNumber(3);

			int n1 = surface.Width;
			int n2 = surface.Height;

			double[] t = new double[2];
			double[] comps;

			byte[] pix = new byte[4];
			pix[3] = (byte)alpha;

			// Each row is a byte array with four bytes per pixel, so pixel x starts at byte x * 4.
			byte[][] tmpBuffer = surface.Bitmap;

			for (int y = 0; y < n2; y++)
			{
				for (int x = 0; x < n1; x++)
				{
					double px = x;
					double py = y;
					matrix1.TransformPoint(ref px, ref py);

					if (!(px < d2 || px > d3 || py < d4 || py > d5))
					{
						t[0] = px;
						t[1] = py;
						comps = shading.CalculateColor(t);

						shading.ColorSpace.ConvertToRgb(comps, 0, pix, 0, renderingIntent);

						// Copies pix as R, G, B, alpha, the byte order this surface kind uses,
						// which is the reverse of the int surfaces' B, G, R, A.
						Buffer.BlockCopy(pix, 0, tmpBuffer[y], x * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// [Type2] Axial shading.
		/// </summary>
		internal static void FormatGroup(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			// Coords gives the axis start (x0, y0) and end (x1, y1); with fewer than four numbers
			// nothing is painted.
			PdfCosArray cCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (cCoords == null || cCoords.Length < 4)
				return;

			double d0 = cCoords.GetElementAsNumber(0);
			double d1 = cCoords.GetElementAsNumber(1);
			double d2 = cCoords.GetElementAsNumber(2);
			double d3 = cCoords.GetElementAsNumber(3);

			// t0 and t1 are the parameter range handed to the colour function: [0 1] unless Domain
			// has at least two numbers.
			double t0 = 0;
			double t1 = 1;

			PdfCosArray cDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (cDomain != null && cDomain.Length > 1)
			{
				t0 = cDomain.GetElementAsNumber(0);
				t1 = cDomain.GetElementAsNumber(1);
			}

			int n1 = surface.Width;
			int n2 = surface.Height;


			// d00, d01 is the axis vector and d02 its squared length. Projecting a point onto the
			// axis and dividing by d02 gives 0 at the start point and 1 at the end.
			double d00 = d2 - d0;
			double d01 = d3 - d1;
			double d02 = d00 * d00 + d01 * d01;

			PdfMatrix matrix1 = new PdfMatrix(matrix);
			// Unlike the function-based path, no shading Matrix is applied here; pixels go back
			// only through the inverse device matrix.
			matrix1.Invert();

			int[][] tmpBuffer = surface.Bitmap;
			// Byte positions within a pixel. An int pixel written byte-wise on a little-endian
			// machine holds B, G, R, A from low to high, which packs to 0xAARRGGBB like the
			// function-based path.
			int A = 3, R = 2, G = 1, B = 0;

			double[] t = new double[1];
			double[] comps;

			byte[] indexedColors = new byte[256 * 4];
			byte[] pix = new byte[3];

			// One colour evaluation per table entry instead of per pixel. Entry i uses t = t0 +
			// (t1 - t0) * i / 256, so with Domain [0 1] entry 128 is evaluated at t = 0.5.
			for (int i = 0; i < 256; i++)
			{
				t[0] = (t1 - t0) * i / 256d + t0;
				comps = shading.CalculateColor(t);

				shading.ColorSpace.ConvertToRgb(comps, 0, pix, 0, renderingIntent);

				indexedColors[4 * i + A] = (byte)alpha;
				indexedColors[4 * i + R] = pix[0];
				indexedColors[4 * i + G] = pix[1];
				indexedColors[4 * i + B] = pix[2];
			}

			for (int y = 0; y < n2; y++)
			{
				for (int x = 0; x < n1; x++)
				{
					double px = x;
					double py = y;
					matrix1.TransformPoint(ref px, ref py);

					// Projection scaled to 0..255. For an axis from (0,0) to (100,0), a point at
					// px = 50 gives 50 * 100 / 10000 * 255 = 127.5, truncated to index 127. The
					// cast truncates toward zero, so values above -1 and below 0 become index 0
					// rather than negative.
					int index = (int)(((px - d0) * d00 + (py - d1) * d01) / d02 * 255);

					// Before the start, the pixel is skipped unless Extend[0] asks for the first
					// colour to continue; past the end, Extend[1] does the same with entry 255.
					if (index < 0)
					{
						if (!shading.Extend[0])
							continue;

						index = 0;
					}
					else if (index >= 256)
					{
						if (!shading.Extend[1])
							continue;

						index = 255;
					}

					// Copies the four-byte table entry into row y at byte offset x * 4.
					// Buffer.BlockCopy counts offsets in bytes, so the same call serves the int
					// rows.
					Buffer.BlockCopy(indexedColors, index * 4, tmpBuffer[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// [Type2] Axial shading.
		/// </summary>
		internal static void FormatGroup(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			// Same axial computation as the int overload; the only difference is the R, G, B, A
			// byte order of the table.
			PdfCosArray cCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (cCoords == null || cCoords.Length < 4)
				return;

			double d0 = cCoords.GetElementAsNumber(0);
			double d1 = cCoords.GetElementAsNumber(1);
			double d2 = cCoords.GetElementAsNumber(2);
			double d3 = cCoords.GetElementAsNumber(3);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray cDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (cDomain != null && cDomain.Length > 1)
			{
				t0 = cDomain.GetElementAsNumber(0);
				t1 = cDomain.GetElementAsNumber(1);
			}

			int n1 = surface.Width;
			int n2 = surface.Height;

			double d00 = d2 - d0;
			double d01 = d3 - d1;
			double d02 = d00 * d00 + d01 * d01;

			PdfMatrix matrix1 = new PdfMatrix(matrix);
			matrix1.Invert();

			// Byte surfaces store R, G, B, A in that order, so the table is laid out the same way
			// and copied as is.
			int R = 0, G = 1, B = 2, A = 3;
			byte[][] tmpBuffer = surface.Bitmap;

			double[] t = new double[1];
			double[] comps;

			byte[] indexedColors = new byte[256 * 4];
			byte[] pix = new byte[3];

			for (int i = 0; i < 256; i++)
			{
				t[0] = (t1 - t0) * i / 256d + t0;
				comps = shading.CalculateColor(t);

				shading.ColorSpace.ConvertToRgb(comps, 0, pix, 0, renderingIntent);

				indexedColors[4 * i + A] = (byte)alpha;
				indexedColors[4 * i + R] = pix[0];
				indexedColors[4 * i + G] = pix[1];
				indexedColors[4 * i + B] = pix[2];
			}

			for (int y = 0; y < n2; y++)
			{
				for (int x = 0; x < n1; x++)
				{
					double px = x;
					double py = y;
					matrix1.TransformPoint(ref px, ref py);

					// The index depends only on the pixel's position along the axis, so every
					// point on a line perpendicular to the axis gets the same entry.
					int index = (int)(((px - d0) * d00 + (py - d1) * d01) / d02 * 255);

					if (index < 0)
					{
						if (!shading.Extend[0])
							continue;

						index = 0;
					}
					else if (index >= 256)
					{
						if (!shading.Extend[1])
							continue;

						index = 255;
					}

					Buffer.BlockCopy(indexedColors, index * 4, tmpBuffer[y], x * 4, 4);
				}
			}
		}
		#endregion

		#region Device independent methods (Radial)

		/// <summary>
		/// [Type3] Radial shading.
		/// </summary>
		internal static void ViewForm(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			// Coords holds two circles: centre (d0, d1) with radius d2, and centre (d3, d4) with
			// radius d5. Each pixel is matched to a parameter s at which the linearly interpolated
			// circle passes through it.
			PdfCosArray cCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (cCoords == null || cCoords.Length < 6)
				return;

			double d0 = cCoords.GetElementAsNumber(0);
			double d1 = cCoords.GetElementAsNumber(1);
			double d2 = cCoords.GetElementAsNumber(2);
			double d3 = cCoords.GetElementAsNumber(3);
			double d4 = cCoords.GetElementAsNumber(4);
			double d5 = cCoords.GetElementAsNumber(5);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray cDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (cDomain != null)
			{
				if (cDomain.Length > 1)
				{
					t0 = cDomain.GetElementAsNumber(0);
					t1 = cDomain.GetElementAsNumber(1);
				}
			}

			// d6 is the quadratic coefficient a = |c1 - c0|^2 - (r1 - r0)^2 in the equation |p -
			// c(s)|^2 = r(s)^2 solved per pixel; when it is zero the equation is linear.
			double d6 = ((d0 - d3) * (d0 - d3)) + ((d1 - d4) * (d1 - d4)) - ((d2 - d5) * (d2 - d5));

			int n1 = surface.Width;
			int n2 = surface.Height;

			PdfMatrix matrix1 = new PdfMatrix(matrix);
			matrix1.Invert();

			// Radial case
			bool flag1 = false;

			// flag1 is set when the start circle is larger and the distance between the centres,
			// truncated to int, is below the radius difference, so the end circle lies inside the
			// start circle. It decides below which of the two roots is used.
			if (d2 > d5)
			{
				int distance = (int)Math.Sqrt(((d0 - d3) * (d0 - d3)) + ((d1 - d4) * (d1 - d4)));
				if (distance < d2 - d5)
					flag1 = true;
			}

			int A = 3, R = 2, G = 1, B = 0;
			int[][] tmpBuffer = surface.Bitmap;

			double[] t = new double[1];
			double[] comps;

			byte[] indexedColors = new byte[256 * 4];
			byte[] pix = new byte[3];

			// Same 256-entry table as the axial shading; pixels index it by the circle parameter s
			// scaled to 0..255.
			for (int i = 0; i < 256; i++)
			{
				t[0] = (t1 - t0) * i / 256d + t0;
				comps = shading.CalculateColor(t);

				shading.ColorSpace.ConvertToRgb(comps, 0, pix, 0, renderingIntent);

				indexedColors[4 * i + A] = (byte)alpha;
				indexedColors[4 * i + R] = pix[0];
				indexedColors[4 * i + G] = pix[1];
				indexedColors[4 * i + B] = pix[2];
			}

			for (int y = 0; y < n2; y++)
			{
				for (int x = 0; x < n1; x++)
				{
					double px = x;
					double py = y;
					matrix1.TransformPoint(ref px, ref py);

					int index;

					// d00 is b = -2((p - c0)·(c1 - c0) + r0(r1 - r0)) and d01 is c = |p - c0|^2 -
					// r0^2, the remaining coefficients for this pixel p.
					double d00 = -2 * (((px - d0) * (d3 - d0)) + ((py - d1) * (d4 - d1)) + (d2 * (d5 - d2)));
					double d01 = ((px - d0) * (px - d0)) + ((py - d1) * (py - d1)) - (d2 * d2);

					double d02;
					// With a = 0, s = -c / b. Example: circles centred at (0,0) with radius 0 and
					// at (10,0) with radius 10 give a = 100 - 100 = 0; for p = (5,0), b = -100 and
					// c = 25, so s = 0.25, the circle of centre (2.5,0) and radius 2.5.
					if (d6 == 0)
					{
						d02 = -d01 / d00;
					}
					else
					{
						double d03 = (d00 * d00) - 4 * d6 * d01;

						// A negative discriminant means no circle of the family passes through
						// this pixel, so it is left unpainted.
						if (d03 < 0)
							continue;

						double d04 = Math.Sqrt(d03);
						double d05, d06;

						// Dividing by 2a flips the order of the roots when a is negative, so these
						// branches keep d05 as the smaller root and d06 as the larger.
						if (d6 > 0)
						{
							d05 = (-d00 - d04) / (2 * d6);
							d06 = (-d00 + d04) / (2 * d6);
						}
						else
						{
							d06 = (-d00 - d04) / (2 * d6);
							d05 = (-d00 + d04) / (2 * d6);
						}

						// When the end circle sits inside the start circle, the smaller root is
						// taken unless it is negative and Extend[0] is off. Otherwise the larger
						// root is taken unless it is past 1 and Extend[1] is off.
						if (flag1)
						{
							if (d05 >= 0 || shading.Extend[0])
								d02 = d05;
							else
								d02 = d06;
						}
						else
						{
							if (d06 <= 1 || shading.Extend[1])
								d02 = d06;
							else
								d02 = d05;
						}

						// Rejects a root whose interpolated radius r0 + s(r1 - r0) would be
						// negative.
						if (d2 + d02 * (d5 - d2) < 0)
							continue;
					}

					// The root s is scaled to 0..255 directly; for example s = 0.25 gives 63.75,
					// truncated to index 63.
					index = (int)(d02 * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
							continue;

						index = 0;
					}

					// Past the end of the range, the last entry is used only when Extend[1] is
					// set.
					if (index >= 256)
					{
						if (!shading.Extend[1])
							continue;

						index = 255;
					}

					Buffer.BlockCopy(indexedColors, index * 4, tmpBuffer[y], x * 4, 4);
				}
			}
		}

		/// <summary>
		/// [Type3] Radial shading.
		/// </summary>
		internal static void ViewForm(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			// Same radial solver as the int overload, writing R, G, B, A bytes into byte rows.
			PdfCosArray cCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (cCoords == null || cCoords.Length < 6)
				return;

			double d0 = cCoords.GetElementAsNumber(0);
			double d1 = cCoords.GetElementAsNumber(1);
			double d2 = cCoords.GetElementAsNumber(2);
			double d3 = cCoords.GetElementAsNumber(3);
			double d4 = cCoords.GetElementAsNumber(4);
			double d5 = cCoords.GetElementAsNumber(5);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray cDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (cDomain != null)
			{
				if (cDomain.Length > 1)
				{
					t0 = cDomain.GetElementAsNumber(0);
					t1 = cDomain.GetElementAsNumber(1);
				}
			}

			double d6 = ((d0 - d3) * (d0 - d3)) + ((d1 - d4) * (d1 - d4)) - ((d2 - d5) * (d2 - d5));

			int n1 = surface.Width;
			int n2 = surface.Height;

			PdfMatrix matrix1 = new PdfMatrix(matrix);
			matrix1.Invert();

			// Radial case
			bool flag1 = false;

			// Same containment test as the int overload, written as one condition; && keeps the
			// square root from running when the start circle is not the larger one.
			if ((d2 > d5 && (int)Math.Sqrt(((d0 - d3) * (d0 - d3)) + ((d1 - d4) * (d1 - d4))) < d2 - d5))
				flag1 = true;

			int R = 0, G = 1, B = 2, A = 3;
			byte[][] tmpBuffer = surface.Bitmap;

			double[] t = new double[1];
			double[] comps;

			byte[] indexedColors = new byte[256 * 4];
			byte[] pix = new byte[3];

			for (int i = 0; i < 256; i++)
			{
				t[0] = (t1 - t0) * i / 256d + t0;
				comps = shading.CalculateColor(t);

				shading.ColorSpace.ConvertToRgb(comps, 0, pix, 0, renderingIntent);

				indexedColors[4 * i + A] = (byte)alpha;
				indexedColors[4 * i + R] = pix[0];
				indexedColors[4 * i + G] = pix[1];
				indexedColors[4 * i + B] = pix[2];
			}

			for (int y = 0; y < n2; y++)
			{
				for (int x = 0; x < n1; x++)
				{
					double px = x;
					double py = y;
					matrix1.TransformPoint(ref px, ref py);

					int index;

					double d00 = -2 * (((px - d0) * (d3 - d0)) + ((py - d1) * (d4 - d1)) + (d2 * (d5 - d2)));
					double d01 = ((px - d0) * (px - d0)) + ((py - d1) * (py - d1)) - (d2 * d2);

					double d02;
					if (d6 == 0)
					{
						d02 = -d01 / d00;
					}
					else
					{
						double d03 = (d00 * d00) - 4 * d6 * d01;

						if (d03 < 0)
							continue;

						double d04 = Math.Sqrt(d03);
						double d05, d06;

						if (d6 > 0)
						{
							d05 = (-d00 - d04) / (2 * d6);
							d06 = (-d00 + d04) / (2 * d6);
						}
						else
						{
							d06 = (-d00 - d04) / (2 * d6);
							d05 = (-d00 + d04) / (2 * d6);
						}

						if (flag1)
						{
							if (d05 >= 0 || shading.Extend[0])
								d02 = d05;
							else
								d02 = d06;
						}
						else
						{
							if (d06 <= 1 || shading.Extend[1])
								d02 = d06;
							else
								d02 = d05;
						}

						if (d2 + d02 * (d5 - d2) < 0)
							continue;
					}

					index = (int)(d02 * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
							continue;

						index = 0;
					}

					if (index >= 256)
					{
						if (!shading.Extend[1])
							continue;

						index = 255;
					}

					Buffer.BlockCopy(indexedColors, index * 4, tmpBuffer[y], x * 4, 4);
				}
			}
		}
		#endregion

		#region Device independent methods (Free-form triangle)

		/// <summary>
		/// [Type4] Free-form Gouraud-shaded triangle meshes.
		/// </summary>
		internal static void SearchContext(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			// The converter is loaded from the shading by SaveNode; a false result ends the method
			// with nothing drawn.
			ConnectionConverter shadingStream = new ConnectionConverter();
			if (!shadingStream.SaveNode(shading))
				return;
			// Holds the current triangle; the three placeholder objects are replaced or refilled
			// as vertices arrive.
			ReferenceTree[] referenceTrees = new ReferenceTree[] { new ReferenceTree(), new ReferenceTree(), new ReferenceTree() };

			// Runs until the converter's InsertStream flag turns true, and every pass draws one
			// triangle.
			while (!shadingStream.InsertStream)
			{
				ReferenceTree dstReferenceTree = new ReferenceTree();

				// EnableDevice fills the new vertex and returns its flag, which says how the
				// vertex joins the previous triangle.
				int flag1 = shadingStream.EnableDevice(dstReferenceTree, matrix, renderingIntent);

				// Flag 0 starts a fresh triangle: this vertex and the next two read from the
				// stream become its three corners.
				if (flag1 == 0)
				{
					referenceTrees[0] = dstReferenceTree;
					for (int i = 1; i < 3; i++) shadingStream.EnableDevice(referenceTrees[i], matrix, renderingIntent);
				}
				else
				{
					// Otherwise the new vertex replaces one corner. For a previous triangle (A, B,
					// C) and new vertex D, flag 1 gives (B, C, D) and any other flag gives (A, C,
					// D).
					if (flag1 == 1)
						referenceTrees[0] = referenceTrees[1];

					referenceTrees[1] = referenceTrees[2];
					referenceTrees[2] = dstReferenceTree;
				}

				// Every triangle, fresh or sharing an edge, is drawn right away.
				FillTriangle(surface, alpha, referenceTrees);
			}
		}

		/// <summary>
		/// [Type4] Free-form Gouraud-shaded triangle meshes.
		/// </summary>
		internal static void SearchContext(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			// Same triangle stream handling as the int overload; only the FillTriangle overload
			// differs.
			ConnectionConverter shadingStream = new ConnectionConverter();
			if (!shadingStream.SaveNode(shading))
				return;
			ReferenceTree[] referenceTrees = new ReferenceTree[] { new ReferenceTree(), new ReferenceTree(), new ReferenceTree() };

			while (!shadingStream.InsertStream)
			{
				ReferenceTree dstReferenceTree = new ReferenceTree();

				int flag1 = shadingStream.EnableDevice(dstReferenceTree, matrix, renderingIntent);

				if (flag1 == 0)
				{
					referenceTrees[0] = dstReferenceTree;
					for (int i = 1; i < 3; i++) shadingStream.EnableDevice(referenceTrees[i], matrix, renderingIntent);
				}
				else
				{
					if (flag1 == 1)
						referenceTrees[0] = referenceTrees[1];

					referenceTrees[1] = referenceTrees[2];
					referenceTrees[2] = dstReferenceTree;
				}

				FillTriangle(surface, alpha, referenceTrees);
			}
		}

		#endregion

		#region Device independent methods (Lattice-form triangle)

		/// <summary>
		/// [Type5] Lattice-form Gouraud-shaded triangle meshes.
		/// </summary>
		internal static void Allocate(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			// VerticesPerRow defaults to 0 when absent, so a missing key leads straight to the
			// early return below.
			int i0 = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			// At least two vertices per row are needed to form a quad; the upper bound keeps i0 *
			// 2 from overflowing int.
			if (i0 < 2 || i0 > int.MaxValue / 2)
				return;

			ConnectionConverter shadingStream = new ConnectionConverter();
			if (!shadingStream.SaveNode(shading))
				return;
			// The buffer holds two rows, slots 0..i0-1 and i0..2*i0-1. Only the first row is read
			// now; the main loop fills the other.
			ReferenceTree[] referenceTrees = ReadLatticeVertices(shadingStream, i0 * 2, i0, matrix, renderingIntent);

			if (referenceTrees == null)
				return;

			// num3 says which half holds the older row. It flips after every row, so the two
			// halves take turns being overwritten.
			int num3 = 0;

			while (true)
			{
				// num1 is the start of the older row and num2 the start of the half that gets the
				// new row. With i0 = 3, the first pass reads into slots 3..5 and pairs them with
				// 0..2; the second reads into 0..2 and pairs them with 3..5.
				int num1 = num3 * i0;
				int num2 = (1 - num3) * i0;

				// This is the only way out of the loop: when the next row cannot be read, the
				// method returns.
				if (!shadingStream.AttachResource(referenceTrees, num2, i0, matrix, renderingIntent))
					return;

				ReferenceTree[] referenceTrees2 = new ReferenceTree[3];

				// Each pair of columns j-1 and j forms a quad between the two rows. It is drawn as
				// two triangles that share the edge from older-row vertex j to newer-row vertex
				// j-1.
				for (int j = 1; j < i0; j++)
				{
					referenceTrees2[0] = referenceTrees[num1 + j];
					referenceTrees2[1] = referenceTrees[num2 + j - 1];
					referenceTrees2[2] = referenceTrees[num1 + j - 1];

					FillTriangle(surface, alpha, referenceTrees2);

					// Only the third corner changes, so the second triangle reuses the first two
					// entries of the same array.
					referenceTrees2[2] = referenceTrees[num2 + j];

					FillTriangle(surface, alpha, referenceTrees2);
				}

				num3 = 1 - num3;
			}
		}

		/// <summary>
		/// [Type5] Lattice-form Gouraud-shaded triangle meshes.
		/// </summary>
		internal static void Allocate(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			// Same two-row lattice walk as the int overload, drawing through the byte
			// FillTriangle.
			int i0 = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (i0 < 2 || i0 > int.MaxValue / 2)
				return;

			ConnectionConverter shadingStream = new ConnectionConverter();
			if (!shadingStream.SaveNode(shading))
				return;
			ReferenceTree[] referenceTrees = ReadLatticeVertices(shadingStream, i0 * 2, i0, matrix, renderingIntent);

			if (referenceTrees == null)
				return;

			int num3 = 0;

			while (true)
			{
				int num1 = num3 * i0;
				int num2 = (1 - num3) * i0;

				if (!shadingStream.AttachResource(referenceTrees, num2, i0, matrix, renderingIntent))
					return;

				ReferenceTree[] referenceTrees2 = new ReferenceTree[3];

				for (int j = 1; j < i0; j++)
				{
					referenceTrees2[0] = referenceTrees[num1 + j];
					referenceTrees2[1] = referenceTrees[num2 + j - 1];
					referenceTrees2[2] = referenceTrees[num1 + j - 1];

					FillTriangle(surface, alpha, referenceTrees2);

					referenceTrees2[2] = referenceTrees[num2 + j];

					FillTriangle(surface, alpha, referenceTrees2);
				}

				num3 = 1 - num3;
			}
		}



		/// <summary>
		/// Scan-converts one triangle with Gouraud shading. Each vertex's namesList and nextUri
		/// serve as its device x and y, and nameInstance, lineHeader and outputID as three colour
		/// components in 0..1. These are interpolated first down the edges and then across each
		/// row.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ReferenceTree[] vertices)
		{
			double d1 = vertices[0].nextUri;
			double d2 = vertices[0].nextUri;

			for (int i = 1; i < 3; i++)
			{
				if (d1 > vertices[i].nextUri)
					d1 = vertices[i].nextUri;
				if (d2 < vertices[i].nextUri)
					d2 = vertices[i].nextUri;
			}

			// A triangle whose corners all share one y has no height and no rows to fill.
			if (d1 == d2)
				return;

			// Rows run from the floor of the lowest y to the ceiling of the highest, clamped to
			// the surface; for corners at y = 2.5 and 7.2 the rows are 2 through 8.
			int n1 = (int)Math.Floor(d1);
			int n2 = (int)Math.Ceiling(d2);

			if (n1 < 0)
				n1 = 0;

			int n3 = surface.Width;
			int n4 = surface.Height;

			byte[] pix = new byte[4];

			// Each of the three edges can write one slot: the crossing x goes to list0 and the
			// three interpolated colour values go to list1..list3 for the current row.
			double[] list0 = new double[3];
			double[] list1 = new double[3];
			double[] list2 = new double[3];
			double[] list3 = new double[3];
			int R = 2, G = 1, B = 0, A = 3;
			int[][] tmpBuffer = surface.Bitmap;
			pix[A] = (byte)alpha;

			if (n2 >= n4)
				n2 = n4 - 1;

			for (int y = n1; y <= n2; y++)
			{
				int n5 = 0;
				for (int i = 0; i < 3; i++)
				{
					ReferenceTree src1 = vertices[i];
					ReferenceTree src2 = vertices[(i + 1) % 3];

					// IntersectEdge counts a shared corner on only one of its edges, so a row
					// normally gets two crossings; list0[n5] receives the x when it returns true.
					if (IntersectEdge(y, src1.namesList, src1.nextUri, src2.namesList, src2.nextUri, ref list0[n5]))
					{
						// Each colour component is interpolated along the edge with the same
						// fraction (y - y1) / (y2 - y1) used for x.
						list1[n5] = src1.nameInstance + (src2.nameInstance - src1.nameInstance) * (y - src1.nextUri) / (src2.nextUri - src1.nextUri);
						list2[n5] = src1.lineHeader + (src2.lineHeader - src1.lineHeader) * (y - src1.nextUri) / (src2.nextUri - src1.nextUri);
						list3[n5] = src1.outputID + (src2.outputID - src1.outputID) * (y - src1.nextUri) / (src2.nextUri - src1.nextUri);
						n5++;
					}
				}

				// Rows with any other number of crossings are left unpainted.
				if (n5 == 2)
				{
					int n6;
					int n7;
					int n8;
					int n9;
					// Orders the two crossings: n6 and n7 are the span's outer pixel bounds, and
					// n8 and n9 tell which slot holds the left and right colours.
					if (list0[0] < list0[1])
					{
						n6 = (int)Math.Floor(list0[0]);
						n7 = (int)Math.Ceiling(list0[1]);
						n8 = 0;
						n9 = 1;
					}
					else
					{
						n6 = (int)Math.Floor(list0[1]);
						n7 = (int)Math.Ceiling(list0[0]);
						n8 = 1;
						n9 = 0;
					}

					int n10 = n6;
					int n11 = n7;

					// Clipping to 0..width only narrows the loop; the step below still uses the
					// unclipped span, so the gradient is not stretched.
					if (n10 < 0)
						n10 = 0;

					if (n11 > n3)
						n11 = n3;

					// Per-pixel colour step across the span; for example, left colour 0 and right
					// colour 1 over n6 = 10, n7 = 20 give a step of 0.1.
					double d3 = (list1[n9] - list1[n8]) / (n7 - n6);
					double d4 = (list2[n9] - list2[n8]) / (n7 - n6);
					double d5 = (list3[n9] - list3[n8]) / (n7 - n6);

					// Advances the start value by the clipped-off pixels, so a span starting at x
					// = -5 begins with the colour it would have at x = 0.
					double d6 = list1[n8] + (n10 - n6) * d3;
					double d7 = list2[n8] + (n10 - n6) * d4;
					double d8 = list3[n8] + (n10 - n6) * d5;

					for (int x = n10; x < n11; x++)
					{
						// The step is added before the write, so pixel n10 receives the start
						// value plus one step.
						d6 += d3;
						d7 += d4;
						d8 += d5;

						// Scales 0..1 to a byte with rounding: 0.5 gives 128.0 and so 128.
						pix[R] = (byte)(d6 * 255 + 0.5);
						pix[G] = (byte)(d7 * 255 + 0.5);
						pix[B] = (byte)(d8 * 255 + 0.5);

						// Writes B, G, R, alpha bytes into the int row at byte offset x * 4.
						Buffer.BlockCopy(pix, 0, tmpBuffer[y], x * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Same scan conversion as the int overload; it differs only in writing R, G, B, A bytes
		/// into byte rows.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ReferenceTree[] vertices)
		{
			double d1 = vertices[0].nextUri;
			double d2 = vertices[0].nextUri;

			for (int i = 1; i < 3; i++)
			{
				if (d1 > vertices[i].nextUri)
					d1 = vertices[i].nextUri;
				if (d2 < vertices[i].nextUri)
					d2 = vertices[i].nextUri;
			}

			if (d1 == d2)
				return;

			int n1 = (int)Math.Floor(d1);
			int n2 = (int)Math.Ceiling(d2);

			if (n1 < 0)
				n1 = 0;

			int n3 = surface.Width;
			int n4 = surface.Height;

			byte[] pix = new byte[4];

			double[] list0 = new double[3];
			double[] list1 = new double[3];
			double[] list2 = new double[3];
			double[] list3 = new double[3];

			int R = 0, G = 1, B = 2, A = 3;
			byte[][] tmpBuffer = surface.Bitmap;
			pix[A] = (byte)alpha;

			if (n2 >= n4)
				n2 = n4 - 1;

			for (int y = n1; y <= n2; y++)
			{
				int n5 = 0;
				for (int i = 0; i < 3; i++)
				{
					ReferenceTree src1 = vertices[i];
					ReferenceTree src2 = vertices[(i + 1) % 3];

					if (IntersectEdge(y, src1.namesList, src1.nextUri, src2.namesList, src2.nextUri, ref list0[n5]))
					{
						list1[n5] = src1.nameInstance + (src2.nameInstance - src1.nameInstance) * (y - src1.nextUri) / (src2.nextUri - src1.nextUri);
						list2[n5] = src1.lineHeader + (src2.lineHeader - src1.lineHeader) * (y - src1.nextUri) / (src2.nextUri - src1.nextUri);
						list3[n5] = src1.outputID + (src2.outputID - src1.outputID) * (y - src1.nextUri) / (src2.nextUri - src1.nextUri);
						n5++;
					}
				}

				if (n5 == 2)
				{
					int n6;
					int n7;
					int n8;
					int n9;
					if (list0[0] < list0[1])
					{
						n6 = (int)Math.Floor(list0[0]);
						n7 = (int)Math.Ceiling(list0[1]);
						n8 = 0;
						n9 = 1;
					}
					else
					{
						n6 = (int)Math.Floor(list0[1]);
						n7 = (int)Math.Ceiling(list0[0]);
						n8 = 1;
						n9 = 0;
					}

					int n10 = n6;
					int n11 = n7;

					if (n10 < 0)
						n10 = 0;

					if (n11 > n3)
						n11 = n3;

					double d3 = (list1[n9] - list1[n8]) / (n7 - n6);
					double d4 = (list2[n9] - list2[n8]) / (n7 - n6);
					double d5 = (list3[n9] - list3[n8]) / (n7 - n6);

					double d6 = list1[n8] + (n10 - n6) * d3;
					double d7 = list2[n8] + (n10 - n6) * d4;
					double d8 = list3[n8] + (n10 - n6) * d5;

					for (int x = n10; x < n11; x++)
					{
						d6 += d3;
						d7 += d4;
						d8 += d5;

						pix[R] = (byte)(d6 * 255 + 0.5);
						pix[G] = (byte)(d7 * 255 + 0.5);
						pix[B] = (byte)(d8 * 255 + 0.5);

						Buffer.BlockCopy(pix, 0, tmpBuffer[y], x * 4, 4);
					}
				}
			}
		}


		#region Surface version


		/// <summary>
		/// [Type1] Function-based shading.
		/// </summary>
		internal static void JoinIcon(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			// Same function-based mapping as the strip overloads, but for a surface whose flat
			// Bitmap is found by a type test.
			PdfMatrix matrix1 = GetDeviceToShadingMatrix(shading, matrix);
			if (matrix1 == null)
				return;

			PdfCosArray cBbox = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (cBbox.Length < 4)
				return;

			double d2 = cBbox.GetElementAsNumber(0);
			double d3 = cBbox.GetElementAsNumber(1);
			double d4 = cBbox.GetElementAsNumber(2);
			double d5 = cBbox.GetElementAsNumber(3);

			int n1 = surface.Width;
			int n2 = surface.Height;

			double[] t = new double[2];
			double[] comps;

			byte[] pix = new byte[4];
			pix[3] = (byte)alpha;

			// Int surfaces are tested first; the method returns after painting them, so the byte
			// test is not reached.
			PdfIntRenderingSurface tmpList = surface as PdfIntRenderingSurface;
			if(tmpList != null)
			{
				int[] tmpBuffer = tmpList.Bitmap;

				for (int y = 0; y < n2; y++)
				{
					for (int x = 0; x < n1; x++)
					{
						double px = x;
						double py = y;
						matrix1.TransformPoint(ref px, ref py);

						if (!(px < d2 || px > d3 || py < d4 || py > d5))
						{

							t[0] = px;
							t[1] = py;
							comps = shading.CalculateColor(t);

							shading.ColorSpace.ConvertToRgb(comps, 0, pix, 0, renderingIntent);

							// The flat buffer has a row stride equal to the surface width: pixel
							// (x, y) is element y * width + x, so (3, 2) on a width-10 surface is
							// element 23.
							tmpBuffer[y * n1 + x] = (alpha << 24) +
												  (((byte)pix[0]) << 16) +
												  (((byte)pix[1]) << 8) +
												  ((byte)pix[2]);
						}
					}
				}
				return;
			}

			// When the surface is neither of the two types, nothing is painted.
			PdfByteRenderingSurface tmpList2 = surface as PdfByteRenderingSurface;
			if (tmpList2 != null)
			{
				byte[] tmpBuffer = tmpList2.Bitmap;

				for (int y = 0; y < n2; y++)
				{
					for (int x = 0; x < n1; x++)
					{
						double px = x;
						double py = y;
						matrix1.TransformPoint(ref px, ref py);

						if (!(px < d2 || px > d3 || py < d4 || py > d5))
						{
							t[0] = px;
							t[1] = py;
							comps = shading.CalculateColor(t);

							shading.ColorSpace.ConvertToRgb(comps, 0, pix, 0, renderingIntent);
							// The same element index times four gives the byte offset of the
							// pixel's R, G, B, alpha bytes.
							System.Buffer.BlockCopy(pix, 0, tmpBuffer, (y * n1 + x) * 4, 4);
						}
					}
				}
			}
		}

		/// <summary>
		/// [Type2] Axial shading.
		/// </summary>
		internal static void FormatGroup(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			// Axial shading for a whole surface, using the same table and projection as the strip
			// overloads, with the buffer and byte order chosen by the surface's runtime type.
			PdfCosArray cCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (cCoords == null || cCoords.Length < 4)
				return;

			double d0 = cCoords.GetElementAsNumber(0);
			double d1 = cCoords.GetElementAsNumber(1);
			double d2 = cCoords.GetElementAsNumber(2);
			double d3 = cCoords.GetElementAsNumber(3);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray cDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (cDomain != null && cDomain.Length > 1)
			{
				t0 = cDomain.GetElementAsNumber(0);
				t1 = cDomain.GetElementAsNumber(1);
			}

			int n1 = surface.Width;
			int n2 = surface.Height;


			double d00 = d2 - d0;
			double d01 = d3 - d1;
			double d02 = d00 * d00 + d01 * d01;

			PdfMatrix matrix1 = new PdfMatrix(matrix);
			matrix1.Invert();


			// tmpBuffer is typed as Array so one BlockCopy call serves both int[] and byte[]
			// bitmaps; it stays null for any other surface, and then nothing is drawn.
			Array tmpBuffer = null;
			int A = 0, R = 0, G = 0, B = 0;

			PdfIntRenderingSurface tmpList = surface as PdfIntRenderingSurface;
			if (tmpList != null)
			{
				tmpBuffer = tmpList.Bitmap;
				A = 3; R = 2; G = 1; B = 0;
			}
			else
			{
				PdfByteRenderingSurface tmpList2 = surface as PdfByteRenderingSurface;
				if (tmpList2 != null)
				{
					 R = 0; G = 1; B = 2; A = 3;
					tmpBuffer = tmpList2.Bitmap;
				}
			}

			if (tmpBuffer != null)
			{
				double[] t = new double[1];
				double[] comps;

				byte[] indexedColors = new byte[256 * 4];
				byte[] pix = new byte[3];

				for (int i = 0; i < 256; i++)
				{
					t[0] = (t1 - t0) * i / 256d + t0;
					comps = shading.CalculateColor(t);

					shading.ColorSpace.ConvertToRgb(comps, 0, pix, 0, renderingIntent);

					indexedColors[4 * i + A] = (byte)alpha;
					indexedColors[4 * i + R] = pix[0];
					indexedColors[4 * i + G] = pix[1];
					indexedColors[4 * i + B] = pix[2];
				}

				for (int y = 0; y < n2; y++)
				{
					for (int x = 0; x < n1; x++)
					{
						double px = x;
						double py = y;
						matrix1.TransformPoint(ref px, ref py);

						int index = (int)(((px - d0) * d00 + (py - d1) * d01) / d02 * 255);

						if (index < 0)
						{
							if (!shading.Extend[0])
								continue;

							index = 0;
						}
						else if (index >= 256)
						{
							if (!shading.Extend[1])
								continue;

							index = 255;
						}

						// Byte offset into the flat buffer; for an int[] bitmap the same offset
						// lands on element y * n1 + x.
						Buffer.BlockCopy(indexedColors, index * 4, tmpBuffer, (y * n1 + x) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// [Type3] Radial shading.
		/// </summary>
		internal static void ViewForm(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			// Radial shading for a whole surface, solving the same per-pixel quadratic as the
			// strip overloads.
			PdfCosArray cCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (cCoords == null || cCoords.Length < 6)
				return;

			double d0 = cCoords.GetElementAsNumber(0);
			double d1 = cCoords.GetElementAsNumber(1);
			double d2 = cCoords.GetElementAsNumber(2);
			double d3 = cCoords.GetElementAsNumber(3);
			double d4 = cCoords.GetElementAsNumber(4);
			double d5 = cCoords.GetElementAsNumber(5);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray cDomain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (cDomain != null)
			{
				if (cDomain.Length > 1)
				{
					t0 = cDomain.GetElementAsNumber(0);
					t1 = cDomain.GetElementAsNumber(1);
				}
			}

			double d6 = ((d0 - d3) * (d0 - d3)) + ((d1 - d4) * (d1 - d4)) - ((d2 - d5) * (d2 - d5));

			int n1 = surface.Width;
			int n2 = surface.Height;

			PdfMatrix matrix1 = new PdfMatrix(matrix);
			matrix1.Invert();

			// Radial case
			bool flag1 = false;

			if (d2 > d5)
			{
				int distance = (int)Math.Sqrt(((d0 - d3) * (d0 - d3)) + ((d1 - d4) * (d1 - d4)));
				if (distance < d2 - d5)
					flag1 = true;
			}


			// Same type test as the axial surface overload: it picks the flat buffer and the byte
			// positions of B, G, R, A or R, G, B, A.
			Array tmpBuffer = null;
			int A = 0, R = 0, G = 0, B = 0;

			PdfIntRenderingSurface tmpList = surface as PdfIntRenderingSurface;
			if (tmpList != null)
			{
				tmpBuffer = tmpList.Bitmap;
				A = 3; R = 2; G = 1; B = 0;
			}
			else
			{
				PdfByteRenderingSurface tmpList2 = surface as PdfByteRenderingSurface;
				if (tmpList2 != null)
				{
					R = 0; G = 1; B = 2; A = 3;
					tmpBuffer = tmpList2.Bitmap;
				}
			}
			
			if(tmpBuffer != null)
			{

				double[] t = new double[1];
				double[] comps;

				byte[] indexedColors = new byte[256 * 4];
				byte[] pix = new byte[3];

				for (int i = 0; i < 256; i++)
				{
					t[0] = (t1 - t0) * i / 256d + t0;
					comps = shading.CalculateColor(t);

					shading.ColorSpace.ConvertToRgb(comps, 0, pix, 0, renderingIntent);

					indexedColors[4 * i + A] = (byte)alpha;
					indexedColors[4 * i + R] = pix[0];
					indexedColors[4 * i + G] = pix[1];
					indexedColors[4 * i + B] = pix[2];
				}

				for (int y = 0; y < n2; y++)
				{
					for (int x = 0; x < n1; x++)
					{
						double px = x;
						double py = y;
						matrix1.TransformPoint(ref px, ref py);

						int index;
						
						double d00 = -2 * (((px - d0) * (d3 - d0)) + ((py - d1) * (d4 - d1)) + (d2 * (d5 - d2)));
						double d01 = ((px - d0) * (px - d0)) + ((py - d1) * (py - d1)) - (d2 * d2);
						
						double d02;
						if (d6 == 0)
						{
							d02 = -d01 / d00;
						}
						else
						{
							double d03 = (d00 * d00) - 4 * d6 * d01;

							// As in the strip overloads, a negative discriminant leaves the pixel
							// unpainted.
							if (d03 < 0)
								continue;

							double d04 = Math.Sqrt(d03);
							double d05, d06;

							if (d6 > 0)
							{
								d05 = (-d00 - d04) / (2 * d6);
								d06 = (-d00 + d04) / (2 * d6);
							}
							else
							{
								d06 = (-d00 - d04) / (2 * d6);
								d05 = (-d00 + d04) / (2 * d6);
							}

							if (flag1)
							{
								if (d05 >= 0 || shading.Extend[0])
									d02 = d05;
								else
									d02 = d06;
							}
							else
							{
								if (d06 <= 1 || shading.Extend[1])
									d02 = d06;
								else
									d02 = d05;
							}

							if (d2 + d02 * (d5 - d2) < 0)
								continue;
						}

						index = (int)(d02 * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
								continue;

							index = 0;
						}

						if (index >= 256)
						{
							if (!shading.Extend[1])
								continue;

							index = 255;
						}

						// The row stride is the surface width n1, at four bytes per pixel.
						Buffer.BlockCopy(indexedColors, index * 4, tmpBuffer, (y * n1 + x) * 4, 4);
					}
				}
			}

		}
		#endregion

		#region Surface version (Free-form triangle)

		/// <summary>
		/// [Type4] Free-form Gouraud-shaded triangle meshes.
		/// </summary>
		internal static void SearchContext(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			// Same triangle stream handling as the strip overloads, drawing with the flat-buffer
			// FillTriangle.
			ConnectionConverter shadingStream = new ConnectionConverter();
			if (!shadingStream.SaveNode(shading))
				return;
			ReferenceTree[] referenceTrees = new ReferenceTree[] { new ReferenceTree(), new ReferenceTree(), new ReferenceTree() };

			while (!shadingStream.InsertStream)
			{
				ReferenceTree dstReferenceTree = new ReferenceTree();

				int flag1 = shadingStream.EnableDevice(dstReferenceTree, matrix, renderingIntent);

				if (flag1 == 0)
				{
					referenceTrees[0] = dstReferenceTree;
					for (int i = 1; i < 3; i++) shadingStream.EnableDevice(referenceTrees[i], matrix, renderingIntent);
				}
				else
				{
					if (flag1 == 1)
						referenceTrees[0] = referenceTrees[1];

					referenceTrees[1] = referenceTrees[2];
					referenceTrees[2] = dstReferenceTree;
				}

				FillTriangle(surface, alpha, referenceTrees);
			}
		}


		#endregion

		#region Surface version (Lattice-form triangle)

		/// <summary>
		/// [Type5] Lattice-form Gouraud-shaded triangle meshes.
		/// </summary>
		internal static void Allocate(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			// Same two-row lattice walk as the strip overloads, with the same limits on
			// VerticesPerRow.
			int i0 = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (i0 < 2 || i0 > int.MaxValue / 2)
				return;

			ConnectionConverter shadingStream = new ConnectionConverter();
			if (!shadingStream.SaveNode(shading))
				return;
			ReferenceTree[] referenceTrees = ReadLatticeVertices(shadingStream, i0 * 2, i0, matrix, renderingIntent);

			if (referenceTrees == null)
				return;

			int num3 = 0;

			while (true)
			{
				int num1 = num3 * i0;
				int num2 = (1 - num3) * i0;

				if (!shadingStream.AttachResource(referenceTrees, num2, i0, matrix, renderingIntent))
					return;

				ReferenceTree[] referenceTrees2 = new ReferenceTree[3];

				for (int j = 1; j < i0; j++)
				{
					referenceTrees2[0] = referenceTrees[num1 + j];
					referenceTrees2[1] = referenceTrees[num2 + j - 1];
					referenceTrees2[2] = referenceTrees[num1 + j - 1];

					FillTriangle(surface, alpha, referenceTrees2);

					referenceTrees2[2] = referenceTrees[num2 + j];

					FillTriangle(surface, alpha, referenceTrees2);
				}

				num3 = 1 - num3;
			}
		}


		/// <summary>
		/// Flat-buffer version of the triangle scan conversion; the buffer and byte order come from
		/// the surface's runtime type.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, ReferenceTree[] vertices)
		{
			double d1 = vertices[0].nextUri;
			double d2 = vertices[0].nextUri;

			for (int i = 1; i < 3; i++)
			{
				if (d1 > vertices[i].nextUri)
					d1 = vertices[i].nextUri;
				if (d2 < vertices[i].nextUri)
					d2 = vertices[i].nextUri;
			}

			if (d1 == d2)
				return;

			int n1 = (int)Math.Floor(d1);
			int n2 = (int)Math.Ceiling(d2);

			if (n1 < 0)
				n1 = 0;

			int n3 = surface.Width;
			int n4 = surface.Height;

			byte[] pix = new byte[4];

			double[] list0 = new double[3];
			double[] list1 = new double[3];
			double[] list2 = new double[3];
			double[] list3 = new double[3];

			Array tmpBuffer = null;
			int R = 0, G = 0, B = 0, A = 0;

			PdfIntRenderingSurface tmpList = surface as PdfIntRenderingSurface;
			if(tmpList != null)
			{
				tmpBuffer = tmpList.Bitmap;
				A = 3; R = 2; G = 1; B = 0;
			}
			else
			{
				PdfByteRenderingSurface tmpList2 = surface as PdfByteRenderingSurface;
				if(tmpList2 != null)
				{
					 R = 0; G = 1; B = 2; A = 3;
					tmpBuffer = tmpList2.Bitmap;
				}
			}

			// A is set by the type test above before alpha goes into pix, so alpha lands in byte 3
			// for both surface kinds.
			pix[A] = (byte)alpha;

			if (n2 >= n4)
				n2 = n4 - 1;

			for (int y = n1; y <= n2; y++)
			{
				int n5 = 0;
				for (int i = 0; i < 3; i++)
				{
					ReferenceTree src1 = vertices[i];
					ReferenceTree src2 = vertices[(i + 1) % 3];

					if (IntersectEdge(y, src1.namesList, src1.nextUri, src2.namesList, src2.nextUri, ref list0[n5]))
					{
						list1[n5] = src1.nameInstance + (src2.nameInstance - src1.nameInstance) * (y - src1.nextUri) / (src2.nextUri - src1.nextUri);
						list2[n5] = src1.lineHeader + (src2.lineHeader - src1.lineHeader) * (y - src1.nextUri) / (src2.nextUri - src1.nextUri);
						list3[n5] = src1.outputID + (src2.outputID - src1.outputID) * (y - src1.nextUri) / (src2.nextUri - src1.nextUri);
						n5++;
					}
				}

				if (n5 == 2)
				{
					int n6;
					int n7;
					int n8;
					int n9;
					if (list0[0] < list0[1])
					{
						n6 = (int)Math.Floor(list0[0]);
						n7 = (int)Math.Ceiling(list0[1]);
						n8 = 0;
						n9 = 1;
					}
					else
					{
						n6 = (int)Math.Floor(list0[1]);
						n7 = (int)Math.Ceiling(list0[0]);
						n8 = 1;
						n9 = 0;
					}

					int n10 = n6;
					int n11 = n7;

					if (n10 < 0)
						n10 = 0;

					if (n11 > n3)
						n11 = n3;

					double d3 = (list1[n9] - list1[n8]) / (n7 - n6);
					double d4 = (list2[n9] - list2[n8]) / (n7 - n6);
					double d5 = (list3[n9] - list3[n8]) / (n7 - n6);

					double d6 = list1[n8] + (n10 - n6) * d3;
					double d7 = list2[n8] + (n10 - n6) * d4;
					double d8 = list3[n8] + (n10 - n6) * d5;

					for (int x = n10; x < n11; x++)
					{
						d6 += d3;
						d7 += d4;
						d8 += d5;

						pix[R] = (byte)(d6 * 255 + 0.5);
						pix[G] = (byte)(d7 * 255 + 0.5);
						pix[B] = (byte)(d8 * 255 + 0.5);

						// Pixel (x, y) starts at byte (y * width + x) * 4 of the flat buffer.
						Buffer.BlockCopy(pix, 0, tmpBuffer,(y * n3 + x) * 4, 4);
					}
				}
			}
		}
		#endregion

		#endregion

		#endregion
	}
}
