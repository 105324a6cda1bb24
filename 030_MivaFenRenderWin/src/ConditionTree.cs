/*
 * Paints PDF-style shadings into bitmaps of constant alpha, one pixel at a time, and leaves any
 * pixel outside the shading as it was. Function-based shadings (CheckStub) evaluate the shading
 * function at every pixel inside a Domain rectangle. Axial (UnregisterDirectory) and radial
 * (TogglePage) shadings first build a 256-entry colour table and then map each pixel to a
 * parameter that indexes it. Triangle meshes (JoinSelection for free-form meshes, EditMethod for
 * lattices) read vertices through a ContextStack into ActivatorService objects, and FillTriangle
 * scan-converts each triangle with linearly interpolated colour. Every routine has three
 * overloads: strip surfaces with int rows, strip surfaces with byte rows, and a flat
 * PdfRenderingSurface whose concrete int or byte type is chosen at run time.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
	class ConditionTree
	{
		/// <summary>
		/// Sets both the number of colour-table entries built by the axial and radial routines and
		/// the index threshold for the end Extend flag. Valid table indices are 0 to 255.
		/// </summary>
		internal const int userDataCollection = 256;

		/// <summary>
		/// Builds the matrix CheckStub uses to take a device pixel back into the shading's own
		/// coordinate space. It inverts the page matrix and the shading's Matrix entry and combines
		/// the two.
		/// </summary>
		static PdfMatrix GetInverseShadingMatrix(GraphicShading shading, PdfMatrix pageMatrix)
		{
			PdfMatrix shadingMatrix = new PdfMatrix();
			// When the shading dictionary has no Matrix array, the default-constructed PdfMatrix
			// created above is used instead.
			PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1),
					matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
			}
			PdfMatrix inverseMatrix = new PdfMatrix(pageMatrix);
			inverseMatrix.Invert();
			PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();
			// Combines the two inverses in place, so the returned object is the inverted copy of
			// the page matrix.
			inverseMatrix.Multiply(inverseShadingMatrix, true);
			return inverseMatrix;
		}

		/// <summary>
		/// Finds where the scan line y = row crosses the segment from start to end. It writes the
		/// crossing into x and returns true, or returns false and leaves x untouched. FillTriangle
		/// calls it once per triangle edge on every row.
		/// </summary>
		static bool IntersectEdge(int row, double startX, double startY, double endX, double endY, ref double x)
		{
			// Horizontal edges never give a single crossing, and rejecting them here keeps the
			// division below from dividing by zero.
			if (startY == endY)
			{
				return false;
			}
			// The range test includes both endpoints whichever way the edge points, so a row
			// through a vertex counts as hitting every edge that ends there.
			if (startY < endY)
			{
				if (row < startY || row > endY)
				{
					return false;
				}
			}
			else
			{
				if (row < endY || row > startY)
				{
					return false;
				}
			}

			// Linear interpolation along the edge. For start (0,0), end (10,20) and row 5, x = 0 +
			// 10 * 5 / 20 = 2.5.
			x = startX + (endX - startX) * (row - startY) / (endY - startY);
			return true;
		}

		#region PdfStripRenderingSurface

		/// <summary>
		/// Function-based shading on a strip surface whose rows are int arrays. Each pixel is
		/// mapped into shading space, tested against Domain, and if inside is coloured by calling
		/// the shading function for that point.
		/// </summary>
		internal static void CheckStub(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
			if (inverseMatrix == null)
			{
				return;
			}
			// Without a Domain entry the shading covers the unit square [0,1] x [0,1].
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			// A Domain with fewer than four numbers cannot describe a rectangle, so nothing is
			// drawn.
			if (domain.Length < 4)
			{
				return;
			}
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;

			double[] point = new double[2];
			double[] color;
			byte[] rgba = new byte[4];
			// The alpha byte is filled once before the loops and is the same for every pixel this
			// call writes.
			rgba[3] = (byte)alpha;
			int[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					// Pixel centres are not used: column and row are transformed as they are, so
					// pixel (3,5) samples the shading at the image of (3,5).
					inverseMatrix.TransformPoint(ref x, ref y);
					// The point must lie in the closed rectangle xMin..xMax by yMin..yMax. Pixels
					// outside keep whatever the surface already held.
					if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
						// Packs the pixel as 0xAARRGGBB. For example alpha 255 with red 255, green
						// 0 and blue 0 gives 0xFFFF0000.
						bitmap[row][column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
					}
				}
			}
		}

		/// <summary>
		/// Same function-based rendering as the int overload, but each strip row is a byte array
		/// with four bytes per pixel.
		/// </summary>
		internal static void CheckStub(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
			if (inverseMatrix == null)
			{
				return;
			}
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;

			double[] point = new double[2];
			double[] color;
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;
			byte[][] bitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverseMatrix.TransformPoint(ref x, ref y);
					if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
					{
						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
						// Copies the four bytes in R, G, B, A order to byte offset column * 4 of
						// the row.
						System.Buffer.BlockCopy(rgba, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Axial shading on an int strip surface. Each pixel is projected onto the Coords axis, and
		/// the projection selects one of 256 precomputed colours.
		/// </summary>
		internal static void UnregisterDirectory(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// An axial shading needs the four numbers x0, y0, x1, y1. A missing or short array
			// draws nothing.
			if (coords == null || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			// If there is no Domain, or it holds fewer than two numbers, t runs from 0 to 1.
			if (domain != null && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			// The squared axis length divides the dot product below, so the projection comes out
			// as 0 at (x0,y0) and 1 at (x1,y1).
			double lengthSquared = dx * dx + dy * dy;
			// Unlike CheckStub, only the page matrix is inverted here, so pixels are mapped
			// straight into the space in which Coords are given.
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			int[][] bitmap = surface.Bitmap;
			// On a little-endian machine these byte positions make each four-byte table entry read
			// as the int 0xAARRGGBB, which matches the layout CheckStub writes.
			int alphaIndex = 3;
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			double[] input = new double[1];
			double[] color;
			// Holds 256 entries of four bytes each. The table is filled once per call so the
			// per-pixel loop only has to copy bytes.
			byte[] colorTable = new byte[256 * 4];
			byte[] rgb = new byte[3];
			for (int index = 0; index < ConditionTree.userDataCollection; index++)
			{
				// Samples the domain evenly without reaching its end. With Domain [0,1], index 128
				// gives 0.5 and index 255 gives 255/256, about 0.996.
				input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
				colorTable[4 * index + alphaIndex] = (byte)alpha;
				colorTable[4 * index + redIndex] = rgb[0];
				colorTable[4 * index + greenIndex] = rgb[1];
				colorTable[4 * index + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverseMatrix.TransformPoint(ref x, ref y);
					// Scales the projection to the range 0 to 255. With axis (0,0) to (100,0) and
					// pixel (50,20): (50 * 100 + 20 * 0) / 10000 * 255 = 127.5, which truncates to
					// 127. The cast truncates toward zero, so a projection just below 0, such as
					// -0.002, still gives index 0.
					int colorIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);
					// Before the start of the axis: when Extend[0] is false the pixel is skipped,
					// otherwise it takes the first table colour.
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						colorIndex = 0;
					}
					else if (colorIndex >= ConditionTree.userDataCollection)
					{
						// Past the end of the axis: when Extend[1] is false the pixel is skipped,
						// otherwise it takes the last table colour.
						if (!shading.Extend[1])
						{
							continue;
						}
						colorIndex = 255;
					}
					// Buffer.BlockCopy measures offsets in bytes even for an int array, so column
					// * 4 addresses the int at index column.
					System.Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Axial shading on a byte strip surface. It matches the int overload except for the
		/// table's channel order.
		/// </summary>
		internal static void UnregisterDirectory(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			// Byte surfaces store pixels as R, G, B, A, so table entries are laid out in the same
			// order and copied unchanged.
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[256 * 4];
			byte[] rgb = new byte[3];
			for (int index = 0; index < ConditionTree.userDataCollection; index++)
			{
				input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
				colorTable[4 * index + alphaIndex] = (byte)alpha;
				colorTable[4 * index + redIndex] = rgb[0];
				colorTable[4 * index + greenIndex] = rgb[1];
				colorTable[4 * index + blueIndex] = rgb[2];
			}

			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverseMatrix.TransformPoint(ref x, ref y);
					// The projection maps (x0,y0) to index 0 and (x1,y1) to index 255, with the
					// same truncation and Extend handling as the int overload.
					int colorIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						colorIndex = 0;
					}
					else if (colorIndex >= ConditionTree.userDataCollection)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						colorIndex = 255;
					}
					System.Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Radial shading on an int strip surface. For each pixel it solves for the parameter t of
		/// the interpolated circle that passes through the pixel, then uses t to pick a colour from
		/// a 256-entry table.
		/// </summary>
		internal static void TogglePage(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			// A radial shading needs six numbers: x0, y0, r0, x1, y1, r1.
			if (coords == null || coords.Length < 6)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}
			// Comes from expanding |p - c(t)|^2 = r(t)^2, where c(t) = c0 + t(c1 - c0) and r(t) =
			// r0 + t(r1 - r0). This leading coefficient does not depend on the pixel, so it is
			// computed once.
			double coefficientA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			// Marks the case where the start circle wholly encloses the end circle. In that case
			// the smaller root is preferred below.
			bool startContainsEnd = false;
			if (r0 > r1)
			{
				// The centre distance is truncated before the test. Centres 3.7 apart with r0 - r1
				// = 3.5 compare 3 < 3.5, which sets the flag.
				if ((int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					startContainsEnd = true;
				}
			}
			// Int surfaces use the little-endian 0xAARRGGBB table layout, as in the axial routine.
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[256 * 4];
			byte[] rgb = new byte[3];
			for (int index = 0; index < ConditionTree.userDataCollection; index++)
			{
				// Table index i stands for the domain value domainStart + (domainEnd -
				// domainStart) * i / 256.
				input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
				colorTable[4 * index + alphaIndex] = (byte)alpha;
				colorTable[4 * index + redIndex] = rgb[0];
				colorTable[4 * index + greenIndex] = rgb[1];
				colorTable[4 * index + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverseMatrix.TransformPoint(ref x, ref y);
					// These are the per-pixel linear and constant terms of the quadratic A t^2 + B
					// t + C = 0 in t.
					double coefficientB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double coefficientC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
					int colorIndex;
					// When A is zero the equation is linear, so t = -C / B and the radius check
					// below is not applied.
					if (coefficientA == 0)
					{
						t = -coefficientC / coefficientB;
					}
					else
					{
						double discriminant = coefficientB * coefficientB - 4 * coefficientA * coefficientC;
						// A negative discriminant means no circle in the family passes through the
						// pixel, so it is left unpainted.
						if (discriminant < 0)
						{
							continue;
						}
						double root = System.Math.Sqrt(discriminant);
						double lowerRoot;
						double upperRoot;
						// Dividing by 2A reverses the order of the roots when A is negative, so
						// the two branches keep lowerRoot <= upperRoot.
						if (coefficientA > 0)
						{
							lowerRoot = (-coefficientB - root) / (2 * coefficientA);
							upperRoot = (-coefficientB + root) / (2 * coefficientA);
						}
						else
						{
							upperRoot = (-coefficientB - root) / (2 * coefficientA);
							lowerRoot = (-coefficientB + root) / (2 * coefficientA);
						}
						// Normally the larger t wins, because later circles cover earlier ones.
						// The smaller root is used instead when the start encloses the end, or
						// when the larger root lies past 1 and Extend[1] is false. Concentric
						// example: r0 = 0, r1 = 100, pixel (50,0) gives A = -10000, B = 0, C =
						// 2500, roots -0.5 and 0.5, and t = 0.5.
						if (startContainsEnd)
						{
							if (lowerRoot >= 0 || shading.Extend[0])
							{
								t = lowerRoot;
							}
							else
							{
								t = upperRoot;
							}
						}
						else
						{
							if (upperRoot <= 1 || shading.Extend[1])
							{
								t = upperRoot;
							}
							else
							{
								t = lowerRoot;
							}
						}
						// Circles with a negative interpolated radius do not exist, so such pixels
						// are skipped.
						if (r0 + t * (r1 - r0) < 0)
						{
							continue;
						}
					}

					// Unlike the table fill, t is not mapped through Domain here: index 0 stands
					// for t = 0 and 255 for t = 1. For example t = 0.5 gives index 127.
					colorIndex = (int)(t * 255);
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						colorIndex = 0;
					}
					// This is a separate if, not an else-if. After clamping to 0 the test cannot
					// pass, so the result matches the axial routine.
					if (colorIndex >= ConditionTree.userDataCollection)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						colorIndex = 255;
					}
					System.Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Radial shading on a byte strip surface. It matches the int overload but writes table
		/// entries in R, G, B, A order.
		/// </summary>
		internal static void TogglePage(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}
			double coefficientA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			bool startContainsEnd = false;
			if (r0 > r1)
			{
				if ((int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					startContainsEnd = true;
				}
			}
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			double[] input = new double[1];
			double[] color;
			byte[] colorTable = new byte[256 * 4];
			byte[] rgb = new byte[3];
			for (int index = 0; index < ConditionTree.userDataCollection; index++)
			{
				input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
				color = shading.CalculateColor(input);
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
				colorTable[4 * index + alphaIndex] = (byte)alpha;
				colorTable[4 * index + redIndex] = rgb[0];
				colorTable[4 * index + greenIndex] = rgb[1];
				colorTable[4 * index + blueIndex] = rgb[2];
			}
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					double x = column;
					double y = row;
					inverseMatrix.TransformPoint(ref x, ref y);
					// Uses the same quadratic terms as the int overload. Keep the two in step when
					// either is changed.
					double coefficientB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
					double coefficientC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
					double t;
					int colorIndex;
					if (coefficientA == 0)
					{
						t = -coefficientC / coefficientB;
					}
					else
					{
						double discriminant = coefficientB * coefficientB - 4 * coefficientA * coefficientC;
						if (discriminant < 0)
						{
							continue;
						}
						double root = System.Math.Sqrt(discriminant);
						double lowerRoot;
						double upperRoot;
						if (coefficientA > 0)
						{
							lowerRoot = (-coefficientB - root) / (2 * coefficientA);
							upperRoot = (-coefficientB + root) / (2 * coefficientA);
						}
						else
						{
							upperRoot = (-coefficientB - root) / (2 * coefficientA);
							lowerRoot = (-coefficientB + root) / (2 * coefficientA);
						}
						// The root choice must stay identical across all three TogglePage
						// overloads so that every surface type renders alike.
						if (startContainsEnd)
						{
							if (lowerRoot >= 0 || shading.Extend[0])
							{
								t = lowerRoot;
							}
							else
							{
								t = upperRoot;
							}
						}
						else
						{
							if (upperRoot <= 1 || shading.Extend[1])
							{
								t = upperRoot;
							}
							else
							{
								t = lowerRoot;
							}
						}
						if (r0 + t * (r1 - r0) < 0)
						{
							continue;
						}
					}

					colorIndex = (int)(t * 255);
					if (colorIndex < 0)
					{
						if (!shading.Extend[0])
						{
							continue;
						}
						colorIndex = 0;
					}
					if (colorIndex >= ConditionTree.userDataCollection)
					{
						if (!shading.Extend[1])
						{
							continue;
						}
						colorIndex = 255;
					}
					System.Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh on an int strip surface. Vertices are read one at a time, and
		/// each read updates a three-vertex window that is filled after every step.
		/// </summary>
		internal static void JoinSelection(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			ContextStack reader = new ContextStack();
			// TestToolbar must succeed on this shading before any vertex is read. If it fails
			// nothing is drawn.
			if (!reader.TestToolbar(shading))
			{
				return;
			}
			// Starts with three empty vertices so the window slots are never null before the first
			// read.
			ActivatorService[] triangle = new ActivatorService[] { new ActivatorService(), new ActivatorService(), new ActivatorService() };
			// Each pass reads one vertex and fills one triangle, until the reader's RebuildPackage
			// becomes true.
			while (!reader.RebuildPackage)
			{
				ActivatorService vertex = new ActivatorService();
				// AddFunction fills the vertex and returns its flag, taking the page matrix and
				// rendering intent as well.
				int edgeFlag = reader.AddFunction(vertex, matrix, renderingIntent);
				// Flag 0 starts a new triangle: this vertex becomes the first, and two more
				// vertices are read into the existing second and third slots.
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.AddFunction(triangle[index], matrix, renderingIntent);
					}
				}
				else
				{
					// Any other flag reuses two earlier vertices. With window (a,b,c) and new
					// vertex d, flag 1 gives (b,c,d) and other flags give (a,c,d).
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
		/// Same free-form mesh walk as the int overload, for byte strip surfaces.
		/// </summary>
		internal static void JoinSelection(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			ContextStack reader = new ContextStack();
			if (!reader.TestToolbar(shading))
			{
				return;
			}
			ActivatorService[] triangle = new ActivatorService[] { new ActivatorService(), new ActivatorService(), new ActivatorService() };
			while (!reader.RebuildPackage)
			{
				ActivatorService vertex = new ActivatorService();
				int edgeFlag = reader.AddFunction(vertex, matrix, renderingIntent);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.AddFunction(triangle[index], matrix, renderingIntent);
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
		/// Lattice-form mesh on an int strip surface. Rows of VerticesPerRow vertices are read in
		/// turn, and each pair of neighbouring rows is split into two triangles per cell.
		/// </summary>
		internal static void EditMethod(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			// A row needs at least two vertices to form a cell. A missing VerticesPerRow reads as
			// 0 and draws nothing.
			if (verticesPerRow < 2)
			{
				return;
			}
			ContextStack reader = new ContextStack();
			if (!reader.TestToolbar(shading))
			{
				return;
			}
			// A two-row buffer: one half holds the row already read, and the other half receives
			// the next row.
			ActivatorService[] rows = new ActivatorService[verticesPerRow * 2];
			for (int index = 0; index < rows.Length; index++)
			{
				rows[index] = new ActivatorService();
			}
			// Reads the first row into the lower half. If that fails nothing is drawn.
			if (!reader.OrderReference(rows, 0, verticesPerRow, matrix, renderingIntent))
			{
				return;
			}
			int currentRow = 0;
			while (true)
			{
				// The halves swap roles on each pass. With VerticesPerRow 3, the first pass reads
				// into slots 3..5 and the next pass reads into 0..2, overwriting the older row.
				int currentOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;
				// The loop ends only when a row cannot be read.
				if (!reader.OrderReference(rows, nextOffset, verticesPerRow, matrix, renderingIntent))
				{
					return;
				}
				ActivatorService[] triangle = new ActivatorService[3];
				// Each cell is split along its diagonal from current[column] to next[column - 1].
				// The first triangle adds current[column - 1] and the second adds next[column].
				// The same array is reused, so only the third slot changes between the two fills.
				for (int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = rows[currentOffset + column];
					triangle[1] = rows[nextOffset + column - 1];
					triangle[2] = rows[currentOffset + column - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = rows[nextOffset + column];
					FillTriangle(surface, alpha, triangle);
				}
				// The row just read becomes the current row for the next pass.
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Same lattice walk as the int overload, for byte strip surfaces.
		/// </summary>
		internal static void EditMethod(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2)
			{
				return;
			}
			ContextStack reader = new ContextStack();
			if (!reader.TestToolbar(shading))
			{
				return;
			}
			ActivatorService[] rows = new ActivatorService[verticesPerRow * 2];
			for (int index = 0; index < rows.Length; index++)
			{
				rows[index] = new ActivatorService();
			}
			if (!reader.OrderReference(rows, 0, verticesPerRow, matrix, renderingIntent))
			{
				return;
			}
			int currentRow = 0;
			while (true)
			{
				int currentOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;
				if (!reader.OrderReference(rows, nextOffset, verticesPerRow, matrix, renderingIntent))
				{
					return;
				}
				ActivatorService[] triangle = new ActivatorService[3];
				for (int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = rows[currentOffset + column];
					triangle[1] = rows[nextOffset + column - 1];
					triangle[2] = rows[currentOffset + column - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = rows[nextOffset + column];
					FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Scan-converts one triangle into an int strip surface with Gouraud colouring: colours are
		/// interpolated along the edges for each row, then across the row.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, ActivatorService[] vertices)
		{
			// urlDisposed holds the vertex y (it is passed as the y argument of IntersectEdge),
			// and userDataCollection holds x.
			double minY = vertices[0].urlDisposed;
			double maxY = vertices[0].urlDisposed;
			for (int index = 1; index < 3; index++)
			{
				if (minY > vertices[index].urlDisposed)
				{
					minY = vertices[index].urlDisposed;
				}
				if (maxY < vertices[index].urlDisposed)
				{
					maxY = vertices[index].urlDisposed;
				}
			}
			// A triangle with no height covers no rows and is skipped.
			if (minY == maxY)
			{
				return;
			}
			// The row range is widened to whole rows and clamped to the surface, so partly covered
			// rows are still visited.
			int startRow = (int)System.Math.Floor(minY);
			int endRow = (int)System.Math.Ceiling(maxY);
			if (startRow < 0)
			{
				startRow = 0;
			}
			int width = surface.Width;
			int height = surface.Height;
			byte[] pixel = new byte[4];
			// Three slots are needed because a row passing exactly through a vertex can hit all
			// three edges. Only rows with exactly two hits are filled.
			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];
			// Int rows use the little-endian 0xAARRGGBB byte order, as in the gradient routines.
			int redIndex = 2;
			int greenIndex = 1;
			int blueIndex = 0;
			int alphaIndex = 3;
			int[][] bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (int row = startRow; row <= endRow; row++)
			{
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					ActivatorService start = vertices[edge];
					ActivatorService end = vertices[(edge + 1) % 3];
					// Here userDataCollection is the vertex field, not the class constant of the
					// same name.
					if (IntersectEdge(row, start.userDataCollection, start.urlDisposed,
						end.userDataCollection, end.urlDisposed, ref edgeX[count]))
					{
						// valuesAvailable, captionSet and parentWrapper are the vertex colour
						// channels, interpolated with the same ratio IntersectEdge uses for x. The
						// division cannot be by zero, because horizontal edges were rejected.
						edgeRed[count] = start.valuesAvailable +
							(end.valuesAvailable - start.valuesAvailable) * (row - start.urlDisposed) / (end.urlDisposed - start.urlDisposed);
						edgeGreen[count] = start.captionSet + (end.captionSet - start.captionSet) * (row - start.urlDisposed) / (end.urlDisposed - start.urlDisposed);
						edgeBlue[count] = start.parentWrapper +
							(end.parentWrapper - start.parentWrapper) * (row - start.urlDisposed) / (end.urlDisposed - start.urlDisposed);
						count++;
					}
				}
				if (count == 2)
				{
					int left, right, startColumn, endColumn, leftEdge, rightEdge;
					// Whichever crossing lies further left sets left and its colours. The span is
					// then widened outward to whole columns.
					if (edgeX[0] < edgeX[1])
					{
						left = (int)System.Math.Floor(edgeX[0]);
						right = (int)System.Math.Ceiling(edgeX[1]);
						leftEdge = 0;
						rightEdge = 1;
					}
					else
					{
						left = (int)System.Math.Floor(edgeX[1]);
						right = (int)System.Math.Ceiling(edgeX[0]);
						leftEdge = 1;
						rightEdge = 0;
					}
					startColumn = left;
					endColumn = right;
					// The span is clamped to the surface width. The starting colour is advanced by
					// the columns cut off on the left so the gradient stays aligned.
					if (startColumn < 0)
					{
						startColumn = 0;
					}
					if (endColumn > width)
					{
						endColumn = width;
					}
					// The colour change per column across the unclamped span.
					double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
					double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
					double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
					double red = edgeRed[leftEdge] + (startColumn - left) * redStep;
					double green = edgeGreen[leftEdge] + (startColumn - left) * greenStep;
					double blue = edgeBlue[leftEdge] + (startColumn - left) * blueStep;
					for (int column = startColumn; column < endColumn; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						// Channels are taken as 0..1 and scaled with rounding. For example 1.0
						// gives 255 and 0.5 gives 128.
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);
						// Writes four bytes at byte offset column * 4, which is the int at index
						// column.
						System.Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Same scan conversion as the int overload, for byte rows with pixels in R, G, B, A order.
		/// </summary>
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, ActivatorService[] vertices)
		{
			double minY = vertices[0].urlDisposed;
			double maxY = vertices[0].urlDisposed;
			for (int index = 1; index < 3; index++)
			{
				if (minY > vertices[index].urlDisposed)
				{
					minY = vertices[index].urlDisposed;
				}
				if (maxY < vertices[index].urlDisposed)
				{
					maxY = vertices[index].urlDisposed;
				}
			}
			if (minY == maxY)
			{
				return;
			}
			int startRow = (int)System.Math.Floor(minY);
			int endRow = (int)System.Math.Ceiling(maxY);
			if (startRow < 0)
			{
				startRow = 0;
			}
			int width = surface.Width;
			int height = surface.Height;
			byte[] pixel = new byte[4];
			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];
			int redIndex = 0;
			int greenIndex = 1;
			int blueIndex = 2;
			int alphaIndex = 3;
			byte[][] bitmap = surface.Bitmap;
			pixel[alphaIndex] = (byte)alpha;
			if (endRow >= height)
			{
				endRow = height - 1;
			}
			for (int row = startRow; row <= endRow; row++)
			{
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					ActivatorService start = vertices[edge];
					ActivatorService end = vertices[(edge + 1) % 3];
					if (IntersectEdge(row, start.userDataCollection, start.urlDisposed,
						end.userDataCollection, end.urlDisposed, ref edgeX[count]))
					{
						edgeRed[count] = start.valuesAvailable +
							(end.valuesAvailable - start.valuesAvailable) * (row - start.urlDisposed) / (end.urlDisposed - start.urlDisposed);
						edgeGreen[count] = start.captionSet + (end.captionSet - start.captionSet) * (row - start.urlDisposed) / (end.urlDisposed - start.urlDisposed);
						edgeBlue[count] = start.parentWrapper +
							(end.parentWrapper - start.parentWrapper) * (row - start.urlDisposed) / (end.urlDisposed - start.urlDisposed);
						count++;
					}
				}
				if (count == 2)
				{
					int left, right, startColumn, endColumn, leftEdge, rightEdge;
					if (edgeX[0] < edgeX[1])
					{
						left = (int)System.Math.Floor(edgeX[0]);
						right = (int)System.Math.Ceiling(edgeX[1]);
						leftEdge = 0;
						rightEdge = 1;
					}
					else
					{
						left = (int)System.Math.Floor(edgeX[1]);
						right = (int)System.Math.Ceiling(edgeX[0]);
						leftEdge = 1;
						rightEdge = 0;
					}
					startColumn = left;
					endColumn = right;
					if (startColumn < 0)
					{
						startColumn = 0;
					}
					if (endColumn > width)
					{
						endColumn = width;
					}
					double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
					double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
					double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
					double red = edgeRed[leftEdge] + (startColumn - left) * redStep;
					double green = edgeGreen[leftEdge] + (startColumn - left) * greenStep;
					double blue = edgeBlue[leftEdge] + (startColumn - left) * blueStep;
					for (int column = startColumn; column < endColumn; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);
						System.Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		#endregion

		#region PdfRenderingSurface

		/// <summary>
		/// Function-based shading on a flat surface, stored as one array of rows of width pixels
		/// each. It picks the int or byte bitmap at run time and draws nothing for any other
		/// surface type.
		/// </summary>
		internal static void CheckStub(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfMatrix inverseMatrix = GetInverseShadingMatrix(shading, matrix);
			if (inverseMatrix == null)
			{
				return;
			}
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);
			int width = surface.Width;
			int height = surface.Height;

			double[] point = new double[2];
			double[] color;
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;
			// Int surfaces receive packed 0xAARRGGBB values, and byte surfaces receive four R, G,
			// B, A bytes per pixel.
			PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
			if (intSurface != null)
			{
				int[] bitmap = intSurface.Bitmap;
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverseMatrix.TransformPoint(ref x, ref y);
						if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
						{
							point[0] = x;
							point[1] = y;
							color = shading.CalculateColor(point);
							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
							// The flat index of pixel (column, row) is row * width + column.
							bitmap[row * width + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
						}
					}
				}
			}
			else
			{
				PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
				if (byteSurface != null)
				{
					byte[] bitmap = byteSurface.Bitmap;
					for (int row = 0; row < height; row++)
					{
						for (int column = 0; column < width; column++)
						{
							double x = column;
							double y = row;
							inverseMatrix.TransformPoint(ref x, ref y);
							if (!(x < xMin) && !(x > xMax) && !(y < yMin) && !(y > yMax))
							{
								point[0] = x;
								point[1] = y;
								color = shading.CalculateColor(point);
								shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
								// On byte surfaces the same pixel starts at byte (row * width +
								// column) * 4.
								System.Buffer.BlockCopy(rgba, 0, bitmap, (row * width + column) * 4, 4);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Axial shading on a flat surface. Only the channel order depends on whether the bitmap
		/// holds ints or bytes.
		/// </summary>
		internal static void UnregisterDirectory(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 4)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}
			int width = surface.Width;
			int height = surface.Height;
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = dx * dx + dy * dy;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			// Typed as Array so one BlockCopy call serves both the int and the byte bitmap, since
			// BlockCopy counts bytes in either case.
			Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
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
			// If the surface is neither the int nor the byte kind, bitmap stays null and the
			// method draws nothing.
			if (bitmap != null)
			{
				double[] input = new double[1];
				double[] color;
				byte[] colorTable = new byte[256 * 4];
				byte[] rgb = new byte[3];
				for (int index = 0; index < ConditionTree.userDataCollection; index++)
				{
					input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
					colorTable[4 * index + alphaIndex] = (byte)alpha;
					colorTable[4 * index + redIndex] = rgb[0];
					colorTable[4 * index + greenIndex] = rgb[1];
					colorTable[4 * index + blueIndex] = rgb[2];
				}
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverseMatrix.TransformPoint(ref x, ref y);
						int colorIndex = (int)(((x - x0) * dx + (y - y0) * dy) / lengthSquared * 255);
						if (colorIndex < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							colorIndex = 0;
						}
						else if (colorIndex >= ConditionTree.userDataCollection)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							colorIndex = 255;
						}
						// For an int bitmap this byte offset lands on the int at row * width +
						// column.
						System.Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial shading on a flat surface, using the same quadratic and root choice as the strip
		/// overloads.
		/// </summary>
		internal static void TogglePage(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if (coords == null || coords.Length < 6)
			{
				return;
			}
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);
			double domainStart = 0;
			double domainEnd = 1;
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (domain != null)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}
			double coefficientA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
			int width = surface.Width;
			int height = surface.Height;
			PdfMatrix inverseMatrix = new PdfMatrix(matrix);
			inverseMatrix.Invert();
			bool startContainsEnd = false;
			if (r0 > r1)
			{
				if ((int)System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
				{
					startContainsEnd = true;
				}
			}
			Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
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
			// Nothing is drawn unless the surface is one of the two known bitmap kinds.
			if (bitmap != null)
			{
				double[] input = new double[1];
				double[] color;
				byte[] colorTable = new byte[256 * 4];
				byte[] rgb = new byte[3];
				for (int index = 0; index < ConditionTree.userDataCollection; index++)
				{
					input[0] = (domainEnd - domainStart) * index / 256 + domainStart;
					color = shading.CalculateColor(input);
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
					colorTable[4 * index + alphaIndex] = (byte)alpha;
					colorTable[4 * index + redIndex] = rgb[0];
					colorTable[4 * index + greenIndex] = rgb[1];
					colorTable[4 * index + blueIndex] = rgb[2];
				}
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						double x = column;
						double y = row;
						inverseMatrix.TransformPoint(ref x, ref y);
						double coefficientB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));
						double coefficientC = (x - x0) * (x - x0) + (y - y0) * (y - y0) - r0 * r0;
						double t;
						int colorIndex;
						if (coefficientA == 0)
						{
							t = -coefficientC / coefficientB;
						}
						else
						{
							double discriminant = coefficientB * coefficientB - 4 * coefficientA * coefficientC;
							if (discriminant < 0)
							{
								continue;
							}
							double root = System.Math.Sqrt(discriminant);
							double lowerRoot;
							double upperRoot;
							if (coefficientA > 0)
							{
								lowerRoot = (-coefficientB - root) / (2 * coefficientA);
								upperRoot = (-coefficientB + root) / (2 * coefficientA);
							}
							else
							{
								upperRoot = (-coefficientB - root) / (2 * coefficientA);
								lowerRoot = (-coefficientB + root) / (2 * coefficientA);
							}
							if (startContainsEnd)
							{
								if (lowerRoot >= 0 || shading.Extend[0])
								{
									t = lowerRoot;
								}
								else
								{
									t = upperRoot;
								}
							}
							else
							{
								if (upperRoot <= 1 || shading.Extend[1])
								{
									t = upperRoot;
								}
								else
								{
									t = lowerRoot;
								}
							}
							if (r0 + t * (r1 - r0) < 0)
							{
								continue;
							}
						}

						colorIndex = (int)(t * 255);
						if (colorIndex < 0)
						{
							if (!shading.Extend[0])
							{
								continue;
							}
							colorIndex = 0;
						}
						if (colorIndex >= ConditionTree.userDataCollection)
						{
							if (!shading.Extend[1])
							{
								continue;
							}
							colorIndex = 255;
						}
						System.Buffer.BlockCopy(colorTable, colorIndex * 4, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh on a flat surface. The vertex window logic is shared with the
		/// strip overloads.
		/// </summary>
		internal static void JoinSelection(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			ContextStack reader = new ContextStack();
			if (!reader.TestToolbar(shading))
			{
				return;
			}
			ActivatorService[] triangle = new ActivatorService[] { new ActivatorService(), new ActivatorService(), new ActivatorService() };
			while (!reader.RebuildPackage)
			{
				ActivatorService vertex = new ActivatorService();
				int edgeFlag = reader.AddFunction(vertex, matrix, renderingIntent);
				if (edgeFlag == 0)
				{
					triangle[0] = vertex;
					for (int index = 1; index < 3; index++)
					{
						reader.AddFunction(triangle[index], matrix, renderingIntent);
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
		/// Lattice mesh on a flat surface. Rows are read into two alternating halves of one buffer
		/// until a read fails.
		/// </summary>
		internal static void EditMethod(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
		{
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (verticesPerRow < 2)
			{
				return;
			}
			ContextStack reader = new ContextStack();
			if (!reader.TestToolbar(shading))
			{
				return;
			}
			ActivatorService[] rows = new ActivatorService[verticesPerRow * 2];
			for (int index = 0; index < rows.Length; index++)
			{
				rows[index] = new ActivatorService();
			}
			if (!reader.OrderReference(rows, 0, verticesPerRow, matrix, renderingIntent))
			{
				return;
			}
			int currentRow = 0;
			while (true)
			{
				int currentOffset = currentRow * verticesPerRow;
				int nextOffset = (1 - currentRow) * verticesPerRow;
				if (!reader.OrderReference(rows, nextOffset, verticesPerRow, matrix, renderingIntent))
				{
					return;
				}
				ActivatorService[] triangle = new ActivatorService[3];
				for (int column = 1; column < verticesPerRow; column++)
				{
					triangle[0] = rows[currentOffset + column];
					triangle[1] = rows[nextOffset + column - 1];
					triangle[2] = rows[currentOffset + column - 1];
					FillTriangle(surface, alpha, triangle);
					triangle[2] = rows[nextOffset + column];
					FillTriangle(surface, alpha, triangle);
				}
				currentRow = 1 - currentRow;
			}
		}

		/// <summary>
		/// Scan-converts one Gouraud-coloured triangle into a flat surface. The int or byte channel
		/// order is chosen from the surface's concrete type.
		/// </summary>
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, ActivatorService[] vertices)
		{
			double minY = vertices[0].urlDisposed;
			double maxY = vertices[0].urlDisposed;
			for (int index = 1; index < 3; index++)
			{
				if (minY > vertices[index].urlDisposed)
				{
					minY = vertices[index].urlDisposed;
				}
				if (maxY < vertices[index].urlDisposed)
				{
					maxY = vertices[index].urlDisposed;
				}
			}
			if (minY == maxY)
			{
				return;
			}
			int startRow = (int)System.Math.Floor(minY);
			int endRow = (int)System.Math.Ceiling(maxY);
			if (startRow < 0)
			{
				startRow = 0;
			}
			int width = surface.Width;
			int height = surface.Height;
			byte[] pixel = new byte[4];
			double[] edgeX = new double[3];
			double[] edgeRed = new double[3];
			double[] edgeGreen = new double[3];
			double[] edgeBlue = new double[3];

			// The channel positions and bitmap chosen here set the pixel layout for every write
			// below.
			Array bitmap = null;
			int redIndex = 0;
			int greenIndex = 0;
			int blueIndex = 0;
			int alphaIndex = 0;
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
			// The alpha byte is written once and shared by every pixel of this triangle.
			pixel[alphaIndex] = (byte)alpha;
			if (endRow >= height)
			{
				endRow = height - 1;
			}

			for (int row = startRow; row <= endRow; row++)
			{
				int count = 0;
				for (int edge = 0; edge < 3; edge++)
				{
					ActivatorService start = vertices[edge];
					ActivatorService end = vertices[(edge + 1) % 3];
					if (IntersectEdge(row, start.userDataCollection, start.urlDisposed,
						end.userDataCollection, end.urlDisposed, ref edgeX[count]))
					{
						edgeRed[count] = start.valuesAvailable +
							(end.valuesAvailable - start.valuesAvailable) * (row - start.urlDisposed) / (end.urlDisposed - start.urlDisposed);
						edgeGreen[count] = start.captionSet + (end.captionSet - start.captionSet) * (row - start.urlDisposed) / (end.urlDisposed - start.urlDisposed);
						edgeBlue[count] = start.parentWrapper +
							(end.parentWrapper - start.parentWrapper) * (row - start.urlDisposed) / (end.urlDisposed - start.urlDisposed);
						count++;
					}
				}
				if (count == 2)
				{
					int left, right, startColumn, endColumn, leftEdge, rightEdge;
					if (edgeX[0] < edgeX[1])
					{
						left = (int)System.Math.Floor(edgeX[0]);
						right = (int)System.Math.Ceiling(edgeX[1]);
						leftEdge = 0;
						rightEdge = 1;
					}
					else
					{
						left = (int)System.Math.Floor(edgeX[1]);
						right = (int)System.Math.Ceiling(edgeX[0]);
						leftEdge = 1;
						rightEdge = 0;
					}
					startColumn = left;
					endColumn = right;
					if (startColumn < 0)
					{
						startColumn = 0;
					}
					if (endColumn > width)
					{
						endColumn = width;
					}
					double redStep = (edgeRed[rightEdge] - edgeRed[leftEdge]) / (right - left);
					double greenStep = (edgeGreen[rightEdge] - edgeGreen[leftEdge]) / (right - left);
					double blueStep = (edgeBlue[rightEdge] - edgeBlue[leftEdge]) / (right - left);
					double red = edgeRed[leftEdge] + (startColumn - left) * redStep;
					double green = edgeGreen[leftEdge] + (startColumn - left) * greenStep;
					double blue = edgeBlue[leftEdge] + (startColumn - left) * blueStep;
					for (int column = startColumn; column < endColumn; column++)
					{
						red += redStep;
						green += greenStep;
						blue += blueStep;
						pixel[redIndex] = (byte)(red * 255 + 0.5);
						pixel[greenIndex] = (byte)(green * 255 + 0.5);
						pixel[blueIndex] = (byte)(blue * 255 + 0.5);
						// The byte offset (row * width + column) * 4 addresses the same pixel for
						// both the int and the byte bitmap.
						System.Buffer.BlockCopy(pixel, 0, bitmap, (row * width + column) * 4, 4);
					}
				}
			}
		}

		#endregion
	}
}
