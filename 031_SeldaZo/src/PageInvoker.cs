/*
 * Grayscale surface in one flat byte array with two bytes per pixel, gray then alpha. Colors are
 * reduced to gray by averaging red, green and blue, and alpha-only operations step through the odd
 * bytes.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal class PageInvoker : PdfByteRenderingSurface
	{
		internal PageInvoker(int width, int height)
			: this(0, 0, width, height)
		{
			// Of these constructors, only this one sets hasAlphaChannel here.
			this.hasAlphaChannel = true;
		}

		internal PageInvoker()
		{
			this.FormatRegistry(0, 0, 0, 0);
		}

		internal PageInvoker(int x, int y, int width, int height)
		{
			this.FormatRegistry(x, y, width, height);
		}

		internal override void FormatRegistry(int x, int y, int width, int height)
		{
			// Two bytes per pixel even though the type is Gray8, since each gray byte is followed
			// by an alpha byte.
			this.bitmap = new byte[width * height * 2];
			this.channelCount = 2;
			this.type = PdfRenderingSurfaceType.Gray8;
			this.Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void ChangeDialog(int count)
		{
			// One ViewSet per slot, each bound to this surface.
			this.keywordsCache = new ViewSet[count];
			for (int i = 0; i < count; i++)
			{
				this.keywordsCache[i] = new ViewSet(this);
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte red = (byte)(argb >> 16 & 255);
			byte green = (byte)(argb >> 8 & 255);
			byte blue = (byte)(argb & 255);
			byte gray = (byte)(((int)red + (int)green + (int)blue) / 3);
			for (int i = 0; i < this.Width * this.Height * 2; i += 2)
			{
				// Transparent pixels keep their gray; only pixels with nonzero alpha take the new
				// color.
				if (this.bitmap[i + 1] != 0)
				{
					this.bitmap[i] = gray;
				}
			}
		}

		internal override void AllocateProject()
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			PageInvoker surface = new PageInvoker(x, y, width, height);
			if (copyData)
			{
				for (int row = 0; row < height; row++)
				{
					// Offsets are pixel indices within this surface's bounds, doubled for the
					// two-byte stride: with X1 0 and x 3 the copy starts at byte 6 of the row.
					Array.Copy(this.bitmap, ((y - this.Bounds.Y1 + row) * this.Width + (x - this.Bounds.X1)) * 2, surface.bitmap, row * width * 2, width * 2);
				}
			}
			return surface;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			byte gray = (byte)(((int)r + (int)g + (int)b) / 3);
			for (int i = 0; i < this.bitmap.Length; i += 2)
			{
				this.bitmap[i] = gray;
				this.bitmap[i + 1] = a;
			}
		}

		internal override void EnablePath(System.IO.Stream stream)
		{
			// Writes Width * Height * 2 bytes, the whole two-byte-per-pixel
			// buffer.
			stream.Write(this.bitmap, 0, this.Width * this.Height * 2);
		}

		internal override bool CloseActivity(int width, int height)
		{
			return width * height * 2 <= this.bitmap.Length;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			for (int i = 0; i < this.bitmap.Length; i += 2)
			{
				// Computed as (a*alpha+255)>>8: opaque 255 stays 255 under alpha 255, and 128
				// scaled by 128 becomes 64.
				this.bitmap[i + 1] = (byte)(255 + (int)this.bitmap[i + 1] * (int)alpha >> 8);
			}
		}
	}
}
