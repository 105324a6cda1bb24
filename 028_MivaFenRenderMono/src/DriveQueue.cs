/*
 * Blends spans, colour rows and rectangles through lastCaption.Register into a surface of two
 * bytes per pixel, gray then alpha. Colours become gray as the integer mean of red, green and
 * blue. UncheckNode does this for a single colour and DisposeMethod for a whole row staged in
 * buffer. SelectTreeNode copies a block from another two-byte surface row by row.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class DriveQueue : ServerEventArgs
	{
		private PdfByteRenderingSurface surface;
		private byte[] buffer;
		/// <summary>
		/// Staging holds 16384 pixels at two bytes each, the most DisposeMethod can take in one
		/// call.
		/// </summary>
		private const int BUFFER_LENGTH = 16384;

		internal DriveQueue(PdfByteRenderingSurface surface)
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

			// Alpha goes to the high byte: 0x80FF0000 gives alpha 0x80 and gray (255+0+0)/3 = 85,
			// so 0x8055.
			return alpha << 8 | gray;
		}

		internal override void DisconnectFile(PackageEventArgs spans)
		{
			int y = spans.DisableDevice;
			int count = spans.NavigateLine();
			for (int i = 1; i <= count; i++)
			{
				PaneOptions paneOptions = spans.colorCount[i];
				// Byte offset of the span's first pixel relative to the surface's top-left bound,
				// at two bytes per pixel.
				int target = ((y - surface.Bounds.Y1) * surface.Width + (paneOptions.syncObjectHandle - surface.Bounds.X1)) * 2;
				lastCaption.Register(surface.Bitmap, target, paneOptions.firstNode, spans.filterHeader, spans.nodeAvailable, paneOptions.nodeInstance);
			}
		}

		internal override void DisposeMethod(int X0, int Y0, int X1, int[] devColor, int devColorOffset, byte[] outputAlpha, int outputAlphaOffset)
		{
			for (int i = 0; i < X1; i++)
			{
				int color = devColor[devColorOffset + i];
				byte alpha = (byte)(color >> 24 & 0xff);
				byte red = (byte)(color >> 16 & 0xff);
				byte green = (byte)(color >> 8 & 0xff);
				byte blue = (byte)(color & 0xff);

				buffer[2 * i] = (byte)((red + green + blue) / 3);
				buffer[2 * i + 1] = alpha;
			}

			int target = ((Y0 - surface.Bounds.Y1) * surface.Width + (X0 - surface.Bounds.X1)) * 2;
			lastCaption.Register(surface.Bitmap, target, X1, buffer, 0, outputAlpha, outputAlphaOffset);
		}

		internal override void SelectTreeNode(PdfRenderingSurface surface, int x0T, int y0T, int x1T, int Y0, int X1, int Y1, IMaskRenderingSurface outputAlpha, int outputAlphaOffset)
		{
			PdfByteRenderingSurface srcSurface = surface as PdfByteRenderingSurface;
			byte[] dataSrc = srcSurface.Bitmap;

			int offset = x0T;
			int stride = srcSurface.Width;

			byte[] maskAlpha;
			// Without a mask, a single row of 255 serves every row, as stride and offset are zero.
			if (outputAlpha == null)
			{
				outputAlphaOffset = 0;
				offset = 0;
				stride = 0;
				maskAlpha = new byte[srcSurface.Width];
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
				int target = ((j + Y1 - this.surface.Bounds.Y1) * this.surface.Width + (X1 - this.surface.Bounds.X1)) * 2;
				int source = ((j + y0T - srcSurface.Bounds.Y1) * srcSurface.Width + x0T) * 2;
				lastCaption.Register(this.surface.Bitmap, target, x1T, dataSrc, source, maskAlpha, j * stride + offset);
			}
		}
	}
}
