/*
 * Writes into a ClientTable whose Bitmap holds one byte array per row, at two bytes per pixel:
 * gray, then alpha. Colors and ARGB runs are reduced to gray as the integer mean of red, green and
 * blue. Each row write goes through categoryID.UpdateWindow with byte offset (x - Bounds.X1) * 2
 * into the row picked by y - Bounds.Y1.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class DatabaseLayout : StreamToken
	{
		private ClientTable surface;
		private byte[] buffer;
		/// <summary>
		/// Capacity of buffer in pixels, at two bytes each, so Replace needs count of at most
		/// 65536.
		/// </summary>
		private const int BufferSize = 65536;

		internal DatabaseLayout(ClientTable surface)
		{
			this.surface = surface;
			buffer = new byte[2 * BufferSize];
		}

		/// <summary>
		/// Packs alpha into the high byte and gray into the low byte; e.g. 0x80FF0000 gives alpha
		/// 128 and gray (255 + 0 + 0) / 3 = 85, so the result is 0x8055.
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
				categoryID.UpdateWindow(surface.Bitmap[y - surface.Bounds.Y1], (segment.rootSyncObject - surface.Bounds.X1) * 2, segment.childReason, span.windowMap, span.filterSet, segment.uriLength);
			}
		}

		internal override void Replace(int x, int y, int count, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				byte red = (byte)((pixels[pixelOffset + i] & 0xFF0000) >> 16);
				byte green = (byte)((pixels[pixelOffset + i] & 0xFF00) >> 8);
				byte blue = (byte)((pixels[pixelOffset + i] & 255) >> 0);
				buffer[2 * i] = (byte)((red + green + blue) / 3);
				// The mask equals 0xFF000000; the shift keeps the sign, but the byte cast takes
				// only the low eight bits, so this yields alpha 0 to 255.
				buffer[2 * i + 1] = (byte)((pixels[pixelOffset + i] & -16777216) >> 24);
			}
			byte[][] bitmap = surface.Bitmap;
			// The buffer is written from index 0 and read from index 0.
			categoryID.UpdateWindow(bitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 2, count, buffer, 0, mask, maskOffset);
		}

		internal override void CloneDockingPane(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
		{
			byte[][] sourceBitmap = ((ClientTable)source).Bitmap;
			int maskOffset = sourceX;
			// With a mask, row r of the copy reads mask row r, counted from the start of the copy;
			// without one, a step of 0 keeps every row on a single row of 255s at offset 0.
			int maskRowStep = 0;
			byte[][] maskBitmap;
			if (mask != null)
			{
				maskRowStep = 1;
				maskBitmap = ((PdfGray8StripRenderingSurface)mask).Bitmap;
			}
			else
			{
				maskOffset = 0;
				maskBitmap = new byte[1][];
				maskBitmap[0] = new byte[source.Width];
				for (int i = 0; i < maskBitmap[0].Length; i++)
				{
					maskBitmap[0][i] = 255;
				}
			}
			byte[][] destBitmap = surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				categoryID.UpdateWindow(destBitmap[row + destY - surface.Bounds.Y1], (destX - surface.Bounds.X1) * 2, width, sourceBitmap[row + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 2, maskBitmap[row * maskRowStep], maskOffset);
			}
		}
	}
}
