/*
 * Writes gray-plus-alpha pixels, two bytes each, into a surface that keeps all rows in one flat
 * Bitmap array. Byte offsets are ((y - Bounds.Y1) * Width + (x - Bounds.X1)) << 1, so row 2,
 * column 5 of a 100-pixel-wide surface starts at byte 410. Every copy goes through m_lineReader.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ControlType : DockingPaneResolver
	{
		private PdfByteRenderingSurface m_surface;
		private byte[] m_lineBuffer;
		/// <summary>
		/// m_lineBuffer holds MODE &lt;&lt; 1 = 32768 bytes, so RenderColors can take at most 16384
		/// pixels.
		/// </summary>
		private const int MODE = 1 << 14;

		internal ControlType(PdfByteRenderingSurface surface)
		{
			m_surface = surface;
			m_lineBuffer = new byte[MODE << 1];
		}

		/// <summary>
		/// Packs (alpha &lt;&lt; 8) | gray, with gray the truncated mean of red, green and blue.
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
			var posY = pathInfo.InsertServer;
			var scanLineEnd = pathInfo.CloseContext();
			// Span entries are 1-based, up to CloseContext()'s count inclusive.
			for (var i = 1; i <= scanLineEnd; i++)
			{
				var div = pathInfo.idHeader[i];

				m_lineReader.RegisterDeployment(m_surface.Bitmap, ((posY - m_surface.Bounds.Y1) * m_surface.Width + (div.posX - m_surface.Bounds.X1)) << 1, div.width, pathInfo.syncObjectMap, pathInfo.cancelHandle, div.pointer);
			}
		}

		internal override void RenderColors(int posX, int posY, int width, int[] colors, int startPos, byte[] mask, int maskOffset)
		{
			byte surface_alpha, surface_red, surface_green, surface_blue;

			// retrieve colors
			for (var i = 0; i < width; i++)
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
			m_lineReader.RegisterDeployment(m_surface.Bitmap, ((posY - m_surface.Bounds.Y1) * m_surface.Width + (posX - m_surface.Bounds.X1)) << 1, width, m_lineBuffer, 0, mask, maskOffset);
		}

		internal override void RenderImage(PdfRenderingSurface image, int srcX, int srcY, int width, int height, int destx, int desty, IMaskRenderingSurface maskImage, int mask_data)
		{
			// image must be a PdfByteRenderingSurface, or the as-cast gives null and .Bitmap
			// throws.
			var buffer = ((image as PdfByteRenderingSurface).Bitmap);

			var mask_start = srcX;
			// The mask index for each row is row * mask_offset + mask_start, with mask_offset
			// starting as the image width.
			var mask_offset = image.Width;
			byte[] mask_data2;

			if (maskImage == null)
			{
				// With no mask, stride and start are both 0, so every row reads the same
				// image.Width bytes of 255.
				mask_data = 0;
				mask_start = 0;
				mask_offset = 0;
				var count = image.Width;
				mask_data2 = new byte[count];
				for (var j = 0; j < count; j++)
				{
					mask_data2[j] = 255;
				}
			}
			else
			{
				mask_data2 = (maskImage as PdfGray8RenderingSurface).Bitmap;
			}

			for (var index = 0; index < height; index++)
			{
				m_lineReader.RegisterDeployment(m_surface.Bitmap, ((index + desty - m_surface.Bounds.Y1) * m_surface.Width + (destx - m_surface.Bounds.X1)) << 1, width, buffer, ((index + srcY - image.Bounds.Y1) * image.Width + (srcX - image.Bounds.X1)) << 1, mask_data2, (index + srcY - image.Bounds.Y1) * mask_offset + mask_start);
			}
		}
	}
}
