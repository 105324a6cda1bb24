/*
 * Stores gray and alpha as two interleaved bytes per pixel, gray first, while reporting the Gray8
 * surface type with a channel count of 2. Each method steps through the array two bytes at a time,
 * with gray at even offsets and alpha at odd ones.
 */
using System;
using System.IO;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Filters;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Mac {
	internal class PdfGray8AlphaRenderingSurface: PdfByteRenderingSurface {
		internal PdfGray8AlphaRenderingSurface (int width, int height)
			: this (0, 0, width, height)
		{
			hasAlphaChannel = true;
		}

		internal PdfGray8AlphaRenderingSurface ()
		{
			Initialize (0, 0, 0, 0);
		}

		internal PdfGray8AlphaRenderingSurface (int x, int y, int width, int height)
		{
			Initialize (x, y, width, height);
		}

		internal override void Initialize (int x, int y, int width, int height)
		{
			bitmap = new byte [width * height * 2];
			channelCount = 2;
			type = PdfRenderingSurfaceType.Gray8;
			Bounds = new BoundingBox (x, y, x + width, y + height);
		}

		internal override void CreateBuffer (int lineCount)
		{
			// One PdfGray8AlphaBuffer per requested line, each bound to this surface.
			this.buffer = new PdfGray8AlphaBuffer [lineCount];
			for (int i = 0; i < lineCount; i++)
				buffer[i] = new PdfGray8AlphaBuffer (this);
		}

		public override void SetColorForOpaquePixels (int argb)
		{
			byte red = (byte) ((argb >> 16) & 0xFF);
			byte green = (byte) ((argb >> 8) & 0xFF);
			byte blue = (byte) (argb & 0xFF);
			// Averages the color channels of argb, ignoring its top byte: 0x3060C0 gives (48 + 96
			// + 192) / 3 = 112.
			var gray = (byte)((red + green + blue) / 3);

			int i = 0;
			int max = this.Width * this.Height * 2;
			while (i < max) {
				// Only pixels with nonzero alpha get the new gray; alpha bytes are left unchanged.
				if (bitmap [i + 1] != 0) {
					bitmap [i] = gray;
				}
				i += 2;
			}
		}

		internal override void CancelBuffer ()
		{
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface (int x, int y, int width, int height, bool
			copyData)
		{
			var surface = new PdfGray8AlphaRenderingSurface (x, y, width, height);

			if (copyData) {
				for (var sourceY = 0; sourceY < height; sourceY++) {
					// Copies a whole row per call; offsets are pixels times 2, so with y at
					// Bounds.Y1, x - Bounds.X1 = 3 and Width 10, row 0 starts at byte 6.
					System.Array.Copy (
						bitmap,
						((y - this.Bounds.Y1 + sourceY)*this.Width + (x - this.Bounds.X1))*2,
						surface.bitmap,
						sourceY*width*2,
						width*2);
				}
			}

			return surface;
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear (byte r, byte g, byte b, byte a)
		{
			// Gray is the integer mean of r, g and b, and a fills every alpha byte.
			byte gray = (byte)((r + g + b) / 3);

			for (int i = 0; i < bitmap.Length; i += 2)
			{
				bitmap[i] = gray;
				bitmap[i + 1] = a;
			}
		}

		internal override void WriteBitmap (Stream stream)
		{
			// Writes Width*Height*2 bytes, the whole two-channel bitmap.
			stream.Write (bitmap, 0, Width * Height * 2);
		}

		internal override bool CheckBufferSize (int width, int height)
		{
			return bitmap.Length >= width * height * 2;
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		public override void AdjustAlpha (byte alpha)
		{
			int max = bitmap.Length;
			for (int i = 0; i < max; i += 2) {
				// Scales only the alpha bytes by (255 + v*alpha) >> 8; alpha 255 leaves each value
				// unchanged, e.g. v 100 gives 25755 >> 8 = 100.
				bitmap [i + 1] = (byte) ((255 + bitmap [i + 1]*alpha) >> 8);
			}
		}
	}
}
