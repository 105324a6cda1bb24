/*
 * Blends coverage spans, rows of 32-bit colours and rectangles from another surface into a byte
 * surface of four bytes per pixel. Each run goes to lastCaption.BatchBuildTeltanex with a byte
 * offset measured from the surface's top-left bound. DisconnectFile handles one row of spans.
 * DisposeMethod first unpacks colours into the shared staging buffer, and SelectTreeNode walks a
 * block row by row.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class AddinSet : ServerEventArgs
	{
		private PdfByteRenderingSurface surface;
		private byte[] buffer;
		/// <summary>
		/// The staging buffer holds this many pixels at four bytes each, so DisposeMethod can take
		/// at most 32768 colours per call.
		/// </summary>
		private const int BUFFER_LENGTH = 32768;

		internal AddinSet(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			buffer = new byte[BUFFER_LENGTH * 4];
		}

		internal override void DisconnectFile(PackageEventArgs spans)
		{
			int y = spans.DisableDevice;
			int count = spans.NavigateLine();
			// Spans are read from index 1 up to the count, so slot 0 is never blended.
			for (int i = 1; i <= count; i++)
			{
				PaneOptions paneOptions = spans.colorCount[i];
				lastCaption.BatchBuildTeltanex(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (paneOptions.syncObjectHandle - surface.Bounds.X1)) * 4, paneOptions.firstNode, spans.filterHeader, spans.nodeAvailable, paneOptions.nodeInstance);
			}
		}

		internal override void DisposeMethod(int x0, int Y0, int x1, int[] devColor, int devColorOffset, byte[] outputAlpha, int outputAlphaOffset)
		{
			for (int i = 0; i < x1; i++)
			{
				int color = devColor[devColorOffset + i];

				// Each ARGB int is stored as R, G, B, A bytes: 0x80FF2010 becomes 0xFF, 0x20,
				// 0x10, 0x80.
				buffer[4 * i + 3] = (byte)((color >> 24) & 0xff);
				buffer[4 * i + 0] = (byte)((color >> 16) & 0xff);
				buffer[4 * i + 1] = (byte)((color >> 8) & 0xff);
				buffer[4 * i + 2] = (byte)(color & 0xff);
			}

			// The destination pixel index is scaled by 4; the staged source starts at zero.
			lastCaption.BatchBuildTeltanex(surface.Bitmap, ((Y0 - surface.Bounds.Y1) * surface.Width + (x0 - surface.Bounds.X1)) * 4, x1, buffer, 0, outputAlpha, outputAlphaOffset);
		}

		internal override void SelectTreeNode(PdfRenderingSurface surface, int x0T, int y0T, int x1T, int Y0, int X1, int Y1, IMaskRenderingSurface outputAlpha, int outputAlphaOffset)
		{
			PdfByteRenderingSurface dstSurface = surface as PdfByteRenderingSurface;
			byte[] dataSrc = dstSurface.Bitmap;

			int offset = x0T;
			int stride = dstSurface.Width;

			byte[] maskAlpha;
			// Without a mask, one row of 255 bytes stands in and offset and stride are zeroed, so
			// every row reads the same fully opaque mask from index 0.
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
				lastCaption.BatchBuildTeltanex(this.surface.Bitmap, ((j + Y1 - this.surface.Bounds.Y1) * this.surface.Width + (X1 - this.surface.Bounds.X1)) * 4, x1T, dataSrc, ((j + y0T - dstSurface.Bounds.Y1) * dstSurface.Width + x0T) * 4, maskAlpha, j * stride + offset);
			}

		}

	}
}
