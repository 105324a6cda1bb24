/*
 * Two span writers turn coverage-weighted pixel writes into calls on the reasonLength object they
 * inherit from TextFileConverter, each for a different surface layout. StoreSettings writes to a
 * strip surface held as one byte array per row, with 3 destination bytes per pixel.
 * BuilderDictionary writes to one flat byte array addressed by row stride and packs gray and alpha
 * pairs. Both accept scanline spans, a run of ARGB colors, and a rectangle copied from another
 * surface through an optional gray mask.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class StoreSettings : TextFileConverter
	{
		private PdfStripRenderingSurface<byte> surface;

		/// <summary>
		/// Scratch space for DeleteDatabase. 262144 bytes is 4 bytes for each of MaxPixels (65536)
		/// pixels, so one call may convert at most that many colors.
		/// </summary>
		private byte[] rowBuffer;

		private const int MaxPixels = 65536;

		internal StoreSettings(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			rowBuffer = new byte[262144];
		}

		internal override void ConnectStub(XmlFileList scanline)
		{
			int y = scanline.ProcessContext;
			// Spans are read from index 1 through the count returned by UnregisterSymbol, so slot
			// 0 is never read.
			for (int spanCount = scanline.UnregisterSymbol(), index = 1; index <= spanCount; index++)
			{
				GroupService span = scanline.logEnabled[index];
				// The destination offset is a byte index: span x minus the surface's left bound,
				// times 3 bytes per pixel. For example, x 110 on a surface whose X1 is 100 gives
				// offset 30.
				reasonLength.EnablePackage(surface.Bitmap[y - surface.Bounds.Y1], (span.keywords - surface.Bounds.X1) * 3, span.valuesInitialized, scanline.dataHandle, scanline.wrapperHeader, span.windowEnabled);
			}
		}

		internal override void DeleteDatabase(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
		{
			for (int i = 0; i < count; i++)
			{
				// Each ARGB int is split into bytes stored as red, green, blue and alpha at 4*i
				// through 4*i+3. For example, 0x80FF0000 gives 255, 0, 0, 128.
				rowBuffer[4 * i + 3] = (byte)(colors[colorOffset + i] >> 24 & 0xFF);
				rowBuffer[4 * i] = (byte)(colors[colorOffset + i] >> 16 & 0xFF);
				rowBuffer[4 * i + 1] = (byte)(colors[colorOffset + i] >> 8 & 0xFF);
				rowBuffer[4 * i + 2] = (byte)(colors[colorOffset + i] & 0xFF);
			}
			reasonLength.EnablePackage(surface.Bitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 3, count, rowBuffer, 0, coverage, coverageOffset);
		}

		internal override void FreeAssistant(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[][] sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap;
			int maskX = sourceX;
			int maskRowStep = 0;
			byte[][] maskRows;
			// Without a mask, one row of 255 values as wide as the source (lineID) stands for full
			// coverage. maskRowStep stays 0, so every row reads that same mask row from offset 0.
			if (mask == null)
			{
				maskX = 0;
				maskRows = new byte[1][];
				maskRows[0] = new byte[source.lineID];
				for (int i = 0; i < source.lineID; i++)
				{
					maskRows[0][i] = 255;
				}
			}
			else
			{
				// With a mask, the mask row is chosen by the loop counter, so it starts at the
				// mask's first row whatever sourceY is, and reads from offset sourceX.
				maskRowStep = 1;
				maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}
			for (int row = 0; row < height; row++)
			{
				// The source offset is sourceX*4 bytes while the destination offset is
				// (destX-X1)*3, so the two surfaces use different byte counts per pixel.
				reasonLength.EnablePackage(surface.Bitmap[row + destY - surface.Bounds.Y1], (destX - surface.Bounds.X1) * 3, width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX * 4, maskRows[row * maskRowStep], maskX);
			}
		}
	}
	internal class BuilderDictionary : TextFileConverter
	{
		private PdfByteRenderingSurface surface;

		private byte[] rowBuffer;

		private const int MaxPixels = 16384;

		internal BuilderDictionary(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			// 32768 bytes is 2 bytes (gray, alpha) for each of MaxPixels (16384) pixels.
			rowBuffer = new byte[32768];
		}

		internal override int CloseAspect(int color)
		{
			// Packs alpha above a gray byte. For example, 0xFF3060C0 gives gray (48+96+192)/3 =
			// 112 and returns 255<<8 | 112 = 65392.
			byte alpha = (byte)(color >> 24 & 0xFF);
			byte red = (byte)(color >> 16 & 0xFF);
			byte green = (byte)(color >> 8 & 0xFF);
			byte blue = (byte)(color & 0xFF);
			byte gray = (byte)((red + green + blue) / 3);
			return alpha << 8 | gray;
		}

		internal override void ConnectStub(XmlFileList scanline)
		{
			int y = scanline.ProcessContext;
			for (int spanCount = scanline.UnregisterSymbol(), index = 1; index <= spanCount; index++)
			{
				GroupService span = scanline.logEnabled[index];
				// Here the offset is a pixel index (row times lineID plus column), not a byte
				// index.
				reasonLength.HideCondition(surface.Bitmap, (y - surface.Bounds.Y1) * surface.lineID + (span.keywords - surface.Bounds.X1), span.valuesInitialized, scanline.dataHandle, scanline.wrapperHeader, span.windowEnabled);
			}
		}

		internal override void DeleteDatabase(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
		{
			byte red;
			byte green;
			byte blue;
			byte alpha;
			for (int i = 0; i < count; i++)
			{
				alpha = (byte)(colors[colorOffset + i] >> 24 & 0xFF);
				red = (byte)(colors[colorOffset + i] >> 16 & 0xFF);
				green = (byte)(colors[colorOffset + i] >> 8 & 0xFF);
				blue = (byte)(colors[colorOffset + i] & 0xFF);
				// Gray is the truncated mean of red, green and blue, followed by the alpha byte.
				rowBuffer[2 * i] = (byte)((red + green + blue) / 3);
				rowBuffer[2 * i + 1] = alpha;
			}
			reasonLength.HideCondition(surface.Bitmap, (y - surface.Bounds.Y1) * surface.lineID + (x - surface.Bounds.X1), count, rowBuffer, 0, coverage, coverageOffset);
		}

		internal override void FreeAssistant(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
			int maskX = sourceX;
			// The mask stride reuses the source's lineID. Without a mask it is set to 0, so the
			// single all-255 row serves every row.
			int maskStride = source.lineID;
			byte[] maskBitmap;
			if (mask == null)
			{
				maskX = 0;
				maskStride = 0;
				maskBitmap = new byte[source.lineID];
				for (int i = 0; i < source.lineID; i++)
				{
					maskBitmap[i] = 255;
				}
			}
			else
			{
				maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
			}
			for (int row = 0; row < height; row++)
			{
				// The source offset is doubled because each source pixel holds a gray byte and an
				// alpha byte.
				reasonLength.HideCondition(surface.Bitmap, (row + destY - surface.Bounds.Y1) * surface.lineID + (destX - surface.Bounds.X1), width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.lineID + sourceX) * 2, maskBitmap, row * maskStride + maskX);
			}
		}
	}
}
