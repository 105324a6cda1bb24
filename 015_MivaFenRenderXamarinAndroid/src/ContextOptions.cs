/*
 * Stores a page region in one byte array with 2 bytes per pixel: a gray value followed by an alpha
 * value. Gray is made from color inputs as the integer average of red, green and blue. Clear,
 * SetColorForOpaquePixels and AdjustAlpha rewrite the array in place. CreateCompatibleSurface
 * copies a sub-rectangle into a new surface, and WritePixels streams the raw interleaved bytes.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.ComponentModel;
using System;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// A 16 bpp pixel surface that use 8 bits for each gray and 8 bits for each alpha channel.
	/// </summary>
	internal class ContextOptions : PdfByteRenderingSurface
	{
		internal ContextOptions(int width, int height)
			: this(0, 0, width, height)
		{
			// Only this constructor sets hasAlphaChannel, and it does so after Allocate has run
			// through the chained constructor.
			hasAlphaChannel = true;
		}

		internal ContextOptions()
		{
			Allocate(0, 0, 0, 0);
		}

		internal ContextOptions(int x, int y, int width, int height)
		{
			Allocate(x, y, width, height);
		}

		internal override void Allocate(int x, int y, int width, int height)
		{
			bitmap = new byte[width * height * 2];
			channelCount = 2;
			type = MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurfaceType.Gray8;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void AllocateStripsList(int count)
		{
			strips = new ClientTree[count];
			for (int i = 0; i < count; i++)
				strips[i] = new ClientTree(this);
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte r = (byte)((argb >> 16) & 255);
			byte g = (byte)((argb >> 8) & 255);
			byte b = (byte)((argb) & 255);
			// Integer average of the three channels. For 0x336699 this is (51 + 102 + 153) / 3 =
			// 102.
			byte gray = (byte)((r + g + b) / 3);

			int bmpSize = Width * Height * 2;
			for (int p = 0; p < bmpSize; p += 2)
			{
				// Only pixels with nonzero alpha take the new gray, and their alpha is kept, so
				// fully transparent pixels stay as they were.
				if (bitmap[p + 1] != 0)
					bitmap[p] = gray;
			}
		}

		internal override void SplitGry()
		{

		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			ContextOptions surf = new ContextOptions(x, y, width, height);
			if (copyData)
			{
				// Uses the same row offset as the 4-byte surfaces, but at 2 bytes per pixel. The
				// rectangle must lie inside Bounds.
				for (int h = 0; h < height; h++)
					Array.Copy(bitmap, ((y - Bounds.Y1 + h) * Width + (x - Bounds.X1)) * 2, surf.bitmap, h * width * 2, width * 2);
			}
			return surf;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			byte gray = (byte)((r + g + b) / 3);
			for (int i = 0; i < bitmap.Length; i += 2)
			{
				bitmap[i] = gray;
				bitmap[i + 1] = a;
			}
		}

		internal override void WritePixels(System.IO.Stream stream)
		{
			// Writes Width*Height*2 bytes, the whole interleaved gray and alpha buffer.
			stream.Write(bitmap, 0, Width * Height * 2);
		}

		internal override bool ArePreAllocatedBuffersValid(int length, int widthPerStrip)
		{
			// Checks that length*widthPerStrip pixels, at 2 bytes each, fit in the current array.
			return length * widthPerStrip * 2 <= bitmap.Length;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			// Each alpha byte becomes (255 + a*alpha) >> 8. For example, a = 255 with alpha = 128
			// gives 32895 >> 8 = 128, and a = 0 stays 0. Gray bytes are untouched.
			for (int p = 0; p < bitmap.Length; p += 2)
				bitmap[p + 1] = (byte)((255 + bitmap[p + 1] * alpha) >> 8);
		}
	}
}
