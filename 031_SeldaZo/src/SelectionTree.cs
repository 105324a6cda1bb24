/*
 * Rasterizes shading dictionaries into pixel bitmaps. Function-based shadings are evaluated at
 * every pixel inside their Domain. Axial and radial shadings map each pixel to a parameter t and
 * look it up in a 256-entry color table. Free-form and lattice triangle meshes are read vertex by
 * vertex and filled by a scanline rasterizer that interpolates per-vertex colors. Each entry point
 * has three overloads that differ only in where pixels land: strip surfaces whose Bitmap is an
 * int[][] of packed pixels, strip surfaces whose Bitmap is a byte[][] with four bytes per pixel,
 * and a general PdfRenderingSurface whose flat bitmap is found by testing for the int or byte
 * subclass. Every integer pixel position is mapped back through an inverted copy of the caller's
 * matrix and written only where the shading yields a color, so other pixels keep what the surface
 * already held.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	/// <summary>
	/// Stateless set of static rasterizers. Callers pick the overload that matches their surface
	/// and pass the shading, the device matrix, an alpha value written into every painted pixel,
	/// and color options that are forwarded to the color space's RGB conversion.
	/// </summary>
	internal class SelectionTree
	{
		/// <summary>
		/// Number of entries in the color lookup table built by the axial and radial rasterizers. A
		/// computed position that reaches this value is either clamped to 255 or skipped, depending
		/// on Extend[1].
		/// </summary>
		internal const int logPosition = 256;

		/// <summary>
		/// Builds the device-to-shading transform by inverting a copy of the caller's matrix and a
		/// copy of the shading's own Matrix, then multiplying the two. One TransformPoint call on
		/// the result then takes a pixel position straight into the shading's coordinates. Because
		/// copies are inverted, neither the caller's matrix nor the shading matrix is modified.
		/// </summary>
		private static PdfMatrix GetInverseTransform(GraphicShading shading, PdfMatrix matrix)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			PdfCosArray matrixArray;
			PdfMatrix inverse;
			PdfMatrix inverseShadingMatrix;
			// Matrix is optional. Only a PdfCosArray value replaces the default-constructed
			// matrix, and its six elements are read in order.
			matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if(!object.ReferenceEquals(matrixArray, null))
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}
			inverse = new PdfMatrix(matrix);
			inverse.Invert();
			inverseShadingMatrix = new PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();
			// The two inverses are merged into one matrix so the per-pixel loops need a single
			// transform call instead of two.
			inverse.Multiply(inverseShadingMatrix, true);
			return inverse;
		}

		/// <summary>
		/// Finds where the horizontal line y = row crosses the segment (x1,y1)-(x2,y2) and stores
		/// that x through the ref parameter. The range test includes both endpoints, so a row lying
		/// exactly on a vertex counts as a crossing for each edge that ends there.
		/// </summary>
		private static Boolean IntersectEdge(int row, double x1, double y1, double x2, double y2, ref double x)
		{
			if(y1 == y2)
			{
				return false;
			}
			// Ordering the endpoints lets the same inclusive range check work for edges that run
			// upward or downward.
			if(y1 < y2)
			{
				if(row < y1 || row > y2)
				{
					return false;
				}
			} else
			{
				if(row < y2 || row > y1)
				{
					return false;
				}
			}
			// Linear interpolation along the edge; y2 - y1 is nonzero here because equal y values
			// returned earlier. Example: segment (0,0)-(10,20) at row 5 gives x = 0 + 10 * 5 / 20
			// = 2.5.
			x = x1 + (x2 - x1) * (row - y1) / (y2 - y1);
			return true;
		}

		/// <summary>
		/// Renders a function-based shading into an int-per-pixel strip surface by evaluating the
		/// shading function at every pixel. Each pixel position is mapped into shading space; if it
		/// lies inside the Domain rectangle, its color is converted to RGB and stored as a packed
		/// alpha, red, green, blue int. Pixels outside the Domain are not written. No lookup table
		/// is used, so the cost is one function evaluation per covered pixel.
		/// </summary>
		internal static void CopyAddin(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfMatrix inverse;
			PdfCosArray domain;
			double xMin;
			double xMax;
			double yMin;
			double yMax;
			int width;
			int height;
			double[] point;
			double[] color;
			byte[] rgb;
			int[][] bitmap;
			double x; double y;
			int row; int column;
			inverse = GetInverseTransform(shading, matrix);
			if(object.ReferenceEquals(inverse, null))
			{
				return;
			}
			// Without a Domain entry the unit square [0 1 0 1] is used. A Domain with fewer than
			// four numbers draws nothing.
			domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if(domain.Length < 4)
			{
				return;
			}
			xMin = domain.GetElementAsNumber(0);
			xMax = domain.GetElementAsNumber(1);
			yMin = domain.GetElementAsNumber(2);
			yMax = domain.GetElementAsNumber(3);
			width = surface.Width;
			height = surface.Height;
			point = new double[2];
			rgb = new byte[4];
			rgb[3] = (byte)alpha;
			bitmap = surface.Bitmap;
			row = 0;
			for(; row < height; row++)
			{
				column = 0;
				for(; column < width; column++)
				{
					x = column;
					y = row;
					// TransformPoint overwrites x and y in place, so they are reset from column
					// and row before every call.
					inverse.TransformPoint(ref x, ref y);
					// The bounds are inclusive: a point exactly on xMax or yMax is still painted.
					// Example: with Domain [0 1 0 1], a point mapped to (1.0, 0.5) passes the test
					// and is colored.
					if(!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
						// Packs alpha into the top byte, then red, green and blue. Example: alpha
						// 255 and RGB (255,128,0) give the bytes FF, FF, 80, 00 from high to low.
						bitmap[row][column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
					}
				}
			}
		}

		/// <summary>
		/// Same per-pixel evaluation as the int-row overload, but each covered pixel is written as
		/// four consecutive bytes (red, green, blue, alpha) into a byte[] row.
		/// </summary>
		internal static void CopyAddin(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfMatrix inverse;
			PdfCosArray domain;
			double xMin;
			double xMax;
			double yMin;
			double yMax;
			int width;
			int height;
			double[] point;
			double[] color;
			byte[] rgb;
			byte[][] bitmap;
			double x; double y;
			int row; int column;
			inverse = GetInverseTransform(shading, matrix);
			if(object.ReferenceEquals(inverse, null))
			{
				return;
			}
			// Domain defaulting and the four-number requirement match the int-row overload.
			domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if(domain.Length < 4)
			{
				return;
			}
			xMin = domain.GetElementAsNumber(0);
			xMax = domain.GetElementAsNumber(1);
			yMin = domain.GetElementAsNumber(2);
			yMax = domain.GetElementAsNumber(3);
			width = surface.Width;
			height = surface.Height;
			point = new double[2];
			rgb = new byte[4];
			// Alpha sits in the fourth slot of rgb, so the single BlockCopy below writes color and
			// alpha together.
			rgb[3] = (byte)alpha;
			bitmap = surface.Bitmap;
			row = 0;
			for(; row < height; row++)
			{
				column = 0;
				for(; column < width; column++)
				{
					x = column;
					y = row;
					inverse.TransformPoint(ref x, ref y);
					// Same inclusive Domain test as in the int-row overload.
					if(!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
						// column << 2 is the byte offset of the pixel within its row, at four
						// bytes per pixel; column 10 starts at byte 40.
						System.Buffer.BlockCopy(rgb, 0, bitmap[row], column << 2, 4);
					}
				}
			}
		}

		/// <summary>
		/// Renders an axial shading. Coords gives the axis from (x0,y0) to (x1,y1); each pixel is
		/// projected onto that axis to get its fraction along it, and the fraction picks one of 256
		/// precomputed colors. Beyond either end of the axis, a pixel gets the end color only when
		/// the matching Extend flag is set; otherwise it is left untouched. The table is built once
		/// per call, so the shading function runs 256 times whatever the surface size.
		/// </summary>
		internal static void ProcessSelection(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfCosArray coords;
			double x0;
			double y0;
			double x1;
			double y1;
			double t0;
			double t1;
			PdfCosArray domain;
			int width;
			int height;
			double dx;
			double dy;
			double lengthSquared;
			PdfMatrix inverse;
			int[][] bitmap;
			int alphaIndex;
			int redIndex;
			int greenIndex;
			int blueIndex;
			double[] input;
			double[] components;
			byte[] colorTable;
			byte[] rgb;
			int index;
			coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// With fewer than four coordinates no axis can be formed, so nothing is drawn.
			if(object.ReferenceEquals(coords, null) || coords.Length < 4)
			{
				return;
			}
			x0 = coords.GetElementAsNumber(0);
			y0 = coords.GetElementAsNumber(1);
			x1 = coords.GetElementAsNumber(2);
			y1 = coords.GetElementAsNumber(3);
			// Domain maps the axis fraction 0..1 onto the function's input range t0..t1. It
			// defaults to 0..1 and needs at least two numbers to override that.
			t0 = 0;
			t1 = 1;
			domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if(!object.ReferenceEquals(domain, null))
			{
				if(domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			width = surface.Width;
			height = surface.Height;
			dx = x1 - x0;
			dy = y1 - y0;
			// Dividing the dot product below by the squared axis length turns the projection into
			// a fraction of the axis rather than a distance.
			lengthSquared = dx * dx + dy * dy;
			inverse = new PdfMatrix(matrix);
			inverse.Invert();
			bitmap = surface.Bitmap;
			// Each table entry stores its bytes as blue, green, red, alpha. On a little-endian
			// machine, copying an entry into an int pixel then gives the same alpha-red-green-blue
			// packing that CopyAddin writes.
			alphaIndex = 3;
			redIndex = 2;
			greenIndex = 1;
			blueIndex = 0;
			input = new double[1];
			components = new double[1];
			// Four bytes for each of the logPosition entries: 256 x 4 = 1024.
			colorTable = new byte[1024];
			rgb = new byte[3];
			for(index = 0; index < SelectionTree.logPosition; index++)
			{
				// Entry index samples the function at t0 + (t1 - t0) * index / 256. With the
				// default domain, entry 128 uses 0.5 and entry 255 uses about 0.996.
				input[0] = (t1 - t0) * index / 256 + t0;
				components = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, colorOptions);
				colorTable[(index << 2) + alphaIndex] = (byte)alpha;
				colorTable[(index << 2) + redIndex] = rgb[0];
				colorTable[(index << 2) + greenIndex] = rgb[1];
				colorTable[(index << 2) + blueIndex] = rgb[2];
			}
			int row = 0;
			for(; row < height; row++)
			{
				int column = 0;
				for(; column < width; column++)
				{
					double px = column;
					double py = row;
					inverse.TransformPoint(ref px, ref py);
					// Projects the pixel onto the axis, scales the fraction to a table index and
					// truncates it toward zero. Example: axis (0,0)-(100,0) and a pixel mapped to
					// (50,7) give (50 * 100 + 7 * 0) / 10000 * 255 = 127.5, so entry 127. Because
					// of the truncation, fractions between -1/255 and 0 land on entry 0 without
					// consulting Extend[0].
					int position = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255);
					// Before the start of the axis: the pixel gets the first entry when Extend[0]
					// is set and is skipped otherwise.
					if(position < 0)
					{
						if(!shading.Extend[0])
						{
							continue;
						}
						position = 0;
					} else if(position >= SelectionTree.logPosition)
					{
						// Past the end of the axis: the pixel is clamped to the last entry only
						// when Extend[1] is set.
						if(!shading.Extend[1])
						{
							continue;
						}
						position = 255;
					}
					// Copies one 4-byte table entry into the int row. Buffer.BlockCopy counts in
					// bytes, so column << 2 addresses the column-th int.
					System.Buffer.BlockCopy(colorTable, position << 2, bitmap[row], column << 2, 4);
				}
			}
		}

		/// <summary>
		/// Axial shading into byte rows. It matches the int-row overload except that table entries
		/// are laid out red, green, blue, alpha, the byte order of these surfaces' pixels.
		/// </summary>
		internal static void ProcessSelection(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfCosArray coords;
			double x0;
			double y0;
			double x1;
			double y1;
			double t0;
			double t1;
			PdfCosArray domain;
			int width;
			int height;
			double dx;
			double dy;
			double lengthSquared;
			PdfMatrix inverse;
			int redIndex;
			int greenIndex;
			int blueIndex;
			int alphaIndex;
			byte[][] bitmap;
			double[] input;
			double[] components;
			byte[] colorTable;
			byte[] rgb;
			int index;
			coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if(object.ReferenceEquals(coords, null) || coords.Length < 4)
			{
				return;
			}
			x0 = coords.GetElementAsNumber(0);
			y0 = coords.GetElementAsNumber(1);
			x1 = coords.GetElementAsNumber(2);
			y1 = coords.GetElementAsNumber(3);
			t0 = 0;
			t1 = 1;
			domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if(!object.ReferenceEquals(domain, null))
			{
				if(domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			width = surface.Width;
			height = surface.Height;
			dx = x1 - x0;
			dy = y1 - y0;
			lengthSquared = dx * dx + dy * dy;
			inverse = new PdfMatrix(matrix);
			inverse.Invert();
			// Natural red, green, blue, alpha order, so table entries copy straight into the byte
			// row without repacking.
			redIndex = 0;
			greenIndex = 1;
			blueIndex = 2;
			alphaIndex = 3;
			bitmap = surface.Bitmap;
			input = new double[1];
			components = new double[1];
			colorTable = new byte[1024];
			rgb = new byte[3];
			for(index = 0; index < SelectionTree.logPosition; index++)
			{
				// Same 256-point sampling of t0..t1 as in the int-row overload.
				input[0] = (t1 - t0) * index / 256 + t0;
				components = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, colorOptions);
				colorTable[(index << 2) + alphaIndex] = (byte)alpha;
				colorTable[(index << 2) + redIndex] = rgb[0];
				colorTable[(index << 2) + greenIndex] = rgb[1];
				colorTable[(index << 2) + blueIndex] = rgb[2];
			}
			int row = 0;
			for(; row < height; row++)
			{
				int column = 0;
				for(; column < width; column++)
				{
					double px = column;
					double py = row;
					inverse.TransformPoint(ref px, ref py);
					// Same axis projection as the int-row overload; the result can fall outside
					// 0..255 until the Extend checks below.
					int position = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255);
					if(position < 0)
					{
						if(!shading.Extend[0])
						{
							continue;
						}
						position = 0;
					} else if(position >= SelectionTree.logPosition)
					{
						if(!shading.Extend[1])
						{
							continue;
						}
						position = 255;
					}
					// The destination offset column << 2 is in bytes, matching the row's four-byte
					// pixel stride.
					System.Buffer.BlockCopy(colorTable, position << 2, bitmap[row], column << 2, 4);
				}
			}
		}

		/// <summary>
		/// Renders a radial shading between a start circle (x0,y0,r0) and an end circle (x1,y1,r1),
		/// whose centers and radii are interpolated linearly in t. For a point p, the condition |p
		/// - c(t)|^2 = r(t)^2 expands to the quadratic a t^2 + b t + c = 0. The coefficient a is
		/// the same for every pixel, while b and c depend on the pixel. The chosen root t is then
		/// mapped to a table entry, as in the axial rasterizer.
		/// </summary>
		internal static void ShowCondition(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfCosArray coords;
			double x0;
			double y0;
			double r0;
			double x1;
			double y1;
			double r1;
			double t0;
			double t1;
			PdfCosArray domain;
			double quadraticA;
			double discriminant;
			PdfMatrix inverse;
			Boolean startContainsEnd;
			int redIndex;
			int greenIndex;
			int blueIndex;
			int alphaIndex;
			int[][] bitmap;
			double[] input;
			double[] components;
			byte[] colorTable;
			byte[] rgb;
			int index;
			coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// A radial shading needs six coordinates, a center and a radius for each circle;
			// otherwise nothing is drawn.
			if(object.ReferenceEquals(coords, null) || coords.Length < 6)
			{
				return;
			}
			x0 = coords.GetElementAsNumber(0);
			y0 = coords.GetElementAsNumber(1);
			r0 = coords.GetElementAsNumber(2);
			x1 = coords.GetElementAsNumber(3);
			y1 = coords.GetElementAsNumber(4);
			r1 = coords.GetElementAsNumber(5);
			t0 = 0;
			t1 = 1;
			domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if(!object.ReferenceEquals(domain, null))
			{
				if(domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			// a = |c1 - c0|^2 - (r1 - r0)^2, constant for the whole shading. It is zero when the
			// distance between centers equals the difference in radii, and the equation then
			// becomes linear.
			quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			discriminant = 0;
			inverse = new PdfMatrix(matrix);
			inverse.Invert();
			startContainsEnd = false;
			// Flags the case where the start circle encloses the end circle, using the center
			// distance truncated to an int. Example: centers 3 apart with r0 = 10 and r1 = 2 give
			// 3 < 8, so the flag is set and the root choice below favours the smaller t.
			if(r0 > r1)
			{
				if((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					startContainsEnd = true;
				}
			}
			redIndex = 2;
			greenIndex = 1;
			blueIndex = 0;
			alphaIndex = 3;
			bitmap = surface.Bitmap;
			input = new double[1];
			components = new double[1];
			colorTable = new byte[1024];
			rgb = new byte[3];
			// The table is built before scanning, with the same 256-point sampling of t0..t1 as in
			// the axial rasterizer.
			for(index = 0; index < SelectionTree.logPosition; index++)
			{
				input[0] = (t1 - t0) * index / 256 + t0;
				components = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, colorOptions);
				colorTable[(index << 2) + alphaIndex] = (byte)alpha;
				colorTable[(index << 2) + redIndex] = rgb[0];
				colorTable[(index << 2) + greenIndex] = rgb[1];
				colorTable[(index << 2) + blueIndex] = rgb[2];
			}
			int row = 0;
			for(; row < height; row++)
			{
				int column = 0;
				for(; column < width; column++)
				{
					double px = column;
					double py = row;
					inverse.TransformPoint(ref px, ref py);
					// b = -2 ((p - c0) . (c1 - c0) + r0 (r1 - r0)) and c = |p - c0|^2 - r0^2,
					// where p is this pixel mapped into shading space.
					double quadraticB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadraticC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
					double t;
					if(quadraticA == 0)
					{
						// Linear case a = 0: b t + c = 0 gives t = -c / b, and the negative-radius
						// check below is not applied on this path.
						t = -quadraticC / quadraticB;
					} else
					{
						discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;
						// No real root means no circle of the family passes through this pixel, so
						// it stays unpainted.
						if(discriminant < 0)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double tLow; double tHigh;
						// Dividing by a negative 2a swaps the roots, so the two branches together
						// always leave tLow <= tHigh.
						if(quadraticA > 0)
						{
							tLow = (-quadraticB - root) / (2 * quadraticA);
							tHigh = (-quadraticB + root) / (2 * quadraticA);
						} else
						{
							tHigh = (-quadraticB - root) / (2 * quadraticA);
							tLow = (-quadraticB + root) / (2 * quadraticA);
						}
						// When the start circle contains the end circle, tLow is used if it is
						// nonnegative or Extend[0] allows negative t; otherwise tHigh is used. In
						// every other case tHigh wins unless it exceeds 1 without Extend[1], and
						// then tLow is tried instead.
						if(startContainsEnd)
						{
							if(tLow >= 0 || shading.Extend[0])
							{
								t = tLow;
							} else
							{
								t = tHigh;
							}
						} else
						{
							if(tHigh <= 1 || shading.Extend[1])
							{
								t = tHigh;
							} else
							{
								t = tLow;
							}
						}
						// A pixel whose chosen circle would have a negative radius r0 + t (r1 -
						// r0) is skipped.
						if(r0 + t * (r1 - r0) < 0)
						{
							continue;
						}
					}
					// t is scaled by 255 and truncated. Example: c0 = c1 = (0,0), r0 = 0, r1 = 100
					// and a pixel at (50,0) give a = -10000, b = 0, c = 2500 and a discriminant of
					// 1e8, so the roots are -0.5 and 0.5. tHigh = 0.5 is chosen, its radius of 50
					// is valid, and the table index is 127.
					int position = (int)(t * 255);
					// Unlike the axial version, the two range checks run independently, and each
					// clamps only when its own Extend flag is set.
					if(position < 0)
					{
						if(!shading.Extend[0])
						{
							continue;
						}
						position = 0;
					}
					if(position >= SelectionTree.logPosition)
					{
						if(!shading.Extend[1])
						{
							continue;
						}
						position = 255;
					}
					// Same byte-offset copy of a table entry into the int row as in the axial
					// rasterizer.
					System.Buffer.BlockCopy(colorTable, position << 2, bitmap[row], column << 2, 4);
				}
			}
		}

		/// <summary>
		/// Radial shading into byte rows. Root solving and Extend handling match the int-row
		/// overload; only the table byte order and the destination array type differ.
		/// </summary>
		internal static void ShowCondition(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfCosArray coords;
			double x0;
			double y0;
			double r0;
			double x1;
			double y1;
			double r1;
			double t0;
			double t1;
			PdfCosArray domain;
			double quadraticA;
			double discriminant;
			PdfMatrix inverse;
			Boolean startContainsEnd;
			int redIndex;
			int greenIndex;
			int blueIndex;
			int alphaIndex;
			byte[][] bitmap;
			double[] input;
			double[] components;
			byte[] colorTable;
			byte[] rgb;
			int index;
			coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if(object.ReferenceEquals(coords, null) || coords.Length < 6)
			{
				return;
			}
			x0 = coords.GetElementAsNumber(0);
			y0 = coords.GetElementAsNumber(1);
			r0 = coords.GetElementAsNumber(2);
			x1 = coords.GetElementAsNumber(3);
			y1 = coords.GetElementAsNumber(4);
			r1 = coords.GetElementAsNumber(5);
			t0 = 0;
			t1 = 1;
			domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if(!object.ReferenceEquals(domain, null))
			{
				if(domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			// Same per-shading coefficient a as in the int-row overload.
			quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			discriminant = 0;
			inverse = new PdfMatrix(matrix);
			inverse.Invert();
			startContainsEnd = false;
			if(r0 > r1)
			{
				if((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					startContainsEnd = true;
				}
			}
			// Red, green, blue, alpha order matches the byte-row pixel layout.
			redIndex = 0;
			greenIndex = 1;
			blueIndex = 2;
			alphaIndex = 3;
			bitmap = surface.Bitmap;
			input = new double[1];
			components = new double[1];
			colorTable = new byte[1024];
			rgb = new byte[3];
			for(index = 0; index < SelectionTree.logPosition; index++)
			{
				input[0] = (t1 - t0) * index / 256 + t0;
				components = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, colorOptions);
				colorTable[(index << 2) + alphaIndex] = (byte)alpha;
				colorTable[(index << 2) + redIndex] = rgb[0];
				colorTable[(index << 2) + greenIndex] = rgb[1];
				colorTable[(index << 2) + blueIndex] = rgb[2];
			}
			int row = 0;
			for(; row < height; row++)
			{
				int column = 0;
				for(; column < width; column++)
				{
					double px = column;
					double py = row;
					inverse.TransformPoint(ref px, ref py);
					// Per-pixel coefficients b and c for this pixel's position in shading space.
					double quadraticB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadraticC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
					double t;
					if(quadraticA == 0)
					{
						t = -quadraticC / quadraticB;
					} else
					{
						discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;
						if(discriminant < 0)
						{
							continue;
						}
						double root = Math.Sqrt(discriminant);
						double tLow; double tHigh;
						if(quadraticA > 0)
						{
							tLow = (-quadraticB - root) / (2 * quadraticA);
							tHigh = (-quadraticB + root) / (2 * quadraticA);
						} else
						{
							tHigh = (-quadraticB - root) / (2 * quadraticA);
							tLow = (-quadraticB + root) / (2 * quadraticA);
						}
						// Roots are chosen by the same rules as in the int-row overload: the
						// enclosing-start case favours tLow; otherwise tHigh is used unless it
						// lies beyond 1 with no Extend[1].
						if(startContainsEnd)
						{
							if(tLow >= 0 || shading.Extend[0])
							{
								t = tLow;
							} else
							{
								t = tHigh;
							}
						} else
						{
							if(tHigh <= 1 || shading.Extend[1])
							{
								t = tHigh;
							} else
							{
								t = tLow;
							}
						}
						if(r0 + t * (r1 - r0) < 0)
						{
							continue;
						}
					}
					int position = (int)(t * 255);
					if(position < 0)
					{
						if(!shading.Extend[0])
						{
							continue;
						}
						position = 0;
					}
					if(position >= SelectionTree.logPosition)
					{
						if(!shading.Extend[1])
						{
							continue;
						}
						position = 255;
					}
					// Writes the four table bytes at byte offset column * 4 in the row.
					System.Buffer.BlockCopy(colorTable, position << 2, bitmap[row], column << 2, 4);
				}
			}
		}

		/// <summary>
		/// Draws a free-form triangle mesh. A DiskSet reader is prepared from the shading, and each
		/// loop iteration reads one vertex and its flag and forms the next triangle. Flag 0 starts
		/// a fresh triangle by reading two more vertices into triangle[1] and triangle[2]. Flag 1
		/// keeps the previous second and third vertices, and any other flag keeps the previous
		/// first and third. Each triangle is filled at once, and the loop stops when mesh.ClearDisk
		/// reports true.
		/// </summary>
		internal static void ProcessAssistant(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			DiskSet mesh;
			Boolean loaded;
			DialogService[] triangle;
			mesh = new DiskSet();
			// If UpdateWindow returns false, nothing is drawn.
			loaded = mesh.UpdateWindow(shading);
			if(!loaded)
			{
				return;
			}
			// Three distinct vertex objects, so that flag 0 can refill triangle[1] and triangle[2]
			// in place without one overwriting the other.
			triangle = new DialogService[3] {new DialogService(), new DialogService(), new DialogService()};
			while(!mesh.ClearDisk)
			{
				// A new object for every vertex read, because after flags 1 and 2 earlier vertices
				// are still referenced in triangle and must not be overwritten.
				DialogService vertex = new DialogService();
				int flag = mesh.CleanBuilder(vertex, matrix, colorOptions);
				if(flag == 0)
				{
					triangle[0] = vertex;
					for(int index = 1; index < 3; index++)
					{
						// The results of these two reads are not inspected; the existing objects
						// are refilled in place.
						mesh.CleanBuilder(triangle[index], matrix, colorOptions);
					}
				} else
				{
					if(flag == 1)
					{
						// With flag 1 the new triangle is (old second, old third, new); with other
						// nonzero flags it is (old first, old third, new). Example: after triangle
						// (A,B,C), flag 1 with D gives (B,C,D), and flag 2 gives (A,C,D).
						triangle[0] = triangle[1];
					}
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Free-form mesh into byte rows. Vertex reading and triangle assembly match the int-row
		/// overload; only the byte overload of FillTriangle differs.
		/// </summary>
		internal static void ProcessAssistant(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			DiskSet mesh;
			Boolean loaded;
			DialogService[] triangle;
			mesh = new DiskSet();
			loaded = mesh.UpdateWindow(shading);
			if(!loaded)
			{
				return;
			}
			triangle = new DialogService[3] {new DialogService(), new DialogService(), new DialogService()};
			while(!mesh.ClearDisk)
			{
				DialogService vertex = new DialogService();
				int flag = mesh.CleanBuilder(vertex, matrix, colorOptions);
				if(flag == 0)
				{
					triangle[0] = vertex;
					for(int index = 1; index < 3; index++)
					{
						mesh.CleanBuilder(triangle[index], matrix, colorOptions);
					}
				} else
				{
					if(flag == 1)
					{
						triangle[0] = triangle[1];
					}
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Draws a lattice mesh whose rows each hold VerticesPerRow vertices. Two rows share one
		/// array of 2 x VerticesPerRow vertex objects, used as a ping-pong buffer. The first row is
		/// read into the lower half; each loop then reads the next row into the other half, fills
		/// two triangles per cell between the two rows, and swaps which half counts as current. The
		/// method returns as soon as BuildResource reports that a row could not be read.
		/// </summary>
		internal static void PublishComponent(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			int verticesPerRow;
			DiskSet mesh;
			Boolean loaded;
			DialogService[] vertices;
			int current;
			int currentOffset;
			int nextOffset;
			DialogService[] triangle;
			verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			// At least two vertices per row are needed to form one cell; a missing key reads as 0
			// and draws nothing.
			if(verticesPerRow < 2)
			{
				return;
			}
			mesh = new DiskSet();
			loaded = mesh.UpdateWindow(shading);
			if(!loaded)
			{
				return;
			}
			vertices = new DialogService[verticesPerRow * 2];
			for(int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new DialogService();
			}
			loaded = mesh.BuildResource(vertices, 0, verticesPerRow, matrix, colorOptions);
			if(!loaded)
			{
				return;
			}
			current = 0;
			while(true)
			{
				currentOffset = current * verticesPerRow;
				// The two offsets are always 0 and VerticesPerRow in some order; with
				// VerticesPerRow = 4 the halves are vertices[0..3] and vertices[4..7]. Overwriting
				// the older half keeps the row just read as the top of the next strip without any
				// copying.
				nextOffset = (1 - current) * verticesPerRow;
				loaded = mesh.BuildResource(vertices, nextOffset, verticesPerRow, matrix, colorOptions);
				if(!loaded)
				{
					return;
				}
				triangle = new DialogService[3];
				// Each cell between columns column - 1 and column is split into two triangles that
				// share the diagonal from the current row's right vertex to the next row's left
				// vertex. With VerticesPerRow = 3 this gives two cells and four triangles per pair
				// of rows.
				for(int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[currentOffset + column];
					triangle[1] = vertices[nextOffset + column - 1];
					triangle[2] = vertices[currentOffset + column - 1];
					FillTriangle(surface, alpha, triangle);
					// Only the third slot changes for the second triangle; FillTriangle only reads
					// the array, so reusing it is allowed.
					triangle[2] = vertices[nextOffset + column];
					FillTriangle(surface, alpha, triangle);
				}
				// Flip the halves so the row just read becomes the current row.
				current = 1 - current;
			}
		}

		/// <summary>
		/// Lattice mesh into byte rows; row buffering and cell splitting are the same as in the
		/// int-row overload.
		/// </summary>
		internal static void PublishComponent(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			int verticesPerRow;
			DiskSet mesh;
			Boolean loaded;
			DialogService[] vertices;
			int current;
			int currentOffset;
			int nextOffset;
			DialogService[] triangle;
			verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if(verticesPerRow < 2)
			{
				return;
			}
			mesh = new DiskSet();
			loaded = mesh.UpdateWindow(shading);
			if(!loaded)
			{
				return;
			}
			vertices = new DialogService[verticesPerRow * 2];
			for(int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new DialogService();
			}
			loaded = mesh.BuildResource(vertices, 0, verticesPerRow, matrix, colorOptions);
			if(!loaded)
			{
				return;
			}
			current = 0;
			while(true)
			{
				currentOffset = current * verticesPerRow;
				nextOffset = (1 - current) * verticesPerRow;
				loaded = mesh.BuildResource(vertices, nextOffset, verticesPerRow, matrix, colorOptions);
				if(!loaded)
				{
					return;
				}
				triangle = new DialogService[3];
				for(int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[currentOffset + column];
					triangle[1] = vertices[nextOffset + column - 1];
					triangle[2] = vertices[currentOffset + column - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + column];
					FillTriangle(surface, alpha, triangle);
				}
				current = 1 - current;
			}
		}

		/// <summary>
		/// Scanline fill of one triangle with Gouraud color interpolation. Vertex fields
		/// logPosition and managerInitialized serve as the x and y position, and pathHeader,
		/// firstWindow and lockMap as red, green and blue, which are scaled by 255 on output, so
		/// values 0..1 map to 0..255. For each row, the edges crossing it give two x positions,
		/// with colors interpolated along those edges, and the span between them is filled with
		/// colors stepped linearly across it. Rows and columns are clipped to the surface.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, DialogService[] vertices)
		{
			double yMin = vertices[0].managerInitialized;
			double yMax = vertices[0].managerInitialized;
			int firstRow, lastRow, width, height;
			byte[] pixel;
			int xStart, xEnd, left, right;
			double[] xs, reds, greens, blues;
			int startColumn, endColumn, count;
			double redStep, greenStep, blueStep, red, green, blue;
			int redIndex, greenIndex, blueIndex, alphaIndex;
			int[][] bitmap;
			for(int index = 1; index < 3; index++)
			{
				if(yMin > vertices[index].managerInitialized)
				{
					yMin = vertices[index].managerInitialized;
				}
				if(yMax < vertices[index].managerInitialized)
				{
					yMax = vertices[index].managerInitialized;
				}
			}
			// Zero height: every edge is horizontal and no row has a crossing, so return early.
			if(yMin == yMax)
			{
				return;
			}
			// Rows run from the floor of the top to the ceiling of the bottom and are then clamped
			// to 0..height - 1. Example: y from 2.3 to 7.8 covers rows 2 through 8.
			firstRow = (int)Math.Floor(yMin);
			lastRow = (int)Math.Ceiling(yMax);
			if(firstRow < 0)
			{
				firstRow = 0;
			}
			width = surface.Width;
			height = surface.Height;
			pixel = new byte[4];
			xs = new double[3];
			reds = new double[3];
			greens = new double[3];
			blues = new double[3];
			// Blue, green, red, alpha byte order, so the four pixel bytes copied into an int row
			// form the same packing as the table-based rasterizers.
			redIndex = 2;
			greenIndex = 1;
			blueIndex = 0;
			alphaIndex = 3;
			bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			if(lastRow >= height)
			{
				lastRow = height - 1;
			}
			for(int row = firstRow; row <= lastRow; row++)
			{
				count = 0;
				for(int edge = 0; edge < 3; edge++)
				{
					DialogService start = vertices[edge];
					DialogService end = vertices[(edge + 1) % 3];
					// The crossing x goes into xs[count], and the colors are interpolated with the
					// same fraction (row - y_start) / (y_end - y_start) used for x. A true result
					// from IntersectEdge guarantees that the edge's y values differ, so these
					// divisions are defined.
					if(IntersectEdge(row, start.logPosition, start.managerInitialized, end.logPosition, end.managerInitialized, ref xs[count]))
					{
						reds[count] = start.pathHeader + (end.pathHeader - start.pathHeader) * (row - start.managerInitialized) / (end.managerInitialized - start.managerInitialized);
						greens[count] = start.firstWindow + (end.firstWindow - start.firstWindow) * (row - start.managerInitialized) / (end.managerInitialized - start.managerInitialized);
						blues[count] = start.lockMap + (end.lockMap - start.lockMap) * (row - start.managerInitialized) / (end.managerInitialized - start.managerInitialized);
						count++;
					}
				}
				// Only rows with exactly two crossings are filled; xs has three slots, so a third
				// crossing still fits in the arrays.
				if(count == 2)
				{
					// Orders the crossings so that left and right pick the matching colors; the
					// span is widened outward to whole columns with floor and ceiling.
					if(xs[0] < xs[1])
					{
						xStart = (int)Math.Floor(xs[0]);
						xEnd = (int)Math.Ceiling(xs[1]);
						left = 0;
						right = 1;
					} else
					{
						xStart = (int)Math.Floor(xs[1]);
						xEnd = (int)Math.Ceiling(xs[0]);
						left = 1;
						right = 0;
					}
					startColumn = xStart;
					endColumn = xEnd;
					// Columns are clipped to 0..width, but the steps still use the unclipped span,
					// and the start color is advanced by the clipped amount to keep the gradient
					// aligned. Example: xStart = -2 with a red step of 0.1 starts red at the left
					// color plus 0.2.
					if(startColumn < 0)
					{
						startColumn = 0;
					}
					if(endColumn > width)
					{
						endColumn = width;
					}
					// When both crossings are the same integer, xEnd - xStart is zero and the
					// steps are not finite. In that case startColumn is not below endColumn, so
					// the loop writes nothing.
					redStep = (reds[right] - reds[left]) / (xEnd - xStart);
					greenStep = (greens[right] - greens[left]) / (xEnd - xStart);
					blueStep = (blues[right] - blues[left]) / (xEnd - xStart);
					red = reds[left] + (startColumn - xStart) * redStep;
					green = greens[left] + (startColumn - xStart) * greenStep;
					blue = blues[left] + (startColumn - xStart) * blueStep;
					for(int column = startColumn; column < endColumn; column++)
					{
						// Colors are advanced before each write. Example: left red 0, right red 1,
						// xStart 10 and xEnd 14 give a step of 0.25, so columns 10 to 13 get 0.25,
						// 0.5, 0.75 and 1.0, written as 64, 128, 191 and 255.
						red += redStep;
						green += greenStep;
						blue += blueStep;
						// Adding 0.5 before the cast rounds nonnegative values to the nearest
						// byte.
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);
						System.Buffer.BlockCopy(pixel, 0, bitmap[row], column << 2, 4);
					}
				}
			}
		}

		/// <summary>
		/// Byte-row version of the triangle fill. Scanning, clipping and interpolation match the
		/// int-row overload, and pixels are written as red, green, blue, alpha bytes.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, DialogService[] vertices)
		{
			double yMin = vertices[0].managerInitialized;
			double yMax = vertices[0].managerInitialized;
			int firstRow, lastRow, width, height;
			byte[] pixel;
			int xStart, xEnd, left, right;
			double[] xs, reds, greens, blues;
			int startColumn, endColumn, count;
			double redStep, greenStep, blueStep, red, green, blue;
			int redIndex, greenIndex, blueIndex, alphaIndex;
			byte[][] bitmap;
			for(int index = 1; index < 3; index++)
			{
				if(yMin > vertices[index].managerInitialized)
				{
					yMin = vertices[index].managerInitialized;
				}
				if(yMax < vertices[index].managerInitialized)
				{
					yMax = vertices[index].managerInitialized;
				}
			}
			if(yMin == yMax)
			{
				return;
			}
			firstRow = (int)Math.Floor(yMin);
			lastRow = (int)Math.Ceiling(yMax);
			if(firstRow < 0)
			{
				firstRow = 0;
			}
			width = surface.Width;
			height = surface.Height;
			pixel = new byte[4];
			xs = new double[3];
			reds = new double[3];
			greens = new double[3];
			blues = new double[3];
			// Red, green, blue, alpha order matches the byte-row layout.
			redIndex = 0;
			greenIndex = 1;
			blueIndex = 2;
			alphaIndex = 3;
			bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			if(lastRow >= height)
			{
				lastRow = height - 1;
			}
			for(int row = firstRow; row <= lastRow; row++)
			{
				count = 0;
				for(int edge = 0; edge < 3; edge++)
				{
					DialogService start = vertices[edge];
					DialogService end = vertices[(edge + 1) % 3];
					// Same edge crossing and per-edge color interpolation as in the int-row
					// overload.
					if(IntersectEdge(row, start.logPosition, start.managerInitialized, end.logPosition, end.managerInitialized, ref xs[count]))
					{
						reds[count] = start.pathHeader + (end.pathHeader - start.pathHeader) * (row - start.managerInitialized) / (end.managerInitialized - start.managerInitialized);
						greens[count] = start.firstWindow + (end.firstWindow - start.firstWindow) * (row - start.managerInitialized) / (end.managerInitialized - start.managerInitialized);
						blues[count] = start.lockMap + (end.lockMap - start.lockMap) * (row - start.managerInitialized) / (end.managerInitialized - start.managerInitialized);
						count++;
					}
				}
				if(count == 2)
				{
					if(xs[0] < xs[1])
					{
						xStart = (int)Math.Floor(xs[0]);
						xEnd = (int)Math.Ceiling(xs[1]);
						left = 0;
						right = 1;
					} else
					{
						xStart = (int)Math.Floor(xs[1]);
						xEnd = (int)Math.Ceiling(xs[0]);
						left = 1;
						right = 0;
					}
					startColumn = xStart;
					endColumn = xEnd;
					if(startColumn < 0)
					{
						startColumn = 0;
					}
					if(endColumn > width)
					{
						endColumn = width;
					}
					// Per-column steps come from the unclipped span width, as in the int-row
					// overload.
					redStep = (reds[right] - reds[left]) / (xEnd - xStart);
					greenStep = (greens[right] - greens[left]) / (xEnd - xStart);
					blueStep = (blues[right] - blues[left]) / (xEnd - xStart);
					red = reds[left] + (startColumn - xStart) * redStep;
					green = greens[left] + (startColumn - xStart) * greenStep;
					blue = blues[left] + (startColumn - xStart) * blueStep;
					for(int column = startColumn; column < endColumn; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);
						// Four bytes per pixel, so the pixel starts at byte column * 4 of its row.
						System.Buffer.BlockCopy(pixel, 0, bitmap[row], column << 2, 4);
					}
				}
			}
		}

		/// <summary>
		/// Function-based shading for a general surface. The bitmap is one flat array of width x
		/// height pixels, found by testing whether the surface is a PdfIntRenderingSurface or a
		/// PdfByteRenderingSurface. Evaluation and Domain handling are the same as in the strip
		/// overloads, and any other surface type is left unchanged.
		/// </summary>
		internal static void CopyAddin(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfMatrix inverse;
			PdfCosArray domain;
			double xMin;
			double xMax;
			double yMin;
			double yMax;
			int width;
			int height;
			double[] point;
			double[] color;
			byte[] rgb;
			PdfIntRenderingSurface intSurface;
			int[] intBitmap;
			int row; int column;
			double x; double y;
			inverse = GetInverseTransform(shading, matrix);
			if(object.ReferenceEquals(inverse, null))
			{
				return;
			}
			// Domain defaults to the unit square, and fewer than four numbers draw nothing, as in
			// the strip overloads.
			domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if(domain.Length < 4)
			{
				return;
			}
			xMin = domain.GetElementAsNumber(0);
			xMax = domain.GetElementAsNumber(1);
			yMin = domain.GetElementAsNumber(2);
			yMax = domain.GetElementAsNumber(3);
			width = surface.Width;
			height = surface.Height;
			point = new double[2];
			rgb = new byte[4];
			rgb[3] = (byte)alpha;
			intSurface = surface as PdfIntRenderingSurface;
			if(intSurface != null)
			{
				intBitmap = intSurface.Bitmap;
				for(row = 0; row < height; row++)
				{
					for(column = 0; column < width; column++)
					{
						x = column;
						y = row;
						inverse.TransformPoint(ref x, ref y);
						if(!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
						{
							point[0] = x;
							point[1] = y;
							color = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
							// Flat index row * width + column; with width 100, the pixel at column
							// 5, row 2 is element 205.
							intBitmap[row * width + column] = (alpha << 24) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
						}
					}
				}
				// Return here so that the byte-surface branch below is not tried for an int
				// surface.
				return;
			}
			PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
			if(byteSurface != null)
			{
				byte[] byteBitmap = byteSurface.Bitmap;
				for(int byteRow = 0; byteRow < height; byteRow++)
				{
					for(int byteColumn = 0; byteColumn < width; byteColumn++)
					{
						double byteX = byteColumn;
						double byteY = byteRow;
						inverse.TransformPoint(ref byteX, ref byteY);
						if(!(byteX < xMin) && !(byteX > xMax) && !(byteY < yMin) && !(byteY > yMax))
						{
							point[0] = byteX;
							point[1] = byteY;
							color = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, colorOptions);
							// The byte offset is four times the flat pixel index, so pixel 205
							// starts at byte 820.
							System.Buffer.BlockCopy(rgb, 0, byteBitmap, (byteRow * width + byteColumn) << 2, 4);
						}
					}
				}
			}
		}

		/// <summary>
		/// Axial shading for a general surface. The flat bitmap and its byte order are chosen by
		/// surface type before the table is built, and nothing is drawn when the surface is neither
		/// an int nor a byte surface.
		/// </summary>
		internal static void ProcessSelection(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfCosArray coords;
			double x0;
			double y0;
			double x1;
			double y1;
			double t0;
			double t1;
			PdfCosArray domain;
			int width;
			int height;
			double dx;
			double dy;
			double lengthSquared;
			PdfMatrix inverse;
			System.Array bitmap;
			int redIndex;
			int greenIndex;
			int blueIndex;
			int alphaIndex;
			PdfIntRenderingSurface intSurface;
			double[] input;
			double[] components;
			byte[] colorTable;
			byte[] rgb;
			int index;
			coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if(object.ReferenceEquals(coords, null) || coords.Length < 4)
			{
				return;
			}
			x0 = coords.GetElementAsNumber(0);
			y0 = coords.GetElementAsNumber(1);
			x1 = coords.GetElementAsNumber(2);
			y1 = coords.GetElementAsNumber(3);
			t0 = 0;
			t1 = 1;
			domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if(!object.ReferenceEquals(domain, null))
			{
				if(domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			width = surface.Width;
			height = surface.Height;
			dx = x1 - x0;
			dy = y1 - y0;
			lengthSquared = dx * dx + dy * dy;
			inverse = new PdfMatrix(matrix);
			inverse.Invert();
			// bitmap stays null and the indices stay 0 unless a known surface type is found; the
			// null check below then skips all drawing.
			bitmap = null;
			redIndex = 0;
			greenIndex = 0;
			blueIndex = 0;
			alphaIndex = 0;
			intSurface = surface as PdfIntRenderingSurface;
			if(intSurface != null)
			{
				bitmap = intSurface.Bitmap;
				// Int surfaces get blue, green, red, alpha table order, matching the packed ints
				// written by the function-based rasterizer.
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			} else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if(byteSurface != null)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}
			if(bitmap != null)
			{
				input = new double[1];
				components = new double[1];
				colorTable = new byte[1024];
				rgb = new byte[3];
				// Same 256-point table sampling as in the strip overloads.
				for(index = 0; index < SelectionTree.logPosition; index++)
				{
					input[0] = (t1 - t0) * index / 256 + t0;
					components = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, colorOptions);
					colorTable[(index << 2) + alphaIndex] = (byte)alpha;
					colorTable[(index << 2) + redIndex] = rgb[0];
					colorTable[(index << 2) + greenIndex] = rgb[1];
					colorTable[(index << 2) + blueIndex] = rgb[2];
				}
				for(int row = 0; row < height; row++)
				{
					for(int column = 0; column < width; column++)
					{
						double px = column;
						double py = row;
						inverse.TransformPoint(ref px, ref py);
						// Axis projection scaled to a table index, as in the strip overloads.
						int position = (int)(((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255);
						if(position < 0)
						{
							if(!shading.Extend[0])
							{
								continue;
							}
							position = 0;
						} else if(position >= SelectionTree.logPosition)
						{
							if(!shading.Extend[1])
							{
								continue;
							}
							position = 255;
						}
						// BlockCopy accepts the untyped System.Array because both bitmap kinds are
						// primitive arrays. Offsets are in bytes, four per pixel, whatever the
						// array's element type.
						System.Buffer.BlockCopy(colorTable, position << 2, bitmap, (row * width + column) << 2, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial shading for a general surface. Quadratic solving, root choice and Extend handling
		/// are those of the strip overloads, and the flat bitmap is chosen by surface type.
		/// </summary>
		internal static void ShowCondition(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfCosArray coords;
			double x0;
			double y0;
			double r0;
			double x1;
			double y1;
			double r1;
			double t0;
			double t1;
			PdfCosArray domain;
			double quadraticA;
			double discriminant;
			PdfMatrix inverse;
			Boolean startContainsEnd;
			System.Array bitmap;
			int redIndex;
			int greenIndex;
			int blueIndex;
			int alphaIndex;
			PdfIntRenderingSurface intSurface;
			double[] input;
			double[] components;
			byte[] colorTable;
			byte[] rgb;
			int index;
			coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if(object.ReferenceEquals(coords, null) || coords.Length < 6)
			{
				return;
			}
			x0 = coords.GetElementAsNumber(0);
			y0 = coords.GetElementAsNumber(1);
			r0 = coords.GetElementAsNumber(2);
			x1 = coords.GetElementAsNumber(3);
			y1 = coords.GetElementAsNumber(4);
			r1 = coords.GetElementAsNumber(5);
			t0 = 0;
			t1 = 1;
			domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if(!object.ReferenceEquals(domain, null))
			{
				if(domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}
			quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			discriminant = 0;
			inverse = new PdfMatrix(matrix);
			inverse.Invert();
			startContainsEnd = false;
			if(r0 > r1)
			{
				if((int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					startContainsEnd = true;
				}
			}
			// Same surface detection as the flat axial overload: if no known surface is found,
			// bitmap stays null and nothing is drawn.
			bitmap = null;
			redIndex = 0;
			greenIndex = 0;
			blueIndex = 0;
			alphaIndex = 0;
			intSurface = surface as PdfIntRenderingSurface;
			if(intSurface != null)
			{
				bitmap = intSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			} else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if(byteSurface != null)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}
			if(bitmap != null)
			{
				input = new double[1];
				components = new double[1];
				colorTable = new byte[1024];
				rgb = new byte[3];
				for(index = 0; index < SelectionTree.logPosition; index++)
				{
					input[0] = (t1 - t0) * index / 256 + t0;
					components = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, colorOptions);
					colorTable[(index << 2) + alphaIndex] = (byte)alpha;
					colorTable[(index << 2) + redIndex] = rgb[0];
					colorTable[(index << 2) + greenIndex] = rgb[1];
					colorTable[(index << 2) + blueIndex] = rgb[2];
				}
				for(int row = 0; row < height; row++)
				{
					for(int column = 0; column < width; column++)
					{
						double px = column;
						double py = row;
						inverse.TransformPoint(ref px, ref py);
						double quadraticB = -2 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
						double quadraticC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
						double t;
						// Linear case a = 0 gives t = -c / b directly.
						if(quadraticA == 0)
						{
							t = -quadraticC / quadraticB;
						} else
						{
							discriminant = quadraticB * quadraticB - 4 * quadraticA * quadraticC;
							if(discriminant < 0)
							{
								continue;
							}
							double root = Math.Sqrt(discriminant);
							double tLow; double tHigh;
							if(quadraticA > 0)
							{
								tLow = (-quadraticB - root) / (2 * quadraticA);
								tHigh = (-quadraticB + root) / (2 * quadraticA);
							} else
							{
								tHigh = (-quadraticB - root) / (2 * quadraticA);
								tLow = (-quadraticB + root) / (2 * quadraticA);
							}
							// tLow is favoured when the start circle encloses the end circle;
							// otherwise tHigh, unless it exceeds 1 without Extend[1].
							if(startContainsEnd)
							{
								if(tLow >= 0 || shading.Extend[0])
								{
									t = tLow;
								} else
								{
									t = tHigh;
								}
							} else
							{
								if(tHigh <= 1 || shading.Extend[1])
								{
									t = tHigh;
								} else
								{
									t = tLow;
								}
							}
							if(r0 + t * (r1 - r0) < 0)
							{
								continue;
							}
						}
						// t is scaled to a table entry and clamped to 0 or 255 only when the
						// matching Extend flag is set.
						int position = (int)(t * 255);
						if(position < 0)
						{
							if(!shading.Extend[0])
							{
								continue;
							}
							position = 0;
						}
						if(position >= SelectionTree.logPosition)
						{
							if(!shading.Extend[1])
							{
								continue;
							}
							position = 255;
						}
						// The flat byte offset (row * width + column) * 4 works for both bitmap
						// types.
						System.Buffer.BlockCopy(colorTable, position << 2, bitmap, (row * width + column) << 2, 4);
					}
				}
			}
		}

		/// <summary>
		/// Free-form mesh for a general surface. Vertex flags build triangles as in the strip
		/// overloads, and each triangle is filled by the flat FillTriangle.
		/// </summary>
		internal static void ProcessAssistant(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			DiskSet mesh;
			Boolean loaded;
			DialogService[] triangle;
			mesh = new DiskSet();
			loaded = mesh.UpdateWindow(shading);
			if(!loaded)
			{
				return;
			}
			triangle = new DialogService[3] {new DialogService(), new DialogService(), new DialogService()};
			// The loop continues until the mesh reader's ClearDisk becomes true.
			while(!mesh.ClearDisk)
			{
				DialogService vertex = new DialogService();
				int flag = mesh.CleanBuilder(vertex, matrix, colorOptions);
				if(flag == 0)
				{
					triangle[0] = vertex;
					for(int index = 1; index < 3; index++)
					{
						mesh.CleanBuilder(triangle[index], matrix, colorOptions);
					}
				} else
				{
					if(flag == 1)
					{
						triangle[0] = triangle[1];
					}
					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}
				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Lattice mesh for a general surface, with the same two-row buffer and the same two
		/// triangles per cell as the strip overloads.
		/// </summary>
		internal static void PublishComponent(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int colorOptions)
		{
			int verticesPerRow;
			DiskSet mesh;
			Boolean loaded;
			DialogService[] vertices;
			int current;
			int currentOffset;
			int nextOffset;
			DialogService[] triangle;
			verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if(verticesPerRow < 2)
			{
				return;
			}
			mesh = new DiskSet();
			loaded = mesh.UpdateWindow(shading);
			if(!loaded)
			{
				return;
			}
			vertices = new DialogService[verticesPerRow * 2];
			for(int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new DialogService();
			}
			loaded = mesh.BuildResource(vertices, 0, verticesPerRow, matrix, colorOptions);
			if(!loaded)
			{
				return;
			}
			current = 0;
			while(true)
			{
				currentOffset = current * verticesPerRow;
				nextOffset = (1 - current) * verticesPerRow;
				// Returns once a further row cannot be read; this is the only exit from the loop.
				loaded = mesh.BuildResource(vertices, nextOffset, verticesPerRow, matrix, colorOptions);
				if(!loaded)
				{
					return;
				}
				triangle = new DialogService[3];
				// Two triangles per cell, sharing the diagonal between the current row's right
				// vertex and the next row's left vertex.
				for(int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[currentOffset + column];
					triangle[1] = vertices[nextOffset + column - 1];
					triangle[2] = vertices[currentOffset + column - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = vertices[nextOffset + column];
					FillTriangle(surface, alpha, triangle);
				}
				current = 1 - current;
			}
		}

		/// <summary>
		/// Triangle fill for a general surface. It picks the flat bitmap and byte order by surface
		/// type, then scans rows exactly as the strip overloads do.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, DialogService[] vertices)
		{
			double yMin = vertices[0].managerInitialized;
			double yMax = vertices[0].managerInitialized;
			int firstRow, lastRow, width, height;
			byte[] pixel;
			int xStart, xEnd, left, right;
			double[] xs, reds, greens, blues;
			int startColumn, endColumn, count;
			double redStep, greenStep, blueStep, red, green, blue;
			System.Array bitmap;
			int redIndex, greenIndex, blueIndex, alphaIndex;
			PdfIntRenderingSurface intSurface;
			for(int index = 1; index < 3; index++)
			{
				if(yMin > vertices[index].managerInitialized)
				{
					yMin = vertices[index].managerInitialized;
				}
				if(yMax < vertices[index].managerInitialized)
				{
					yMax = vertices[index].managerInitialized;
				}
			}
			if(yMin == yMax)
			{
				return;
			}
			firstRow = (int)Math.Floor(yMin);
			lastRow = (int)Math.Ceiling(yMax);
			if(firstRow < 0)
			{
				firstRow = 0;
			}
			width = surface.Width;
			height = surface.Height;
			pixel = new byte[4];
			xs = new double[3];
			reds = new double[3];
			greens = new double[3];
			blues = new double[3];
			bitmap = null;
			redIndex = 0;
			greenIndex = 0;
			blueIndex = 0;
			alphaIndex = 0;
			intSurface = surface as PdfIntRenderingSurface;
			if(intSurface != null)
			{
				bitmap = intSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			} else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if(byteSurface != null)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}
			// The alpha slot is set once; it is the same for every pixel of the triangle.
			pixel[alphaIndex] = (byte)alpha;
			if(lastRow >= height)
			{
				lastRow = height - 1;
			}
			for(int row = firstRow; row <= lastRow; row++)
			{
				count = 0;
				for(int edge = 0; edge < 3; edge++)
				{
					DialogService start = vertices[edge];
					DialogService end = vertices[(edge + 1) % 3];
					if(IntersectEdge(row, start.logPosition, start.managerInitialized, end.logPosition, end.managerInitialized, ref xs[count]))
					{
						reds[count] = start.pathHeader + (end.pathHeader - start.pathHeader) * (row - start.managerInitialized) / (end.managerInitialized - start.managerInitialized);
						greens[count] = start.firstWindow + (end.firstWindow - start.firstWindow) * (row - start.managerInitialized) / (end.managerInitialized - start.managerInitialized);
						blues[count] = start.lockMap + (end.lockMap - start.lockMap) * (row - start.managerInitialized) / (end.managerInitialized - start.managerInitialized);
						count++;
					}
				}
				if(count == 2)
				{
					if(xs[0] < xs[1])
					{
						xStart = (int)Math.Floor(xs[0]);
						xEnd = (int)Math.Ceiling(xs[1]);
						left = 0;
						right = 1;
					} else
					{
						xStart = (int)Math.Floor(xs[1]);
						xEnd = (int)Math.Ceiling(xs[0]);
						left = 1;
						right = 0;
					}
					startColumn = xStart;
					endColumn = xEnd;
					if(startColumn < 0)
					{
						startColumn = 0;
					}
					if(endColumn > width)
					{
						endColumn = width;
					}
					// Steps use the unclipped span width, and the start color is advanced by any
					// clipped columns, as in the strip overloads.
					redStep = (reds[right] - reds[left]) / (xEnd - xStart);
					greenStep = (greens[right] - greens[left]) / (xEnd - xStart);
					blueStep = (blues[right] - blues[left]) / (xEnd - xStart);
					red = reds[left] + (startColumn - xStart) * redStep;
					green = greens[left] + (startColumn - xStart) * greenStep;
					blue = blues[left] + (startColumn - xStart) * blueStep;
					for(int column = startColumn; column < endColumn; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);
						// Byte offset of the pixel in the flat array, at four bytes per pixel.
						System.Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) << 2, 4);
					}
				}
			}
		}
	}
}
