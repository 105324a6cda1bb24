/*
 * Writes spans, pixel runs and rectangles into a byte surface with three bytes per pixel. Each one
 * goes to lastLock.ViewGroup together with a destination offset computed from the surface's bounds
 * and row width. The offset is (row - Bounds.Y1) * width + (column - Bounds.X1), times 3.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal class PluginResolver : NodeSerializer
	{
		private PdfByteRenderingSurface m_surface;
		private byte[] m_buffer;
		private const int c_bitmaps = 16384;

		internal PluginResolver(PdfByteRenderingSurface surface)
		{
			m_surface = surface;
			m_buffer = new byte[65536];
		}

		internal override void SaveQueue(DirectoryCollection line)
		{
			int current = line.CleanReference;

			int num = line.DetachPlugin();
			// Spans are indexed from 1 through the count that DetachPlugin returns.
			for (int i = 1; i <= num; i++)
			{
				TextFileContext dr = line.cancelMap[i];

				lastLock.ViewGroup(m_surface.Bitmap, ((current - m_surface.Bounds.Y1) * m_surface.syncObjectEnabled + (dr.cancelList - m_surface.Bounds.X1)) * 3, dr.wrapperID, line.rootTimer, line.childCancel, dr.addressList);
			}
		}

		internal override void FreeBitmap(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				// Each ARGB int becomes four bytes, with red, green and blue at 0, 1 and 2 and
				// alpha at 3. The 65536-byte buffer holds 16384 pixels, the value of c_bitmaps.
				m_buffer[4 * i + 3] = (byte)((colors[(colorOffset) + i] >> 24) & 0xFF);
				m_buffer[4 * i + 0] = (byte)((colors[(colorOffset) + i] >> 16) & 0xFF);
				m_buffer[4 * i + 1] = (byte)((colors[(colorOffset) + i] >> 8) & 0xFF);
				m_buffer[4 * i + 2] = (byte)((colors[(colorOffset) + i] >> 0) & 0xFF);
			}

			// The scratch buffer starts at pixel 0, so it is passed with an offset of 0.
			this.lastLock.ViewGroup(m_surface.Bitmap, ((y - m_surface.Bounds.Y1) * m_surface.syncObjectEnabled + (x - m_surface.Bounds.X1)) * 3, count, m_buffer, 0, mask, maskOffset);
		}

		internal override void ViewSolution(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int flags)
		{
			byte[] src1 = (source as PdfByteRenderingSurface).Bitmap;
			int src2 = sourceX, src2s = source.syncObjectEnabled;

			byte[] src3;
			if (mask == null)
			{
				// Without a mask, one row of 0xFF is built and both the mask offset and the stride
				// are zeroed, so every row reads the same fully opaque mask row.
				src2 = src2s = 0;

				src3 = new byte[source.syncObjectEnabled];
				for (int i = 0; i < source.syncObjectEnabled; i++)
				{
					src3[i] = 0xFF;
				}
			}
			else
			{
				src3 = (mask as PdfGray8RenderingSurface).Bitmap;
			}

			for (int i = 0; i < height; i++)
			{
				// The source offset subtracts source.Bounds.X1 from sourceX, as the
				// rows are relative to Bounds.Y1.
				this.lastLock.ViewGroup(m_surface.Bitmap, ((i + destY - m_surface.Bounds.Y1) * m_surface.syncObjectEnabled + (destX - m_surface.Bounds.X1)) * 3, width, src1, ((i + sourceY - source.Bounds.Y1) * source.syncObjectEnabled + (sourceX - source.Bounds.X1)) * 4, src3, i * src2s + src2);
			}
		}
	}
}
