/*
 * Rasterizes shading dictionaries straight into pixel buffers, with each kind of fill written
 * three times: for strip surfaces whose rows are int arrays, for strip surfaces whose rows are
 * byte arrays, and for surfaces whose bitmap is one flat array indexed by j * width + i. Every
 * fill walks device pixels and maps each one back through an inverted transform into shading
 * space. It then writes a 4-byte colour, either as an ARGB-packed int or as R, G, B and alpha
 * bytes. The colour comes from one of three sources: a per-pixel colour function, a 256-entry
 * colour table indexed by a parameter solved per pixel, or triangles read from a FormList and
 * scan-converted by AttachNetwork with EnablePartition. Nothing is blended: covered pixels are
 * overwritten and all other pixels are left as they were.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.Graphics.Colors;
using MivaFen.Graphics.Colors.ColorSpaces;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	/// <summary>
	/// All members are static and no mutable state lives in the class; each entry point allocates
	/// its own table, scratch arrays and vertex buffers, so calls never share data.
	/// </summary>
	internal class ResourceLayout
	{
		internal const int timerPosition = 256;

		/// <summary>
		/// Builds the single matrix that DetachCondition pushes each device pixel through before
		/// comparing it with Domain: the inverse of the rendering transform combined with the
		/// inverse of the dictionary's Matrix entry.
		/// </summary>
		private static PdfMatrix GenerateWindow (GraphicShading shading, PdfMatrix transform)
		{
			// When Matrix is missing or is not an array, the as cast below yields null and this
			// default-constructed matrix is kept.
			PdfMatrix windowMatrix = new PdfMatrix ();

			PdfCosArray matrixArray = shading.CosShading [PdfNames.Matrix] as PdfCosArray;

			if (matrixArray != null)
				windowMatrix = new PdfMatrix (matrixArray.GetElementAsNumber (0), matrixArray.GetElementAsNumber (1), matrixArray.GetElementAsNumber (2), matrixArray.GetElementAsNumber (3), matrixArray.GetElementAsNumber (4), matrixArray.GetElementAsNumber (5));

			PdfMatrix shadingMatrix = new PdfMatrix (transform);
			shadingMatrix.Invert ();

			PdfMatrix reverseWindowMatrix = new PdfMatrix (windowMatrix);
			reverseWindowMatrix.Invert ();

			// Folding both inverses into one matrix means the pixel loops need only one
			// TransformPoint call per pixel.
			shadingMatrix.Multiply (reverseWindowMatrix, true);

			return shadingMatrix;
		}

		/// <summary>
		/// Tests whether the horizontal scanline at integer row y crosses the edge from (x1, y1) to
		/// (x2, y2); on a crossing it stores the crossing's x in x and returns true. The y range is
		/// half-open, with the lower end included and the upper end excluded, so a vertex where one
		/// edge ends and the next begins is counted by only one of them.
		/// </summary>
		private static bool EnablePartition (int y, double x1, double y1, double x2, double y2, ref double x)
		{
			// Horizontal edges never report a crossing, which also keeps the division below from
			// dividing by zero.
			if (y1 == y2)
				return false;

			if (y1 < y2)
			{
				if (y < y1 || y >= y2)
					return false;
			} else
			{
				if (y < y2 || y >= y1)
					return false;
			}

			// Linear interpolation along the edge. For example, the edge (0, 0) to (10, 20) at y =
			// 5 gives x = 0 + 10 * 5 / 20 = 2.5.
			x = x1 + (x2 - x1) * (y - y1) / (y2 - y1);

			return true;
		}

		/// <summary>
		/// Fills an int-row strip surface by evaluating the shading's colour function at every
		/// pixel whose mapped position falls inside Domain. Each covered pixel costs one
		/// CalculateColor and one ConvertToRgb call, unlike the table-driven fills further down.
		/// </summary>
		internal static void DetachCondition (GraphicShading shading, PdfStripRenderingSurface < int > surface, PdfMatrix transform, int alpha, int intent)
		{
			PdfMatrix windowMatrix = GenerateWindow (shading, transform);

			if (windowMatrix == null)
				return;

			// Without a Domain array the unit square, 0..1 on both axes, is used. A Domain that is
			// present but holds fewer than four numbers stops the fill.
			PdfCosArray domain = shading.CosShading [PdfNames.Domain] as PdfCosArray ?? new PdfCosArray (0, 1, 0, 1);

			if (domain.Length < 4)
				return;

			double domainMinX = domain.GetElementAsNumber (0);
			double domainMaxX = domain.GetElementAsNumber (1);
			double domainMinY = domain.GetElementAsNumber (2);
			double domainMaxY = domain.GetElementAsNumber (3);

			int width = surface.Width;
			int height = surface.Height;

			// A single 2-number input array is reused for every pixel rather than allocated per
			// pixel.
			var position = new double [2];
			double[] componentValues;
			// Here only the first three bytes are read when packing below; the alpha is packed
			// from the parameter itself.
			byte[] rgb = new byte[4];
			rgb [3] = (byte)alpha;
			int[][] bitmap = surface.Bitmap;

			for (int j = 0; j < height; j++)
			{
				for (int i = 0; i < width; i++)
				{
					// Pixels are sampled at their integer corner (i, j), not at their centre.
					double x = i;
					double y = j;
					windowMatrix.TransformPoint (ref x, ref y);

					// The Domain bounds are inclusive; positions outside them leave the pixel
					// untouched.
					if (x < domainMinX || x > domainMaxX || y < domainMinY || y > domainMaxY)
						continue;

					position [0] = x;
					position [1] = y;
					componentValues = shading.CalculateColor (position);
					shading.ColorSpace.ConvertToRgb (componentValues, 0, rgb, 0, intent);

					// Packs as 0xAARRGGBB. Alpha 255 with RGB (16, 32, 48) gives 0xFF102030; any
					// alpha above 127 makes the int negative, and the bit pattern is unchanged.
					bitmap [j] [i] = (alpha << 24) + (rgb [0] << 16) + (rgb [1] << 8) + (rgb [2]);
				}
			}
		}


		/// <summary>
		/// The same per-pixel evaluation as the int-row version, but each row is a byte array with
		/// four bytes per pixel in R, G, B, alpha order.
		/// </summary>
		internal static void DetachCondition(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int intent)
		{
			PdfMatrix windowMatrix = GenerateWindow(shading, transform);

			if (windowMatrix == null)
				return;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
				return;

			double domainMinX = domain.GetElementAsNumber(0);
			double domainMaxX = domain.GetElementAsNumber(1);
			double domainMinY = domain.GetElementAsNumber(2);
			double domainMaxY = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			var position = new double[2];
			double[] componentValues;
			byte[] rgb = new byte[4];
			// The alpha byte at index 3 is written only once. Every copy below carries it next to
			// the three bytes the converter writes from offset 0, provided the converter writes no
			// further than that.
			rgb[3] = (byte)alpha;
			byte[][] bitmap = surface.Bitmap;

			for (int j = 0; j < height; j++)
			{
				for (int i = 0; i < width; i++)
				{
					double x = i;
					double y = j;
					windowMatrix.TransformPoint(ref x, ref y);

					if (x < domainMinX || x > domainMaxX || y < domainMinY || y > domainMaxY)
						continue;

					position[0] = x;
					position[1] = y;
					componentValues = shading.CalculateColor(position);
					shading.ColorSpace.ConvertToRgb(componentValues, 0, rgb, 0, intent);

					// Byte offset i * 4 is the start of pixel i, and all four bytes move in one
					// call.
					System.Buffer.BlockCopy(rgb, 0, bitmap[j], i * 4, 4);
				}
			}
		}

		/// <summary>
		/// Fills an int-row strip surface with a colour that varies along the line from (x0, y0) to
		/// (x1, y1) in Coords. Colours for 256 evenly spaced parameter values across Domain are
		/// computed once. After that, each pixel only projects onto the line and copies one table
		/// entry.
		/// </summary>
		internal static void BuildCommand(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int intent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			// With no Coords array, or one with fewer than four numbers, nothing is drawn.
			if (coords == null || coords.Length < 4)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			double t0 = 0;
			double t1 = 1;

			// Domain defaults to 0..1. Only its first two numbers are read, and an array with
			// fewer than two keeps the defaults.
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}

			int width = surface.Width;
			int height = surface.Height;

			double xx = x1 - x0;
			double yy = y1 - y0;
			// Dividing the dot product by the squared length makes the start point project to 0
			// and the end point to 1.
			double lenSquared = xx * xx + yy * yy;

			// The projection works in the space of Coords, so pixels are first pulled back through
			// the inverted transform.
			PdfMatrix inverseShading = new PdfMatrix(transform);
			inverseShading.Invert();

			int[][] bitmap = surface.Bitmap;

			// Each table entry is laid out in memory as B, G, R, A. Copied into an int on a
			// little-endian machine, this reads as 0xAARRGGBB, the same packing DetachCondition
			// builds with shifts.
			int rgbaBI = 3;
			int rgbaR = 2;
			int rgbaG = 1;
			int rgbaB = 0;

			var t = new double[1];
			double[] componentValues;

			byte[] pixelTable = new byte[1024]; // 256 x RGBA

			byte[] rgb = new byte[3];

			for (int i = 0; i < 256; i++)
			{
				// Entry i holds the colour at t0 + (t1 - t0) * i / 256. With Domain 0..1, entry 0
				// is t = 0 and entry 255 is t ≈ 0.996.
				t[0] = (t1 - t0) * i / 256 + t0;

				componentValues = shading.CalculateColor(t);
				shading.ColorSpace.ConvertToRgb(componentValues, 0, rgb, 0, intent);

				pixelTable[4 * i + rgbaBI] = (byte)alpha;
				pixelTable[4 * i + rgbaR] = rgb[0];
				pixelTable[4 * i + rgbaG] = rgb[1];
				pixelTable[4 * i + rgbaB] = rgb[2];
			}

			for (int j = 0; j < height; j++)
			{
				for (int i = 0; i < width; i++)
				{
					double x = i;
					double y = j;
					inverseShading.TransformPoint(ref x, ref y);

					// Worked example: with Coords (0, 0, 100, 0), a pixel mapping to (25, 7) gives
					// tt = 25 * 100 / 10000 = 0.25. The perpendicular offset of 7 has no effect.
					double tt = ((x - x0) * xx + (y - y0) * yy) / lenSquared;

					// Scaling by 255 and truncating toward zero picks the entry: tt = 0.25 gives
					// it = 63. Because of the truncation, tt just below zero (down to about
					// -1/255) still gives 0 and is drawn even without extension, and it reaches
					// 256 only once tt is at least 256/255.
					int it = (int)(tt * 255);

					// Before the start of the line, Extend[0] decides between reusing the first
					// entry and leaving the pixel untouched. Past the end, Extend[1] makes the
					// same choice with the last entry.
					if (it < 0)
					{
						if (shading.Extend[0])
							it = 0;
						else continue;
					}
					else if (it >= 256)
					{
						if (shading.Extend[1])
							it = 255;
						else continue;
					}

					// Copies four bytes to byte offset i * 4, which is int element i of row j.
					System.Buffer.BlockCopy(pixelTable, it * 4, bitmap[j], i * 4, 4);
				}
			}
		}

		/// <summary>
		/// The same table-driven line fill as the int-row version; only the byte order inside the
		/// table entries differs.
		/// </summary>
		internal static void BuildCommand(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int intent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 4)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}

			int width = surface.Width;
			int height = surface.Height;

			double xx = x1 - x0;
			double yy = y1 - y0;
			double lenSquared = xx * xx + yy * yy;

			PdfMatrix inverseShading = new PdfMatrix(transform);
			inverseShading.Invert();

			// Entries are laid out R, G, B, A here, matching rows that hold four bytes per pixel.
			int rgbaR = 0;
			int rgbaG = 1;
			int rgbaB = 2;
			int rgbaBI = 3;

			byte[][] bitmap = surface.Bitmap;

			var t = new double[1];
			double[] componentValues;

			byte[] pixelTable = new byte[1024]; // 256 x RGBA

			byte[] rgb = new byte[3];

			for (int i = 0; i < 256; i++)
			{
				t[0] = (t1 - t0) * i / 256 + t0;

				componentValues = shading.CalculateColor(t);
				shading.ColorSpace.ConvertToRgb(componentValues, 0, rgb, 0, intent);

				pixelTable[4 * i + rgbaBI] = (byte)alpha;
				pixelTable[4 * i + rgbaR] = rgb[0];
				pixelTable[4 * i + rgbaG] = rgb[1];
				pixelTable[4 * i + rgbaB] = rgb[2];
			}

			for (int j = 0; j < height; j++)
			{
				for (int i = 0; i < width; i++)
				{
					double x = i;
					double y = j;
					inverseShading.TransformPoint(ref x, ref y);

					// Worked example: with Coords (0, 0, 0, 200), a pixel mapping to (40, 150)
					// gives tt = 150 * 200 / 40000 = 0.75, so it = 191.
					double tt = ((x - x0) * xx + (y - y0) * yy) / lenSquared;

					int it = (int)(tt * 255);

					if (it < 0)
					{
						if (shading.Extend[0])
							it = 0;
						else continue;
					}
					else if (it >= 256)
					{
						if (shading.Extend[1])
							it = 255;
						else continue;
					}

					// Offset i * 4 is the first byte of pixel i in row j.
					System.Buffer.BlockCopy(pixelTable, it * 4, bitmap[j], i * 4, 4);
				}
			}
		}

		/// <summary>
		/// Fills with the colour of a family of circles. The centre moves from (x0, y0) to (x1, y1)
		/// and the radius from r0 to r1 as the parameter runs from 0 to 1. For each pixel the code
		/// solves for the parameter of a circle passing through it, then looks that up in a
		/// 256-entry table built the same way as BuildCommand's.
		/// </summary>
		internal static void ResolveProject(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int intent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			// Six numbers are read in the order x0, y0, r0, x1, y1, r1; with fewer, nothing is
			// drawn.
			if (coords == null || coords.Length < 6)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}

			// A is the t² coefficient of |p - c(t)|² = r(t)², where c(t) = c0 + t(c1 - c0) and
			// r(t) = r0 + t(r1 - r0). It depends only on Coords, so it is computed once. B and C
			// below are the pixel-dependent coefficients of the same equation.
			double A = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverseShading = new PdfMatrix (transform);
			inverseShading.Invert ();

			// resolveMode is set only when the radius shrinks and the centre distance is less than
			// r0 - r1, which means the end circle lies inside the start circle. The distance is
			// truncated to an int first, so 4.9 counts as 4.
			bool resolveMode = false;

			if (r0 > r1)
			{
				int d = (int)Math.Sqrt ((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

				if (d < r0 - r1)
					resolveMode = true;
			}

			int rgbaR;
			int rgbaG;
			int rgbaB;
			int rgbaBI;

			// B, G, R, A entry layout, as in the int-row line fill.
			rgbaR = 2;
			rgbaG = 1;
			rgbaB = 0;
			rgbaBI = 3;
			int[][] bitmap = surface.Bitmap;

			var t = new double[1];
			double[] componentValues;

			byte[] pixelTable = new byte[1024]; // 256 x RGBA

			byte[] rgb = new byte[3];

			for (int i = 0; i < 256; i++)
			{
				t[0] = (t1 - t0) * i / 256 + t0;

				componentValues = shading.CalculateColor (t);
				shading.ColorSpace.ConvertToRgb (componentValues, 0, rgb, 0, intent);

				pixelTable [4 * i + rgbaBI] = (byte)alpha;
				pixelTable [4 * i + rgbaR] = rgb [0];
				pixelTable [4 * i + rgbaG] = rgb [1];
				pixelTable [4 * i + rgbaB] = rgb [2];
			}

			for (int j = 0; j < height; j++)
			{
				for (int i = 0; i < width; i++)
				{
					double x = i;
					double y = j;
					inverseShading.TransformPoint (ref x, ref y);

					double B = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double C = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

					double tt;

					// A is zero when the centre distance equals |r1 - r0|. The equation is then
					// linear, and its single root -C / B is used directly, skipping the root
					// choice and the negative-radius check below.
					if (A == 0)
						tt = -C / B;
					else
					{
						double disc = B * B - 4 * A * C;

						// A negative discriminant means no circle of the family passes through the
						// pixel, so the pixel stays untouched.
						if (disc < 0)
							continue;

						disc = Math.Sqrt (disc);

						double t1t;
						double t2t;

						// Dividing by a negative A reverses the order of the roots, so both
						// branches leave t1t as the smaller root and t2t as the larger.
						if (A > 0)
						{
							t1t = (-B - disc) / (2 * A);
							t2t = (-B + disc) / (2 * A);
						} else
						{
							t2t = (-B - disc) / (2 * A);
							t1t = (-B + disc) / (2 * A);
						}

						// Outside resolveMode, the larger root is taken unless it lies past 1
						// without Extend[1]. In resolveMode, the smaller root is taken unless it
						// lies below 0 without Extend[0]. In each case the other root is the
						// fallback.
						if (!resolveMode)
						{
							if (t2t <= 1 || shading.Extend[1])
								tt = t2t;
							else
								tt = t1t;
						} else
						{
							if (t1t >= 0 || shading.Extend[0])
								tt = t1t;
							else
								tt = t2t;
						}

						// A root whose interpolated radius is negative is rejected and the pixel
						// stays untouched.
						if (r0 + tt * (r1 - r0) < 0)
							continue;				
					}

					// Example: Coords (50, 50, 0, 50, 50, 10) with a pixel mapping to (55, 50)
					// gives A = -100, B = 0 and C = 25. The discriminant's root is 100, so t2t =
					// 0.5 and t1t = -0.5. The larger root 0.5 is at most 1, giving radius 5 and it
					// = 127.
					int it = (int)(tt * 255);

					// These two range checks are separate ifs rather than else-if, which gives the
					// same result since no value is both below 0 and at least 256.
					if (it < 0)
					{
						if (shading.Extend[0])
							it = 0;
						else continue;
					}

					if (it >= 256)
					{
						if (shading.Extend[1])
							it = 255;
						else continue;
					}

					System.Buffer.BlockCopy (pixelTable, it * 4, bitmap [j], i * 4, 4);
				}
			}
		}

		/// <summary>
		/// The same circle solve as the int-row version, writing R, G, B, A bytes per pixel.
		/// </summary>
		internal static void ResolveProject(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int intent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 6)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}

			double A = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverseShading = new PdfMatrix(transform);
			inverseShading.Invert();

			bool resolveMode = false;

			if (r0 > r1)
			{
				int d = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

				if (d < r0 - r1)
					resolveMode = true;
			}

			int rgbaR;
			int rgbaG;
			int rgbaB;
			int rgbaBI;

			// R, G, B, A entry order, to match rows that hold four bytes per pixel.
			rgbaR = 0;
			rgbaG = 1;
			rgbaB = 2;
			rgbaBI = 3;
			byte[][] bitmap = surface.Bitmap;

			var t = new double[1];
			double[] componentValues;

			byte[] pixelTable = new byte[1024]; // 256 x RGBA

			byte[] rgb = new byte[3];

			for (int i = 0; i < 256; i++)
			{
				t[0] = (t1 - t0) * i / 256 + t0;

				componentValues = shading.CalculateColor(t);
				shading.ColorSpace.ConvertToRgb(componentValues, 0, rgb, 0, intent);

				pixelTable[4 * i + rgbaBI] = (byte)alpha;
				pixelTable[4 * i + rgbaR] = rgb[0];
				pixelTable[4 * i + rgbaG] = rgb[1];
				pixelTable[4 * i + rgbaB] = rgb[2];
			}

			for (int j = 0; j < height; j++)
			{
				for (int i = 0; i < width; i++)
				{
					double x = i;
					double y = j;
					inverseShading.TransformPoint(ref x, ref y);

					double B = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double C = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

					double tt;

					if (A == 0)
						tt = -C / B;
					else
					{
						double disc = B * B - 4 * A * C;

						if (disc < 0)
							continue;

						disc = Math.Sqrt(disc);

						double t1t;
						double t2t;

						if (A > 0)
						{
							t1t = (-B - disc) / (2 * A);
							t2t = (-B + disc) / (2 * A);
						}
						else
						{
							t2t = (-B - disc) / (2 * A);
							t1t = (-B + disc) / (2 * A);
						}

						// Example of resolveMode: Coords (0, 0, 10, 0, 0, 2) and a pixel at (6, 0)
						// give A = -64, B = 160, C = -64 and a discriminant root of 96. That makes
						// t1t = 0.5 and t2t = 2; t1t is chosen, and the radius 10 - 0.5 * 8 = 6
						// matches the pixel's distance.
						if (!resolveMode)
						{
							if (t2t <= 1 || shading.Extend[1])
								tt = t2t;
							else
								tt = t1t;
						}
						else
						{
							if (t1t >= 0 || shading.Extend[0])
								tt = t1t;
							else
								tt = t2t;
						}

						if (r0 + tt * (r1 - r0) < 0)
							continue;
					}

					int it = (int)(tt * 255);

					if (it < 0)
					{
						if (shading.Extend[0])
							it = 0;
						else continue;
					}

					if (it >= 256)
					{
						if (shading.Extend[1])
							it = 255;
						else continue;
					}

					// Offset i * 4 is the first byte of pixel i in row j.
					System.Buffer.BlockCopy(pixelTable, it * 4, bitmap[j], i * 4, 4);
				}
			}
		}

		/// <summary>
		/// Draws a stream of triangles read vertex by vertex from a FormList. DeployPage must
		/// succeed before any vertex is read. The loop then runs until GenerateSolution reports
		/// true, drawing one triangle per pass.
		/// </summary>
		internal static void RebuildForm(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int intent)
		{
			FormList formList = new FormList();

			if (!formList.DeployPage(shading))
				return;

			// The three placeholder vertices mean the shifting branches below always find an
			// object in every slot, even when the first value returned is not 0.
			WindowManager[] windowCollection = new WindowManager[] { new WindowManager(), new WindowManager(), new WindowManager() };

			while (!formList.GenerateSolution)
			{
				WindowManager window = new WindowManager();
				// The returned int decides how the new vertex joins the triangle. A 0 makes it
				// slot 0 and reads two more vertices straight into slots 1 and 2, ignoring their
				// return values. A 1 keeps the old slots 1 and 2, and any other value keeps slot 0
				// and the old slot 2. For example, after (a, b, c) a new vertex d with 1 gives (b,
				// c, d), and with 2 gives (a, c, d).
				int rebuildMode = formList.PrintPage(window, transform, intent);

				if (rebuildMode == 0)
				{
					windowCollection[0] = window;

					for (int i = 1; i < 3; i++)
						formList.PrintPage(windowCollection[i], transform, intent);
				}
				else
				{
					if (rebuildMode == 1)
						windowCollection[0] = windowCollection[1];

					windowCollection[1] = windowCollection[2];
					windowCollection[2] = window;
				}

				// AttachNetwork runs after every branch, so each pass draws exactly one triangle.
				AttachNetwork(surface, alpha, windowCollection);
			}
		}

		/// <summary>
		/// The same triangle-stream loop as the int-row version; only the AttachNetwork overload it
		/// reaches differs.
		/// </summary>
		internal static void RebuildForm(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int intent)
		{
			FormList formList = new FormList();

			if (!formList.DeployPage(shading))
				return;

			WindowManager[] windowCollection = new WindowManager[] { new WindowManager(), new WindowManager(), new WindowManager() };

			while (!formList.GenerateSolution)
			{
				WindowManager window = new WindowManager();
				int rebuildMode = formList.PrintPage(window, transform, intent);

				if (rebuildMode == 0)
				{
					windowCollection[0] = window;

					for (int i = 1; i < 3; i++)
						formList.PrintPage(windowCollection[i], transform, intent);
				}
				else
				{
					if (rebuildMode == 1)
						windowCollection[0] = windowCollection[1];

					windowCollection[1] = windowCollection[2];
					windowCollection[2] = window;
				}

				AttachNetwork(surface, alpha, windowCollection);
			}
		}

		/// <summary>
		/// Draws a grid of vertices supplied row by row, VerticesPerRow vertices per row, splitting
		/// each cell between two consecutive rows into two triangles. Only two rows are held at a
		/// time, in one array whose two halves swap roles after each row.
		/// </summary>
		internal static void SortPlugin(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int intent)
		{
			// A missing VerticesPerRow reads as 0 and stops at the guard. The upper bound keeps
			// verticesPerRow * 2 from overflowing int when the buffer is sized.
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;

			FormList formList = new FormList();

			if (!formList.DeployPage(shading))
				return;

			WindowManager[] windowCollection1 = new WindowManager[verticesPerRow * 2];

			for (int i = 0; i < windowCollection1.Length; i++)
				windowCollection1[i] = new WindowManager();

			// The first row is read into the lower half; if that read fails, nothing is drawn.
			if (!formList.SearchDrive(windowCollection1, 0, verticesPerRow, transform, intent))
				return;

			int count = 0;

			// The loop has no other exit: it ends only when SearchDrive returns false for the next
			// row.
			while (true)
			{
				// locationIndex is the start of the previous row and offsetLocation the start of
				// the half that receives the new row. With 3 vertices per row, rows alternate
				// between slots 0..2 and 3..5.
				int locationIndex = count * verticesPerRow;
				int offsetLocation = (1 - count) * verticesPerRow;

				if (!formList.SearchDrive(windowCollection1, offsetLocation, verticesPerRow, transform, intent))
					return;

				WindowManager[] windowCollection2 = new WindowManager[3];

				// Each column step j draws (prev[j], new[j-1], prev[j-1]) and then (prev[j],
				// new[j-1], new[j]). With prev in slots 0..2 and new in 3..5, that gives (1, 3,
				// 0), (1, 3, 4), (2, 4, 1) and (2, 4, 5).
				for (int j = 1; j < verticesPerRow; j++)
				{
					windowCollection2[0] = windowCollection1[locationIndex + j];
					windowCollection2[1] = windowCollection1[offsetLocation + j - 1];
					windowCollection2[2] = windowCollection1[locationIndex + j - 1];

					AttachNetwork(surface, alpha, windowCollection2);

					// Only the third slot is replaced, so the second triangle shares the edge from
					// prev[j] to new[j-1] with the first.
					windowCollection2[2] = windowCollection1[offsetLocation + j];
					AttachNetwork(surface, alpha, windowCollection2);
				}

				// The row just read becomes the previous row, and the next read overwrites the
				// older one.
				count = 1 - count;
			}
		}

		/// <summary>
		/// The same two-row grid walk as the int-row version, drawing into a byte-row surface.
		/// </summary>
		internal static void SortPlugin(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int intent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;

			FormList formList = new FormList();

			if (!formList.DeployPage(shading))
				return;

			WindowManager[] windowCollection1 = new WindowManager[verticesPerRow * 2];

			for (int i = 0; i < windowCollection1.Length; i++)
				windowCollection1[i] = new WindowManager();

			if (!formList.SearchDrive(windowCollection1, 0, verticesPerRow, transform, intent))
				return;

			int count = 0;

			while (true)
			{
				int locationIndex = count * verticesPerRow;
				int offsetLocation = (1 - count) * verticesPerRow;

				if (!formList.SearchDrive(windowCollection1, offsetLocation, verticesPerRow, transform, intent))
					return;

				WindowManager[] windowCollection2 = new WindowManager[3];

				for (int j = 1; j < verticesPerRow; j++)
				{
					windowCollection2[0] = windowCollection1[locationIndex + j];
					windowCollection2[1] = windowCollection1[offsetLocation + j - 1];
					windowCollection2[2] = windowCollection1[locationIndex + j - 1];

					AttachNetwork(surface, alpha, windowCollection2);

					windowCollection2[2] = windowCollection1[offsetLocation + j];
					AttachNetwork(surface, alpha, windowCollection2);
				}

				count = 1 - count;
			}
		}

		/// <summary>
		/// Scan-converts one triangle into an int-row surface. Each vertex supplies x from
		/// timerPosition, y from parentContainer and three channel values from uriCount, pathToken
		/// and messagePosition. For every row the channels are interpolated along the two crossing
		/// edges and then across the span. They are scaled from 0..1 to 0..255 and written as red,
		/// green and blue under a fixed alpha.
		/// </summary>
		private static void AttachNetwork (PdfStripRenderingSurface < int > surface, int alpha, WindowManager[] vertices)
		{
			double top = vertices [0].parentContainer;
			double bottom = vertices [0].parentContainer;

			// calculate top and bottom most y

			for (int i = 1; i < 3; i++)
			{
				if (top > vertices [i].parentContainer)
					top = vertices [i].parentContainer;

				if (bottom < vertices [i].parentContainer)
					bottom = vertices [i].parentContainer;
			}

			if (top == bottom) // line 
				return;

			// check for intersections

			int iTop = (int)Math.Floor (top);
			// Rows run from floor(top) to ceil(bottom), clipped to 0 and height - 1. A triangle
			// lying wholly above or below the surface leaves iTop greater than iBottom, so no row
			// is visited.
			int iBottom = (int)Math.Ceiling (bottom);

			if (iTop < 0)
				iTop = 0;

			int width = surface.Width;
			int height = surface.Height;

			byte[] rgba = new byte[4];

			var t = new double[3];
			var ty = new double[3];
			var aVar = new double[3];
			var colVar = new double[3];

			// B, G, R, A byte positions, so each copied group reads as 0xAARRGGBB on a
			// little-endian machine.
			int rgbaR = 2;
			int rgbaG = 1;
			int rgbaB = 0;
			int rgbaBI = 3;
			int[][] bitmap = surface.Bitmap;

			// The alpha byte is written once; only the three colour bytes change per pixel.
			rgba [rgbaBI] = (byte)alpha;

			if (iBottom >= height)
				iBottom = height - 1;

			for (int j = iTop; j <= iBottom; j++)
			{
				// count is the number of edges crossing row j. t receives each crossing's x, and
				// ty, aVar and colVar the channel values interpolated to that row.
				int count = 0;

				for (int i = 0; i < 3; i++)
				{
					var window1 = vertices [i];
					var window2 = vertices [(i + 1) % 3];

					bool intersect;
					// Pairing vertex i with (i + 1) % 3 walks the edges 0-1, 1-2 and 2-0.
					intersect = EnablePartition (j, window1.timerPosition, window1.parentContainer, window2.timerPosition, window2.parentContainer, ref t [count]);

					if (intersect == true)
					{
						// The same fraction (j - y1) / (y2 - y1) that located x is applied to each
						// channel; the divisor is never zero, because EnablePartition returns true
						// only for non-horizontal edges.
						ty [count] = window1.uriCount + (window2.uriCount - window1.uriCount) * (j - window1.parentContainer) / (window2.parentContainer - window1.parentContainer);
						aVar [count] = window1.pathToken + (window2.pathToken - window1.pathToken) * (j - window1.parentContainer) / (window2.parentContainer - window1.parentContainer);
						colVar [count] = window1.messagePosition + (window2.messagePosition - window1.messagePosition) * (j - window1.parentContainer) / (window2.parentContainer - window1.parentContainer);

						count++;
					}
				}

				// Only rows crossed by exactly two edges are filled.
				if (count == 2)
				{
					int parValue;
					int endValue;
					int firstIndex, secondIndex;

					// Orders the crossings left to right, so firstIndex refers to the left one.
					if (t [0] < t [1])
					{
						// The span is widened to whole pixels: crossings at 2.3 and 7.6 give
						// parValue 2 and endValue 8.
						parValue = (int)Math.Floor (t [0]);
						endValue = (int)Math.Ceiling (t [1]);
						firstIndex = 0;
						secondIndex = 1;
					} else
					{
						parValue = (int)Math.Floor (t [1]);
						endValue = (int)Math.Ceiling (t [0]);
						firstIndex = 1;
						secondIndex = 0;
					}

					int iLeft = parValue;
					int iRight = endValue;

					// Clipping to [0, width) keeps writes inside the row. The step sizes below
					// still use the unclipped span, so the colours stay tied to the edges.
					if (iLeft < 0)
						iLeft = 0;
					if (iRight > width)
						iRight = width;

					// Per-pixel steps across the unclipped span: channel 0 at the left and 1 at
					// the right, over 2..8, give a step of 1/6.
					double dx = (ty [secondIndex] - ty [firstIndex]) / (endValue - parValue);
					double da = (aVar [secondIndex] - aVar [firstIndex]) / (endValue - parValue);
					double dcol = (colVar [secondIndex] - colVar [firstIndex]) / (endValue - parValue);

					// Starting values skip ahead past any pixels clipped off on the left; for
					// example, parValue -3 clipped to 0 starts three steps in.
					double rx = ty [firstIndex] + (iLeft - parValue) * dx;
					double ra = aVar [firstIndex] + (iLeft - parValue) * da;
					double rcol = colVar [firstIndex] + (iLeft - parValue) * dcol;

					for (int i = iLeft; i < iRight; i++)
					{
						// The values advance before each write, so the first pixel already carries
						// one step. In the 1/6 example, pixel 2 gets (1/6) * 255 + 0.5, which
						// truncates to 43, and pixel 7 gets 255.
						rx += dx;
						ra += da;
						rcol += dcol;

						// Adding 0.5 before the byte cast rounds to the nearest value for channels
						// in 0..1.
						rgba [rgbaR] = (byte)(rx * 255 + .5);
						rgba [rgbaG] = (byte)(ra * 255 + .5);
						rgba [rgbaB] = (byte)(rcol * 255 + .5);

						// Writes int element i of row j.
						System.Buffer.BlockCopy (rgba, 0, bitmap [j], i * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// The same scan conversion as the int-row version. Here row j is a byte array, and pixel i
		/// starts at byte i * 4 in R, G, B, A order.
		/// </summary>
		private static void AttachNetwork(PdfStripRenderingSurface<byte> surface, int alpha, WindowManager[] vertices)
		{
			double top = vertices[0].parentContainer;
			double bottom = vertices[0].parentContainer;

			// calculate top and bottom most y

			for (int i = 1; i < 3; i++)
			{
				if (top > vertices[i].parentContainer)
					top = vertices[i].parentContainer;

				if (bottom < vertices[i].parentContainer)
					bottom = vertices[i].parentContainer;
			}

			if (top == bottom) // line 
				return;

			// check for intersections

			int iTop = (int)Math.Floor(top);
			int iBottom = (int)Math.Ceiling(bottom);

			if (iTop < 0)
				iTop = 0;

			int width = surface.Width;
			int height = surface.Height;

			byte[] rgba = new byte[4];

			var t = new double[3];
			var ty = new double[3];
			var aVar = new double[3];
			var colVar = new double[3];

			// R, G, B, A positions, matching rows that hold four bytes per pixel.
			int rgbaR = 0;
			int rgbaG = 1;
			int rgbaB = 2;
			int rgbaBI = 3;
			byte[][] bitmap = surface.Bitmap;

			rgba[rgbaBI] = (byte)alpha;

			if (iBottom >= height)
				iBottom = height - 1;

			for (int j = iTop; j <= iBottom; j++)
			{
				int count = 0;

				for (int i = 0; i < 3; i++)
				{
					var window1 = vertices[i];
					var window2 = vertices[(i + 1) % 3];

					bool intersect;
					intersect = EnablePartition(j, window1.timerPosition, window1.parentContainer, window2.timerPosition, window2.parentContainer, ref t[count]);

					if (intersect == true)
					{
						ty[count] = window1.uriCount + (window2.uriCount - window1.uriCount) * (j - window1.parentContainer) / (window2.parentContainer - window1.parentContainer);
						aVar[count] = window1.pathToken + (window2.pathToken - window1.pathToken) * (j - window1.parentContainer) / (window2.parentContainer - window1.parentContainer);
						colVar[count] = window1.messagePosition + (window2.messagePosition - window1.messagePosition) * (j - window1.parentContainer) / (window2.parentContainer - window1.parentContainer);

						count++;
					}
				}

				if (count == 2)
				{
					int parValue;
					int endValue;
					int firstIndex, secondIndex;

					if (t[0] < t[1])
					{
						parValue = (int)Math.Floor(t[0]);
						endValue = (int)Math.Ceiling(t[1]);
						firstIndex = 0;
						secondIndex = 1;
					}
					else
					{
						parValue = (int)Math.Floor(t[1]);
						endValue = (int)Math.Ceiling(t[0]);
						firstIndex = 1;
						secondIndex = 0;
					}

					int iLeft = parValue;
					int iRight = endValue;

					if (iLeft < 0)
						iLeft = 0;
					if (iRight > width)
						iRight = width;

					double dx = (ty[secondIndex] - ty[firstIndex]) / (endValue - parValue);
					double da = (aVar[secondIndex] - aVar[firstIndex]) / (endValue - parValue);
					double dcol = (colVar[secondIndex] - colVar[firstIndex]) / (endValue - parValue);

					double rx = ty[firstIndex] + (iLeft - parValue) * dx;
					double ra = aVar[firstIndex] + (iLeft - parValue) * da;
					double rcol = colVar[firstIndex] + (iLeft - parValue) * dcol;

					for (int i = iLeft; i < iRight; i++)
					{
						rx += dx;
						ra += da;
						rcol += dcol;

						rgba[rgbaR] = (byte)(rx * 255 + .5);
						rgba[rgbaG] = (byte)(ra * 255 + .5);
						rgba[rgbaB] = (byte)(rcol * 255 + .5);

						// Offset i * 4 is the first byte of pixel i in row j.
						System.Buffer.BlockCopy(rgba, 0, bitmap[j], i * 4, 4);
					}
				}
			}
		}



		/// <summary>
		/// The per-pixel colour-function fill for a surface whose bitmap is one flat array, with
		/// pixel (i, j) at j * width + i. Int bitmaps receive packed ARGB ints and byte bitmaps
		/// receive four bytes per pixel. Any other surface type returns with nothing drawn.
		/// </summary>
		internal static void DetachCondition(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int intent)
		{
			PdfMatrix windowMatrix = GenerateWindow(shading, transform);

			if (windowMatrix == null)
				return;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
				return;

			double domainMinX = domain.GetElementAsNumber(0);
			double domainMaxX = domain.GetElementAsNumber(1);
			double domainMinY = domain.GetElementAsNumber(2);
			double domainMaxY = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;

			var position = new double[2];
			double[] componentValues;
			byte[] rgb = new byte[4];
			rgb[3] = (byte)alpha;

			// The int surface is tried first, and its branch returns so the byte branch is never
			// tried as well.
			PdfIntRenderingSurface f1 = surface as PdfIntRenderingSurface;

			if (f1 != null)
			{
				int[] bitmap = f1.Bitmap;

				for (int j = 0; j < height; j++)
				{
					for (int i = 0; i < width; i++)
					{
						double x = i;
						double y = j;
						windowMatrix.TransformPoint(ref x, ref y);

						if (x < domainMinX || x > domainMaxX || y < domainMinY || y > domainMaxY)
							continue;

						position[0] = x;
						position[1] = y;
						componentValues = shading.CalculateColor(position);
						shading.ColorSpace.ConvertToRgb(componentValues, 0, rgb, 0, intent);

						// Example index: with width 640, pixel (3, 2) lands at 2 * 640 + 3 = 1283.
						bitmap[j * width + i] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + (rgb[2]);
					}
				}

				return;
			}

			PdfByteRenderingSurface f2 = surface as PdfByteRenderingSurface;

			if (f2 != null)
			{
				byte[] bitmap = f2.Bitmap;

				for (int j = 0; j < height; j++)
				{
					for (int i = 0; i < width; i++)
					{
						double x = i;
						double y = j;
						windowMatrix.TransformPoint(ref x, ref y);

						if (x < domainMinX || x > domainMaxX || y < domainMinY || y > domainMaxY)
							continue;

						position[0] = x;
						position[1] = y;
						componentValues = shading.CalculateColor(position);
						shading.ColorSpace.ConvertToRgb(componentValues, 0, rgb, 0, intent);

						// The same pixel as a byte offset: 1283 * 4 = 5132.
						System.Buffer.BlockCopy(rgb, 0, bitmap, (j * width + i) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// The table-driven line fill for flat bitmaps, choosing the entry byte order from the
		/// surface type.
		/// </summary>
		internal static void BuildCommand(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int intent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 4)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}

			int width = surface.Width;
			int height = surface.Height;

			double xx = x1 - x0;
			double yy = y1 - y0;
			double lenSquared = xx * xx + yy * yy;

			PdfMatrix inverseShading = new PdfMatrix(transform);
			inverseShading.Invert();

			// These positions stay 0 until a surface type is recognised. If neither type matches,
			// bitmap stays null and the whole fill is skipped.
			int rgbaBI = 0;
			int rgbaR = 0;
			int rgbaG = 0;
			int rgbaB = 0;

			// Typing the bitmap as Array lets one BlockCopy serve both int[] and byte[], since
			// BlockCopy counts offsets in bytes for any primitive array.
			Array bitmap = null;

			PdfIntRenderingSurface s1 = surface as PdfIntRenderingSurface;

			if (s1 != null)
			{
				bitmap = s1.Bitmap;
				rgbaBI = 3;
				rgbaR = 2;
				rgbaG = 1;
				rgbaB = 0;
				
			} else
			{
				PdfByteRenderingSurface s2 = surface as PdfByteRenderingSurface;

				if (s2 != null)
				{
					rgbaR = 0;
					rgbaG = 1;
					rgbaB = 2;
					rgbaBI = 3;
					bitmap = s2.Bitmap;
				}
			}	

			if (bitmap != null)
			{
				var t = new double[1];
				double[] componentValues;

				byte[] pixelTable = new byte[1024]; // 256 x RGBA

				byte[] rgb = new byte[3];

				for (int i = 0; i < 256; i++)
				{
					t[0] = (t1 - t0) * i / 256 + t0;

					componentValues = shading.CalculateColor(t);
					shading.ColorSpace.ConvertToRgb(componentValues, 0, rgb, 0, intent);

					pixelTable[4 * i + rgbaBI] = (byte)alpha;
					pixelTable[4 * i + rgbaR] = rgb[0];
					pixelTable[4 * i + rgbaG] = rgb[1];
					pixelTable[4 * i + rgbaB] = rgb[2];
				}

				for (int j = 0; j < height; j++)
				{
					for (int i = 0; i < width; i++)
					{
						double x = i;
						double y = j;
						inverseShading.TransformPoint(ref x, ref y);

						double tt = ((x - x0) * xx + (y - y0) * yy) / lenSquared;

						int it = (int)(tt * 255);

						if (it < 0)
						{
							if (shading.Extend[0])
								it = 0;
							else continue;
						}
						else if (it >= 256)
						{
							if (shading.Extend[1])
								it = 255;
							else continue;
						}

						// Byte offset (j * width + i) * 4 is int element j * width + i for int
						// bitmaps, and the first byte of that pixel for byte bitmaps.
						System.Buffer.BlockCopy(pixelTable, it * 4, bitmap, (j * width + i) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// The circle-family fill for flat bitmaps, with byte order chosen from the surface type as
		/// in the flat line fill.
		/// </summary>
		internal static void ResolveProject(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int intent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 6)
				return;

			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);

			double t0 = 0;
			double t1 = 1;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}

			double A = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			int width = surface.Width;
			int height = surface.Height;

			PdfMatrix inverseShading = new PdfMatrix(transform);
			inverseShading.Invert();

			bool resolveMode = false;

			if (r0 > r1)
			{
				int d = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));

				if (d < r0 - r1)
					resolveMode = true;
			}

			// bitmap stays null when neither surface type matches, and the null check below then
			// skips all drawing.
			Array bitmap = null;
			int rgbaR = 0;
			int rgbaG = 0;
			int rgbaB = 0;
			int rgbaBI = 0;

			PdfIntRenderingSurface s1 = surface as PdfIntRenderingSurface;

			if (s1 != null)
			{
				bitmap = s1.Bitmap;
				rgbaBI = 3;
				rgbaR = 2;
				rgbaG = 1;
				rgbaB = 0;
			}
			else
			{
				PdfByteRenderingSurface s2 = surface as PdfByteRenderingSurface;

				if (s2 != null)
				{
					rgbaR = 0;
					rgbaG = 1;
					rgbaB = 2;
					rgbaBI = 3;
					bitmap = s2.Bitmap;
				}
			}

			if (bitmap != null)
			{
				var t = new double[1];
				double[] componentValues;

				byte[] pixelTable = new byte[1024]; // 256 x RGBA

				byte[] rgb = new byte[3];

				for (int i = 0; i < 256; i++)
				{
					t[0] = (t1 - t0) * i / 256 + t0;

					componentValues = shading.CalculateColor(t);
					shading.ColorSpace.ConvertToRgb(componentValues, 0, rgb, 0, intent);

					pixelTable[4 * i + rgbaBI] = (byte)alpha;
					pixelTable[4 * i + rgbaR] = rgb[0];
					pixelTable[4 * i + rgbaG] = rgb[1];
					pixelTable[4 * i + rgbaB] = rgb[2];
				}

				for (int j = 0; j < height; j++)
				{
					for (int i = 0; i < width; i++)
					{
						double x = i;
						double y = j;
						inverseShading.TransformPoint(ref x, ref y);

						double B = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
						double C = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;

						double tt;

						if (A == 0)
							tt = -C / B;
						else
						{
							double disc = B * B - 4 * A * C;

							if (disc < 0)
								continue;

							disc = Math.Sqrt(disc);

							double t1t;
							double t2t;

							if (A > 0)
							{
								t1t = (-B - disc) / (2 * A);
								t2t = (-B + disc) / (2 * A);
							}
							else
							{
								t2t = (-B - disc) / (2 * A);
								t1t = (-B + disc) / (2 * A);
							}

							if (!resolveMode)
							{
								if (t2t <= 1 || shading.Extend[1])
									tt = t2t;
								else
									tt = t1t;
							}
							else
							{
								if (t1t >= 0 || shading.Extend[0])
									tt = t1t;
								else
									tt = t2t;
							}

							if (r0 + tt * (r1 - r0) < 0)
								continue;
						}

						int it = (int)(tt * 255);

						if (it < 0)
						{
							if (shading.Extend[0])
								it = 0;
							else continue;
						}

						if (it >= 256)
						{
							if (shading.Extend[1])
								it = 255;
							else continue;
						}

						// Same flat addressing as the line fill: (j * width + i) * 4 bytes into
						// the bitmap.
						System.Buffer.BlockCopy(pixelTable, it * 4, bitmap, (j * width + i) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// The same triangle-stream loop as the strip versions, drawing through the flat
		/// AttachNetwork overload.
		/// </summary>
		internal static void RebuildForm(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int intent)
		{
			FormList formList = new FormList();

			if (!formList.DeployPage(shading))
				return;

			WindowManager[] windowCollection = new WindowManager[] { new WindowManager(), new WindowManager(), new WindowManager() };

			while (!formList.GenerateSolution)
			{
				WindowManager window = new WindowManager();
				int rebuildMode = formList.PrintPage(window, transform, intent);

				if (rebuildMode == 0)
				{
					windowCollection[0] = window;

					for (int i = 1; i < 3; i++)
						formList.PrintPage(windowCollection[i], transform, intent);
				}
				else
				{
					if (rebuildMode == 1)
						windowCollection[0] = windowCollection[1];

					windowCollection[1] = windowCollection[2];
					windowCollection[2] = window;
				}

				AttachNetwork(surface, alpha, windowCollection);
			}
		}

		/// <summary>
		/// The same two-row grid walk as the strip versions, drawing into a flat bitmap.
		/// </summary>
		internal static void SortPlugin(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int intent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;

			FormList formList = new FormList();

			if (!formList.DeployPage(shading))
				return;

			WindowManager[] windowCollection1 = new WindowManager[verticesPerRow * 2];

			for (int i = 0; i < windowCollection1.Length; i++)
				windowCollection1[i] = new WindowManager();

			if (!formList.SearchDrive(windowCollection1, 0, verticesPerRow, transform, intent))
				return;

			int count = 0;

			while (true)
			{
				int locationIndex = count * verticesPerRow;
				int offsetLocation = (1 - count) * verticesPerRow;

				if (!formList.SearchDrive(windowCollection1, offsetLocation, verticesPerRow, transform, intent))
					return;

				WindowManager[] windowCollection2 = new WindowManager[3];

				for (int j = 1; j < verticesPerRow; j++)
				{
					windowCollection2[0] = windowCollection1[locationIndex + j];
					windowCollection2[1] = windowCollection1[offsetLocation + j - 1];
					windowCollection2[2] = windowCollection1[locationIndex + j - 1];

					AttachNetwork(surface, alpha, windowCollection2);

					windowCollection2[2] = windowCollection1[offsetLocation + j];
					AttachNetwork(surface, alpha, windowCollection2);
				}

				count = 1 - count;
			}
		}

	/// <summary>
	/// Scan-converts one triangle into a flat bitmap, choosing B, G, R, A or R, G, B, A byte
	/// positions from the surface type before any row is filled.
	/// </summary>
	private static void AttachNetwork (PdfRenderingSurface surface, int alpha, WindowManager[] vertices)
		{
			double top = vertices [0].parentContainer;
			double bottom = vertices [0].parentContainer;

			// calculate top and bottom most y

			for (int i = 1; i < 3; i++)
			{
				if (top > vertices [i].parentContainer)
					top = vertices [i].parentContainer;

				if (bottom < vertices [i].parentContainer)
					bottom = vertices [i].parentContainer;
			}

			if (top == bottom) // line 
				return;

			// check for intersections

			int iTop = (int)Math.Floor (top);
			int iBottom = (int)Math.Ceiling (bottom);

			if (iTop < 0)
				iTop = 0;

			int width = surface.Width;
			int height = surface.Height;

			byte[] rgba = new byte[4];

			var t = new double[3];
			var ty = new double[3];
			var aVar = new double[3];
			var colVar = new double[3];

			Array bitmap = null;
			int rgbaR = 0;
			int rgbaG = 0;
			int rgbaB = 0;
			int rgbaBI = 0;

			PdfIntRenderingSurface s1 = surface as PdfIntRenderingSurface;

			if (s1 != null)
			{
				bitmap = s1.Bitmap;
				rgbaBI = 3;
				rgbaR = 2;
				rgbaG = 1;
				rgbaB = 0;
			}
			else
			{
				PdfByteRenderingSurface s2 = surface as PdfByteRenderingSurface;

				if (s2 != null)
				{
					rgbaR = 0;
					rgbaG = 1;
					rgbaB = 2;
					rgbaBI = 3;
					bitmap = s2.Bitmap;
				}
			}

			// The alpha byte is written once after the positions are known; only the colour bytes
			// change per pixel.
			rgba [rgbaBI] = (byte)alpha;

			if (iBottom >= height)
				iBottom = height - 1;

			for (int j = iTop; j <= iBottom; j++)
			{
				int count = 0;

				for (int i = 0; i < 3; i++)
				{
					var window1 = vertices [i];
					var window2 = vertices [(i + 1) % 3];

					bool intersect;
					intersect = EnablePartition (j, window1.timerPosition, window1.parentContainer, window2.timerPosition, window2.parentContainer, ref t [count]);

					if (intersect == true)
					{
						ty [count] = window1.uriCount + (window2.uriCount - window1.uriCount) * (j - window1.parentContainer) / (window2.parentContainer - window1.parentContainer);
						aVar [count] = window1.pathToken + (window2.pathToken - window1.pathToken) * (j - window1.parentContainer) / (window2.parentContainer - window1.parentContainer);
						colVar [count] = window1.messagePosition + (window2.messagePosition - window1.messagePosition) * (j - window1.parentContainer) / (window2.parentContainer - window1.parentContainer);

						count++;
					}
				}

				if (count == 2)
				{
					int parValue;
					int endValue;
					int firstIndex, secondIndex;

					if (t [0] < t [1])
					{
						parValue = (int)Math.Floor (t [0]);
						endValue = (int)Math.Ceiling (t [1]);
						firstIndex = 0;
						secondIndex = 1;
					} else
					{
						parValue = (int)Math.Floor (t [1]);
						endValue = (int)Math.Ceiling (t [0]);
						firstIndex = 1;
						secondIndex = 0;
					}

					int iLeft = parValue;
					int iRight = endValue;

					if (iLeft < 0)
						iLeft = 0;
					if (iRight > width)
						iRight = width;

					double dx = (ty [secondIndex] - ty [firstIndex]) / (endValue - parValue);
					double da = (aVar [secondIndex] - aVar [firstIndex]) / (endValue - parValue);
					double dcol = (colVar [secondIndex] - colVar [firstIndex]) / (endValue - parValue);

					double rx = ty [firstIndex] + (iLeft - parValue) * dx;
					double ra = aVar [firstIndex] + (iLeft - parValue) * da;
					double rcol = colVar [firstIndex] + (iLeft - parValue) * dcol;

					for (int i = iLeft; i < iRight; i++)
					{
						rx += dx;
						ra += da;
						rcol += dcol;

						rgba [rgbaR] = (byte)(rx * 255 + .5);
						rgba [rgbaG] = (byte)(ra * 255 + .5);
						rgba [rgbaB] = (byte)(rcol * 255 + .5);

						// Pixel i of row j begins at byte (j * width + i) * 4 of the flat bitmap.
						System.Buffer.BlockCopy (rgba, 0, bitmap, (j * width + i) * 4, 4);
					}
				}
			}
		}
	}
}
