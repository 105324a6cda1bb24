/*
 * Keeps a surface as two bytes per pixel, gray then alpha, interleaved in one array of width times
 * height times two. JoinImage sets the size, bounds and buffer for every constructor.
 * SetColorForOpaquePixels and Clear reduce color input to gray by averaging red, green and blue.
 * CreateCompatibleSurface, HideResource and UncheckActivator all scale pixel counts by two.
 */
using System;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class GrayAlphaRenderingSurface : PdfByteRenderingSurface
	{
		internal GrayAlphaRenderingSurface(int width, int height) : this(0, 0, width, height)
		{
			// Only this constructor marks the surface as having alpha; JoinImage leaves
			// hasAlphaChannel untouched.
			this.hasAlphaChannel = true;
		}

		internal GrayAlphaRenderingSurface()
		{
			this.JoinImage(0, 0, 0, 0);
		}

		internal GrayAlphaRenderingSurface(int x, int y, int width, int height)
		{
			this.JoinImage(x, y, width, height);
		}

		internal override void JoinImage(int x, int y, int width, int height)
		{
			this.variable = width;
			this.namesID = height;
			this.bitmap = new byte[width * height * 2];
			this.channelCount = 2;
			this.type = PdfRenderingSurfaceType.Gray8;
			this.Bounds = new BoundingBox(x, y, x + this.variable, y + this.namesID);
		}

		internal override void JoinNode(int count)
		{
			// Replaces any earlier contexts with count new ones, each bound to this surface.
			this.lastFilter = new PageContext[count];
			for (int i = 0; i < count; i++)
			{
				this.lastFilter[i] = new PageContext(this);
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte red = (byte)(argb >> 16 & 255);
			byte green = (byte)(argb >> 8 & 255);
			byte blue = (byte)(argb & 255);
			// A plain average: red 30, green 60 and blue 90 give gray 60.
			byte gray = (byte)(((int)red + (int)green + (int)blue) / 3);
			for (int i = 0; i < this.variable * this.namesID * 2; i += 2)
			{
				// Any nonzero alpha counts as opaque here, and the alpha bytes themselves are not
				// changed.
				if (this.bitmap[i + 1] != 0)
				{
					this.bitmap[i] = gray;
				}
			}
		}

		internal override void CleanReference()
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			GrayAlphaRenderingSurface gray8RenderingSurface = new GrayAlphaRenderingSurface(x, y, width, height);
			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// Uses the same offsets as one-byte-per-pixel addressing, doubled for the gray
					// and alpha pair.
					Array.Copy(this.bitmap, ((y - this.Bounds.Y1 + i) * this.variable + (x - this.Bounds.X1)) * 2, gray8RenderingSurface.bitmap, i * width * 2, width * 2);
				}
			}
			return gray8RenderingSurface;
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

		internal override void HideResource(Stream stream)
		{
			// Writes width*height*2 bytes, the whole interleaved gray and alpha buffer.
			stream.Write(this.bitmap, 0, this.variable * this.namesID * 2);
		}

		internal override bool UncheckActivator(int width, int height)
		{
			return width * height * 2 <= this.bitmap.Length;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			for (int i = 0; i < this.bitmap.Length; i += 2)
			{
				// (255 + old*alpha) >> 8 keeps full alpha at full: 255 with alpha 255 stays 255,
				// 255 with alpha 128 becomes 128, and 0 stays 0.
				this.bitmap[i + 1] = (byte)(255 + (int)this.bitmap[i + 1] * (int)alpha >> 8);
			}
		}

	}
}
