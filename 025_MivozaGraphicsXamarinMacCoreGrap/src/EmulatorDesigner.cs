/*
 * Rasterizes PDF shadings into pixel bitmaps. It handles function-based, axial, radial, free-form
 * triangle mesh and lattice-form mesh shadings. Each entry point has three overloads: strip
 * surfaces whose bitmap is one Int32 array per row, strip surfaces with one byte array per row,
 * and a flat PdfRenderingSurface whose concrete type is tested at run time. Gradient methods map
 * every pixel back through an inverted transform into shading space and either evaluate the
 * shading there or look up a 256-entry colour table built from the shading function over its
 * Domain. Mesh methods read vertices through ProjectInvoker into CommandSerializer objects and
 * pass each triangle to FillTriangle, which scan-converts it with IntersectEdge and interpolates
 * vertex colours. Pixels that no shading geometry covers are never written, so earlier content
 * shows through.
 */
using System;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	/// <summary>
	/// Stateless helper: every member is static and the constructor does nothing, so callers use
	/// the methods without creating an instance.
	/// </summary>
	internal class EmulatorDesigner
	{
		/// <summary>
		/// Number of entries in the axial and radial colour tables. Each table holds nextData * 4
		/// bytes, and looked-up indices are clamped to 0..nextData-1. This constant is unrelated to
		/// the CommandSerializer field of the same name, which the triangle code reads as a vertex
		/// x coordinate.
		/// </summary>
		internal const Int32 nextData = 256;

		public EmulatorDesigner()
		{ }

		/// <summary>
		/// Builds the matrix that OpenDialog applies to device pixel coordinates to get points in
		/// the shading's own coordinate space. It inverts the device transform, inverts the
		/// shading's Matrix entry, and multiplies the two inverses together.
		/// </summary>
		private static PdfMatrix GetPixelToShadingMatrix(GraphicShading shading, PdfMatrix transform)
		{
			// Stays default-constructed when the shading dictionary has no Matrix array.
			PdfMatrix shadingMatrix = new PdfMatrix();

			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

			if (matrixArray != null)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}

			PdfMatrix inverseTransform = new PdfMatrix(transform);

			// Invert works in place, which is why the transform is copied first; the caller's
			// matrix is left unchanged.
			inverseTransform.Invert();

			PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);

			inverseShadingMatrix.Invert();

			inverseTransform.Multiply(inverseShadingMatrix, true);
			
			return inverseTransform;
		}

		/// <summary>
		/// Reports whether the edge from (x1,y1) to (x2,y2) crosses the horizontal line y =
		/// scanLine, and if so where. intersectionX is assigned only when the method returns true.
		/// </summary>
		private static Boolean IntersectEdge(Int32 scanLine, Double x1, Double y1, Double x2, Double y2, ref Double intersectionX)
		{
			// A horizontal edge has no single crossing point, and the division below would be by
			// zero.
			if (y1 == y2)
			{
				return false;
			}

			// The y range is half-open, [lower, upper), whichever end is lower. A vertex shared by
			// two edges therefore counts for only one of them, so a row through a triangle meets
			// exactly two edges.
			if (y1 < y2)
			{
				if (scanLine < y1 || scanLine >= y2)
				{
					return false;
				}
			}
			else
			{
				if (scanLine < y2 || scanLine >= y1)
				{
					return false;
				}
			}

			// Linear interpolation along the edge. For example, the edge (0,0)-(10,20) at scanLine
			// 5 gives x = 0 + 10 * 5 / 20 = 2.5.
			intersectionX = x1 + (x2 - x1) * (scanLine - y1) / (y2 - y1);

			return true;
		}

		/// <summary>
		/// Function-based shading on a strip surface of Int32 rows. Each pixel is mapped into
		/// shading space; if it falls inside the Domain rectangle, the shading function is
		/// evaluated there and the converted colour is stored as one packed Int32.
		/// </summary>
		internal static void OpenDialog(GraphicShading shading, PdfStripRenderingSurface<Int32> surface, PdfMatrix transform, Int32 alpha, Int32 conversionMode)
		{
			PdfMatrix pixelToShading = EmulatorDesigner.GetPixelToShadingMatrix(shading, transform);

			if (pixelToShading == null)
			{
				return;
			}

			// With no Domain array, the shading covers the unit square: x and y both run from 0 to
			// 1.
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			// A Domain array with fewer than four numbers cannot give both ranges, so nothing is
			// drawn.
			if (domain.Length < 4)
			{
				return;
			}

			Double xMin = domain.GetElementAsNumber(0);
			Double xMax = domain.GetElementAsNumber(1);
			Double yMin = domain.GetElementAsNumber(2);
			Double yMax = domain.GetElementAsNumber(3);
			Int32 width = surface.Width;
			Int32 height = surface.Height;
			Double[] point = new Double[2];
			// The alpha byte is set once here; ConvertToRgb fills the colour bytes from index 0
			// for each pixel.
			Byte[] rgba = new Byte[]
			{
				0, 0, 0, (Byte)alpha
			};
			Int32[][] bitmap = surface.Bitmap;

			for (Int32 i = 0; i < height; i++)
			{
				for (Int32 j = 0; j < width; j++)
				{
					Double shadingX = j;
					Double shadingY = i;
					// Pixel (j, i) is used at its integer coordinates and replaced by its position
					// in shading space.
					pixelToShading.TransformPoint(ref shadingX, ref shadingY);

					// Bounds are inclusive. Pixels that map outside the Domain rectangle keep
					// whatever the bitmap already holds.
					if (!(shadingX < xMin) && !(shadingX > xMax) && !(shadingY < yMin) && !(shadingY > yMax))
					{
						point[0] = shadingX;
						point[1] = shadingY;
						// The shading function is evaluated once per covered pixel. No table is
						// used here because the input is two-dimensional.
						Double[] components = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, conversionMode);

						// Packs the colour as 0xAARRGGBB. For example, alpha 255 with r=255,
						// g=128, b=0 gives 0xFFFF8000. 255 << 24 is negative as an Int32, but the
						// bit pattern is still 0xFF000000.
						bitmap[i][j] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
					}
				}
			}
		}

		/// <summary>
		/// Byte-row twin of the Int32 strip version. The same per-pixel mapping and Domain test
		/// apply, but each pixel is stored as four bytes in R, G, B, A order.
		/// </summary>
		internal static void OpenDialog(GraphicShading shading, PdfStripRenderingSurface<Byte> surface, PdfMatrix transform, Int32 alpha, Int32 conversionMode)
		{
			PdfMatrix pixelToShading = EmulatorDesigner.GetPixelToShadingMatrix(shading, transform);

			if (pixelToShading == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
			{
				return;
			}

			Double xMin = domain.GetElementAsNumber(0);
			Double xMax = domain.GetElementAsNumber(1);
			Double yMin = domain.GetElementAsNumber(2);
			Double yMax = domain.GetElementAsNumber(3);
			Int32 width = surface.Width;
			Int32 height = surface.Height;
			Double[] point = new Double[2];
			Byte[] rgba = new Byte[]
			{
				0, 0, 0, (Byte)alpha
			};
			Byte[][] bitmap = surface.Bitmap;

			for (Int32 i = 0; i < height; i++)
			{
				for (Int32 j = 0; j < width; j++)
				{
					Double shadingX = j;
					Double shadingY = i;
					pixelToShading.TransformPoint(ref shadingX, ref shadingY);

					if (!(shadingX < xMin) && !(shadingX > xMax) && !(shadingY < yMin) && !(shadingY > yMax))
					{
						point[0] = shadingX;
						point[1] = shadingY;
						Double[] components = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, conversionMode);

						// Copies the R, G, B and alpha bytes into the row at byte offset j * 4.
						System.Buffer.BlockCopy(rgba, 0, bitmap[i], j * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Axial shading on a strip surface of Int32 rows. A colour table is precomputed over the
		/// Domain. Each pixel is then projected onto the axis from (x0,y0) to (x1,y1), and the
		/// projection picks a table entry.
		/// </summary>
		internal static void ExtractControl(GraphicShading shading, PdfStripRenderingSurface<Int32> surface, PdfMatrix transform, Int32 alpha, Int32 conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			// The axis needs both end points, so fewer than four coordinates means nothing is
			// drawn.
			if (coords == null || coords.Length < 4)
			{
				return;
			}

			Double x0 = coords.GetElementAsNumber(0);
			Double y0 = coords.GetElementAsNumber(1);
			Double x1 = coords.GetElementAsNumber(2);
			Double y1 = coords.GetElementAsNumber(3);

			Double t0;
			Double t1;
			PdfCosArray domain;

			// The parametric range defaults to [0, 1] when Domain is missing or has fewer than two
			// numbers.
			if ((domain = (shading.CosShading[PdfNames.Domain] as PdfCosArray)) != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
				else
				{
					t0 = 0.0;
					t1 = 1.0;
				}
			}
			else
			{
				t0 = 0.0;
				t1 = 1.0;
			}

			Int32 width = surface.Width;
			Int32 height = surface.Height;
			Double dx = x1 - x0;
			Double dy = y1 - y0;
			// The squared axis length normalises the projection below, so the start point maps to
			// 0 and the end point maps to 1.
			Double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverseTransform = new PdfMatrix(transform);
			inverseTransform.Invert();

			Int32[][] bitmap = surface.Bitmap;

			// The table bytes are laid out as B, G, R, A. Copying four of them into one Int32
			// element then gives the same 0xAARRGGBB value that OpenDialog packs by shifting, on a
			// little-endian machine.
			Int32 alphaIndex = 3;
			Int32 redIndex = 2;
			Int32 greenIndex = 1;
			Int32 blueIndex = 0;

			Double[] colorInput = new Double[1];
			Double[] components;
			Byte[] colorTable = new Byte[EmulatorDesigner.nextData * 4];
			Byte[] rgb = new Byte[3];

			// Entry i samples the function at t0 + (t1 - t0) * i / 256. With Domain [0 1], entry
			// 128 is evaluated at 0.5 and the last entry at 255/256.
			for (Int32 i = 0; i < EmulatorDesigner.nextData; i++)
			{
				colorInput[0] = (t1 - t0) * i / 256.0 + t0;
				components = shading.CalculateColor(colorInput);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);

				colorTable[i * 4 + alphaIndex] = (Byte)alpha;
				colorTable[i * 4 + redIndex] = rgb[0];
				colorTable[i * 4 + greenIndex] = rgb[1];
				colorTable[i * 4 + blueIndex] = rgb[2];
			}


			for (Int32 j = 0; j < height; j++)
			{
				for (Int32 k = 0; k < width; k++)
				{
					Double shadingX = k;
					Double shadingY = j;
					inverseTransform.TransformPoint(ref shadingX, ref shadingY);

					// Projects the pixel onto the axis and scales the result to a table index. For
					// example, with the axis (0,0)-(100,0) and the pixel mapped to (50,0), 50 *
					// 100 / 10000 * 255 = 127.5, which truncates to 127.
					Int32 index = (Int32)(((shadingX - x0) * dx + (shadingY - y0) * dy) / lengthSquared * 255.0);

					// Before the start of the axis, Extend[0] decides the pixel: if false, the
					// pixel is skipped; if true, it takes the first table colour.
					if (index < 0)
					{
						if (shading.Extend[0] == false)
						{
							continue;
						}

						index = 0;
					}
					else
					{
						// Past the end of the axis, Extend[1] decides the pixel: if false, it is
						// skipped; if true, it takes the last table colour.
						if (index >= EmulatorDesigner.nextData)
						{
							if (shading.Extend[1] == false)
							{
								continue;
							}

							index = (EmulatorDesigner.nextData - 1);
						}
					}

					// Buffer.BlockCopy offsets count bytes, so table entry index starts at index *
					// 4, and column k of an Int32 row starts at k * 4.
					System.Buffer.BlockCopy(colorTable, index * 4, bitmap[j], k * 4, 4);
				}
			}
		}

		/// <summary>
		/// Byte-row twin of the axial Int32 strip version. The projection and the Extend handling
		/// are the same, but table entries are stored in R, G, B, A order so they copy directly
		/// into the byte row.
		/// </summary>
		internal static void ExtractControl(GraphicShading shading, PdfStripRenderingSurface<Byte> surface, PdfMatrix transform, Int32 alpha, Int32 conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 4)
			{
				return;
			}

			Double x0 = coords.GetElementAsNumber(0);
			Double y0 = coords.GetElementAsNumber(1);
			Double x1 = coords.GetElementAsNumber(2);
			Double y1 = coords.GetElementAsNumber(3);

			Double t0;
			Double t1;
			PdfCosArray domain;

			if ((domain = (shading.CosShading[PdfNames.Domain] as PdfCosArray)) != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
				else
				{
					t0 = 0.0;
					t1 = 1.0;
				}
			}
			else
			{
				t0 = 0.0;
				t1 = 1.0;
			}

			Int32 width = surface.Width;
			Int32 height = surface.Height;
			Double dx = x1 - x0;
			Double dy = y1 - y0;
			Double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverseTransform = new PdfMatrix(transform);
			inverseTransform.Invert();

			// R, G, B, A is the byte order of the byte strip rows, unlike the B, G, R, A layout
			// used for Int32 rows.
			Int32 redIndex = 0;
			Int32 greenIndex = 1;
			Int32 blueIndex = 2;
			Int32 alphaIndex = 3;
			Byte[][] bitmap = surface.Bitmap;

			Double[] colorInput = new Double[1];
			Double[] components;

			Byte[] colorTable = new Byte[EmulatorDesigner.nextData * 4];

			Byte[] rgb = new Byte[3];

			for (Int32 i = 0; i < EmulatorDesigner.nextData; i++)
			{
				colorInput[0] = (t1 - t0) * i / 256.0 + t0;
				components = shading.CalculateColor(colorInput);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);

				colorTable[i * 4 + alphaIndex] = (Byte)alpha;
				colorTable[i * 4 + redIndex] = rgb[0];
				colorTable[i * 4 + greenIndex] = rgb[1];
				colorTable[i * 4 + blueIndex] = rgb[2];
			}

			for (Int32 j = 0; j < height; j++)
			{
				for (Int32 k = 0; k < width; k++)
				{
					Double shadingX = k;
					Double shadingY = j;
					inverseTransform.TransformPoint(ref shadingX, ref shadingY);

					Int32 index = (Int32)(((shadingX - x0) * dx + (shadingY - y0) * dy) / lengthSquared * 255.0);

					if (index < 0)
					{
						if (shading.Extend[0] == false)
						{
							continue;
						}

						index = 0;
					}
					else
					{
						if (index >= EmulatorDesigner.nextData)
						{
							if (shading.Extend[1] == false)
							{
								continue;
							}

							index = (EmulatorDesigner.nextData - 1);
						}
					}

					// Four bytes per pixel: column k starts at byte k * 4 of row j.
					System.Buffer.BlockCopy(colorTable, index * 4, bitmap[j], k * 4, 4);
				}
			}
		}

		/// <summary>
		/// Radial shading on a strip surface of Int32 rows. The circles run from centre (x0,y0)
		/// with radius r0 to centre (x1,y1) with radius r1. For each pixel, the code solves for the
		/// parameter t of the circle passing through it and then uses t to pick a colour from a
		/// 256-entry table.
		/// </summary>
		internal static void UpdateBuilder(GraphicShading shading, PdfStripRenderingSurface<Int32> surface, PdfMatrix transform, Int32 alpha, Int32 conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			// Six coordinates are required: both centres and both radii.
			if (coords == null || coords.Length < 6)
			{
				return;
			}

			Double x0 = coords.GetElementAsNumber(0);
			Double y0 = coords.GetElementAsNumber(1);
			Double r0 = coords.GetElementAsNumber(2);
			Double x1 = coords.GetElementAsNumber(3);
			Double y1 = coords.GetElementAsNumber(4);
			Double r1 = coords.GetElementAsNumber(5);

			Double t0 = 0.0;
			Double t1 = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			// The coefficient of t squared in |p - c(t)|^2 = r(t)^2, where c(t) = c0 + t(c1 - c0)
			// and r(t) = r0 + t(r1 - r0). It depends only on the two circles, so it is computed
			// once. It is zero when the difference between the centres matches the difference
			// between the radii.
			Double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			Int32 width = surface.Width;
			Int32 height = surface.Height;

			PdfMatrix inverseTransform = new PdfMatrix(transform);
			inverseTransform.Invert();
			Boolean endInsideStart = false;

			// The end circle lies wholly inside the start circle when the distance between
			// centres, truncated to an integer, is less than r0 - r1. For example, centres 3 apart
			// with r0=10 and r1=2 gives 3 < 8, so endInsideStart is true.
			if (r0 > r1)
			{
				if ((Int32)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					endInsideStart = true;
				}
			}

			Int32[][] bitmap = surface.Bitmap;

			Int32 alphaIndex = 3;
			Int32 redIndex = 2;
			Int32 greenIndex = 1;
			Int32 blueIndex = 0;

			Double[] colorInput = new Double[1];
			Double[] components;
			Byte[] colorTable = new Byte[EmulatorDesigner.nextData * 4];

			Byte[] rgb = new Byte[3];

			for (Int32 i = 0; i < EmulatorDesigner.nextData; i++)
			{
				// Entry i samples the shading function at t0 + (t1 - t0) * i / 256, the same
				// sampling the axial methods use.
				colorInput[0] = (t1 - t0) * i / 256.0 + t0;
				components = shading.CalculateColor(colorInput);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);

				colorTable[i * 4 + alphaIndex] = (Byte)alpha;
				colorTable[i * 4 + redIndex] = rgb[0];
				colorTable[i * 4 + greenIndex] = rgb[1];
				colorTable[i * 4 + blueIndex] = rgb[2];
			}

			for (Int32 j = 0; j < height; j++)
			{
				for (Int32 k = 0; k < width; k++)
				{
					Double shadingX = k;
					Double shadingY = j;
					inverseTransform.TransformPoint(ref shadingX, ref shadingY);

					// The linear coefficient B = -2((p - c0)·(c1 - c0) + r0(r1 - r0)) and the
					// constant C = |p - c0|^2 - r0^2 of the quadratic. Both depend on the pixel.
					Double quadraticB = -2.0 * ((shadingX - x0) * (x1 - x0) + (shadingY - y0) * (y1 - y0) + r0 * (r1 - r0));
					Double quadraticC = (shadingX - x0) * (shadingX - x0) + (shadingY - y0) * (shadingY - y0) - r0 * r0;
					Double t;
					Int32 index;

					// With A = 0 the equation is linear, so t = -C / B.
					if (quadraticA == 0.0)
					{
						t = -quadraticC / quadraticB;
					}
					else
					{
						Double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;

						// A negative discriminant means no circle in the family passes through
						// this pixel, so the pixel is left unchanged.
						if (discriminant < 0.0)
						{
							continue;
						}

						Double root = System.Math.Sqrt(discriminant);
						Double tMin;
						Double tMax;

						// Dividing by 2A flips the order of the two roots when A is negative. This
						// branch keeps tMin at or below tMax in both cases.
						if (quadraticA > 0.0)
						{
							tMin = (-quadraticB - root) / (2.0 * quadraticA);
							tMax = (-quadraticB + root) / (2.0 * quadraticA);
						}
						else
						{
							tMax = (-quadraticB - root) / (2.0 * quadraticA);
							tMin = (-quadraticB + root) / (2.0 * quadraticA);
						}

						// The larger t is preferred because later circles lie over earlier ones.
						// When the end circle sits inside the start circle, the smaller t is
						// preferred instead. Either way, the preferred root gives way to the other
						// one when it is out of range and the matching Extend flag is off.
						if (endInsideStart)
						{
							if (tMin >= 0.0 || shading.Extend[0])
							{
								t = tMin;
							}
							else
							{
								t = tMax;
							}
						}
						else
						{
							if (tMax <= 1.0 || shading.Extend[1])
							{
								t = tMax;
							}
							else
							{
								t = tMin;
							}
						}

						// Circles with a negative radius do not exist, so a root giving one is
						// rejected.
						if (r0 + t * (r1 - r0) < 0.0)
						{
							continue;
						}
					}

					// Worked example with both centres at (0,0), r0=0 and r1=100, and a pixel 50
					// units out. Then A=-10000, B=0 and C=2500, so the root is 10000. That gives
					// tMax = 0.5 and tMin = -0.5; t becomes 0.5, the radius is 50 and the index is
					// 127.
					index = (Int32)(t * 255.0);

					// These clamps mirror the axial version. Unlike there, both tests run in
					// sequence, though a value clamped to 0 cannot trigger the second test.
					if (index < 0)
					{
						if (shading.Extend[0] == false)
						{
							continue;
						}

						index = 0;
					}

					if (index >= EmulatorDesigner.nextData)
					{
						if (shading.Extend[1] == false)
						{
							continue;
						}

						index = (EmulatorDesigner.nextData - 1);
					}

					System.Buffer.BlockCopy(colorTable, index * 4, bitmap[j], k * 4, 4);
				}
			}
		}

		/// <summary>
		/// Byte-row twin of the radial Int32 strip version. The root solving and selection are the
		/// same, but table entries are in R, G, B, A order for byte rows.
		/// </summary>
		internal static void UpdateBuilder(GraphicShading shading, PdfStripRenderingSurface<Byte> surface, PdfMatrix transform, Int32 alpha, Int32 conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 6)
			{
				return;
			}

			Double x0 = coords.GetElementAsNumber(0);
			Double y0 = coords.GetElementAsNumber(1);
			Double r0 = coords.GetElementAsNumber(2);
			Double x1 = coords.GetElementAsNumber(3);
			Double y1 = coords.GetElementAsNumber(4);
			Double r1 = coords.GetElementAsNumber(5);

			Double t0 = 0.0;
			Double t1 = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			Double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			Int32 width = surface.Width;
			Int32 height = surface.Height;

			PdfMatrix inverseTransform = new PdfMatrix(transform);
			inverseTransform.Invert();

			Boolean endInsideStart = false;

			if (r0 > r1)
			{
				if ((Int32)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					endInsideStart = true;
				}
			}

			// R, G, B, A order matches the byte strip layout.
			Int32 redIndex = 0;
			Int32 greenIndex = 1;
			Int32 blueIndex = 2;
			Int32 alphaIndex = 3;
			Byte[][] bitmap = surface.Bitmap;

			Double[] colorInput = new Double[1];
			Double[] components;

			Byte[] colorTable = new Byte[EmulatorDesigner.nextData * 4];

			Byte[] rgb = new Byte[3];

			for (Int32 i = 0; i < EmulatorDesigner.nextData; i++)
			{
				colorInput[0] = (t1 - t0) * i / 256.0 + t0;
				components = shading.CalculateColor(colorInput);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);

				colorTable[i * 4 + alphaIndex] = (Byte)alpha;
				colorTable[i * 4 + redIndex] = rgb[0];
				colorTable[i * 4 + greenIndex] = rgb[1];
				colorTable[i * 4 + blueIndex] = rgb[2];
			}

			for (Int32 j = 0; j < height; j++)
			{
				for (Int32 k = 0; k < width; k++)
				{
					Double shadingX = k;
					Double shadingY = j;
					inverseTransform.TransformPoint(ref shadingX, ref shadingY);

					Double quadraticB = -2.0 * ((shadingX - x0) * (x1 - x0) + (shadingY - y0) * (y1 - y0) + r0 * (r1 - r0));
					Double quadraticC = (shadingX - x0) * (shadingX - x0) + (shadingY - y0) * (shadingY - y0) - r0 * r0;
					Double t;
					Int32 index;

					if (quadraticA == 0.0)
					{
						t = -quadraticC / quadraticB;
					}
					else
					{
						Double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;

						if (discriminant < 0.0)
						{
							continue;
						}

						Double root = System.Math.Sqrt(discriminant);

						Double tMin;
						Double tMax;

						if (quadraticA > 0.0)
						{
							tMin = (-quadraticB - root) / (2.0 * quadraticA);
							tMax = (-quadraticB + root) / (2.0 * quadraticA);
						}
						else
						{
							tMax = (-quadraticB - root) / (2.0 * quadraticA);
							tMin = (-quadraticB + root) / (2.0 * quadraticA);
						}

						if (endInsideStart)
						{
							if (tMin >= 0.0 || shading.Extend[0])
							{
								t = tMin;
							}
							else
							{
								t = tMax;
							}
						}
						else
						{
							if (tMax <= 1.0 || shading.Extend[1])
							{
								t = tMax;
							}
							else
							{
								t = tMin;
							}
						}

						if (r0 + t * (r1 - r0) < 0.0)
						{
							continue;
						}
					}

					// t maps onto the table as t * 255, so t = 1 selects index 255, the last
					// entry.
					index = (Int32)(t * 255.0);

					if (index < 0)
					{
						if (shading.Extend[0] == false)
						{
							continue;
						}

						index = 0;
					}

					if (index >= EmulatorDesigner.nextData)
					{
						if (shading.Extend[1] == false)
						{
							continue;
						}

						index = (EmulatorDesigner.nextData - 1);
					}

					// Writes the four table bytes for column k at byte offset k * 4 of row j.
					System.Buffer.BlockCopy(colorTable, index * 4, bitmap[j], k * 4, 4);
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh on a strip surface of Int32 rows. ProjectInvoker reads one
		/// vertex at a time, and the flag returned with each vertex decides whether it starts a new
		/// triangle or extends the previous one. Each resulting triangle is filled as soon as it is
		/// complete.
		/// </summary>
		internal static void DisableDevice(GraphicShading shading, PdfStripRenderingSurface<Int32> surface, PdfMatrix transform, Int32 alpha, Int32 conversionMode)
		{
			ProjectInvoker meshReader = new ProjectInvoker();

			// If ProjectInvoker cannot be prepared from this shading, nothing is drawn.
			if (!meshReader.DetachTeltanex(shading))
			{
				return;
			}

			// Holds the current triangle. The three vertices are replaced or shifted as flags
			// arrive.
			CommandSerializer[] triangle = new CommandSerializer[]
			{
				new CommandSerializer(),
				new CommandSerializer(),
				new CommandSerializer()
			};

			// Reads until the reader reports through FreeProcess that it is done.
			while (!meshReader.FreeProcess)
			{
				CommandSerializer vertex = new CommandSerializer();

				// DisconnectMenu fills the vertex passed to it and returns the flag compared
				// below.
				Int32 edgeFlag = meshReader.DisconnectMenu(vertex, transform, conversionMode);

				// Flag 0 starts a new triangle: this vertex plus two more read straight into the
				// existing slot objects.
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;

					for (Int32 i = 1; i < 3; i++)
					{
						meshReader.DisconnectMenu(triangle[i], transform, conversionMode);
					}
				}
				else
				{
					// Flag 1 keeps the last two vertices, (b, c, new); any other flag keeps the
					// first and last, (a, c, new). Both share an edge with the previous triangle.
					if (edgeFlag == 1)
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
		/// Byte-row twin of the triangle mesh Int32 strip version. The vertex flags are read and
		/// followed the same way, and only the FillTriangle overload differs.
		/// </summary>
		internal static void DisableDevice(GraphicShading shading, PdfStripRenderingSurface<Byte> surface, PdfMatrix transform, Int32 alpha, Int32 conversionMode)
		{
			ProjectInvoker meshReader = new ProjectInvoker();

			if (!meshReader.DetachTeltanex(shading))
			{
				return;
			}

			CommandSerializer[] triangle = new CommandSerializer[]
			{
				new CommandSerializer(),
				new CommandSerializer(),
				new CommandSerializer()
			};

			while (!meshReader.FreeProcess)
			{
				CommandSerializer vertex = new CommandSerializer();

				Int32 edgeFlag = meshReader.DisconnectMenu(vertex, transform, conversionMode);

				if (edgeFlag == 0)
				{
					triangle[0] = vertex;

					for (Int32 i = 1; i < 3; i++)
					{
						meshReader.DisconnectMenu(triangle[i], transform, conversionMode);
					}
				}
				else
				{
					if (edgeFlag == 1)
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
		/// Lattice-form mesh on a strip surface of Int32 rows. Vertices arrive row by row, each row
		/// with VerticesPerRow entries. Every pair of neighbouring rows is split into two triangles
		/// per cell and filled.
		/// </summary>
		internal static void ListLine(GraphicShading shading, PdfStripRenderingSurface<Int32> surface, PdfMatrix transform, Int32 alpha, Int32 conversionMode)
		{
			// A missing VerticesPerRow entry reads as 0 and is rejected by the check below.
			Int32 verticesPerRow = (Int32)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

			// At least two vertices per row are needed to form a cell. The upper bound keeps
			// verticesPerRow * 2 from overflowing Int32.
			if (verticesPerRow < 2 || verticesPerRow > Int32.MaxValue / 2)
			{
				return;
			}

			ProjectInvoker meshReader = new ProjectInvoker();

			if (!meshReader.DetachTeltanex(shading))
			{
				return;
			}

			// Two row buffers side by side: slots 0..n-1 and n..2n-1, where n is verticesPerRow.
			CommandSerializer[] vertices = new CommandSerializer[verticesPerRow * 2];

			for (Int32 i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new CommandSerializer();
			}

			// The first row is read into the first half. If that read fails, nothing is drawn.
			if (!meshReader.SearchTreeNode(vertices, 0, verticesPerRow, transform, conversionMode))
			{
				return;
			}

			Int32 rowIndex = 0;
			Int32 previousRow;
			Int32 nextRow;

			// The loop ends only when SearchTreeNode returns false, that is, when no further
			// complete row can be read.
			while (true)
			{
				// The halves alternate. With n=3, the first pass reads the new row into slots 3..5
				// and pairs it with slots 0..2. The next pass reads into 0..2, overwriting the
				// oldest row, and pairs it with 3..5.
				previousRow = rowIndex * verticesPerRow;
				nextRow = (1 - rowIndex) * verticesPerRow;

				if (!meshReader.SearchTreeNode(vertices, nextRow, verticesPerRow, transform, conversionMode))
				{
					return;
				}

				CommandSerializer[] triangle = new CommandSerializer[3];

				// Cell (column-1, column) gives two triangles sharing the diagonal from the
				// upper-right vertex to the lower-left one.
				for (Int32 column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[previousRow + column];
					triangle[1] = vertices[nextRow + column - 1];
					triangle[2] = vertices[previousRow + column - 1];
					FillTriangle(surface, alpha, triangle);

					// Only the third vertex changes, so the second triangle reuses the diagonal
					// already held in triangle[0] and triangle[1].
					triangle[2] = vertices[nextRow + column];
					FillTriangle(surface, alpha, triangle);
				}

				rowIndex = 1 - rowIndex;
			}
		}

		/// <summary>
		/// Byte-row twin of the lattice Int32 strip version. The two-row buffering and the triangle
		/// split are the same.
		/// </summary>
		internal static void ListLine(GraphicShading shading, PdfStripRenderingSurface<Byte> surface, PdfMatrix transform, Int32 alpha, Int32 conversionMode)
		{
			Int32 verticesPerRow = (Int32)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

			if (verticesPerRow < 2 || verticesPerRow > Int32.MaxValue / 2)
			{
				return;
			}

			ProjectInvoker meshReader = new ProjectInvoker();

			if (!meshReader.DetachTeltanex(shading))
			{
				return;
			}

			CommandSerializer[] vertices = new CommandSerializer[verticesPerRow * 2];

			for (Int32 i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new CommandSerializer();
			}

			if (!meshReader.SearchTreeNode(vertices, 0, verticesPerRow, transform, conversionMode))
			{
				return;
			}

			Int32 rowIndex = 0;
			Int32 previousRow;
			Int32 nextRow;

			while (true)
			{
				previousRow = rowIndex * verticesPerRow;
				nextRow = (1 - rowIndex) * verticesPerRow;

				if (!meshReader.SearchTreeNode(vertices, nextRow, verticesPerRow, transform, conversionMode))
				{
					return;
				}

				CommandSerializer[] triangle = new CommandSerializer[3];

				for (Int32 column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[previousRow + column];
					triangle[1] = vertices[nextRow + column - 1];
					triangle[2] = vertices[previousRow + column - 1];
					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[nextRow + column];
					FillTriangle(surface, alpha, triangle);
				}

				rowIndex = 1 - rowIndex;
			}
		}

		/// <summary>
		/// Scan-converts one triangle into a strip of Int32 rows. For each row, it finds where the
		/// triangle's edges cross, interpolates the vertex colours along those edges, and then
		/// interpolates linearly across the span between the two crossings.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<Int32> surface, Int32 alpha, CommandSerializer[] vertices)
		{
			// The code reads pathCache as a vertex's y coordinate, nextData as its x coordinate,
			// and managerAvailable, namesAvailable and messageToken as its red, green and blue
			// values. Those colour values are scaled by 255 on output.
			Double minY = vertices[0].pathCache;
			Double maxY = vertices[0].pathCache;

			for (Int32 i = 1; i < 3; i++)
			{
				if (minY > vertices[i].pathCache)
				{
					minY = vertices[i].pathCache;
				}
				if (maxY < vertices[i].pathCache)
				{
					maxY = vertices[i].pathCache;
				}
			}

			// A triangle with no height covers no scan line.
			if (minY == maxY)
			{
				return;
			}

			// Rows run from floor(minY) to ceil(maxY), clipped to the surface at top and bottom.
			Int32 startRow = (Int32)System.Math.Floor(minY);
			Int32 endRow = (Int32)System.Math.Ceiling(maxY);

			if (startRow < 0)
			{
				startRow = 0;
			}
			Int32 width = surface.Width;
			Int32 height = surface.Height;

			Byte[] pixel = new Byte[4];

			Double[] edgeX = new Double[3];
			Double[] edgeRed = new Double[3];
			Double[] edgeGreen = new Double[3];
			Double[] edgeBlue = new Double[3];

			// B, G, R, A byte order packs into 0xAARRGGBB within an Int32 element on a
			// little-endian machine.
			Int32 redIndex = 2;
			Int32 greenIndex = 1;
			Int32 blueIndex = 0;
			Int32 alphaIndex = 3;
			Int32[][] bitmap = surface.Bitmap;

			// Alpha is the same for every pixel, so it is set once.
			pixel[alphaIndex] = (Byte)alpha;

			if (endRow >= height)
			{
				endRow = height - 1;
			}

			for (Int32 i = startRow; i <= endRow; i++)
			{
				Int32 edgeCount = 0;
				for (Int32 j = 0; j < 3; j++)
				{
					CommandSerializer edgeStart = vertices[j];
					CommandSerializer edgeEnd = vertices[(j + 1) % 3];
					// edgeCount is at most 3 and edgeX has three slots, so the ref argument always
					// addresses a valid element.
					if (EmulatorDesigner.IntersectEdge(i, edgeStart.nextData, edgeStart.pathCache, edgeEnd.nextData, edgeEnd.pathCache, ref edgeX[edgeCount]))
					{
						// Colour at the crossing, interpolated in y along the edge. For example,
						// with red 0 at y=0 and red 1 at y=10, row 4 gets red 0.4.
						edgeRed[edgeCount] = edgeStart.managerAvailable + (edgeEnd.managerAvailable - edgeStart.managerAvailable) * (i - edgeStart.pathCache) / (edgeEnd.pathCache - edgeStart.pathCache);
						edgeGreen[edgeCount] = edgeStart.namesAvailable + (edgeEnd.namesAvailable - edgeStart.namesAvailable) * (i - edgeStart.pathCache) / (edgeEnd.pathCache - edgeStart.pathCache);
						edgeBlue[edgeCount] = edgeStart.messageToken + (edgeEnd.messageToken - edgeStart.messageToken) * (i - edgeStart.pathCache) / (edgeEnd.pathCache - edgeStart.pathCache);
						edgeCount++;
					}
				}

				// Rows where the edges do not give exactly two crossings draw nothing. The
				// half-open test in IntersectEdge makes two crossings the normal case inside the
				// triangle.
				if (edgeCount == 2)
				{
					Int32 left;
					Int32 right;
					Int32 leftIndex;
					Int32 rightIndex;

					// Orders the two crossings so that the span runs left to right, and records
					// which colour belongs to which end.
					if (edgeX[0] < edgeX[1])
					{
						left = (Int32)System.Math.Floor(edgeX[0]);
						right = (Int32)System.Math.Ceiling(edgeX[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						left = (Int32)System.Math.Floor(edgeX[1]);
						right = (Int32)System.Math.Ceiling(edgeX[0]);
						leftIndex = 1;
						rightIndex = 0;
					}
					Int32 startColumn = left;
					Int32 endColumn = right;

					// Clips the span to the surface. endColumn is exclusive, so it may equal
					// width.
					if (startColumn < 0)
					{
						startColumn = 0;
					}

					if (endColumn > width)
					{
						endColumn = width;
					}

					// Colour change per column across the unclipped span from left to right.
					Double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
					Double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
					Double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);

					// When the span starts left of the surface, the colour is advanced to the
					// first visible column. For example, left = -3 starts red at the left value
					// plus 3 steps.
					Double red = edgeRed[leftIndex] + (startColumn - left) * redStep;
					Double green = edgeGreen[leftIndex] + (startColumn - left) * greenStep;
					Double blue = edgeBlue[leftIndex] + (startColumn - left) * blueStep;

					for (Int32 k = startColumn; k < endColumn; k++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;

						// Adding 0.5 rounds to the nearest byte. For example, 0.5 * 255 + 0.5 =
						// 128.0 gives 128.
						pixel[redIndex] = (Byte)(red * 255.0 + 0.5);
						pixel[greenIndex] = (Byte)(green * 255.0 + 0.5);
						pixel[blueIndex] = (Byte)(blue * 255.0 + 0.5);

						// Four bytes per pixel, so column k begins at byte k * 4 of Int32 row i.
						System.Buffer.BlockCopy(pixel, 0, bitmap[i], k * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Byte-row twin of the Int32 FillTriangle. Crossings and colour interpolation are the
		/// same; only the byte order and the destination row type differ.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<Byte> surface, Int32 alpha, CommandSerializer[] vertices)
		{
			Double minY = vertices[0].pathCache;
			Double maxY = vertices[0].pathCache;

			for (Int32 i = 1; i < 3; i++)
			{
				if (minY > vertices[i].pathCache)
				{
					minY = vertices[i].pathCache;
				}
				if (maxY < vertices[i].pathCache)
				{
					maxY = vertices[i].pathCache;
				}
			}

			if (minY == maxY)
			{
				return;
			}

			Int32 startRow = (Int32)System.Math.Floor(minY);
			Int32 endRow = (Int32)System.Math.Ceiling(maxY);

			if (startRow < 0)
			{
				startRow = 0;
			}

			Int32 width = surface.Width;
			Int32 height = surface.Height;

			Byte[] pixel = new Byte[4];

			Double[] edgeX = new Double[3];
			Double[] edgeRed = new Double[3];
			Double[] edgeGreen = new Double[3];
			Double[] edgeBlue = new Double[3];

			// R, G, B, A matches the byte strip rows.
			Int32 redIndex = 0;
			Int32 greenIndex = 1;
			Int32 blueIndex = 2;
			Int32 alphaIndex = 3;
			Byte[][] bitmap = surface.Bitmap;

			pixel[alphaIndex] = (Byte)alpha;

			if (endRow >= height)
			{
				endRow = height - 1;
			}

			for (Int32 i = startRow; i <= endRow; i++)
			{
				Int32 edgeCount = 0;
				for (Int32 j = 0; j < 3; j++)
				{
					CommandSerializer edgeStart = vertices[j];
					CommandSerializer edgeEnd = vertices[(j + 1) % 3];
					if (EmulatorDesigner.IntersectEdge(i, edgeStart.nextData, edgeStart.pathCache, edgeEnd.nextData, edgeEnd.pathCache, ref edgeX[edgeCount]))
					{
						edgeRed[edgeCount] = edgeStart.managerAvailable + (edgeEnd.managerAvailable - edgeStart.managerAvailable) * (i - edgeStart.pathCache) / (edgeEnd.pathCache - edgeStart.pathCache);
						edgeGreen[edgeCount] = edgeStart.namesAvailable + (edgeEnd.namesAvailable - edgeStart.namesAvailable) * (i - edgeStart.pathCache) / (edgeEnd.pathCache - edgeStart.pathCache);
						edgeBlue[edgeCount] = edgeStart.messageToken + (edgeEnd.messageToken - edgeStart.messageToken) * (i - edgeStart.pathCache) / (edgeEnd.pathCache - edgeStart.pathCache);
						edgeCount++;
					}
				}

				if (edgeCount == 2)
				{
					Int32 left;
					Int32 right;
					Int32 leftIndex;
					Int32 rightIndex;

					if (edgeX[0] < edgeX[1])
					{
						left = (Int32)System.Math.Floor(edgeX[0]);
						right = (Int32)System.Math.Ceiling(edgeX[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						left = (Int32)System.Math.Floor(edgeX[1]);
						right = (Int32)System.Math.Ceiling(edgeX[0]);
						leftIndex = 1;
						rightIndex = 0;
					}
					Int32 startColumn = left;
					Int32 endColumn = right;

					if (startColumn < 0)
					{
						startColumn = 0;
					}

					if (endColumn > width)
					{
						endColumn = width;
					}

					Double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
					Double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
					Double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);

					Double red = edgeRed[leftIndex] + (startColumn - left) * redStep;
					Double green = edgeGreen[leftIndex] + (startColumn - left) * greenStep;
					Double blue = edgeBlue[leftIndex] + (startColumn - left) * blueStep;

					for (Int32 k = startColumn; k < endColumn; k++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;

						pixel[redIndex] = (Byte)(red * 255.0 + 0.5);
						pixel[greenIndex] = (Byte)(green * 255.0 + 0.5);
						pixel[blueIndex] = (Byte)(blue * 255.0 + 0.5);

						// Column k of byte row i starts at byte k * 4.
						System.Buffer.BlockCopy(pixel, 0, bitmap[i], k * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Function-based shading for a flat PdfRenderingSurface. The mapping and Domain test match
		/// the strip versions. The surface is tested for the Int32 and byte variants, and any other
		/// type gets no pixels.
		/// </summary>
		internal static void OpenDialog(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, Int32 alpha, Int32 conversionMode)
		{
			PdfMatrix pixelToShading = EmulatorDesigner.GetPixelToShadingMatrix(shading, transform);

			if (pixelToShading == null)
			{
				return;
			}

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);

			if (domain.Length < 4)
			{
				return;
			}

			Double xMin = domain.GetElementAsNumber(0);
			Double xMax = domain.GetElementAsNumber(1);
			Double yMin = domain.GetElementAsNumber(2);
			Double yMax = domain.GetElementAsNumber(3);

			Int32 width = surface.Width;
			Int32 height = surface.Height;

			Double[] point = new Double[2];
			Byte[] rgba = new Byte[]
			{
				0, 0, 0, (Byte)alpha
			};

			// The Int32 variant is tried first; the byte variant is tried only if this cast fails.
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			Double shadingX;
			Double shadingY;

			if (intSurface != null)
			{
				Int32[] bitmap = intSurface.Bitmap;

				for (Int32 i = 0; i < height; i++)
				{
					for (Int32 j = 0; j < width; j++)
					{
						shadingX = j;
						shadingY = i;
						pixelToShading.TransformPoint(ref shadingX, ref shadingY);

						if (!(shadingX < xMin) && !(shadingX > xMax) && !(shadingY < yMin) && !(shadingY > yMax))
						{
							point[0] = shadingX;
							point[1] = shadingY;
							Double[] components = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, conversionMode);

							// The flat bitmap is row-major, so pixel (j, i) sits at element i *
							// width + j.
							bitmap[i * width + j] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
						}
					}
				}

				return;
			}

			PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

			if (byteSurface != null)
			{
				Byte[] byteBitmap = byteSurface.Bitmap;

				for (Int32 k = 0; k < height; k++)
				{
					for (Int32 l = 0; l < width; l++)
					{
						shadingX = l;
						shadingY = k;
						pixelToShading.TransformPoint(ref shadingX, ref shadingY);

						if (!(shadingX < xMin) && !(shadingX > xMax) && !(shadingY < yMin) && !(shadingY > yMax))
						{
							point[0] = shadingX;
							point[1] = shadingY;
							Double[] components = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, conversionMode);

							// In the byte bitmap, each pixel takes four bytes starting at (k *
							// width + l) * 4.
							System.Buffer.BlockCopy(rgba, 0, byteBitmap, (k * width + l) * 4, 4);
						}
					}
				}
			}
		}

		/// <summary>
		/// Axial shading for a flat PdfRenderingSurface. The bitmap and its byte layout are chosen
		/// from the surface's concrete type, and then the same table lookup as the strip versions
		/// is applied.
		/// </summary>
		internal static void ExtractControl(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, Int32 alpha, Int32 conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 4)
			{
				return;
			}

			Double x0 = coords.GetElementAsNumber(0);
			Double y0 = coords.GetElementAsNumber(1);
			Double x1 = coords.GetElementAsNumber(2);
			Double y1 = coords.GetElementAsNumber(3);
			Double t0 = 0.0;
			Double t1 = 1.0;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			Int32 width = surface.Width;
			Int32 height = surface.Height;
			Double dx = x1 - x0;
			Double dy = y1 - y0;
			Double lengthSquared = dx * dx + dy * dy;

			PdfMatrix inverseTransform = new PdfMatrix(transform);
			inverseTransform.Invert();

			// Held as Array so that a single BlockCopy call serves both an Int32[] and a Byte[]
			// bitmap.
			Array bitmap = null;
			Int32 redIndex = 0;
			Int32 greenIndex = 0;
			Int32 blueIndex = 0;
			Int32 alphaIndex = 0;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

			// Int32 bitmaps get B, G, R, A table bytes; byte bitmaps get R, G, B, A.
			if (intSurface != null)
			{
				bitmap = intSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

				if (byteSurface != null)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}

			// Any surface that is neither an Int32 nor a byte surface leaves bitmap null and
			// nothing is drawn.
			if (bitmap != null)
			{
				Double[] colorInput = new Double[1];
				Double[] components;
				Byte[] colorTable = new Byte[EmulatorDesigner.nextData * 4];
				Byte[] rgb = new Byte[3];

				for (Int32 i = 0; i < EmulatorDesigner.nextData; i++)
				{
					colorInput[0] = (t1 - t0) * i / 256.0 + t0;
					components = shading.CalculateColor(colorInput);
					shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);

					colorTable[i * 4 + alphaIndex] = (Byte)alpha;
					colorTable[i * 4 + redIndex] = rgb[0];
					colorTable[i * 4 + greenIndex] = rgb[1];
					colorTable[i * 4 + blueIndex] = rgb[2];
				}
				
				for (Int32 j = 0; j < height; j++)
				{
					for (Int32 k = 0; k < width; k++)
					{
						Double shadingX = k;
						Double shadingY = j;
						inverseTransform.TransformPoint(ref shadingX, ref shadingY);

						Int32 index = (Int32)(((shadingX - x0) * dx + (shadingY - y0) * dy) / lengthSquared * 255.0);

						if (index < 0)
						{
							if (shading.Extend[0] == false)
							{
								continue;
							}

							index = 0;
						}
						else
						{
							if (index >= EmulatorDesigner.nextData)
							{
								if (shading.Extend[1] == false)
								{
									continue;
								}

								index = (EmulatorDesigner.nextData - 1);
							}
						}

						// BlockCopy counts bytes on both array types, so pixel (k, j) starts at
						// byte (j * width + k) * 4 whether the element type is Int32 or Byte.
						System.Buffer.BlockCopy(colorTable, index * 4, bitmap, (j * width + k) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial shading for a flat PdfRenderingSurface. The quadratic solve and root choice are
		/// as in the strip versions, and the writes go into the single row-major bitmap selected by
		/// surface type.
		/// </summary>
		internal static void UpdateBuilder(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, Int32 alpha, Int32 conversionMode)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;

			if (coords == null || coords.Length < 6)
			{
				return;
			}

			Double x0 = coords.GetElementAsNumber(0);
			Double y0 = coords.GetElementAsNumber(1);
			Double r0 = coords.GetElementAsNumber(2);
			Double x1 = coords.GetElementAsNumber(3);
			Double y1 = coords.GetElementAsNumber(4);
			Double r1 = coords.GetElementAsNumber(5);

			Double t0 = 0.0;
			Double t1 = 1.0;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;

			if (domain != null)
			{
				if (domain.Length > 1)
				{
					t0 = domain.GetElementAsNumber(0);
					t1 = domain.GetElementAsNumber(1);
				}
			}

			Double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);

			Int32 width = surface.Width;
			Int32 height = surface.Height;

			PdfMatrix inverseTransform = new PdfMatrix(transform);
			inverseTransform.Invert();
			Boolean endInsideStart = false;

			if (r0 > r1)
			{
				if ((Int32)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					endInsideStart = true;
				}
			}

			// As with the flat axial version, the table byte order follows the bitmap type, and
			// other surface types draw nothing.
			Array bitmap = null;
			Int32 redIndex = 0;
			Int32 greenIndex = 0;
			Int32 blueIndex = 0;
			Int32 alphaIndex = 0;

			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				bitmap = intSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}

			if (bitmap != null)
			{
				Double[] colorInput = new Double[1];
				Double[] components;
				Byte[] colorTable = new Byte[EmulatorDesigner.nextData * 4];
				Byte[] rgb = new Byte[3];

				for (Int32 i = 0; i < EmulatorDesigner.nextData; i++)
				{
					colorInput[0] = (t1 - t0) * i / 256.0 + t0;
					components = shading.CalculateColor(colorInput);
					shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);

					colorTable[i * 4 + alphaIndex] = (Byte)alpha;
					colorTable[i * 4 + redIndex] = rgb[0];
					colorTable[i * 4 + greenIndex] = rgb[1];
					colorTable[i * 4 + blueIndex] = rgb[2];
				}

				for (Int32 j = 0; j < height; j++)
				{
					for (Int32 k = 0; k < width; k++)
					{
						Double shadingX = k;
						Double shadingY = j;
						inverseTransform.TransformPoint(ref shadingX, ref shadingY);

						Double quadraticB = -2.0 * ((shadingX - x0) * (x1 - x0) + (shadingY - y0) * (y1 - y0) + r0 * (r1 - r0));
						Double quadraticC = (shadingX - x0) * (shadingX - x0) + (shadingY - y0) * (shadingY - y0) - r0 * r0;
						Double t;
						Int32 index;

						if (quadraticA == 0.0)
						{
							t = -quadraticC / quadraticB;
						}
						else
						{
							Double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;

							if (discriminant < 0.0)
							{
								continue;
							}

							Double root = System.Math.Sqrt(discriminant);
							Double tMin;
							Double tMax;

							if (quadraticA > 0.0)
							{
								tMin = (-quadraticB - root) / (2.0 * quadraticA);
								tMax = (-quadraticB + root) / (2.0 * quadraticA);
							}
							else
							{
								tMax = (-quadraticB - root) / (2.0 * quadraticA);
								tMin = (-quadraticB + root) / (2.0 * quadraticA);
							}

							if (endInsideStart)
							{
								if (tMin >= 0.0 || shading.Extend[0])
								{
									t = tMin;
								}
								else
								{
									t = tMax;
								}
							}
							else
							{
								if (tMax <= 1.0 || shading.Extend[1])
								{
									t = tMax;
								}
								else
								{
									t = tMin;
								}
							}

							if (r0 + t * (r1 - r0) < 0.0)
							{
								continue;
							}
						}

						index = (Int32)(t * 255.0);

						if (index < 0)
						{
							if (shading.Extend[0] == false)
							{
								continue;
							}

							index = 0;
						}
						if (index >= EmulatorDesigner.nextData)
						{
							if (shading.Extend[1] == false)
							{
								continue;
							}

							index = (EmulatorDesigner.nextData - 1);
						}

						// Same byte offset rule as the flat axial version: (j * width + k) * 4 for
						// either element type.
						System.Buffer.BlockCopy(colorTable, index * 4, bitmap, (j * width + k) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Triangle mesh for a flat PdfRenderingSurface. The flag handling matches the strip
		/// versions, and the filling goes to the flat FillTriangle.
		/// </summary>
		internal static void DisableDevice(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, Int32 alpha, Int32 conversionMode)
		{
			ProjectInvoker meshReader = new ProjectInvoker();

			if (!meshReader.DetachTeltanex(shading))
			{
				return;
			}

			CommandSerializer[] triangle = new CommandSerializer[]
			{
				new CommandSerializer(),
				new CommandSerializer(),
				new CommandSerializer()
			};

			while (!meshReader.FreeProcess)
			{
				CommandSerializer vertex = new CommandSerializer();

				Int32 edgeFlag = meshReader.DisconnectMenu(vertex, transform, conversionMode);

				if (edgeFlag == 0)
				{
					triangle[0] = vertex;

					for (Int32 i = 1; i < 3; i++)
					{
						meshReader.DisconnectMenu(triangle[i], transform, conversionMode);
					}
				}
				else
				{
					if (edgeFlag == 1)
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
		/// Lattice-form mesh for a flat PdfRenderingSurface. The two alternating row buffers and
		/// the two triangles per cell match the strip versions.
		/// </summary>
		internal static void ListLine(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, Int32 alpha, Int32 conversionMode)
		{
			Int32 verticesPerRow = (Int32)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

			if (verticesPerRow < 2 || verticesPerRow > Int32.MaxValue / 2)
			{
				return;
			}

			ProjectInvoker meshReader = new ProjectInvoker();

			if (!meshReader.DetachTeltanex(shading))
			{
				return;
			}

			CommandSerializer[] vertices = new CommandSerializer[verticesPerRow * 2];

			for (Int32 i = 0; i < vertices.Length; i++)
			{
				vertices[i] = new CommandSerializer();
			}

			if (!meshReader.SearchTreeNode(vertices, 0, verticesPerRow, transform, conversionMode))
			{
				return;
			}

			Int32 rowIndex = 0;
			Int32 previousRow;
			Int32 nextRow;

			while (true)
			{
				previousRow = rowIndex * verticesPerRow;
				nextRow = (1 - rowIndex) * verticesPerRow;

				if (!meshReader.SearchTreeNode(vertices, nextRow, verticesPerRow, transform, conversionMode))
				{
					return;
				}

				CommandSerializer[] triangle = new CommandSerializer[3];

				for (Int32 column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = vertices[previousRow + column];
					triangle[1] = vertices[nextRow + column - 1];
					triangle[2] = vertices[previousRow + column - 1];
					FillTriangle(surface, alpha, triangle);

					triangle[2] = vertices[nextRow + column];
					FillTriangle(surface, alpha, triangle);
				}

				rowIndex = 1 - rowIndex;
			}
		}

		/// <summary>
		/// Flat-surface twin of FillTriangle. The same scan conversion writes into one row-major
		/// bitmap whose byte order is chosen from the surface type.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, Int32 alpha, CommandSerializer[] vertices)
		{
			Double minY = vertices[0].pathCache;
			Double maxY = vertices[0].pathCache;

			for (Int32 i = 1; i < 3; i++)
			{
				if (minY > vertices[i].pathCache)
				{
					minY = vertices[i].pathCache;
				}
				if (maxY < vertices[i].pathCache)
				{
					maxY = vertices[i].pathCache;
				}
			}

			if (minY == maxY)
			{
				return;
			}

			Int32 startRow = (Int32)System.Math.Floor(minY);
			Int32 endRow = (Int32)System.Math.Ceiling(maxY);

			if (startRow < 0)
			{
				startRow = 0;
			}

			Int32 width = surface.Width;
			Int32 height = surface.Height;

			Byte[] pixel = new Byte[4];

			Double[] edgeX = new Double[3];
			Double[] edgeRed = new Double[3];
			Double[] edgeGreen = new Double[3];
			Double[] edgeBlue = new Double[3];

			// Held as Array so that one BlockCopy call writes into either an Int32[] or a Byte[]
			// bitmap.
			Array bitmap = null;

			Int32 redIndex = 0;
			Int32 greenIndex = 0;
			Int32 blueIndex = 0;
			Int32 alphaIndex = 0;
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

			if (intSurface != null)
			{
				bitmap = intSurface.Bitmap;

				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;

				if (byteSurface != null)
				{
					redIndex = 0;
					greenIndex = 1;
					blueIndex = 2;
					alphaIndex = 3;
					bitmap = byteSurface.Bitmap;
				}
			}

			// Alpha must be set after the byte order is chosen, because alphaIndex depends on the
			// surface type.
			pixel[alphaIndex] = (Byte)alpha;

			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (Int32 i = startRow; i <= endRow; i++)
			{
				Int32 edgeCount = 0;

				for (Int32 j = 0; j < 3; j++)
				{
					CommandSerializer edgeStart = vertices[j];
					CommandSerializer edgeEnd = vertices[(j + 1) % 3];

					if (EmulatorDesigner.IntersectEdge(i, edgeStart.nextData, edgeStart.pathCache, edgeEnd.nextData, edgeEnd.pathCache, ref edgeX[edgeCount]))
					{
						edgeRed[edgeCount] = edgeStart.managerAvailable + (edgeEnd.managerAvailable - edgeStart.managerAvailable) * (i - edgeStart.pathCache) / (edgeEnd.pathCache - edgeStart.pathCache);
						edgeGreen[edgeCount] = edgeStart.namesAvailable + (edgeEnd.namesAvailable - edgeStart.namesAvailable) * (i - edgeStart.pathCache) / (edgeEnd.pathCache - edgeStart.pathCache);
						edgeBlue[edgeCount] = edgeStart.messageToken + (edgeEnd.messageToken - edgeStart.messageToken) * (i - edgeStart.pathCache) / (edgeEnd.pathCache - edgeStart.pathCache);
						edgeCount++;
					}
				}

				if (edgeCount == 2)
				{
					Int32 left;
					Int32 right;
					Int32 leftIndex;
					Int32 rightIndex;

					if (edgeX[0] < edgeX[1])
					{
						left = (Int32)System.Math.Floor(edgeX[0]);
						right = (Int32)System.Math.Ceiling(edgeX[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						left = (Int32)System.Math.Floor(edgeX[1]);
						right = (Int32)System.Math.Ceiling(edgeX[0]);
						leftIndex = 1;
						rightIndex = 0;
					}
					Int32 startColumn = left;
					Int32 endColumn = right;

					if (startColumn < 0)
					{
						startColumn = 0;
					}

					if (endColumn > width)
					{
						endColumn = width;
					}

					Double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (right - left);
					Double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (right - left);
					Double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (right - left);

					Double red = edgeRed[leftIndex] + (startColumn - left) * redStep;
					Double green = edgeGreen[leftIndex] + (startColumn - left) * greenStep;
					Double blue = edgeBlue[leftIndex] + (startColumn - left) * blueStep;

					for (Int32 k = startColumn; k < endColumn; k++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;

						pixel[redIndex] = (Byte)(red * 255.0 + 0.5);
						pixel[greenIndex] = (Byte)(green * 255.0 + 0.5);
						pixel[blueIndex] = (Byte)(blue * 255.0 + 0.5);

						// Pixel (k, i) begins at byte (i * width + k) * 4 in either bitmap type.
						System.Buffer.BlockCopy(pixel, 0, bitmap, (i * width + k) * 4, 4);
					}
				}
			}
		}
	}
}
