/*
 * Rasterizes PDF shading dictionaries into 32-bit pixel buffers: function-based
 * (DisconnectMethod), axial (QuoteNode), radial (QuoteVector), free-form mesh (UncheckMemory) and
 * lattice mesh (BatchBuild). Each entry point has three overloads: strip surfaces with one int[]
 * or byte[] per row, and a flat PdfRenderingSurface whose storage type is tested at run time. The
 * analytic methods map each pixel back through an inverted matrix, call CalculateColor and
 * ColorSpace.ConvertToRgb, and write four bytes with categoryToken as alpha. The mesh methods read
 * vertices through MenuEventArgs and hand each triangle to AllocateDirectory, which scans rows
 * using NavigateDomain and interpolates color linearly.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Win.Aurora
{
	/// <summary>
	/// Holds no instance state; every method is static and allocates its own tables and scratch
	/// arrays on each call, so nothing is carried from one call to the next.
	/// </summary>
	internal class QueueInvoker
	{
		/// <summary>
		/// Color table size and index bound, 1 &lt;&lt; 8 = 256. Every method has a parameter of
		/// the same name that hides this constant, so method bodies must reach it as
		/// QueueInvoker.previousWindow; dropping the class prefix there would silently use the
		/// parameter instead.
		/// </summary>
		internal const int previousWindow = 1 << 8;
		public QueueInvoker()
		{
		}

		/// <summary>
		/// Builds the matrix that DisconnectMethod applies to device pixel coordinates before
		/// testing them against the shading's Domain. It inverts a matrix made from childManager,
		/// inverts a matrix made from the shading's own Matrix entry, and combines the two with
		/// Multiply(..., true).
		/// </summary>
		private static PdfMatrix AllocateConnection(GraphicShading previousWindow, PdfMatrix childManager)
		{
			// Used unchanged when the shading has no Matrix array, so only the inverted
			// childManager then contributes to the result.
			PdfMatrix firstId = new PdfMatrix();
			// The entry is used only when it is a PdfCosArray; its first six elements are read as
			// the six matrix coefficients in order.
			PdfCosArray categoryToken = previousWindow.CosShading[PdfNames.Matrix] as PdfCosArray;
			if (categoryToken != null)
			{
				firstId = new PdfMatrix(categoryToken.GetElementAsNumber(0), categoryToken.GetElementAsNumber(1), categoryToken.GetElementAsNumber(2), categoryToken.GetElementAsNumber(3), categoryToken.GetElementAsNumber(4), categoryToken.GetElementAsNumber(5));
			}
			// The inversions are done on newly constructed matrices, and the product is built in
			// activeFont, which is what the method returns.
			PdfMatrix activeFont = new PdfMatrix(childManager);
			activeFont.Invert();
			PdfMatrix versionEnabled = new PdfMatrix(firstId);
			versionEnabled.Invert();
			activeFont.Multiply(versionEnabled, true);
			return activeFont;
		}

		/// <summary>
		/// Finds where the edge from (childManager, firstId) to (categoryToken, activeFont) crosses
		/// scanline previousWindow, writing the x of the crossing into versionEnabled. Returns
		/// false and leaves versionEnabled unchanged when the edge does not cross that row.
		/// </summary>
		private static bool NavigateDomain(int previousWindow, double childManager, double firstId, double categoryToken, double activeFont, ref double versionEnabled)
		{
			// A horizontal edge never reports a crossing; this also keeps the division below from
			// having a zero denominator.
			if (firstId == activeFont)
			{
				return false;
			}
			// The row range is half-open, [lower y, upper y), whichever endpoint is lower. A
			// vertex shared by two edges is then counted by only one of them, so a row through a
			// triangle's middle vertex still yields exactly two crossings in AllocateDirectory.
			if (firstId < activeFont)
			{
				if (previousWindow < firstId || previousWindow >= activeFont)
				{
					return false;
				}
			}
			else if (previousWindow < activeFont || previousWindow >= firstId)
			{
				return false;
			}
			// Linear interpolation along the edge. Example: edge (0,0) to (10,20) at row 5 gives 0
			// + 10 × 5 / 20 = 2.5; row 20 is rejected above because it equals the upper end.
			versionEnabled = childManager + (categoryToken - childManager) * (previousWindow - firstId) / (activeFont - firstId);
			return true;
		}

		/// <summary>
		/// Function-based shading onto an int strip surface. Every pixel of the surface is visited,
		/// mapped into shading space by the matrix from AllocateConnection, and painted only if it
		/// lands inside the Domain rectangle; pixels outside keep whatever the bitmap already held.
		/// </summary>
		internal static void DisconnectMethod(GraphicShading previousWindow, PdfStripRenderingSurface<int> childManager, PdfMatrix firstId, int categoryToken, int activeFont)
		{
			PdfMatrix versionEnabled = AllocateConnection(previousWindow, firstId);
			if (versionEnabled == null)
			{
				return;
			}
			// Domain is read as [xmin xmax ymin ymax]; a missing or non-array entry falls back to
			// the unit square [0 1 0 1].
			PdfCosArray tokenList = previousWindow.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			// A Domain with fewer than four numbers draws nothing rather than reading past the
			// array.
			if (tokenList.Length < 4)
			{
				return;
			}
			double requestPaint = tokenList.GetElementAsNumber(0);
			double buttonClear = tokenList.GetElementAsNumber(1);
			double mNPOWItem = tokenList.GetElementAsNumber(2);
			double mNPOWSeparator = tokenList.GetElementAsNumber(3);
			int menuWindow = childManager.Width;
			int currentFontAndSize = childManager.Height;
			// Reused input buffer for CalculateColor, holding the mapped (x, y) of the current
			// pixel.
			double[] commandLine = new double[2];
			double[] renderColor;
			byte[] renderColorByte = new byte[4];
			// Slot 3 is preset once with the alpha value; each pixel's conversion writes its color
			// from offset 0, so slot 3 keeps the alpha across the whole loop.
			renderColorByte[3] = (byte)categoryToken;
			int[][] renderBitmap = childManager.Bitmap;
			for (int y = 0; y < currentFontAndSize; y++)
			{
				for (int x = 0; x < menuWindow; x++)
				{
					// The integer pixel index itself is transformed, with no half-pixel offset, so
					// pixel (0,0) samples the matrix image of point (0,0).
					double rX = x;
					double rY = y;
					versionEnabled.TransformPoint(ref rX, ref rY);
					// Bounds are inclusive, so points exactly on the Domain edge are still
					// painted.
					if (rX < requestPaint || rX > buttonClear || rY < mNPOWItem || rY > mNPOWSeparator)
					{
						continue;
					}
					commandLine[0] = rX;
					commandLine[1] = rY;
					renderColor = previousWindow.CalculateColor(commandLine);
					previousWindow.ColorSpace.ConvertToRgb(renderColor, 0, renderColorByte, 0, activeFont);
					// Packs alpha into the top byte and the three converted bytes below it.
					// Example: alpha 255 with bytes 10, 20, 30 gives 0xFF0A141E.
					renderBitmap[y][x] = (categoryToken << 24) + (renderColorByte[0] << 16) + (renderColorByte[1] << 8) + renderColorByte[2];
				}
			}
		}

		/// <summary>
		/// Same algorithm as the int strip overload; only the final write differs, copying four raw
		/// bytes per pixel into the row array.
		/// </summary>
		internal static void DisconnectMethod(GraphicShading previousWindow, PdfStripRenderingSurface<byte> childManager, PdfMatrix firstId, int categoryToken, int activeFont)
		{
			PdfMatrix versionEnabled = AllocateConnection(previousWindow, firstId);
			if (versionEnabled == null)
			{
				return;
			}
			PdfCosArray tokenList = previousWindow.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (tokenList.Length < 4)
			{
				return;
			}
			double requestPaint = tokenList.GetElementAsNumber(0);
			double buttonClear = tokenList.GetElementAsNumber(1);
			double mNPOWItem = tokenList.GetElementAsNumber(2);
			double mNPOWSeparator = tokenList.GetElementAsNumber(3);
			int menuWindow = childManager.Width;
			int currentFontAndSize = childManager.Height;
			double[] commandLine = new double[2];
			double[] renderColor;
			byte[] renderColorByte = new byte[4];
			// Alpha sits at byte 3 of every pixel, after the three converted bytes.
			renderColorByte[3] = (byte)categoryToken;
			byte[][] renderBitmap = childManager.Bitmap;
			for (int y = 0; y < currentFontAndSize; y++)
			{
				for (int x = 0; x < menuWindow; x++)
				{
					double rX = x;
					double rY = y;
					versionEnabled.TransformPoint(ref rX, ref rY);
					if (rX < requestPaint || rX > buttonClear || rY < mNPOWItem || rY > mNPOWSeparator)
					{
						continue;
					}
					commandLine[0] = rX;
					commandLine[1] = rY;
					renderColor = previousWindow.CalculateColor(commandLine);
					previousWindow.ColorSpace.ConvertToRgb(renderColor, 0, renderColorByte, 0, activeFont);
					// x << 2 is the byte offset of pixel x in a row that stores four bytes per
					// pixel.
					Buffer.BlockCopy(renderColorByte, 0, renderBitmap[y], x << 2, 4);
				}
			}
		}

		/// <summary>
		/// Axial shading onto an int strip surface. A 256-entry color table is built from the
		/// Domain first; each pixel is then projected onto the axis between the two Coords points,
		/// the projection is scaled to a table index, and out-of-range indices are either clamped
		/// or skipped according to Extend.
		/// </summary>
		internal static void QuoteNode(GraphicShading previousWindow, PdfStripRenderingSurface<int> childManager, PdfMatrix firstId, int categoryToken, int activeFont)
		{
			PdfCosArray shadingList = previousWindow.CosShading[PdfNames.Coords] as PdfCosArray;
			// Without at least four Coords numbers there is no axis, so nothing is drawn.
			if (shadingList == null || shadingList.Length < 4)
			{
				return;
			}
			// Coords are read as [x0 y0 x1 y1]: start point (requestPaint, buttonClear), end point
			// (mNPOWItem, mNPOWSeparator).
			double requestPaint = shadingList.GetElementAsNumber(0);
			double buttonClear = shadingList.GetElementAsNumber(1);
			double mNPOWItem = shadingList.GetElementAsNumber(2);
			double mNPOWSeparator = shadingList.GetElementAsNumber(3);
			// Domain defaults to [0 1]; it is used only when the array has at least two entries,
			// otherwise the defaults stand.
			double propertyWindow = 0.0;
			double caseWindow = 1.0;
			PdfCosArray renderToken = previousWindow.CosShading[PdfNames.Domain] as PdfCosArray;
			if (renderToken != null)
			{
				if (renderToken.Length > 1)
				{
					propertyWindow = renderToken.GetElementAsNumber(0);
					caseWindow = renderToken.GetElementAsNumber(1);
				}
			}
			int patternCanvas = childManager.Width;
			int menuWindow = childManager.Height;
			// Axis vector and its squared length; the projection below divides by xyFV so that the
			// start point maps to 0 and the end point to 1.
			double outWidth = mNPOWItem - requestPaint;
			double outHeight = mNPOWSeparator - buttonClear;
			double xyFV = outWidth * outWidth + outHeight * outHeight;
			// Pixels are mapped into shading space with the inverse of the supplied matrix.
			PdfMatrix propertyReset = new PdfMatrix(firstId);
			propertyReset.Invert();
			int[][] renderBitmap = childManager.Bitmap;
			// Byte offsets inside each 4-byte table entry. By offset the entry holds converted
			// byte 2, byte 1, byte 0, then alpha, whatever the local names say; read back as an
			// int on a little-endian machine this gives the alpha<<24 | b0<<16 | b1<<8 | b2
			// packing of DisconnectMethod.
			int NPOW_COLOR_Blue = 3;
			int NPOW_COLOR_Red = 2;
			int NPOW_COLOR_Green = 1;
			int NPOW_COLOR_Alpha = 0;
			// One-element input array reused for every CalculateColor call.
			double[] commandLine = { 0.0 };
			double[] renderColor;
			// 256 entries of 4 bytes, 1024 bytes in all.
			byte[] renderColorByte = new byte[QueueInvoker.previousWindow << 2];
			byte[] currentColor = new byte[3];
			for (int SHADING_COLOR_TABLE_SIZE = 0; SHADING_COLOR_TABLE_SIZE < QueueInvoker.previousWindow; SHADING_COLOR_TABLE_SIZE++)
			{
				// Entry i samples t = t0 + (t1 − t0) × i / 256. With Domain [0 1], entry 128 uses
				// t = 0.5 and entry 255 uses t = 255/256, so the table stops just short of t1.
				commandLine[0] = ((caseWindow - propertyWindow) * SHADING_COLOR_TABLE_SIZE / 256.0) + propertyWindow;
				renderColor = previousWindow.CalculateColor(commandLine);
				previousWindow.ColorSpace.ConvertToRgb(renderColor, 0, currentColor, 0, activeFont);
				// The stray second semicolon is an empty statement and has no effect.
				renderColorByte[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Blue] = (byte)categoryToken; ;
				renderColorByte[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Red] = currentColor[0];
				renderColorByte[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Green] = currentColor[1];
				renderColorByte[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Alpha] = currentColor[2];
			}
			for (int y = 0; y < menuWindow; y++)
			{
				for (int x = 0; x < patternCanvas; x++)
				{
					double rX = x;
					double rY = y;
					propertyReset.TransformPoint(ref rX, ref rY);
					// Projection parameter scaled by 255 and truncated toward zero. Example: axis
					// (0,0)→(100,0) and a pixel mapping to (50,7) gives (50 × 100 + 7 × 0) / 10000
					// = 0.5, times 255 = 127.5, index 127.
					int buildPoint = (int)((((rX - requestPaint) * outWidth + (rY - buttonClear) * outHeight) / xyFV) * 0xFF);
					// Before the start point: drawn with entry 0 only when Extend[0] is set,
					// otherwise the pixel is left untouched.
					if (buildPoint < 0)
					{
						if (!previousWindow.Extend[0]) continue;
						buildPoint = 0;
					}
					else if (buildPoint >= QueueInvoker.previousWindow)
					{
						if (!previousWindow.Extend[1]) continue;
						buildPoint = 0xFF;
					};
					// Copies one 4-byte table entry into the row; x << 2 converts the pixel index
					// to a byte offset within the int row.
					Buffer.BlockCopy(renderColorByte, buildPoint << 2, renderBitmap[y], x << 2, 4);
				}
			}
		}

		/// <summary>
		/// Byte strip overload of the axial shading; the geometry and Extend handling match the int
		/// version, and only the byte order of each table entry differs.
		/// </summary>
		internal static void QuoteNode(GraphicShading previousWindow, PdfStripRenderingSurface<byte> childManager, PdfMatrix firstId, int categoryToken, int activeFont)
		{
			PdfCosArray shadingList = previousWindow.CosShading[PdfNames.Coords] as PdfCosArray;
			if (shadingList == null || shadingList.Length < 4)
			{
				return;
			}
			double requestPaint = shadingList.GetElementAsNumber(0);
			double buttonClear = shadingList.GetElementAsNumber(1);
			double mNPOWItem = shadingList.GetElementAsNumber(2);
			double mNPOWSeparator = shadingList.GetElementAsNumber(3);
			double propertyWindow = 0;
			double caseWindow = 1;
			PdfCosArray renderToken = previousWindow.CosShading[PdfNames.Domain] as PdfCosArray;
			if (renderToken != null)
			{
				if (renderToken.Length > 1)
				{
					propertyWindow = renderToken.GetElementAsNumber(0);
					caseWindow = renderToken.GetElementAsNumber(1);
				}
			}
			int patternCanvas = childManager.Width;
			int menuWindow = childManager.Height;
			double outWidth = mNPOWItem - requestPaint;
			double outHeight = mNPOWSeparator - buttonClear;
			double xyFV = outWidth * outWidth + outHeight * outHeight;
			PdfMatrix propertyReset = new PdfMatrix(firstId);
			propertyReset.Invert();
			// By offset each entry holds converted bytes 0, 1, 2 then alpha, the same order
			// DisconnectMethod writes to byte surfaces.
			int NPOW_COLOR_Blue = 0;
			int NPOW_COLOR_Red = 1;
			int NPOW_COLOR_Green = 2;
			int NPOW_COLOR_Alpha = 3;
			byte[][] renderBitmap = childManager.Bitmap;
			double[] commandLine = { 0.0 };
			double[] renderColor;
			byte[] renderColorByte = new byte[QueueInvoker.previousWindow << 2];
			byte[] currentColor = new byte[3];
			for (int SHADING_COLOR_TABLE_SIZE = 0; SHADING_COLOR_TABLE_SIZE < QueueInvoker.previousWindow; SHADING_COLOR_TABLE_SIZE++)
			{
				commandLine[0] = ((caseWindow - propertyWindow) * SHADING_COLOR_TABLE_SIZE / 256.0) + propertyWindow;
				renderColor = previousWindow.CalculateColor(commandLine);
				previousWindow.ColorSpace.ConvertToRgb(renderColor, 0, currentColor, 0, activeFont);
				renderColorByte[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Alpha] = (byte)categoryToken;
				renderColorByte[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Blue] = currentColor[0];
				renderColorByte[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Red] = currentColor[1];
				renderColorByte[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Green] = currentColor[2];
			}
			for (int y = 0; y < menuWindow; y++)
			{
				for (int x = 0; x < patternCanvas; x++)
				{
					double rX = x;
					double rY = y;
					propertyReset.TransformPoint(ref rX, ref rY);
					int buildPoint = (int)((((rX - requestPaint) * outWidth + (rY - buttonClear) * outHeight) / xyFV) * 0xFF);
					if (buildPoint < 0)
					{
						if (!previousWindow.Extend[0]) continue;
						buildPoint = 0x00;
					}
					else if (buildPoint >= QueueInvoker.previousWindow)
					{
						if (!previousWindow.Extend[1]) continue;
						buildPoint = 0xFF;
					};
					Buffer.BlockCopy(renderColorByte, buildPoint << 2, renderBitmap[y], x << 2, 4);
				}
			}
		}

		/// <summary>
		/// Radial shading onto an int strip surface. For each pixel it solves for the parameter s
		/// at which the interpolated circle between the two Coords circles passes through the
		/// pixel, picks one root using Extend and the circle layout, and looks s up in a 256-entry
		/// color table.
		/// </summary>
		internal static void QuoteVector(GraphicShading previousWindow, PdfStripRenderingSurface<int> childManager, PdfMatrix firstId, int categoryToken, int activeFont)
		{
			PdfCosArray shadingList = previousWindow.CosShading[PdfNames.Coords] as PdfCosArray;
			// Six Coords numbers are required, [x0 y0 r0 x1 y1 r1]; anything shorter draws
			// nothing.
			if (shadingList == null || shadingList.Length < 6)
			{
				return;
			}
			// Start circle centre (requestPaint, buttonClear) radius nativeStatus; end circle
			// centre (propertyWindow, caseWindow) radius mNPOWItem.
			double requestPaint = shadingList.GetElementAsNumber(0);
			double buttonClear = shadingList.GetElementAsNumber(1);
			double nativeStatus = shadingList.GetElementAsNumber(2);
			double propertyWindow = shadingList.GetElementAsNumber(3);
			double caseWindow = shadingList.GetElementAsNumber(4);
			double mNPOWItem = shadingList.GetElementAsNumber(5);
			// Domain t0 and t1, defaulting to 0 and 1 when the Domain array is missing or has
			// fewer than two entries.
			double mNPOWSeparator = 0;
			double propertyReset = 1;
			PdfCosArray patternCanvas = previousWindow.CosShading[PdfNames.Domain] as PdfCosArray;
			if (patternCanvas != null)
			{
				if (patternCanvas.Length > 1)
				{
					mNPOWSeparator = patternCanvas.GetElementAsNumber(0);
					propertyReset = patternCanvas.GetElementAsNumber(1);
				}
			}
			// Quadratic coefficient a = |c0 − c1|² − (r0 − r1)², constant for all pixels. It is
			// zero when one circle touches the other internally, which switches to the linear
			// solution below.
			double currentFontAndSize = (requestPaint - propertyWindow) * (requestPaint - propertyWindow) + (buttonClear - caseWindow) * (buttonClear - caseWindow) - (nativeStatus - mNPOWItem) * (nativeStatus - mNPOWItem);
			int menuWindow = childManager.Width;
			int patternExplorer = childManager.Height;
			PdfMatrix commandLine = new PdfMatrix(firstId);
			commandLine.Invert();
			// Set when the start circle is larger and the end circle lies inside it: the truncated
			// centre distance is less than r0 − r1. Example: r0 = 50, r1 = 10, centres 30.7 apart
			// gives (int)30.7 = 30 < 40, so the flag is set.
			bool renderBitmap = false;
			if (nativeStatus > mNPOWItem)
			{
				if ((int)System.Math.Sqrt((requestPaint - propertyWindow) * (requestPaint - propertyWindow) + (buttonClear - caseWindow) * (buttonClear - caseWindow)) < (nativeStatus - mNPOWItem))
				{
					renderBitmap = true;
				}
			}
			// By offset each entry holds converted byte 2, byte 1, byte 0, then alpha, matching
			// the int packing of the other int overloads.
			int NPOW_COLOR_Red = 2;
			int NPOW_COLOR_Green = 1;
			int NPOW_COLOR_Blue = 0;
			int NPOW_COLOR_Alpha = 3;
			int[][] renderColor = childManager.Bitmap;
			double[] renderColorByte = { 0.0 };
			double[] currentColor;
			byte[] NPOW_SHADING_COLOR_TABLE = new byte[QueueInvoker.previousWindow << 2];
			byte[] mergeVertical = new byte[3];
			for (int SHADING_COLOR_TABLE_SIZE = 0; SHADING_COLOR_TABLE_SIZE < QueueInvoker.previousWindow; SHADING_COLOR_TABLE_SIZE++)
			{
				// Same table sampling as the axial shading: t = t0 + (t1 − t0) × i / 256.
				renderColorByte[0] = ((propertyReset - mNPOWSeparator) * SHADING_COLOR_TABLE_SIZE / 256.0) + mNPOWSeparator;
				currentColor = previousWindow.CalculateColor(renderColorByte);
				previousWindow.ColorSpace.ConvertToRgb(currentColor, 0, mergeVertical, 0, activeFont);
				NPOW_SHADING_COLOR_TABLE[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Alpha] = (byte)categoryToken;
				NPOW_SHADING_COLOR_TABLE[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Red] = mergeVertical[0];
				NPOW_SHADING_COLOR_TABLE[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Green] = mergeVertical[1];
				NPOW_SHADING_COLOR_TABLE[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Blue] = mergeVertical[2];
			}
			for (int y = 0; y < patternExplorer; y++)
			{
				for (int x = 0; x < menuWindow; x++)
				{
					double rX = x;
					double rY = y;
					commandLine.TransformPoint(ref rX, ref rY);
					// b and c of the quadratic a·s² + b·s + c = 0, from requiring the pixel to lie
					// on the circle with centre c0 + s(c1 − c0) and radius r0 + s(r1 − r0).
					double paintNode = -2 * ((rX - requestPaint) * (propertyWindow - requestPaint) + (rY - buttonClear) * (caseWindow - buttonClear) + nativeStatus * (mNPOWItem - nativeStatus));
					double copyCanvas = (rX - requestPaint) * (rX - requestPaint) + (rY - buttonClear) * (rY - buttonClear) - nativeStatus * nativeStatus;
					double buildVector;
					// With a = 0 the equation is linear, s = −c / b. This branch skips the
					// negative-radius test applied to the quadratic roots.
					if (currentFontAndSize == 0)
					{
						buildVector = -copyCanvas / paintNode;
					}
					else
					{
						double drawLayout = paintNode * paintNode - 4 * currentFontAndSize * copyCanvas;
						// A negative discriminant means no circle of the family passes through the
						// pixel, so it is left untouched.
						if (drawLayout < 0)
						{
							continue;
						}
						double exportCanvas = System.Math.Sqrt(drawLayout);
						double reportList;
						double paintTemplate;
						// When a is negative the division flips the order, so the two assignments
						// are swapped. Either way reportList ends up as the smaller root and
						// paintTemplate as the larger.
						if (currentFontAndSize > 0)
						{
							reportList = (-paintNode - exportCanvas) / (2 * currentFontAndSize);
							paintTemplate = (-paintNode + exportCanvas) / (2 * currentFontAndSize);
						}
						else
						{
							paintTemplate = (-paintNode - exportCanvas) / (2 * currentFontAndSize);
							reportList = (-paintNode + exportCanvas) / (2 * currentFontAndSize);
						}
						// With the end circle inside the start circle, the smaller root is
						// preferred unless it is negative and Extend[0] is off. Otherwise the
						// larger root is preferred unless it exceeds 1 and Extend[1] is off.
						// Example: concentric circles, r0 = 0, r1 = 100, pixel 50 from centre: a =
						// −10000, b = 0, c = 2500, roots −0.5 and 0.5; 0.5 is chosen and its index
						// is 127.
						if (renderBitmap)
						{
							if (reportList >= 0 || previousWindow.Extend[0])
							{
								buildVector = reportList;
							}
							else
							{
								buildVector = paintTemplate;
							}
						}
						else if (paintTemplate <= 1 || previousWindow.Extend[1])
						{
							buildVector = paintTemplate;
						}
						else
						{
							buildVector = reportList;
						}
						// Pixels whose chosen circle would have a negative radius, r0 + s(r1 − r0)
						// < 0, are not painted.
						if ((nativeStatus + buildVector * (mNPOWItem - nativeStatus)) < 0)
						{
							continue;
						}
					}
					// Same clamping as the axial shading, but as two separate tests. After the
					// first test sets the index to 0, the second test cannot fire.
					int buildPoint = (int)(buildVector * 0xFF);
					if (buildPoint < 0)
					{
						if (!previousWindow.Extend[0]) continue;
						buildPoint = 0x00;
					}
					if (buildPoint >= QueueInvoker.previousWindow)
					{
						if (!previousWindow.Extend[1]) continue;
						buildPoint = 0xFF;
					}
					Buffer.BlockCopy(NPOW_SHADING_COLOR_TABLE, buildPoint << 2, renderColor[y], x << 2, 4);
				}
			}
		}

		/// <summary>
		/// Byte strip overload of the radial shading; only the byte order inside each table entry
		/// differs from the int version.
		/// </summary>
		internal static void QuoteVector(GraphicShading previousWindow, PdfStripRenderingSurface<byte> childManager, PdfMatrix firstId, int categoryToken, int activeFont)
		{
			PdfCosArray shadingList = previousWindow.CosShading[PdfNames.Coords] as PdfCosArray;
			if (shadingList == null || shadingList.Length < 6)
			{
				return;
			}
			double requestPaint = shadingList.GetElementAsNumber(0);
			double buttonClear = shadingList.GetElementAsNumber(1);
			double nativeStatus = shadingList.GetElementAsNumber(2);
			double propertyWindow = shadingList.GetElementAsNumber(3);
			double caseWindow = shadingList.GetElementAsNumber(4);
			double mNPOWItem = shadingList.GetElementAsNumber(5);
			double mNPOWSeparator = 0;
			double propertyReset = 1;
			PdfCosArray patternCanvas = previousWindow.CosShading[PdfNames.Domain] as PdfCosArray;
			if (patternCanvas != null)
			{
				if (patternCanvas.Length > 1)
				{
					mNPOWSeparator = patternCanvas.GetElementAsNumber(0);
					propertyReset = patternCanvas.GetElementAsNumber(1);
				}
			}
			double currentFontAndSize = (requestPaint - propertyWindow) * (requestPaint - propertyWindow) + (buttonClear - caseWindow) * (buttonClear - caseWindow) - (nativeStatus - mNPOWItem) * (nativeStatus - mNPOWItem);
			int menuWindow = childManager.Width;
			int patternExplorer = childManager.Height;
			PdfMatrix commandLine = new PdfMatrix(firstId);
			commandLine.Invert();
			bool renderBitmap = false;
			if (nativeStatus > mNPOWItem)
			{
				if ((int)System.Math.Sqrt((requestPaint - propertyWindow) * (requestPaint - propertyWindow) + (buttonClear - caseWindow) * (buttonClear - caseWindow)) < (nativeStatus - mNPOWItem))
				{
					renderBitmap = true;
				}
			}
			// By offset each entry holds converted bytes 0, 1, 2 then alpha, matching the other
			// byte overloads.
			int NPOW_COLOR_Blue = 2;
			int NPOW_COLOR_Red = 0;
			int NPOW_COLOR_Green = 1;
			int NPOW_COLOR_Alpha = 3;
			byte[][] renderColor = childManager.Bitmap;
			double[] renderColorByte = { 0.0 };
			double[] currentColor;
			byte[] NPOW_SHADING_COLOR_TABLE = new byte[QueueInvoker.previousWindow << 2];
			byte[] mergeVertical = new byte[3];
			for (int SHADING_COLOR_TABLE_SIZE = 0; SHADING_COLOR_TABLE_SIZE < QueueInvoker.previousWindow; SHADING_COLOR_TABLE_SIZE++)
			{
				renderColorByte[0] = ((propertyReset - mNPOWSeparator) * SHADING_COLOR_TABLE_SIZE / 256.0) + mNPOWSeparator;
				currentColor = previousWindow.CalculateColor(renderColorByte);
				previousWindow.ColorSpace.ConvertToRgb(currentColor, 0, mergeVertical, 0, activeFont);
				NPOW_SHADING_COLOR_TABLE[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Alpha] = (byte)categoryToken;
				NPOW_SHADING_COLOR_TABLE[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Red] = mergeVertical[0];
				NPOW_SHADING_COLOR_TABLE[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Green] = mergeVertical[1];
				NPOW_SHADING_COLOR_TABLE[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Blue] = mergeVertical[2];
			}
			for (int y = 0; y < patternExplorer; y++)
			{
				for (int x = 0; x < menuWindow; x++)
				{
					double rX = x;
					double rY = y;
					commandLine.TransformPoint(ref rX, ref rY);
					double paintNode = -2 * ((rX - requestPaint) * (propertyWindow - requestPaint) + (rY - buttonClear) * (caseWindow - buttonClear) + nativeStatus * (mNPOWItem - nativeStatus));
					double copyCanvas = (rX - requestPaint) * (rX - requestPaint) + (rY - buttonClear) * (rY - buttonClear) - nativeStatus * nativeStatus;
					double buildVector;
					if (currentFontAndSize == 0)
					{
						buildVector = -copyCanvas / paintNode;
					}
					else
					{
						double drawLayout = paintNode * paintNode - 4 * currentFontAndSize * copyCanvas;
						if (drawLayout < 0)
						{
							continue;
						}
						double exportCanvas = System.Math.Sqrt(drawLayout);
						double reportList;
						double paintTemplate;
						if (currentFontAndSize > 0)
						{
							reportList = (-paintNode - exportCanvas) / (2 * currentFontAndSize);
							paintTemplate = (-paintNode + exportCanvas) / (2 * currentFontAndSize);
						}
						else
						{
							paintTemplate = (-paintNode - exportCanvas) / (2 * currentFontAndSize);
							reportList = (-paintNode + exportCanvas) / (2 * currentFontAndSize);
						}
						if (renderBitmap)
						{
							if (reportList >= 0 || previousWindow.Extend[0])
							{
								buildVector = reportList;
							}
							else
							{
								buildVector = paintTemplate;
							}
						}
						else if (paintTemplate <= 1 || previousWindow.Extend[1])
						{
							buildVector = paintTemplate;
						}
						else
						{
							buildVector = reportList;
						}
						if ((nativeStatus + buildVector * (mNPOWItem - nativeStatus)) < 0)
						{
							continue;
						}
					}
					int buildPoint = (int)(buildVector * 0xFF);
					if (buildPoint < 0)
					{
						if (!previousWindow.Extend[0]) continue;
						buildPoint = 0x00;
					}
					if (buildPoint >= QueueInvoker.previousWindow)
					{
						if (!previousWindow.Extend[1]) continue;
						buildPoint = 0xFF;
					}
					Buffer.BlockCopy(NPOW_SHADING_COLOR_TABLE, buildPoint << 2, renderColor[y], x << 2, 4);
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh onto an int strip surface. Vertices are read one at a time
		/// together with a flag, kept in a three-slot window, and the window is drawn as a triangle
		/// after every vertex read.
		/// </summary>
		internal static void UncheckMemory(GraphicShading previousWindow, PdfStripRenderingSurface<int> childManager, PdfMatrix firstId, int categoryToken, int activeFont)
		{
			MenuEventArgs activeOptionMask = new MenuEventArgs();
			// If the reader cannot be opened on this shading, nothing is drawn.
			if (!activeOptionMask.OpenTextFile(previousWindow))
			{
				return;
			}
			// Placeholder vertices; they are drawn as they are only if the first vertex read
			// carries a nonzero flag.
			var forwardLeft = new MethodEditor[3] { new MethodEditor(), new MethodEditor(), new MethodEditor() };
			// Runs until the reader reports AttachPartition. Each pass reads exactly one vertex,
			// or three when the flag is 0.
			while (!activeOptionMask.AttachPartition)
			{
				var optionFlag = new MethodEditor();
				// The return value is the vertex's flag and decides how the new vertex joins the
				// previous triangle.
				int showRecord = activeOptionMask.OrderDatabase(optionFlag, firstId, activeFont);
				// Flag 0 starts an independent triangle: the new vertex becomes slot 0 and two
				// more vertices are read in place into slots 1 and 2. The flags returned for those
				// two are not examined.
				if (showRecord == 0)
				{
					forwardLeft[0] = optionFlag;
					for (int l = 1; l < 3; l++)
					{
						activeOptionMask.OrderDatabase(forwardLeft[l], firstId, activeFont);
					}
				}
				else
				{
					// Flag 1 keeps the previous triangle's last two vertices and adds the new one.
					// Any other flag keeps the first and last vertices. Example: after triangle
					// (A, B, C), flag 1 with D gives (B, C, D), and flag 2 gives (A, C, D).
					if (showRecord == 1)
					{
						forwardLeft[0] = forwardLeft[1];
					}
					forwardLeft[1] = forwardLeft[2];
					forwardLeft[2] = optionFlag;
				}
				// Each iteration draws the current three-slot window as one triangle.
				AllocateDirectory(childManager, categoryToken, forwardLeft);
			}
		}

		/// <summary>
		/// Byte strip overload of the free-form mesh; vertex handling is identical and only the
		/// AllocateDirectory overload called differs.
		/// </summary>
		internal static void UncheckMemory(GraphicShading previousWindow, PdfStripRenderingSurface<byte> childManager, PdfMatrix firstId, int categoryToken, int activeFont)
		{
			MenuEventArgs activeOptionMask = new MenuEventArgs();
			if (!activeOptionMask.OpenTextFile(previousWindow))
			{
				return;
			}
			var forwardLeft = new MethodEditor[3] { new MethodEditor(), new MethodEditor(), new MethodEditor() };
			while (!activeOptionMask.AttachPartition)
			{
				var optionFlag = new MethodEditor();
				int showRecord = activeOptionMask.OrderDatabase(optionFlag, firstId, activeFont);
				if (showRecord == 0)
				{
					forwardLeft[0] = optionFlag;
					for (int l = 1; l < 3; l++)
					{
						activeOptionMask.OrderDatabase(forwardLeft[l], firstId, activeFont);
					}
				}
				else
				{
					if (showRecord == 1)
					{
						forwardLeft[0] = forwardLeft[1];
					}
					forwardLeft[1] = forwardLeft[2];
					forwardLeft[2] = optionFlag;
				}
				AllocateDirectory(childManager, categoryToken, forwardLeft);
			}
		}

		/// <summary>
		/// Lattice mesh onto an int strip surface. Vertices arrive row by row, VerticesPerRow at a
		/// time; each pair of adjacent rows is split into two triangles per column step and drawn
		/// through AllocateDirectory.
		/// </summary>
		internal static void BatchBuild(GraphicShading previousWindow, PdfStripRenderingSurface<int> childManager, PdfMatrix firstId, int categoryToken, int activeFont)
		{
			// Missing VerticesPerRow reads as 0. Fewer than two vertices per row cannot form a
			// quad, so nothing is drawn.
			int NPOWVertex = (int)previousWindow.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (NPOWVertex < 2)
			{
				return;
			}
			MenuEventArgs mouseMode = new MenuEventArgs();
			if (!mouseMode.OpenTextFile(previousWindow))
			{
				return;
			}
			// Room for exactly two rows. Half 0 holds slots 0..N−1 and half 1 holds slots N..2N−1;
			// the halves alternate between the older row and the row being read.
			var visualStudio = new MethodEditor[NPOWVertex * 2];
			for (int l = 0; l < visualStudio.Length; l++)
			{
				visualStudio[l] = new MethodEditor();
			}
			// The first row must be readable; otherwise nothing is drawn.
			if (!mouseMode.FindAspect(visualStudio, 0, NPOWVertex, firstId, activeFont))
			{
				return;
			}
			int SHADING_NPOW_STRIP_INDEX = 0;
			// The loop has no other exit: it ends only when the next row cannot be read.
			while (true)
			{
				// CUR_BASE points at the row already held; the next row is read into the other
				// half at PREV_BASE.
				int NPOW_STRIP_CUR_BASE_INDEX = SHADING_NPOW_STRIP_INDEX * NPOWVertex;
				int NPOW_STRIP_PREV_BASE_INDEX = (1 - SHADING_NPOW_STRIP_INDEX) * NPOWVertex;
				if (!mouseMode.FindAspect(visualStudio, NPOW_STRIP_PREV_BASE_INDEX, NPOWVertex, firstId, activeFont))
				{
					return;
				}
				// Each column step i splits the quad into two triangles sharing the diagonal
				// cur[i]–new[i−1]. Example, N = 3 with rows A in slots 0–2 and B in slots 3–5:
				// (A1, B0, A0), (A1, B0, B1), (A2, B1, A1), (A2, B1, B2).
				for (int SHADING_NPOW_STRIP_SIZE = 1; SHADING_NPOW_STRIP_SIZE < NPOWVertex; SHADING_NPOW_STRIP_SIZE++)
				{
					var NPOW_TRIANGLE = new MethodEditor[3];
					NPOW_TRIANGLE[0] = visualStudio[NPOW_STRIP_CUR_BASE_INDEX + SHADING_NPOW_STRIP_SIZE];
					NPOW_TRIANGLE[1] = visualStudio[NPOW_STRIP_PREV_BASE_INDEX + SHADING_NPOW_STRIP_SIZE - 1];
					NPOW_TRIANGLE[2] = visualStudio[NPOW_STRIP_CUR_BASE_INDEX + SHADING_NPOW_STRIP_SIZE - 1];
					AllocateDirectory(childManager, categoryToken, NPOW_TRIANGLE);
					// Only the third vertex changes for the second triangle; AllocateDirectory
					// reads the array and keeps no reference to it, so reusing it here is fine.
					NPOW_TRIANGLE[2] = visualStudio[NPOW_STRIP_PREV_BASE_INDEX + SHADING_NPOW_STRIP_SIZE];
					AllocateDirectory(childManager, categoryToken, NPOW_TRIANGLE);
				}
				// Toggles the halves so the row just read becomes the older row on the next pass.
				SHADING_NPOW_STRIP_INDEX = (1 - SHADING_NPOW_STRIP_INDEX);
			}
		}

		/// <summary>
		/// Byte strip overload of the lattice mesh; identical apart from the surface type passed to
		/// AllocateDirectory.
		/// </summary>
		internal static void BatchBuild(GraphicShading previousWindow, PdfStripRenderingSurface<byte> childManager, PdfMatrix firstId, int categoryToken, int activeFont)
		{
			int NPOWVertex = (int)previousWindow.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (NPOWVertex < 2)
			{
				return;
			}
			MenuEventArgs mouseMode = new MenuEventArgs();
			if (!mouseMode.OpenTextFile(previousWindow))
			{
				return;
			}
			var visualStudio = new MethodEditor[NPOWVertex * 2];
			for (int l = 0; l < visualStudio.Length; l++)
			{
				visualStudio[l] = new MethodEditor();
			}
			if (!mouseMode.FindAspect(visualStudio, 0, NPOWVertex, firstId, activeFont))
			{
				return;
			}
			int SHADING_NPOW_STRIP_INDEX = 0;
			while (true)
			{
				int NPOW_STRIP_CUR_BASE_INDEX = SHADING_NPOW_STRIP_INDEX * NPOWVertex;
				int NPOW_STRIP_PREV_BASE_INDEX = (1 - SHADING_NPOW_STRIP_INDEX) * NPOWVertex;
				if (!mouseMode.FindAspect(visualStudio, NPOW_STRIP_PREV_BASE_INDEX, NPOWVertex, firstId, activeFont))
				{
					return;
				}
				for (int SHADING_NPOW_STRIP_SIZE = 1; SHADING_NPOW_STRIP_SIZE < NPOWVertex; SHADING_NPOW_STRIP_SIZE++)
				{
					var NPOW_TRIANGLE = new MethodEditor[3];
					NPOW_TRIANGLE[0] = visualStudio[NPOW_STRIP_CUR_BASE_INDEX + SHADING_NPOW_STRIP_SIZE];
					NPOW_TRIANGLE[1] = visualStudio[NPOW_STRIP_PREV_BASE_INDEX + SHADING_NPOW_STRIP_SIZE - 1];
					NPOW_TRIANGLE[2] = visualStudio[NPOW_STRIP_CUR_BASE_INDEX + SHADING_NPOW_STRIP_SIZE - 1];
					AllocateDirectory(childManager, categoryToken, NPOW_TRIANGLE);
					NPOW_TRIANGLE[2] = visualStudio[NPOW_STRIP_PREV_BASE_INDEX + SHADING_NPOW_STRIP_SIZE];
					AllocateDirectory(childManager, categoryToken, NPOW_TRIANGLE);
				}
				SHADING_NPOW_STRIP_INDEX = (1 - SHADING_NPOW_STRIP_INDEX);
			}
		}

		/// <summary>
		/// Draws one Gouraud-shaded triangle onto an int strip surface. Each vertex supplies x in
		/// previousWindow, y in childManager, and three color channels in firstId, categoryToken
		/// and activeFont, each in 0..1. For every row it finds the two edge crossings,
		/// interpolates color at each crossing, then steps linearly across the span.
		/// </summary>
		private static void AllocateDirectory(PdfStripRenderingSurface<int> previousWindow, int childManager, MethodEditor[] firstId)
		{
			// Finds the triangle's lowest and highest y. When all three are equal the triangle has
			// no height and nothing is drawn.
			double categoryToken = firstId[0].childManager;
			double activeFont = firstId[0].childManager;
			for (int versionEnabled = 1; versionEnabled < 3; versionEnabled++)
			{
				if (categoryToken > firstId[versionEnabled].childManager)
				{
					categoryToken = firstId[versionEnabled].childManager;
				}
				if (activeFont < firstId[versionEnabled].childManager)
				{
					activeFont = firstId[versionEnabled].childManager;
				}
			}
			if (categoryToken == activeFont)
			{
				return;
			}
			// Rows run from floor(min y), clipped to 0, through ceil(max y), clipped below to
			// Height − 1.
			int patternGrid = (int)System.Math.Floor(categoryToken);
			int reportList = (int)System.Math.Ceiling(activeFont);
			if (patternGrid < 0)
			{
				patternGrid = 0;
			}
			int backupList = previousWindow.Width;
			int orderOption = previousWindow.Height;
			byte[] requestRun = new byte[4];
			double[] editorApplication = new double[3];
			double[] previousState = new double[3];
			double[] copyNode = new double[3];
			double[] renderPartition = new double[3];
			double[] endState = new double[3];
			double[] akoCrs = new double[3];
			// Byte offsets within each written pixel. By offset the bytes are activeFont,
			// categoryToken, firstId, then alpha, which reads on a little-endian machine as
			// alpha<<24 | firstId<<16 | categoryToken<<8 | activeFont.
			int NPOW_COLOR_Alpha = 3;
			int NPOW_COLOR_Red = 2;
			int NPOW_COLOR_Green = 1;
			int NPOW_COLOR_Blue = 0;
			int[][] viewImage = previousWindow.Bitmap;
			// Alpha is fixed for the whole triangle; only the three color bytes change per pixel.
			requestRun[NPOW_COLOR_Alpha] = (byte)childManager;
			if (reportList >= orderOption)
			{
				reportList = orderOption - 1;
			}
			for (int y = patternGrid; y <= reportList; y++)
			{
				int drawPage = 0;
				// Tests the three edges (0→1, 1→2, 2→0) against the row. Each hit stores the
				// crossing x and the three channels interpolated to the same row, packing hits
				// into the next free slot.
				for (int p = 0; p < 3; p++)
				{
					MethodEditor point1 = firstId[p];
					MethodEditor point2 = firstId[(p + 1) % 3];
					if (NavigateDomain(y, point1.previousWindow, point1.childManager, point2.previousWindow, point2.childManager, ref editorApplication[drawPage]))
					{
						previousState[drawPage] = point1.firstId + ((point2.firstId - point1.firstId) * (y - point1.childManager) / (point2.childManager - point1.childManager));
						copyNode[drawPage] = point1.categoryToken + ((point2.categoryToken - point1.categoryToken) * (y - point1.childManager) / (point2.childManager - point1.childManager));
						renderPartition[drawPage] = point1.activeFont + ((point2.activeFont - point1.activeFont) * (y - point1.childManager) / (point2.childManager - point1.childManager));
						drawPage++;
					}
				}
				// The span is drawn only when exactly two edges cross the row; rows with any other
				// count are skipped.
				if (drawPage == 2)
				{
					int um = 0;
					int lm = 0;
					int difference = 0;
					int difference2 = 0;
					// Orders the two crossings so lm is the floored left x and um the ceiled right
					// x; difference and difference2 index the left and right crossing data.
					if (editorApplication[0] < editorApplication[1])
					{
						lm = (int)System.Math.Floor(editorApplication[0]);
						um = (int)System.Math.Ceiling(editorApplication[1]);
						difference = 0;
						difference2 = 1;
					}
					else
					{
						lm = (int)System.Math.Floor(editorApplication[1]);
						um = (int)System.Math.Ceiling(editorApplication[0]);
						difference = 1;
						difference2 = 0;
					}
					// Clips the span to columns [0, Width); the end bound is exclusive.
					int um2 = lm;
					int lm2 = um;
					if (um2 < 0)
					{
						um2 = 0;
					}
					if (lm2 > backupList)
					{
						lm2 = backupList;
					}
					double NPOWVertexSource;
					double edgeEquation3;
					double edgeEquation;
					// Per-pixel channel steps over the unclipped span width. If both crossings
					// round to the same column, um − lm is 0, but then the loop below never runs,
					// so the resulting infinite or NaN steps are never used.
					NPOWVertexSource = (previousState[difference2] - previousState[difference]) / (um - lm);
					edgeEquation = (copyNode[difference2] - copyNode[difference]) / (um - lm);
					edgeEquation3 = (renderPartition[difference2] - renderPartition[difference]) / (um - lm);
					double edgeEquation2;
					// Starting values are advanced by the number of columns clipped off the left,
					// so colors stay aligned with the unclipped span.
					edgeEquation2 = previousState[difference] + ((um2 - lm) * NPOWVertexSource);
					endState[0] = copyNode[difference] + ((um2 - lm) * edgeEquation);
					akoCrs[0] = renderPartition[difference] + ((um2 - lm) * edgeEquation3);
					for (int x = um2; x < lm2; x++)
					{
						// Each channel is stepped before it is written, so column x receives the
						// value for x − lm + 1 steps from the left crossing.
						endState[0] += edgeEquation;
						akoCrs[0] += edgeEquation3;
						edgeEquation2 += NPOWVertexSource;
						// Scales 0..1 to a byte with rounding: 0.5 gives 128.
						requestRun[NPOW_COLOR_Red] = (byte)((edgeEquation2 * 0xFF) + 0.5);
						requestRun[NPOW_COLOR_Green] = (byte)((endState[0] * 0xFF) + 0.5);
						requestRun[NPOW_COLOR_Blue] = (byte)((akoCrs[0] * 0xFF) + 0.5);
						// Writes the 4-byte pixel into row y; x << 2 is its byte offset in the int
						// row.
						Buffer.BlockCopy(requestRun, 0, viewImage[y], (x << 2), 4);
					}
				}
			}
		}

		/// <summary>
		/// Byte strip overload of the triangle scan; the scan is identical and only the byte order
		/// of each pixel differs.
		/// </summary>
		private static void AllocateDirectory(PdfStripRenderingSurface<byte> previousWindow, int childManager, MethodEditor[] firstId)
		{
			double categoryToken = firstId[0].childManager;
			double activeFont = firstId[0].childManager;
			for (int versionEnabled = 1; versionEnabled < 3; versionEnabled++)
			{
				if (categoryToken > firstId[versionEnabled].childManager)
				{
					categoryToken = firstId[versionEnabled].childManager;
				}
				if (activeFont < firstId[versionEnabled].childManager)
				{
					activeFont = firstId[versionEnabled].childManager;
				}
			}
			if (categoryToken == activeFont)
			{
				return;
			}
			int patternGrid = (int)System.Math.Floor(categoryToken);
			int reportList = (int)System.Math.Ceiling(activeFont);
			if (patternGrid < 0)
			{
				patternGrid = 0;
			}
			int backupList = previousWindow.Width;
			int orderOption = previousWindow.Height;
			byte[] requestRun = new byte[4];
			double[] editorApplication = new double[3];
			double[] previousState = new double[3];
			double[] copyNode = new double[3];
			double[] renderPartition = new double[3];
			double[] endState = new double[3];
			double[] akoCrs = new double[3];
			// By offset each pixel holds firstId, categoryToken, activeFont, then alpha, matching
			// the other byte overloads.
			int NPOW_COLOR_Alpha = 3;
			int NPOW_COLOR_Blue = 2;
			int NPOW_COLOR_Red = 0;
			int NPOW_COLOR_Green = 1;
			byte[][] viewImage = previousWindow.Bitmap;
			requestRun[NPOW_COLOR_Alpha] = (byte)childManager;
			if (reportList >= orderOption)
			{
				reportList = orderOption - 1;
			}
			for (int y = patternGrid; y <= reportList; y++)
			{
				int drawPage = 0;
				for (int p = 0; p < 3; p++)
				{
					MethodEditor point1 = firstId[p];
					MethodEditor point2 = firstId[(p + 1) % 3];
					if (NavigateDomain(y, point1.previousWindow, point1.childManager, point2.previousWindow, point2.childManager, ref editorApplication[drawPage]))
					{
						previousState[drawPage] = point1.firstId + ((point2.firstId - point1.firstId) * (y - point1.childManager) / (point2.childManager - point1.childManager));
						copyNode[drawPage] = point1.categoryToken + ((point2.categoryToken - point1.categoryToken) * (y - point1.childManager) / (point2.childManager - point1.childManager));
						renderPartition[drawPage] = point1.activeFont + ((point2.activeFont - point1.activeFont) * (y - point1.childManager) / (point2.childManager - point1.childManager));
						drawPage++;
					}
				}
				if (drawPage == 2)
				{
					int um = 0;
					int lm = 0;
					int difference = 0;
					int difference2 = 0;
					if (editorApplication[0] < editorApplication[1])
					{
						lm = (int)System.Math.Floor(editorApplication[0]);
						um = (int)System.Math.Ceiling(editorApplication[1]);
						difference = 0;
						difference2 = 1;
					}
					else
					{
						lm = (int)System.Math.Floor(editorApplication[1]);
						um = (int)System.Math.Ceiling(editorApplication[0]);
						difference = 1;
						difference2 = 0;
					}
					int um2 = lm;
					int lm2 = um;
					if (um2 < 0)
					{
						um2 = 0;
					}
					if (lm2 > backupList)
					{
						lm2 = backupList;
					}
					double NPOWVertexSource;
					double edgeEquation3;
					double edgeEquation;
					NPOWVertexSource = (previousState[difference2] - previousState[difference]) / (um - lm);
					edgeEquation = (copyNode[difference2] - copyNode[difference]) / (um - lm);
					edgeEquation3 = (renderPartition[difference2] - renderPartition[difference]) / (um - lm);
					double edgeEquation2;
					edgeEquation2 = previousState[difference] + ((um2 - lm) * NPOWVertexSource);
					endState[0] = copyNode[difference] + ((um2 - lm) * edgeEquation);
					akoCrs[0] = renderPartition[difference] + ((um2 - lm) * edgeEquation3);
					for (int x = um2; x < lm2; x++)
					{
						endState[0] += edgeEquation;
						akoCrs[0] += edgeEquation3;
						edgeEquation2 += NPOWVertexSource;
						requestRun[NPOW_COLOR_Red] = (byte)((edgeEquation2 * 0xFF) + 0.5);
						requestRun[NPOW_COLOR_Green] = (byte)((endState[0] * 0xFF) + 0.5);
						requestRun[NPOW_COLOR_Blue] = (byte)((akoCrs[0] * 0xFF) + 0.5);
						Buffer.BlockCopy(requestRun, 0, viewImage[y], (x << 2), 4);
					}
				}
			}
		}

		/// <summary>
		/// Function-based shading onto a flat surface that stores all rows in one array. The work
		/// matches the strip overloads; rows are addressed as y × Width + x, and a surface that is
		/// neither the int nor the byte kind is left unchanged.
		/// </summary>
		internal static void DisconnectMethod(GraphicShading previousWindow, PdfRenderingSurface childManager, PdfMatrix firstId, int categoryToken, int activeFont)
		{
			PdfMatrix partitionQuery = AllocateConnection(previousWindow, firstId);
			if (partitionQuery == null)
			{
				return;
			}
			PdfCosArray showTypedText = previousWindow.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (showTypedText.Length < 4)
			{
				return;
			}
			double lineCopy = showTypedText.GetElementAsNumber(0);
			double requestPaint = showTypedText.GetElementAsNumber(1);
			double buttonClear = showTypedText.GetElementAsNumber(2);
			double mNPOWItem = showTypedText.GetElementAsNumber(3);
			int nativeStatus = childManager.Width;
			int propertyWindow = childManager.Height;
			double[] caseWindow = new double[2];
			double[] mNPOWSeparator;
			byte[] propertyReset = new byte[4];
			propertyReset[3] = (byte)categoryToken;
			PdfIntRenderingSurface intSurface;
			// Int storage: one int per pixel, packed the same way as the int strip version.
			if ((intSurface = childManager as PdfIntRenderingSurface) != null)
			{
				int[] patternCanvas = intSurface.Bitmap;
				for (int currentFontAndSize = 0; currentFontAndSize < propertyWindow; currentFontAndSize++)
				{
					for (int menuWindow = 0; menuWindow < nativeStatus; menuWindow++)
					{
						double x = menuWindow;
						double y = currentFontAndSize;
						partitionQuery.TransformPoint(ref x, ref y);
						if (x < lineCopy || x > requestPaint || y < buttonClear || y > mNPOWItem)
						{
							continue;
						}
						caseWindow[0] = x;
						caseWindow[1] = y;
						mNPOWSeparator = previousWindow.CalculateColor(caseWindow);
						previousWindow.ColorSpace.ConvertToRgb(mNPOWSeparator, 0, propertyReset, 0, activeFont);
						patternCanvas[currentFontAndSize * nativeStatus + menuWindow] = (categoryToken << 24) + (propertyReset[0] << 16) + (propertyReset[1] << 8) + propertyReset[2];
					}
				}
				return;
			}
			PdfByteRenderingSurface byteSurface;
			// Byte storage: four bytes per pixel, so the pixel index is shifted left by 2 to get
			// the byte offset.
			if ((byteSurface = childManager as PdfByteRenderingSurface) != null)
			{
				byte[] patternExplorer = byteSurface.Bitmap;
				for (int copyCanvas = 0; copyCanvas < propertyWindow; copyCanvas++)
				{
					for (int buildVector = 0; buildVector < nativeStatus; buildVector++)
					{
						double x = buildVector;
						double y = copyCanvas;
						partitionQuery.TransformPoint(ref x, ref y);
						if (x < lineCopy || x > requestPaint || y < buttonClear || y > mNPOWItem)
						{
							continue;
						}
						caseWindow[0] = x;
						caseWindow[1] = y;
						mNPOWSeparator = previousWindow.CalculateColor(caseWindow);
						previousWindow.ColorSpace.ConvertToRgb(mNPOWSeparator, 0, propertyReset, 0, activeFont);
						Buffer.BlockCopy(propertyReset, 0, patternExplorer, (copyCanvas * nativeStatus + buildVector) << 2, 4);
					}
				}
			}
		}

		/// <summary>
		/// Axial shading onto a flat surface. The table layout is chosen from the storage type
		/// before the table is built, so the same table-and-projection code serves both kinds of
		/// surface.
		/// </summary>
		internal static void QuoteNode(GraphicShading previousWindow, PdfRenderingSurface childManager, PdfMatrix firstId, int categoryToken, int activeFont)
		{
			PdfCosArray drawLayout = previousWindow.CosShading[PdfNames.Coords] as PdfCosArray;
			if (drawLayout == null || drawLayout.Length < 4)
			{
				return;
			}
			double unhandledMenu = drawLayout.GetElementAsNumber(0);
			double exportCanvas = drawLayout.GetElementAsNumber(1);
			double lineNode = drawLayout.GetElementAsNumber(2);
			double batchLinkExec = drawLayout.GetElementAsNumber(3);
			double serverName = 0;
			double serverPath = 1;
			PdfCosArray renderPort = previousWindow.CosShading[PdfNames.Domain] as PdfCosArray;
			if (renderPort != null)
			{
				if (renderPort.Length > 1)
				{
					serverName = renderPort.GetElementAsNumber(0);
					serverPath = renderPort.GetElementAsNumber(1);
				}
			}
			int NPOWCanvas = childManager.Width;
			int exportCanvas2 = childManager.Height;
			double lineVertical = lineNode - unhandledMenu;
			double lineHorizontal = batchLinkExec - exportCanvas;
			double paintTemplate = lineVertical * lineVertical + lineHorizontal * lineHorizontal;
			PdfMatrix displayPalette = new PdfMatrix(firstId);
			displayPalette.Invert();
			// All offsets start at 0 and the bitmap stays null; when the surface is neither kind,
			// the null check below skips all drawing.
			Array renderColor = null;
			int NPOW_COLOR_Alpha = 0;
			int NPOW_COLOR_Blue = 0;
			int NPOW_COLOR_Green = 0;
			int NPOW_COLOR_Red = 0;
			PdfIntRenderingSurface pattern = childManager as PdfIntRenderingSurface;
			if (pattern != null)
			{
				renderColor = pattern.Bitmap;
				// Int storage uses the same per-entry byte order as the int strip overloads.
				NPOW_COLOR_Alpha = 3;
				NPOW_COLOR_Red = 2;
				NPOW_COLOR_Green = 1;
				NPOW_COLOR_Blue = 0;
			}
			else
			{
				PdfByteRenderingSurface pattern2 = childManager as PdfByteRenderingSurface;
				if (pattern2 != null)
				{
					// Byte storage keeps converted bytes 0, 1, 2 in that order with alpha last.
					NPOW_COLOR_Alpha = 3;
					NPOW_COLOR_Red = 0;
					NPOW_COLOR_Green = 1;
					NPOW_COLOR_Blue = 2;
					renderColor = pattern2.Bitmap;
				}
			}
			if (renderColor != null)
			{
				double[] reportList = { 0.0 };
				double[] renderColorByte;
				byte[] renderColorByte2 = new byte[QueueInvoker.previousWindow << 2];
				byte[] currentColor = new byte[3];
				for (int SHADING_COLOR_TABLE_SIZE = 0; SHADING_COLOR_TABLE_SIZE < QueueInvoker.previousWindow; SHADING_COLOR_TABLE_SIZE++)
				{
					reportList[0] = ((serverPath - serverName) * SHADING_COLOR_TABLE_SIZE / 256.0) + serverName;
					renderColorByte = previousWindow.CalculateColor(reportList);
					previousWindow.ColorSpace.ConvertToRgb(renderColorByte, 0, currentColor, 0, activeFont);
					renderColorByte2[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Alpha] = (byte)categoryToken; ;
					renderColorByte2[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Red] = currentColor[0];
					renderColorByte2[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Green] = currentColor[1];
					renderColorByte2[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Blue] = currentColor[2];
				}
				for (int y = 0; y < exportCanvas2; y++)
				{
					for (int x = 0; x < NPOWCanvas; x++)
					{
						double rX = x;
						double rY = y;
						displayPalette.TransformPoint(ref rX, ref rY);
						int NPOWNode = (int)((((rX - unhandledMenu) * lineVertical + (rY - exportCanvas) * lineHorizontal) / paintTemplate) * 0xFF);
						if (NPOWNode < 0)
						{
							if (!previousWindow.Extend[0]) continue;
							NPOWNode = 0;
						}
						else if (NPOWNode >= QueueInvoker.previousWindow)
						{
							if (!previousWindow.Extend[1]) continue;
							NPOWNode = 0xFF;
						};
						// Buffer.BlockCopy works in bytes for both int[] and byte[], so (y × Width
						// + x) << 2 addresses the pixel in either storage.
						Buffer.BlockCopy(renderColorByte2, NPOWNode << 2, renderColor, (y * NPOWCanvas + x) << 2, 4);
					}
				}
			}
		}

		/// <summary>
		/// Radial shading onto a flat surface; the root solving and selection match the strip
		/// overloads, with the flat y × Width + x addressing and run-time storage detection.
		/// </summary>
		internal static void QuoteVector(GraphicShading previousWindow, PdfRenderingSurface childManager, PdfMatrix firstId, int categoryToken, int activeFont)
		{
			PdfCosArray drawLayout = previousWindow.CosShading[PdfNames.Coords] as PdfCosArray;
			if (drawLayout == null || drawLayout.Length < 6)
			{
				return;
			}
			double unhandledMenu = drawLayout.GetElementAsNumber(0);
			double exportCanvas = drawLayout.GetElementAsNumber(1);
			double parseCanvas = drawLayout.GetElementAsNumber(2);
			double lineNode = drawLayout.GetElementAsNumber(3);
			double batchLinkExec = drawLayout.GetElementAsNumber(4);
			double serverProcess = drawLayout.GetElementAsNumber(5);
			double serverName = 0;
			double serverPath = 1;
			PdfCosArray renderPort = previousWindow.CosShading[PdfNames.Domain] as PdfCosArray;
			if (renderPort != null)
			{
				if (renderPort.Length > 1)
				{
					serverName = renderPort.GetElementAsNumber(0);
					serverPath = renderPort.GetElementAsNumber(1);
				}
			}
			double serverHandle = (unhandledMenu - lineNode) * (unhandledMenu - lineNode) + (exportCanvas - batchLinkExec) * (exportCanvas - batchLinkExec) - (parseCanvas - serverProcess) * (parseCanvas - serverProcess);
			int NPOWCanvas = childManager.Width;
			int exportCanvas2 = childManager.Height;
			PdfMatrix reportList = new PdfMatrix(firstId);
			reportList.Invert();
			bool receiveImageType = false;
			if (parseCanvas > serverProcess)
			{
				if ((int)System.Math.Sqrt((unhandledMenu - lineNode) * (unhandledMenu - lineNode) + (exportCanvas - batchLinkExec) * (exportCanvas - batchLinkExec)) < (parseCanvas - serverProcess))
				{
					receiveImageType = true;
				}
			}
			// When the surface is neither storage kind, the bitmap stays null and the whole pixel
			// loop is skipped.
			Array renderColor = null;
			int NPOW_COLOR_Alpha = 0;
			int NPOW_COLOR_Blue = 0;
			int NPOW_COLOR_Green = 0;
			int NPOW_COLOR_Red = 0;
			PdfIntRenderingSurface pattern = childManager as PdfIntRenderingSurface;
			if (pattern != null)
			{
				renderColor = pattern.Bitmap;
				NPOW_COLOR_Alpha = 3;
				NPOW_COLOR_Red = 2;
				NPOW_COLOR_Green = 1;
				NPOW_COLOR_Blue = 0;
			}
			else
			{
				PdfByteRenderingSurface pattern2 = childManager as PdfByteRenderingSurface;
				if (pattern2 != null)
				{
					NPOW_COLOR_Blue = 2;
					NPOW_COLOR_Red = 0;
					NPOW_COLOR_Green = 1;
					NPOW_COLOR_Alpha = 3;
					renderColor = pattern2.Bitmap;
				}
			}
			if (renderColor != null)
			{
				double[] renderColorByte = { 0.0 };
				double[] currentColor;
				byte[] NPOW_SHADING_COLOR_TABLE = new byte[QueueInvoker.previousWindow << 2];
				byte[] mergeVertical = new byte[3];
				for (int SHADING_COLOR_TABLE_SIZE = 0; SHADING_COLOR_TABLE_SIZE < QueueInvoker.previousWindow; SHADING_COLOR_TABLE_SIZE++)
				{
					renderColorByte[0] = ((serverPath - serverName) * SHADING_COLOR_TABLE_SIZE / 256.0) + serverName;
					currentColor = previousWindow.CalculateColor(renderColorByte);
					previousWindow.ColorSpace.ConvertToRgb(currentColor, 0, mergeVertical, 0, activeFont);
					NPOW_SHADING_COLOR_TABLE[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Alpha] = (byte)categoryToken;
					NPOW_SHADING_COLOR_TABLE[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Red] = mergeVertical[0];
					NPOW_SHADING_COLOR_TABLE[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Green] = mergeVertical[1];
					NPOW_SHADING_COLOR_TABLE[(SHADING_COLOR_TABLE_SIZE << 2) + NPOW_COLOR_Blue] = mergeVertical[2];
				}
				for (int y = 0; y < exportCanvas2; y++)
				{
					for (int x = 0; x < NPOWCanvas; x++)
					{
						double rX = x;
						double rY = y;
						reportList.TransformPoint(ref rX, ref rY);
						double displayPalette = -2 * ((rX - unhandledMenu) * (lineNode - unhandledMenu) + (rY - exportCanvas) * (batchLinkExec - exportCanvas) + parseCanvas * (serverProcess - parseCanvas));
						double paintNode = (rX - unhandledMenu) * (rX - unhandledMenu) + (rY - exportCanvas) * (rY - exportCanvas) - parseCanvas * parseCanvas;
						double pattern3;
						int renderColorByte2;
						if (serverHandle == 0)
						{
							pattern3 = -paintNode / displayPalette;
						}
						else
						{
							double paintTemplate = displayPalette * displayPalette - 4 * serverHandle * paintNode;
							if (paintTemplate < 0)
							{
								continue;
							}
							double displayHandle = System.Math.Sqrt(paintTemplate);
							double copyNode;
							double renderPartition;
							if (serverHandle > 0)
							{
								copyNode = (-displayPalette - displayHandle) / (2 * serverHandle);
								renderPartition = (-displayPalette + displayHandle) / (2 * serverHandle);
							}
							else
							{
								renderPartition = (-displayPalette - displayHandle) / (2 * serverHandle);
								copyNode = (-displayPalette + displayHandle) / (2 * serverHandle);
							}
							if (receiveImageType)
							{
								if (copyNode >= 0 || previousWindow.Extend[0])
								{
									pattern3 = copyNode;
								}
								else
								{
									pattern3 = renderPartition;
								}
							}
							else if (renderPartition <= 1 || previousWindow.Extend[1])
							{
								pattern3 = renderPartition;
							}
							else
							{
								pattern3 = copyNode;
							}
							if ((parseCanvas + pattern3 * (serverProcess - parseCanvas)) < 0)
							{
								continue;
							}
						}
						renderColorByte2 = (int)(pattern3 * 0xFF);
						if (renderColorByte2 < 0)
						{
							if (!previousWindow.Extend[0]) continue;
							renderColorByte2 = 0x00;
						}
						if (renderColorByte2 >= QueueInvoker.previousWindow)
						{
							if (!previousWindow.Extend[1]) continue;
							renderColorByte2 = 0xFF;
						}
						// Byte offset of the pixel in the flat array, valid for both int and byte
						// storage.
						Buffer.BlockCopy(NPOW_SHADING_COLOR_TABLE, renderColorByte2 << 2, renderColor, (y * NPOWCanvas + x) << 2, 4);
					}
				}
			}
		}

		/// <summary>
		/// Free-form triangle mesh onto a flat surface; vertex reading and flag handling are the
		/// same as in the strip overloads.
		/// </summary>
		internal static void UncheckMemory(GraphicShading previousWindow, PdfRenderingSurface childManager, PdfMatrix firstId, int categoryToken, int activeFont)
		{
			MenuEventArgs activeOptionMask = new MenuEventArgs();
			if (!activeOptionMask.OpenTextFile(previousWindow))
			{
				return;
			}
			var forwardLeft = new MethodEditor[3] { new MethodEditor(), new MethodEditor(), new MethodEditor() };
			while (!activeOptionMask.AttachPartition)
			{
				var optionFlag = new MethodEditor();
				int showRecord = activeOptionMask.OrderDatabase(optionFlag, firstId, activeFont);
				if (showRecord == 0)
				{
					forwardLeft[0] = optionFlag;
					for (int l = 1; l < 3; l++)
					{
						// The flags of the two vertices read after a flag-0 vertex are stored in
						// addMenu but never used.
						int addMenu = activeOptionMask.OrderDatabase(forwardLeft[l], firstId, activeFont);
					}
				}
				else
				{
					if (showRecord == 1)
					{
						forwardLeft[0] = forwardLeft[1];
					}
					forwardLeft[1] = forwardLeft[2];
					forwardLeft[2] = optionFlag;
				}
				AllocateDirectory(childManager, categoryToken, forwardLeft);
			}
		}

		/// <summary>
		/// Lattice mesh onto a flat surface; row buffering and triangle splitting are the same as
		/// in the strip overloads.
		/// </summary>
		internal static void BatchBuild(GraphicShading previousWindow, PdfRenderingSurface childManager, PdfMatrix firstId, int categoryToken, int activeFont)
		{
			int NPOWVertex = (int)previousWindow.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
			if (NPOWVertex < 2)
			{
				return;
			}
			MenuEventArgs mouseMode = new MenuEventArgs();
			if (!mouseMode.OpenTextFile(previousWindow))
			{
				return;
			}
			var visualStudio = new MethodEditor[NPOWVertex * 2];
			for (int l = 0; l < visualStudio.Length; l++)
			{
				visualStudio[l] = new MethodEditor();
			}
			if (!mouseMode.FindAspect(visualStudio, 0, NPOWVertex, firstId, activeFont))
			{
				return;
			}
			int SHADING_NPOW_STRIP_INDEX = 0;
			while (true)
			{
				int NPOW_STRIP_CUR_BASE_INDEX = SHADING_NPOW_STRIP_INDEX * NPOWVertex;
				int NPOW_STRIP_PREV_BASE_INDEX = (1 - SHADING_NPOW_STRIP_INDEX) * NPOWVertex;
				if (!mouseMode.FindAspect(visualStudio, NPOW_STRIP_PREV_BASE_INDEX, NPOWVertex, firstId, activeFont))
				{
					return;
				}
				for (int SHADING_NPOW_STRIP_SIZE = 1; SHADING_NPOW_STRIP_SIZE < NPOWVertex; SHADING_NPOW_STRIP_SIZE++)
				{
					var NPOW_TRIANGLE = new MethodEditor[3];
					NPOW_TRIANGLE[0] = visualStudio[NPOW_STRIP_CUR_BASE_INDEX + SHADING_NPOW_STRIP_SIZE];
					NPOW_TRIANGLE[1] = visualStudio[NPOW_STRIP_PREV_BASE_INDEX + SHADING_NPOW_STRIP_SIZE - 1];
					NPOW_TRIANGLE[2] = visualStudio[NPOW_STRIP_CUR_BASE_INDEX + SHADING_NPOW_STRIP_SIZE - 1];
					AllocateDirectory(childManager, categoryToken, NPOW_TRIANGLE);
					NPOW_TRIANGLE[2] = visualStudio[NPOW_STRIP_PREV_BASE_INDEX + SHADING_NPOW_STRIP_SIZE];
					AllocateDirectory(childManager, categoryToken, NPOW_TRIANGLE);
				}
				SHADING_NPOW_STRIP_INDEX = (1 - SHADING_NPOW_STRIP_INDEX);
			}
		}

		/// <summary>
		/// Triangle scan for a flat surface. Edge crossing, interpolation and clipping are the same
		/// as in the strip overloads; the pixel byte order is chosen from the storage type, and
		/// rows are addressed as y × Width + x.
		/// </summary>
		private static void AllocateDirectory(PdfRenderingSurface previousWindow, int childManager, MethodEditor[] firstId)
		{
			double categoryToken = firstId[0].childManager;
			double activeFont = firstId[0].childManager;
			for (int versionEnabled = 1; versionEnabled < 3; versionEnabled++)
			{
				if (categoryToken > firstId[versionEnabled].childManager)
				{
					categoryToken = firstId[versionEnabled].childManager;
				}
				if (activeFont < firstId[versionEnabled].childManager)
				{
					activeFont = firstId[versionEnabled].childManager;
				}
			}
			if (categoryToken == activeFont)
			{
				return;
			}
			int patternGrid = (int)System.Math.Floor(categoryToken);
			int reportList = (int)System.Math.Ceiling(activeFont);
			if (patternGrid < 0)
			{
				patternGrid = 0;
			}
			int backupList = previousWindow.Width;
			int orderOption = previousWindow.Height;
			byte[] requestRun = new byte[4];
			double[] editorApplication = new double[3];
			double[] previousState = new double[3];
			double[] copyNode = new double[3];
			double[] renderPartition = new double[3];
			double[] endState = new double[3];
			double[] akoCrs = new double[3];
			Array renderColor = null;
			int NPOW_COLOR_Alpha = 0;
			int NPOW_COLOR_Blue = 0;
			int NPOW_COLOR_Green = 0;
			int NPOW_COLOR_Red = 0;
			PdfIntRenderingSurface pattern;
			// Int storage uses the alpha-high packing of the int strip overload; byte storage uses
			// the firstId, categoryToken, activeFont, alpha byte order.
			if ((pattern = previousWindow as PdfIntRenderingSurface) != null)
			{
				renderColor = pattern.Bitmap;
				NPOW_COLOR_Alpha = 3;
				NPOW_COLOR_Red = 2;
				NPOW_COLOR_Green = 1;
				NPOW_COLOR_Blue = 0;
			}
			else
			{
				PdfByteRenderingSurface pattern2;
				if ((pattern2 = previousWindow as PdfByteRenderingSurface) != null)
				{
					NPOW_COLOR_Blue = 2;
					NPOW_COLOR_Red = 0;
					NPOW_COLOR_Green = 1;
					NPOW_COLOR_Alpha = 3;
					renderColor = pattern2.Bitmap;
				}
			}
			// The alpha offset is chosen above, so the alpha byte lands in the right slot for
			// either storage type.
			requestRun[NPOW_COLOR_Alpha] = (byte)childManager;
			if (reportList >= orderOption)
			{
				reportList = orderOption - 1;
			}
			for (int y = patternGrid; y <= reportList; y++)
			{
				int drawPage = 0;
				for (int p = 0; p < 3; p++)
				{
					MethodEditor point1 = firstId[p];
					MethodEditor point2 = firstId[(p + 1) % 3];
					if (NavigateDomain(y, point1.previousWindow, point1.childManager, point2.previousWindow, point2.childManager, ref editorApplication[drawPage]))
					{
						previousState[drawPage] = point1.firstId + ((point2.firstId - point1.firstId) * (y - point1.childManager) / (point2.childManager - point1.childManager));
						copyNode[drawPage] = point1.categoryToken + ((point2.categoryToken - point1.categoryToken) * (y - point1.childManager) / (point2.childManager - point1.childManager));
						renderPartition[drawPage] = point1.activeFont + ((point2.activeFont - point1.activeFont) * (y - point1.childManager) / (point2.childManager - point1.childManager));
						drawPage++;
					}
				}
				if (drawPage == 2)
				{
					int um = 0;
					int lm = 0;
					int difference = 0;
					int difference2 = 0;
					if (editorApplication[0] < editorApplication[1])
					{
						lm = (int)System.Math.Floor(editorApplication[0]);
						um = (int)System.Math.Ceiling(editorApplication[1]);
						difference = 0;
						difference2 = 1;
					}
					else
					{
						lm = (int)System.Math.Floor(editorApplication[1]);
						um = (int)System.Math.Ceiling(editorApplication[0]);
						difference = 1;
						difference2 = 0;
					}
					int um2 = lm;
					int lm2 = um;
					if (um2 < 0)
					{
						um2 = 0;
					}
					if (lm2 > backupList)
					{
						lm2 = backupList;
					}
					double NPOWVertexSource;
					double edgeEquation3;
					double edgeEquation;
					NPOWVertexSource = (previousState[difference2] - previousState[difference]) / (um - lm);
					edgeEquation = (copyNode[difference2] - copyNode[difference]) / (um - lm);
					edgeEquation3 = (renderPartition[difference2] - renderPartition[difference]) / (um - lm);
					double edgeEquation2;
					edgeEquation2 = previousState[difference] + ((um2 - lm) * NPOWVertexSource);
					endState[0] = copyNode[difference] + ((um2 - lm) * edgeEquation);
					akoCrs[0] = renderPartition[difference] + ((um2 - lm) * edgeEquation3);
					for (int x = um2; x < lm2; x++)
					{
						endState[0] += edgeEquation;
						akoCrs[0] += edgeEquation3;
						edgeEquation2 += NPOWVertexSource;
						requestRun[NPOW_COLOR_Red] = (byte)((edgeEquation2 * 0xFF) + 0.5);
						requestRun[NPOW_COLOR_Green] = (byte)((endState[0] * 0xFF) + 0.5);
						requestRun[NPOW_COLOR_Blue] = (byte)((akoCrs[0] * 0xFF) + 0.5);
						// Both storage kinds are addressed in bytes: pixel y × Width + x starts at
						// four times that index.
						Buffer.BlockCopy(requestRun, 0, renderColor, (y * backupList + x) << 2, 4);
					}
				}
			}
		}
	}
}
