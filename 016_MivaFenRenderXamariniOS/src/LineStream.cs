/*
 * Writes spans and rectangular copies into a byte strip surface at three bytes per pixel, while
 * its working buffer holds four bytes per pixel in r, g, b, alpha order. filterID.DeployResource
 * does the combining, and the destination offsets are computed as (x - Bounds.X1) * 3.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class LineStream : FormList
	{
		PdfStripRenderingSurface<byte> surface;
		byte[] buffer;

		const int maxSpanWidth = 65536;

		internal LineStream(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			// 256*4*256 = 262144 bytes, four per pixel for maxSpanWidth pixels.
			buffer = new byte[256 * 4 * 256];
		}

		internal override void CloneActivator(ToolboxDictionary line)
		{
			int start = line.AttachMenu;
			int spanCnt = line.DisposeStub();

			for (int i = 1; i <= spanCnt; i++)
			{
				var span = line.messageInitialized[i];

				filterID.DeployResource(this.surface.Bitmap[start - this.surface.Bounds.Y1], (span.uriCollection - this.surface.Bounds.X1) * 3,
				span.containerCache, line.cancelInstance, line.syncObjectHandle, span.filterInitialized);
			}
		}

		internal override void NavigateAssembly(int x, int y, int count, int[] pixels, int pixelsOffset, byte[] mask, int maskOffset)
		{
			int length = count;

			// Example: 0x80102030 is stored as 0x10, 0x20, 0x30, 0x80, so alpha moves from the top
			// byte to the last slot.
			for (int i = 0; i < length; i++)
			{
				this.buffer[4 * i + 3] = (byte)(pixels[pixelsOffset + i] >> 24 & 0xff); //alpha
				this.buffer[4 * i] = (byte)(pixels[pixelsOffset + i] >> 16 & 0xff); //r
				this.buffer[4 * i + 1] = (byte)(pixels[pixelsOffset + i] >> 8 & 0xff); //g
				this.buffer[4 * i + 2] = (byte)(pixels[pixelsOffset + i] & 0xff); //b
			}

			this.filterID.DeployResource(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 3,
			count, this.buffer, 0, mask, maskOffset);
		}

		internal override void SearchTreeNode(PdfRenderingSurface source, int srcX, int srcY, int width, int height, int dstX, int dstY, IMaskRenderingSurface maskSurface, int maskY)
		{
			var dstBytes = (source as PdfStripRenderingSurface<byte>).Bitmap;
			int maskBytesOffset = srcX;

			int skip = 0;

			byte[][] maskBytes;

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

			// Source rows are read at 4 bytes per pixel and destination rows written at 3. A null
			// mask becomes one all-0xff row that is reused for every row through skip 0.
			for (int j = 0; j < height; j++)
			{
				this.filterID.DeployResource(this.surface.Bitmap[j + dstY - this.surface.Bounds.Y1], (dstX - this.surface.Bounds.X1) * 3,
				width, dstBytes[j + srcY - source.Bounds.Y1], (srcX - source.Bounds.X1) * 4, maskBytes[j * skip], maskBytesOffset);
			}
		}
	}
}
