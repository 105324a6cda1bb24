/*
 * Color surface in one flat byte array with four bytes per pixel. ConvertFromRgba turns red,
 * green, blue, alpha pixels into alpha, red, green, blue and can flatten them onto white;
 * EnablePath and ReadProcessedImageLine both hand each pixel back out with alpha moved to the end.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal class RegistryService : PdfByteRenderingSurface
	{
		internal RegistryService(int width, int height)
			: this(0, 0, width, height)
		{
		}

		internal RegistryService()
		{
			this.FormatRegistry(0, 0, 0, 0);
		}

		internal RegistryService(int x, int y, int width, int height)
		{
			this.FormatRegistry(x, y, width, height);
		}

		internal override void FormatRegistry(int x, int y, int width, int height)
		{
			this.hasAlphaChannel = true;
			// Four bytes per pixel: width 10 and height 2 allocate 80 bytes.
			this.bitmap = new byte[width * height * 4];
			this.channelCount = 4;
			this.type = PdfRenderingSurfaceType.ArgbByte;
			this.Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void ChangeDialog(int count)
		{
			// One ActionScope per slot, each bound to this surface.
			this.keywordsCache = new ActionScope[count];
			for (int i = 0; i < count; i++)
			{
				this.keywordsCache[i] = new ActionScope(this);
			}
		}

		public override void ConvertFromRgba()
		{
			for (int i = 0; i < this.bitmap.Length; i += 4)
			{
				// Rotates each pixel right by one byte: R, G, B, A becomes A, R, G, B.
				byte last = this.bitmap[i + 3];
				this.bitmap[i + 3] = this.bitmap[i + 2];
				this.bitmap[i + 2] = this.bitmap[i + 1];
				this.bitmap[i + 1] = this.bitmap[i];
				this.bitmap[i] = last;
			}
			if (this.PrintDeployment)
			{
				for (int i = 0; i < this.bitmap.Length; i += 4)
				{
					byte alpha = this.bitmap[i];
					if (alpha < byte.MaxValue)
					{
						if (alpha == 0)
						{
							// Alpha 0 turns all four bytes to 255, opaque white.
							this.bitmap[i] = this.bitmap[i + 1] = this.bitmap[i + 2] = this.bitmap[i + 3] = byte.MaxValue;
						}
						else
						{
							byte red = this.bitmap[i + 1];
							byte green = this.bitmap[i + 2];
							byte blue = this.bitmap[i + 3];
							// Blends over white with alpha now in byte 0: alpha 64 and red 200
							// give (12800 + 48960) >> 8 = 241.
							int background = (256 - (int)alpha) * 255;
							red = (byte)((int)alpha * (int)red + background >> 8);
							green = (byte)((int)alpha * (int)green + background >> 8);
							blue = (byte)((int)alpha * (int)blue + background >> 8);
							// Alpha becomes 255 once the color has been flattened.
							this.bitmap[i] = byte.MaxValue;
							this.bitmap[i + 1] = red;
							this.bitmap[i + 2] = green;
							this.bitmap[i + 3] = blue;
						}
					}
				}
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			RegistryService surface = new RegistryService(x, y, width, height);
			if (copyData)
			{
				for (int row = 0; row < height; row++)
				{
					// The source byte offset is the pixel index within this surface's bounds times
					// four; one row of width * 4 bytes is copied per iteration.
					Array.Copy(this.bitmap, ((y - this.Bounds.Y1 + row) * this.Width + (x - this.Bounds.X1)) * 4, surface.bitmap, row * width * 4, width * 4);
				}
			}
			return surface;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			for (int i = 0; i < this.bitmap.Length; i += 4)
			{
				// Bytes are written in r, g, b, a order, the order ConvertFromRgba rotates from.
				this.bitmap[i] = r;
				this.bitmap[i + 1] = g;
				this.bitmap[i + 2] = b;
				this.bitmap[i + 3] = a;
			}
		}

		internal override void EnablePath(System.IO.Stream stream)
		{
			int source = 0;
			byte[] line = new byte[4 * this.Width];
			for (int row = 0; row < this.Height; row++)
			{
				// Each row is rebuilt in a reused line buffer, then written with one call per row.
				source = 4 * row * this.Width;
				for (int column = 0; column < this.Width; column++)
				{
					// Takes bytes 1, 2, 3 then 0, so an A, R, G, B pixel is written as R, G, B, A.
					line[4 * column] = this.bitmap[source + 1];
					line[4 * column + 1] = this.bitmap[source + 2];
					line[4 * column + 2] = this.bitmap[source + 3];
					line[4 * column + 3] = this.bitmap[source];
					source += 4;
				}
				stream.Write(line, 0, line.Length);
			}
		}

		internal override bool CloseActivity(int width, int height)
		{
			return width * height * 4 <= this.bitmap.Length;
		}

		internal override void NavigateActivity(object data)
		{
			this.bitmap = (byte[])data;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int lineLength = this.Bounds.Width * 4;
			// A full line of Bounds.Width * 4 bytes is copied whatever count is, so the buffer
			// must hold that much past offset.
			Buffer.BlockCopy(this.Bitmap, y * lineLength, buffer, offset, lineLength);
			for (int i = offset; i < lineLength + offset; i += 4)
			{
				// Same left rotation as EnablePath: A, R, G, B becomes R, G, B, A.
				byte first = buffer[i];
				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = first;
			}
		}
	}
}
