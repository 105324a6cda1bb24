/*
 * Blends coverage spans and color runs onto a surface that stores four bytes per pixel. Each pixel
 * position becomes a byte offset, and the inherited timerMap helper does the blending.
 * FormatSolution first unpacks packed int colors into a reusable byte buffer. ListNetwork copies
 * rows from another byte surface through an optional gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Writes scanline spans to a byte based rendering surface with four bytes per pixel.
	/// </summary>
	internal class AspectContext : SelectionInvoker
	{
		private PdfByteRenderingSurface surface;

        private byte[] pixelBuffer;

        private const int MaxSpanWidth = 32768;

		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Render.Xamarin.iOS.AspectContext"/> class.
		/// </summary>
		/// <param name="surface">Target rendering surface.</param>
		internal AspectContext(PdfByteRenderingSurface surface)
		{
			this.surface = surface;

			// The buffer holds 32768 pixels at four bytes each (131072 bytes), so a run passed to
			// FormatSolution must not be longer than 32768.
			pixelBuffer = new byte[MaxSpanWidth << 2];
		}

		internal override void ReduceDeployment(MemoryList spans)
		{
			int y = spans.LoadDirectory;

			for (int count = spans.EditGroup(), i = 1; i <= count; i++)
			{
				ContextFactory span = spans.rootKeywords[i];
	
				// The byte offset counts from the surface's top-left bounds: with X1=10, Y1=20 and
				// Width=100, a span at x=15 on row 22 starts at ((2*100)+5)*4 = 820.
				this.timerMap.OrderServer(this.surface.Bitmap, (((y - this.surface.Bounds.Y1) * this.surface.Width) + (span.managerCache - this.surface.Bounds.X1)) * 4, span.uriCache, spans.nodeList, spans.previousCancel, span.handlerInitialized);
			}
		}

		internal override void FormatSolution(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			for (int i = 0; i < length; i++)
			{
				// Bits 16-23 go to byte 0, bits 8-15 to byte 1, bits 0-7 to byte 2 and bits 24-31
				// to byte 3, so 0x80FF0000 becomes FF 00 00 80.
				this.pixelBuffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xff);
				this.pixelBuffer[4 * i + 0] = (byte)((colors[colorOffset + i] >> 16) & 0xff);
				this.pixelBuffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xff);
				this.pixelBuffer[4 * i + 2] = (byte)((colors[colorOffset + i] >> 0) & 0xff);
			}

			// The source offset is zero because pixelBuffer is filled from its start, four bytes per
			// color entry.
			this.timerMap.OrderServer(this.surface.Bitmap, (((y - this.surface.Bounds.Y1) * this.surface.Width) + (x - this.surface.Bounds.X1)) * 4, length, this.pixelBuffer, 0, covers, coverOffset);
		}

		internal override void ListNetwork(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
			int maskX = sourceX;
			int maskStride = source.Width;
			byte[] maskBits;

			// Without a mask, one row of 255 with stride and start column zero is reused for every
			// row, giving full coverage everywhere.
			if (mask == null)
			{
				maskOffset = 0;
				maskX = 0;
				maskStride = 0;

				maskBits = new byte[source.Width];

				for (int i = 0; i < maskBits.Length; i++)
				{
					maskBits[i] = (byte)byte.MaxValue;
				}
			}
			else
			{
				maskBits = (mask as PdfGray8RenderingSurface).Bitmap;
			}

			for (int row = 0; row < height; row++)
			{
				this.timerMap.OrderServer(this.surface.Bitmap, (((row + destY - this.surface.Bounds.Y1) * this.surface.Width) + (destX - this.surface.Bounds.X1)) * 4, width, sourceBitmap, (((row + sourceY - source.Bounds.Y1) * source.Width) + (sourceX - source.Bounds.X1)) * 4, maskBits, (row * maskStride) + maskX);
			}
		}
	}
}
