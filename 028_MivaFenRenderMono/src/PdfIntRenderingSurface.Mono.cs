/*
 * A surface storing one int per pixel, which Clear writes as alpha in the top byte, then red,
 * green and blue. CopyEmulator repacks every pixel in place with blue in the top byte and alpha or
 * 255 in the low byte. RegisterFile and ReadProcessedImageLine turn ints into bytes in their own
 * orders.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class ToolbarProvider : PdfIntRenderingSurface
	{
		internal ToolbarProvider(int width, int height)
			: this(0, 0, width, height)
		{

		}

		internal ToolbarProvider()
		{
			PrintAssistant(0, 0, 0, 0);
		}

		internal ToolbarProvider(int x, int y, int width, int height)
		{
			PrintAssistant(x, y, width, height);
		}

		internal ToolbarProvider(int[] pixels, int x, int y, int width, int height)
		{
			// The array passed in becomes the backing store itself, so drawing writes into the
			// caller's array.
			ListCondition(pixels, x, y, width, height);
		}


		internal override void PrintAssistant(int x, int y, int width, int height)
		{
			ListCondition(null, x, y, width, height);
		}

		internal void ListCondition(int[] pixels, int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			this.bitmap = pixels;
			// A null array means a new zeroed buffer of width * height pixels.
			if (pixels == null)
				this.bitmap = new int[width * height];
			channelCount = 4;
			this.type = PdfRenderingSurfaceType.BgraInt;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void CopyEmulator()
		{
			byte red, green, blue, alpha;
			// This branch composites each pixel over white and forces it opaque. Alpha 0 becomes
			// white, and alpha 128 on a 0 channel gives (128 * 255) >> 8 = 127.
			if (ToggleDomain)
			{
				for (int i = 0; i < bitmap.Length; ++i)
				{
					red = (byte)((bitmap[i] >> 16) & 0xff);
					green = (byte)((bitmap[i] >> 8) & 0xff);
					blue = (byte)((bitmap[i]) & 0xff);
					alpha = (byte)((bitmap[i] >> 24));

					if (alpha < 255)
					{
						if (alpha == 0)
						{
							blue = green = red = 255;
						}
						else
						{
							int opacity = (256 - alpha) * 255;
							red = (byte)((alpha * red + opacity) >> 8);
							green = (byte)((alpha * green + opacity) >> 8);
							blue = (byte)((alpha * blue + opacity) >> 8);
						}
					}

					bitmap[i] = (blue << 24) + (green << 16) + (red << 8) + 255;
				}
			}
			else
			{
				// Otherwise only the byte order changes and alpha is kept.
				for (int i = 0; i < bitmap.Length; ++i)
				{
					alpha = (byte)((bitmap[i] >> 24) & 0xff);
					red = (byte)((bitmap[i] >> 16) & 0xff);
					green = (byte)((bitmap[i] >> 8) & 0xff);
					blue = (byte)((bitmap[i]) & 0xff);

					bitmap[i] = (blue << 24) + (green << 16) + (red << 8) + alpha;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			var tempBitmap = new ToolbarProvider(x, y, width, height);
			if (copyData)
			{
				for (int i = 0; i < height; ++i)
					Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width) + (x - Bounds.X1), tempBitmap.bitmap, i * width, width);
			}
			return tempBitmap;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			int color = (a << 24) + (r << 16) + (g << 8) + b;
			for (int i = 0; i < bitmap.Length; ++i)
				bitmap[i] = color;
		}

		internal override void RegisterFile(Stream stream)
		{
			// Converts at most 8192 pixels per pass into one reused buffer. For example, 10000
			// pixels take passes of 8192 and 1808, and an empty bitmap writes nothing.
			var length = (int)Math.Min(8192, bitmap.Length);
			var pixelCount = bitmap.Length;
			var pos = 0;
			var used = 0;
			byte[] tmpBuffer = new byte[length * 4];
			while (pixelCount > 0)
			{
				used = 0;
				for (int i = 0; i < length; ++i)
				{
					// Emits bits 8-15, 16-23, 24-31 and then 0-7, so a pixel in CopyEmulator's
					// layout comes out as red, green, blue, alpha.
					tmpBuffer[used * 4] = (byte)((bitmap[pos] >> 8) & 0xff);
					tmpBuffer[used * 4 + 1] = (byte)((bitmap[pos] >> 16) & 0xff);
					tmpBuffer[used * 4 + 2] = (byte)((bitmap[pos] >> 24) & 0xff);
					tmpBuffer[used * 4 + 3] = (byte)((bitmap[pos]) & 0xff);
					++pos;
					++used;
				}

				stream.Write(tmpBuffer, 0, used * 4);
				pixelCount = pixelCount - length;
				length = (int)Math.Min(8192, pixelCount);
			}
		}

		internal override bool ReduceAspect(int width, int height)
		{
			return width * height <= bitmap.Length;
		}

		internal override void JoinSelection(object data)
		{
			// Replaces the backing array without changing Bounds. Data must be an int[], or the
			// cast throws.
			bitmap = (int[])data;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int lineSize = Bounds.Width * 4;
			// Row y counts from the start of the buffer and spans Bounds.Width pixels.
			Buffer.BlockCopy(Bitmap, y * lineSize, buffer, offset, lineSize);

			byte tmpPixel;
			// Rotates each 4-byte group left by one. On a little-endian machine, an int in
			// CopyEmulator's layout copies as alpha, red, green, blue and leaves as red, green,
			// blue, alpha.
			for (int i = offset; i < lineSize + offset; i += 4)
			{
				tmpPixel = buffer[i];
				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = tmpPixel;
			}
		}
	}
}
