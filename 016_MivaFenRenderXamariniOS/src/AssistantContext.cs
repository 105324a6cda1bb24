/*
 * Writes rendered spans and rectangular copies into a strip surface stored as two bytes per pixel,
 * gray then alpha. Colours arrive as packed ARGB ints and are reduced to gray by averaging red,
 * green and blue. Each write path hands the actual combining to filterID.SavePartition, passing a
 * bitmap row, a byte offset of (x - Bounds.X1) * 2, a pixel count and a source buffer with its
 * offset and mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class AssistantContext : FormList
	{
		AssemblyEventArgs surface;
		byte[] buffer;

		const int maxSpanWidth = 65536;

		internal AssistantContext(AssemblyEventArgs surface)
		{
			this.surface = surface;
			// 131072 bytes is 2 × maxSpanWidth, which is enough for a 65536-pixel span in
			// gray/alpha pairs.
			buffer = new byte[131072];
		}

		internal override int FreePane(int color)
		{
			// Example: 0x80FF0000 gives alpha 0x80 and gray (255+0+0)/3 = 85, so the result is
			// 0x8055.
			byte z = (byte)(color >> 24 & 0xff);

			byte r = (byte)(color >> 16 & 0xff);
			byte g = (byte)(color >> 8 & 0xff);
			byte b = (byte)(color & 0xff);

			byte gray = (byte)((r + g + b) / 3);

			return (z << 8 | gray);
		}

		internal override void CloneActivator(ToolboxDictionary line)
		{
			int start = line.AttachMenu;
			int spanCnt = line.DisposeStub();

			// Spans are indexed from 1 to spanCnt inclusive.
			for (int i = 1; i <= spanCnt; i++)
			{
				var span = line.messageInitialized[i];

				var bytes = this.surface.Bitmap;

				filterID.SavePartition(bytes[start - this.surface.Bounds.Y1], (span.uriCollection - this.surface.Bounds.X1) * 2,
				span.containerCache, line.cancelInstance, line.syncObjectHandle, span.filterInitialized);
			}
		}

		internal override void NavigateAssembly(int x, int y, int count, int[] pixels, int pixelsOffset, byte[] mask, int maskOffset)
		{
			int length = count;

			for (int i = 0; i < length; i++)
			{
				byte alpha = (byte)(pixels[pixelsOffset + i] >> 24 & 0xff);
				byte r = (byte)(pixels[pixelsOffset + i] >> 16 & 0xff);
				byte g = (byte)(pixels[pixelsOffset + i] >> 8 & 0xff);
				byte b = (byte)(pixels[pixelsOffset + i] & 0xff);

				this.buffer[2 * i] = (byte)((r + g + b) / 3);
				this.buffer[2 * i + 1] = alpha;
			}

			var bytes = this.surface.Bitmap;

			this.filterID.SavePartition(bytes[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2,
			count, this.buffer, 0, mask, maskOffset);
		}

		internal override void SearchTreeNode(PdfRenderingSurface source, int srcX, int srcY, int width, int height, int dstX, int dstY, IMaskRenderingSurface maskSurface, int maskY)
		{
			var dstBytes = (source as AssemblyEventArgs).Bitmap;
			int maskBytesOffset = srcX;

			int skip = 0;

			byte[][] maskBytes;
			var dstBytes2 = this.surface.Bitmap;

			// Without a mask, a single all-0xff row with skip 0 makes j * skip always 0, so every
			// row reuses it at offset 0.
			if (maskSurface == null)
			{
				maskY = 0;
				maskBytesOffset = 0;
				maskBytes = new byte[1][];
				maskBytes[0] = new byte[source.Width];
				for (int i = 0; i < maskBytes[0].Length; i++)
				{
					maskBytes[0][i] = 0xff;
				}
			}
			else
			{
				skip = 1;
				maskBytes = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int j = 0; j < height; j++)
			{
				this.filterID.SavePartition(dstBytes2[j + dstY - this.surface.Bounds.Y1], (dstX - this.surface.Bounds.X1) * 2,
				width, dstBytes[j + srcY - source.Bounds.Y1], (srcX - source.Bounds.X1) * 2, maskBytes[j * skip], maskBytesOffset);
			}
		}
	}
}
