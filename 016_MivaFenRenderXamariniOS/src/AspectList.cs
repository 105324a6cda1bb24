/*
 * Writes spans, color runs and image blocks into a surface whose Bitmap holds one byte array per
 * row, with two bytes per pixel, gray then alpha. Each method picks the destination row as y minus
 * Bounds.Y1 and the byte offset as (x minus Bounds.X1) times two. It then hands the copy to the
 * shared m_lineReader.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class AspectList : DockingPaneResolver
	{
		private FunctionFactory m_surface;
		private byte[] m_lineBuffer;
		/// <summary>
		/// m_lineBuffer is MODE &lt;&lt; 1 bytes, so RenderColors can take at most 65536 pixels per
		/// call.
		/// </summary>
		private const int MODE = 1 << 16;

		internal AspectList(FunctionFactory surface)
		{
			m_surface = surface;
			m_lineBuffer = new byte[MODE << 1];
		}

		/// <summary>
		/// Gray is the truncated mean of red, green and blue: 0x80FF0000 has alpha 128 and gray 255
		/// / 3 = 85, giving 0x8055.
		/// </summary>
		internal override int ConvertColor(int surfaceBGRA)
		{
			// GetSurfaceColorComponents
			byte alpha = (byte)((surfaceBGRA >> 24) & 0xFF);
			byte red = (byte)((surfaceBGRA >> 16) & 0xFF);
			byte green = (byte)((surfaceBGRA >> 8) & 0xFF);
			byte blue = (byte)(surfaceBGRA & 0xFF);

			// GetSurfaceGrayAndAlpha
			byte gray = (byte)((red + green + blue) / 3);

			// SetSurfaceColorGrayAlpha
			return ((alpha << 8) | (gray));
		}

		internal override void RenderSpans(PathList pathInfo)
		{
			int y = pathInfo.InsertServer;
			int posLen = pathInfo.CloseContext();
			// Span entries are read from index 1 through CloseContext()'s result inclusive.
			int i = 1;
			MethodEditor div;

			var func3 = m_surface.Bitmap;
			// for each span
			for (; i <= posLen; i++)
			{
				div = pathInfo.idHeader[i];

				m_lineReader.RegisterDeployment(func3[y - m_surface.Bounds.Y1], (div.posX - m_surface.Bounds.X1) << 1, div.width, pathInfo.syncObjectMap, pathInfo.cancelHandle, div.pointer);
			}
		}

		internal override void RenderColors(int posX, int posY, int width, int[] colors, int startPos, byte[] mask, int maskOffset)
		{
			byte surface_alpha, surface_red, surface_green, surface_blue;

			// retrieve colors
			for (int i = 0; i < width; i++)
			{
				// GetSurfaceColorComponents
				surface_alpha = (byte)((colors[startPos + i] >> 24) & 0xFF);
				surface_red = (byte)((colors[startPos + i] >> 16) & 0xFF);
				surface_green = (byte)((colors[startPos + i] >> 8) & 0xFF);
				surface_blue = (byte)(colors[startPos + i] & 0xFF);
				// GetSurfaceGrayAndAlpha
				m_lineBuffer[i << 1] = (byte)((surface_red + surface_green + surface_blue) / 3);
				m_lineBuffer[(i << 1) + 1] = surface_alpha;
			}
			// CopyLine
			var func3 = m_surface.Bitmap;
			// The buffer was filled from zero, so the converted pixels are read from offset zero.
			m_lineReader.RegisterDeployment(func3[posY - m_surface.Bounds.Y1], (posX - m_surface.Bounds.X1) << 1, width, m_lineBuffer, 0, mask, maskOffset);
		}

		internal override void RenderImage(PdfRenderingSurface image, int srcX, int srcY, int width, int height, int destx, int desty, IMaskRenderingSurface maskImage, int mask_data)
		{
			// image must be a FunctionFactory; otherwise the as-cast gives null and .Bitmap
			// throws.
			var image_data = (image as FunctionFactory).Bitmap;
			int mask_offset = srcX;
			int bits_per_pixel = 0;
			byte[][] mask_data2;

			// maskImage may be null
			if (maskImage == null)
			{
				// Without a mask, one row of image.Width bytes set to 255 is built and
				// bits_per_pixel stays 0, so every row indexes mask_data2[0] from offset 0. With a
				// mask, bits_per_pixel is 1 and each source row picks its own mask row, starting
				// at srcX.
				mask_data = 0;
				mask_offset = 0;
				mask_data2 = new byte[1][];
				mask_data2[0] = new byte[image.Width];
				for (int i = 0; i < mask_data2[0].Length; i++)
				{
					mask_data2[0][i] = 255;
				}
			}
			else
			{
				bits_per_pixel = 1;
				mask_data2 = (maskImage as PdfGray8StripRenderingSurface).Bitmap;
			}

			var func = m_surface.Bitmap;

			for (int y = 0; y < height; y++)
			{
				m_lineReader.RegisterDeployment(func[y + desty - m_surface.Bounds.Y1], (destx - m_surface.Bounds.X1) << 1, width, image_data[y + srcY - image.Bounds.Y1], (srcX - image.Bounds.X1) << 1, mask_data2[(y + srcY - image.Bounds.Y1) * bits_per_pixel], mask_offset);
			}
		}
	}
}
