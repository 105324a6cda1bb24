/*
 * Keeps a surface as one int per pixel, with alpha in the top byte followed by red, green and
 * blue, in a buffer of width times height ints. Every constructor ends in Initialize, which sets
 * the size fields and bounds and either adopts a given pixel array or allocates a new one.
 * ConnectOutline rewrites each pixel in place so blue sits in the top byte and alpha in the low
 * byte, and can flatten the pixel onto white first. HideResource and ReadProcessedImageLine emit
 * bytes by shifting or rotating each pixel. CreateCompatibleSurface cuts out a sub-rectangle that
 * uses the same layout.
 */
using System;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class BgraRenderingSurface : PdfIntRenderingSurface
	{
		internal BgraRenderingSurface(int width, int height) : this(0, 0, width, height)
		{
		}

		/// <summary>
		/// Yields an empty 0 by 0 surface at the origin with a zero-length buffer.
		/// </summary>
		internal BgraRenderingSurface()
		{
			this.JoinImage(0, 0, 0, 0);
		}

		internal BgraRenderingSurface(int x, int y, int width, int height)
		{
			this.JoinImage(x, y, width, height);
		}

		/// <summary>
		/// Adopts the caller's array itself rather than a copy, so later writes through either
		/// reference show in both.
		/// </summary>
		internal BgraRenderingSurface(int[] pixels, int x, int y, int width, int height)
		{
			this.Initialize(pixels, x, y, width, height);
		}

		internal override void JoinImage(int x, int y, int width, int height)
		{
			this.Initialize(null, x, y, width, height);
		}

		/// <summary>
		/// variable holds the width and namesID the height in pixels. A surface placed at (10, 20)
		/// with size 100 by 50 gets Bounds (10, 20)-(110, 70).
		/// </summary>
		internal void Initialize(int[] pixels, int x, int y, int width, int height)
		{
			this.hasAlphaChannel = true;
			this.variable = width;
			this.namesID = height;
			this.bitmap = pixels;
			// A null array gets a fresh zero-filled buffer of width times height ints.
			if (pixels == null)
			{
				this.bitmap = new int[width * height];
			}
			this.channelCount = 4;
			this.type = PdfRenderingSurfaceType.BgraInt;
			this.Bounds = new BoundingBox(x, y, x + this.variable, y + this.namesID);
		}

		internal override void ConnectOutline()
		{
			// With OrderTemplate set, each pixel is composited onto white and made opaque. Alpha 0
			// becomes pure white, and a partial alpha mixes each channel as (alpha*c +
			// (256-alpha)*255) >> 8, so alpha 128 over red 0 gives 127.
			if (this.OrderTemplate)
			{
				for (int i = 0; i < this.bitmap.Length; i++)
				{
					byte red = (byte)(this.bitmap[i] >> 16 & 255);
					byte green = (byte)(this.bitmap[i] >> 8 & 255);
					byte blue = (byte)(this.bitmap[i] & 255);
					byte alpha = (byte)(this.bitmap[i] >> 24);
					if (alpha < byte.MaxValue)
					{
						if (alpha == 0)
						{
							blue = (green = (red = byte.MaxValue));
						}
						else
						{
							int background = (256 - (int)alpha) * 255;
							red = (byte)((int)(alpha * red + background >> 8));
							green = (byte)((int)(alpha * green + background >> 8));
							blue = (byte)((int)(alpha * blue + background >> 8));
						}
					}
					// Stores blue, green and red from the top byte down, with 255 in the low byte.
					this.bitmap[i] = ((int)blue << 24) + ((int)green << 16) + ((int)red << 8) + 255;
				}
				return;
			}
			// Without OrderTemplate the channels are only reordered, and the original alpha moves
			// to the low byte.
			for (int j = 0; j < this.bitmap.Length; j++)
			{
				byte alpha = (byte)(this.bitmap[j] >> 24 & 255);
				byte red = (byte)(this.bitmap[j] >> 16 & 255);
				byte green = (byte)(this.bitmap[j] >> 8 & 255);
				byte blue = (byte)(this.bitmap[j] & 255);
				this.bitmap[j] = ((int)blue << 24) + ((int)green << 16) + ((int)red << 8) + (int)alpha;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			BgraRenderingSurface surface = new BgraRenderingSurface(x, y, width, height);
			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// Row i of the copy starts at (y - Y1 + i) * width + (x - X1) in this buffer.
					// For bounds at (10, 20) with width 100, a request at (15, 25) starts row 0 at
					// 505. The requested rectangle must lie inside this surface, or Array.Copy
					// throws.
					Array.Copy(this.bitmap, (y - this.Bounds.Y1 + i) * this.variable + (x - this.Bounds.X1), surface.bitmap, i * width, width);
				}
			}
			return surface;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Packs alpha in the top byte, then red, green and blue, which is the layout
			// ConnectOutline reads.
			int color = ((int)a << 24) + ((int)r << 16) + ((int)g << 8) + (int)b;
			for (int i = 0; i < this.bitmap.Length; i++)
			{
				this.bitmap[i] = color;
			}
		}

		internal override void HideResource(Stream stream)
		{
			// Pixels go out in chunks of at most 8192, which fills the 32768-byte scratch buffer
			// at four bytes each. For example, 10000 pixels are written as 8192 then 1808, and an
			// empty buffer writes nothing.
			int chunkSize = Math.Min(8192, this.bitmap.Length);
			int remaining = this.bitmap.Length;
			int pixelIndex = 0;
			int count = 0;
			byte[] bytes = new byte[32768];
			while (remaining > 0)
			{
				count = 0;
				for (int i = 0; i < chunkSize; i++)
				{
					// Bytes are taken from shifts 8, 16 and 24 and then the low byte, so a pixel
					// already reordered by ConnectOutline comes out as red, green, blue, alpha.
					bytes[4 * count] = (byte)(this.bitmap[pixelIndex] >> 8 & 255);
					bytes[4 * count + 1] = (byte)(this.bitmap[pixelIndex] >> 16 & 255);
					bytes[4 * count + 2] = (byte)(this.bitmap[pixelIndex] >> 24 & 255);
					bytes[4 * count + 3] = (byte)(this.bitmap[pixelIndex] & 255);
					pixelIndex++;
					count++;
				}
				stream.Write(bytes, 0, count * 4);
				remaining -= chunkSize;
				chunkSize = Math.Min(8192, remaining);
			}
		}

		internal override bool UncheckActivator(int width, int height)
		{
			// True when a width by height image fits in the current buffer.
			return width * height <= this.bitmap.Length;
		}

		internal override void IncreaseCommand(object data)
		{
			// Replaces the buffer with the given object, which must be an int[] or the cast
			// throws. The size fields and Bounds keep their values.
			this.bitmap = (int[])data;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// Row y starts at y * Width * 4 bytes. Buffer.BlockCopy copies the ints' raw memory,
			// and each 4-byte group is then rotated left by one so its first byte moves to the
			// end.
			int stride = this.Bounds.Width * 4;
			Buffer.BlockCopy(this.Bitmap, y * stride, buffer, offset, stride);
			for (int i = offset; i < stride + offset; i += 4)
			{
				byte first = buffer[i];
				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = first;
			}
		}

	}
}
