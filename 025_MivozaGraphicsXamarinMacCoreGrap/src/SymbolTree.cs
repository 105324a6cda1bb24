using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics;

internal class SymbolTree
{
	internal const int lineInstance = 256;

	/// <summary>
	/// Builds the matrix that maps a device pixel back into shading space. It combines the inverse
	/// of the page transform with the inverse of the shading's own Matrix entry. When no Matrix is
	/// present the shading matrix stays at the PdfMatrix default.
	/// </summary>
	private static PdfMatrix SaveOptions(GraphicShading shading, PdfMatrix transform)
	{
		PdfMatrix shadingMatrix = new PdfMatrix();
		PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
		if (matrixArray != null)
		{
			shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
		}
		PdfMatrix result = new PdfMatrix(transform);
		result.Invert();
		PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
		inverseShadingMatrix.Invert();
		// The two inverses are combined in the order set by the second Multiply argument. Swapping
		// them changes which space the Domain test runs in.
		result.Multiply(inverseShadingMatrix, true);
		return result;
	}

	/// <summary>
	/// Intersects scanline y with the edge (x0,y0)-(x1,y1) and writes the crossing column into x.
	/// Horizontal edges return false because they have no single crossing. The test includes the
	/// lower end only, so a row through a shared vertex counts for one of the edges there. For
	/// example, the edge (0,0)-(10,10) at y=4 gives x=4.
	/// </summary>
	private static bool UpdateSolution(int y, double x0, double y0, double x1, double y1, ref double x)
	{
		if (y0 == y1)
		{
			return false;
		}
		if (y0 < y1)
		{
			if (y < y0 || y >= y1)
			{
				return false;
			}
		}
		else if (y < y1 || y >= y0)
		{
			return false;
		}
		x = x0 + (x1 - x0) * (double)(y - y0) / (y1 - y0);
		return true;
	}

	/// <summary>
	/// Function-based shading into a strip of packed ints. Every pixel is mapped into shading space
	/// and evaluated individually, with no colour table. Pixels outside the Domain rectangle are
	/// left untouched. A missing Domain reads as [0 1 0 1]; one with fewer than four numbers draws nothing.
	/// </summary>
	internal static void LoadBitmap(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int renderingIntent)
	{
		PdfMatrix pixelToShading = SaveOptions(shading, transform);
		// The Domain array holds xMin, xMax, yMin, yMax in that order.
		if (pixelToShading != null && (shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1)) is PdfCosArray { Length: >=4 } domain)
		{
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			double[] point = new double[2];
			byte[] rgba = new byte[4]
			{
				0,
				0,
				0,
				(byte)alpha
			};
			int[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					pixelToShading.TransformPoint(ref x, ref y);
					// Written as negated comparisons, so a NaN coordinate passes the test rather
					// than being excluded.
					if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						point[0] = x;
						point[1] = y;
						double[] components = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, renderingIntent);
						// Packs the pixel as alpha, red, green, blue from the high byte down. The
						// alpha argument is shifted into the top byte, so values above 255 would
						// spill past 32 bits.
						bitmap[row][column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
					}
				}
			}
		}
	}

	/// <summary>
	/// The same function-based fill as the int-strip version, but written into a byte strip in R,
	/// G, B, A order. The alpha byte preset in rgba is copied with each pixel.
	/// </summary>
	internal static void LoadBitmap(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int renderingIntent)
	{
		PdfMatrix pixelToShading = SaveOptions(shading, transform);
		if (pixelToShading != null && (shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1)) is PdfCosArray { Length: >=4 } domain)
		{
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			double[] point = new double[2];
			byte[] rgba = new byte[4]
			{
				0,
				0,
				0,
				(byte)alpha
			};
			byte[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					pixelToShading.TransformPoint(ref x, ref y);
					if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						point[0] = x;
						point[1] = y;
						double[] components = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, renderingIntent);
						// The whole four-byte rgba buffer is copied. This relies on ConvertToRgb
						// writing only the first three bytes, which leaves the preset alpha in
						// place.
						Buffer.BlockCopy(rgba, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}
	}

	/// <summary>
	/// Axial shading into an int strip. Each pixel is projected onto the axis from (x0,y0) to
	/// (x1,y1) to get a parameter in 0..1, which then selects one of 256 precomputed colours.
	/// Domain defaults to 0..1 when absent.
	/// </summary>
	internal static void CleanControl(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int renderingIntent)
	{
		if (shading.CosShading[PdfNames.Coords] is PdfCosArray { Length: >=4 } coords)
		{
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double domainStart = 0.0;
			double domainEnd = 1.0;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray { Length: >=2 } domain)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverseTransform = new PdfMatrix(transform);
			inverseTransform.Invert();
			int[][] bitmap = surface.Bitmap;
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			double[] parameter = new double[1];
			// The colour table holds 256 entries of four bytes, ordered as the surface layout
			// expects, so a pixel is filled by one block copy.
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < 256; i++)
			{
				// Entry i samples the function at Domain start plus i/256 of its width. For
				// example, with Domain 0..1, entry 128 samples 0.5.
				parameter[0] = (domainEnd - domainStart) * (double)i / 256.0 + domainStart;
				double[] components = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverseTransform.TransformPoint(ref x, ref y);
					// Projects the pixel onto the axis: the dot product divided by the squared
					// length gives the fraction along the axis, scaled to a table index. For
					// example, halfway along the axis gives index 127. The cast truncates toward
					// zero, so fractions just below 0 still map to index 0.
					int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
					// Indexes before the start are drawn with the first colour only when Extend[0]
					// is set; otherwise the pixel is left as it was.
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else if (index >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
				}
			}
		}
	}

	/// <summary>
	/// The axial fill for a byte strip. It differs from the int version only in the channel order
	/// in the colour table: R, G, B, A.
	/// </summary>
	internal static void CleanControl(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int renderingIntent)
	{
		if (shading.CosShading[PdfNames.Coords] is PdfCosArray { Length: >=4 } coords)
		{
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double domainStart = 0.0;
			double domainEnd = 1.0;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray { Length: >=2 } domain)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverseTransform = new PdfMatrix(transform);
			inverseTransform.Invert();
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] parameter = new double[1];
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < 256; i++)
			{
				parameter[0] = (domainEnd - domainStart) * (double)i / 256.0 + domainStart;
				double[] components = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverseTransform.TransformPoint(ref x, ref y);
					int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else if (index >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
				}
			}
		}
	}

	/// <summary>
	/// Radial shading into an int strip. For each pixel it solves for the parameter t of the
	/// circle, interpolated between the two given circles, that passes through the pixel.
	/// </summary>
	internal static void BuildTemplate(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int renderingIntent)
	{
		if (shading.CosShading[PdfNames.Coords] is PdfCosArray { Length: >=6 } coords)
		{
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double domainStart = 0.0;
			double domainEnd = 1.0;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray { Length: >=2 } domain)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			// Coefficient a of the quadratic in t. It is independent of the pixel and so is
			// computed once. When a is zero the equation is linear.
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverseTransform = new PdfMatrix(transform);
			inverseTransform.Invert();
			bool startCircleContainsEnd = false;
			// Marks the case where the end circle lies wholly inside the start circle. There the
			// smaller root is preferred, so the nearer circle wins. The centre distance is
			// truncated to an integer before the comparison.
			if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
			{
				startCircleContainsEnd = true;
			}
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int[][] bitmap = surface.Bitmap;
			double[] parameter = new double[1];
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < 256; i++)
			{
				parameter[0] = (domainEnd - domainStart) * (double)i / 256.0 + domainStart;
				double[] components = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverseTransform.TransformPoint(ref x, ref y);
					// Coefficients b and c of the quadratic for this pixel. Its solutions are the
					// t values whose circle passes through the point.
					double quadraticB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
					if (quadraticA == 0.0)
					{
						// With a zero quadratic term the single root is -c/b.
						t = (0.0 - quadraticC) / quadraticB;
					}
					else
					{
						double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
						// No real root means no circle passes through the pixel, so it is left
						// untouched.
						if (discriminant < 0.0)
						{
							continue;
						}
						double sqrtDiscriminant = Math.Sqrt(discriminant);
						double lowRoot;
						double highRoot;
						// The roots are labelled by value, not by formula. A negative a reverses
						// which formula gives the larger root.
						if (quadraticA > 0.0)
						{
							lowRoot = (0.0 - quadraticB - sqrtDiscriminant) / (2.0 * quadraticA);
							highRoot = (0.0 - quadraticB + sqrtDiscriminant) / (2.0 * quadraticA);
						}
						else
						{
							highRoot = (0.0 - quadraticB - sqrtDiscriminant) / (2.0 * quadraticA);
							lowRoot = (0.0 - quadraticB + sqrtDiscriminant) / (2.0 * quadraticA);
						}
						if (startCircleContainsEnd)
						{
							// When the end circle is inside the start, the smaller root is taken
							// unless it falls before the start and Extend[0] is off.
							if (lowRoot >= 0.0 || shading.Extend[0])
							{
								t = lowRoot;
							}
							else
							{
								t = highRoot;
							}
						}
						else if (highRoot <= 1.0 || shading.Extend[1])
						{
							t = highRoot;
						}
						else
						{
							t = lowRoot;
						}
						// A circle with negative interpolated radius does not exist, so that pixel
						// is not painted.
						if (r0 + t * (r1 - r0) < 0.0)
						{
							continue;
						}
					}
					// t is mapped straight to a table index without applying Domain. For example,
					// t = 0.5 gives index 127.
					int index = (int)(t * 255.0);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					// Unlike the axial fill this check is not an else branch, but after the first
					// clamp the index is 0 and the check cannot fire.
					if (index >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
				}
			}
		}
	}

	/// <summary>
	/// The radial fill for a byte strip, with R, G, B, A channel order in the colour table.
	/// </summary>
	internal static void BuildTemplate(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int renderingIntent)
	{
		if (shading.CosShading[PdfNames.Coords] is PdfCosArray { Length: >=6 } coords)
		{
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double domainStart = 0.0;
			double domainEnd = 1.0;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray { Length: >=2 } domain)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverseTransform = new PdfMatrix(transform);
			inverseTransform.Invert();
			bool startCircleContainsEnd = false;
			if (r0 > r1 && (int)Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
			{
				startCircleContainsEnd = true;
			}
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] parameter = new double[1];
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < 256; i++)
			{
				parameter[0] = (domainEnd - domainStart) * (double)i / 256.0 + domainStart;
				double[] components = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverseTransform.TransformPoint(ref x, ref y);
					double quadraticB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
					if (quadraticA == 0.0)
					{
						t = (0.0 - quadraticC) / quadraticB;
					}
					else
					{
						double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
						if (discriminant < 0.0)
						{
							continue;
						}
						double sqrtDiscriminant = Math.Sqrt(discriminant);
						double lowRoot;
						double highRoot;
						if (quadraticA > 0.0)
						{
							lowRoot = (0.0 - quadraticB - sqrtDiscriminant) / (2.0 * quadraticA);
							highRoot = (0.0 - quadraticB + sqrtDiscriminant) / (2.0 * quadraticA);
						}
						else
						{
							highRoot = (0.0 - quadraticB - sqrtDiscriminant) / (2.0 * quadraticA);
							lowRoot = (0.0 - quadraticB + sqrtDiscriminant) / (2.0 * quadraticA);
						}
						if (startCircleContainsEnd)
						{
							if (lowRoot >= 0.0 || shading.Extend[0])
							{
								t = lowRoot;
							}
							else
							{
								t = highRoot;
							}
						}
						else if (highRoot <= 1.0 || shading.Extend[1])
						{
							t = highRoot;
						}
						else
						{
							t = lowRoot;
						}
						if (r0 + t * (r1 - r0) < 0.0)
						{
							continue;
						}
					}
					int index = (int)(t * 255.0);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					if (index >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					Buffer.BlockCopy(colorTable, index * 4, bitmap[row], column * 4, 4);
				}
			}
		}
	}

	/// <summary>
	/// Free-form triangle mesh into an int strip. Vertices are read one at a time and each new
	/// vertex forms a triangle with the ones kept in the triangle array.
	/// </summary>
	internal static void TestFile(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int renderingIntent)
	{
		NetworkDesigner networkDesigner = new NetworkDesigner();
		if (!networkDesigner.ResolveNetwork(shading))
		{
			return;
		}
		// Pre-filled so that the shifts done by the other cases never read a null slot.
		FormList[] triangle = new FormList[3]
		{
			new FormList(),
			new FormList(),
			new FormList()
		};
		while (!networkDesigner.FormatClient)
		{
			FormList vertex = new FormList();
			// The returned value decides how the new vertex joins the previous triangle. With 0 a
			// fresh triangle starts and two more vertices are read into the existing slots.
			switch (networkDesigner.ReplaceDevice(vertex, transform, renderingIntent))
			{
			case 0:
				triangle[0] = vertex;
				for (int i = 1; i < 3; i++)
				{
					networkDesigner.ReplaceDevice(triangle[i], transform, renderingIntent);
				}
				break;
			// With 1 the oldest vertex is dropped, so the new triangle shares the edge made by the
			// last two vertices.
			case 1:
				triangle[0] = triangle[1];
				triangle[1] = triangle[2];
				triangle[2] = vertex;
				break;
			// Any other value keeps the first vertex and drops the middle one, so the new triangle
			// shares an edge with the first vertex.
			default:
				triangle[1] = triangle[2];
				triangle[2] = vertex;
				break;
			}
			// Every triangle formed by a read is drawn, including after a fresh start.
			AllocateTeltanex(surface, alpha, triangle);
		}
	}

	internal static void TestFile(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int renderingIntent)
	{
		NetworkDesigner networkDesigner = new NetworkDesigner();
		if (!networkDesigner.ResolveNetwork(shading))
		{
			return;
		}
		FormList[] triangle = new FormList[3]
		{
			new FormList(),
			new FormList(),
			new FormList()
		};
		while (!networkDesigner.FormatClient)
		{
			FormList vertex = new FormList();
			switch (networkDesigner.ReplaceDevice(vertex, transform, renderingIntent))
			{
			case 0:
				triangle[0] = vertex;
				for (int i = 1; i < 3; i++)
				{
					networkDesigner.ReplaceDevice(triangle[i], transform, renderingIntent);
				}
				break;
			case 1:
				triangle[0] = triangle[1];
				triangle[1] = triangle[2];
				triangle[2] = vertex;
				break;
			default:
				triangle[1] = triangle[2];
				triangle[2] = vertex;
				break;
			}
			AllocateTeltanex(surface, alpha, triangle);
		}
	}

	/// <summary>
	/// Lattice mesh into an int strip. Vertices arrive in rows of VerticesPerRow, and each pair of
	/// neighbouring rows is split into two triangles per cell.
	/// </summary>
	internal static void SaveCommand(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix transform, int alpha, int renderingIntent)
	{
		double verticesValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
		// At least two vertices per row are needed to form a cell. The upper limit keeps
		// verticesPerRow * 2 inside int range. The negated test also rejects NaN.
		if (!(verticesValue >= 2.0) || verticesValue > int.MaxValue / 2)
		{
			return;
		}
		int verticesPerRow = (int)verticesValue;
		NetworkDesigner networkDesigner = new NetworkDesigner();
		if (!networkDesigner.ResolveNetwork(shading))
		{
			return;
		}
		// Two row buffers are used in turn, so the older one is refilled instead of keeping the
		// whole mesh.
		FormList[] rows = new FormList[verticesPerRow * 2];
		for (int i = 0; i < rows.Length; i++)
		{
			rows[i] = new FormList();
		}
		// The first read fills the first row. If it fails, nothing is drawn.
		if (!networkDesigner.FindImage(rows, 0, verticesPerRow, transform, renderingIntent))
		{
			return;
		}
		int currentRow = 0;
		while (true)
		{
			// currentRow alternates between 0 and 1, so the two halves of the array act as upper
			// and lower rows without copying.
			int currentOffset = currentRow * verticesPerRow;
			int nextOffset = (1 - currentRow) * verticesPerRow;
			// The older row buffer is refilled with the next row of vertices, and drawing stops
			// when no further row can be read.
			if (!networkDesigner.FindImage(rows, nextOffset, verticesPerRow, transform, renderingIntent))
			{
				break;
			}
			FormList[] triangle = new FormList[3];
			for (int j = 1; j < verticesPerRow; j++)
			{
				// Cell j splits into the triangle (upper j, lower j-1, upper j-1) and then the
				// triangle (upper j, lower j-1, lower j). Together they cover the quad.
				triangle[0] = rows[currentOffset + j];
				triangle[1] = rows[nextOffset + j - 1];
				triangle[2] = rows[currentOffset + j - 1];
				AllocateTeltanex(surface, alpha, triangle);
				triangle[2] = rows[nextOffset + j];
				AllocateTeltanex(surface, alpha, triangle);
			}
			// The row just read becomes the upper row for the next step.
			currentRow = 1 - currentRow;
		}
	}

	/// <summary>
	/// The lattice fill for a byte strip, identical apart from the surface type.
	/// </summary>
	internal static void SaveCommand(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix transform, int alpha, int renderingIntent)
	{
		double verticesValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
		if (!(verticesValue >= 2.0) || verticesValue > int.MaxValue / 2)
		{
			return;
		}
		int verticesPerRow = (int)verticesValue;
		NetworkDesigner networkDesigner = new NetworkDesigner();
		if (!networkDesigner.ResolveNetwork(shading))
		{
			return;
		}
		FormList[] rows = new FormList[verticesPerRow * 2];
		for (int i = 0; i < rows.Length; i++)
		{
			rows[i] = new FormList();
		}
		if (!networkDesigner.FindImage(rows, 0, verticesPerRow, transform, renderingIntent))
		{
			return;
		}
		int currentRow = 0;
		while (true)
		{
			int currentOffset = currentRow * verticesPerRow;
			int nextOffset = (1 - currentRow) * verticesPerRow;
			if (!networkDesigner.FindImage(rows, nextOffset, verticesPerRow, transform, renderingIntent))
			{
				break;
			}
			FormList[] triangle = new FormList[3];
			for (int j = 1; j < verticesPerRow; j++)
			{
				triangle[0] = rows[currentOffset + j];
				triangle[1] = rows[nextOffset + j - 1];
				triangle[2] = rows[currentOffset + j - 1];
				AllocateTeltanex(surface, alpha, triangle);
				triangle[2] = rows[nextOffset + j];
				AllocateTeltanex(surface, alpha, triangle);
			}
			currentRow = 1 - currentRow;
		}
	}

	/// <summary>
	/// Triangle scan conversion for an int strip. This is the same algorithm as the whole-page
	/// version, but rows are separate arrays and the channel order is B, G, R, A within each int.
	/// </summary>
	private static void AllocateTeltanex(PdfStripRenderingSurface<int> surface, int alpha, FormList[] triangle)
	{
		double minY = triangle[0].sessionMap;
		double maxY = triangle[0].sessionMap;
		for (int i = 1; i < 3; i++)
		{
			if (minY > triangle[i].sessionMap)
			{
				minY = triangle[i].sessionMap;
			}
			if (maxY < triangle[i].sessionMap)
			{
				maxY = triangle[i].sessionMap;
			}
		}
		if (minY == maxY)
		{
			return;
		}
		int firstRow = (int)Math.Floor(minY);
		int lastRow = (int)Math.Ceiling(maxY);
		if (firstRow < 0)
		{
			firstRow = 0;
		}
		int width = surface.Width;
		int height = surface.Height;
		byte[] pixel = new byte[4]
		{
			0,
			0,
			0,
			(byte)alpha
		};
		double[] edgeX = new double[3];
		double[] edgeRed = new double[3];
		double[] edgeGreen = new double[3];
		double[] edgeBlue = new double[3];
		int redIndex = 2;
		int greenIndex = 1;
		int blueIndex = 0;
		int[][] bitmap = surface.Bitmap;
		if (lastRow >= height)
		{
			lastRow = height - 1;
		}
		for (int row = firstRow; row <= lastRow; row++)
		{
			int crossings = 0;
			for (int k = 0; k < 3; k++)
			{
				FormList start = triangle[k];
				FormList end = triangle[(k + 1) % 3];
				if (UpdateSolution(row, start.lineInstance, start.sessionMap, end.lineInstance, end.sessionMap, ref edgeX[crossings]))
				{
					edgeRed[crossings] = start.versionInitialized + (end.versionInitialized - start.versionInitialized) * (row - start.sessionMap) / (end.sessionMap - start.sessionMap);
					edgeGreen[crossings] = start.messageLength + (end.messageLength - start.messageLength) * (row - start.sessionMap) / (end.sessionMap - start.sessionMap);
					edgeBlue[crossings] = start.uriCount + (end.uriCount - start.uriCount) * (row - start.sessionMap) / (end.sessionMap - start.sessionMap);
					crossings++;
				}
			}
			if (crossings != 2)
			{
				continue;
			}
			int spanStart;
			int spanEnd;
			int leftEdge;
			int rightEdge;
			if (edgeX[0] < edgeX[1])
			{
				spanStart = (int)Math.Floor(edgeX[0]);
				spanEnd = (int)Math.Ceiling(edgeX[1]);
				leftEdge = 0;
				rightEdge = 1;
			}
			else
			{
				spanStart = (int)Math.Floor(edgeX[1]);
				spanEnd = (int)Math.Ceiling(edgeX[0]);
				leftEdge = 1;
				rightEdge = 0;
			}
			int fromX = spanStart;
			int toX = spanEnd;
			if (fromX < 0)
			{
				fromX = 0;
			}
			if (toX > width)
			{
				toX = width;
			}
			double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (double)(spanEnd - spanStart);
			double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (double)(spanEnd - spanStart);
			double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (double)(spanEnd - spanStart);
			double red = edgeRed[leftEdge] + (double)(fromX - spanStart) * redStep;
			double green = edgeGreen[leftEdge] + (double)(fromX - spanStart) * greenStep;
			double blue = edgeBlue[leftEdge] + (double)(fromX - spanStart) * blueStep;
			for (int column = fromX; column < toX; column++)
			{
				red += redStep;
				green += greenStep;
				blue += blueStep;
				pixel[redIndex] = (byte)(red * 255.0 + 0.5);
				pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
				pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
				Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
			}
		}
	}

	/// <summary>
	/// Triangle scan conversion for a byte strip, with channel order R, G, B, A.
	/// </summary>
	private static void AllocateTeltanex(PdfStripRenderingSurface<byte> surface, int alpha, FormList[] triangle)
	{
		double minY = triangle[0].sessionMap;
		double maxY = triangle[0].sessionMap;
		for (int i = 1; i < 3; i++)
		{
			if (minY > triangle[i].sessionMap)
			{
				minY = triangle[i].sessionMap;
			}
			if (maxY < triangle[i].sessionMap)
			{
				maxY = triangle[i].sessionMap;
			}
		}
		if (minY == maxY)
		{
			return;
		}
		int firstRow = (int)Math.Floor(minY);
		int lastRow = (int)Math.Ceiling(maxY);
		if (firstRow < 0)
		{
			firstRow = 0;
		}
		int width = surface.Width;
		int height = surface.Height;
		byte[] pixel = new byte[4]
		{
			0,
			0,
			0,
			(byte)alpha
		};
		double[] edgeX = new double[3];
		double[] edgeRed = new double[3];
		double[] edgeGreen = new double[3];
		double[] edgeBlue = new double[3];
		int redIndex = 0;
		int greenIndex = 1;
		int blueIndex = 2;
		byte[][] bitmap = surface.Bitmap;
		if (lastRow >= height)
		{
			lastRow = height - 1;
		}
		for (int row = firstRow; row <= lastRow; row++)
		{
			int crossings = 0;
			for (int k = 0; k < 3; k++)
			{
				FormList start = triangle[k];
				FormList end = triangle[(k + 1) % 3];
				if (UpdateSolution(row, start.lineInstance, start.sessionMap, end.lineInstance, end.sessionMap, ref edgeX[crossings]))
				{
					edgeRed[crossings] = start.versionInitialized + (end.versionInitialized - start.versionInitialized) * (row - start.sessionMap) / (end.sessionMap - start.sessionMap);
					edgeGreen[crossings] = start.messageLength + (end.messageLength - start.messageLength) * (row - start.sessionMap) / (end.sessionMap - start.sessionMap);
					edgeBlue[crossings] = start.uriCount + (end.uriCount - start.uriCount) * (row - start.sessionMap) / (end.sessionMap - start.sessionMap);
					crossings++;
				}
			}
			if (crossings != 2)
			{
				continue;
			}
			int spanStart;
			int spanEnd;
			int leftEdge;
			int rightEdge;
			if (edgeX[0] < edgeX[1])
			{
				spanStart = (int)Math.Floor(edgeX[0]);
				spanEnd = (int)Math.Ceiling(edgeX[1]);
				leftEdge = 0;
				rightEdge = 1;
			}
			else
			{
				spanStart = (int)Math.Floor(edgeX[1]);
				spanEnd = (int)Math.Ceiling(edgeX[0]);
				leftEdge = 1;
				rightEdge = 0;
			}
			int fromX = spanStart;
			int toX = spanEnd;
			if (fromX < 0)
			{
				fromX = 0;
			}
			if (toX > width)
			{
				toX = width;
			}
			double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (double)(spanEnd - spanStart);
			double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (double)(spanEnd - spanStart);
			double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (double)(spanEnd - spanStart);
			double red = edgeRed[leftEdge] + (double)(fromX - spanStart) * redStep;
			double green = edgeGreen[leftEdge] + (double)(fromX - spanStart) * greenStep;
			double blue = edgeBlue[leftEdge] + (double)(fromX - spanStart) * blueStep;
			for (int column = fromX; column < toX; column++)
			{
				red += redStep;
				green += greenStep;
				blue += blueStep;
				pixel[redIndex] = (byte)(red * 255.0 + 0.5);
				pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
				pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
				Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
			}
		}
	}

	/// <summary>
	/// Function-based shading onto a whole page. The layout is chosen by the surface type, with
	/// rows stored one after another at width pixels each. Surfaces of any other type are left
	/// unchanged.
	/// </summary>
	internal static void LoadBitmap(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
	{
		PdfMatrix pixelToShading = SaveOptions(shading, transform);
		if (pixelToShading != null && (shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1)) is PdfCosArray { Length: >=4 } domain)
		{
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;
			double[] point = new double[2];
			byte[] rgba = new byte[4]
			{
				0,
				0,
				0,
				(byte)alpha
			};
			if (surface is PdfIntRenderingSurface intSurface)
			{
				int[] bitmap = intSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						pixelToShading.TransformPoint(ref x, ref y);
						if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
						{
							point[0] = x;
							point[1] = y;
							double[] components = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, renderingIntent);
							// The flat index is row * width + column.
							bitmap[row * width + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
						}
					}
				}
			}
			else if (surface is PdfByteRenderingSurface byteSurface)
			{
				byte[] bitmap = byteSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						pixelToShading.TransformPoint(ref x, ref y);
						if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
						{
							point[0] = x;
							point[1] = y;
							double[] components = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(components, 0, rgba, 0, renderingIntent);
							Buffer.BlockCopy(rgba, 0, bitmap, (row * width + column) * 4, 4);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Axial shading onto a whole page. Channel slots are set by the surface type: int pixels put
	/// blue first in memory, byte pixels put red first.
	/// </summary>
	internal static void CleanControl(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
	{
		if (shading.CosShading[PdfNames.Coords] is PdfCosArray { Length: >=4 } coords)
		{
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double domainStart = 0.0;
			double domainEnd = 1.0;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray { Length: >=2 } domain)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverseTransform = new PdfMatrix(transform);
			inverseTransform.Invert();
			Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
			if (surface is PdfIntRenderingSurface intSurface)
			{
				bitmap = intSurface.Bitmap;
				alphaIndex = 3;
				redIndex = 2;
				greenIndex = 1;
				blueIndex = 0;
			}
			else if (surface is PdfByteRenderingSurface byteSurface)
			{
				redIndex = 0;
				greenIndex = 1;
				blueIndex = 2;
				alphaIndex = 3;
				bitmap = byteSurface.Bitmap;
			}
			// Only int and byte surfaces are supported. Any other type returns before the colour
			// table is built.
			if (bitmap == null)
			{
				return;
			}
			double[] parameter = new double[1];
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < 256; i++)
			{
				parameter[0] = (domainEnd - domainStart) * (double)i / 256.0 + domainStart;
				double[] components = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverseTransform.TransformPoint(ref x, ref y);
					int index = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255.0);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					else if (index >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					// The byte offset into the flat bitmap is (row * width + column) * 4. For
					// example, pixel (2,1) on a width of 10 starts at byte 48.
					Buffer.BlockCopy(colorTable, index * 4, bitmap, (row * width + column) * 4, 4);
				}
			}
		}
	}

	/// <summary>
	/// Radial shading onto a whole page, solving the same per-pixel quadratic as the strip
	/// versions.
	/// </summary>
	internal static void BuildTemplate(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
	{
		if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 6)
		{
			return;
		}
		double x0 = coords.GetElementAsNumber(0);
		double y0 = coords.GetElementAsNumber(1);
		double r0 = coords.GetElementAsNumber(2);
		double x1 = coords.GetElementAsNumber(3);
		double y1 = coords.GetElementAsNumber(4);
		double r1 = coords.GetElementAsNumber(5);
		double domainStart = 0.0;
		double domainEnd = 1.0;
		if (shading.CosShading[PdfNames.Domain] is PdfCosArray { Length: >=2 } domain)
		{
			domainStart = domain.GetElementAsNumber(0);
			domainEnd = domain.GetElementAsNumber(1);
		}
		double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
		int width = surface.Width;
		int height = surface.Height;
		PdfMatrix inverseTransform = new PdfMatrix(transform);
		inverseTransform.Invert();
		bool startCircleContainsEnd = false;
		if (r0 > r1)
		{
			double centerDistance = Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1));
			double radiusDifference = r0 - r1;
			if ((int)centerDistance < radiusDifference)
			{
				startCircleContainsEnd = true;
			}
		}
		Array bitmap = null;
		int redIndex = 0;
		int greenIndex = 0;
		int blueIndex = 0;
		int alphaIndex = 0;
		if (surface is PdfIntRenderingSurface intSurface)
		{
			bitmap = intSurface.Bitmap;
			alphaIndex = 3;
			redIndex = 2;
			greenIndex = 1;
			blueIndex = 0;
		}
		else if (surface is PdfByteRenderingSurface byteSurface)
		{
			redIndex = 0;
			greenIndex = 1;
			blueIndex = 2;
			alphaIndex = 3;
			bitmap = byteSurface.Bitmap;
		}
		// Only int and byte surfaces are drawn; other surface types leave the page as it was.
		if (bitmap != null)
		{
			double[] parameter = new double[1];
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];
			for (int i = 0; i < 256; i++)
			{
				parameter[0] = (domainEnd - domainStart) * (double)i / 256.0 + domainStart;
				double[] components = shading.CalculateColor(parameter);
				shading.ColorSpace.ConvertToRgb(components, 0, rgb, 0, renderingIntent);
				colorTable[4 * i + alphaIndex] = (byte)alpha;
				colorTable[4 * i + redIndex] = rgb[0];
				colorTable[4 * i + greenIndex] = rgb[1];
				colorTable[4 * i + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverseTransform.TransformPoint(ref x, ref y);
					double quadraticB = -2.0 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double quadraticC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
					if (quadraticA == 0.0)
					{
						t = (0.0 - quadraticC) / quadraticB;
					}
					else
					{
						double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
						if (discriminant < 0.0)
						{
							continue;
						}
						double sqrtDiscriminant = Math.Sqrt(discriminant);
						double lowRoot;
						double highRoot;
						if (quadraticA > 0.0)
						{
							lowRoot = (0.0 - quadraticB - sqrtDiscriminant) / (2.0 * quadraticA);
							highRoot = (0.0 - quadraticB + sqrtDiscriminant) / (2.0 * quadraticA);
						}
						else
						{
							highRoot = (0.0 - quadraticB - sqrtDiscriminant) / (2.0 * quadraticA);
							lowRoot = (0.0 - quadraticB + sqrtDiscriminant) / (2.0 * quadraticA);
						}
						if (startCircleContainsEnd)
						{
							if (lowRoot >= 0.0 || shading.Extend[0])
							{
								t = lowRoot;
							}
							else
							{
								t = highRoot;
							}
						}
						else if (highRoot <= 1.0 || shading.Extend[1])
						{
							t = highRoot;
						}
						else
						{
							t = lowRoot;
						}
						if (r0 + t * (r1 - r0) < 0.0)
						{
							continue;
						}
					}
					int index = (int)(t * 255.0);
					if (index < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						index = 0;
					}
					if (index >= 256)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						index = 255;
					}
					Buffer.BlockCopy(colorTable, index * 4, bitmap, (row * width + column) * 4, 4);
				}
			}
		}
	}

	/// <summary>
	/// Free-form triangle mesh onto a whole page, reading vertices and joining them to the kept
	/// triangle in the same way as the strip versions.
	/// </summary>
	internal static void TestFile(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
	{
		NetworkDesigner networkDesigner = new NetworkDesigner();
		if (!networkDesigner.ResolveNetwork(shading))
		{
			return;
		}
		FormList[] triangle = new FormList[3]
		{
			new FormList(),
			new FormList(),
			new FormList()
		};
		while (!networkDesigner.FormatClient)
		{
			FormList vertex = new FormList();
			switch (networkDesigner.ReplaceDevice(vertex, transform, renderingIntent))
			{
			case 0:
				triangle[0] = vertex;
				for (int i = 1; i < 3; i++)
				{
					networkDesigner.ReplaceDevice(triangle[i], transform, renderingIntent);
				}
				break;
			case 1:
				triangle[0] = triangle[1];
				triangle[1] = triangle[2];
				triangle[2] = vertex;
				break;
			default:
				triangle[1] = triangle[2];
				triangle[2] = vertex;
				break;
			}
			AllocateTeltanex(surface, alpha, triangle);
		}
	}

	/// <summary>
	/// Lattice mesh onto a whole page, with the same rules as the strip versions.
	/// </summary>
	internal static void SaveCommand(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix transform, int alpha, int renderingIntent)
	{
		double verticesValue = shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
		if (!(verticesValue >= 2.0) || verticesValue > int.MaxValue / 2)
		{
			return;
		}
		int verticesPerRow = (int)verticesValue;
		NetworkDesigner networkDesigner = new NetworkDesigner();
		if (!networkDesigner.ResolveNetwork(shading))
		{
			return;
		}
		FormList[] rows = new FormList[verticesPerRow * 2];
		for (int i = 0; i < rows.Length; i++)
		{
			rows[i] = new FormList();
		}
		if (!networkDesigner.FindImage(rows, 0, verticesPerRow, transform, renderingIntent))
		{
			return;
		}
		int currentRow = 0;
		while (true)
		{
			int currentOffset = currentRow * verticesPerRow;
			int nextOffset = (1 - currentRow) * verticesPerRow;
			if (!networkDesigner.FindImage(rows, nextOffset, verticesPerRow, transform, renderingIntent))
			{
				break;
			}
			FormList[] triangle = new FormList[3];
			for (int j = 1; j < verticesPerRow; j++)
			{
				triangle[0] = rows[currentOffset + j];
				triangle[1] = rows[nextOffset + j - 1];
				triangle[2] = rows[currentOffset + j - 1];
				AllocateTeltanex(surface, alpha, triangle);
				triangle[2] = rows[nextOffset + j];
				AllocateTeltanex(surface, alpha, triangle);
			}
			currentRow = 1 - currentRow;
		}
	}

	/// <summary>
	/// Scan-converts one triangle into a whole-page int or byte bitmap. Colour is interpolated
	/// linearly along each edge and then across each row. The vertex field sessionMap is used as
	/// the row coordinate and lineInstance as the column. versionInitialized, messageLength and
	/// uriCount are red, green and blue, each expected in 0..1 because they are scaled by 255.
	/// </summary>
	private static void AllocateTeltanex(PdfRenderingSurface surface, int alpha, FormList[] triangle)
	{
		// Finds the vertical extent of the triangle so only the rows it can touch are visited.
		double minY = triangle[0].sessionMap;
		double maxY = triangle[0].sessionMap;
		for (int i = 1; i < 3; i++)
		{
			if (minY > triangle[i].sessionMap)
			{
				minY = triangle[i].sessionMap;
			}
			if (maxY < triangle[i].sessionMap)
			{
				maxY = triangle[i].sessionMap;
			}
		}
		// A triangle whose vertices share one row has no height. UpdateSolution would reject every
		// edge, so the triangle is skipped before any work.
		if (minY == maxY)
		{
			return;
		}
		int firstRow = (int)Math.Floor(minY);
		int lastRow = (int)Math.Ceiling(maxY);
		if (firstRow < 0)
		{
			firstRow = 0;
		}
		int width = surface.Width;
		int height = surface.Height;
		byte[] pixel = new byte[4];
		double[] edgeX = new double[3];
		double[] edgeRed = new double[3];
		double[] edgeGreen = new double[3];
		double[] edgeBlue = new double[3];
		Array bitmap = null;
		int redIndex = 0;
		int greenIndex = 0;
		int blueIndex = 0;
		int alphaIndex = 0;
		if (surface is PdfIntRenderingSurface intSurface)
		{
			bitmap = intSurface.Bitmap;
			alphaIndex = 3;
			redIndex = 2;
			greenIndex = 1;
			blueIndex = 0;
		}
		else if (surface is PdfByteRenderingSurface byteSurface)
		{
			redIndex = 0;
			greenIndex = 1;
			blueIndex = 2;
			alphaIndex = 3;
			bitmap = byteSurface.Bitmap;
		}
		// Alpha is written once, at the layout's alpha slot. Later writes only change the colour
		// slots, so the same byte buffer is reused for every pixel.
		pixel[alphaIndex] = (byte)alpha;
		// Clamps to the last valid row so bitmap indexing stays in range. A triangle that lies
		// entirely below the surface yields an empty loop.
		if (lastRow >= height)
		{
			lastRow = height - 1;
		}
		for (int row = firstRow; row <= lastRow; row++)
		{
			int crossings = 0;
			for (int k = 0; k < 3; k++)
			{
				FormList start = triangle[k];
				FormList end = triangle[(k + 1) % 3];
				// Each edge is tested against the row. A row through a vertex can hit two edges at
				// that vertex, and edgeX has three slots so a third hit still has somewhere to go.
				if (UpdateSolution(row, start.lineInstance, start.sessionMap, end.lineInstance, end.sessionMap, ref edgeX[crossings]))
				{
					// Colour is interpolated along the edge by the same row fraction used for x.
					// For example, an edge from row 10 (red 0) to row 20 (red 1) gives red 0.3 at
					// row 13.
					edgeRed[crossings] = start.versionInitialized + (end.versionInitialized - start.versionInitialized) * (row - start.sessionMap) / (end.sessionMap - start.sessionMap);
					edgeGreen[crossings] = start.messageLength + (end.messageLength - start.messageLength) * (row - start.sessionMap) / (end.sessionMap - start.sessionMap);
					edgeBlue[crossings] = start.uriCount + (end.uriCount - start.uriCount) * (row - start.sessionMap) / (end.sessionMap - start.sessionMap);
					crossings++;
				}
			}
			// Only rows crossing exactly two edges form a span. Rows hitting a vertex so that
			// three edges count are skipped rather than guessed at.
			if (crossings != 2)
			{
				continue;
			}
			int spanStart;
			int spanEnd;
			int leftEdge;
			int rightEdge;
			// The two crossings may come in either order, so the span is normalised left to right.
			// leftEdge and rightEdge remember which colour belongs to which end.
			if (edgeX[0] < edgeX[1])
			{
				// Floor and ceiling widen the span to whole pixels so adjacent triangles leave no
				// gap between them.
				spanStart = (int)Math.Floor(edgeX[0]);
				spanEnd = (int)Math.Ceiling(edgeX[1]);
				leftEdge = 0;
				rightEdge = 1;
			}
			else
			{
				spanStart = (int)Math.Floor(edgeX[1]);
				spanEnd = (int)Math.Ceiling(edgeX[0]);
				leftEdge = 1;
				rightEdge = 0;
			}
			int fromX = spanStart;
			int toX = spanEnd;
			if (fromX < 0)
			{
				fromX = 0;
			}
			if (toX > width)
			{
				toX = width;
			}
			// The colour step per pixel is computed over the unclipped span. Clipping fromX and
			// toX then does not stretch the gradient.
			double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (double)(spanEnd - spanStart);
			double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (double)(spanEnd - spanStart);
			double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (double)(spanEnd - spanStart);
			// When the span starts left of the surface, colour is advanced by the number of
			// clipped pixels. The first visible pixel then gets the colour it would have had
			// unclipped.
			double red = edgeRed[leftEdge] + (double)(fromX - spanStart) * redStep;
			double green = edgeGreen[leftEdge] + (double)(fromX - spanStart) * greenStep;
			double blue = edgeBlue[leftEdge] + (double)(fromX - spanStart) * blueStep;
			for (int column = fromX; column < toX; column++)
			{
				red += redStep;
				green += greenStep;
				blue += blueStep;
				// Adding 0.5 before the byte cast rounds to nearest; for example, 0.5 becomes 128.
				pixel[redIndex] = (byte)(red * 255.0 + 0.5);
				pixel[greenIndex] = (byte)(green * 255.0 + 0.5);
				pixel[blueIndex] = (byte)(blue * 255.0 + 0.5);
				// Both layouts are addressed in bytes, four per pixel. For the int bitmap this
				// writes one int per pixel, with blue in the lowest byte and alpha in the highest.
				Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) * 4, 4);
			}
		}
	}
}
