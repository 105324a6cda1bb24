/*
 * A two-channel surface that stores each pixel as a gray byte followed by an alpha byte, row by
 * row, with Bounds placed at (x, y). Colors are reduced to gray as the integer mean of r, g and b.
 * Clear fills every pixel, SetColorForOpaquePixels recolors only pixels with nonzero alpha, and
 * AdjustAlpha scales the alpha bytes. CreateCompatibleSurface can copy a sub-rectangle, and
 * SplitTemplate writes the raw bytes.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using System.ComponentModel;

namespace MivaFen.Render.Uwp
{
	class ConditionSettings : PdfByteRenderingSurface
	{
		internal ConditionSettings(int width, int height) : this(0, 0, width, height)
		{
			// Only this constructor marks the surface as having alpha; the other constructors
			// leave hasAlphaChannel as it was.
			this.hasAlphaChannel = true;
		}

		internal ConditionSettings()
		{
			this.SelectBitmap(0, 0, 0, 0);
		}

		internal ConditionSettings(int x, int y, int width, int height)
		{
			this.SelectBitmap(x, y, width, height);
		}

		internal override void SelectBitmap(int x, int y, int width, int height)
		{
			// A 3 by 2 surface gets 3 * 2 * 2 = 12 bytes.
			this.bitmap = new byte[width * height * 2];
			this.channelCount = 2;
			this.type = PdfRenderingSurfaceType.Gray8;
			this.Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void UnregisterMenu(int count)
		{
			this.containerCount = new SolutionToken[count];

			for (int i = 0; i < count; i++)
			{
				this.containerCount[i] = new SolutionToken(this);
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte r = (byte)((argb >> 16) & 0xFF);
			byte g = (byte)((argb >> 8) & 0xFF);
			byte b = (byte)((argb >> 0) & 0xFF);

			// For example, pure red (255, 0, 0) gives 85.
			byte gray = (byte)((r + g + b) / 3);

			for (int i = 0; i < this.Width * this.Height * 2; i += 2)
			{
				// Pixels whose alpha is zero keep their gray value.
				if (this.bitmap[i + 1] != 0)
				{
					this.bitmap[i] = gray;
				}
			};
		}

		internal override void EnableConfig()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			ConditionSettings surface = new ConditionSettings(x, y, width, height);

			if (copyData)
			{
				for (int i = 0; i < height; ++i)
				{
					// The source offset is measured from this surface's origin; for example, with
					// Width 10 and the origin at (0,0), x 2, y 1 and i 0 start at 1 * 20 + 4 = 24.
					Array.Copy(this.bitmap, ((y - this.Bounds.Y1) + i) * this.Width * 2 + ((x - this.Bounds.X1) * 2), surface.bitmap, i * width * 2, width * 2);
				}
			}

			return surface;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			byte gray = (byte)((r + g + b) / 3);

			for (int i = 0; i < this.bitmap.Length; i += 2)
			{
				this.bitmap[i] = gray;
				this.bitmap[i + 1] = a;
			}
		}

		internal override void SplitTemplate(System.IO.Stream template)
		{
			// Writes Width * Height * 2 bytes, the gray and alpha pair of every pixel.
			template.Write(this.bitmap, 0, Width * Height * 2);
		}

		internal override bool LoadDeployment(int width, int height)
		{
			// True when the existing buffer already holds width * height pixels at two bytes each.
			return width * height * 2 <= bitmap.Length;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			for (int i = 0; i < this.bitmap.Length; i += 2)
			{
				// With alpha 255, an alpha byte of 255 stays (255 + 65025) >> 8 = 255; with alpha
				// 128 it becomes (255 + 32640) >> 8 = 128.
				this.bitmap[i + 1] = (byte)((255 + this.bitmap[i + 1] * alpha) >> 8);
			};
		}
	}
}
