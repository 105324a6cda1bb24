/*
 * Surface holding one int per pixel, with Clear packing alpha, red, green and blue from the top
 * byte down. EditRegistry rewrites each pixel into blue, green, red, alpha order, first flattening
 * it onto white when PrintDeployment is set. EnablePath and ReadProcessedImageLine both output
 * each int as bits 8-15, 16-23, 24-31 and then 0-7.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal class OptionsResolver : PdfIntRenderingSurface
	{
		internal OptionsResolver(int width, int height)
			: this(0, 0, width, height)
		{
		}

		internal OptionsResolver()
		{
			this.FormatRegistry(0, 0, 0, 0);
		}

		internal OptionsResolver(int x, int y, int width, int height)
		{
			this.FormatRegistry(x, y, width, height);
		}

		internal OptionsResolver(int[] pixels, int x, int y, int width, int height)
		{
			this.DetachDevice(pixels, x, y, width, height);
		}

		internal override void FormatRegistry(int x, int y, int width, int height)
		{
			this.DetachDevice(null, x, y, width, height);
		}

		internal void DetachDevice(int[] pixels, int x, int y, int width, int height)
		{
			this.hasAlphaChannel = true;
			this.bitmap = pixels;
			if (pixels == null)
			{
				// Without supplied pixels, a fresh array of width * height ints is allocated.
				this.bitmap = new int[width * height];
			}
			this.channelCount = 4;
			this.type = PdfRenderingSurfaceType.BgraInt;
			this.Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void EditRegistry()
		{
			if (this.PrintDeployment)
			{
				for (int i = 0; i < this.bitmap.Length; i++)
				{
					byte red = (byte)(this.bitmap[i] >> 16 & 255);
					byte green = (byte)(this.bitmap[i] >> 8 & 255);
					byte blue = (byte)(this.bitmap[i] & 255);
					byte alpha = (byte)(this.bitmap[i] >> 24);
					if (alpha < byte.MaxValue)
					{
						// Fully transparent pixels become opaque white.
						if (alpha == 0)
						{
							red = green = blue = byte.MaxValue;
						}
						else
						{
							// Blends over white: alpha 128 with red 0 gives (0 + 128*255) >> 8 =
							// 127.
							int background = (256 - (int)alpha) * 255;
							red = (byte)((int)alpha * (int)red + background >> 8);
							green = (byte)((int)alpha * (int)green + background >> 8);
							blue = (byte)((int)alpha * (int)blue + background >> 8);
						}
					}
					// Stored with blue in the top byte and alpha forced to 255.
					this.bitmap[i] = ((int)blue << 24) + ((int)green << 16) + ((int)red << 8) + 255;
				}
				return;
			}
			for (int i = 0; i < this.bitmap.Length; i++)
			{
				byte alpha = (byte)(this.bitmap[i] >> 24 & 255);
				byte red = (byte)(this.bitmap[i] >> 16 & 255);
				byte green = (byte)(this.bitmap[i] >> 8 & 255);
				byte blue = (byte)(this.bitmap[i] & 255);
				// Without flattening, only the byte order changes and alpha is kept.
				this.bitmap[i] = ((int)blue << 24) + ((int)green << 16) + ((int)red << 8) + (int)alpha;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			OptionsResolver surface = new OptionsResolver(x, y, width, height);
			if (copyData)
			{
				for (int row = 0; row < height; row++)
				{
					// The source index is row-major within this surface's bounds; one row of width
					// ints is copied per iteration.
					Array.Copy(this.bitmap, (y - this.Bounds.Y1 + row) * this.Width + (x - this.Bounds.X1), surface.bitmap, row * width, width);
				}
			}
			return surface;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			int color = ((int)a << 24) + ((int)r << 16) + ((int)g << 8) + (int)b;
			for (int i = 0; i < this.bitmap.Length; i++)
			{
				this.bitmap[i] = color;
			}
		}

		internal override void EnablePath(System.IO.Stream stream)
		{
			// Pixels are converted in chunks of up to 8192, which fill the 32768-byte buffer at
			// four bytes each; 20000 pixels go out as 8192, 8192 and 3616.
			int chunkSize = Math.Min(8192, this.bitmap.Length);
			int remaining = this.bitmap.Length;
			int source = 0;
			int written = 0;
			byte[] buffer = new byte[32768];
			for (; remaining > 0; remaining -= chunkSize, chunkSize = Math.Min(8192, remaining))
			{
				written = 0;
				for (int i = 0; i < chunkSize; i++)
				{
					// For a pixel laid out by EditRegistry, this byte order comes out as red,
					// green, blue, alpha.
					buffer[4 * written] = (byte)(this.bitmap[source] >> 8 & 255);
					buffer[4 * written + 1] = (byte)(this.bitmap[source] >> 16 & 255);
					buffer[4 * written + 2] = (byte)(this.bitmap[source] >> 24 & 255);
					buffer[4 * written + 3] = (byte)(this.bitmap[source] & 255);
					source++;
					written++;
				}
				stream.Write(buffer, 0, written * 4);
			}
		}

		internal override bool CloseActivity(int width, int height)
		{
			return width * height <= this.bitmap.Length;
		}

		internal override void NavigateActivity(object data)
		{
			this.bitmap = (int[])data;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int lineLength = this.Bounds.Width * 4;
			// On a little-endian machine each copied int starts with bits 0-7, and the rotation
			// below moves that byte last, matching EnablePath. A full line of Bounds.Width * 4
			// bytes is copied whatever count is.
			Buffer.BlockCopy(this.Bitmap, y * lineLength, buffer, offset, lineLength);
			for (int i = offset; i < lineLength + offset; i += 4)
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
