/*
 * A greyscale surface storing two bytes per pixel, grey then alpha, in rows that start at Bounds'
 * corner. Incoming colours become grey by plainly averaging red, green and blue, and the methods
 * walk the buffer in pairs.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class XmlFileManager : PdfByteRenderingSurface
	{
		internal XmlFileManager(int width, int height)
			: this(0, 0, width, height)
		{
			// Only this constructor sets hasAlphaChannel, after the chained constructor has
			// allocated the buffer.
			hasAlphaChannel = true;
		}

		internal XmlFileManager()
		{
			PrintAssistant(0, 0, 0, 0);
		}

		internal XmlFileManager(int x, int y, int width, int height)
		{
			PrintAssistant(x, y, width, height);
		}


		internal override void PrintAssistant(int x, int y, int width, int height)
		{
			bitmap = new byte[width * height * 2];
			channelCount = 2;
			this.type = PdfRenderingSurfaceType.Gray8;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void SelectMenu(int count)
		{
			activeTimer = new StreamAttribute[count];
			for (int i = 0; i < count; ++i)
				activeTimer[i] = new StreamAttribute(this);
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte red = (byte)((argb >> 16) & 0xff);
			byte green = (byte)((argb >> 8) & 0xff);
			byte blue = (byte)((argb) & 0xff);
			byte gray = (byte)((red + green + blue) / 3);

			// The alpha of argb is ignored, and pixels with alpha 0 keep their grey. Pure red
			// gives 255 / 3 = 85.
			for (int i = 0; i < Width * Height * 2; i += 2)
			{
				if (bitmap[i + 1] != 0)
					bitmap[i] = gray;
			}
		}

		internal override void Find()
		{
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			var tempBitmap = new XmlFileManager(x, y, width, height);
			if (copyData)
			{
				for (int i = 0; i < height; ++i)
					Array.Copy(bitmap, (((y - Bounds.Y1 + i) * Width) + (x - Bounds.X1)) * 2, tempBitmap.bitmap, i * width * 2, width * 2);
			}
			return tempBitmap;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			byte gray = (byte)((r + g + b) / 3);
			for (int i = 0; i < bitmap.Length; i += 2)
			{
				bitmap[i] = gray;
				bitmap[i + 1] = a;
			}
		}

		internal override void RegisterFile(Stream stream)
		{
			// Writes Width * Height * 2 bytes, the whole buffer, with grey and alpha
			// interleaved per pixel.
			stream.Write(bitmap, 0, Width * Height * 2);
		}

		internal override bool ReduceAspect(int width, int height)
		{
			// True when width by height pixels fit in the existing buffer.
			return width * height * 2 <= bitmap.Length;
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			for (int i = 0; i < bitmap.Length; i += 2)
				bitmap[i + 1] = (byte)((255 + bitmap[i + 1] * alpha) >> 8);
		}
	}
}
