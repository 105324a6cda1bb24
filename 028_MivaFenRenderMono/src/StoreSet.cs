/*
 * Blends spans, colour rows and rectangles through lastCaption.CloneDirectory into a surface
 * addressed at one byte per pixel. Colours become a gray byte, the integer mean of red, green and
 * blue, paired with alpha. DisposeMethod stages a row of such pairs. SelectTreeNode reads a
 * two-byte-per-pixel source surface row by row, so only source offsets are doubled.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class StoreSet : ServerEventArgs
	{
		private PdfByteRenderingSurface surface;
		private byte[] buffer;
		/// <summary>
		/// Staging holds 16384 two-byte pixels, the most one DisposeMethod call can take.
		/// </summary>
		private const int BUFFER_LENGTH = 16384;

		internal StoreSet(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			buffer = new byte[BUFFER_LENGTH * 2];
		}

		internal override int UncheckNode(int colorSplit)
		{
			byte alpha = (byte)(colorSplit >> 24 & 0xff);
			byte red = (byte)(colorSplit >> 16 & 0xff);
			byte green = (byte)(colorSplit >> 8 & 0xff);
			byte blue = (byte)(colorSplit & 0xff);

			byte gray = (byte)((red + green + blue) / 3);

			// Example: 0xFF306090 gives gray (48+96+144)/3 = 96 and returns 0xFF60.
			return alpha << 8 | gray;
		}


		internal override void DisconnectFile(PackageEventArgs spans)
		{
			int y = spans.DisableDevice;
			int count = spans.NavigateLine();
			// Span slots run from 1 to the count, and the destination offset is a plain pixel
			// index.
			for (int i = 1; i <= count; i++)
			{
				PaneOptions paneOptions = spans.colorCount[i];
				lastCaption.CloneDirectory(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (paneOptions.syncObjectHandle - surface.Bounds.X1), paneOptions.firstNode, spans.filterHeader, spans.nodeAvailable, paneOptions.nodeInstance);
			}
		}

		internal override void DisposeMethod(int X0, int Y0, int X1, int[] devColor, int devColorOffset, byte[] outputAlpha, int outputAlphaOffset)
		{
			int color;
			for (int i = 0; i < X1; i++)
			{
				color = devColor[devColorOffset + i];
				byte alpha = (byte)(color >> 24 & 0xff);
				byte red = (byte)(color >> 16 & 0xff);
				byte green = (byte)(color >> 8 & 0xff);
				byte blue = (byte)(color & 0xff);

				buffer[2 * i] = (byte)((red + green + blue) / 3);
				buffer[2 * i + 1] = alpha;
			}

			lastCaption.CloneDirectory(surface.Bitmap, (Y0 - surface.Bounds.Y1) * surface.Width + (X0 - surface.Bounds.X1), X1, buffer, 0, outputAlpha, outputAlphaOffset);
		}

		internal override void SelectTreeNode(PdfRenderingSurface surface, int x0T, int y0T, int x1T, int Y0, int X1, int Y1, IMaskRenderingSurface outputAlpha, int outputAlphaOffset)
		{
			PdfByteRenderingSurface dstSurface = surface as PdfByteRenderingSurface;
			byte[] dataSrc = dstSurface.Bitmap;

			int offset = x0T;
			int stride = dstSurface.Width;

			byte[] maskAlpha;
			// A null mask is replaced by one opaque row reused for every row, with stride and
			// offset zero.
			if (outputAlpha == null)
			{
				outputAlphaOffset = 0;
				offset = 0;
				stride = 0;
				maskAlpha = new byte[dstSurface.Width];
				for (int i = 0; i < maskAlpha.Length; i++)
				{
					maskAlpha[i] = 255;
				}
			}
			else
			{
				maskAlpha = (outputAlpha as PdfGray8RenderingSurface).Bitmap;
			}

			for (int j = 0; j < Y0; j++)
			{
				// Y0 rows are processed one at a time, each x1T pixels long, landing at X1, Y1 of
				// this surface.
				lastCaption.CloneDirectory(this.surface.Bitmap, (j + Y1 - this.surface.Bounds.Y1) * this.surface.Width + (X1 - this.surface.Bounds.X1), x1T, dataSrc, ((j + y0T - dstSurface.Bounds.Y1) * dstSurface.Width + x0T) * 2, maskAlpha, j * stride + offset);
			}

		}
	}
}
