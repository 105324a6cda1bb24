using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Class that manages shading patterns
	/// </summary>
	internal class ConfigManager
	{
		/// <summary>
		/// Number of entries in the colour lookup tables built by the axial and radial fills. Each
		/// table holds 4 bytes per entry.
		/// </summary>
		internal const int ColorTableSize = 256;

		/// <summary>
		/// Resolves the pattern space to the shading space
		/// </summary>
		/// <param name="shading">The shading to inspect</param>
		/// <param name="patternMatrix">The current matrix of the shading pattern</param>
		/// <returns>the resulting pattern-space to shading-space transform matrix</returns>
		private static PdfMatrix ResolveQueue(GraphicShading shading, PdfMatrix patternMatrix)
		{
			var shadingMatrix = new PdfMatrix();
			var matrix = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrix != null)
				shadingMatrix = new PdfMatrix(matrix.GetElementAsNumber(0), matrix.GetElementAsNumber(1), matrix.GetElementAsNumber(2),
											  matrix.GetElementAsNumber(3), matrix.GetElementAsNumber(4), matrix.GetElementAsNumber(5));

			var resulting = new PdfMatrix(patternMatrix);
			resulting.Invert();
			var si = new PdfMatrix(shadingMatrix);
			si.Invert();
			resulting.Multiply(si, true);
			return resulting;
		}

		/// <summary>
		/// Computes where the segment from (x0, y0) to (x1, y1) crosses the horizontal line at y.
		/// </summary>
		/// <param name="y">The y coordinate of the horizontal line.</param>
		/// <param name="x0">The x coordinate of the segment start.</param>
		/// <param name="y0">The y coordinate of the segment start.</param>
		/// <param name="x1">The x coordinate of the segment end.</param>
		/// <param name="y1">The y coordinate of the segment end.</param>
		/// <param name="x">Receives the x coordinate of the crossing.</param>
		/// <returns>true if the line crosses the segment</returns>
		private static bool PrintPartition(int y, double x0, double y0, double x1, double y1, ref double x)
		{
			// A horizontal edge would divide by zero below and adds no crossing of its own. Its
			// ends are found through the neighbouring edges.
			if (y0 == y1)
			{
				return false;
			}

			if (y0 < y1)
			{
				if (y < y0 || y > y1)
				{
					return false;
				}
			}
			else
			{
				if (y < y1 || y > y0)
				{
					return false;
				}
			}

			// Linear interpolation along the edge. For example, the edge (0,0)-(10,20) at y = 5
			// gives x = 0 + 10 * 5 / 20 = 2.5.
			x = x0 + (x1 - x0) * (y - y0) / (y1 - y0);
			return true;
		}

		/// <summary>
		/// Fills a function-based shading into a strip of packed 32-bit pixels. Each pixel is
		/// mapped into shading space, and the colour function is called directly for it, with no
		/// lookup table.
		/// </summary>
		internal static void SortConnection(GraphicShading shading, PdfStripRenderingSurface<int> bitmap, PdfMatrix matrix, int shapeLength, int stripWidth)
		{
			var resulting = ResolveQueue(shading, matrix);
			if (resulting == null)
				return;

			// Here Domain carries four numbers: xmin, xmax, ymin, ymax. With fewer than four,
			// nothing is drawn.
			var cosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (cosArray.Length < 4)
				return;

			double shead = cosArray.GetElementAsNumber(0);
			double stail = cosArray.GetElementAsNumber(1);
			double satk = cosArray.GetElementAsNumber(2);
			double sprev = cosArray.GetElementAsNumber(3);
			var sw = bitmap.Width;
			var sh = bitmap.Height;
			var checker = new double[2];
			var colors = new byte[4];
			// The alpha byte is the same for every pixel of this fill.
			colors[3] = (byte)shapeLength;
			var bitmaps = bitmap.Bitmap;
			double x;
			double y;
			for (int ypr = 0; ypr < sh; ypr++)
			{
				for (int xpr = 0; xpr < sw; xpr++)
				{
					x = xpr;
					y = ypr;
					resulting.TransformPoint(ref x, ref y);
					// Pixels that map outside the domain are skipped and keep whatever the surface
					// already held.
					if (x < shead || x > stail || y < satk || y > sprev)
						continue;

					checker[0] = x;
					checker[1] = y;
					var channel = shading.CalculateColor(checker);
					shading.ColorSpace.ConvertToRgb(channel, 0, colors, 0, stripWidth);
					// Packs alpha, red, green and blue from the high byte down, as 0xAARRGGBB.
					bitmaps[ypr][xpr] = (shapeLength << 24) + (colors[0] << 16) + (colors[1] << 8) + colors[2];
				}
			}
		}
		/// <summary>
		/// Same function-based fill for a strip of 4-byte pixels. The converted colour buffer, with
		/// alpha in byte 3, is copied as is.
		/// </summary>
		internal static void SortConnection(GraphicShading shading, PdfStripRenderingSurface<byte> bitmap, PdfMatrix matrix, int shapeLength, int stripWidth)
		{
			var resulting = ResolveQueue(shading, matrix);
			if (resulting == null)
				return;
			var cosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (cosArray.Length < 4)
				return;
			double shead = cosArray.GetElementAsNumber(0);
			double stail = cosArray.GetElementAsNumber(1);
			double satk = cosArray.GetElementAsNumber(2);
			double sprev = cosArray.GetElementAsNumber(3);
			var sw = bitmap.Width;
			var sh = bitmap.Height;
			var checker = new double[2];
			var colors = new byte[4];
			colors[3] = (byte)shapeLength;
			var bitmaps = bitmap.Bitmap;
			double x;
			double y;
			for (int ypr = 0; ypr < sh; ypr++)
			{
				for (int xpr = 0; xpr < sw; xpr++)
				{
					x = xpr;
					y = ypr;
					resulting.TransformPoint(ref x, ref y);
					if (x < shead || x > stail || y < satk || y > sprev)
						continue;

					checker[0] = x;
					checker[1] = y;
					var channel = shading.CalculateColor(checker);
					shading.ColorSpace.ConvertToRgb(channel, 0, colors, 0, stripWidth);
					System.Buffer.BlockCopy(colors, 0, bitmaps[ypr], xpr*4, 4);
				}
			}
		}

		/// <summary>
		/// Fills an axial shading into a strip of packed 32-bit pixels. The colour is precomputed
		/// for 256 evenly spaced parameter values, and each pixel picks one entry by projecting
		/// onto the axis.
		/// </summary>
		internal static void AllocateAssistant(GraphicShading shading, PdfStripRenderingSurface<int> bitmap, PdfMatrix matrix, int shapeLength, int stripWidth)
		{
			var cosArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// Coords holds the axis as x0, y0, x1, y1. Here shead, stail, satk and sprev hold them
			// in that order.
			if (cosArray == null || cosArray.Length < 4)
				return;

			double shead = cosArray.GetElementAsNumber(0);
			double stail = cosArray.GetElementAsNumber(1);
			double satk = cosArray.GetElementAsNumber(2);
			double sprev = cosArray.GetElementAsNumber(3);

			// Without a usable Domain, the parameter runs from 0 to 1.
			double t0 = 0;
			double t1 = 1;
			cosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosArray != null && cosArray.Length > 1)
			{
				t0 = cosArray.GetElementAsNumber(0);
				t1 = cosArray.GetElementAsNumber(1);
			}

			var sw = bitmap.Width;
			var sh = bitmap.Height;
			var area = satk-shead;
			var shape = sprev - stail;
			// Squared length of the axis. It is used as the divisor of the projection, so an axis
			// of zero length has nothing to divide by.
			var checker = area*area + shape*shape;
			var resulting = new PdfMatrix(matrix);
			resulting.Invert();
			const int arraysize = 256;
			var bitmaps = bitmap.Bitmap;
			// Byte positions inside each table entry for this surface type. They differ from the
			// byte-surface overload.
			var b = 3;
			var g = 2;
			var r = 1;
			var a = 0;
			var n = new double[1];
			double[] xpr;
			var channel = new byte[arraysize*4];
			var colors = new byte[3];
			for (int xprx = 0; xprx < arraysize; xprx++)
			{
				// Entry i samples t0 + (t1 - t0) * i / 256, so the last entry stops one step short
				// of t1. For example, with the domain 0..1, entry 128 samples 0.5.
				n[0] = (t1 - t0) * xprx/256 + t0;
				xpr = shading.CalculateColor(n);
				shading.ColorSpace.ConvertToRgb(xpr, 0, colors, 0, stripWidth);
				channel[4*xprx + b] = (byte)shapeLength;
				channel[4 * xprx + g] = colors[0];
				channel[4 * xprx + r] = colors[1];
				channel[4 * xprx + a] = colors[2];
			}
			double x;
			double y;
			for (int ypr = 0; ypr < sh; ypr++)
			{
				for (int xprx = 0; xprx < sw; xprx++)
				{
					x = xprx;
					y = ypr;
					resulting.TransformPoint(ref x, ref y);
					// Scaled projection of the pixel onto the axis. For example, with the axis
					// (0,0)-(10,0), the point (5,3) gives (5 * 10 + 3 * 0) / 100 * 255 = 127.5,
					// which truncates to 127.
					var loc = (int)(((x - shead)*area + (y - stail)*shape)/checker*255);
					// Before the start of the axis, the Extend[0] flag decides between clamping to
					// the first colour and leaving the pixel untouched.
					if (loc < 0)
					{
						if (!shading.Extend[0])
							continue;
						loc = 0;
					}
					else if (loc >= arraysize)
					{
						if (!shading.Extend[1])
							continue;
						loc = 255;
					}
					System.Buffer.BlockCopy(channel, loc*4, bitmaps[ypr], xprx*4, 4);
				}
			}
		}
		/// <summary>
		/// Axial fill for a strip of 4-byte pixels. The table is laid out as R, G, B, A.
		/// </summary>
		internal static void AllocateAssistant(GraphicShading shading, PdfStripRenderingSurface<byte> bitmap, PdfMatrix matrix, int shapeLength, int stripWidth)
		{
			var cosArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (cosArray == null || cosArray.Length < 4)
				return;

			double shead = cosArray.GetElementAsNumber(0);
			double stail = cosArray.GetElementAsNumber(1);
			double satk = cosArray.GetElementAsNumber(2);
			double sprev = cosArray.GetElementAsNumber(3);

			double t0 = 0;
			double t1 = 1;
			cosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosArray != null && cosArray.Length > 1)
			{
				t0 = cosArray.GetElementAsNumber(0);
				t1 = cosArray.GetElementAsNumber(1);
			}

			var sw = bitmap.Width;
			var sh = bitmap.Height;
			var area = satk - shead;
			var shape = sprev - stail;
			var checker = area * area + shape * shape;
			var resulting = new PdfMatrix(matrix);
			resulting.Invert();
			const int arraysize = 256;
			var bitmaps = bitmap.Bitmap;
			var r = 0;
			var g = 1;
			var b = 2;
			var a = 3;
			var n = new double[1];
			double[] xpr;
			var channel = new byte[arraysize*4];
			var colors = new byte[3];
			for (int xprx = 0; xprx < arraysize; xprx++)
			{
				n[0] = (t1 - t0) * xprx/256 + t0;
				xpr = shading.CalculateColor(n);
				shading.ColorSpace.ConvertToRgb(xpr, 0, colors, 0, stripWidth);
				channel[4 * xprx + a] = (byte)shapeLength;
				channel[4*xprx + r] = colors[0];
				channel[4 * xprx + g] = colors[1];
				channel[4 * xprx + b] = colors[2];
			}
			for (int ypr = 0; ypr < sh; ypr++)
			{
				for (int xprx = 0; xprx < sw; xprx++)
				{
					double x = xprx;
					double y = ypr;
					resulting.TransformPoint(ref x, ref y);
					var loc = (int)(((x - shead) * area + (y - stail) * shape) / checker*255);
					if (loc < 0)
					{
						if (!shading.Extend[0])
							continue;
						loc = 0;
					}
					else if (loc >= arraysize)
					{
						if (!shading.Extend[1])
							continue;
						loc = 255;
					}
					System.Buffer.BlockCopy(channel, loc * 4, bitmaps[ypr], xprx * 4, 4);
				}
			}
		}

		/// <summary>
		/// Fills a radial shading between circles (x0,y0,r0) and (x1,y1,r1). For each pixel it
		/// solves for the interpolation parameter s of the circle that passes through the pixel.
		/// </summary>
		internal static void PublishXmlFile(GraphicShading shading, PdfStripRenderingSurface<int> bitmap, PdfMatrix matrix, int shapeLength, int stripWidth)
		{
			var cosArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// Coords must hold all six values. With fewer, nothing is drawn.
			if (cosArray == null || cosArray.Length < 6)
				return;

			double x0 = cosArray.GetElementAsNumber(0);
			double y0 = cosArray.GetElementAsNumber(1);
			double r0 = cosArray.GetElementAsNumber(2);
			double x1 = cosArray.GetElementAsNumber(3);
			double y1 = cosArray.GetElementAsNumber(4);
			double r1 = cosArray.GetElementAsNumber(5);

			double t0 = 0;
			double t1 = 1;
			cosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosArray != null)
			{
				if (cosArray.Length > 1)
				{
					t0 = cosArray.GetElementAsNumber(0);
					t1 = cosArray.GetElementAsNumber(1);
				}
			}

			// Quadratic coefficient in s: the squared distance between the centres minus the
			// squared difference of the radii. It is zero when one circle touches the other from
			// inside, and then the equation becomes linear.
			var a = (x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1) - (r0 - r1)*(r0 - r1);
			var sw = bitmap.Width;
			var sh = bitmap.Height;
			var resulting = new PdfMatrix(matrix);
			resulting.Invert();
			var extend = false;
			// Set only when the end circle lies wholly inside the start circle (the centre
			// distance is truncated to an integer before the comparison). In that case the smaller
			// root is preferred below.
			if (r0 > r1)
				if ((int)Math.Sqrt((x0 - x1)*(x0 - x1) + (y0 - y1)*(y0 - y1)) < r0 - r1)
					extend = true;
			const int arraysize = 256;
			// Byte positions inside each table entry for the packed-int surface.
			var g = 2;
			var r = 1;
			var b = 0;
			var a1 = 3;
			var bitmaps = bitmap.Bitmap;
			var n = new double[1];
			double[] xpr;
			var channel = new byte[arraysize*4];
			var colors = new byte[3];
			for (int xprx = 0; xprx < arraysize; xprx++)
			{
				n[0] = (t1 - t0) * xprx/256 + t0;
				xpr = shading.CalculateColor(n);
				shading.ColorSpace.ConvertToRgb(xpr, 0, colors, 0, stripWidth);
				channel[4 * xprx + a1] = (byte)shapeLength;
				channel[4 * xprx + g] = colors[0];
				channel[4 * xprx + r] = colors[1];
				channel[4 * xprx + b] = colors[2];
			}
			double x;
			double y;
			for (int ypr = 0; ypr < sh; ypr++)
			{
				for (int xprx = 0; xprx < sw; xprx++)
				{
					x = xprx;
					y = ypr;
					resulting.TransformPoint(ref x, ref y);
					// h and zprev are the linear and constant terms of a*s^2 + h*s + zprev = 0.
					// For example, with concentric circles, r0 = 0, r1 = 10 and a pixel 5 units
					// from the centre: a = -100, h = 0, zprev = 25, so s = 0.5 and the table index
					// is 127.
					var h = -2*((x - x0)*(x1 - x0) + (y - y0)*(y1 - y0) + r0*(r1 - r0));
					var zprev = (x - x0)*(x - x0) + (y - y0)*(y - y0) - r0*r0;
					double xpr0;
					int loc;
					if (a == 0)
					{
						// Linear case: the single root. If h is also zero, this produces a
						// non-finite value.
						xpr0 = -zprev/h;
					}
					else
					{
						var discrim = h*h - 4*a*zprev;
						// A negative discriminant means no circle of the family passes through
						// this pixel, so the pixel is left untouched.
						if (discrim < 0)
							continue;
						var sqrt = Math.Sqrt(discrim);
						double kprev, wprev;
						// kprev always receives the smaller root and wprev the larger, whatever
						// the sign of a.
						if (a > 0)
						{
							kprev = (-h - sqrt)/(2*a);
							wprev = (-h + sqrt)/(2*a);
						}
						else
						{
							wprev = (-h - sqrt)/(2*a);
							kprev = (-h + sqrt)/(2*a);
						}
						if (extend)
						{
							// When the end circle is inside the start circle, the smaller root is
							// kept unless it lies before the start and Extend[0] is off.
							if (kprev >= 0 || shading.Extend[0])
								xpr0 = kprev;
							else
								xpr0 = wprev;
						}
						else
						{
							// Otherwise the larger root is kept unless it lies past the end and
							// Extend[1] is off, in which case the smaller root is used.
							if (wprev <= 1 || shading.Extend[1])
								xpr0 = wprev;
							else
								xpr0 = kprev;
						}
						// A circle with a negative radius does not exist, so such pixels are not
						// painted.
						if (r0 + xpr0*(r1 - r0) < 0)
							continue;
					}

					// Out-of-range parameters are clamped or skipped by the Extend flags, as in
					// the axial fill.
					loc = (int)(xpr0*255);
					if (loc < 0)
					{
						if (!shading.Extend[0])
							continue;
						loc = 0;
					}
					if (loc >= arraysize)
					{
						if (!shading.Extend[1])
							continue;
						loc = 255;
					}
					System.Buffer.BlockCopy(channel, loc*4, bitmaps[ypr], xprx*4, 4);
				}
			}
		}

		/// <summary>
		/// Radial fill for a strip of 4-byte pixels, with the table in R, G, B, A order.
		/// </summary>
		internal static void PublishXmlFile(GraphicShading shading, PdfStripRenderingSurface<byte> bitmap, PdfMatrix matrix, int shapeLength, int stripWidth)
		{
			var cosArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (cosArray == null || cosArray.Length < 6)
				return;

			double x0 = cosArray.GetElementAsNumber(0);
			double y0 = cosArray.GetElementAsNumber(1);
			double r0 = cosArray.GetElementAsNumber(2);
			double x1 = cosArray.GetElementAsNumber(3);
			double y1 = cosArray.GetElementAsNumber(4);
			double r1 = cosArray.GetElementAsNumber(5);

			double t0 = 0;
			double t1 = 1;
			cosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosArray != null)
			{
				if (cosArray.Length > 1)
				{
					t0 = cosArray.GetElementAsNumber(0);
					t1 = cosArray.GetElementAsNumber(1);
				}
			}

			var a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			var sw = bitmap.Width;
			var sh = bitmap.Height;
			var resulting = new PdfMatrix(matrix);
			resulting.Invert();
			var extend = false;
			if (r0 > r1)
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
					extend = true;
			const int arraysize = 256;
			var r = 0;
			var g = 1;
			var b = 2;
			var a1 = 3;
			var bitmaps = bitmap.Bitmap;
			var n = new double[1];
			double[] xpr;
			var channel = new byte[arraysize * 4];
			var colors = new byte[3];
			for (int xprx = 0; xprx < arraysize; xprx++)
			{
				n[0] = (t1 - t0) * xprx / 256 + t0;
				xpr = shading.CalculateColor(n);
				shading.ColorSpace.ConvertToRgb(xpr, 0, colors, 0, stripWidth);
				channel[4 * xprx + a1] = (byte)shapeLength;
				channel[4 * xprx + r] = colors[0];
				channel[4 * xprx + g] = colors[1];
				channel[4 * xprx + b] = colors[2];
			}
			double x;
			double y;
			for (int ypr = 0; ypr < sh; ypr++)
			{
				for (int xprx = 0; xprx < sw; xprx++)
				{
					x = xprx;
					y = ypr;
					resulting.TransformPoint(ref x, ref y);
					var h = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					var zprev = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double xpr0;
					int loc;
					if (a == 0)
					{
						xpr0 = -zprev / h;
					}
					else
					{
						var discrim = h * h - 4 * a * zprev;
						if (discrim < 0)
							continue;
						var sqrt = Math.Sqrt(discrim);
						double kprev, wprev;
						if (a > 0)
						{
							kprev = (-h - sqrt) / (2 * a);
							wprev = (-h + sqrt) / (2 * a);
						}
						else
						{
							wprev = (-h - sqrt) / (2 * a);
							kprev = (-h + sqrt) / (2 * a);
						}
						if (extend)
						{
							if (kprev >= 0 || shading.Extend[0])
								xpr0 = kprev;
							else
								xpr0 = wprev;
						}
						else
						{
							if (wprev <= 1 || shading.Extend[1])
								xpr0 = wprev;
							else
								xpr0 = kprev;
						}
						if (r0 + xpr0 * (r1 - r0) < 0)
							continue;
					}

					loc = (int)(xpr0 * 255);
					if (loc < 0)
					{
						if (!shading.Extend[0])
							continue;
						loc = 0;
					}
					if (loc >= arraysize)
					{
						if (!shading.Extend[1])
							continue;
						loc = 255;
					}
					System.Buffer.BlockCopy(channel, loc * 4, bitmaps[ypr], xprx * 4, 4);
				}
			}
		}

		/// <summary>
		/// Draws a free-form triangle mesh. The vertex reader runs until it reports the end of the
		/// data, and each vertex read completes one triangle that is drawn at once.
		/// </summary>
		internal static void OpenBitmap(GraphicShading shading, PdfStripRenderingSurface<int> bitmap, PdfMatrix matrix, int shapeLength, int stripWidth)
		{
			var solution = new SolutionManager();
			// If the shading data cannot be prepared, nothing is drawn.
			if (!solution.CheckDrive(shading)) return;

			var groups = new [] { new GroupCollection(), new GroupCollection(), new GroupCollection() };

			while (!solution.UpdateBookmark)
			{
				var tail = new GroupCollection();
				// The returned flag decides how the new vertex joins the previous triangle. Flag 0
				// starts a fresh triangle, and the two vertices after it are read in the loop
				// below.
				var commitAttempt = solution.HideServer(tail, matrix, stripWidth);
				if (commitAttempt == 0)
				{
					groups[0] = tail;
					for (int layer = 1; layer < 3; layer++)
					{
						solution.HideServer(groups[layer], matrix, stripWidth);
					}
				}
				else
				{
					// Flag 1 keeps the previous second and third vertices. Any other flag keeps
					// the first and third. In both cases the new vertex becomes the third.
					if (commitAttempt == 1)
					{
						groups[0] = groups[1];
					}
					groups[1] = groups[2];
					groups[2] = tail;
				}

				CopyMethod(bitmap, shapeLength, groups);
			}
		}
		internal static void OpenBitmap(GraphicShading shading, PdfStripRenderingSurface<byte> bitmap, PdfMatrix matrix, int shapeLength, int stripWidth)
		{
			var solution = new SolutionManager();
			if (!solution.CheckDrive(shading)) return;

			var groups = new[] { new GroupCollection(), new GroupCollection(), new GroupCollection() };

			while (!solution.UpdateBookmark)
			{
				var tail = new GroupCollection();
				var commitAttempt = solution.HideServer(tail, matrix, stripWidth);
				if (commitAttempt == 0)
				{
					groups[0] = tail;
					for (int layer = 1; layer < 3; layer++)
					{
						solution.HideServer(groups[layer], matrix, stripWidth);
					}
				}
				else
				{
					if (commitAttempt == 1)
					{
						groups[0] = groups[1];
					}
					groups[1] = groups[2];
					groups[2] = tail;
				}

				CopyMethod(bitmap, shapeLength, groups);
			}
		}

		/// <summary>
		/// Draws a lattice mesh. Vertices come in rows of VerticesPerRow, and each cell between two
		/// rows is split into two triangles.
		/// </summary>
		internal static void GeneratePage(GraphicShading shading, PdfStripRenderingSurface<int> bitmap, PdfMatrix matrix, int shapeLength, int stripWidth)
		{
			var vertexCost = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			// At least two vertices per row are needed to form a cell.
			if (vertexCost < 2)
			{
				return;
			}

			var solution = new SolutionManager();
			if (!solution.CheckDrive(shading)) return;
			// Two row buffers side by side. The first half and the second half take turns as the
			// previous row and the current row.
			var groups = new GroupCollection[vertexCost*2];

			for (int i = 0; i < groups.Length; i++)
			{
				groups[i] = new GroupCollection();
			}

			// Reads the first row. If the data runs out here, nothing is drawn.
			if (!solution.FreeBookmark(groups, 0, vertexCost, matrix, stripWidth))
			{
				return;
			}
			var emptiness = 0;

			while (true)
			{
				// kyLink points at the row already drawn, and pQueue at the half that is about to
				// be overwritten with the next row.
				var kyLink = emptiness * vertexCost;
				var pQueue = (1 - emptiness)*vertexCost;
				if (!solution.FreeBookmark(groups, pQueue, vertexCost, matrix, stripWidth))
				{
					break;
				}
				var hubHandle = new GroupCollection[3];
				for (int j = 1; j < vertexCost; j++)
				{
					// Each cell is drawn as the triangles (top right, bottom left, top left) and
					// (top right, bottom left, bottom right).
					hubHandle[0] = groups[kyLink + j];
					hubHandle[1] = groups[pQueue + j - 1];
					hubHandle[2] = groups[kyLink + j - 1];
					CopyMethod(bitmap, shapeLength, hubHandle);
					hubHandle[2] = groups[pQueue + j];
					CopyMethod(bitmap, shapeLength, hubHandle);
				}
				// Swaps the halves, so the row just read becomes the upper row of the next cell
				// band.
				emptiness = 1 - emptiness;
			}
		}
		internal static void GeneratePage(GraphicShading shading, PdfStripRenderingSurface<byte> bitmap, PdfMatrix matrix, int shapeLength, int stripWidth)
		{
			var vertexCost = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (vertexCost < 2)
			{
				return;
			}

			var solution = new SolutionManager();
			if (!solution.CheckDrive(shading)) return;
			var groups = new GroupCollection[vertexCost * 2];

			for (int i = 0; i < groups.Length; i++)
			{
				groups[i] = new GroupCollection();
			}

			if (!solution.FreeBookmark(groups, 0, vertexCost, matrix, stripWidth))
			{
				return;
			}
			var emptiness = 0;

			while (true)
			{
				var kyLink = emptiness * vertexCost;
				var pQueue = (1 - emptiness) * vertexCost;
				if (!solution.FreeBookmark(groups, pQueue, vertexCost, matrix, stripWidth))
				{
					break;
				}
				var hubHandle = new GroupCollection[3];
				for (int j = 1; j < vertexCost; j++)
				{
					hubHandle[0] = groups[kyLink + j];
					hubHandle[1] = groups[pQueue + j - 1];
					hubHandle[2] = groups[kyLink + j - 1];
					CopyMethod(bitmap, shapeLength, hubHandle);
					hubHandle[2] = groups[pQueue + j];
					CopyMethod(bitmap, shapeLength, hubHandle);
				}
				emptiness = 1 - emptiness;
			}
		}

		/// <summary>
		/// Fills one triangle by scanlines with Gouraud shading. childUrl is the vertex y,
		/// userDataAvailable the vertex x, and the other three fields are the colour components,
		/// expected in 0..1.
		/// </summary>
		private static void CopyMethod(PdfStripRenderingSurface<int> pic, int shape, GroupCollection[] bunch)
		{
			var uno = bunch[0].childUrl;
			var dos = bunch[0].childUrl;
			for (int i = 1; i < 3; i++)
			{
				if (uno > bunch[i].childUrl)
				{
					uno = bunch[i].childUrl;
				}

				if (dos < bunch[i].childUrl)
				{
					dos = bunch[i].childUrl;
				}
			}

			// A triangle with no height covers no rows.
			if (Math.Abs(uno - dos) < double.Epsilon)
			{
				return;
			}

			var i1 = (int)Math.Floor(uno);
			var i2 = (int)Math.Ceiling(dos);
			if (i1 < 0)
				i1 = 0;
			var width = pic.Width;
			var height = pic.Height;
			var rgbC = new byte[4];

			const int b = 2;
			const int g = 1;
			const int r = 0;
			const int a = 3;
			var bitma = new double[3];
			var pos = new double[3];
			var lat = new double[3];
			var col = new double[3];
			var pixel = pic.Bitmap;
			rgbC[a] = (byte)shape;
			// Rows are clipped to the surface. Columns are clipped further down.
			if (i2 >= height)
				i2 = height - 1;
			for (int j = i1; j <= i2; j++)
			{
				var number = 0;
				for (int i = 0; i < 3; i++)
				{
					var layerA = bunch[i];
					var layerB = bunch[(i + 1) % 3];
					// Walks the three edges and collects each one that crosses row j, with its x
					// position and its interpolated colour.
					if (!PrintPartition(j, layerA.userDataAvailable, layerA.childUrl, layerB.userDataAvailable, layerB.childUrl, ref bitma[number]))
					{
						continue;
					}
					pos[number] = layerA.sessionToken + (layerB.sessionToken - layerA.sessionToken)*(j - layerA.childUrl)/(layerB.childUrl - layerA.childUrl);
					lat[number] = layerA.previousOptions + (layerB.previousOptions - layerA.previousOptions) * (j - layerA.childUrl) / (layerB.childUrl - layerA.childUrl);
					col[number] = layerA.lastCategory + (layerB.lastCategory - layerA.lastCategory) * (j - layerA.childUrl) / (layerB.childUrl - layerA.childUrl);
					number++;
				}
				// Only rows with exactly two crossings are filled. A row through a vertex, where
				// three edges match, is skipped.
				if (number != 2) continue;

				int xpos, xpos1, xptr, xptc;
				// Orders the two crossings so that the span runs left to right and the colours
				// stay paired with their own ends.
				if (bitma[0] < bitma[1])
				{
					xptr = (int)Math.Floor(bitma[0]);
					xptc = (int)Math.Ceiling(bitma[1]);
					xpos = 0;
					xpos1 = 1;
				}
				else
				{
					xptr = (int)Math.Floor(bitma[1]);
					xptc = (int)Math.Ceiling(bitma[0]);
					xpos = 1;
					xpos1 = 0;
				}

				var i1x = xptr;
				var i2x = xptc;
				if (i1x < 0)
					i1x = 0;
				if (i2x > width)
					i2x = width;
				// Per-pixel colour step across the span. For example, a span from x = 2 to x = 6
				// with red going from 0.2 to 0.6 steps by 0.1.
				var specline = (pos[xpos1] - pos[xpos])/(xptc - xptr);
				var speclatitude = (lat[xpos1] - lat[xpos]) / (xptc - xptr);
				var speflat = (col[xpos1] - col[xpos]) / (xptc - xptr);

				// Starting colour moved ahead by the columns clipped off at the left edge.
				var flat = pos[xpos] + (i1x - xptr) * specline;
				var latitude = lat[xpos] + (i1x - xptr) * speclatitude;
				var lastCategory = col[xpos] + (i1x - xptr) * speflat;

				for (int i = i1x; i < i2x; i++)
				{
					flat += specline;
					latitude += speclatitude;
					lastCategory += speflat;

					// Scales to 0..255 with rounding.
					rgbC[b] = (byte)(flat * 255 + 0.5);
					rgbC[g] = (byte)(latitude * 255 + 0.5);
					rgbC[r] = (byte)(lastCategory * 255 + 0.5);
					System.Buffer.BlockCopy(rgbC, 0, pixel[j], i*4, 4);
				}
			}
		}
		/// <summary>
		/// Scanline triangle fill for strips of 4-byte pixels. Here the third colour field goes to
		/// byte 2, which is the reverse of the packed-int overload.
		/// </summary>
		private static void CopyMethod(PdfStripRenderingSurface<byte> pic, int shape, GroupCollection[] bunch)
		{
			var uno = bunch[0].childUrl;
			var dos = bunch[0].childUrl;
			for (int i = 1; i < 3; i++)
			{
				if (uno > bunch[i].childUrl)
				{
					uno = bunch[i].childUrl;
				}

				if (dos < bunch[i].childUrl)
				{
					dos = bunch[i].childUrl;
				}
			}

			if (Math.Abs(uno - dos) < double.Epsilon)
			{
				return;
			}

			var i1 = (int)Math.Floor(uno);
			var i2 = (int)Math.Ceiling(dos);
			if (i1 < 0)
				i1 = 0;
			var width = pic.Width;
			var height = pic.Height;
			var rgbC = new byte[4];

			const int b = 0;
			const int g = 1;
			const int r = 2;
			const int a = 3;
			var bitma = new double[3];
			var pos = new double[3];
			var lat = new double[3];
			var col = new double[3];
			var pixel = pic.Bitmap;
			rgbC[a] = (byte)shape;
			if (i2 >= height)
				i2 = height - 1;
			for (int j = i1; j <= i2; j++)
			{
				var number = 0;
				for (int i = 0; i < 3; i++)
				{
					var layerA = bunch[i];
					var layerB = bunch[(i + 1) % 3];
					if (!PrintPartition(j, layerA.userDataAvailable, layerA.childUrl, layerB.userDataAvailable, layerB.childUrl, ref bitma[number]))
					{
						continue;
					}
					pos[number] = layerA.sessionToken + (layerB.sessionToken - layerA.sessionToken)*(j - layerA.childUrl)/(layerB.childUrl - layerA.childUrl);
					lat[number] = layerA.previousOptions + (layerB.previousOptions - layerA.previousOptions) * (j - layerA.childUrl) / (layerB.childUrl - layerA.childUrl);
					col[number] = layerA.lastCategory + (layerB.lastCategory - layerA.lastCategory) * (j - layerA.childUrl) / (layerB.childUrl - layerA.childUrl);
					number++;
				}
				if (number != 2) continue;

				int xpos, xpos1, xptr, xptc;
				if (bitma[0] < bitma[1])
				{
					xptr = (int)Math.Floor(bitma[0]);
					xptc = (int)Math.Ceiling(bitma[1]);
					xpos = 0;
					xpos1 = 1;
				}
				else
				{
					xptr = (int)Math.Floor(bitma[1]);
					xptc = (int)Math.Ceiling(bitma[0]);
					xpos = 1;
					xpos1 = 0;
				}

				var i1x = xptr;
				var i2x = xptc;
				if (i1x < 0)
					i1x = 0;
				if (i2x > width)
					i2x = width;
				var specline = (pos[xpos1] - pos[xpos])/(xptc - xptr);
				var speclatitude = (lat[xpos1] - lat[xpos]) / (xptc - xptr);
				var speflat = (col[xpos1] - col[xpos]) / (xptc - xptr);

				var flat = pos[xpos] + (i1x - xptr) * specline;
				var latitude = lat[xpos] + (i1x - xptr) * speclatitude;
				var lastCategory = col[xpos] + (i1x - xptr) * speflat;

				for (int i = i1x; i < i2x; i++)
				{
					flat += specline;
					latitude += speclatitude;
					lastCategory += speflat;

					rgbC[b] = (byte)(flat * 255 + 0.5);
					rgbC[g] = (byte)(latitude * 255 + 0.5);
					rgbC[r] = (byte)(lastCategory * 255 + 0.5);
					System.Buffer.BlockCopy(rgbC, 0, pixel[j], i*4, 4);
				}
			}
		}

		/// <summary>
		/// Function-based fill into a whole-page surface. The pixels live in one flat row-major
		/// array, indexed y * width + x.
		/// </summary>
		internal static void SortConnection(GraphicShading shading, PdfRenderingSurface bitmap, PdfMatrix matrix, int shapeLength, int stripWidth)
		{
			var resulting = ResolveQueue(shading, matrix);
			if (resulting == null)
				return;

			var cosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (cosArray.Length < 4)
				return;

			double shead = cosArray.GetElementAsNumber(0);
			double stail = cosArray.GetElementAsNumber(1);
			double satk = cosArray.GetElementAsNumber(2);
			double sprev = cosArray.GetElementAsNumber(3);
			var sw = bitmap.Width;
			var sh = bitmap.Height;
			var checker = new double[2];
			var colors = new byte[4];
			colors[3] = (byte)shapeLength;
			var interval = (bitmap as PdfIntRenderingSurface);
			if (interval != null)
			{
				var bitmaps = interval.Bitmap;
				for (int ypr = 0; ypr < sh; ypr++)
				{
					for (int xpr = 0; xpr < sw; xpr++)
					{
						double x = xpr;
						double y = ypr;
						resulting.TransformPoint(ref x, ref y);
						if (x < shead || x > stail || y < satk || y > sprev)
							continue;

						checker[0] = x;
						checker[1] = y;
						var channel = shading.CalculateColor(checker);
						shading.ColorSpace.ConvertToRgb(channel, 0, colors, 0, stripWidth);
						bitmaps[ypr*sw + xpr] = (shapeLength << 24) + (colors[0] << 16) + (colors[1] << 8) + colors[2];
					}
				}
			}
			else
			{
				var channelized = (bitmap as PdfByteRenderingSurface);
				// Surfaces of neither known type are left untouched.
				if (channelized == null) return;
				var bitmaps = channelized.Bitmap;
				for (int ypr = 0; ypr < sh; ypr++)
				{
					for (int xpr = 0; xpr < sw; xpr++)
					{
						double x = xpr;
						double y = ypr;
						resulting.TransformPoint(ref x, ref y);
						if (x < shead || x > stail || y < satk || y > sprev)
							continue;

						checker[0] = x;
						checker[1] = y;
						var loc = shading.CalculateColor(checker);
						shading.ColorSpace.ConvertToRgb(loc, 0, colors, 0, stripWidth);
						System.Buffer.BlockCopy(colors, 0, bitmaps, (ypr*sw + xpr)*4, 4);
					}
				}
			}
		}
		/// <summary>
		/// Axial fill into a whole-page surface. The byte order of each table entry follows the
		/// surface type, and each entry is copied to byte offset (y * width + x) * 4.
		/// </summary>
		internal static void AllocateAssistant(GraphicShading shading, PdfRenderingSurface bitmap, PdfMatrix matrix, int shapeLength, int stripWidth)
		{
			var cosArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (cosArray == null || cosArray.Length < 4)
				return;

			double shead = cosArray.GetElementAsNumber(0);
			double stail = cosArray.GetElementAsNumber(1);
			double satk = cosArray.GetElementAsNumber(2);
			double sprev = cosArray.GetElementAsNumber(3);

			double t0 = 0;
			double t1 = 1;
			cosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosArray != null)
			{
				if (cosArray.Length > 1)
				{
					t0 = cosArray.GetElementAsNumber(0);
					t1 = cosArray.GetElementAsNumber(1);
				}
			}

			var sw = bitmap.Width;
			var sh = bitmap.Height;
			var area = satk - shead;
			var shape = sprev - stail;
			var checker = area * area + shape * shape;
			var resulting = new PdfMatrix(matrix);
			resulting.Invert();
			Array bitmaps = null;
			int b = 0;
			int g = 0;
			int r = 0;
			int a = 0;
			var interval = (bitmap as PdfIntRenderingSurface);
			if (interval != null)
			{
				bitmaps = interval.Bitmap;
				a = 3;
				b = 2;
				g = 1;
				r = 0;
			}
			else
			{
				var channelized = (bitmap as PdfByteRenderingSurface);
				if (channelized != null)
				{
					b = 0;
					g = 1;
					r = 2;
					a = 3;
					bitmaps = channelized.Bitmap;
				}
			}
			// For any other surface type, no table is built and nothing is drawn.
			if (bitmaps != null)
			{
				const int arraysize = 256;
				var n = new double[1];
				double[] xpr;
				var channel = new byte[arraysize * 4];
				var colors = new byte[3];
				for (int xprx = 0; xprx < arraysize; xprx++)
				{
					n[0] = (t1 - t0) * xprx / 256 + t0;
					xpr = shading.CalculateColor(n);
					shading.ColorSpace.ConvertToRgb(xpr, 0, colors, 0, stripWidth);
					channel[4 * xprx + a] = (byte)shapeLength;
					channel[4 * xprx + b] = colors[0];
					channel[4 * xprx + g] = colors[1];
					channel[4 * xprx + r] = colors[2];
				}
				double x;
				double y;
				for (int ypr = 0; ypr < sh; ypr++)
				{
					for (int xprx = 0; xprx < sw; xprx++)
					{
						x = xprx;
						y = ypr;
						resulting.TransformPoint(ref x, ref y);
						var loc = (int)(((x - shead) * area + (y - stail) * shape) / checker * 255);
						if (loc < 0)
						{
							if (!shading.Extend[0])
								continue;
							loc = 0;
						}
						else if (loc >= arraysize)
						{
							if (!shading.Extend[1])
								continue;
							loc = 255;
						}
						System.Buffer.BlockCopy(channel, loc * 4, bitmaps, (ypr * sw + xprx) * 4, 4);
					}
				}
			}
		}
		/// <summary>
		/// Radial fill into a whole-page surface, using the same root selection as the strip
		/// versions.
		/// </summary>
		internal static void PublishXmlFile(GraphicShading shading, PdfRenderingSurface bitmap, PdfMatrix matrix, int shapeLength, int stripWidth)
		{
			var cosArray = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (cosArray == null || cosArray.Length < 6)
				return;

			double x0 = cosArray.GetElementAsNumber(0);
			double y0 = cosArray.GetElementAsNumber(1);
			double r0 = cosArray.GetElementAsNumber(2);
			double x1 = cosArray.GetElementAsNumber(3);
			double y1 = cosArray.GetElementAsNumber(4);
			double r1 = cosArray.GetElementAsNumber(5);

			double t0 = 0;
			double t1 = 1;
			cosArray = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (cosArray != null)
			{
				if (cosArray.Length > 1)
				{
					t0 = cosArray.GetElementAsNumber(0);
					t1 = cosArray.GetElementAsNumber(1);
				}
			}

			var a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			var sw = bitmap.Width;
			var sh = bitmap.Height;
			var resulting = new PdfMatrix(matrix);
			resulting.Invert();
			var extend = false;
			if (r0 > r1)
				if ((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
					extend = true;
			Array bitmaps = null;
			int g = 0;
			int r = 0;
			int b = 0;
			int a1 = 0;
			var interval = (bitmap as PdfIntRenderingSurface);
			if (interval != null)
			{
				bitmaps = interval.Bitmap;
				a1 = 3;
				g = 2;
				r = 1;
				b = 0;
			}
			else
			{
				var channelized = (bitmap as PdfByteRenderingSurface);
				if (channelized != null)
				{
					g = 0;
					r = 1;
					b = 2;
					a1 = 3;
					bitmaps = channelized.Bitmap;
				}
			}
			if (bitmaps != null)
			{
				const int arraysize = 256;
				var n = new double[1];
				double[] xpr;
				var channel = new byte[arraysize * 4];
				var colors = new byte[3];
				for (int xprx = 0; xprx < arraysize; xprx++)
				{
					n[0] = (t1 - t0) * xprx / 256 + t0;
					xpr = shading.CalculateColor(n);
					shading.ColorSpace.ConvertToRgb(xpr, 0, colors, 0, stripWidth);
					channel[4 * xprx + a1] = (byte)shapeLength;
					channel[4 * xprx + g] = colors[0];
					channel[4 * xprx + r] = colors[1];
					channel[4 * xprx + b] = colors[2];
				}
				double x;
				double y;
				for (int ypr = 0; ypr < sh; ypr++)
				{
					for (int xprx = 0; xprx < sw; xprx++)
					{
						x = xprx;
						y = ypr;
						resulting.TransformPoint(ref x, ref y);
						var h = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
						var zprev = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
						double xpr0;
						int loc;
						if (a == 0)
						{
							xpr0 = -zprev / h;
						}
						else
						{
							var discrim = h * h - 4 * a * zprev;
							if (discrim < 0)
								continue;
							var sqrt = Math.Sqrt(discrim);
							double kprev, wprev;
							if (a > 0)
							{
								kprev = (-h - sqrt) / (2 * a);
								wprev = (-h + sqrt) / (2 * a);
							}
							else
							{
								wprev = (-h - sqrt) / (2 * a);
								kprev = (-h + sqrt) / (2 * a);
							}
							if (extend)
							{
								if (kprev >= 0 || shading.Extend[0])
									xpr0 = kprev;
								else
									xpr0 = wprev;
							}
							else
							{
								if (wprev <= 1 || shading.Extend[1])
									xpr0 = wprev;
								else
									xpr0 = kprev;
							}
							if (r0 + xpr0 * (r1 - r0) < 0)
								continue;
						}

						loc = (int)(xpr0 * 255);
						if (loc < 0)
						{
							if (!shading.Extend[0])
								continue;
							loc = 0;
						}
						if (loc >= arraysize)
						{
							if (!shading.Extend[1])
								continue;
							loc = 255;
						}
						System.Buffer.BlockCopy(channel, loc * 4, bitmaps, (ypr * sw + xprx) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh drawn into a whole-page surface.
		/// </summary>
		internal static void OpenBitmap(GraphicShading shading, PdfRenderingSurface bitmap, PdfMatrix matrix, int shapeLength, int stripWidth)
		{
			var solution = new SolutionManager();
			if (!solution.CheckDrive(shading)) return;

			var groups = new[] { new GroupCollection(), new GroupCollection(), new GroupCollection() };

			while (!solution.UpdateBookmark)
			{
				var tail = new GroupCollection();
				var commitAttempt = solution.HideServer(tail, matrix, stripWidth);
				if (commitAttempt == 0)
				{
					groups[0] = tail;
					for (int layer = 1; layer < 3; layer++)
					{
						solution.HideServer(groups[layer], matrix, stripWidth);
					}
				}
				else
				{
					if (commitAttempt == 1)
					{
						groups[0] = groups[1];
					}
					groups[1] = groups[2];
					groups[2] = tail;
				}

				CopyMethod(bitmap, shapeLength, groups);
			}
		}

		/// <summary>
		/// Lattice mesh drawn into a whole-page surface.
		/// </summary>
		internal static void GeneratePage(GraphicShading shading, PdfRenderingSurface bitmap, PdfMatrix matrix, int shapeLength, int stripWidth)
		{
			var vertexCost = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (vertexCost < 2)
			{
				return;
			}

			var solution = new SolutionManager();
			if (!solution.CheckDrive(shading)) return;
			var groups = new GroupCollection[vertexCost * 2];

			for (int i = 0; i < groups.Length; i++)
			{
				groups[i] = new GroupCollection();
			}

			if (!solution.FreeBookmark(groups, 0, vertexCost, matrix, stripWidth))
			{
				return;
			}
			var emptiness = 0;

			while (true)
			{
				var kyLink = emptiness * vertexCost;
				var pQueue = (1 - emptiness) * vertexCost;
				if (!solution.FreeBookmark(groups, pQueue, vertexCost, matrix, stripWidth))
				{
					break;
				}
				var hubHandle = new GroupCollection[3];
				for (int j = 1; j < vertexCost; j++)
				{
					hubHandle[0] = groups[kyLink + j];
					hubHandle[1] = groups[pQueue + j - 1];
					hubHandle[2] = groups[kyLink + j - 1];
					CopyMethod(bitmap, shapeLength, hubHandle);
					hubHandle[2] = groups[pQueue + j];
					CopyMethod(bitmap, shapeLength, hubHandle);
				}
				emptiness = 1 - emptiness;
			}
		}

		/// <summary>
		/// Scanline triangle fill into a whole-page surface. The byte order and the flat array are
		/// chosen from the surface type.
		/// </summary>
		private static void CopyMethod(PdfRenderingSurface pic, int shape, GroupCollection[] bunch)
		{
			var uno = bunch[0].childUrl;
			var dos = bunch[0].childUrl;
			for (int i = 1; i < 3; i++)
			{
				if (uno > bunch[i].childUrl)
				{
					uno = bunch[i].childUrl;
				}

				if (dos < bunch[i].childUrl)
				{
					dos = bunch[i].childUrl;
				}
			}

			if (Math.Abs(uno - dos) < double.Epsilon)
			{
				return;
			}

			var i1 = (int)Math.Floor(uno);
			var i2 = (int)Math.Ceiling(dos);
			if (i1 < 0)
				i1 = 0;
			var width = pic.Width;
			var height = pic.Height;
			var rgbC = new byte[4];

			Array pixel = null;
			int b = 0;
			int g = 0;
			int r = 0;
			int a = 0;
			var interval = (pic as PdfIntRenderingSurface);
			if (interval != null)
			{
				pixel = interval.Bitmap;
				a = 3;
				b = 2;
				g = 1;
				r = 0;
			}
			else
			{
				var channelized = (pic as PdfByteRenderingSurface);
				if (channelized != null)
				{
					b = 0;
					g = 1;
					r = 2;
					a = 3;
					pixel = channelized.Bitmap;
				}
			}
			rgbC[a] = (byte)shape;
			var bitma = new double[3];
			var pos = new double[3];
			var lat = new double[3];
			var col = new double[3];
			if (i2 >= height)
				i2 = height - 1;
			for (int j = i1; j <= i2; j++)
			{
				var number = 0;
				for (int i = 0; i < 3; i++)
				{
					var layerA = bunch[i];
					var layerB = bunch[(i + 1) % 3];
					if (!PrintPartition(j, layerA.userDataAvailable, layerA.childUrl, layerB.userDataAvailable, layerB.childUrl, ref bitma[number]))
					{
						continue;
					}
					pos[number] = layerA.sessionToken + (layerB.sessionToken - layerA.sessionToken)*(j - layerA.childUrl)/(layerB.childUrl - layerA.childUrl);
					lat[number] = layerA.previousOptions + (layerB.previousOptions - layerA.previousOptions) *
						(j - layerA.childUrl) / (layerB.childUrl - layerA.childUrl);
					col[number] = layerA.lastCategory + (layerB.lastCategory - layerA.lastCategory) * (j - layerA.childUrl) / 
						(layerB.childUrl - layerA.childUrl);
					number++;
				}
				if (number != 2) continue;

				int xpos, xpos1, xptr, xptc;
				if (bitma[0] < bitma[1])
				{
					xptr = (int)Math.Floor(bitma[0]);
					xptc = (int)Math.Ceiling(bitma[1]);
					xpos = 0;
					xpos1 = 1;
				}
				else
				{
					xptr = (int)Math.Floor(bitma[1]);
					xptc = (int)Math.Ceiling(bitma[0]);
					xpos = 1;
					xpos1 = 0;
				}

				var i1x = xptr;
				var i2x = xptc;
				if (i1x < 0)
					i1x = 0;
				if (i2x > width)
					i2x = width;
				var specline = (pos[xpos1] - pos[xpos]) / (xptc - xptr);
				var speclatitude = (lat[xpos1] - lat[xpos]) / (xptc - xptr);
				var speflat = (col[xpos1] - col[xpos]) / (xptc - xptr);

				var flat = pos[xpos] + (i1x - xptr) * specline;
				var latitude = lat[xpos] + (i1x - xptr) * speclatitude;
				var lastCategory = col[xpos] + (i1x - xptr) * speflat;

				for (int i = i1x; i < i2x; i++)
				{
					flat += specline;
					latitude += speclatitude;
					lastCategory += speflat;

					rgbC[b] = (byte)(flat * 255 + 0.5);
					rgbC[g] = (byte)(latitude * 255 + 0.5);
					rgbC[r] = (byte)(lastCategory * 255 + 0.5);
					// Flat row-major offset: each row holds width pixels of 4 bytes.
					System.Buffer.BlockCopy(rgbC, 0, pixel, (j*width + i)*4, 4);
				}
			}
		}
	}
}
