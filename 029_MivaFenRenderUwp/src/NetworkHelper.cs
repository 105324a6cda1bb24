/*
 * Backs an int-per-pixel BGRA surface whose values are packed as alpha, red, green, blue from the
 * high byte down, as Clear builds them. SelectSelection either adopts a caller's int array or
 * allocates width times height ints, and sets the bounds. DeleteFile reorders the packed bytes in
 * place, optionally blending semi-transparent pixels over white first, while OpenFunction and
 * ReadProcessedImageLine produce byte output from the packed ints.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class NetworkHelper : PdfIntRenderingSurface
	{
		internal NetworkHelper(int logCollection, int childUrl)
			: this(0, 0, logCollection, childUrl)
		{
		}

		internal NetworkHelper()
		{
			EnableOptions(0, 0, 0, 0);
		}

		internal NetworkHelper(int logCollection, int childUrl, int keywordsEnabled, int addressList)
		{
			EnableOptions(logCollection, childUrl, keywordsEnabled, addressList);
		}

		internal NetworkHelper(int[] logCollection, int childUrl, int keywordsEnabled, int addressList, int nameInstance)
		{
			SelectSelection(logCollection, childUrl, keywordsEnabled, addressList, nameInstance);
		}

		internal override void EnableOptions(int logCollection, int childUrl, int keywordsEnabled, int addressList)
		{
			SelectSelection(null, logCollection, childUrl, keywordsEnabled, addressList);
		}

		internal void SelectSelection(int[] logCollection, int childUrl, int keywordsEnabled, int addressList, int nameInstance)
		{
			hasAlphaChannel = true;
			// A supplied array is used itself rather than copied, so later writes through this
			// surface reach the caller's array.
			bitmap = logCollection;

			if (logCollection == null)
				bitmap = new int[addressList * nameInstance];
			channelCount = 4;
			type = PdfRenderingSurfaceType.BgraInt;
			Bounds = new BoundingBox(childUrl, keywordsEnabled, childUrl + addressList, keywordsEnabled + nameInstance);
		}

		internal override void DeleteFile()
		{
			byte a, b, c, d;

			// With ReplaceSolution set, each pixel is composited over white and made fully opaque:
			// alpha 0 becomes white, and otherwise each channel is (alpha * channel + (256 -
			// alpha) * 255) >> 8; alpha 128 and red 200 give (25600 + 32640) >> 8 = 227.
			if (ReplaceSolution)
			{
				int e;

				for (int f = 0; f < bitmap.Length; f++)
				{
					a = (byte)((bitmap[f] >> 16) & 0xff);
					b = (byte)((bitmap[f] >> 8) & 0xff);
					c = (byte)((bitmap[f]) & 0xff);
					d = (byte)(bitmap[f] >> 24);

					if (d < 0xff)
					{
						if (d == 0)
							a = b = c = 0xff;
						else
						{
							e = (256 - d) * 0xff;
							a = (byte)((d * a + e) >> 8);
							b = (byte)((d * b + e) >> 8);
							c = (byte)((d * c + e) >> 8);
						}
					}
					// The result packs blue, green, red from the high byte down with 0xff in the
					// low byte.
					bitmap[f] = (c << 24) + (b << 16) + (a << 8) + 0xff;
				}
				return;
			}

			// Without blending, the four bytes are reordered the same way, but alpha moves to the
			// low byte unchanged.
			for (int g = 0; g < bitmap.Length; g++)
			{
				d = (byte)((bitmap[g] >> 24) & 0xff);
				a = (byte)((bitmap[g] >> 16) & 0xff);
				b = (byte)((bitmap[g] >> 8) & 0xff);
				c = (byte)((bitmap[g]) & 0xff);
				bitmap[g] = (c << 24) + (b << 16) + (a << 8) + d;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			NetworkHelper a = new NetworkHelper(x, y, width, height);

			if (copyData)
			{
				for (int b = 0; b < height; b++)
					Array.Copy(bitmap, (y - Bounds.Y1 + b) * Width + (x - Bounds.X1), a.bitmap, b * width, width);
			}

			return a;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			int c = (a << 24) + (r << 16) + (g << 8) + b;

			for (int d = 0; d < bitmap.Length; d++)
				bitmap[d] = c;
		}

		internal override void OpenFunction(System.IO.Stream logCollection)
		{
			// Writes in chunks of at most 8192 pixels through one 32 KB buffer; 10000 pixels go
			// out as 8192 then 1808, and an empty bitmap writes nothing.
			int a = Math.Min(8192, bitmap.Length);
			int b = bitmap.Length;
			int c = 0;
			int d = 0;
			byte[] e = new byte[8192 * 4];

			while (b > 0)
			{
				d = 0;

				for (int f = 0; f < a; f++)
				{
					// Each int is written as bits 8-15, 16-23, 24-31, then 0-7.
					e[4 * d] = (byte)((bitmap[c] >> 8) & 0xff);
					e[4 * d + 1] = (byte)((bitmap[c] >> 16) & 0xff);
					e[4 * d + 2] = (byte)((bitmap[c] >> 24) & 0xff);
					e[4 * d + 3] = (byte)((bitmap[c]) & 0xff);
					c++;
					d++;
				}

				logCollection.Write(e, 0, d * 4);
				b -= a;
				a = Math.Min(8192, b);
			}
		}

		internal override bool SelectIcon(int logCollection, int childUrl)
		{
			// True when a logCollection by childUrl area fits in the current array at one int per
			// pixel.
			return logCollection * childUrl <= bitmap.Length;
		}

		internal override void BuildToolbox(object logCollection)
		{
			// Replaces the pixel array with the given object, which must be an int array or the
			// cast throws.
			bitmap = (int[])logCollection;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// Copies one row of raw int bytes, Bounds.Width * 4 long, with y counted from the
			// first row of the array rather than from Bounds.Y1.
			int a = Bounds.Width * 4;
			Buffer.BlockCopy(Bitmap, y * a, buffer, offset, a);

			byte b;

			// Rotates each four-byte group left by one, so its first byte moves to the end.
			for (int c = offset; c < a + offset; c += 4)
			{
				b = buffer[c];
				buffer[c] = buffer[c + 1];
				buffer[c + 1] = buffer[c + 2];
				buffer[c + 2] = buffer[c + 3];
				buffer[c + 3] = b;
			}
		}
	}
}
