/*
 * Paints PDF shadings pixel by pixel into rendering surfaces. Each shading kind has three
 * overloads: two for strip surfaces, whose Bitmap is an array of int or byte rows, and one for a
 * flat PdfRenderingSurface that picks an int or byte bitmap at runtime. Function-based, linear and
 * radial shadings map every surface pixel back through an inverted transform. They then either
 * evaluate the shading function for that pixel or look the color up in a 256-entry table built
 * once from the function. Mesh shadings get their vertices through AspectCollection calls, and
 * FillTriangle fills each triangle row by row with IntersectEdge, interpolating colors in Gouraud
 * style. Int bitmaps receive pixels as alpha, red, green, blue from high to low bits; byte bitmaps
 * receive R, G, B, A bytes.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Paints shadings on rendering surfaces.
	/// </summary>
	internal class OptionsContext
	{
		/// <summary>
		/// Number of discrete colors used to paint a gradient. Used to implement smooth gradients.
		/// </summary>
		internal const int lockID = 256;

		/// <summary>
		/// Calculates the matrix that maps surface pixels to shading space.
		/// </summary>
		/// <param name="shading">Shading</param>
		/// <param name="transform">Transformation matrix</param>
		/// <returns></returns>
		static PdfMatrix GetShadingMatrix(Rendering.Core.GraphicShading shading, PdfMatrix transform)
		{
		    // Stays as constructed when the shading dictionary has no Matrix array, so only the
		    // surface transform then shapes the result.
		    var matrix = new PdfMatrix();

			// Reads the optional Matrix entry of the shading dictionary as six numbers, passed to
			// the constructor in array order.
			var cosmatrix = shading.CosShading[Core.PdfNames.Matrix] as Core.Cos.PdfCosArray;
			if (cosmatrix != null)
			{
				matrix = new PdfMatrix(cosmatrix.GetElementAsNumber(0),
					cosmatrix.GetElementAsNumber(1),
					cosmatrix.GetElementAsNumber(2),
					cosmatrix.GetElementAsNumber(3),
					cosmatrix.GetElementAsNumber(4),
					cosmatrix.GetElementAsNumber(5));
			}

			// Inverting the surface transform turns a device pixel position back into user space.
			PdfMatrix mtrxt = new PdfMatrix(transform);
			mtrxt.Invert();

			PdfMatrix copyMatrix = new PdfMatrix(matrix);
			copyMatrix.Invert();

			// Combining it with the inverted shading matrix gives one matrix that TransformPoint
			// applies per pixel, taking a pixel position into the space where the Domain rectangle
			// and the shading function are defined.
			mtrxt.Multiply(copyMatrix, true);

			return mtrxt;
		}

		/// <summary>
		/// Calculates where a horizontal row crosses a triangle edge.
		/// </summary>
		/// <param name="y">Row Y coordinate</param>
		/// <param name="x1">X coordinate of the first vertex</param>
		/// <param name="y1">Y coordinate of the first vertex</param>
		/// <param name="x2">X coordinate of the second vertex</param>
		/// <param name="y2">Y coordinate of the second vertex</param>
		/// <param name="x">X coordinate of the intersection</param>
		static bool IntersectEdge(int y, double x1, double y1, double x2, double y2, out double x)
		{
			// A horizontal edge reports no crossing, which also keeps the interpolation below from
			// dividing by zero.
			if (y1 == y2)
			{
				x = 0;
				return false;
			}

			// The Y range test is inclusive at both ends whichever vertex is higher, so a row
			// through a vertex counts as crossing each edge that ends there.
			if (y1 < y2)
			{
				if (y < y1 || y > y2)
				{
					x = 0;
					return false;
				}
			}
			else if (y < y2 || y > y1)
			{
				x = 0;
				return false;
			}

			// Linear interpolation along the edge: the edge (0,0)–(10,20) crossed by row 5 gives x
			// = 0 + 10 × 5 / 20 = 2.5.
			x = x1 + (x2 - x1) * (y - y1) / (y2 - y1);

			return true;
		}

		/// <summary>
		/// Paints a function based shading.
		/// </summary>
		/// <param name="shading">Shading</param>
		/// <param name="surface">Surface</param>
		/// <param name="transform">Transformation matrix</param>
		/// <param name="alpha">Alpha value</param>
		/// <param name="conversionOptions">Color conversion options</param>
		internal static void ExtractControl(Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			// Get transformation matrix.
			PdfMatrix matrix = GetShadingMatrix(shading, transform);
			if (matrix == null) return;

			// Get the gradient intervals.
			var coords = shading.CosShading[Core.PdfNames.Domain] as Core.Cos.PdfCosArray;
			// The Domain array is read as the rectangle left, right, top, btm in shading space;
			// with fewer than four entries nothing is painted.
			if (coords == null || coords.Length < 4) return;
			double left = coords.GetElementAsNumber(0);
			double right = coords.GetElementAsNumber(1);
			double top = coords.GetElementAsNumber(2);
			double btm = coords.GetElementAsNumber(3);

			// Width is the column count and Height the row count, so plength bounds j and pwdth
			// bounds i in the loops below.
			int plength = surface.Width;
			int pwdth = surface.Height;
			double[] values = new double[2];
			double[] colorValue;
			byte[] color = new byte[4];
			color[3] = (byte)alpha;
			int[][] bitmap = surface.Bitmap;
			// Rows are the outer loop, so bitmap[i] picks one row array per pass.
			for (int i = 0; i < pwdth; i++)
			{
				for (int j = 0; j < plength; j++)
				{
					// Real pixel coordinates.
					double x = j;
					double y = i;
					// The integer pixel position, not its center, is mapped back through the
					// combined inverse matrix; pixels that land outside the Domain rectangle are
					// skipped and keep whatever the surface already held.
					matrix.TransformPoint(ref x, ref y);

					// Check if the pixel should be painted.
					if (x < left || x > right || y < top || y > btm)
						continue;

					// Prepare the intervals to calculate the brightness.
					values[0] = x;
					values[1] = y;

					// Get pixel brightness.
					colorValue = shading.CalculateColor(values);

					// Paint pixel
					shading.ColorSpace.ConvertToRgb(colorValue, 0, color, 0, conversionOptions);
					// Packs alpha and the converted R, G, B bytes into one int from high to low
					// bits; for example alpha 255 with pure red gives 0xFF << 24 plus 0xFF << 16.
					bitmap[i][j] = (alpha << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

				}
			}
		}

		/// <summary>
		/// Evaluates the function per pixel like the int overload, but writes each pixel as four
		/// bytes at byte offset j × 4 of its row.
		/// </summary>
		internal static void ExtractControl(Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			// Get transformation matrix.
			PdfMatrix matrix = GetShadingMatrix(shading, transform);
			if (matrix == null) return;

			// Get the gradient intervals.
			var coords = shading.CosShading[Core.PdfNames.Domain] as Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 4) return;
			double left = coords.GetElementAsNumber(0);
			double right = coords.GetElementAsNumber(1);
			double top = coords.GetElementAsNumber(2);
			double btm = coords.GetElementAsNumber(3);

			int plength = surface.Width;
			int pwdth = surface.Height;
			double[] values = new double[2];
			double[] colorValue;
			byte[] color = new byte[4];
			// Putting alpha at index 3 makes the four-byte copy below lay out each pixel as R, G,
			// B, A.
			color[3] = (byte)alpha;
			byte[][] bitmap = surface.Bitmap;
			for (int i = 0; i < pwdth; i++)
			{
				for (int j = 0; j < plength; j++)
				{
					// Real pixel coordinates.
					double x = j;
					double y = i;
					// The mapped point feeds both the Domain test and the two-input CalculateColor
					// call.
					matrix.TransformPoint(ref x, ref y);

					// Check if the pixel should be painted.
					if (x < left || x > right || y < top || y > btm)
						continue;

					// Prepare the intervals to calculate the brightness.
					values[0] = x;
					values[1] = y;

					// Get pixel brightness.
					colorValue = shading.CalculateColor(values);

					// Paint pixel
					shading.ColorSpace.ConvertToRgb(colorValue, 0, color, 0, conversionOptions);
					// Copies all four bytes of color, so each row array holds four bytes per
					// column.
					System.Buffer.BlockCopy(color, 0, bitmap[i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a linear gradient.
		/// </summary>
		/// <param name="shading">Shading</param>
		/// <param name="surface">Surface</param>
		/// <param name="transform">Transformation matrix</param>
		/// <param name="alpha">Alpha value</param>
		/// <param name="conversionOptions">Color conversion options</param>
		internal static void CleanAssembly(Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			// Get gradient coordinates.
			var coords = shading.CosShading[Core.PdfNames.Coords] as Core.Cos.PdfCosArray;
			// Coords gives the axis start (x1, y1) and end (x2, y2); with fewer than four entries
			// nothing is painted.
			if (coords == null || coords.Length < 4) return;
			double x1 = coords.GetElementAsNumber(0);
			double y1 = coords.GetElementAsNumber(1);
			double x2 = coords.GetElementAsNumber(2);
			double y2 = coords.GetElementAsNumber(3);

			// Get gradient intervals.
			double t0 = 0;
			// Without a Domain array of at least two numbers the function parameter runs from 0 to
			// 1.
			double t1 = 1;
			var intervals = shading.CosShading[Core.PdfNames.Domain] as Core.Cos.PdfCosArray;
			if (intervals != null)
			{
				if (intervals.Length > 1)
				{
					t0 = intervals.GetElementAsNumber(0);
					t1 = intervals.GetElementAsNumber(1);
				}
			}

			int plength = surface.Width;
			int pwdth = surface.Height;

			double dx = x2 - x1;
			double dy = y2 - y1;
			// d is the squared axis length, so the projection below gives t = 0 at (x1, y1) and t
			// = 1 at (x2, y2).
			double d = dx * dx + dy * dy;

			// Get the inverse transformation matrix.
			PdfMatrix matrix = new PdfMatrix(transform);
			// Only the surface transform is inverted here; no shading Matrix entry is applied,
			// unlike the function-based overloads.
			matrix.Invert();

			int[][] bitmap = surface.Bitmap;
			var values = new double[1];
			double[] colorValue;
			// Color table of lockID entries of four bytes each, filled once so the per-pixel loop
			// only looks colors up.
			var u32Buffer = new byte[1024];
			var color = new byte[3];

			// Calculate brightness matrix.
			for (int i = 0; i < OptionsContext.lockID; i++)
			{
				// Entry i samples the function at t0 + (t1 - t0) × i / 256; with Domain [0 1],
				// entry 128 uses 0.5 and entry 255 uses 255/256.
				values[0] = (t1 - t0) * i / 256 + t0;
				colorValue = shading.CalculateColor(values);
				shading.ColorSpace.ConvertToRgb(colorValue, 0, color, 0, conversionOptions);

				// Bytes are stored B, G, R, A. On a little-endian platform an int read of them
				// gives alpha << 24 | R << 16 | G << 8 | B, the packing ExtractControl writes.
				u32Buffer[4 * i + 3] = (byte)alpha;//alfa
				u32Buffer[4 * i + 2] = color[0];//R
				u32Buffer[4 * i + 1] = color[1];//G
				u32Buffer[4 * i + 0] = color[2];//B
			}

			// t = [(x - x1) * dx + (y - y1) * dy] / d
			for (int i = 0; i < pwdth; i++)
			{
				// Each pixel is projected onto the axis and its table entry is block-copied to
				// byte offset j × 4 of row i, since BlockCopy counts bytes even for an int row.
				for (int j = 0; j < plength; j++)
				{
					// Calculate real coordinates.
					double x = j;
					double y = i;
					// The axis is fixed in the transformed space, so every pixel is mapped there
					// before projecting.
					matrix.TransformPoint(ref x, ref y);

					// Calculate index t.
					double t = ((x - x1) * dx + (y - y1) * dy) / d;

					// The cast truncates toward zero. t = 0.25 gives index 63, and any t between
					// -1/255 and 0 gives 0 and is painted.
					int index = (int)(t * 255);
					if (index < 0)
					{
						// Before the start of the axis the pixel is left untouched unless
						// Extend[0] is set, in which case it takes the first table color.
						if (!shading.Extend[0])
							continue;
						index = 0;
					}
					else if (index >= OptionsContext.lockID)
					{
						// Past the table end, which means t of at least 256/255, the pixel takes
						// the last color only when Extend[1] is set.
						if (!shading.Extend[1])
							continue;
						index = 255;
					}

					// Write pixel.
					System.Buffer.BlockCopy(u32Buffer, index * 4, bitmap[i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same projection and color table as the int overload; only the byte order inside each
		/// table entry differs.
		/// </summary>
		internal static void CleanAssembly(Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			// Get gradient coordinates.
			var coords = shading.CosShading[Core.PdfNames.Coords] as Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 4) return;
			double x1 = coords.GetElementAsNumber(0);
			double y1 = coords.GetElementAsNumber(1);
			double x2 = coords.GetElementAsNumber(2);
			double y2 = coords.GetElementAsNumber(3);

			// Get gradient intervals.
			double t0 = 0;
			double t1 = 1;
            var intervals = shading.CosShading[Core.PdfNames.Domain] as Core.Cos.PdfCosArray;
			if (intervals != null)
			{
				if (intervals.Length > 1)
				{
					t0 = intervals.GetElementAsNumber(0);
					t1 = intervals.GetElementAsNumber(1);
				}
			}

			int plength = surface.Width;
			int pwdth = surface.Height;

			double dx = x2 - x1;
			double dy = y2 - y1;
			double d = dx * dx + dy * dy;

			// Get the inverse transformation matrix.
			PdfMatrix matrix = new PdfMatrix(transform);
			matrix.Invert();

			// Offsets inside each four-byte table entry in R, G, B, A order, so copied entries
			// match the byte layout ExtractControl writes.
			int r = 0;
			int g = 1;
			int b = 2;
			int a = 3;

			byte[][] bitmap = surface.Bitmap;
			var values = new double[1];
			double[] colorValue;
			var u32Buffer = new byte[1024];
			var color = new byte[3];


			// Calculate brightness matrix.
			for (int i = 0; i < OptionsContext.lockID; i++)
			{
				// The table samples the domain in steps of (t1 - t0) / 256, starting at t0.
				values[0] = (t1 - t0) * i / 256 + t0;
				colorValue = shading.CalculateColor(values);
				shading.ColorSpace.ConvertToRgb(colorValue, 0, color, 0, conversionOptions);

				u32Buffer[4 * i + a] = (byte)alpha;//alfa
				u32Buffer[4 * i + r] = color[0];//R
				u32Buffer[4 * i + g] = color[1];//G
				u32Buffer[4 * i + b] = color[2];//B
			}

			// t = [(x - x1) * dx + (y - y1) * dy] / d
			for (int i = 0; i < pwdth; i++)
			{
				for (int j = 0; j < plength; j++)
				{
					// Calculate real coordinates.
					double x = j;
					double y = i;
					matrix.TransformPoint(ref x, ref y);

					// Calculate index t.
					double t = ((x - x1) * dx + (y - y1) * dy) / d;

					// Lookup index from t; values of t in [0, 256/255) land on entries 0 to 255.
					int index = (int)(t * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
							continue;
						index = 0;
					}
					else if (index >= OptionsContext.lockID)
					{
						if (!shading.Extend[1])
							continue;
						index = 255;
					}

					// Write pixel.
					System.Buffer.BlockCopy(u32Buffer, index * 4, bitmap[i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Radial gradient. For each pixel it solves for the parameter t of the circle,
		/// interpolated between (x1, y1, r1) and (x2, y2, r2), that passes through the pixel, then
		/// looks the color up as the linear gradient does.
		/// </summary>
		internal static void SearchDirectory(Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			// Get the gradient coordinates.
			var coords = shading.CosShading[Core.PdfNames.Coords] as Core.Cos.PdfCosArray;
			// Coords holds two circles as x, y, radius triples; with fewer than six numbers
			// nothing is painted.
			if (coords == null || coords.Length < 6) return;
			double x1 = coords.GetElementAsNumber(0);
			double y1 = coords.GetElementAsNumber(1);
			double r1 = coords.GetElementAsNumber(2);
			double x2 = coords.GetElementAsNumber(3);
			double y2 = coords.GetElementAsNumber(4);
			double r2 = coords.GetElementAsNumber(5);

			// Get the gradient intervals.
			double t0 = 0;
			double t1 = 1;
			var intervals = shading.CosShading[Core.PdfNames.Domain] as Core.Cos.PdfCosArray;
			if (intervals != null && intervals.Length > 1)
			{
				t0 = intervals.GetElementAsNumber(0);
				t1 = intervals.GetElementAsNumber(1);
			}

			// Quadratic coefficient of a·t² + b·t + c = 0, from |p - c(t)|² = r(t)² with c(t) = p1
			// + t(p2 - p1) and r(t) = r1 + t(r2 - r1). It depends only on the circles, so it is
			// computed once.
			double a = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2);

			int plength = surface.Width;
			int pwdth = surface.Height;

			// Get the inverse transformation matrix.
			PdfMatrix matrix = new PdfMatrix(transform);
			matrix.Invert();

			bool rflag = false;

			// Special conditions.
			if (r1 > r2)
			{
				// rflag is set when the start circle is larger and the center distance, truncated
				// to an int, is below r1 - r2, so the end circle sits inside the start circle; the
				// root choice then prefers the smaller t.
				int cnt = (int)Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
				if (cnt < r1 - r2)
				{
					rflag = true;
				}
			}

			// Offsets inside each table entry: B at 0, G at 1, R at 2, A at 3, matching the int
			// packing used across the class.
			int O2 = 2;
			int O1 = 1;
			int O0 = 0;
			int O3 = 3;

			int[][] bitmap = surface.Bitmap;
			var values = new double[1];
			double[] colorValue;
			var u32Buffer = new byte[1024];
			var color = new byte[3];

			// Calculate brightness matrix.
			for (int i = 0; i < OptionsContext.lockID; i++)
			{
				values[0] = (t1 - t0) * i / 256 + t0;
				colorValue = shading.CalculateColor(values);
				shading.ColorSpace.ConvertToRgb(colorValue, 0, color, 0, conversionOptions);

				u32Buffer[4 * i + O3] = (byte)alpha;//alfa
				u32Buffer[4 * i + O2] = color[0];//R
				u32Buffer[4 * i + O1] = color[1];//G
				u32Buffer[4 * i + O0] = color[2];//B
			}

			for (int i = 0; i < pwdth; i++)
			{
				for (int j = 0; j < plength; j++)
				{
					// Calculate real coordinates.
					double x = j;
					double y = i;
					matrix.TransformPoint(ref x, ref y);

					// Per-pixel coefficients of the same equation. For circles (0,0,0) and
					// (0,0,10) and a pixel mapped to (5,0): a = -100, b = 0, c = 25.
					double b = -2 * ((x - x1) * (x2 - x1) + (y - y1) * (y2 - y1) + r1 * (r2 - r1));
					double c = (x - x1) * (x - x1) + (y - y1) * (y - y1) - r1 * r1;

					double tValue;
					// With a zero quadratic coefficient the equation is linear and its single root
					// is -c / b.
					if (a == 0)
					{
						tValue = -c / b;
					}
					else
					{
						// Solve the quadratic equation.
						double delta = b * b - 4 * a * c;
						// No real root means no circle of the family passes through the point, so
						// the pixel keeps its current value.
						if (delta < 0) continue;

						double sDelta = Math.Sqrt(delta);

						double tValue1;
						double tValue2;
						// Whatever the sign of a, this ordering leaves tValue1 as the smaller root
						// and tValue2 as the larger; in the example delta = 10000 and the roots
						// are -0.5 and 0.5.
						if (a > 0)
						{
							tValue1 = (-b - sDelta) / (2 * a);
							tValue2 = (-b + sDelta) / (2 * a);
						}
						else
						{
							tValue2 = (-b - sDelta) / (2 * a);
							tValue1 = (-b + sDelta) / (2 * a);
						}

						// With rflag the smaller root is used unless it is negative and Extend[0]
						// is off.
						if (rflag)
						{
							tValue = tValue1 >= 0 || shading.Extend[0] ? tValue1 : tValue2;
						}
						else
						{
							// Otherwise the larger root is used unless it exceeds 1 and Extend[1]
							// is off. The example picks 0.5, radius 5, index 127; a root whose
							// interpolated radius is negative is skipped just below.
							tValue = tValue2 <= 1 || shading.Extend[1] ? tValue2 : tValue1;
						}

						// Problems arising transformation.
						if (r1 + tValue * (r2 - r1) < 0) continue;
					}

					// The chosen t is scaled to a table index with the same truncation and Extend
					// handling as the linear gradient.
					int index = (int)(tValue * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
							continue;
						index = 0;
					}
					if (index >= OptionsContext.lockID)
					{
						if (!shading.Extend[1])
							continue;
						index = 255;
					}

					// Write pixel.
					System.Buffer.BlockCopy(u32Buffer, index * 4, bitmap[i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same radial solution as the int overload; table entries are laid out R, G, B, A for the
		/// byte row arrays.
		/// </summary>
		internal static void SearchDirectory(Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			// Get the gradient coordinates.
			var coords = shading.CosShading[Core.PdfNames.Coords] as Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 6) return;
			double x1 = coords.GetElementAsNumber(0);
			double y1 = coords.GetElementAsNumber(1);
			double r1 = coords.GetElementAsNumber(2);
			double x2 = coords.GetElementAsNumber(3);
			double y2 = coords.GetElementAsNumber(4);
			double r2 = coords.GetElementAsNumber(5);

			// Get the gradient intervals.
			double t0 = 0;
			double t1 = 1;
			var intervals = shading.CosShading[Core.PdfNames.Domain] as Core.Cos.PdfCosArray;
			if (intervals != null)
			{
				if (intervals.Length > 1)
				{
					t0 = intervals.GetElementAsNumber(0);
					t1 = intervals.GetElementAsNumber(1);
				}
			}

			// Identical coefficient, so a circle pair with equal center distance and radius
			// difference takes the linear branch here too.
			double a = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2);

			int plength = surface.Width;
			int pwdth = surface.Height;

			// Get the inverse transformation matrix.
			PdfMatrix matrix = new PdfMatrix(transform);
			matrix.Invert();

			bool rflag = false;

			// Special conditions.
			if (r1 > r2)
			{
				int cnt = (int)Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
				if (cnt < r1 - r2)
				{
					rflag = true;
				}
			}

			int O0 = 0;
			int O1 = 1;
			int O2 = 2;
			int O3 = 3;

			byte[][] bitmap = surface.Bitmap;
			var values = new double[1];
			double[] colorValue;
			var u32Buffer = new byte[1024];
			var color = new byte[3];

			// Calculate brightness matrix.
			for (int i = 0; i < OptionsContext.lockID; i++)
			{
				values[0] = (t1 - t0) * i / 256 + t0;
				colorValue = shading.CalculateColor(values);
				shading.ColorSpace.ConvertToRgb(colorValue, 0, color, 0, conversionOptions);

				u32Buffer[4 * i + O3] = (byte)alpha;//alfa
				u32Buffer[4 * i + O0] = color[0];//R
				u32Buffer[4 * i + O1] = color[1];//G
				u32Buffer[4 * i + O2] = color[2];//B
			}

			for (int i = 0; i < pwdth; i++)
			{
				for (int j = 0; j < plength; j++)
				{
					// Calculate real coordinates.
					double x = j;
					double y = i;
					matrix.TransformPoint(ref x, ref y);

					double b = -2 * ((x - x1) * (x2 - x1) + (y - y1) * (y2 - y1) + r1 * (r2 - r1));
					double c = (x - x1) * (x - x1) + (y - y1) * (y - y1) - r1 * r1;

					double tValue;
					if (a == 0)
					{
						tValue = -c / b;
					}
					else
					{
						// Solve the quadratic equation.
						double delta = b * b - 4 * a * c;
						// Pixels with no real root stay unpainted, as in the int overload.
						if (delta < 0) continue;

						double sDelta = Math.Sqrt(delta);

						double tValue1;
						double tValue2;
						if (a > 0)
						{
							tValue1 = (-b - sDelta) / (2 * a);
							tValue2 = (-b + sDelta) / (2 * a);
						}
						else
						{
							tValue2 = (-b - sDelta) / (2 * a);
							tValue1 = (-b + sDelta) / (2 * a);
						}

						if (rflag)
						{
							// Root choice matches the int overload: smaller root when the end
							// circle is inside the start circle, larger root otherwise, subject to
							// Extend.
							tValue = tValue1 >= 0 || shading.Extend[0] ? tValue1 : tValue2;
						}
						else
						{
							tValue = tValue2 <= 1 || shading.Extend[1] ? tValue2 : tValue1;
						}

						// Problems arising transformation.
						if (r1 + tValue * (r2 - r1) < 0) continue;
					}

					int index = (int)(tValue * 255);
					if (index < 0)
					{
						if (!shading.Extend[0])
							continue;
						index = 0;
					}
					if (index >= OptionsContext.lockID)
					{
						if (!shading.Extend[1])
							continue;
						index = 255;
					}

					// Write pixel.
					System.Buffer.BlockCopy(u32Buffer, index * 4, bitmap[i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh. A three-slot window of vertices is updated from each
		/// ReplaceToolbar result, and the window is painted as one triangle on every pass.
		/// </summary>
		internal static void ExitAspect(Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			AspectCollection trigAux = new AspectCollection();
			// Nothing is drawn if ReduceActivity rejects the shading.
			if (!trigAux.ReduceActivity(shading))
				return;

			var stack = new TreeNodeInvoker[] {
				new TreeNodeInvoker(),
				new TreeNodeInvoker(),
				new TreeNodeInvoker()
			};

			// Runs until IncreaseTreeNode becomes true; each pass hands one new vertex object to
			// ReplaceToolbar.
			while (!trigAux.IncreaseTreeNode)
			{
				var trigger = new TreeNodeInvoker();
				int state = trigAux.ReplaceToolbar(trigger, transform, conversionOptions);
				// A state of 0 starts a new triangle: trigger becomes its first vertex, and two
				// more ReplaceToolbar calls refill stack[1] and stack[2] in place.
				if (state == 0)
				{
					stack[0] = trigger;
					for (int i = 1; i < 3; i++)
					{
						int changeState = trigAux.ReplaceToolbar(stack[i], transform, conversionOptions);
					}
				}
				else
				{
					// Otherwise the new vertex extends the previous triangle. State 1 keeps the
					// edge stack[1]–stack[2]; any other state keeps stack[0] and stack[2]. In both
					// cases trigger lands in stack[2].
					if (state == 1)
						stack[0] = stack[1];
					stack[1] = stack[2];
					stack[2] = trigger;
				}

				// Paints after every vertex, so each flag value yields exactly one triangle per
				// pass.
				FillTriangle(surface, alpha, stack);
			}
		}

		/// <summary>
		/// Same triangle-window logic as the int overload, painting into byte rows.
		/// </summary>
		internal static void ExitAspect(Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			AspectCollection trigAux = new AspectCollection();
			if (!trigAux.ReduceActivity(shading)) return;

			var stack = new TreeNodeInvoker[] {
				new TreeNodeInvoker(),
				new TreeNodeInvoker(),
				new TreeNodeInvoker()
			};

			while (!trigAux.IncreaseTreeNode)
			{
				var trigger = new TreeNodeInvoker();
				int state = trigAux.ReplaceToolbar(trigger, transform, conversionOptions);
				if (state == 0)
				{
					stack[0] = trigger;
					for (int i = 1; i < 3; i++)
					{
						int changeState = trigAux.ReplaceToolbar(stack[i], transform, conversionOptions);
					}
				}
				else
				{
					if (state == 1)
						stack[0] = stack[1];
					stack[1] = stack[2];
					stack[2] = trigger;
				}

				FillTriangle(surface, alpha, stack);
			}
		}

		/// <summary>
		/// Lattice mesh. Rows of niu vertices are filled through DisableComponent into alternating
		/// halves of stack, and each pair of consecutive rows becomes 2 × (niu - 1) triangles.
		/// </summary>
		internal static void FreeFunction(Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			int niu = ReadVerticesPerRow(shading);
			// ReadVerticesPerRow returns 0 for a missing or unusable count, so at least two
			// vertices per row are required.
			if (niu < 2)
				return;
			AspectCollection trigAux = new AspectCollection();
			if (!trigAux.ReduceActivity(shading)) return;
			// Room for two rows of niu vertices; niu ≤ int.MaxValue / 2 keeps niu × 2 from
			// overflowing.
			var stack = new TreeNodeInvoker[niu * 2];
			for (int i = 0; i < stack.Length; i++)
				stack[i] = new TreeNodeInvoker();
			// The first row fills stack[0 .. niu); if it cannot be obtained nothing is painted.
			if (!trigAux.DisableComponent(stack, 0, niu, transform, conversionOptions))
				return;
			int state = 0;
			// This loop ends only when DisableComponent returns false for a further row.
			for (;;)
			{
				// findMatcher is the offset of the previous row and changeState the offset of the
				// row about to be filled; the two offsets swap halves every pass.
				int findMatcher = state*niu;
				int changeState = (1 - state)*niu;
				if (!trigAux.DisableComponent(stack, changeState, niu, transform, conversionOptions))
					return;
				var cargo = new TreeNodeInvoker[3];

				for (int i = 1; i < niu; i++)
				{
					// Each cell between columns i - 1 and i gives two triangles sharing the
					// diagonal from previous-row column i to new-row column i - 1. With niu = 3 on
					// the first pass they use stack indices (1, 3, 0), (1, 3, 4), (2, 4, 1) and
					// (2, 4, 5).
					cargo[0] = stack[findMatcher + i];
					cargo[1] = stack[changeState + i - 1];
					cargo[2] = stack[findMatcher + i - 1];
					FillTriangle(surface, alpha, cargo);

					// cargo[0] and cargo[1] stay in place; only the third vertex changes for the
					// second triangle of the cell.
					cargo[2] = stack[changeState + i];
					FillTriangle(surface, alpha, cargo);
				}
				// The row just read becomes the previous row, and the next DisableComponent call
				// overwrites the older half.
				state = 1 - state;
			}
		}

		/// <summary>
		/// Same lattice walk as the int overload, painting into byte rows.
		/// </summary>
		internal static void FreeFunction(Rendering.Core.GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			int niu = ReadVerticesPerRow(shading);
			if (niu < 2)
				return;
			AspectCollection trigAux = new AspectCollection();
			if (!trigAux.ReduceActivity(shading)) return;
			var stack = new TreeNodeInvoker[niu * 2];
			for (int i = 0; i < stack.Length; i++)
				stack[i] = new TreeNodeInvoker();
			if (!trigAux.DisableComponent(stack, 0, niu, transform, conversionOptions))
				return;
			int state = 0;
			for (;;)
			{
				int findMatcher = state*niu;
				int changeState = (1 - state)*niu;
				if (!trigAux.DisableComponent(stack, changeState, niu, transform, conversionOptions))
					return;
				var cargo = new TreeNodeInvoker[3];

				for (int i = 1; i < niu; i++)
				{
					cargo[0] = stack[findMatcher + i];
					cargo[1] = stack[changeState + i - 1];
					cargo[2] = stack[findMatcher + i - 1];
					FillTriangle(surface, alpha, cargo);

					cargo[2] = stack[changeState + i];
					FillTriangle(surface, alpha, cargo);
				}
				state = 1 - state;
			}
		}


		/// <summary>
		/// Fills one triangle. For each surface row in its Y range it finds the two edge crossings,
		/// interpolates color along both crossed edges and steps it linearly across the span.
		/// lockID serves as vertex X, pathHeader as Y, and lastUri, nextSyncObject and
		/// propStoreInitialized become R, G, B after scaling by 255.
		/// </summary>
		static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, TreeNodeInvoker[] vertices)
		{
			double minRange = vertices[0].pathHeader;
			double maxRangeValue = vertices[0].pathHeader;
			for (int i = 1; i < 3; i++)
			{
				if (minRange > vertices[i].pathHeader)
					minRange = vertices[i].pathHeader;
				if (maxRangeValue < vertices[i].pathHeader)
					maxRangeValue = vertices[i].pathHeader;
			}

			// When all vertices share one Y the triangle has no height and covers no row.
			if (minRange == maxRangeValue)
				return;

			// Rows run from the floor of the lowest Y to the ceiling of the highest, clipped to 0
			// here and to Height - 1 below; rows beyond the triangle get no crossings and are
			// skipped.
			int startIdx = (int)Math.Floor(minRange);
			int endIdx = (int)Math.Ceiling(maxRangeValue);
			if (startIdx < 0) startIdx = 0;

			int maxLen = surface.Width;
			int pH = surface.Height;

			var color = new byte[4];
			double[] xCoord = new double[3];
			double[] rCoord = new double[3];
			double[] gCoord = new double[3];
			double[] bCoord = new double[3];

			// B, G, R, A byte order, so a four-byte copy into an int row reads back as alpha, red,
			// green, blue from high to low bits on a little-endian platform.
			int O0 = 2;
			int O1 = 1;
			int O2 = 0;
			int O3 = 3;

			var bitmap = surface.Bitmap;
			color[O3] = (byte)alpha;

			if (endIdx >= pH)
				endIdx = pH - 1;

			for (int i = startIdx; i <= endIdx; i++)
			{
				int cnt = 0;
				for (int j = 0; j < 3; j++)
				{
					var zone1 = vertices[j];
					var zone2 = vertices[(j + 1) % 3];
					// xCoord[cnt] receives the crossing; cnt advances only on a hit, so the first
					// two crossings fill slots 0 and 1.
					if (IntersectEdge(i, zone1.lockID, zone1.pathHeader, zone2.lockID, zone2.pathHeader, out xCoord[cnt]))
					{
						// Each component uses the same edge fraction (i - y1) / (y2 - y1) as x,
						// and IntersectEdge has already excluded horizontal edges, so the
						// denominator is nonzero.
						rCoord[cnt] = zone1.lastUri + (zone2.lastUri - zone1.lastUri) * (i - zone1.pathHeader) / (zone2.pathHeader - zone1.pathHeader);
						gCoord[cnt] = zone1.nextSyncObject + (zone2.nextSyncObject - zone1.nextSyncObject) * (i - zone1.pathHeader) / (zone2.pathHeader - zone1.pathHeader);
						bCoord[cnt] = zone1.propStoreInitialized + (zone2.propStoreInitialized - zone1.propStoreInitialized) * (i - zone1.pathHeader) / (zone2.pathHeader - zone1.pathHeader);
						cnt++;
					}
				}
				// Only rows with exactly two crossings are painted.
				if (cnt != 2)
					continue;
				int rangeMin;
				int rangeMax;
				int leftIdx;
				int rightIdx;
				// Orders the crossings so the span runs left to right and each end keeps its own
				// color; crossings 7.2 and 2.5 give columns 2 to 8, with the left end in slot 1.
				if (xCoord[0] < xCoord[1])
				{
					rangeMin = (int)Math.Floor(xCoord[0]);
					rangeMax = (int)Math.Ceiling(xCoord[1]);
					leftIdx = 0;
					rightIdx = 1;
				}
				else
				{
					rangeMin = (int)Math.Floor(xCoord[1]);
					rangeMax = (int)Math.Ceiling(xCoord[0]);
					leftIdx = 1;
					rightIdx = 0;
				}
				// Clipping changes only where writing starts and stops; the step sizes below still
				// use the unclipped span, so colors stay where they would be without clipping.
				int offset = rangeMin;
				int index2 = rangeMax;
				if (offset < 0)
					offset = 0;
				if (index2 > maxLen)
					index2 = maxLen;

				// Per-column increment over the whole unclipped span: red 0.2 at column 2 and 0.8
				// at column 8 gives rStep 0.1.
				double rStep = (rCoord[rightIdx] - rCoord[leftIdx]) / (rangeMax - rangeMin);
				double gStep = (gCoord[rightIdx] - gCoord[leftIdx]) / (rangeMax - rangeMin);
				double bStep = (bCoord[rightIdx] - bCoord[leftIdx]) / (rangeMax - rangeMin);
				// Starts at the left color advanced by any columns clipped off the left edge; the
				// loop adds one step before each write.
				double rValue = rCoord[leftIdx] + (offset - rangeMin) * rStep;
				double gValue = gCoord[leftIdx] + (offset - rangeMin) * gStep;
				double bValue = bCoord[leftIdx] + (offset - rangeMin) * bStep;
				for (int j = offset; j < index2; j++)
				{
					rValue += rStep;
					gValue += gStep;
					bValue += bStep;
					// Components are taken as fractions of 1; value × 255 + 0.5 rounds to the
					// nearest byte, so 0.5 gives 128.
					color[O0] = (byte)(rValue * 255 + 0.5);
					color[O1] = (byte)(gValue * 255 + 0.5);
					color[O2] = (byte)(bValue * 255 + 0.5);
					// Writes the four bytes of the pixel at byte offset j × 4 of row i.
					System.Buffer.BlockCopy(color, 0, bitmap[i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Same row-by-row triangle fill as the int overload, writing R, G, B, A bytes into byte
		/// rows.
		/// </summary>
		static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, TreeNodeInvoker[] vertices)
		{
			double yMin = vertices[0].pathHeader;
			double yMax = vertices[0].pathHeader;
			for (int i = 1; i < 3; i++)
			{
				if (yMin > vertices[i].pathHeader)
					yMin = vertices[i].pathHeader;
				if (yMax < vertices[i].pathHeader)
					yMax = vertices[i].pathHeader;
			}

			if (yMin == yMax)
				return;

			int startIdx = (int)Math.Floor(yMin);
			int endIdx = (int)Math.Ceiling(yMax);
			if (startIdx < 0) startIdx = 0;

			int maxLen = surface.Width;
			int maxIdx = surface.Height;

			var color = new byte[4];
			double[] xCoord = new double[3];
            var rCoord = new double[3];
			var gCoord = new double[3];
			var bCoord = new double[3];

			// R, G, B, A order for byte rows, unlike the B, G, R, A order of the int overload.
			int O0 = 0;
			int O1 = 1;
			int O2 = 2;
			int O3 = 3;

			var bitmap = surface.Bitmap;
			color[O3] = (byte)alpha;

			if (endIdx >= maxIdx)
				endIdx = maxIdx - 1;

			for (int i = startIdx; i <= endIdx; i++)
			{
				int cnt = 0;
				for (int j = 0; j < 3; j++)
				{
					var pt1 = vertices[j];
					var pt2 = vertices[(j + 1) % 3];
					if (IntersectEdge(i, pt1.lockID, pt1.pathHeader, pt2.lockID, pt2.pathHeader, out xCoord[cnt]))
					{
						rCoord[cnt] = pt1.lastUri + (pt2.lastUri - pt1.lastUri) * (i - pt1.pathHeader) / (pt2.pathHeader - pt1.pathHeader);
						gCoord[cnt] = pt1.nextSyncObject + (pt2.nextSyncObject - pt1.nextSyncObject) * (i - pt1.pathHeader) / (pt2.pathHeader - pt1.pathHeader);
						bCoord[cnt] = pt1.propStoreInitialized + (pt2.propStoreInitialized - pt1.propStoreInitialized) * (i - pt1.pathHeader) / (pt2.pathHeader - pt1.pathHeader);
						cnt++;
					}
				}
				if (cnt != 2)
					continue;
				int startIdx2;
				int endIdx2;
				int leftIdx;
				int rightIdx;
				if (xCoord[0] < xCoord[1])
				{
					startIdx2 = (int)Math.Floor(xCoord[0]);
					endIdx2 = (int)Math.Ceiling(xCoord[1]);
					leftIdx = 0;
					rightIdx = 1;
				}
				else
				{
					startIdx2 = (int)Math.Floor(xCoord[1]);
					endIdx2 = (int)Math.Ceiling(xCoord[0]);
					leftIdx = 1;
					rightIdx = 0;
				}
				int startIdx3 = startIdx2;
				int endIdx3 = endIdx2;
				if (startIdx3 < 0)
					startIdx3 = 0;
				if (endIdx3 > maxLen)
					endIdx3 = maxLen;

				// Steps use the unclipped span, as in the int overload, so clipping does not shift
				// the colors.
				double rStep = (rCoord[rightIdx] - rCoord[leftIdx]) / (endIdx2 - startIdx2);
				double gStep = (gCoord[rightIdx] - gCoord[leftIdx]) / (endIdx2 - startIdx2);
				double bStep = (bCoord[rightIdx] - bCoord[leftIdx]) / (endIdx2 - startIdx2);
				double rValue = rCoord[leftIdx] + (startIdx3 - startIdx2) * rStep;
				double gValue = gCoord[leftIdx] + (startIdx3 - startIdx2) * gStep;
				double bValue = bCoord[leftIdx] + (startIdx3 - startIdx2) * bStep;
				for (int j = startIdx3; j < endIdx3; j++)
				{
					rValue += rStep;
					gValue += gStep;
					bValue += bStep;
					color[O0] = (byte)(rValue * 255 + 0.5);
					color[O1] = (byte)(gValue * 255 + 0.5);
					color[O2] = (byte)(bValue * 255 + 0.5);
					System.Buffer.BlockCopy(color, 0, bitmap[i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Function-based shading on a single-array surface. Pixel (j, i) lives at element i ×
		/// Width + j, and the bitmap type decides between packed ints and four bytes per pixel.
		/// </summary>
		internal static void ExtractControl(Rendering.Core.GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			// Get transformation matrix.
			PdfMatrix matrix = GetShadingMatrix(shading, transform);
			if (matrix == null) return;

			// Get the gradient intervals.
            var coords = shading.CosShading[Core.PdfNames.Domain] as Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 4) return;
			double left = coords.GetElementAsNumber(0);
			double right = coords.GetElementAsNumber(1);
			double top = coords.GetElementAsNumber(2);
			double btm = coords.GetElementAsNumber(3);

			int plength = surface.Width;
			int pwdth = surface.Height;
			double[] values = new double[2];
			double[] colorValue;
			byte[] color = new byte[4];
			color[3] = (byte)alpha;

			// An int surface gets packed ARGB values; a surface of neither type is left unpainted.
			var surfaceUint = surface as PdfIntRenderingSurface;
			if (surfaceUint != null)
			{
				int[] bitmap = surfaceUint.Bitmap;
				for (int i = 0; i < pwdth; i++)
				{
					for (int j = 0; j < plength; j++)
					{
						// Real pixel coordinates.
						double x = j;
						double y = i;
						matrix.TransformPoint(ref x, ref y);

						// Check if the pixel should be painted.
						if (x < left || x > right || y < top || y > btm)
							continue;

						// Prepare the intervals to calculate the brightness.
						values[0] = x;
						values[1] = y;

						// Get pixel brightness.
						colorValue = shading.CalculateColor(values);

						// Paint pixel
						shading.ColorSpace.ConvertToRgb(colorValue, 0, color, 0, conversionOptions);
						// Row-major index: row i starts at element i × plength.
						bitmap[i * plength + j] = (alpha << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

					}
				}
				// Returns so the byte branch below is not tried for an int surface.
				return;
			}

			var surfaceByte = surface as PdfByteRenderingSurface;
			if (surfaceByte != null)
			{
				byte[] bitmap = surfaceByte.Bitmap;
				for (int i = 0; i < pwdth; i++)
				{
					for (int j = 0; j < plength; j++)
					{
						// Real pixel coordinates.
						double x = j;
						double y = i;
						matrix.TransformPoint(ref x, ref y);

						// Check if the pixel should be painted.
						if (x < left || x > right || y < top || y > btm)
							continue;

						// Prepare the intervals to calculate the brightness.
						values[0] = x;
						values[1] = y;

						// Get pixel brightness.
						colorValue = shading.CalculateColor(values);

						// Paint pixel
						shading.ColorSpace.ConvertToRgb(colorValue, 0, color, 0, conversionOptions);
						// Byte offset (i × plength + j) × 4 addresses the four bytes of the same
						// pixel in the flat byte array.
						System.Buffer.BlockCopy(color, 0, bitmap, (i * plength + j) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Linear gradient on a single-array surface; the layout of the table entries is chosen
		/// from the bitmap type before any pixel is written.
		/// </summary>
		internal static void CleanAssembly(Rendering.Core.GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			// Get gradient coordinates.
            var coords = shading.CosShading[Core.PdfNames.Coords] as Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 4) return;
			double x1 = coords.GetElementAsNumber(0);
			double y1 = coords.GetElementAsNumber(1);
			double x2 = coords.GetElementAsNumber(2);
			double y2 = coords.GetElementAsNumber(3);

			// Get gradient intervals.
			double t0 = 0;
			double t1 = 1;
			var intervals = shading.CosShading[Core.PdfNames.Domain] as Core.Cos.PdfCosArray;
			if (intervals != null)
			{
				if (intervals.Length > 1)
				{
					t0 = intervals.GetElementAsNumber(0);
					t1 = intervals.GetElementAsNumber(1);
				}
			}

			int plength = surface.Width;
			int pwdth = surface.Height;

			double dx = x2 - x1;
			double dy = y2 - y1;
			double d = dx * dx + dy * dy;

			// Get the inverse transformation matrix.
			PdfMatrix matrix = new PdfMatrix(transform);
			matrix.Invert();

			// Held as Array so that one BlockCopy call serves both int[] and byte[] bitmaps;
			// BlockCopy counts in bytes for either.
			Array bitmap = null;
			int O0 = 0;
			int O1 = 0;
			int O2 = 0;
			int O3 = 0;
			var surfaceUint = surface as PdfIntRenderingSurface;
			if (surfaceUint != null)
			{
				// Int bitmaps get B, G, R, A bytes, which read back as ARGB ints on a
				// little-endian platform; byte bitmaps below get R, G, B, A.
				bitmap = surfaceUint.Bitmap;
				O3 = 3;
				O0 = 2;
				O1 = 1;
				O2 = 0;
			}
			else
			{
				var surfaceByte = surface as PdfByteRenderingSurface;
				if (surfaceByte != null)
				{
					O0 = 0;
					O1 = 1;
					O2 = 2;
					O3 = 3;
					bitmap = surfaceByte.Bitmap;
				}
			}

			// If the surface is neither an int nor a byte surface, nothing is painted.
			if (bitmap != null)
			{
				var values = new double[1];
				double[] colorValue;
				byte[] u32Buffer = new byte[1024];
				var color = new byte[3];


				// Calculate brightness matrix.
				for (int i = 0; i < OptionsContext.lockID; i++)
				{
					// Same 256-step sampling of the domain as the strip overloads.
					values[0] = (t1 - t0) * i / 256 + t0;
					colorValue = shading.CalculateColor(values);
					shading.ColorSpace.ConvertToRgb(colorValue, 0, color, 0, conversionOptions);

					u32Buffer[4 * i + O3] = (byte)alpha;//alfa
					u32Buffer[4 * i + O0] = color[0];//R
					u32Buffer[4 * i + O1] = color[1];//G
					u32Buffer[4 * i + O2] = color[2];//B

				}

				// t = [(x - x1) * dx + (y - y1) * dy] / d
				for (int i = 0; i < pwdth; i++)
				{
					for (int j = 0; j < plength; j++)
					{
						// Calculate real coordinates.
						double x = j;
						double y = i;
						matrix.TransformPoint(ref x, ref y);

						// Calculate index t.
						double t = ((x - x1) * dx + (y - y1) * dy) / d;

						// Index handling and Extend rules match the strip overloads; only the
						// destination offset differs.
						int index = (int)(t * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
								continue;
							index = 0;
						}
						else if (index >= OptionsContext.lockID)
						{
							if (!shading.Extend[1])
								continue;
							index = 255;
						}

						// Write pixel.
						System.Buffer.BlockCopy(u32Buffer, index * 4, bitmap, (i * plength + j) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial gradient on a single-array surface, combining the quadratic solution of the strip
		/// overloads with a bitmap layout chosen at runtime.
		/// </summary>
		internal static void SearchDirectory(Rendering.Core.GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			// Get the gradient coordinates.
            var coords = shading.CosShading[Core.PdfNames.Coords] as Core.Cos.PdfCosArray;
			if (coords == null || coords.Length < 6) return;
			double x1 = coords.GetElementAsNumber(0);
			double y1 = coords.GetElementAsNumber(1);
			double r1 = coords.GetElementAsNumber(2);
			double x2 = coords.GetElementAsNumber(3);
			double y2 = coords.GetElementAsNumber(4);
			double r2 = coords.GetElementAsNumber(5);

			// Get the gradient intervals.
			double t0 = 0;
			double t1 = 1;
			var intervals = shading.CosShading[Core.PdfNames.Domain] as Core.Cos.PdfCosArray;
			if (intervals != null && intervals.Length > 1)
			{
				t0 = intervals.GetElementAsNumber(0);
				t1 = intervals.GetElementAsNumber(1);
			}

			// Shared by every pixel; a zero value switches each pixel to the linear solution.
			double a = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2) - (r1 - r2) * (r1 - r2);

			int plength = surface.Width;
			int pwdth = surface.Height;

			// Get the inverse transformation matrix.
			PdfMatrix matrix = new PdfMatrix(transform);
			matrix.Invert();

			bool rflag = false;

			// Special conditions.
			if (r1 > r2)
			{
				int cnt = (int)Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
				if (cnt < r1 - r2)
				{
					rflag = true;
				}
			}

			// Same layout choice as the flat linear gradient: B, G, R, A for int bitmaps and R, G,
			// B, A for byte bitmaps.
			Array bitmap = null;
			int O0 = 0;
			int O1 = 0;
			int O2 = 0;
			int O3 = 0;
			var surfaceUint = surface as PdfIntRenderingSurface;
			if (surfaceUint != null)
			{
				bitmap = surfaceUint.Bitmap;
				O3 = 3;
				O0 = 2;
				O1 = 1;
				O2 = 0;
			}
			else
			{
				var surfaceByte = surface as PdfByteRenderingSurface;
				if (surfaceByte != null)
				{
					O0 = 0;
					O1 = 1;
					O2 = 2;
					O3 = 3;
					bitmap = surfaceByte.Bitmap;
				}
			}

			if (bitmap != null)
			{
				var values = new double[1];
				double[] colorValue;
				byte[] u32Buffer = new byte[1024];
				var color = new byte[3];

				// Calculate brightness matrix.
				for (int i = 0; i < OptionsContext.lockID; i++)
				{
					values[0] = (t1 - t0) * i / 256 + t0;
					colorValue = shading.CalculateColor(values);
					shading.ColorSpace.ConvertToRgb(colorValue, 0, color, 0, conversionOptions);

					u32Buffer[4 * i + O3] = (byte)alpha;//alfa
					u32Buffer[4 * i + O0] = color[0];//R
					u32Buffer[4 * i + O1] = color[1];//G
					u32Buffer[4 * i + O2] = color[2];//B
				}

				for (int i = 0; i < pwdth; i++)
				{
					for (int j = 0; j < plength; j++)
					{
						// Calculate real coordinates.
						double x = j;
						double y = i;
						matrix.TransformPoint(ref x, ref y);

						double b = -2 * ((x - x1) * (x2 - x1) + (y - y1) * (y2 - y1) + r1 * (r2 - r1));
						double c = (x - x1) * (x - x1) + (y - y1) * (y - y1) - r1 * r1;

						double tValue;
						// Root computation and choice are the same as in the strip overloads.
						if (a == 0)
						{
							tValue = -c / b;
						}
						else
						{
							// Solve the quadratic equation.
							double delta = b * b - 4 * a * c;
							if (delta < 0) continue;

							double sDelta = Math.Sqrt(delta);

							double tValue1;
							double tValue2;
							if (a > 0)
							{
								tValue1 = (-b - sDelta) / (2 * a);
								tValue2 = (-b + sDelta) / (2 * a);
							}
							else
							{
								tValue2 = (-b - sDelta) / (2 * a);
								tValue1 = (-b + sDelta) / (2 * a);
							}

							if (rflag)
							{
								tValue = tValue1 >= 0 || shading.Extend[0] ? tValue1 : tValue2;
							}
							else
							{
								tValue = tValue2 <= 1 || shading.Extend[1] ? tValue2 : tValue1;
							}

							// Problems arising transformation.
							if (r1 + tValue * (r2 - r1) < 0) continue;
						}

						// The copy below uses (i × plength + j) × 4, a byte offset valid for
						// either bitmap type.
						int index = (int)(tValue * 255);
						if (index < 0)
						{
							if (!shading.Extend[0])
								continue;
							index = 0;
						}
						if (index >= OptionsContext.lockID)
						{
							if (!shading.Extend[1])
								continue;
							index = 255;
						}

						// Write pixel.
						System.Buffer.BlockCopy(u32Buffer, index * 4, bitmap, (i * plength + j) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Same triangle-window logic as the strip overloads; the flat FillTriangle resolves the
		/// bitmap type for every triangle.
		/// </summary>
		internal static void ExitAspect(Rendering.Core.GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			AspectCollection trigAux = new AspectCollection();
			if (!trigAux.ReduceActivity(shading))
				return;

			var stack = new TreeNodeInvoker[] {
				new TreeNodeInvoker(),
				new TreeNodeInvoker(),
				new TreeNodeInvoker()
			};

			while (!trigAux.IncreaseTreeNode)
			{
				var trigger = new TreeNodeInvoker();
				// The returned state decides which earlier vertices the new one joins, exactly as
				// in the strip overloads.
				int state = trigAux.ReplaceToolbar(trigger, transform, conversionOptions);
				if (state == 0)
				{
					stack[0] = trigger;
					for (int i = 1; i < 3; i++)
					{
						int changeState = trigAux.ReplaceToolbar(stack[i], transform, conversionOptions);
					}
				}
				else
				{
					if (state == 1)
						stack[0] = stack[1];
					stack[1] = stack[2];
					stack[2] = trigger;
				}

				FillTriangle(surface, alpha, stack);
			}
		}

		/// <summary>
		/// Same lattice walk as the strip overloads, painting each triangle through the
		/// flat-surface FillTriangle.
		/// </summary>
		internal static void FreeFunction(Rendering.Core.GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int conversionOptions)
		{
			int niu = ReadVerticesPerRow(shading);
			if (niu < 2)
				return;
			AspectCollection trigAux = new AspectCollection();
			if (!trigAux.ReduceActivity(shading)) return;
			var stack = new TreeNodeInvoker[niu * 2];
			for (int i = 0; i < stack.Length; i++)
				stack[i] = new TreeNodeInvoker();
			// The first row must be filled before the loop pairs rows.
			if (!trigAux.DisableComponent(stack, 0, niu, transform, conversionOptions))
				return;
			int state = 0;
			for (;;)
			{
				int findMatcher = state*niu;
				int changeState = (1 - state)*niu;
				if (!trigAux.DisableComponent(stack, changeState, niu, transform, conversionOptions))
					return;
				var cargo = new TreeNodeInvoker[3];

				for (int i = 1; i < niu; i++)
				{
					cargo[0] = stack[findMatcher + i];
					cargo[1] = stack[changeState + i - 1];
					cargo[2] = stack[findMatcher + i - 1];
					FillTriangle(surface, alpha, cargo);

					cargo[2] = stack[changeState + i];
					FillTriangle(surface, alpha, cargo);
				}
				state = 1 - state;
			}
		}

		/// <summary>
		/// Reads the number of vertices per lattice row; returns 0 when the value cannot hold two rows.
		/// </summary>
		static int ReadVerticesPerRow(Rendering.Core.GraphicShading shading)
		{
			// A missing VerticesPerRow entry yields the default 0, which fails the range test; a
			// fractional count such as 3.7 is truncated to 3 by the cast.
			double value = shading.CosShading.GetKeyValueAsNumber(Core.PdfNames.VerticesPerRow, 0);
			// The upper bound keeps twice the count, the size of the two-row vertex buffer, within
			// int range.
			if (double.IsNaN(value) || value < 2 || value > int.MaxValue / 2)
				return 0;
			return (int)value;
		}

		/// <summary>
		/// Same row-by-row triangle fill as the strip overloads, but each pixel goes to element i ×
		/// Width + j of one array whose type is checked on every call.
		/// </summary>
		static void FillTriangle(PdfRenderingSurface surface, int alpha, TreeNodeInvoker[] vertices)
		{
			double minRange = vertices[0].pathHeader;
			double maxRangeValue = vertices[0].pathHeader;
			for (int i = 1; i < 3; i++)
			{
				if (minRange > vertices[i].pathHeader)
					minRange = vertices[i].pathHeader;
				if (maxRangeValue < vertices[i].pathHeader)
					maxRangeValue = vertices[i].pathHeader;
			}

			// 3 vertices with the same Y coordinate.
			if (minRange == maxRangeValue)
				return;

			// Row range is clipped to the surface the same way as in the strip overloads.
			int startIdx = (int)Math.Floor(minRange);
			int endIdx = (int)Math.Ceiling(maxRangeValue);
			if (startIdx < 0) startIdx = 0;

			int plength = surface.Width;  // columns
			int pwdth = surface.Height;   // rows

			var color = new byte[4];
			double[] xCoord = new double[3];
			double[] rCoord = new double[3];
			double[] gCoord = new double[3];
			double[] bCoord = new double[3];

			// Offsets follow the gradient methods: int bitmaps take B, G, R, A and byte bitmaps R,
			// G, B, A.
			Array bitmap = null;
			int O0 = 0;
			int O1 = 0;
			int O2 = 0;
			int O3 = 0;
			var surfaceUint = surface as PdfIntRenderingSurface;
			if (surfaceUint != null)
			{
				bitmap = surfaceUint.Bitmap;
				O3 = 3;
				O0 = 2;
				O1 = 1;
				O2 = 0;
			}
			else
			{
				var surfaceByte = surface as PdfByteRenderingSurface;
				if (surfaceByte != null)
				{
					O0 = 0;
					O1 = 1;
					O2 = 2;
					O3 = 3;
					bitmap = surfaceByte.Bitmap;
				}
			}

			// Write the alpha component.
			color[O3] = (byte)alpha;

			// Detect boundary.
			if (endIdx >= pwdth) endIdx = pwdth - 1;

			// One pass per surface row, treated as a horizontal ray against the three edges.
			for (int i = startIdx; i <= endIdx; i++)
			{
				// Calculate intersection of the ray with the sides of the triangle.
				int cnt = 0;
				for (int j = 0; j < 3; j++)
				{
					var zone1 = vertices[j];
					var zone2 = vertices[(j + 1) % 3];
					if (IntersectEdge(i, zone1.lockID, zone1.pathHeader, zone2.lockID, zone2.pathHeader, out xCoord[cnt]))
					{
						rCoord[cnt] = zone1.lastUri + (zone2.lastUri - zone1.lastUri) * (i - zone1.pathHeader) / (zone2.pathHeader - zone1.pathHeader);
						gCoord[cnt] = zone1.nextSyncObject + (zone2.nextSyncObject - zone1.nextSyncObject) * (i - zone1.pathHeader) / (zone2.pathHeader - zone1.pathHeader);
						bCoord[cnt] = zone1.propStoreInitialized + (zone2.propStoreInitialized - zone1.propStoreInitialized) * (i - zone1.pathHeader) / (zone2.pathHeader - zone1.pathHeader);
						cnt++;
					}
				}
				// Rows without exactly two crossings are skipped.
				if (cnt != 2)
					continue;

				// Determine the order of coordinates.
				int startIdx2;
				int endIdx2;
				int leftIdx;
				int rightIdx;
				if (xCoord[0] < xCoord[1])
				{
					startIdx2 = (int)Math.Floor(xCoord[0]);
					endIdx2 = (int)Math.Ceiling(xCoord[1]);
					leftIdx = 0;
					rightIdx = 1;
				}
				else
				{
					startIdx2 = (int)Math.Floor(xCoord[1]);
					endIdx2 = (int)Math.Ceiling(xCoord[0]);
					leftIdx = 1;
					rightIdx = 0;
				}

				// Clipped bounds control where pixels are written; the unclipped bounds still set
				// the color steps.
				int startIdx3 = startIdx2;
				int endIdx3 = endIdx2;
				if (startIdx3 < 0) startIdx3 = 0;
				if (endIdx3 > plength) endIdx3 = plength;

				// For red 0.2 at the left end and 0.8 at the right end over six columns, rStep is
				// 0.1.
				double rStep = (rCoord[rightIdx] - rCoord[leftIdx]) / (endIdx2 - startIdx2);
				double gStep = (gCoord[rightIdx] - gCoord[leftIdx]) / (endIdx2 - startIdx2);
				double bStep = (bCoord[rightIdx] - bCoord[leftIdx]) / (endIdx2 - startIdx2);
				double rValue = rCoord[leftIdx] + (startIdx3 - startIdx2) * rStep;
				double gValue = gCoord[leftIdx] + (startIdx3 - startIdx2) * gStep;
				double bValue = bCoord[leftIdx] + (startIdx3 - startIdx2) * bStep;
				for (int j = startIdx3; j < endIdx3; j++)
				{
					rValue += rStep;
					gValue += gStep;
					bValue += bStep;

					// Write the color component.
					color[O0] = (byte)(rValue * 255 + 0.5);
					color[O1] = (byte)(gValue * 255 + 0.5);
					color[O2] = (byte)(bValue * 255 + 0.5);

					// (i × plength + j) × 4 is the byte offset of pixel (j, i) in either array
					// type.
					System.Buffer.BlockCopy(color, 0, bitmap, (i * plength + j) * 4, 4);
				}
			}
		}
	}
}
