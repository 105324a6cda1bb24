/*
 * Rasterizes paths into anti-aliased coverage cells and writes covered spans or pixel rows into
 * PDF rendering surfaces of several pixel layouts. EmulatorManager takes move and line commands in
 * 24.8 fixed point and splits each line into per-cell cover and area values. These values live in
 * PathScope nodes drawn from a DiskSettings pool, and JoinLine links the nonzero cells into
 * per-row lists sorted by x, which HideServer returns. Each MenuContext subclass wraps one
 * destination surface and converts spans, ARGB pixel runs or masked source rectangles to that
 * surface's byte layout before handing them to the inherited nextData routines. A path must be
 * sorted with JoinLine before its rows are read, and a later SaveProcess on a sorted path starts a
 * fresh one.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Writes into a strip surface whose rows are separate byte arrays, with 3 bytes per
	/// destination pixel; rows are found by subtracting Bounds.Y1 and columns by subtracting
	/// Bounds.X1.
	/// </summary>
	internal class DriveDictionary : MenuContext
	{
		/// <summary>
		/// Destination surface; method parameters named activeValues shadow it, so the methods
		/// reach it through this.
		/// </summary>
		private PdfStripRenderingSurface<byte> activeValues;

		/// <summary>
		/// Scratch row of 262144 bytes: 4 bytes for each of up to 65536 ARGB pixels unpacked by
		/// ReplaceToolbar.
		/// </summary>
		private byte[] urlDisposed;

		private const int keywordsMap = 65536;

		internal DriveDictionary(PdfStripRenderingSurface<byte> activeValues)
		{
			this.activeValues = activeValues;
			this.urlDisposed = new byte[262144];
		}

		internal override void OpenPlugin(DriveScope activeValues)
		{
			// Spans are read from index 1 through the count SearchActivity returns; each carries
			// its x, its length and its start index into lastUrl.
			int row = activeValues.CheckTextFile;
			int spanCount = activeValues.SearchActivity();
			for (int index = 1; index <= spanCount; index++)
			{
				TreeNodeToken span = activeValues.variableAvailable[index];
				// The destination offset is 3 bytes per pixel, e.g. span x 105 with Bounds.X1 100
				// starts at byte 15 of the row.
				nextData.CopyPackage(this.activeValues.Bitmap[row - this.activeValues.Bounds.Y1], (span.activeValues - this.activeValues.Bounds.X1) * 3, span.urlDisposed, activeValues.addressCount, activeValues.lastUrl, span.keywordsMap);
			}
		}

		internal override void ReplaceToolbar(int activeValues, int urlDisposed, int keywordsMap, int[] versionSet, int valuesLength, byte[] nextData, int variable)
		{
			// activeValues is x, urlDisposed is y and keywordsMap is the pixel count, at most
			// 65536 here, since more would index past the scratch buffer; versionSet from
			// valuesLength holds the ARGB values.
			for (int i = 0; i < keywordsMap; i++)
			{
				// Unpacks ARGB into R, G, B, A byte order. For example, 0x80FF0000 becomes FF 00
				// 00 80. The bytes start at index 0, so the source offset below is 0.
				this.urlDisposed[4 * i + 3] = (byte)(versionSet[valuesLength + i] >> 24 & 0xFF);
				this.urlDisposed[4 * i] = (byte)(versionSet[valuesLength + i] >> 16 & 0xFF);
				this.urlDisposed[4 * i + 1] = (byte)(versionSet[valuesLength + i] >> 8 & 0xFF);
				this.urlDisposed[4 * i + 2] = (byte)(versionSet[valuesLength + i] & 0xFF);
			}
			// The scratch buffer is shared by every call, so its bytes only hold until the next
			// ReplaceToolbar.
			this.nextData.CopyPackage(this.activeValues.Bitmap[urlDisposed - this.activeValues.Bounds.Y1], (activeValues - this.activeValues.Bounds.X1) * 3, keywordsMap, this.urlDisposed, 0, nextData, variable);
		}

		internal override void OpenContext(PdfRenderingSurface activeValues, int urlDisposed, int keywordsMap, int versionSet, int valuesLength, int nextData, int variable, IMaskRenderingSurface handlerInstance, int namesSet)
		{
			// The source is read as a byte strip surface at 4 bytes per pixel, as the *4 source
			// offset below shows; urlDisposed and keywordsMap are its x and y, versionSet the
			// width and valuesLength the row count.
			byte[][] sourceBitmap = (((object)activeValues) as PdfStripRenderingSurface<byte>).Bitmap;
			int maskOffset = urlDisposed;
			int maskRowStep = 0;
			byte[][] mask;
			// Without a mask, one all-255 row as wide as the source is used for every row: step 0
			// keeps row 0 and offset 0 keeps its start.
			if (handlerInstance == null)
			{
				namesSet = 0;
				maskOffset = 0;
				mask = new byte[1][];
				mask[0] = new byte[activeValues.Width];
				for (int i = 0; i < mask[0].Length; i++)
				{
					mask[0][i] = byte.MaxValue;
				}
			}
			else
			{
				// With a mask, row j of the mask strip pairs with source row j and is read from
				// column urlDisposed.
				maskRowStep = 1;
				mask = (((object)handlerInstance) as PdfGray8StripRenderingSurface).Bitmap;
			}
			for (int j = 0; j < valuesLength; j++)
			{
				// Each pass moves one row: destination row variable + j at x nextData, source row
				// keywordsMap + j at x urlDisposed, both shifted into their own surface's Bounds.
				this.nextData.CopyPackage(this.activeValues.Bitmap[j + variable - this.activeValues.Bounds.Y1], (nextData - this.activeValues.Bounds.X1) * 3, versionSet, sourceBitmap[j + keywordsMap - activeValues.Bounds.Y1], (urlDisposed - activeValues.Bounds.X1) * 4, mask[j * maskRowStep], maskOffset);
			}
		}
	}
	/// <summary>
	/// Wraps an 8-bit gray strip surface, one byte per pixel, and exposes it through ShowActivity
	/// as a mask surface.
	/// </summary>
	internal class FormDesigner : MenuContext
	{
		private PdfGray8StripRenderingSurface valuesLength;

		internal FormDesigner(PdfGray8StripRenderingSurface activeValues)
		{
			this.valuesLength = activeValues;
		}

		internal override IMaskRenderingSurface ShowActivity()
		{
			return valuesLength;
		}

		internal override void OpenPlugin(DriveScope activeValues)
		{
			int row = activeValues.CheckTextFile;
			int spanCount = activeValues.SearchActivity();
			for (int index = 1; index <= spanCount; index++)
			{
				TreeNodeToken span = activeValues.variableAvailable[index];
				// Span values are copied as raw bytes with no blending, so span.urlDisposed is
				// both the byte and the pixel count.
				System.Buffer.BlockCopy(activeValues.lastUrl, span.keywordsMap, this.valuesLength.Bitmap[row - this.valuesLength.Bounds.Y1], span.activeValues - this.valuesLength.Bounds.X1, span.urlDisposed);
			}
		}
	}

	/// <summary>
	/// Writes into a flat byte surface that stores each pixel as a gray byte followed by an alpha
	/// byte, so pixel (x, y) starts at ((y - Y1) * Width + (x - X1)) * 2.
	/// </summary>
	internal class MethodResolver : MenuContext
	{
		private PdfByteRenderingSurface activeValues;

		private byte[] urlDisposed;

		private const int keywordsMap = 16384;

		internal MethodResolver(PdfByteRenderingSurface activeValues)
		{
			this.activeValues = activeValues;
			// 32768 bytes hold 16384 gray-alpha pairs, the most ReplaceToolbar can take per call.
			this.urlDisposed = new byte[32768];
		}

		/// <summary>
		/// Packs an ARGB value with alpha in bits 8 to 15 and the truncated mean of red, green and
		/// blue in bits 0 to 7; e.g. 0x80FF0000 gives gray 255 / 3 = 85 and returns 0x8055.
		/// </summary>
		internal override int RemoveDirectory(int activeValues)
		{
			byte alpha = (byte)(activeValues >> 24 & 0xFF);
			byte red = (byte)(activeValues >> 16 & 0xFF);
			byte green = (byte)(activeValues >> 8 & 0xFF);
			byte blue = (byte)(activeValues & 0xFF);
			byte gray = (byte)((red + green + blue) / 3);
			return alpha << 8 | gray;
		}

		internal override void OpenPlugin(DriveScope activeValues)
		{
			int row = activeValues.CheckTextFile;
			int spanCount = activeValues.SearchActivity();
			for (int index = 1; index <= spanCount; index++)
			{
				TreeNodeToken span = activeValues.variableAvailable[index];
				nextData.CheckVector(this.activeValues.Bitmap, ((row - this.activeValues.Bounds.Y1) * this.activeValues.Width + (span.activeValues - this.activeValues.Bounds.X1)) * 2, span.urlDisposed, activeValues.addressCount, activeValues.lastUrl, span.keywordsMap);
			}
		}

		internal override void ReplaceToolbar(int activeValues, int urlDisposed, int keywordsMap, int[] versionSet, int valuesLength, byte[] nextData, int variable)
		{
			byte alpha;
			byte red;
			byte green;
			byte blue;
			// Same channels as RemoveDirectory but stored low byte first: gray at the even index,
			// alpha at the odd one.
			for (int i = 0; i < keywordsMap; i++)
			{
				alpha = (byte)(versionSet[valuesLength + i] >> 24 & 0xFF);
				red = (byte)(versionSet[valuesLength + i] >> 16 & 0xFF);
				green = (byte)(versionSet[valuesLength + i] >> 8 & 0xFF);
				blue = (byte)(versionSet[valuesLength + i] & 0xFF);
				this.urlDisposed[2 * i] = (byte)((red + green + blue) / 3);
				this.urlDisposed[2 * i + 1] = alpha;
			}
			this.nextData.CheckVector(this.activeValues.Bitmap, ((urlDisposed - this.activeValues.Bounds.Y1) * this.activeValues.Width + (activeValues - this.activeValues.Bounds.X1)) * 2, keywordsMap, this.urlDisposed, 0, nextData, variable);
		}

		internal override void OpenContext(PdfRenderingSurface activeValues, int urlDisposed, int keywordsMap, int versionSet, int valuesLength, int nextData, int variable, IMaskRenderingSurface handlerInstance, int namesSet)
		{
			// Source and mask are flat arrays; the mask uses the source width as its row stride.
			byte[] sourceBitmap = (((object)activeValues) as PdfByteRenderingSurface).Bitmap;
			int maskOffset = urlDisposed;
			int maskStride = activeValues.Width;
			byte[] mask;
			// Without a mask, stride 0 and offset 0 make every row read the same all-255 array.
			if (handlerInstance == null)
			{
				namesSet = 0;
				maskOffset = 0;
				maskStride = 0;
				mask = new byte[activeValues.Width];
				for (int i = 0; i < mask.Length; i++)
				{
					mask[i] = byte.MaxValue;
				}
			}
			else
			{
				mask = (((object)handlerInstance) as PdfGray8RenderingSurface).Bitmap;
			}
			for (int j = 0; j < valuesLength; j++)
			{
				// The mask index is j * Width + urlDisposed, e.g. width 200, row 3 and x 10 give
				// index 610.
				this.nextData.CheckVector(this.activeValues.Bitmap, ((j + variable - this.activeValues.Bounds.Y1) * this.activeValues.Width + (nextData - this.activeValues.Bounds.X1)) * 2, versionSet, sourceBitmap, ((j + keywordsMap - activeValues.Bounds.Y1) * activeValues.Width + (urlDisposed - activeValues.Bounds.X1)) * 2, mask, j * maskStride + maskOffset);
			}
		}
	}
	/// <summary>
	/// Same as MethodResolver except that the destination holds one byte per pixel, so destination
	/// offsets are not doubled, while scratch and source data stay at two bytes per pixel and go to
	/// TestLine.
	/// </summary>
	internal class DriveLayout : MenuContext
	{
		private PdfByteRenderingSurface activeValues;

		private byte[] urlDisposed;

		private const int keywordsMap = 16384;

		internal DriveLayout(PdfByteRenderingSurface activeValues)
		{
			this.activeValues = activeValues;
			this.urlDisposed = new byte[32768];
		}

		internal override int RemoveDirectory(int activeValues)
		{
			byte alpha = (byte)(activeValues >> 24 & 0xFF);
			byte red = (byte)(activeValues >> 16 & 0xFF);
			byte green = (byte)(activeValues >> 8 & 0xFF);
			byte blue = (byte)(activeValues & 0xFF);
			byte gray = (byte)((red + green + blue) / 3);
			return alpha << 8 | gray;
		}

		internal override void OpenPlugin(DriveScope activeValues)
		{
			int row = activeValues.CheckTextFile;
			int spanCount = activeValues.SearchActivity();
			for (int index = 1; index <= spanCount; index++)
			{
				TreeNodeToken span = activeValues.variableAvailable[index];
				nextData.TestLine(this.activeValues.Bitmap, (row - this.activeValues.Bounds.Y1) * this.activeValues.Width + (span.activeValues - this.activeValues.Bounds.X1), span.urlDisposed, activeValues.addressCount, activeValues.lastUrl, span.keywordsMap);
			}
		}

		internal override void ReplaceToolbar(int activeValues, int urlDisposed, int keywordsMap, int[] versionSet, int valuesLength, byte[] nextData, int variable)
		{
			byte alpha;
			byte red;
			byte green;
			byte blue;
			for (int i = 0; i < keywordsMap; i++)
			{
				alpha = (byte)(versionSet[valuesLength + i] >> 24 & 0xFF);
				red = (byte)(versionSet[valuesLength + i] >> 16 & 0xFF);
				green = (byte)(versionSet[valuesLength + i] >> 8 & 0xFF);
				blue = (byte)(versionSet[valuesLength + i] & 0xFF);
				this.urlDisposed[2 * i] = (byte)((red + green + blue) / 3);
				this.urlDisposed[2 * i + 1] = alpha;
			}
			this.nextData.TestLine(this.activeValues.Bitmap, (urlDisposed - this.activeValues.Bounds.Y1) * this.activeValues.Width + (activeValues - this.activeValues.Bounds.X1), keywordsMap, this.urlDisposed, 0, nextData, variable);
		}

		internal override void OpenContext(PdfRenderingSurface activeValues, int urlDisposed, int keywordsMap, int versionSet, int valuesLength, int nextData, int variable, IMaskRenderingSurface handlerInstance, int namesSet)
		{
			byte[] sourceBitmap = (((object)activeValues) as PdfByteRenderingSurface).Bitmap;
			int maskOffset = urlDisposed;
			int maskStride = activeValues.Width;
			byte[] mask;
			if (handlerInstance == null)
			{
				namesSet = 0;
				maskOffset = 0;
				maskStride = 0;
				mask = new byte[activeValues.Width];
				for (int i = 0; i < activeValues.Width; i++)
				{
					mask[i] = byte.MaxValue;
				}
			}
			else
			{
				mask = (((object)handlerInstance) as PdfGray8RenderingSurface).Bitmap;
			}
			for (int j = 0; j < valuesLength; j++)
			{
				// The destination offset counts one byte per pixel, but the source offset counts
				// two.
				this.nextData.TestLine(this.activeValues.Bitmap, (j + variable - this.activeValues.Bounds.Y1) * this.activeValues.Width + (nextData - this.activeValues.Bounds.X1), versionSet, sourceBitmap, ((j + keywordsMap - activeValues.Bounds.Y1) * activeValues.Width + (urlDisposed - activeValues.Bounds.X1)) * 2, mask, j * maskStride + maskOffset);
			}
		}
	}

	/// <summary>
	/// Flat byte surface with 3 bytes per destination pixel; ARGB runs are unpacked into the same
	/// R, G, B, A order as in DriveDictionary, and source rectangles are read at 4 bytes per pixel.
	/// </summary>
	internal class AssemblySettings : MenuContext
	{
		private PdfByteRenderingSurface activeValues;

		private byte[] urlDisposed;

		private const int keywordsMap = 16384;

		internal AssemblySettings(PdfByteRenderingSurface activeValues)
		{
			this.activeValues = activeValues;
			// 65536 bytes give 4 bytes to each of 16384 pixels.
			this.urlDisposed = new byte[65536];
		}

		internal override void OpenPlugin(DriveScope activeValues)
		{
			int row = activeValues.CheckTextFile;
			int spanCount = activeValues.SearchActivity();
			for (int index = 1; index <= spanCount; index++)
			{
				TreeNodeToken span = activeValues.variableAvailable[index];
				nextData.CopyPackage(this.activeValues.Bitmap, ((row - this.activeValues.Bounds.Y1) * this.activeValues.Width + (span.activeValues - this.activeValues.Bounds.X1)) * 3, span.urlDisposed, activeValues.addressCount, activeValues.lastUrl, span.keywordsMap);
			}
		}

		internal override void ReplaceToolbar(int activeValues, int urlDisposed, int keywordsMap, int[] versionSet, int valuesLength, byte[] nextData, int variable)
		{
			for (int i = 0; i < keywordsMap; i++)
			{
				this.urlDisposed[4 * i + 3] = (byte)(versionSet[valuesLength + i] >> 24 & 0xFF);
				this.urlDisposed[4 * i] = (byte)(versionSet[valuesLength + i] >> 16 & 0xFF);
				this.urlDisposed[4 * i + 1] = (byte)(versionSet[valuesLength + i] >> 8 & 0xFF);
				this.urlDisposed[4 * i + 2] = (byte)(versionSet[valuesLength + i] & 0xFF);
			}
			// The row offset comes from y times Width rather than from a per-row array, then the
			// whole offset is multiplied by 3.
			this.nextData.CopyPackage(this.activeValues.Bitmap, ((urlDisposed - this.activeValues.Bounds.Y1) * this.activeValues.Width + (activeValues - this.activeValues.Bounds.X1)) * 3, keywordsMap, this.urlDisposed, 0, nextData, variable);
		}

		internal override void OpenContext(PdfRenderingSurface activeValues, int urlDisposed, int keywordsMap, int versionSet, int valuesLength, int nextData, int variable, IMaskRenderingSurface handlerInstance, int namesSet)
		{
			byte[] sourceBitmap = (((object)activeValues) as PdfByteRenderingSurface).Bitmap;
			int maskOffset = urlDisposed;
			int maskStride = activeValues.Width;
			byte[] mask;
			if (handlerInstance == null)
			{
				namesSet = 0;
				maskOffset = 0;
				maskStride = 0;
				mask = new byte[activeValues.Width];
				int i = 0;
				while (i < activeValues.Width)
				{
					mask[i] = byte.MaxValue;
					i++;
				}
			}
			else
			{
				mask = (((object)handlerInstance) as PdfGray8RenderingSurface).Bitmap;
			}
			for (int j = 0; j < valuesLength; j++)
			{
				this.nextData.CopyPackage(this.activeValues.Bitmap, ((j + variable - this.activeValues.Bounds.Y1) * this.activeValues.Width + (nextData - this.activeValues.Bounds.X1)) * 3, versionSet, sourceBitmap, ((j + keywordsMap - activeValues.Bounds.Y1) * activeValues.Width + (urlDisposed - activeValues.Bounds.X1)) * 4, mask, j * maskStride + maskOffset);
			}
		}
	}

	/// <summary>
	/// Reusable pool of PathScope nodes kept as a singly linked list through nextData: activeValues
	/// is the fixed head and urlDisposed the last node handed out.
	/// </summary>
	internal class DiskSettings
	{
		private PathScope activeValues;
		private PathScope urlDisposed;

		internal DiskSettings()
		{
			DisconnectWindow();
		}

		/// <summary>
		/// Hands out the node after the cursor, creating and appending one only when the list ends
		/// there. It then sets the four values, clears the row and used-list links and advances the
		/// cursor. After CopyPackage rewinds, earlier nodes are handed out again.
		/// </summary>
		internal PathScope CheckVector(int activeValues, int urlDisposed, int keywordsMap, int versionSet)
		{
			PathScope pathScope = this.urlDisposed.nextData;
			if (pathScope == null)
			{
				pathScope = new PathScope(activeValues, urlDisposed, keywordsMap, versionSet);
				this.urlDisposed.nextData = pathScope;
			}
			else
			{
				pathScope.activeValues = activeValues;
				pathScope.urlDisposed = urlDisposed;
				pathScope.keywordsMap = keywordsMap;
				pathScope.versionSet = versionSet;
				pathScope.valuesLength = null;
				pathScope.variable = null;
			}
			this.urlDisposed = this.urlDisposed.nextData;
			return pathScope;
		}

		/// <summary>
		/// Rewinds the cursor to the head so that later CheckVector calls reuse nodes already
		/// allocated.
		/// </summary>
		internal void CopyPackage()
		{
			urlDisposed = activeValues;
		}

		/// <summary>
		/// Discards the whole chain and starts a new one whose head sits at (32767, 32767) with
		/// zero values.
		/// </summary>
		internal void DisconnectWindow()
		{
			this.activeValues = (this.urlDisposed = new PathScope(32767, 32767, 0, 0));
		}
	}

	/// <summary>
	/// One cell: activeValues and urlDisposed are its x and y in whole cells, keywordsMap the
	/// summed cover and versionSet the summed area. valuesLength links cells within a row, nextData
	/// links the pool and variable links the cells in use.
	/// </summary>
	internal class PathScope
	{
		internal int activeValues;
		internal int urlDisposed;
		internal int keywordsMap;
		internal int versionSet;
		internal PathScope valuesLength;
		internal PathScope nextData;
		internal PathScope variable;

		internal PathScope(int activeValues, int urlDisposed, int keywordsMap, int versionSet)
		{
			this.activeValues = activeValues;
			this.urlDisposed = urlDisposed;
			this.versionSet = versionSet;
			this.keywordsMap = keywordsMap;
		}

		internal void ReplaceToolbar(int activeValues, int urlDisposed, int keywordsMap, int versionSet)
		{
			this.activeValues = activeValues;
			this.urlDisposed = urlDisposed;
			this.versionSet = versionSet;
			this.keywordsMap = keywordsMap;
		}

		internal void OpenContext(int activeValues, int urlDisposed)
		{
			this.activeValues = activeValues;
			this.urlDisposed = urlDisposed;
		}

		/// <summary>
		/// Sets rather than adds; the first argument goes to keywordsMap and the second to
		/// versionSet, matching ShowActivity.
		/// </summary>
		internal void RemoveDirectory(int activeValues, int urlDisposed)
		{
			versionSet = urlDisposed;
			keywordsMap = activeValues;
		}

		/// <summary>
		/// E.g. cover 64 across x fractions 128 and 256 is passed with area (128 + 256) * 64 =
		/// 24576.
		/// </summary>
		internal void ShowActivity(int activeValues, int urlDisposed)
		{
			versionSet += urlDisposed;
			keywordsMap += activeValues;
		}
	}

	internal class EmulatorManager
	{
		/// <summary>
		/// Cell currently receiving cover and area.
		/// </summary>
		private PathScope activeValues;
		private DiskSettings urlDisposed;
		/// <summary>
		/// Pen position in 24.8 fixed point, x then y.
		/// </summary>
		private int keywordsMap;
		private int versionSet;
		/// <summary>
		/// Bounding box in cells (min x, min y, max x, max y); the minimums start at int.MaxValue
		/// and the maximums at int.MinValue, so the first cell sets all four.
		/// </summary>
		internal int valuesLength;
		internal int nextData;
		internal int variable;
		internal int handlerInstance;
		/// <summary>
		/// Set by JoinLine once row lists exist, and cleared by each BatchBuildEditor.
		/// </summary>
		private bool namesSet;
		/// <summary>
		/// Tail of the used-cell list headed by variableAvailable, so appending needs no walk.
		/// </summary>
		private PathScope lastUrl;
		private PathScope variableAvailable;
		/// <summary>
		/// Row heads indexed by y minus min y; this array is only ever grown.
		/// </summary>
		private PathScope[] addressCount;

		internal EmulatorManager(DiskSettings activeValues)
		{
			variableAvailable = new PathScope(32767, 32767, 0, 0);
			urlDisposed = activeValues;
			addressCount = new PathScope[0];
			IncreaseTextFile();
		}

		internal bool ExtractImage => namesSet;

		internal bool JoinVector => valuesLength != int.MaxValue;

		internal PathScope EditIcon => variableAvailable.variable;

		/// <summary>
		/// Staying in the same cell keeps accumulating; moving commits the old cell, takes a zeroed
		/// node from the pool and widens the bounds to include the new cell.
		/// </summary>
		private void PublishTreeNode(int activeValues, int urlDisposed)
		{
			if (this.activeValues.activeValues != activeValues || this.activeValues.urlDisposed != urlDisposed)
			{
				ExtractDeployment();
				this.activeValues = this.urlDisposed.CheckVector(activeValues, urlDisposed, 0, 0);
				if (activeValues < valuesLength)
				{
					valuesLength = activeValues;
				}
				if (activeValues > variable)
				{
					variable = activeValues;
				}
				if (urlDisposed < nextData)
				{
					nextData = urlDisposed;
				}
				if (urlDisposed > handlerInstance)
				{
					handlerInstance = urlDisposed;
				}
			}
		}

		/// <summary>
		/// Links the current cell only if it has nonzero cover or area and is not already the tail,
		/// so empty cells are dropped and a repeat call without a move links nothing twice.
		/// </summary>
		private void ExtractDeployment()
		{
			if (activeValues != lastUrl && (activeValues.versionSet != 0 || activeValues.keywordsMap != 0))
			{
				lastUrl.variable = activeValues;
				lastUrl = activeValues;
			}
		}

		/// <summary>
		/// Adds a line piece inside cell row activeValues: urlDisposed and versionSet are its x
		/// ends in 24.8, keywordsMap and valuesLength its y ends as fractions 0 to 256 of the row.
		/// The current cell must already hold the start x.
		/// </summary>
		private void CheckTextFile(int activeValues, int urlDisposed, int keywordsMap, int versionSet, int valuesLength)
		{
			int startCell = urlDisposed >> 8;
			int endCell = versionSet >> 8;
			int startFraction = urlDisposed & 0xFF;
			int endFraction = versionSet & 0xFF;
			// No vertical extent means no cover, so only the current cell moves to the end.
			if (keywordsMap == valuesLength)
			{
				PublishTreeNode(endCell, activeValues);
				return;
			}
			int delta;
			if (startCell == endCell)
			{
				delta = valuesLength - keywordsMap;
				this.activeValues.ShowActivity(delta, (startFraction + endFraction) * delta);
				return;
			}
			// The first cell's cover is dy scaled by the part of the run left in that cell; for a
			// leftward run that part is the start fraction and the boundary is 0 instead of 256.
			int product = (256 - startFraction) * (valuesLength - keywordsMap);
			int first = 256;
			int dx;
			int increment = 1;
			dx = versionSet - urlDisposed;
			if (dx < 0)
			{
				product = startFraction * (valuesLength - keywordsMap);
				first = 0;
				increment = -1;
				dx = -dx;
			}
			// C# division rounds toward zero, so a negative remainder is raised by dx and delta
			// lowered by one to get floor division.
			delta = product / dx;
			int lift;
			int remainder = product % dx;
			if (remainder < 0)
			{
				delta--;
				remainder += dx;
			}
			this.activeValues.ShowActivity(delta, (startFraction + first) * delta);
			startCell += increment;
			PublishTreeNode(startCell, activeValues);
			keywordsMap += delta;
			if (startCell != endCell)
			{
				// keywordsMap already includes delta, so this is 256 times the full dy: the cover
				// for one whole cell width.
				product = 256 * (valuesLength - keywordsMap + delta);
				lift = product / dx;
				int mod = product % dx;
				if (mod < 0)
				{
					lift--;
					mod += dx;
				}
				// The remainder is biased by -dx so that a carry shows as reaching zero, adding
				// one unit of cover to that cell.
				remainder -= dx;
				// E.g. x 0x180 to 0x380 with y 0 to 256: dx is 512, the first cell gets cover 64
				// and area 24576, the middle cell 128 and 32768, and the last cell 64 and 8192,
				// 256 in total.
				while (startCell != endCell)
				{
					delta = lift;
					remainder += mod;
					if (remainder >= 0)
					{
						remainder -= dx;
						delta++;
					}
					this.activeValues.ShowActivity(delta, 256 * delta);
					keywordsMap += delta;
					startCell += increment;
					PublishTreeNode(startCell, activeValues);
				}
			}
			// The last cell takes whatever dy is left, so rounding never changes the total cover.
			delta = valuesLength - keywordsMap;
			this.activeValues.ShowActivity(delta, (endFraction + 256 - first) * delta);
		}

		/// <summary>
		/// Walks the line from (activeValues, urlDisposed) to (keywordsMap, versionSet), in 24.8,
		/// row by row and passes each row's piece to CheckTextFile.
		/// </summary>
		private void SearchActivity(int activeValues, int urlDisposed, int keywordsMap, int versionSet)
		{
			int limit = 4194304;
			int dx = keywordsMap - activeValues;
			int dy;
			int startRow;
			int endRow;
			int startFraction;
			int endFraction;
			int x;
			int nextX;
			int product;
			int mod;
			int remainder;
			int lift;
			int delta;
			int first;
			int increment;
			// 4194304 is 2^22; keeping |dx| below it keeps 256 * dx below 2^30, inside int range.
			// Longer lines are halved at their midpoint until they fit.
			if (dx >= limit || dx <= -limit)
			{
				int midX = activeValues + keywordsMap >> 1;
				int midY = urlDisposed + versionSet >> 1;
				SearchActivity(activeValues, urlDisposed, midX, midY);
				SearchActivity(midX, midY, keywordsMap, versionSet);
				return;
			}
			dy = versionSet - urlDisposed;
			startRow = urlDisposed >> 8;
			endRow = versionSet >> 8;
			startFraction = urlDisposed & 0xFF;
			endFraction = versionSet & 0xFF;
			if (startRow == endRow)
			{
				CheckTextFile(startRow, activeValues, startFraction, keywordsMap, endFraction);
				return;
			}
			increment = 1;
			// Vertical line: each row's cover goes to the one column with area twoFraction times
			// cover, so no CheckTextFile call is needed.
			if (dx == 0)
			{
				int column = activeValues >> 8;
				int twoFraction = activeValues - (column << 8) << 1;
				first = 256;
				if (dy < 0)
				{
					first = 0;
					increment = -1;
				}
				x = activeValues;
				delta = first - startFraction;
				this.activeValues.ShowActivity(delta, twoFraction * delta);
				startRow += increment;
				PublishTreeNode(column, startRow);
				// first + first - 256 is +256 going down and -256 going up, a full row of cover.
				delta = first + first - 256;
				int area = twoFraction * delta;
				while (startRow != endRow)
				{
					// Each full row lands in a freshly published cell with zero values, so setting
					// them equals adding.
					this.activeValues.RemoveDirectory(delta, area);
					startRow += increment;
					PublishTreeNode(column, startRow);
				}
				delta = endFraction - 256 + first;
				this.activeValues.ShowActivity(delta, twoFraction * delta);
				return;
			}
			// The x offset to the row boundary is dx scaled by the part of dy left in the first
			// row, floored as in CheckTextFile.
			product = (256 - startFraction) * dx;
			first = 256;
			if (dy < 0)
			{
				product = startFraction * dx;
				first = 0;
				increment = -1;
				dy = -dy;
			}
			delta = product / dy;
			remainder = product % dy;
			if (remainder < 0)
			{
				delta--;
				remainder += dy;
			}
			x = activeValues + delta;
			CheckTextFile(startRow, activeValues, startFraction, x, first);
			startRow += increment;
			// The next row's piece starts in the cell where the line crosses the boundary, so that
			// cell must be current before CheckTextFile runs.
			PublishTreeNode(x >> 8, startRow);
			if (startRow != endRow)
			{
				product = 256 * dx;
				lift = product / dy;
				mod = product % dy;
				if (mod < 0)
				{
					lift--;
					mod += dy;
				}
				remainder -= dy;
				while (startRow != endRow)
				{
					delta = lift;
					remainder += mod;
					if (remainder >= 0)
					{
						remainder -= dy;
						delta++;
					}
					nextX = x + delta;
					// Full rows run edge to edge: 0 to 256 going down, 256 to 0 going up.
					CheckTextFile(startRow, x, 256 - first, nextX, first);
					x = nextX;
					startRow += increment;
					PublishTreeNode(x >> 8, startRow);
				}
			}
			CheckTextFile(startRow, x, 256 - first, keywordsMap, endFraction);
		}

		/// <summary>
		/// Empties the used list and row array, takes a fresh current cell at (32767, 32767),
		/// zeroes the pen, empties the bounds and clears the sorted flag; the pool itself is not
		/// rewound here.
		/// </summary>
		internal void IncreaseTextFile()
		{
			variableAvailable.variable = null;
			lastUrl = variableAvailable;
			System.Array.Clear(addressCount, 0, addressCount.Length);
			activeValues = urlDisposed.CheckVector(32767, 32767, 0, 0);
			keywordsMap = 0;
			versionSet = 0;
			valuesLength = int.MaxValue;
			nextData = int.MaxValue;
			variable = int.MinValue;
			handlerInstance = int.MinValue;
			namesSet = false;
		}

		/// <summary>
		/// Starts a contour at (x, y) in 24.8; a path that is already sorted is reset first.
		/// Nothing links the previous contour's end to its start.
		/// </summary>
		internal void SaveProcess(int activeValues, int urlDisposed)
		{
			if (namesSet)
			{
				IncreaseTextFile();
			}
			PublishTreeNode(activeValues >> 8, urlDisposed >> 8);
			keywordsMap = activeValues;
			versionSet = urlDisposed;
		}

		/// <summary>
		/// Adds a line from the pen to (x, y), moves the pen there and marks the cells unsorted.
		/// </summary>
		internal void BatchBuildEditor(int activeValues, int urlDisposed)
		{
			SearchActivity(keywordsMap, versionSet, activeValues, urlDisposed);
			keywordsMap = activeValues;
			versionSet = urlDisposed;
			namesSet = false;
		}

		/// <summary>
		/// Commits the current cell and buckets every used cell by row into addressCount, each row
		/// sorted by ascending x through valuesLength. With no used cells it returns without
		/// setting the sorted flag.
		/// </summary>
		internal void JoinLine()
		{
			if (namesSet)
			{
				return;
			}
			ExtractDeployment();
			if (variableAvailable.variable == null)
			{
				return;
			}
			// Rows from min y to max y inclusive, e.g. min 5 and max 7 give 3 slots.
			int rowCount = handlerInstance - nextData + 1;
			if (addressCount.Length < rowCount)
			{
				addressCount = new PathScope[rowCount];
			}
			System.Array.Clear(addressCount, 0, addressCount.Length);
			PathScope cell = variableAvailable.variable;
			while (cell != null)
			{
				if (addressCount[cell.urlDisposed - nextData] == null)
				{
					cell.valuesLength = null;
					addressCount[cell.urlDisposed - nextData] = cell;
				}
				else
				{
					PathScope previous = null;
					PathScope current = addressCount[cell.urlDisposed - nextData];
					// The walk stops at the first cell whose x is not below the new one, so a new
					// cell goes before existing cells of equal x.
					while (current != null && current.activeValues < cell.activeValues)
					{
						previous = current;
						current = current.valuesLength;
					}
					if (previous == null)
					{
						cell.valuesLength = current;
						addressCount[cell.urlDisposed - nextData] = cell;
					}
					else
					{
						previous.valuesLength = cell;
						cell.valuesLength = current;
					}
				}
				cell = cell.variable;
			}
			namesSet = true;
		}

		/// <summary>
		/// Returns row y's sorted cell list, or null for a row with no cells; JoinLine must have
		/// run, and y must lie between min y and max y or the indexing throws.
		/// </summary>
		internal PathScope HideServer(uint activeValues)
		{
			return addressCount[(int)((long)(ulong)activeValues - nextData)];
		}
	}
}
