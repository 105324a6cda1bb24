/*
 * Gray-plus-alpha rendering surface storing two bytes per pixel, gray first and alpha second, in
 * one row-major array. ShowComponent sizes the array and sets the bounds, and the other members
 * walk it in steps of 2. Colour inputs are reduced to gray by an unweighted RGB average,
 * sub-surfaces are copied row by row, and the raw bytes can be written to a stream.
 */
using System;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using System.IO;
using System.ComponentModel;

namespace SeldaZo
{
	internal class Deployment : PdfByteRenderingSurface
	{
		internal Deployment(int width, int height)
			: this(0, 0, width, height)
		{
			// Of the three constructors, only this one sets hasAlphaChannel, after the chained
			// call has allocated the buffer.
			hasAlphaChannel = true;
		}

		internal Deployment()
		{
			ShowComponent(0, 0, 0, 0);
		}
		internal Deployment(int x, int y, int width, int height): base()
		{
			ShowComponent(x, y, width, height);
		}

		internal override void ShowComponent(int x, int y, int width, int height)
		{
			this.filterLength = width;
			this.windowList = height;
			// Reallocated on each call, dropping earlier pixel data; width 10 and height 4 give 80
			// bytes.
			this.bitmap = new byte[width * height * 2];
			this.channelCount = 2;
			this.type = PdfRenderingSurfaceType.Gray8;
			this.Bounds = new BoundingBox(x, y, x + this.filterLength, y + this.windowList);
		}

		internal override void FormatPane(int count)
		{
			captionEnabled = new ConfigSettings[count];
			for (int i = 0; i < count; i++)
			{
				captionEnabled[i] = new ConfigSettings(this);
			}
		}

		/// <summary>
		/// Sets color of all opaque graphics item (item with alpha channel value different from 0)
		/// </summary>
		/// <param name="argb">Color.</param>
		public override void SetColorForOpaquePixels(int argb)
		{
			byte r = (byte)((argb >> 16) & 255);
			byte g = (byte)((argb >> 8) & 255);
			byte b = (byte)(argb & 255);
			byte gray = (byte)((r + g + b) / 3);
			// Only the gray byte of pixels with nonzero alpha changes, and the alpha inside argb
			// is ignored.
			for (int i = 0; i < filterLength * windowList * 2; i += 2)
			{
				if (bitmap[i + 1] != 0)
					bitmap[i] = gray;

			}
		}

		internal override void ViewImage()
		{

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			Deployment surface = new Deployment(x, y, width, height);
			if (copyData)
			{
				for (int i = 0; i < height; i++)
				{
					// The source offset is the requested rectangle's position relative to this
					// surface's Bounds origin, times 2 bytes per pixel. The rectangle must lie
					// inside this surface or Array.Copy throws.
					Array.Copy(bitmap, ((y - this.Bounds.Y1 + i) * filterLength + (x - this.Bounds.X1)) * 2, surface.bitmap, i * width * 2, width * 2);
				}
			}
			return surface;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Gray is the plain average of r, g and b, e.g. (255, 0, 0) gives 85.
			byte c = (byte)((r + g + b) / 3);
			for (int i = 0; i < bitmap.Length; i += 2)
			{
				bitmap[i] = c;
				bitmap[i + 1] = a;
			}
		}

		internal override void ReduceControl(Stream stream)
		{
			stream.Write(bitmap, 0, filterLength * windowList * 2);
		}

		internal override bool PublishCommand(int width, int height)
		{
			// True when the current buffer has room for width*height pixels at 2 bytes each.
			return width * height * 2 <= bitmap.Length;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			for (int i = 0; i < bitmap.Length; i += 2)
			{
				// Multiplies each alpha by roughly alpha/255: 255 and 255 stay 255, 128 and 128
				// give 64, and 0 stays 0.
				bitmap[i + 1] = (byte)((255 + bitmap[i + 1] * alpha) >> 8);
			}
		}


	}
}
