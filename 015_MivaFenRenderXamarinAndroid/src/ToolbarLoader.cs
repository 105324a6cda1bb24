/*
 * Writes gray plus alpha into a flat PdfByteRenderingSurface through categoryID.ListMethod.
 * Destination offsets are passed as pixel indices (y - Bounds.Y1) * Width + (x - Bounds.X1), with
 * no byte multiplier. Colors and ARGB runs are reduced to the integer mean of red, green and blue,
 * paired with alpha.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ToolbarLoader : StreamToken
	{
		private PdfByteRenderingSurface surface;
		private byte[] buffer;
		/// <summary>
		/// Capacity of buffer in pixels, at two bytes each, so Replace needs count of at most
		/// 16384.
		/// </summary>
		private const int BufferSize = 16384;

		internal ToolbarLoader(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			buffer = new byte[2 * BufferSize];
		}

		/// <summary>
		/// Returns (alpha &lt;&lt; 8) | gray; e.g. 0xFF3060C0 gives red 48, green 96 and blue 192,
		/// so gray is 336 / 3 = 112 and the result is 0xFF70.
		/// </summary>
		internal override int AttachControl(int color)
		{
			byte alpha = (byte)((color >> 24) & 255);
			byte red = (byte)((color >> 16) & 255);
			byte green = (byte)((color >> 8) & 255);
			byte blue = (byte)((color >> 0) & 255);
			byte gray = (byte)((red + green + blue) / 3);
			return ((int)alpha << 8) | gray;
		}

		internal override void CheckComponent(ViewOptions span)
		{
			int y = span.AddAspect;
			int count = span.ShowMenu();
			for (int i = 1; i <= count; i++)
			{
				PackageInfo segment = span.childUrl[i];
				categoryID.ListMethod(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (segment.rootSyncObject - surface.Bounds.X1), segment.childReason, span.windowMap, span.filterSet, segment.uriLength);
			}
		}

		internal override void Replace(int x, int y, int count, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				byte red = (byte)((pixels[pixelOffset + i] & 0xFF0000) >> 16);
				byte green = (byte)((pixels[pixelOffset + i] & 0xFF00) >> 8);
				byte blue = (byte)((pixels[pixelOffset + i] & 255) >> 0);
				// Gray and alpha are staged as byte pairs from index 0; the alpha byte keeps only
				// the low eight bits of the sign-extended shift.
				buffer[2 * i] = (byte)((red + green + blue) / 3);
				buffer[2 * i + 1] = (byte)((pixels[pixelOffset + i] & -16777216) >> 24);
			}
			categoryID.ListMethod(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1), count, buffer, 0, mask, maskOffset);
		}

		internal override void CloneDockingPane(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
		{
			byte[] sourceBitmap = ((PdfByteRenderingSurface)source).Bitmap;
			int maskOffset = sourceX;
			int maskStride = source.Width;
			byte[] maskBitmap;
			if (mask != null)
			{
				maskBitmap = ((PdfGray8RenderingSurface)mask).Bitmap;
			}
			else
			{
				maskOffset = 0;
				maskStride = 0;
				maskBitmap = new byte[source.Width];
				for (int i = 0; i < source.Width; i++)
				{
					maskBitmap[i] = byte.MaxValue;
				}
			}
			for (int row = 0; row < height; row++)
			{
				// The source offset is scaled by 2 while the destination stays a pixel index; with
				// no mask, a stride of 0 reuses one row of 255s.
				categoryID.ListMethod(surface.Bitmap, (row + destY - surface.Bounds.Y1) * surface.Width + (destX - surface.Bounds.X1), width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskBitmap, row * maskStride + maskOffset);
			}
		}
	}
}
