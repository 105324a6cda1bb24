using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class DeploymentCollection
	{
		/// <summary>
		/// Number of entries in the colour lookup table built by the axial and radial routines;
		/// each entry is 4 bytes, so a table is 1024 bytes. Pixel parameters are scaled by 255 and
		/// clamped to 0..255 to index it.
		/// </summary>
		internal const int pathCollection = 256;

		public DeploymentCollection()
		{
		}

		/// <summary>
		/// Builds the matrix that takes a device pixel back into the shading's own coordinate space
		/// by inverting the device matrix and combining it with the inverse of the shading
		/// dictionary's Matrix entry. When Matrix is missing or not an array, the
		/// default-constructed PdfMatrix is inverted instead. Only the function-based routines use
		/// this; the axial and radial routines invert the device matrix alone.
		/// </summary>
		private static PdfMatrix GetPixelToShadingMatrix(GraphicShading shading, PdfMatrix matrix)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			// The Matrix entry's six numbers are passed in order to the PdfMatrix constructor.
			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;

			if (matrixArray != null)
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));

			PdfMatrix result = new PdfMatrix(matrix);
			result.Invert();

			PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();

			// The combined matrix is what DisableProject applies to each pixel's integer
			// coordinates to get the two function inputs.
			result.Multiply(inverseShadingMatrix, true);

			return result;
		}

		/// <summary>
		/// Finds where the edge from (x0,y0) to (x1,y1) crosses scan line scanY, writes that x into
		/// intersectionX and returns true, or returns false when the edge does not cross. The y
		/// range is half-open, [lower y, upper y), so a vertex shared by two edges is counted by
		/// only one of them. Horizontal edges never count. Example: edge (0,0)-(10,10) at scanY 5
		/// gives x 5; at scanY 10 it returns false.
		/// </summary>
		private static bool IntersectEdge(int scanY, double x0, double y0, double x1, double y1, ref double intersectionX)
		{
			if (y0 == y1)
				return false;

			// Both orientations use the same half-open rule, so an edge counts the same whichever
			// order its vertices are listed in.
			if (y0 < y1)
			{
				if (scanY < y0 || scanY >= y1)
					return false;
			}
			else if (scanY < y1 || scanY >= y0)
				return false;

			// Linear interpolation along the edge; y1 - y0 is non-zero here because horizontal
			// edges returned earlier.
			intersectionX = x0 + (x1 - x0) * (scanY - y0) / (y1 - y0);

			return true;
		}

		/// <summary>
		/// Paints a function-based shading into a strip surface whose rows are int arrays. Each
		/// pixel (j, i) is mapped into shading space, and if it lies inside Domain its colour comes
		/// straight from the shading function. No lookup table is used because the function takes
		/// two inputs, so each covered pixel costs one CalculateColor and one ConvertToRgb call.
		/// </summary>
		internal static void DisableProject(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix inverseMatrix = GetPixelToShadingMatrix(shading, matrix);
			if (inverseMatrix == null)
				return;

			// Domain defaults to the unit square [0 1 0 1] when absent or not an array; a Domain
			// with fewer than four numbers stops the whole shading.
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
				return;

			double domainXMin = domain.GetElementAsNumber(0);
			double domainXMax = domain.GetElementAsNumber(1);
			double domainYMin = domain.GetElementAsNumber(2);
			double domainYMax = domain.GetElementAsNumber(3);
			int bitmapWidth = surface.Width;
			int bitmapHeight = surface.Height;
			double[] shadingInput = new double[2];
			// Four slots so the byte-surface overloads can copy R, G, B and alpha in one block;
			// the int packing below reads only the first three.
			byte[] componentValue = new byte[4];

			// Alpha is set once before the loop and stays in slot 3 as long as ConvertToRgb writes
			// only the first three slots at offset 0.
			componentValue[3] = (byte)alpha;

			int[][] bitmap = surface.Bitmap;
			for (int i = 0; i < bitmapHeight; i++)
			{
				for (int j = 0; j < bitmapWidth; j++)
				{
					// Pixels are sampled at their integer coordinates (j, i), with no half-pixel
					// offset.
					double x = j;
					double y = i;

					inverseMatrix.TransformPoint(ref x, ref y);

					// The negated comparisons make the bounds inclusive, so a point exactly on the
					// Domain edge is painted; pixels outside keep whatever they held before.
					if (!(x < domainXMin) && !(x > domainXMax) && !(y < domainYMin) && !(y > domainYMax))
					{
						shadingInput[0] = x;
						shadingInput[1] = y;

						double[] color = shading.CalculateColor(shadingInput);

						shading.ColorSpace.ConvertToRgb(color, 0, componentValue, 0, renderingIntent);

						// Packs alpha<<24 | R<<16 | G<<8 | B. Example: alpha 255 with RGB (16, 32,
						// 64) gives 0xFF102040 when read as unsigned.
						bitmap[i][j] = (alpha << 24) + (((int)componentValue[0]) << 16) + (((int)componentValue[1]) << 8) + componentValue[2];
					}
				}
			}
		}

		/// <summary>
		/// Same per-pixel evaluation as the int-strip overload, but each row is a byte array with
		/// four bytes per pixel in R, G, B, A order.
		/// </summary>
		internal static void DisableProject(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix inverseMatrix = GetPixelToShadingMatrix(shading, matrix);
			if (inverseMatrix == null)
				return;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
				return;

			double domainXMin = domain.GetElementAsNumber(0);
			double domainXMax = domain.GetElementAsNumber(1);
			double domainYMin = domain.GetElementAsNumber(2);
			double domainYMax = domain.GetElementAsNumber(3);
			int bitmapWidth = surface.Width;
			int bitmapHeight = surface.Height;
			double[] shadingInput = new double[2];
			byte[] componentValue = new byte[4];

			// Slot 3 of componentValue is the alpha byte copied with every pixel below.
			componentValue[3] = (byte)alpha;

			byte[][] bitmap = surface.Bitmap;
			for (int i = 0; i < bitmapHeight; i++)
			{
				for (int j = 0; j < bitmapWidth; j++)
				{
					double x = j;
					double y = i;

					inverseMatrix.TransformPoint(ref x, ref y);

					if (!(x < domainXMin) && !(x > domainXMax) && !(y < domainYMin) && !(y > domainYMax))
					{
						shadingInput[0] = x;
						shadingInput[1] = y;

						double[] color = shading.CalculateColor(shadingInput);

						shading.ColorSpace.ConvertToRgb(color, 0, componentValue, 0, renderingIntent);

						// Copies all four bytes of componentValue (RGB plus the alpha in slot 3)
						// to byte offset j*4 of row i.
						Buffer.BlockCopy(componentValue, 0, bitmap[i], j * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Paints an axial shading into int rows. Coords gives a start point (x0,y0) and an end
		/// point (x1,y1). Every pixel is projected onto that axis to get t, where 0 is the start
		/// and 1 the end, and t picks one of 256 precomputed colours. Extend[0] and Extend[1]
		/// decide whether pixels before the start or past the end take the first or last colour or
		/// are left untouched.
		/// </summary>
		internal static void CopyTemplate(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// With fewer than four coordinates no axis can be built, so nothing is painted.
			if (coords == null || coords.Length < 4)
				return;

			double startX = coords.GetElementAsNumber(0);
			double startY = coords.GetElementAsNumber(1);
			double endX = coords.GetElementAsNumber(2);
			double endY = coords.GetElementAsNumber(3);
			// Domain maps t 0..1 onto the function's input range; it defaults to [0 1] and is read
			// only when it is an array with at least two numbers.
			double domainMin = 0.0;
			double domainMax = 1.0;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainMin = domain.GetElementAsNumber(0);
				domainMax = domain.GetElementAsNumber(1);
			}

			int bitmapWidth = surface.Width;
			int bitmapHeight = surface.Height;
			double dx = endX - startX;
			double dy = endY - startY;
			// Squared axis length; dividing the dot product by it yields t directly, without a
			// square root.
			double denom = dx * dx + dy * dy;

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			// Four bytes per table entry, laid out like one target pixel so that a whole entry can
			// be block-copied.
			int tableSize = DeploymentCollection.pathCollection * 4;
			// B, G, R, A byte order: on little-endian hardware these four bytes read back as the
			// int alpha<<24 | R<<16 | G<<8 | B, the same packing DisableProject writes.
			int indexA = 3;
			int indexR = 2;
			int indexG = 1;
			int indexB = 0;
			double[] shadingInput = new double[1];
			byte[] colorTable = new byte[tableSize];
			byte[] componentValue = new byte[3];

			for (int k = 0; k < DeploymentCollection.pathCollection; k++)
			{
				// Entry k samples the function at domainMin + (domainMax - domainMin) * k / 256,
				// so the last entry sits at 255/256 of the range, not at its end. With Domain [0
				// 1], k 128 samples 0.5.
				shadingInput[0] = (domainMax - domainMin) * k / 256.0 + domainMin;

				double[] color = shading.CalculateColor(shadingInput);

				shading.ColorSpace.ConvertToRgb(color, 0, componentValue, 0, renderingIntent);

				// Every entry carries the same alpha; only the colour bytes vary.
				colorTable[4 * k + indexA] = (byte)alpha;
				colorTable[4 * k + indexR] = componentValue[0];
				colorTable[4 * k + indexG] = componentValue[1];
				colorTable[4 * k + indexB] = componentValue[2];
			}

			int[][] bitmap = surface.Bitmap;

			for (int i = 0; i < bitmapHeight; i++)
			{
				for (int j = 0; j < bitmapWidth; j++)
				{
					double x = j;
					double y = i;

					inverseMatrix.TransformPoint(ref x, ref y);

					// t = ((p - start) · (end - start)) / |end - start|², scaled to 0..255 and
					// truncated toward zero. Example: start (0,0), end (100,0), pixel mapped to
					// (50,10): t = 5000/10000 = 0.5, index (int)127.5 = 127. Because the cast
					// truncates, a t just below 0 (above -1/255) still gives index 0.
					int colorIndex = (int)(((x - startX) * dx + (y - startY) * dy) / denom * 255.0);

					// Before the start: Extend[0] clamps to the first entry; otherwise the pixel
					// is skipped and keeps its previous value.
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
							continue;

						colorIndex = 0;
					}
					else if (colorIndex >= DeploymentCollection.pathCollection)
					{
						// Past the end: Extend[1] clamps to entry 255; otherwise the pixel is
						// skipped.
						if (!shading.Extend[1])
							continue;

						colorIndex = 255;
					}

					// BlockCopy offsets count bytes, so pixel j starts at byte j*4 of the int row,
					// and one call writes the whole entry.
					Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Byte-row version of the axial routine: the same projection and Extend handling, but
		/// table entries are stored R, G, B, A to match byte pixels.
		/// </summary>
		internal static void CopyTemplate(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;

			double startX = coords.GetElementAsNumber(0);
			double startY = coords.GetElementAsNumber(1);
			double endX = coords.GetElementAsNumber(2);
			double endY = coords.GetElementAsNumber(3);
			double domainMin = 0.0;
			double domainMax = 1.0;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainMin = domain.GetElementAsNumber(0);
					domainMax = domain.GetElementAsNumber(1);
				}
			}

			int bitmapWidth = surface.Width;
			int bitmapHeight = surface.Height;
			double dx = endX - startX;
			double dy = endY - startY;
			double denom = dx * dx + dy * dy;

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			int tableSize = DeploymentCollection.pathCollection * 4;
			// R, G, B, A order matches the four bytes per pixel of a byte row.
			int indexR = 0;
			int indexG = 1;
			int indexB = 2;
			int indexA = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] shadingInput = new double[1];
			byte[] colorTable = new byte[tableSize];
			byte[] componentValue = new byte[3];

			for (int k = 0; k < DeploymentCollection.pathCollection; k++)
			{
				// Same sampling as the int version: entry k is at k/256 of the Domain range.
				shadingInput[0] = (domainMax - domainMin) * k / 256.0 + domainMin;

				double[] color = shading.CalculateColor(shadingInput);

				shading.ColorSpace.ConvertToRgb(color, 0, componentValue, 0, renderingIntent);

				colorTable[4 * k + indexA] = (byte)alpha;
				colorTable[4 * k + indexR] = componentValue[0];
				colorTable[4 * k + indexG] = componentValue[1];
				colorTable[4 * k + indexB] = componentValue[2];
			}

			for (int i = 0; i < bitmapHeight; i++)
			{
				for (int j = 0; j < bitmapWidth; j++)
				{
					double x = j;
					double y = i;

					inverseMatrix.TransformPoint(ref x, ref y);

					// Same projection as the int version: the dot product with the axis divided by
					// its squared length, scaled by 255.
					int colorIndex = (int)(((x - startX) * dx + (y - startY) * dy) / denom * 255.0);

					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
							continue;

						colorIndex = 0;
					}
					else if (colorIndex >= DeploymentCollection.pathCollection)
					{
						if (!shading.Extend[1])
							continue;

						colorIndex = 255;
					}

					// Each entry lands at byte offset j*4, where pixel j starts in a byte row.
					Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a radial shading into int rows. Coords holds two circles, (x0,y0,r0) and
		/// (x1,y1,r1), and the shading is the family of circles whose centre and radius move
		/// linearly with t. Each pixel gets a t whose circle passes through it, chosen by the root
		/// rules below, Extend and a non-negative radius. That t indexes a 256-entry table like the
		/// axial one.
		/// </summary>
		internal static void BuildXmlFile(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;

			double radius0X = coords.GetElementAsNumber(0);
			double radius0Y = coords.GetElementAsNumber(1);
			double radius0 = coords.GetElementAsNumber(2);
			double radius1X = coords.GetElementAsNumber(3);
			double radius1Y = coords.GetElementAsNumber(4);
			double radius1 = coords.GetElementAsNumber(5);
			double domainMin = 0.0;
			double domainMax = 1.0;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainMin = domain.GetElementAsNumber(0);
					domainMax = domain.GetElementAsNumber(1);
				}
			}

			// Quadratic coefficient a = |c1 - c0|² - (r1 - r0)² of a·t² + b·t + c = 0, the
			// equation that requires |p - c(t)| = r(t). It depends only on the two circles, so it
			// is computed once; zero makes the equation linear for every pixel.
			double denom = (radius0X - radius1X) * (radius0X - radius1X) + (radius0Y - radius1Y) * (radius0Y - radius1Y) - (radius0 - radius1) * (radius0 - radius1);
			int bitmapWidth = surface.Width;
			int bitmapHeight = surface.Height;

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			// True when the end circle lies wholly inside the start circle: r0 > r1 and the
			// distance between centres is less than r0 - r1. Example: c0 (0,0) with r0 10 and c1
			// (2,0) with r1 5 give distance 2 < 5, so it is true. In that case the root choice
			// below favours the smaller t.
			bool startContainsEnd = false;
			if (radius0 > radius1)
			{
				double centerDx = radius0X - radius1X;
				double centerDy = radius0Y - radius1Y;

				if (Math.Sqrt(centerDx * centerDx + centerDy * centerDy) < radius0 - radius1)
					startContainsEnd = true;
			}

			// B, G, R, A order for int rows, as in the axial int routine.
			int indexR = 2;
			int indexG = 1;
			int indexB = 0;
			int indexA = 3;
			int[][] bitmap = surface.Bitmap;
			double[] shadingInput = new double[1];
			int tableSize = DeploymentCollection.pathCollection * 4;
			byte[] colorTable = new byte[tableSize];
			byte[] componentValue = new byte[3];

			for (int k = 0; k < DeploymentCollection.pathCollection; k++)
			{
				// Same table sampling as the axial routines: entry k at k/256 of the Domain range.
				shadingInput[0] = (domainMax - domainMin) * k / 256.0 + domainMin;

				double[] color = shading.CalculateColor(shadingInput);

				shading.ColorSpace.ConvertToRgb(color, 0, componentValue, 0, renderingIntent);

				colorTable[4 * k + indexA] = (byte)alpha;
				colorTable[4 * k + indexR] = componentValue[0];
				colorTable[4 * k + indexG] = componentValue[1];
				colorTable[4 * k + indexB] = componentValue[2];
			}

			for (int i = 0; i < bitmapHeight; i++)
			{
				for (int j = 0; j < bitmapWidth; j++)
				{
					double x = j;
					double y = i;

					inverseMatrix.TransformPoint(ref x, ref y);

					// b = -2[(p - c0)·(c1 - c0) + r0(r1 - r0)] here, and c = |p - c0|² - r0² on
					// the next line; these are the per-pixel terms of the quadratic.
					double linearTerm = -2.0 * ((x - radius0X) * (radius1X - radius0X) + (y - radius0Y) * (radius1Y - radius0Y) + radius0 * (radius1 - radius0));
					double constantTerm = (x - radius0X) * (x - radius0X) + (y - radius0Y) * (y - radius0Y) - radius0 * radius0;
					double t;

					// With a = 0 the equation is linear and its single solution t = -c/b is used;
					// the radius check further down is not applied on this path.
					if (denom == 0.0)
					{
						t = -constantTerm / linearTerm;
					}
					else
					{
						double discriminant = linearTerm * linearTerm - 4.0 * denom * constantTerm;

						// A negative discriminant means no circle of the family passes through the
						// pixel, so it is left untouched.
						if (discriminant < 0.0)
							continue;

						double sqrtDiscriminant = Math.Sqrt(discriminant);

						double t0;
						double t1;
						// The order of the roots depends on the sign of a; swapping them when a <
						// 0 keeps t1 the larger root and t0 the smaller in both branches.
						if (denom > 0.0)
						{
							t0 = (-linearTerm - sqrtDiscriminant) / (2.0 * denom);
							t1 = (-linearTerm + sqrtDiscriminant) / (2.0 * denom);
						}
						else
						{
							t1 = (-linearTerm - sqrtDiscriminant) / (2.0 * denom);
							t0 = (-linearTerm + sqrtDiscriminant) / (2.0 * denom);
						}

						// The larger root t1 is preferred when it is at most 1 or the end is
						// extended, otherwise t0 is used; if the end circle sits inside the start
						// circle, t0 is kept when it is non-negative or the start is extended,
						// otherwise t1. Example: concentric circles at (0,0) with r0 0 and r1 100,
						// pixel at (50,0): a = -10000, b = 0, c = 2500, discriminant 1e8, t1 =
						// 0.5, t0 = -0.5, so t = 0.5 and the index is 127.
						if (startContainsEnd)
						{
							if (t0 >= 0.0 || shading.Extend[0])
								t = t0;
							else
								t = t1;
						}
						else if (t1 <= 1.0 || shading.Extend[1])
							t = t1;
						else
							t = t0;

						// A root whose circle would have a negative radius is not a drawable
						// circle, so the pixel is skipped.
						if (radius0 + t * (radius1 - radius0) < 0.0)
							continue;
					}

					// Same 255 scaling and truncation toward zero as the axial routines.
					int colorIndex = (int)(t * 255.0);

					// Before the start: Extend[0] clamps to entry 0; otherwise the pixel is
					// skipped.
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
							continue;

						colorIndex = 0;
					}

					// Past the end: Extend[1] clamps to entry 255; otherwise the pixel is skipped.
					if (colorIndex >= DeploymentCollection.pathCollection)
					{
						if (!shading.Extend[1])
							continue;

						colorIndex = 255;
					}

					// BlockCopy writes the whole B, G, R, A entry starting at byte j*4 of row i.
					Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Byte-row version of the radial routine, with the same quadratic and root selection and
		/// with R, G, B, A table entries.
		/// </summary>
		internal static void BuildXmlFile(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;

			double radius0X = coords.GetElementAsNumber(0);
			double radius0Y = coords.GetElementAsNumber(1);
			double radius0 = coords.GetElementAsNumber(2);
			double radius1X = coords.GetElementAsNumber(3);
			double radius1Y = coords.GetElementAsNumber(4);
			double radius1 = coords.GetElementAsNumber(5);
			double domainMin = 0.0;
			double domainMax = 1.0;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainMin = domain.GetElementAsNumber(0);
					domainMax = domain.GetElementAsNumber(1);
				}
			}

			double denom = (radius0X - radius1X) * (radius0X - radius1X) + (radius0Y - radius1Y) * (radius0Y - radius1Y) - (radius0 - radius1) * (radius0 - radius1);
			int bitmapWidth = surface.Width;
			int bitmapHeight = surface.Height;

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			bool startContainsEnd = false;
			if (radius0 > radius1)
			{
				double centerDx = radius0X - radius1X;
				double centerDy = radius0Y - radius1Y;

				if (Math.Sqrt(centerDx * centerDx + centerDy * centerDy) < radius0 - radius1)
					startContainsEnd = true;
			}

			// R, G, B, A order for byte rows.
			int indexR = 0;
			int indexG = 1;
			int indexB = 2;
			int indexA = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] shadingInput = new double[1];
			int tableSize = DeploymentCollection.pathCollection * 4;
			byte[] colorTable = new byte[tableSize];
			byte[] componentValue = new byte[3];

			for (int k = 0; k < DeploymentCollection.pathCollection; k++)
			{
				shadingInput[0] = (domainMax - domainMin) * k / 256.0 + domainMin;

				double[] color = shading.CalculateColor(shadingInput);

				shading.ColorSpace.ConvertToRgb(color, 0, componentValue, 0, renderingIntent);

				colorTable[4 * k + indexA] = (byte)alpha;
				colorTable[4 * k + indexR] = componentValue[0];
				colorTable[4 * k + indexG] = componentValue[1];
				colorTable[4 * k + indexB] = componentValue[2];
			}

			for (int i = 0; i < bitmapHeight; i++)
			{
				for (int j = 0; j < bitmapWidth; j++)
				{
					double x = j;
					double y = i;

					inverseMatrix.TransformPoint(ref x, ref y);

					double linearTerm = -2.0 * ((x - radius0X) * (radius1X - radius0X) + (y - radius0Y) * (radius1Y - radius0Y) + radius0 * (radius1 - radius0));
					double constantTerm = (x - radius0X) * (x - radius0X) + (y - radius0Y) * (y - radius0Y) - radius0 * radius0;
					double t;

					if (denom == 0.0)
					{
						// Linear case, as in the int version: t = -c/b.
						t = -constantTerm / linearTerm;
					}
					else
					{
						double discriminant = linearTerm * linearTerm - 4.0 * denom * constantTerm;

						if (discriminant < 0.0)
							continue;

						double sqrtDiscriminant = Math.Sqrt(discriminant);

						double t0;
						double t1;
						if (denom > 0.0)
						{
							t0 = (-linearTerm - sqrtDiscriminant) / (2.0 * denom);
							t1 = (-linearTerm + sqrtDiscriminant) / (2.0 * denom);
						}
						else
						{
							t1 = (-linearTerm - sqrtDiscriminant) / (2.0 * denom);
							t0 = (-linearTerm + sqrtDiscriminant) / (2.0 * denom);
						}

						// Same root choice as the int version: t1 unless it passes the end
						// unextended, or t0 when the end circle lies inside the start circle.
						if (startContainsEnd)
						{
							if (t0 >= 0.0 || shading.Extend[0])
								t = t0;
							else
								t = t1;
						}
						else if (t1 <= 1.0 || shading.Extend[1])
							t = t1;
						else
							t = t0;

						if (radius0 + t * (radius1 - radius0) < 0.0)
							continue;
					}

					int colorIndex = (int)(t * 255.0);

					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
							continue;

						colorIndex = 0;
					}

					if (colorIndex >= DeploymentCollection.pathCollection)
					{
						if (!shading.Extend[1])
							continue;

						colorIndex = 255;
					}

					// The entry is copied to byte offset j*4, the start of pixel j in a byte row.
					Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[i], j * 4, 4);
				}
			}
		}

		/// <summary>
		/// Paints a free-form triangle mesh into int rows. A MenuItemContext is prepared from the
		/// shading by UnregisterDeployment, and a false result ends the call. It then yields one
		/// vertex per JoinProcess call, given the device matrix and intent, and the returned flag
		/// decides how that vertex joins the previous triangle. Reading stops once ResolveDirectory
		/// is true, and each assembled triangle goes to FillTriangle.
		/// </summary>
		internal static void IncreaseTreeNode(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			MenuItemContext meshReader = new MenuItemContext();
			if (!meshReader.UnregisterDeployment(shading))
				return;

			// All three slots start with fresh objects, so a stream whose first flag is non-zero
			// still finds an object in every slot.
			ConnectionStack[] triangle = new ConnectionStack[3];

			for (int i = 0; i < 3; i++)
				triangle[i] = new ConnectionStack();

			while (!meshReader.ResolveDirectory)
			{
				ConnectionStack vertex = new ConnectionStack();
				int edgeFlag = meshReader.JoinProcess(vertex, matrix, renderingIntent);

				// Flag 0 starts a new triangle: this vertex is the first corner, and the next two
				// are read directly into slots 1 and 2.
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;

					for (int j = 1; j < 3; j++)
					{
						edgeFlag = meshReader.JoinProcess(triangle[j], matrix, renderingIntent);
					}
				}
				else
				{
					// Flag 1 keeps the last two corners and adds the new vertex; any other flag
					// keeps the first and last. Example: after triangle (A, B, C), flag 1 with D
					// gives (B, C, D), and flag 2 gives (A, C, D).
					if (edgeFlag == 1)
						triangle[0] = triangle[1];

					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}

				// Each loop pass draws one triangle: three fresh vertices after flag 0, or one new
				// vertex sharing an edge with the previous triangle otherwise.
				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Byte-row version of the free-form mesh routine; reading and triangle assembly are
		/// identical.
		/// </summary>
		internal static void IncreaseTreeNode(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			MenuItemContext meshReader = new MenuItemContext();
			if (!meshReader.UnregisterDeployment(shading))
				return;

			ConnectionStack[] triangle = new ConnectionStack[3];

			for (int i = 0; i < 3; i++)
				triangle[i] = new ConnectionStack();

			while (!meshReader.ResolveDirectory)
			{
				ConnectionStack vertex = new ConnectionStack();
				int edgeFlag = meshReader.JoinProcess(vertex, matrix, renderingIntent);

				if (edgeFlag == 0)
				{
					triangle[0] = vertex;

					for (int j = 1; j < 3; j++)
					{
						edgeFlag = meshReader.JoinProcess(triangle[j], matrix, renderingIntent);
					}
				}
				else
				{
					if (edgeFlag == 1)
						triangle[0] = triangle[1];

					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}

				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Paints a lattice-form mesh into int rows. VerticesPerRow gives the row length, and rows
		/// of vertices are read alternately into the two halves of one buffer. Each pair of
		/// adjacent rows is split into two triangles per cell and passed to FillTriangle. Reading
		/// stops at the first row FormatDialog cannot supply.
		/// </summary>
		internal static void ProcessPath(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

			// At least two vertices per row are needed to form a cell, and the upper bound keeps
			// verticesPerRow * 2 from overflowing int when the buffer is sized.
			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;

			MenuItemContext meshReader = new MenuItemContext();

			if (!meshReader.UnregisterDeployment(shading))
				return;

			// Two rows of storage: offsets 0 and verticesPerRow hold the current row and the row
			// being read.
			ConnectionStack[] rows = new ConnectionStack[verticesPerRow * 2];
			for (int i = 0; i < rows.Length; i++)
				rows[i] = new ConnectionStack();

			// The first row goes into the lower half; if it cannot be read there is nothing to
			// pair with, so the call ends.
			if (!meshReader.FormatDialog(rows, 0, verticesPerRow, matrix, renderingIntent))
				return;

			int currentRow = 0;
			while (true)
			{
				// currentRow flips between 0 and 1, so the row just read becomes current and the
				// next read overwrites the older row. Example with 3 vertices per row: the first
				// pair uses offsets 0 and 3, and the third row lands at offset 0 again.
				int currentOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;

				if (!meshReader.FormatDialog(rows, nextOffset, verticesPerRow, matrix, renderingIntent))
					break;

				ConnectionStack[] triangle = new ConnectionStack[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					// Cell j between columns j-1 and j is split along the diagonal from current j
					// to next j-1: first (current j, next j-1, current j-1), then slot 2 is
					// replaced by next j. Three vertices per row give two cells, so four triangles
					// per row pair.
					triangle[0] = rows[currentOffset + j];
					triangle[1] = rows[nextOffset + j - 1];
					triangle[2] = rows[currentOffset + j - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = rows[nextOffset + j];

					FillTriangle(surface, alpha, triangle);
				}

				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Byte-row version of the lattice routine; row buffering and triangle splitting are
		/// identical.
		/// </summary>
		internal static void ProcessPath(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;

			MenuItemContext meshReader = new MenuItemContext();

			if (!meshReader.UnregisterDeployment(shading))
				return;

			ConnectionStack[] rows = new ConnectionStack[verticesPerRow * 2];
			for (int i = 0; i < rows.Length; i++)
				rows[i] = new ConnectionStack();

			if (!meshReader.FormatDialog(rows, 0, verticesPerRow, matrix, renderingIntent))
				return;

			int currentRow = 0;
			while (true)
			{
				int currentOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;

				if (!meshReader.FormatDialog(rows, nextOffset, verticesPerRow, matrix, renderingIntent))
					break;

				ConnectionStack[] triangle = new ConnectionStack[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = rows[currentOffset + j];
					triangle[1] = rows[nextOffset + j - 1];
					triangle[2] = rows[currentOffset + j - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = rows[nextOffset + j];

					FillTriangle(surface, alpha, triangle);
				}

				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Fills one triangle into int rows with smooth colour. A ConnectionStack's pathCollection
		/// and generatorEnabled serve as device x and y, and sessionLength, currentFilter and
		/// rootOutput as red, green and blue on a 0..1 scale. For each scan line in the triangle's
		/// y range, colour is interpolated along the two crossed edges and then linearly across the
		/// span between them.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ConnectionStack[] triangle)
		{
			double minY = triangle[0].generatorEnabled;
			double maxY = triangle[0].generatorEnabled;

			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].generatorEnabled)
					minY = triangle[i].generatorEnabled;

				if (maxY < triangle[i].generatorEnabled)
					maxY = triangle[i].generatorEnabled;
			}

			// When all three vertices share one y the triangle has no height, and the edge tests
			// would find nothing to fill.
			if (minY == maxY)
				return;

			// Floor and ceiling widen the range to whole scan lines, and the range is then clipped
			// to 0 and Height - 1.
			int startY = (int)Math.Floor(minY);
			int endY = (int)Math.Ceiling(maxY);

			if (startY < 0)
				startY = 0;

			int bitmapWidth = surface.Width;
			int bitmapHeight = surface.Height;
			int pixelBytes = 4;
			byte[] pixel = new byte[pixelBytes];
			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];
			int indexA = 3;
			int indexR = 2;
			int indexG = 1;
			int indexB = 0;
			int[][] bitmap = surface.Bitmap;

			// Alpha is written once; the loop below only rewrites the three colour bytes.
			pixel[indexA] = (byte)alpha;

			if (endY >= bitmapHeight)
				endY = bitmapHeight - 1;

			for (int i = startY; i <= endY; i++)
			{
				int intersectionCount = 0;

				for (int j = 0; j < 3; j++)
				{
					ConnectionStack vertex1 = triangle[j];
					ConnectionStack vertex2 = triangle[(j + 1) % 3];

					if (IntersectEdge(i, vertex1.pathCollection, vertex1.generatorEnabled, vertex2.pathCollection, vertex2.generatorEnabled, ref edgeX[intersectionCount]))
					{
						edgeRed[intersectionCount] = vertex1.sessionLength + (vertex2.sessionLength - vertex1.sessionLength) * (i - vertex1.generatorEnabled) / (vertex2.generatorEnabled - vertex1.generatorEnabled);
						edgeGreen[intersectionCount] = vertex1.currentFilter + (vertex2.currentFilter - vertex1.currentFilter) * (i - vertex1.generatorEnabled) / (vertex2.generatorEnabled - vertex1.generatorEnabled);
						edgeBlue[intersectionCount] = vertex1.rootOutput + (vertex2.rootOutput - vertex1.rootOutput) * (i - vertex1.generatorEnabled) / (vertex2.generatorEnabled - vertex1.generatorEnabled);
						intersectionCount++;
					}
				}

				// Because IntersectEdge uses half-open y ranges, a scan line inside the triangle
				// meets exactly two edges; rows with any other count draw nothing.
				if (intersectionCount == 2)
				{
					int spanStart;
					int spanEnd;
					int leftIndex;
					int rightIndex;

					// Orders the two crossings left to right, then widens the span to whole pixels
					// with floor on the left and ceiling on the right.
					if (edgeX[0] < edgeX[1])
					{
						spanStart = (int)Math.Floor(edgeX[0]);
						spanEnd = (int)Math.Ceiling(edgeX[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						spanStart = (int)Math.Floor(edgeX[1]);
						spanEnd = (int)Math.Ceiling(edgeX[0]);
						leftIndex = 1;
						rightIndex = 0;
					}

					int startX = spanStart;
					int endX = spanEnd;

					// The span is clipped to the row, but the colour step still uses the unclipped
					// span, so the gradient does not stretch when part of the triangle lies off
					// the surface.
					if (startX < 0)
						startX = 0;

					if (endX > bitmapWidth)
						endX = bitmapWidth;

					// Per-pixel colour step across the span. Example: red 0.2 at the left and 0.6
					// at the right over a 4-pixel span gives a step of 0.1.
					double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (spanEnd - spanStart);
					double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (spanEnd - spanStart);
					double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (spanEnd - spanStart);
					// The starting colour is advanced by the number of pixels clipped away on the
					// left.
					double red = edgeRed[leftIndex] + (startX - spanStart) * redStep;
					double green = edgeGreen[leftIndex] + (startX - spanStart) * greenStep;
					double blue = edgeBlue[leftIndex] + (startX - spanStart) * blueStep;

					for (int k = startX; k < endX; k++)
					{
						// The step is added before the write, so pixel k gets the colour (k -
						// spanStart + 1) steps from the left edge.
						red += redStep;
						green += greenStep;
						blue += blueStep;

						// Colour on the 0..1 scale is multiplied by 255 and rounded by adding 0.5
						// before the byte cast; for example, 0.5 gives 128.
						pixel[indexR] = (byte)(red * 255.0 + 0.5);
						pixel[indexG] = (byte)(green * 255.0 + 0.5);
						pixel[indexB] = (byte)(blue * 255.0 + 0.5);

						// Writes the four bytes B, G, R, A to byte offset k*4 of row i.
						Buffer.BlockCopy(pixel, 0, bitmap[i], k * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Byte-row version of FillTriangle: the same scan conversion, with each pixel stored R, G,
		/// B, A.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ConnectionStack[] triangle)
		{
			double minY = triangle[0].generatorEnabled;
			double maxY = triangle[0].generatorEnabled;

			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].generatorEnabled)
					minY = triangle[i].generatorEnabled;

				if (maxY < triangle[i].generatorEnabled)
					maxY = triangle[i].generatorEnabled;
			}

			if (minY == maxY)
				return;

			int startY = (int)Math.Floor(minY);
			int endY = (int)Math.Ceiling(maxY);

			if (startY < 0)
				startY = 0;

			int bitmapWidth = surface.Width;
			int bitmapHeight = surface.Height;
			int pixelBytes = 4;
			byte[] pixel = new byte[pixelBytes];
			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];
			int indexR = 0;
			int indexG = 1;
			int indexB = 2;
			int indexA = 3;
			byte[][] bitmap = surface.Bitmap;

			// Alpha sits at index 3 in the R, G, B, A layout and is written once.
			pixel[indexA] = (byte)alpha;

			if (endY >= bitmapHeight)
				endY = bitmapHeight - 1;

			for (int i = startY; i <= endY; i++)
			{
				int intersectionCount = 0;

				for (int j = 0; j < 3; j++)
				{
					ConnectionStack vertex1 = triangle[j];
					ConnectionStack vertex2 = triangle[(j + 1) % 3];

					if (IntersectEdge(i, vertex1.pathCollection, vertex1.generatorEnabled, vertex2.pathCollection, vertex2.generatorEnabled, ref edgeX[intersectionCount]))
					{
						edgeRed[intersectionCount] = vertex1.sessionLength + (vertex2.sessionLength - vertex1.sessionLength) * (i - vertex1.generatorEnabled) / (vertex2.generatorEnabled - vertex1.generatorEnabled);
						edgeGreen[intersectionCount] = vertex1.currentFilter + (vertex2.currentFilter - vertex1.currentFilter) * (i - vertex1.generatorEnabled) / (vertex2.generatorEnabled - vertex1.generatorEnabled);
						edgeBlue[intersectionCount] = vertex1.rootOutput + (vertex2.rootOutput - vertex1.rootOutput) * (i - vertex1.generatorEnabled) / (vertex2.generatorEnabled - vertex1.generatorEnabled);
						intersectionCount++;
					}
				}

				if (intersectionCount == 2)
				{
					int spanStart;
					int spanEnd;
					int leftIndex;
					int rightIndex;

					if (edgeX[0] < edgeX[1])
					{
						spanStart = (int)Math.Floor(edgeX[0]);
						spanEnd = (int)Math.Ceiling(edgeX[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						spanStart = (int)Math.Floor(edgeX[1]);
						spanEnd = (int)Math.Ceiling(edgeX[0]);
						leftIndex = 1;
						rightIndex = 0;
					}

					int startX = spanStart;
					int endX = spanEnd;

					if (startX < 0)
						startX = 0;

					if (endX > bitmapWidth)
						endX = bitmapWidth;

					double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (spanEnd - spanStart);
					double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (spanEnd - spanStart);
					double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (spanEnd - spanStart);
					double red = edgeRed[leftIndex] + (startX - spanStart) * redStep;
					double green = edgeGreen[leftIndex] + (startX - spanStart) * greenStep;
					double blue = edgeBlue[leftIndex] + (startX - spanStart) * blueStep;

					for (int k = startX; k < endX; k++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;

						pixel[indexR] = (byte)(red * 255.0 + 0.5);
						pixel[indexG] = (byte)(green * 255.0 + 0.5);
						pixel[indexB] = (byte)(blue * 255.0 + 0.5);

						// Writes R, G, B, A to byte offset k*4 of row i.
						Buffer.BlockCopy(pixel, 0, bitmap[i], k * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Function-based shading for a surface that keeps all pixels in one flat array, using the
		/// same per-pixel evaluation as the strip overloads. The surface's concrete type selects
		/// int packing or four bytes per pixel, and any other surface type is left untouched.
		/// </summary>
		internal static void DisableProject(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix inverseMatrix = GetPixelToShadingMatrix(shading, matrix);
			if (inverseMatrix == null)
				return;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
				return;

			double domainXMin = domain.GetElementAsNumber(0);
			double domainXMax = domain.GetElementAsNumber(1);
			double domainYMin = domain.GetElementAsNumber(2);
			double domainYMax = domain.GetElementAsNumber(3);
			int bitmapWidth = surface.Width;
			int bitmapHeight = surface.Height;
			double[] shadingInput = new double[2];
			byte[] componentValue = new byte[4];

			componentValue[3] = (byte)alpha;

			if (surface is PdfIntRenderingSurface)
			{
				int[] bitmap = ((PdfIntRenderingSurface)surface).Bitmap;
				for (int i = 0; i < bitmapHeight; i++)
				{
					for (int j = 0; j < bitmapWidth; j++)
					{
						double x = j;
						double y = i;

						inverseMatrix.TransformPoint(ref x, ref y);

						if (!(x < domainXMin) && !(x > domainXMax) && !(y < domainYMin) && !(y > domainYMax))
						{
							shadingInput[0] = x;
							shadingInput[1] = y;

							double[] color = shading.CalculateColor(shadingInput);

							shading.ColorSpace.ConvertToRgb(color, 0, componentValue, 0, renderingIntent);

							// Row-major index: row i starts at i * bitmapWidth.
							bitmap[i * bitmapWidth + j] = (alpha << 24) + (((int)componentValue[0]) << 16) + (((int)componentValue[1]) << 8) + componentValue[2];
						}
					}
				}
			}
			else if (surface is PdfByteRenderingSurface)
			{
				byte[] bitmap = ((PdfByteRenderingSurface)surface).Bitmap;
				for (int i = 0; i < bitmapHeight; i++)
				{
					for (int j = 0; j < bitmapWidth; j++)
					{
						double x = j;
						double y = i;

						inverseMatrix.TransformPoint(ref x, ref y);

						if (!(x < domainXMin) && !(x > domainXMax) && !(y < domainYMin) && !(y > domainYMax))
						{
							shadingInput[0] = x;
							shadingInput[1] = y;

							double[] color = shading.CalculateColor(shadingInput);

							shading.ColorSpace.ConvertToRgb(color, 0, componentValue, 0, renderingIntent);

							// Byte offset (i*Width + j)*4 addresses pixel (j, i) in the flat byte
							// array.
							Buffer.BlockCopy(componentValue, 0, bitmap, (i * bitmapWidth + j) * 4, 4);
						}
					}
				}
			}
		}

		/// <summary>
		/// Axial shading for a flat-array surface. The table byte order is chosen from the surface
		/// type before the table is built, because the same bytes are block-copied into either an
		/// int[] or a byte[] array.
		/// </summary>
		internal static void CopyTemplate(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
				return;

			double startX = coords.GetElementAsNumber(0);
			double startY = coords.GetElementAsNumber(1);
			double endX = coords.GetElementAsNumber(2);
			double endY = coords.GetElementAsNumber(3);
			double domainMin = 0.0;
			double domainMax = 1.0;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null && domain.Length > 1)
			{
				domainMin = domain.GetElementAsNumber(0);
				domainMax = domain.GetElementAsNumber(1);
			}

			int bitmapWidth = surface.Width;
			int bitmapHeight = surface.Height;
			double dx = endX - startX;
			double dy = endY - startY;
			double denom = dx * dx + dy * dy;

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			// Stays null for any other surface type, in which case nothing is drawn.
			Array bitmap = null;
			int indexA = 0;
			int indexB = 0;
			int indexG = 0;
			int indexR = 0;

			if (surface is PdfIntRenderingSurface)
			{
				bitmap = ((PdfIntRenderingSurface)surface).Bitmap;
				indexA = 3;
				indexR = 2;
				indexG = 1;
				indexB = 0;
			}
			else if (surface is PdfByteRenderingSurface)
			{
				indexR = 0;
				indexG = 1;
				indexB = 2;
				indexA = 3;
				bitmap = ((PdfByteRenderingSurface)surface).Bitmap;
			}

			if (bitmap != null)
			{
				int tableSize = DeploymentCollection.pathCollection * 4;
				double[] shadingInput = new double[1];
				byte[] colorTable = new byte[tableSize];
				byte[] componentValue = new byte[3];

				for (int k = 0; k < DeploymentCollection.pathCollection; k++)
				{
					// Same sampling as the strip overloads: entry k at k/256 of the Domain range.
					shadingInput[0] = (domainMax - domainMin) * k / 256.0 + domainMin;

					double[] color = shading.CalculateColor(shadingInput);

					shading.ColorSpace.ConvertToRgb(color, 0, componentValue, 0, renderingIntent);

					colorTable[4 * k + indexA] = (byte)alpha;
					colorTable[4 * k + indexR] = componentValue[0];
					colorTable[4 * k + indexG] = componentValue[1];
					colorTable[4 * k + indexB] = componentValue[2];
				}

				for (int i = 0; i < bitmapHeight; i++)
				{
					for (int j = 0; j < bitmapWidth; j++)
					{
						double x = j;
						double y = i;

						inverseMatrix.TransformPoint(ref x, ref y);

						// Same projection onto the axis as the strip overloads, scaled to 0..255.
						int colorIndex = (int)(((x - startX) * dx + (y - startY) * dy) / denom * 255.0);

						if (colorIndex < 0)
						{
							if (!shading.Extend[0])
								continue;

							colorIndex = 0;
						}
						else if (colorIndex >= DeploymentCollection.pathCollection)
						{
							if (!shading.Extend[1])
								continue;

							colorIndex = 255;
						}

						// Buffer.BlockCopy accepts any primitive array through Array, so one call
						// serves both int and byte bitmaps, with a byte offset of (i*Width + j)*4.
						Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap, (i * bitmapWidth + j) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial shading for a flat-array surface. The quadratic, root choice and table are as in
		/// the strip overloads, with the target array and byte order picked by surface type.
		/// </summary>
		internal static void BuildXmlFile(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
				return;

			double radius0X = coords.GetElementAsNumber(0);
			double radius0Y = coords.GetElementAsNumber(1);
			double radius0 = coords.GetElementAsNumber(2);
			double radius1X = coords.GetElementAsNumber(3);
			double radius1Y = coords.GetElementAsNumber(4);
			double radius1 = coords.GetElementAsNumber(5);
			double domainMin = 0.0;
			double domainMax = 1.0;

			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainMin = domain.GetElementAsNumber(0);
					domainMax = domain.GetElementAsNumber(1);
				}
			}

			double denom = (radius0X - radius1X) * (radius0X - radius1X) + (radius0Y - radius1Y) * (radius0Y - radius1Y) - (radius0 - radius1) * (radius0 - radius1);
			int bitmapWidth = surface.Width;
			int bitmapHeight = surface.Height;

			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();

			bool startContainsEnd = false;
			if (radius0 > radius1)
			{
				double centerDx = radius0X - radius1X;
				double centerDy = radius0Y - radius1Y;

				if (Math.Sqrt(centerDx * centerDx + centerDy * centerDy) < radius0 - radius1)
					startContainsEnd = true;
			}

			// Stays null for any other surface type, in which case nothing is drawn.
			Array bitmap = null;
			int indexR = 0;
			int indexG = 0;
			int indexB = 0;
			int indexA = 0;

			if (surface is PdfIntRenderingSurface)
			{ 
				bitmap = ((PdfIntRenderingSurface)surface).Bitmap;
				indexA = 3;
				indexR = 2;
				indexG = 1;
				indexB = 0;
			}
			else if (surface is PdfByteRenderingSurface)
			{
				indexR = 0;
				indexG = 1;
				indexB = 2;
				indexA = 3;
				bitmap = ((PdfByteRenderingSurface)surface).Bitmap;
			}

			if (bitmap != null)
			{
				double[] shadingInput = new double[1];
				int tableSize = DeploymentCollection.pathCollection * 4;
				byte[] colorTable = new byte[tableSize];
				byte[] componentValue = new byte[3];

				for (int k = 0; k < DeploymentCollection.pathCollection; k++)
				{
					shadingInput[0] = (domainMax - domainMin) * k / 256.0 + domainMin;

					double[] color = shading.CalculateColor(shadingInput);

					shading.ColorSpace.ConvertToRgb(color, 0, componentValue, 0, renderingIntent);

					colorTable[4 * k + indexA] = (byte)alpha;
					colorTable[4 * k + indexR] = componentValue[0];
					colorTable[4 * k + indexG] = componentValue[1];
					colorTable[4 * k + indexB] = componentValue[2];
				}

				for (int i = 0; i < bitmapHeight; i++)
				{
					for (int j = 0; j < bitmapWidth; j++)
					{
						double x = j;
						double y = i;

						inverseMatrix.TransformPoint(ref x, ref y);

						double linearTerm = -2.0 * ((x - radius0X) * (radius1X - radius0X) + (y - radius0Y) * (radius1Y - radius0Y) + radius0 * (radius1 - radius0));
						double constantTerm = (x - radius0X) * (x - radius0X) + (y - radius0Y) * (y - radius0Y) - radius0 * radius0;
						double t;

						if (denom == 0.0)
						{
							t = -constantTerm / linearTerm;
						}
						else
						{
							// The discriminant decides whether any circle of the family reaches
							// this pixel, as in the strip overloads.
							double discriminant = linearTerm * linearTerm - 4.0 * denom * constantTerm;

							if (discriminant < 0.0)
								continue;

							double sqrtDiscriminant = Math.Sqrt(discriminant);

							double t0;
							double t1;
							if (denom > 0.0)
							{
								t0 = (-linearTerm - sqrtDiscriminant) / (2.0 * denom);
								t1 = (-linearTerm + sqrtDiscriminant) / (2.0 * denom);
							}
							else
							{
								t1 = (-linearTerm - sqrtDiscriminant) / (2.0 * denom);
								t0 = (-linearTerm + sqrtDiscriminant) / (2.0 * denom);
							}

							// Same root preference as the strip overloads: the larger t unless it
							// passes an unextended end, or the smaller one when the end circle
							// lies inside the start circle.
							if (startContainsEnd)
							{
								if (t0 >= 0.0 || shading.Extend[0])
									t = t0;
								else
									t = t1;
							}
							else if (t1 <= 1.0 || shading.Extend[1])
								t = t1;
							else
								t = t0;

							if (radius0 + t * (radius1 - radius0) < 0.0)
								continue;
						}

						int colorIndex = (int)(t * 255.0);

						if (colorIndex < 0)
						{
							if (!shading.Extend[0])
								continue;

							colorIndex = 0;
						}

						if (colorIndex >= DeploymentCollection.pathCollection)
						{
							if (!shading.Extend[1])
								continue;

							colorIndex = 255;
						}

						// Copies the four-byte entry to byte offset (i*Width + j)*4 of the flat
						// array, whichever element type it has.
						Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap, (i * bitmapWidth + j) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Free-form mesh for a flat-array surface; vertex reading and triangle assembly match the
		/// strip overloads, and only the FillTriangle overload differs.
		/// </summary>
		internal static void IncreaseTreeNode(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			MenuItemContext meshReader = new MenuItemContext();
			if (!meshReader.UnregisterDeployment(shading))
				return;

			ConnectionStack[] triangle = new ConnectionStack[3];

			for (int i = 0; i < 3; i++)
				triangle[i] = new ConnectionStack();

			while (!meshReader.ResolveDirectory)
			{
				ConnectionStack vertex = new ConnectionStack();
				int edgeFlag = meshReader.JoinProcess(vertex, matrix, renderingIntent);

				if (edgeFlag == 0)
				{
					triangle[0] = vertex;

					for (int j = 1; j < 3; j++)
					{
						edgeFlag = meshReader.JoinProcess(triangle[j], matrix, renderingIntent);
					}
				}
				else
				{
					if (edgeFlag == 1)
						triangle[0] = triangle[1];

					triangle[1] = triangle[2];
					triangle[2] = vertex;
				}

				FillTriangle(surface, alpha, triangle);
			}
		}

		/// <summary>
		/// Lattice mesh for a flat-array surface, with the same two-row buffering and two triangles
		/// per cell as the strip overloads.
		/// </summary>
		internal static void ProcessPath(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);

			if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
				return;

			MenuItemContext meshReader = new MenuItemContext();

			if (!meshReader.UnregisterDeployment(shading))
				return;

			ConnectionStack[] rows = new ConnectionStack[verticesPerRow * 2];
			for (int i = 0; i < rows.Length; i++)
				rows[i] = new ConnectionStack();

			if (!meshReader.FormatDialog(rows, 0, verticesPerRow, matrix, renderingIntent))
				return;

			int currentRow = 0;
			while (true)
			{
				int currentOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;

				if (!meshReader.FormatDialog(rows, nextOffset, verticesPerRow, matrix, renderingIntent))
					break;

				ConnectionStack[] triangle = new ConnectionStack[3];
				for (int j = 1; j < verticesPerRow; j++)
				{
					triangle[0] = rows[currentOffset + j];
					triangle[1] = rows[nextOffset + j - 1];
					triangle[2] = rows[currentOffset + j - 1];

					FillTriangle(surface, alpha, triangle);

					triangle[2] = rows[nextOffset + j];

					FillTriangle(surface, alpha, triangle);
				}

				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Flat-array version of FillTriangle: the target array and byte order come from the
		/// surface type, and pixel (k, i) is written at byte offset (i*Width + k)*4.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, ConnectionStack[] triangle)
		{
			double minY = triangle[0].generatorEnabled;
			double maxY = triangle[0].generatorEnabled;

			for (int i = 1; i < 3; i++)
			{
				if (minY > triangle[i].generatorEnabled)
					minY = triangle[i].generatorEnabled;

				if (maxY < triangle[i].generatorEnabled)
					maxY = triangle[i].generatorEnabled;
			}

			if (minY == maxY)
				return;

			int startY = (int)Math.Floor(minY);
			int endY = (int)Math.Ceiling(maxY);

			if (startY < 0)
				startY = 0;

			int bitmapWidth = surface.Width;
			int bitmapHeight = surface.Height;
			int pixelBytes = 4;
			byte[] pixel = new byte[pixelBytes];
			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];
			Array bitmap = null;
			int indexA = 0;
			int indexR = 0;
			int indexG = 0;
			int indexB = 0;
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;

			if (intSurface != null)
			{
				bitmap = intSurface.Bitmap;
				indexR = 2;
				indexG = 1;
				indexB = 0;
				indexA = 3;
			}
			else if (surface is PdfByteRenderingSurface)
			{ 
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				indexR = 0;
				indexG = 1;
				indexB = 2;
				indexA = 3;
				bitmap = byteSurface.Bitmap;
			}

			// Both surface layouts keep alpha at index 3.
			pixel[indexA] = (byte)alpha;

			if (endY >= bitmapHeight)
				endY = bitmapHeight -1;

			for (int i = startY; i <= endY; i++)
			{
				int intersectionCount = 0;

				for (int j = 0; j < 3; j++)
				{
					ConnectionStack stack1 = triangle[j];
					ConnectionStack stack2 = triangle[(j + 1) % 3];

					// Edge crossings and edge colours are found exactly as in the strip versions.
					if (IntersectEdge(i, stack1.pathCollection, stack1.generatorEnabled, stack2.pathCollection, stack2.generatorEnabled, ref edgeX[intersectionCount]))
					{
						edgeRed[intersectionCount] = stack1.sessionLength + (stack2.sessionLength - stack1.sessionLength) * (i - stack1.generatorEnabled) / (stack2.generatorEnabled - stack1.generatorEnabled);
						edgeGreen[intersectionCount] = stack1.currentFilter + (stack2.currentFilter - stack1.currentFilter) * (i - stack1.generatorEnabled) / (stack2.generatorEnabled - stack1.generatorEnabled);
						edgeBlue[intersectionCount] = stack1.rootOutput + (stack2.rootOutput - stack1.rootOutput) * (i - stack1.generatorEnabled) / (stack2.generatorEnabled - stack1.generatorEnabled);
						intersectionCount++;
					}
				}

				if (intersectionCount == 2)
				{
					int spanStart;
					int spanEnd;
					int leftIndex;
					int rightIndex;

					if (edgeX[0] < edgeX[1])
					{
						spanStart = (int)Math.Floor(edgeX[0]);
						spanEnd = (int)Math.Ceiling(edgeX[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						spanStart = (int)Math.Floor(edgeX[1]);
						spanEnd = (int)Math.Ceiling(edgeX[0]);
						leftIndex = 1;
						rightIndex = 0;
					}

					int startX = spanStart;
					int endX = spanEnd;

					if (startX < 0)
						startX = 0;

					if (endX > bitmapWidth)
						endX = bitmapWidth;

					// Colour steps use the unclipped span width, so clipping at the left or right
					// edge leaves the gradient unchanged.
					double redStep = (edgeRed[rightIndex] - edgeRed[leftIndex]) / (spanEnd - spanStart);
					double greenStep = (edgeGreen[rightIndex] - edgeGreen[leftIndex]) / (spanEnd - spanStart);
					double blueStep = (edgeBlue[rightIndex] - edgeBlue[leftIndex]) / (spanEnd - spanStart);
					double red = edgeRed[leftIndex] + (startX - spanStart) * redStep;
					double green = edgeGreen[leftIndex] + (startX - spanStart) * greenStep;
					double blue = edgeBlue[leftIndex] + (startX - spanStart) * blueStep;

					for (int k = startX; k < endX; k++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;

						pixel[indexR] = (byte)(red * 255.0 + 0.5);
						pixel[indexG] = (byte)(green * 255.0 + 0.5);
						pixel[indexB] = (byte)(blue * 255.0 + 0.5);

						// Flat byte offset of pixel (k, i); one call writes all four bytes.
						Buffer.BlockCopy(pixel, 0, bitmap, (i * bitmapWidth + k) * 4, 4);
					}
				}
			}
		}
	}
}
