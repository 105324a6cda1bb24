/*
 * Rasterizes PDF shadings into a caller's pixel buffer, either by mapping each device pixel back
 * into shading space or by scan-converting mesh triangles. Each kind of shading has three
 * overloads that follow the same steps and differ in how pixels are addressed: a strip surface
 * whose rows are int arrays, a strip surface whose rows are byte arrays, and a flat surface whose
 * int or byte layout is chosen by a type test. Function shadings evaluate the shading at every
 * covered pixel. Axial and radial shadings first fill a 256-entry colour table over the Domain,
 * then index it with the parameter found for each pixel. Triangle-mesh and lattice shadings read
 * vertices through a ViewDesigner once AttachWindow succeeds, build triangles and pass each one to
 * ReduceVector. Pixels that no step computes are left untouched.
 */
using System;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	/// <summary>
	/// Holds no instance state. Every method is static and allocates its own working buffers on
	/// each call, so calls do not depend on one another.
	/// </summary>
	internal class ToolboxType
	{
		//number of computed colors for continuous colorspace
		internal const int firstLock = 256;

		/// <summary>
		/// Builds the matrix that takes device pixel coordinates back to the coordinates the
		/// shading function expects. It inverts the rendering transform, inverts the shading's
		/// /Matrix (or identity), and combines the two with Multiply. It always returns a newly
		/// constructed matrix.
		/// </summary>
		static PdfMatrix IncreaseView(GraphicShading shading, PdfMatrix transform)
		{
			var shadingMatrix = new PdfMatrix();//identity matrix if the shading has no matrix

			// /Matrix is read as six numbers in a b c d e f order. A missing entry, or one that is
			// not an array, leaves the identity in place.
			var matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				shadingMatrix = new PdfMatrix(
					matrixArray.GetElementAsNumber(0),
					matrixArray.GetElementAsNumber(1),
					matrixArray.GetElementAsNumber(2),
					matrixArray.GetElementAsNumber(3),
					matrixArray.GetElementAsNumber(4),
					matrixArray.GetElementAsNumber(5));
			}

			// The transform is inverted here because pixels are visited in device space and each
			// one must be carried back toward shading space.
			var result = new PdfMatrix(transform);
			result.Invert();

			var inverseShadingMatrix = new PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();

			result.Multiply(inverseShadingMatrix, true);

			return result;
		}

		/// <summary>
		/// Finds where a triangle edge crosses a horizontal scan line, writing the crossing into x.
		/// Horizontal edges return false because they have no single crossing. The lower end row
		/// counts as inside and the upper one does not, so a scan line through a triangle's middle
		/// vertex is reported by one edge only. Example: an edge from (0,0) to (10,10) crosses scan
		/// line 5 at x = 5.
		/// </summary>
		static bool ClearAction(int scanLine, double x1, double y1, double x2, double y2, ref double x)
		{
			if (y1 == y2)
			{
				return false;
			}

			if (y1 < y2)
			{
				if (scanLine < y1 || scanLine >= y2)
				{
					return false;
				}
			}
			else if (scanLine < y2 || scanLine >= y1)
			{
				return false;
			}

			// Linear interpolation along the edge. The half-open range check above ensures y1 and
			// y2 differ, so the division is defined, and x lies between x1 and x2.
			x = x1 + (x2 - x1) * (scanLine - y1) / (y2 - y1);

			return true;
		}

		/// <summary>
		/// Paints a shading whose colour is a function of two coordinates. Each pixel (col,row)
		/// goes through the matrix from IncreaseView and is painted only if it lands inside the
		/// Domain rectangle. That point is passed to CalculateColor, and the colour space converts
		/// the result to RGB. The pixel is then packed into one int. There is no lookup table: each
		/// covered pixel costs one function evaluation.
		/// </summary>
		internal static void ReplaceDeployment(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int colorMode)
		{
			var inverse = IncreaseView(shading, transform);
			if (inverse == null)
			{
				return;
			}

			// A missing Domain defaults to the unit square [0 1 0 1]. A Domain with fewer than
			// four numbers draws nothing.
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}

			var xMin = domain.GetElementAsNumber(0);
			var xMax = domain.GetElementAsNumber(1);
			var yMin = domain.GetElementAsNumber(2);
			var yMax = domain.GetElementAsNumber(3);

			var width = surface.Width;
			var height = surface.Height;


			// Both buffers are allocated once and reused for every pixel, so the inner loop does
			// not allocate.
			var point = new double[2]; //xy coordinate of pixel

			var rgba = new byte[4]; //rgb color of xy point

			// Alpha is written once before the loop. The per-pixel conversion writes into the same
			// rgba buffer.
			rgba[3] = (byte)opacity;

			var bitmap = surface.Bitmap;

			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double px = col;
					double py = row;
					// The integer pixel position is mapped with no half-pixel offset, so the
					// top-left corner of each pixel is sampled rather than its centre.
					inverse.TransformPoint(ref px, ref py);

					// Both bounds are inclusive. With Domain [0 1 0 1], a point mapped to x = 1.0
					// is painted and one at 1.0001 is skipped.
					if (px < xMin || px > xMax)
					{
						continue;
					}

					if (py < yMin || py > yMax)
					{
						continue;
					}

					point[0] = px;
					point[1] = py;

					var components = shading.CalculateColor(point);
					shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, colorMode);

					// Packs alpha into bits 24–31, then red, green and blue, taking ConvertToRgb's
					// bytes 0, 1 and 2 as red, green and blue. Example: opacity 255 and rgb
					// (255,128,0) give 0xFFFF8000.
					bitmap[row][col] = (opacity << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
				}
			}

		}

		/// <summary>
		/// Byte-row counterpart of the function-shading overload above. Each row holds four bytes
		/// per pixel in R,G,B,A order, and the mapping and Domain test are unchanged.
		/// </summary>
		internal static void ReplaceDeployment(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int colorMode)
		{
			var inverse = IncreaseView(shading, transform);
			if (inverse == null)
			{
				return;
			}

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}

			var xMin = domain.GetElementAsNumber(0);
			var xMax = domain.GetElementAsNumber(1);
			var yMin = domain.GetElementAsNumber(2);
			var yMax = domain.GetElementAsNumber(3);

			var width = surface.Width;
			var height = surface.Height;


			var point = new double[2]; //xy coordinate of pixel

			var rgba = new byte[4]; //rgb color of xy point

			rgba[3] = (byte)opacity;

			var bitmap = surface.Bitmap;

			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double px = col;
					double py = row;
					inverse.TransformPoint(ref px, ref py);

					if (px < xMin || px > xMax)
					{
						continue;
					}

					if (py < yMin || py > yMax)
					{
						continue;
					}

					point[0] = px;
					point[1] = py;

					var components = shading.CalculateColor(point);

					shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, colorMode);
					// Copies all four rgba bytes to byte offset col*4 of the row. The fourth byte
					// is the alpha stored in rgba[3] before the loop.
					System.Buffer.BlockCopy(rgba, 0, bitmap[row], col * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a shading whose colour depends only on where a pixel projects onto the axis from
		/// (x0,y0) to (x1,y1). A 256-entry table of converted colours is built once from the
		/// Domain. Each pixel then computes its axis parameter, turns it into a table index and
		/// copies four bytes. Pixels before the start or past the end are painted with the end
		/// colour only when the matching Extend flag is set.
		/// </summary>
		internal static void ExtractTreeNode(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int colorMode)
		{
			//get axial shading coords Vector
			var axialCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// A missing Coords array, or one with fewer than four numbers, draws nothing.
			if (axialCoords == null || axialCoords.Length < 4)
			{
				return;
			}

			double x0 = axialCoords.GetElementAsNumber(0);
			double y0 = axialCoords.GetElementAsNumber(1);
			double x1 = axialCoords.GetElementAsNumber(2);
			double y1 = axialCoords.GetElementAsNumber(3);

			// Domain defaults to [0 1]. An array with fewer than two elements keeps those
			// defaults.
			double domain0 = 0.0;
			double domain1 = 1.0;
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domain0 = domain.GetElementAsNumber(0);
					domain1 = domain.GetElementAsNumber(1);
				}
			}

			var width = surface.Width;
			var height = surface.Height;

			var dx = x1 - x0;
			var dy = y1 - y0;

			// Squared axis length. Dividing the dot product by it normalises the projection so the
			// start point gives 0 and the end point gives 1.
			var lengthSquared = dx * dx + dy * dy;

			// Unlike the function shading, only the rendering transform is inverted here. No
			// /Matrix entry is applied.
			var inverse = new PdfMatrix(transform);
			inverse.Invert();

			var bitmap = surface.Bitmap;

			// Byte positions inside each 4-byte table entry. B,G,R,A order means that, copied into
			// an int row on a little-endian platform, a pixel reads alpha<<24 | red<<16 | green<<8
			// | blue, the same layout the function shading packs.
			const int red = 2;
			const int green = 1;
			const int blue = 0;
			const int alphaIndex = 3;

			var input = new double[1];

			// 256 entries of four bytes each, indexed by index*4.
			byte[] colors = new byte[1024];//rgba interpolated colors

			//pre calculate colors
			var rgb = new byte[3];
			for (int i = 0; i < 256; i++)
			{
				// Entry i samples the Domain at t0 + (t1 - t0)*i/256. With [0 1], entry 0 is 0.0,
				// entry 128 is 0.5 and entry 255 is about 0.996.
				input[0] = ((domain1 - domain0) * i) / 256 + domain0;
				var components = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, colorMode);
				colors[4 * i + alphaIndex] = (byte)opacity;
				colors[4 * i + red] = rgb[0];
				colors[4 * i + green] = rgb[1];
				colors[4 * i + blue] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double px = col;
					double py = row;
					inverse.TransformPoint(ref px, ref py);

					// Projection of the pixel onto the axis, divided by the squared length.
					// Example: axis (0,0)-(100,0) and a pixel mapped to (25,40) give 2500/10000 =
					// 0.25.
					double position = ((px - x0) * dx + (py - y0) * dy) / lengthSquared;
					// Scales by 255 and truncates toward zero, so 0.25 gives 63 and 1.0 gives 255.
					// Positions between -1/255 and 0 truncate to 0 and are painted without
					// checking Extend[0].
					int index = (int)(position * 255);
					//clip
					if (index < 0)
					{
						// With Extend[0] false the pixel stays untouched. With it true the pixel
						// takes the first table entry.
						if (shading.Extend[0] == false)
						{
							continue;
						}

						index = 0;
					}
					else if (index >= 256)
					{
						// This case is reached only for positions of 256/255 or more. Extend[1]
						// decides between skipping the pixel and painting the last entry.
						if (shading.Extend[1] == false)
						{
							continue;
						}

						index = 255;
					}

					// The four bytes of one table entry land at byte offset col*4, which is int
					// element col of the row.
					System.Buffer.BlockCopy(colors, index * 4, bitmap[row], col * 4, 4);
				}
			}
		}

		/// <summary>
		/// Byte-row counterpart of the axial overload above. Coords, Domain, table sampling and
		/// index clipping are the same; only the table byte order changes.
		/// </summary>
		internal static void ExtractTreeNode(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int colorMode)
		{
			//get axial shading coords Vector
			var axialCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (axialCoords == null || axialCoords.Length < 4)
			{
				return;
			}

			double x0 = axialCoords.GetElementAsNumber(0);
			double y0 = axialCoords.GetElementAsNumber(1);
			double x1 = axialCoords.GetElementAsNumber(2);
			double y1 = axialCoords.GetElementAsNumber(3);

			double domain0 = 0.0;
			double domain1 = 1.0;
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domain0 = domain.GetElementAsNumber(0);
					domain1 = domain.GetElementAsNumber(1);
				}
			}

			var width = surface.Width;
			var height = surface.Height;

			var dx = x1 - x0;
			var dy = y1 - y0;

			var lengthSquared = dx * dx + dy * dy;

			var inverse = new PdfMatrix(transform);
			inverse.Invert();

			// R,G,B,A byte order, so each table entry copies straight into a byte row without
			// reordering.
			const int red = 0;
			const int green = 1;
			const int blue = 2;
			const int alphaIndex = 3;

			var bitmap = surface.Bitmap;

			var input = new double[1];

			byte[] colors = new byte[1024];//rgba interpolated colors

			//pre calculate colors
			var rgb = new byte[3];
			for (int i = 0; i < 256; i++)
			{
				input[0] = ((domain1 - domain0) * i) / 256 + domain0;
				var components = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, colorMode);
				colors[4 * i + alphaIndex] = (byte)opacity;
				colors[4 * i + red] = rgb[0];
				colors[4 * i + green] = rgb[1];
				colors[4 * i + blue] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					double px = col;
					double py = row;
					inverse.TransformPoint(ref px, ref py);

					double position = ((px - x0) * dx + (py - y0) * dy) / lengthSquared;
					int index = (int)(position * 255);
					//clip
					if (index < 0)
					{
						if (shading.Extend[0] == false)
						{
							continue;
						}

						index = 0;
					}
					else if (index >= 256)
					{
						if (shading.Extend[1] == false)
						{
							continue;
						}

						index = 255;
					}

					System.Buffer.BlockCopy(colors, index * 4, bitmap[row], col * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a shading made of circles interpolated between (x0,y0,r0) and (x1,y1,r1). For
		/// each pixel p it solves |p - c(s)|² = r(s)², where c(s) = c0 + s(c1 - c0) and r(s) = r0 +
		/// s(r1 - r0). This is the quadratic a·s² + b·s + c = 0. The chosen root s then indexes the
		/// same kind of 256-entry table as the axial shading.
		/// </summary>
		internal static void DisposeAssembly(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int colorMode)
		{
			//get radial shading coords Vector
			var radialCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// Six numbers are needed (x0 y0 r0 x1 y1 r1). Otherwise nothing is drawn.
			if (radialCoords == null || radialCoords.Length < 6)
			{
				return;
			}

			var x0 = radialCoords.GetElementAsNumber(0);
			var y0 = radialCoords.GetElementAsNumber(1);
			var r0 = radialCoords.GetElementAsNumber(2);
			var x1 = radialCoords.GetElementAsNumber(3);
			var y1 = radialCoords.GetElementAsNumber(4);
			var r1 = radialCoords.GetElementAsNumber(5);

			double domain0 = 0.0;
			double domain1 = 1.0;
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domain0 = domain.GetElementAsNumber(0);
					domain1 = domain.GetElementAsNumber(1);
				}
			}

			// a = |c1 - c0|² - (r1 - r0)², the s² coefficient, which does not depend on the pixel.
			// It is 0 when the radius changes exactly as fast as the centre moves, which makes the
			// equation linear in s.
			var a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			var width = surface.Width;
			var height = surface.Height;

			var inverse = new PdfMatrix(transform);
			inverse.Invert();

			// True when the end circle lies strictly inside the start circle. The centre distance
			// is truncated to an int first. Example: centres 7.9 apart with r0 = 10 and r1 = 2
			// give 7 < 8, so the flag is true.
			bool startContainsEnd = false;
			if (r0 > r1)
			{
				var centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
				if (centerDistance < (r0 - r1))
				{
					startContainsEnd = true;
				}
			}

			var input = new double[1];

			byte[] colors = new byte[256 * 4];//rgba interpolated colors

			//pre calculate colors
			const int red = 2;
			const int green = 1;
			const int blue = 0;
			const int alphaIndex = 3;

			var bitmap = surface.Bitmap;
			var rgb = new byte[3];
			for (int i = 0; i < 256; i++)
			{
				// Same Domain sampling as the axial table: entry i maps to t0 + (t1 - t0)*i/256.
				input[0] = ((domain1 - domain0) * i) / 256 + domain0;
				var components = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, colorMode);
				colors[4 * i + alphaIndex] = (byte)opacity;
				colors[4 * i + red] = rgb[0];
				colors[4 * i + green] = rgb[1];
				colors[4 * i + blue] = rgb[2];
			}

			var px = 0.0;
			var py = 0.0;
			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					px = col; py = row;
					inverse.TransformPoint(ref px, ref py);

					// b and c change with the pixel: b = -2((p - c0)·(c1 - c0) + r0(r1 - r0)) and
					// c = |p - c0|² - r0².
					double b = -2.0 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
					double c = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

					double s;
					// Linear case: s = -c/b. This path skips the discriminant and negative-radius
					// checks and goes straight to indexing.
					if (a == 0.0)
					{
						s = -c / b;
					}
					else
					{
						double discriminant = b * b - 4 * a * c;
						if (discriminant < 0)
						{
							// A negative discriminant means no circle of the family passes through
							// the pixel, so it stays unpainted.
							continue;
						}

						double root = Math.Sqrt(discriminant);
						double s1, s2;

						// Both branches leave s1 ≤ s2. Dividing by a negative 2a reverses which of
						// -b - root and -b + root gives the larger quotient.
						if (a > 0.0)
						{
							s1 = (-b - root) / (2 * a);
							s2 = (-b + root) / (2 * a);
						}
						else
						{
							s2 = (-b - root) / (2 * a);
							s1 = (-b + root) / (2 * a);
						}

						// If the end circle lies inside the start circle, the smaller root is
						// used, falling back to s2 when s1 is before the start and Extend[0] is
						// off. Otherwise the larger root is used, falling back to s1 when s2 is
						// past the end and Extend[1] is off.
						if (startContainsEnd)
						{
							if (s1 < 0.0 && shading.Extend[0] == false)
							{
								s = s2;
							}
							else
							{
								s = s1;
							}
						}
						else
						{
							if (s2 > 1.0 && shading.Extend[1] == false)
							{
								s = s1;
							}
							else
							{
								s = s2;
							}
						}

						//check radial calculation
						if (r0 + s * (r1 - r0) < 0.0)
						{
							// A negative radius at s describes no circle, so the pixel is skipped.
							continue;
						}
					}

					// Example: concentric circles at the origin with r0 = 0 and r1 = 100, and a
					// pixel 50 units out. Then a = -10000, b = 0, c = 2500, the discriminant is
					// 1e8, s1 = -0.5 and s2 = 0.5. s2 is kept, and the index is (int)(0.5*255) =
					// 127.
					int index = (int)(s * 255);
					//clip
					if (index < 0)
					{
						if (shading.Extend[0] == false)
						{
							continue;
						}

						index = 0;
					}

					if (index >= 256)
					{
						if (shading.Extend[1] == false)
						{
							continue;
						}

						index = 255;
					}

					// Copies one table entry to int element col of the row.
					System.Buffer.BlockCopy(colors, index * 4, bitmap[row], col * 4, 4);
				}
			}
		}

		/// <summary>
		/// Byte-row counterpart of the radial overload above. Root choice and clipping are the
		/// same, and the colour table is in R,G,B,A order.
		/// </summary>
		internal static void DisposeAssembly(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int colorMode)
		{
			//get radial shading coords Vector
			var radialCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (radialCoords == null || radialCoords.Length < 6)
			{
				return;
			}

			var x0 = radialCoords.GetElementAsNumber(0);
			var y0 = radialCoords.GetElementAsNumber(1);
			var r0 = radialCoords.GetElementAsNumber(2);
			var x1 = radialCoords.GetElementAsNumber(3);
			var y1 = radialCoords.GetElementAsNumber(4);
			var r1 = radialCoords.GetElementAsNumber(5);

			double domain0 = 0.0;
			double domain1 = 1.0;
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domain0 = domain.GetElementAsNumber(0);
					domain1 = domain.GetElementAsNumber(1);
				}
			}

			// Same pixel-independent s² coefficient as in the int overload. Zero selects the
			// linear path.
			var a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			var width = surface.Width;
			var height = surface.Height;

			var inverse = new PdfMatrix(transform);
			inverse.Invert();

			// The centre distance is truncated to an int before the containment test, as in the
			// int overload.
			bool startContainsEnd = false;
			if (r0 > r1)
			{
				var centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
				if (centerDistance < (r0 - r1))
				{
					startContainsEnd = true;
				}
			}

			// R,G,B,A order for byte rows.
			const int red = 0;
			const int green = 1;
			const int blue = 2;
			const int alphaIndex = 3;

			var bitmap = surface.Bitmap;

			var input = new double[1];

			byte[] colors = new byte[256 * 4];//rgba interpolated colors

			//pre calculate colors
			var rgb = new byte[3];
			for (int i = 0; i < 256; i++)
			{
				input[0] = ((domain1 - domain0) * i) / 256 + domain0;
				var components = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, colorMode);
				colors[4 * i + alphaIndex] = (byte)opacity;
				colors[4 * i + red] = rgb[0];
				colors[4 * i + green] = rgb[1];
				colors[4 * i + blue] = rgb[2];
			}

			var px = 0.0;
			var py = 0.0;
			for (int row = 0; row < height; row++)
			{
				for (int col = 0; col < width; col++)
				{
					px = col; py = row;
					inverse.TransformPoint(ref px, ref py);

					double b = -2.0 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
					double c = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

					double s;
					// Linear solution, used when a is 0. It bypasses the radius check applied to
					// quadratic roots.
					if (a == 0.0)
					{
						s = -c / b;
					}
					else
					{
						double discriminant = b * b - 4 * a * c;
						if (discriminant < 0)
						{
							continue;
						}

						double root = Math.Sqrt(discriminant);
						double s1, s2;

						if (a > 0.0)
						{
							s1 = (-b - root) / (2 * a);
							s2 = (-b + root) / (2 * a);
						}
						else
						{
							s2 = (-b - root) / (2 * a);
							s1 = (-b + root) / (2 * a);
						}

						// s1 ≤ s2 holds here as well. The nested end circle prefers the smaller
						// root; any other layout prefers the larger.
						if (startContainsEnd)
						{
							if (s1 < 0.0 && shading.Extend[0] == false)
							{
								s = s2;
							}
							else
							{
								s = s1;
							}
						}
						else
						{
							if (s2 > 1.0 && shading.Extend[1] == false)
							{
								s = s1;
							}
							else
							{
								s = s2;
							}
						}

						//check radial calculation
						if (r0 + s * (r1 - r0) < 0.0)
						{
							continue;
						}
					}

					// Truncation maps s in [0,1] to 0–255. Out-of-range values are kept only when
					// the matching Extend flag is set.
					int index = (int)(s * 255);
					//clip
					if (index < 0)
					{
						if (shading.Extend[0] == false)
						{
							continue;
						}

						index = 0;
					}

					if (index >= 256)
					{
						if (shading.Extend[1] == false)
						{
							continue;
						}

						index = 255;
					}

					System.Buffer.BlockCopy(colors, index * 4, bitmap[row], col * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a free-form triangle mesh. Vertices are read one at a time through the
		/// ViewDesigner, with transform and colorMode passed along, and each comes with a flag.
		/// Flag 0 starts a new triangle and reads its other two vertices directly into the existing
		/// slots. Flag 1 keeps the last two vertices. Any other flag keeps the first and last.
		/// After each step the current triangle goes to ReduceVector.
		/// </summary>
		internal static void ResolveClient(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int colorMode)
		{
			var reader = new ViewDesigner();
			// Nothing is drawn unless AttachWindow accepts the shading. The loop then runs until
			// DisconnectControl becomes true.
			if (!reader.AttachWindow(shading))
			{
				return;
			}

			// Starts with three placeholder vertices, so the shifting branches have something to
			// move even if the first flag read is not 0.
			var triangle = new PaneCollection[3] { new PaneCollection(), new PaneCollection(), new PaneCollection() };

			while (!reader.DisconnectControl)
			{
				// A new object for every read. After a shift, the older slots still refer to
				// earlier vertex objects, so reusing one object would overwrite a corner of the
				// triangle being kept.
				PaneCollection vertex = new PaneCollection();
				var flag = reader.DisconnectDeployment(vertex, transform, colorMode);
				if (flag == 0)
				{
					triangle[0] = vertex;

					// Flag 0 fills slots 1 and 2 in place. Those objects belong only to the
					// triangle being replaced, so overwriting them changes nothing that is still
					// needed.
					for (int i = 1; i < 3; i++)
					{
						reader.DisconnectDeployment(triangle[i], transform, colorMode);
					}
				}
				else
				{
					// Example: from [A,B,C], flag 1 with vertex V gives [B,C,V]. A following flag
					// 2 with W gives [B,V,W].
					if (flag == 1)
					{
						triangle[0] = triangle[1];
					}

					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}

				// Called once per loop pass. A flag 0 triangle is drawn after its three vertices
				// are read.
				ReduceVector(surface, opacity, triangle);
			}
		}

		/// <summary>
		/// Byte-row counterpart of the triangle-mesh loop above. Vertex reading and triangle
		/// shifting are unchanged.
		/// </summary>
		internal static void ResolveClient(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int colorMode)
		{
			var reader = new ViewDesigner();
			if (!reader.AttachWindow(shading))
			{
				return;
			}

			var triangle = new PaneCollection[3] { new PaneCollection(), new PaneCollection(), new PaneCollection() };

			while (!reader.DisconnectControl)
			{
				// A new vertex object on every read, for the same aliasing reason as in the int
				// overload.
				PaneCollection vertex = new PaneCollection();
				var flag = reader.DisconnectDeployment(vertex, transform, colorMode);
				if (flag == 0)
				{
					triangle[0] = vertex;

					for (int i = 1; i < 3; i++)
					{
						reader.DisconnectDeployment(triangle[i], transform, colorMode);
					}
				}
				else
				{
					if (flag == 1)
					{
						triangle[0] = triangle[1];
					}

					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}

				ReduceVector(surface, opacity, triangle);
			}
		}

		/// <summary>
		/// Paints a lattice mesh: rows of VerticesPerRow vertices read through the ViewDesigner.
		/// Each pair of consecutive rows forms a strip of quads, and each quad is split into two
		/// triangles for ReduceVector.
		/// </summary>
		internal static void ReplaceServer(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int opacity, int colorMode)
		{
			var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			// A quad needs two vertices per row. A missing, zero or one-vertex VerticesPerRow
			// draws nothing.
			if (verticesPerRow < 2)
			{
				return;
			}

			var reader = new ViewDesigner();
			if (!reader.AttachWindow(shading))
			{
				return;
			}

			//vertices of two rows
			var vertices = new PaneCollection[verticesPerRow * 2];
			// Holds two rows used as a ring: one half keeps the previous row and the other
			// receives the next row read.
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new PaneCollection();
			}

			// The first row must be read completely, or nothing is painted.
			if (!reader.ListView(vertices, 0, verticesPerRow, transform, colorMode))
			{
				return;
			}

			int currentRow = 0;//first vertical row
			int topIndex;//index of first vertex of top vertical row
			int bottomIndex;//index of first bottom vertex of grid quad in vertex

			//read rows
			while (true)
			{
				// topIndex and bottomIndex swap between 0 and verticesPerRow. Example with 3 per
				// row: the first pass has top 0 and reads into 3..5. The next pass has top 3 and
				// the new row overwrites 0..2.
				topIndex = currentRow * verticesPerRow;

				//next row index
				bottomIndex = (1 - currentRow) * verticesPerRow;
				// The loop ends at the first failed ListView call. Strips already painted stay on
				// the surface.
				if (!reader.ListView(vertices, bottomIndex, verticesPerRow, transform, colorMode))
				{
					break;
				}

				// Column pair i-1, i gives the quad top[i-1], top[i], bottom[i-1], bottom[i].
				for (int i = 1; i < verticesPerRow; i++)
				{
					// A new three-element array per quad. The array's third slot is replaced
					// between its two triangles, so it is not shared across quads.
					var triangle = new PaneCollection[3];

					//triangle 1,2,3
					triangle[0] = vertices[topIndex + i];
					triangle[1] = vertices[bottomIndex + i - 1];
					triangle[2] = vertices[topIndex + i - 1];

					ReduceVector(surface, opacity, triangle);

					//triangle 2,3,4
					triangle[2] = vertices[bottomIndex + i];

					// The second triangle shares the top[i]–bottom[i-1] diagonal with the first,
					// so together they cover the whole quad.
					ReduceVector(surface, opacity, triangle);
				}

				// The row just read becomes the top row, and the old top row's slots receive the
				// next row.
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Byte-row counterpart of the lattice overload above, with the same two-row ring and quad
		/// split.
		/// </summary>
		internal static void ReplaceServer(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int opacity, int colorMode)
		{
			var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2)
			{
				return;
			}

			var reader = new ViewDesigner();
			if (!reader.AttachWindow(shading))
			{
				return;
			}

			//vertices of two rows
			var vertices = new PaneCollection[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new PaneCollection();
			}

			// Reads the first row into slots 0..verticesPerRow-1 before the loop pairs it with the
			// second.
			if (!reader.ListView(vertices, 0, verticesPerRow, transform, colorMode))
			{
				return;
			}

			int currentRow = 0;//first vertical row
			int topIndex;//index of first vertex of top vertical row
			int bottomIndex;//index of first bottom vertex of grid quad in vertex

			//read rows
			while (true)
			{
				topIndex = currentRow * verticesPerRow;

				//next row index
				bottomIndex = (1 - currentRow) * verticesPerRow;
				if (!reader.ListView(vertices, bottomIndex, verticesPerRow, transform, colorMode))
				{
					break;
				}

				for (int i = 1; i < verticesPerRow; i++)
				{
					var triangle = new PaneCollection[3];

					//triangle 1,2,3
					triangle[0] = vertices[topIndex + i];
					triangle[1] = vertices[bottomIndex + i - 1];
					triangle[2] = vertices[topIndex + i - 1];

					ReduceVector(surface, opacity, triangle);

					//triangle 2,3,4
					triangle[2] = vertices[bottomIndex + i];

					ReduceVector(surface, opacity, triangle);
				}

				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Scan-converts one triangle with Gouraud shading into an int-row strip surface. Per
		/// vertex, firstLock is used as x, lastSession as y, and firstContainer, activeFilter and
		/// optionsDisposed as three colour values, which are scaled by 255 when written. For each
		/// row, the colour is interpolated along the two crossing edges and then stepped linearly
		/// between the crossings.
		/// </summary>
		static void ReduceVector(PdfStripRenderingSurface<int> surface, int opacity, PaneCollection[] triangle)
		{
			double minY = triangle[0].lastSession;
			double maxY = triangle[0].lastSession;
			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].lastSession)
				{
					minY = triangle[i].lastSession;
				}

				if (maxY < triangle[i].lastSession)
				{
					maxY = triangle[i].lastSession;
				}
			}

			// All three vertices lie on one row. The triangle has no height, and every edge would
			// be horizontal.
			if (minY == maxY)
			{
				return;
			}

			// Scans from floor(minY) to ceil(maxY). Example: y from 2.3 to 7.6 scans rows 2 to 8,
			// clamped to the surface below.
			var startY = (int)Math.Floor(minY);
			var endY = (int)Math.Ceiling(maxY);
			if (startY < 0)
			{
				startY = 0;
			}

			var width = surface.Width;
			var height = surface.Height;

			var pixel = new byte[4];

			// There are three slots, one for each edge of the triangle.
			var edgeX = new double[3];//x
			var edgeColor0 = new double[3];//color
			var edgeColor1 = new double[3];
			var edgeColor2 = new double[3];

			//number of vertices effect on scan line
			int edgeCount;

			// The first colour value goes to byte 2 and the third to byte 0. On a little-endian
			// platform the int then reads alpha, first, second, third from high to low, the layout
			// the other int overloads write.
			const int index0 = 2;
			const int index1 = 1;
			const int index2 = 0;
			const int alphaIndex = 3;

			var bitmap = surface.Bitmap;

			pixel[alphaIndex] = (byte)opacity;

			// Keeps the last row inside the bitmap. A triangle wholly above the surface gives endY
			// below the clamped startY of 0, so the loop does not run.
			if (endY >= height)
			{
				endY = height - 1;
			}

			for (int y = startY; y <= endY; y++)
			{
				edgeCount = 0;

				for (int i = 0; i < 3; i++)
				{
					var v1 = triangle[i];
					var v2 = triangle[(i + 1) % 3];
					// Edges are taken as (0,1), (1,2) and (2,0). Each crossing fills the next free
					// slot, so slot order follows edge order, not x order.
					if (ClearAction(
						y, v1.firstLock, v1.lastSession,
						v2.firstLock, v2.lastSession,
						ref edgeX[edgeCount]))
					{
						// The colour at the crossing uses the same fraction as x: (y - y1)/(y2 -
						// y1). ClearAction returned true, so y2 ≠ y1.
						edgeColor0[edgeCount] = v1.firstContainer +
							(v2.firstContainer - v1.firstContainer) *
							(y - v1.lastSession) / (v2.lastSession - v1.lastSession);

						edgeColor1[edgeCount] = v1.activeFilter +
							(v2.activeFilter - v1.activeFilter) *
							(y - v1.lastSession) / (v2.lastSession - v1.lastSession);

						edgeColor2[edgeCount] = v1.optionsDisposed +
							(v2.optionsDisposed - v1.optionsDisposed) *
							(y - v1.lastSession) / (v2.lastSession - v1.lastSession);

						edgeCount++;
					}
				}

				// Only rows with exactly two crossings are filled. Each edge leaves out its upper
				// end, so a row passing exactly through a vertex still gives two.
				if (edgeCount == 2)
				{
					int left;
					int right;
					int first;
					int second;

					// Orders the two crossings left to right, flooring the left x and ceiling the
					// right one. Example: crossings 3.4 and 9.2 give left 3 and right 10.
					if (edgeX[0] < edgeX[1])
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);
						first = 0;
						second = 1;
					}
					else
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);
						first = 1;
						second = 0;
					}

					var startX = left;
					var endX = right;
					// startX is clamped to 0 and endX to width. endX is exclusive, so width itself
					// is never written.
					if (startX < 0)
					{
						startX = 0;
					}

					if (endX > width)
					{
						endX = width;
					}

					// Per-pixel colour step over the unclamped span, so clamping does not change
					// the gradient. Example: 0.2 to 0.8 from left 3 to right 10 steps by 0.6/7,
					// about 0.086.
					var alpha = (edgeColor0[second] - edgeColor0[first]) / (right - left);
					var beta = (edgeColor1[second] - edgeColor1[first]) / (right - left);
					var gamma = (edgeColor2[second] - edgeColor2[first]) / (right - left);

					// Starts from the colour the unclamped span has at startX. Example: left -5
					// with startX 0 advances five steps.
					var value0 = edgeColor0[first] + (startX - left) * alpha;
					var value1 = edgeColor1[first] + (startX - left) * beta;
					var value2 = edgeColor2[first] + (startX - left) * gamma;

					for (int x = startX; x < endX; x++)
					{
						//interpolate vertices color
						value0 += alpha;
						value1 += beta;
						value2 += gamma;

						// The step is added before each write, so pixel right-1 gets exactly the
						// second crossing's colour. Adding 0.5 before the cast rounds to nearest:
						// 0.5 becomes 128.
						pixel[index0] = (byte)(value0 * 255 + 0.5);
						pixel[index1] = (byte)(value1 * 255 + 0.5);
						pixel[index2] = (byte)(value2 * 255 + 0.5);

						// Byte offset x*4 is int element x of row y.
						System.Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Byte-row counterpart of the triangle scan converter above. The three colour values go to
		/// bytes 0, 1 and 2, and opacity goes to byte 3.
		/// </summary>
		static void ReduceVector(PdfStripRenderingSurface<byte> surface, int opacity, PaneCollection[] triangle)
		{
			double minY = triangle[0].lastSession;
			double maxY = triangle[0].lastSession;
			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].lastSession)
				{
					minY = triangle[i].lastSession;
				}

				if (maxY < triangle[i].lastSession)
				{
					maxY = triangle[i].lastSession;
				}
			}

			if (minY == maxY)
			{
				return;
			}

			// Same row range as the int overload: floor of the lowest y to ceiling of the highest,
			// with the start clamped at 0.
			var startY = (int)Math.Floor(minY);
			var endY = (int)Math.Ceiling(maxY);
			if (startY < 0)
			{
				startY = 0;
			}

			var width = surface.Width;
			var height = surface.Height;

			var pixel = new byte[4];

			var edgeX = new double[3];//x
			var edgeColor0 = new double[3];//color
			var edgeColor1 = new double[3];
			var edgeColor2 = new double[3];

			//number of vertices effect on scan line
			int edgeCount;

			// R,G,B,A byte order, so the first colour value lands in byte 0 of each pixel.
			const int index0 = 0;
			const int index1 = 1;
			const int index2 = 2;
			const int alphaIndex = 3;

			var bitmap = surface.Bitmap;

			pixel[alphaIndex] = (byte)opacity;

			// The last scanned row is clamped to height-1. The row-length limit is applied per
			// span through endX.
			if (endY >= height)
			{
				endY = height - 1;
			}

			for (int y = startY; y <= endY; y++)
			{
				edgeCount = 0;

				for (int i = 0; i < 3; i++)
				{
					var v1 = triangle[i];
					var v2 = triangle[(i + 1) % 3];
					if (ClearAction(
						y, v1.firstLock, v1.lastSession,
						v2.firstLock, v2.lastSession,
						ref edgeX[edgeCount]))
					{
						edgeColor0[edgeCount] = v1.firstContainer +
							(v2.firstContainer - v1.firstContainer) *
							(y - v1.lastSession) / (v2.lastSession - v1.lastSession);

						edgeColor1[edgeCount] = v1.activeFilter +
							(v2.activeFilter - v1.activeFilter) *
							(y - v1.lastSession) / (v2.lastSession - v1.lastSession);

						edgeColor2[edgeCount] = v1.optionsDisposed +
							(v2.optionsDisposed - v1.optionsDisposed) *
							(y - v1.lastSession) / (v2.lastSession - v1.lastSession);

						edgeCount++;
					}
				}

				// A row at the largest vertex y gets no crossings, because every edge leaves out
				// its upper end, so nothing is written there.
				if (edgeCount == 2)
				{
					int left;
					int right;
					int first;
					int second;

					if (edgeX[0] < edgeX[1])
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);
						first = 0;
						second = 1;
					}
					else
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);
						first = 1;
						second = 0;
					}

					var startX = left;
					var endX = right;
					if (startX < 0)
					{
						startX = 0;
					}

					if (endX > width)
					{
						endX = width;
					}

					// Colour steps are computed over the unclamped span, as in the int overload.
					var alpha = (edgeColor0[second] - edgeColor0[first]) / (right - left);
					var beta = (edgeColor1[second] - edgeColor1[first]) / (right - left);
					var gamma = (edgeColor2[second] - edgeColor2[first]) / (right - left);

					var value0 = edgeColor0[first] + (startX - left) * alpha;
					var value1 = edgeColor1[first] + (startX - left) * beta;
					var value2 = edgeColor2[first] + (startX - left) * gamma;

					for (int x = startX; x < endX; x++)
					{
						//interpolate vertices color
						value0 += alpha;
						value1 += beta;
						value2 += gamma;

						// Rounds each scaled colour to the nearest byte before copying the pixel
						// into the row at x*4.
						pixel[index0] = (byte)(value0 * 255 + 0.5);
						pixel[index1] = (byte)(value1 * 255 + 0.5);
						pixel[index2] = (byte)(value2 * 255 + 0.5);

						System.Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface function shading. A single int or byte array holds all rows, addressed as
		/// row*width+col. The surface type is tested once, and any other surface type draws
		/// nothing.
		/// </summary>
		internal static void ReplaceDeployment(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int colorMode)
		{
			var inverse = IncreaseView(shading, transform);
			if (inverse == null)
			{
				return;
			}

			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}

			var xMin = domain.GetElementAsNumber(0);
			var xMax = domain.GetElementAsNumber(1);
			var yMin = domain.GetElementAsNumber(2);
			var yMax = domain.GetElementAsNumber(3);

			var width = surface.Width;
			var height = surface.Height;


			var point = new double[2]; //xy coordinate of pixel

			var rgba = new byte[4]; //rgb color of xy point
			rgba[3] = (byte)opacity;

			// Int surfaces get one packed value per element, using the same ARGB packing as the
			// strip overload.
			if (surface is PdfIntRenderingSurface intSurface)
			{
				int[] bitmap = intSurface.Bitmap;

				for (int row = 0; row < height; row++)
				{
					for (int col = 0; col < width; col++)
					{
						double px = col;
						double py = row;
						inverse.TransformPoint(ref px, ref py);

						if (px < xMin || px > xMax)
						{
							continue;
						}

						if (py < yMin || py > yMax)
						{
							continue;
						}

						point[0] = px;
						point[1] = py;

						var components = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, colorMode);

						// Pixel (col,row) is element row*width+col. Example: col 2, row 1 in a
						// 10-wide bitmap is element 12.
						bitmap[row * width + col] = (opacity << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
					}
				}
				return;
			}

			// Byte surfaces take four bytes per pixel in R,G,B,A order.
			if (surface is PdfByteRenderingSurface byteSurface)
			{
				byte[] bitmap = byteSurface.Bitmap;

				for (int row = 0; row < height; row++)
				{
					for (int col = 0; col < width; col++)
					{
						double px = col;
						double py = row;
						inverse.TransformPoint(ref px, ref py);

						if (px < xMin || px > xMax)
						{
							continue;
						}

						if (py < yMin || py > yMax)
						{
							continue;
						}

						point[0] = px;
						point[1] = py;

						var components = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, colorMode);

						// The byte offset is four times the pixel index. Example: col 2, row 1 in
						// a 10-wide bitmap starts at byte 48.
						System.Buffer.BlockCopy(rgba, 0, bitmap, (row * width + col) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface axial shading. The table byte order and the destination array are chosen by
		/// surface type. Holding the array as Array lets one Buffer.BlockCopy call write to either
		/// int[] or byte[].
		/// </summary>
		internal static void ExtractTreeNode(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int colorMode)
		{
			//get axial shading coords Vector
			var axialCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (axialCoords == null || axialCoords.Length < 4)
			{
				return;
			}

			double x0 = axialCoords.GetElementAsNumber(0);
			double y0 = axialCoords.GetElementAsNumber(1);
			double x1 = axialCoords.GetElementAsNumber(2);
			double y1 = axialCoords.GetElementAsNumber(3);

			double domain0 = 0.0;
			double domain1 = 1.0;
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domain0 = domain.GetElementAsNumber(0);
					domain1 = domain.GetElementAsNumber(1);
				}
			}


			var width = surface.Width;
			var height = surface.Height;

			var dx = x1 - x0;
			var dy = y1 - y0;

			var lengthSquared = dx * dx + dy * dy;

			var inverse = new PdfMatrix(transform);
			inverse.Invert();

			// Stays null for an unrecognised surface type, which skips all drawing below.
			Array bitmap = null;
			int red = 0;
			int green = 0;
			int blue = 0;
			int alphaIndex = 0;
			if (surface is PdfIntRenderingSurface intSurface)
			{
				bitmap = intSurface.Bitmap;

				alphaIndex = 3;
				red = 2;
				green = 1;
				blue = 0;
			}
			else
			{
				if (surface is PdfByteRenderingSurface byteSurface)
				{
					red = 0;
					green = 1;
					blue = 2;
					alphaIndex = 3;

					bitmap = byteSurface.Bitmap;
				}
			}

			// Builds the table and paints only when a supported surface type was found.
			if (bitmap != null)
			{
				var input = new double[1];

				byte[] colors = new byte[1024];//rgba interpolated colors

				//pre calculate colors
				var rgb = new byte[3];
				for (int i = 0; i < 256; i++)
				{
					input[0] = ((domain1 - domain0) * i) / 256 + domain0;
					var components = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, colorMode);
					colors[4 * i + alphaIndex] = (byte)opacity;
					colors[4 * i + red] = rgb[0];
					colors[4 * i + green] = rgb[1];
					colors[4 * i + blue] = rgb[2];
				}

				for (int row = 0; row < height; row++)
				{
					for (int col = 0; col < width; col++)
					{
						double px = col;
						double py = row;
						inverse.TransformPoint(ref px, ref py);

						// Same normalised projection onto the axis as the strip overloads: 0 at
						// (x0,y0) and 1 at (x1,y1).
						double position = ((px - x0) * dx + (py - y0) * dy) / lengthSquared;
						int index = (int)(position * 255);
						//clip
						if (index < 0)
						{
							if (shading.Extend[0] == false)
							{
								continue;
							}

							index = 0;
						}
						else if (index >= 256)
						{
							if (shading.Extend[1] == false)
							{
								continue;
							}

							index = 255;
						}

						// (row*width+col)*4 addresses the same pixel in either array type, since
						// both store four bytes per pixel.
						System.Buffer.BlockCopy(colors, index * 4, bitmap, (row * width + col) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface radial shading. The root solving and choice match the strip overloads, and
		/// the destination array and table byte order come from the surface type.
		/// </summary>
		internal static void DisposeAssembly(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int colorMode)
		{
			//get radial shading coords Vector
			var radialCoords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (radialCoords == null || radialCoords.Length < 6)
			{
				return;
			}

			var x0 = radialCoords.GetElementAsNumber(0);
			var y0 = radialCoords.GetElementAsNumber(1);
			var r0 = radialCoords.GetElementAsNumber(2);
			var x1 = radialCoords.GetElementAsNumber(3);
			var y1 = radialCoords.GetElementAsNumber(4);
			var r1 = radialCoords.GetElementAsNumber(5);

			double domain0 = 0.0;
			double domain1 = 1.0;
			var domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domain0 = domain.GetElementAsNumber(0);
					domain1 = domain.GetElementAsNumber(1);
				}
			}


			var a = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			var width = surface.Width;
			var height = surface.Height;

			var inverse = new PdfMatrix(transform);
			inverse.Invert();

			// Uses the same integer-truncated containment test as the strip overloads.
			bool startContainsEnd = false;
			if (r0 > r1)
			{
				var centerDistance = (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
				if (centerDistance < (r0 - r1))
				{
					startContainsEnd = true;
				}
			}

			// Stays null for an unrecognised surface type, in which case nothing is drawn.
			Array bitmap = null;
			int red = 0;
			int green = 0;
			int blue = 0;
			int alphaIndex = 0;
			if (surface is PdfIntRenderingSurface intSurface)
			{
				bitmap = intSurface.Bitmap;
				alphaIndex = 3;
				red = 2;
				green = 1;
				blue = 0;
			}
			else
			{
				if (surface is PdfByteRenderingSurface byteSurface)
				{
					red = 0;
					green = 1;
					blue = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}


			// The table is built and pixels are painted only when the surface type was recognised.
			if (bitmap != null)
			{
				var input = new double[1];

				byte[] colors = new byte[256 * 4];//rgba interpolated colors

				//pre calculate colors
				var rgb = new byte[3];
				for (int i = 0; i < 256; i++)
				{
					input[0] = ((domain1 - domain0) * i) / 256 + domain0;
					var components = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, colorMode);
					colors[4 * i + alphaIndex] = (byte)opacity;
					colors[4 * i + red] = rgb[0];
					colors[4 * i + green] = rgb[1];
					colors[4 * i + blue] = rgb[2];
				}

				var px = 0.0;
				var py = 0.0;
				for (int row = 0; row < height; row++)
				{
					for (int col = 0; col < width; col++)
					{
						px = col; py = row;
						inverse.TransformPoint(ref px, ref py);

						double b = -2.0 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
						double c = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;

						double s;
						// Linear case from a = 0, solved without the discriminant or radius
						// checks.
						if (a == 0.0)
						{
							s = -c / b;
						}
						else
						{
							double discriminant = b * b - 4 * a * c;
							if (discriminant < 0)
							{
								continue;
							}

							double root = Math.Sqrt(discriminant);
							double s1, s2;

							if (a > 0.0)
							{
								s1 = (-b - root) / (2 * a);
								s2 = (-b + root) / (2 * a);
							}
							else
							{
								s2 = (-b - root) / (2 * a);
								s1 = (-b + root) / (2 * a);
							}

							if (startContainsEnd)
							{
								if (s1 < 0.0 && shading.Extend[0] == false)
								{
									s = s2;
								}
								else
								{
									s = s1;
								}
							}
							else
							{
								if (s2 > 1.0 && shading.Extend[1] == false)
								{
									s = s1;
								}
								else
								{
									s = s2;
								}
							}

							//check radial calculation
							if (r0 + s * (r1 - r0) < 0.0)
							{
								continue;
							}
						}

						int index = (int)(s * 255);
						//clip
						if (index < 0)
						{
							if (shading.Extend[0] == false)
							{
								continue;
							}

							index = 0;
						}

						if (index >= 256)
						{
							if (shading.Extend[1] == false)
							{
								continue;
							}

							index = 255;
						}

						// Copies one table entry to pixel row*width+col, whichever array type was
						// selected.
						System.Buffer.BlockCopy(colors, index * 4, bitmap, (row * width + col) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Flat-surface triangle-mesh loop. Vertex reading and the flag handling that shifts
		/// triangles are the same as in the strip overloads, and the flat ReduceVector does the
		/// painting.
		/// </summary>
		internal static void ResolveClient(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int colorMode)
		{
			var reader = new ViewDesigner();
			if (!reader.AttachWindow(shading))
			{
				return;
			}

			var triangle = new PaneCollection[3] { new PaneCollection(), new PaneCollection(), new PaneCollection() };

			while (!reader.DisconnectControl)
			{
				PaneCollection vertex = new PaneCollection();
				var flag = reader.DisconnectDeployment(vertex, transform, colorMode);
				if (flag == 0)
				{
					triangle[0] = vertex;

					for (int i = 1; i < 3; i++)
					{
						reader.DisconnectDeployment(triangle[i], transform, colorMode);
					}
				}
				else
				{
					if (flag == 1)
					{
						triangle[0] = triangle[1];
					}

					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}

				ReduceVector(surface, opacity, triangle);
			}
		}

		/// <summary>
		/// Flat-surface lattice loop. It uses the same two-row ring and the same two triangles per
		/// quad as the strip overloads.
		/// </summary>
		internal static void ReplaceServer(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int opacity, int colorMode)
		{
			var verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2)
			{
				return;
			}

			var reader = new ViewDesigner();
			if (!reader.AttachWindow(shading))
			{
				return;
			}

			//vertices of two rows
			var vertices = new PaneCollection[verticesPerRow * 2];
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new PaneCollection();
			}

			if (!reader.ListView(vertices, 0, verticesPerRow, transform, colorMode))
			{
				return;
			}

			int currentRow = 0;//first vertical row
			int topIndex;//index of first vertex of top vertical row
			int bottomIndex;//index of first bottom vertex of grid quad in vertex

			//read rows
			while (true)
			{
				topIndex = currentRow * verticesPerRow;

				//next row index
				bottomIndex = (1 - currentRow) * verticesPerRow;
				if (!reader.ListView(vertices, bottomIndex, verticesPerRow, transform, colorMode))
				{
					break;
				}

				for (int i = 1; i < verticesPerRow; i++)
				{
					var triangle = new PaneCollection[3];

					//triangle 1,2,3
					triangle[0] = vertices[topIndex + i];
					triangle[1] = vertices[bottomIndex + i - 1];
					triangle[2] = vertices[topIndex + i - 1];

					ReduceVector(surface, opacity, triangle);

					//triangle 2,3,4
					triangle[2] = vertices[bottomIndex + i];

					ReduceVector(surface, opacity, triangle);
				}

				currentRow = 1 - currentRow;
			}
		}

		static void ReduceVector(PdfRenderingSurface surface, int opacity, PaneCollection[] triangle)
		{
			double minY = triangle[0].lastSession;
			double maxY = triangle[0].lastSession;
			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].lastSession)
				{
					minY = triangle[i].lastSession;
				}

				if (maxY < triangle[i].lastSession)
				{
					maxY = triangle[i].lastSession;
				}
			}

			if (minY == maxY)
			{
				return;
			}

			var startY = (int)Math.Floor(minY);
			var endY = (int)Math.Ceiling(maxY);
			if (startY < 0)
			{
				startY = 0;
			}

			// Unlike the strip overloads, this one also raises endY to 0. A triangle wholly above
			// the surface then scans row 0, where no edge crosses, so nothing is painted.
			if (endY < 0)
			{
				endY = 0;
			}

			var width = surface.Width;
			var height = surface.Height;

			var pixel = new byte[4];

			var edgeX = new double[3];//x
			var edgeColor0 = new double[3];//color
			var edgeColor1 = new double[3];
			var edgeColor2 = new double[3];

			//number of vertices effect on scan line
			int edgeCount;

			Array bitmap = null;
			int index0 = 0;
			int index1 = 0;
			int index2 = 0;
			int alphaIndex = 0;
			// Int surfaces put the first colour value in byte 2. Byte surfaces put it in byte 0.
			// Opacity goes to byte 3 in both.
			if (surface is PdfIntRenderingSurface intSurface)
			{
				bitmap = intSurface.Bitmap;
				alphaIndex = 3;
				index0 = 2;
				index1 = 1;
				index2 = 0;
			}
			else
			{
				if (surface is PdfByteRenderingSurface byteSurface)
				{
					index0 = 0;
					index1 = 1;
					index2 = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}

			pixel[alphaIndex] = (byte)opacity;

			if (endY >= height)
			{
				endY = height - 1;
			}

			for (int y = startY; y <= endY; y++)
			{
				edgeCount = 0;

				for (int i = 0; i < 3; i++)
				{
					var v1 = triangle[i];
					var v2 = triangle[(i + 1) % 3];

					if (ClearAction(
						y, v1.firstLock, v1.lastSession,
						v2.firstLock, v2.lastSession,
						ref edgeX[edgeCount]))
					{
						edgeColor0[edgeCount] = v1.firstContainer +
							(v2.firstContainer - v1.firstContainer) *
							(y - v1.lastSession) / (v2.lastSession - v1.lastSession);

						edgeColor1[edgeCount] = v1.activeFilter +
							(v2.activeFilter - v1.activeFilter) *
							(y - v1.lastSession) / (v2.lastSession - v1.lastSession);

						edgeColor2[edgeCount] = v1.optionsDisposed +
							(v2.optionsDisposed - v1.optionsDisposed) *
							(y - v1.lastSession) / (v2.lastSession - v1.lastSession);

						edgeCount++;
					}
				}

				// Fills only rows with exactly two edge crossings, as in the strip overloads.
				if (edgeCount == 2)
				{
					int left;
					int right;
					int first;
					int second;

					if (edgeX[0] < edgeX[1])
					{
						left = (int)Math.Floor(edgeX[0]);
						right = (int)Math.Ceiling(edgeX[1]);
						first = 0;
						second = 1;
					}
					else
					{
						left = (int)Math.Floor(edgeX[1]);
						right = (int)Math.Ceiling(edgeX[0]);
						first = 1;
						second = 0;
					}

					var startX = left;
					var endX = right;
					if (startX < 0)
					{
						startX = 0;
					}

					if (endX > width)
					{
						endX = width;
					}

					// Colour steps span the unclamped left-to-right range, so clamping at the left
					// edge keeps the gradient unchanged.
					var alpha = (edgeColor0[second] - edgeColor0[first]) / (right - left);
					var beta = (edgeColor1[second] - edgeColor1[first]) / (right - left);
					var gamma = (edgeColor2[second] - edgeColor2[first]) / (right - left);

					var value0 = edgeColor0[first] + (startX - left) * alpha;
					var value1 = edgeColor1[first] + (startX - left) * beta;
					var value2 = edgeColor2[first] + (startX - left) * gamma;

					for (int x = startX; x < endX; x++)
					{
						//interpolate vertices color
						value0 += alpha;
						value1 += beta;
						value2 += gamma;

						pixel[index0] = (byte)(value0 * 255 + 0.5);
						pixel[index1] = (byte)(value1 * 255 + 0.5);
						pixel[index2] = (byte)(value2 * 255 + 0.5);

						// Byte offset (y*width+x)*4 addresses pixel (x,y) in either array type.
						System.Buffer.BlockCopy(pixel, 0, bitmap, (y * width + x) * 4, 4);
					}
				}
			}
		}
	}
}
