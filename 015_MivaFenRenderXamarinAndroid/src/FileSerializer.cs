/*
 * Stores a page region as one int per pixel; Clear packs alpha, red, green and blue from the high
 * byte to the low. ConvertFromBGRA repacks each int so that, read as little-endian bytes, a pixel
 * is A,R,G,B. On subsample surfaces it also blends transparency onto white. WritePixels and
 * ReadProcessedImageLine then emit the bytes in R,G,B,A order. Allocate can adopt a caller's int
 * array, and SetStripBuffer swaps in another array.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.ComponentModel;
using System;
using System.Linq;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Provide access to the pixel surface in the 32 bpp ARGB color format.
	/// ARGB, in int-order (as little-endian int).
	/// </summary>
	internal class FileSerializer : PdfIntRenderingSurface
	{
		internal FileSerializer(int width, int height)
			: this(0, 0, width, height) { }

		internal FileSerializer()
		{
			Allocate(0, 0, 0, 0);
		}

		internal FileSerializer(int x, int y, int width, int height)
		{
			Allocate(x, y, width, height);
		}

		internal FileSerializer(int[] data, int x, int y, int width, int height)
		{
			Allocate(data, x, y, width, height);
		}

		internal override void Allocate(int x, int y, int width, int height)
		{
			Allocate(null, x, y, width, height);
		}

		internal void Allocate(int[] data, int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			// A supplied array is adopted as it is, with no length check. Only when data is null
			// is a new width*height array created.
			bitmap = data;
			if (data == null)
				bitmap = new int[width * height];
			channelCount = 4;
			type = MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurfaceType.BgraInt;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void ConvertFromBGRA()
		{
			byte r, g, b, a;
			// Both branches read the channels as A,R,G,B from the high byte to the low, and write
			// them back as b<<24 | g<<16 | r<<8 | a.
			if (this.IsSubsample)
			{
				for (int i = 0; i < bitmap.Length; i++)
				{
					r = (byte)(this.bitmap[i] >> 16 & (255));
					g = (byte)(this.bitmap[i] >> 8 & (255));
					b = (byte)(this.bitmap[i] & (255));
					a = (byte)(this.bitmap[i] >> 24);
					// Partly transparent pixels are blended over white and written with alpha 255.
					// For 0x80FF0000, cb is 32640, red stays 255, and green and blue become 127.
					if (a < 255)
					{
						if (a == 0)
							r = g = b = 255;
						else
						{
							var cb = (256 - a) * 255;
							r = (byte)((a * r + cb) >> 8);
							g = (byte)((a * g + cb) >> 8);
							b = (byte)((a * b + cb) >> 8);
						}
					}

					// When b is 128 or more, the shift sets the sign bit. The int becomes
					// negative, but its bytes are unchanged.
					this.bitmap[i] = (b << 24) | (g << 16) | (r << 8) | (255);

				}
			}
			else
			{
				for (int i = 0; i < bitmap.Length; i++)
				{
					a = (byte)(this.bitmap[i] >> 24 & (255));
					r = (byte)(this.bitmap[i] >> 16 & (255));
					g = (byte)(this.bitmap[i] >> 8 & (255));
					b = (byte)(this.bitmap[i] & (255));
					this.bitmap[i] = (b << 24) | (g << 16) | (r << 8) | (a);
				}
			}
		}



		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			FileSerializer surf = new FileSerializer(x, y, width, height);
			if (copyData)
			{
				// Same row offset as the byte surfaces, but counted in ints, one per pixel.
				for (int h = 0; h < height; h++)
					Array.Copy(bitmap, ((y - Bounds.Y1 + h) * Width + (x - Bounds.X1)), surf.bitmap, h * width, width);
			}
			return surf;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			int p = a << 24 | r << 16 | g << 8 | b;
			for (int i = 0; i < bitmap.Length; i++)
				bitmap[i] = p;

		}

		internal override void WritePixels(System.IO.Stream stream)
		{
			// Converts at most 8192 pixels per pass into a 32 KB byte buffer. For example, 20000
			// pixels go out as 8192, 8192 and 3616. An empty surface writes nothing.
			int step = Math.Min(8 * 1024, bitmap.Length);
			int len = bitmap.Length;
			int pos = 0;
			int k = 0;
			var buf = new byte[8 * 4 * 1024];
			while (len > 0)
			{
				k = 0;
				for (int i = 0; i < step; i++)
				{
					// Bytes are taken from bits 8-15, 16-23, 24-31 and then 0-7. After
					// ConvertFromBGRA this order is red, green, blue, alpha.
					buf[4 * k] = (byte)(this.bitmap[pos] >> 8 & (255));
					buf[4 * k + 1] = (byte)(this.bitmap[pos] >> 16 & (255));
					buf[4 * k + 2] = (byte)(this.bitmap[pos] >> 24 & (255));
					buf[4 * k + 3] = (byte)(this.bitmap[pos] & (255));
					pos++;
					k++;
				}
				stream.Write(buf, 0, k * 4);
				len -= step;
				step = Math.Min(8 * 1024, len);
			}
		}

		internal override bool ArePreAllocatedBuffersValid(int length, int widthPerStrip)
		{
			// Counts pixels, not bytes, because each int holds a whole pixel.
			return length * widthPerStrip <= bitmap.Length;
		}

		internal override void SetStripBuffer(object buffer)
		{
			bitmap = (int[])buffer;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// Buffer.BlockCopy copies the ints' raw bytes, and y*Bounds.Width*4 is a byte offset.
			// On a little-endian machine a converted pixel arrives as A,R,G,B, and the rotation
			// below turns it into R,G,B,A.
			int numBytesPerLine = Bounds.Width * 4;
			Buffer.BlockCopy(Bitmap, y * numBytesPerLine, buffer, offset, numBytesPerLine);
			byte blue;
			for (int p = offset; p < numBytesPerLine + offset; p += 4)
			{
				blue = buffer[p];
				buffer[p] = buffer[p + 1];//green
				buffer[p + 1] = buffer[p + 2];//red
				buffer[p + 2] = buffer[p + 3];//alpha
				buffer[p + 3] = blue;
			}
		}
	}
}
