/*
 * A rendering surface of one int per pixel, holding alpha, red, green and blue from the high byte
 * down. Every constructor ends in InitializeCore, which allocates width * height ints when no
 * array is given. OrderComponent rewrites every pixel in place into output byte order.
 * UncheckDevice streams the pixels in chunks, and ReadProcessedImageLine returns one row with its
 * bytes rotated.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class DeviceList : PdfIntRenderingSurface
	{
		internal DeviceList (int x, int y) : this(0, 0, x, y)
		{
		}

		internal DeviceList ()
		{
			RebuildCondition (0, 0, 0, 0);
		}

		internal DeviceList (int x, int y, int width, int height)
		{
			RebuildCondition (x, y, width, height);
		}

		internal DeviceList (int[] bitmap, int x, int y, int width, int height)
		{
			InitializeCore (bitmap, x, y, width, height);
		}

		internal override void RebuildCondition (int x, int y, int width, int height)
		{
			InitializeCore (null, x, y, width, height);
		}

		internal void InitializeCore (int[] bitmap, int x, int y, int width, int height)
		{
			hasAlphaChannel = true;

			this.bitmap = bitmap;

			if (bitmap == null) {
				this.bitmap = new int[width * height];
			}

			channelCount = 4;
			type = PdfRenderingSurfaceType.BgraInt;

			Bounds = new Rendering.Core.BoundingBox (x, y, x + width, y + height);
		}

		internal override void OrderComponent ()
		{
			// When JoinConfig is set, pixels are flattened onto white and made opaque; otherwise
			// the channels are only reordered.
			if (JoinConfig) {
				byte r, g, b, a;

				for (int i = 0; i < bitmap.Length; i++) {
					r = (byte)((bitmap [i] >> 16) & 0xFF);
					g = (byte)((bitmap [i] >> 8) & 0xFF);
					b = (byte)(bitmap [i] & 0xFF);
					a = (byte)(bitmap [i] >> 24);

					// Partial alpha blends toward white: m = (256 - a) * 255, so a = 128 and r = 0
					// give (0 + 32640) >> 8 = 127; a = 0 gives pure white.
					if (a < 0xff) {
						if (a == 0) {
							r = g = b = 0xff;
						} else {
							int m = (0x100 - a) * 0xFF;
							r = (byte)(((a * r) + m) >> 8);
							g = (byte)(((a * g) + m) >> 8);
							b = (byte)(((a * b) + m) >> 8);
						}
					}

					// Blue goes to the top byte and red to the third, with alpha forced to 0xFF in
					// the low byte.
					bitmap [i] = (b << 24) + (g << 16) + (r << 8) + 0xFF;
				}
			} else {
				byte r, g, b, a;

				for (int i = 0; i < bitmap.Length; i++) {
					a = (byte)((bitmap [i] >> 24) & 0xFF);
					r = (byte)((bitmap [i] >> 16) & 0xFF);
					g = (byte)((bitmap [i] >> 8) & 0xFF);
					b = (byte)(bitmap [i] & 0xFF);

					// Same reordering as above, but the original alpha is kept in the low byte.
					bitmap [i] = (b << 24) + (g << 16) + (r << 8) + a;
				}
			}
		}

		[EditorBrowsable (EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface (int x, int y, int width, int height, bool copyData)
		{
			DeviceList pci = new DeviceList (x, y, width, height);

			if (copyData) {
				for (int i = 0; i < height; i++) {
					// The source index is row (y - Bounds.Y1 + i) times Width plus column x -
					// Bounds.X1; with Bounds at the origin, Width 100, x 10 and y 5, the first row
					// starts at 510.
					Array.Copy (bitmap, ((y - Bounds.Y1 + i) * Width) + x - Bounds.X1, pci.bitmap, (i * width), width);
				}
			}

			return pci;
		}

		[EditorBrowsable (EditorBrowsableState.Never)]
		public override void Clear (byte r, byte g, byte b, byte a)
		{
			// Packs the color as alpha, red, green, blue from the high byte down, matching how
			// OrderComponent reads pixels.
			int col = (a << 24) + (r << 16) + (g << 8) + b;

			for (int i = 0; i < bitmap.Length; i++) {
				bitmap [i] = col;
			}
		}

		internal override void UncheckDevice (Stream stream)
		{
			// At most 8192 pixels per pass, which at four bytes each fills the 32768-byte buffer.
			int len = Math.Min (8192, bitmap.Length);
			int size = bitmap.Length;
			int index = 0;
			int count = 0;
			byte[] buffer = new byte[32768];

			while (size > 0) {
				count = 0;

				for (int i = 0; i < len; i++) {
					// Writes the bytes from bits 8-15, 16-23 and 24-31, then bits 0-7.
					buffer [(4 * count) + 0] = (byte)((bitmap [index] >> 8) & 0xFF);
					buffer [(4 * count) + 1] = (byte)((bitmap [index] >> 16) & 0xFF);
					buffer [(4 * count) + 2] = (byte)((bitmap [index] >> 24) & 0xFF);
					buffer [(4 * count) + 3] = (byte)(bitmap [index] & 0xFF);
					index++;
					count++;
				}

				stream.Write (buffer, 0, count * 4);

				// The last pass may be shorter; for 10000 pixels the passes are 8192 and then
				// 1808.
				size -= len;
				len = Math.Min (8192, size);
			}
		}

		internal override bool SearchPane (int width, int height)
		{
			// Counts pixels only, so any shape of the same or smaller area fits.
			return (width * height <= bitmap.Length);
		}

		internal override void OrderContext (object memorySource)
		{
			// Swaps the backing array without changing Bounds; the caller must supply one large
			// enough.
			bitmap = (int[])memorySource;
		}

		[EditorBrowsable (EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine (int y, byte[] buffer, int offset, int count)
		{
			int lineWidth = Bounds.Width * 4;

			// Buffer.BlockCopy works in bytes, so row y starts at byte lineWidth * y.
			Buffer.BlockCopy (Bitmap, lineWidth * y, buffer, offset, lineWidth);

			byte temp;
			
			// Rotates each 4-byte group left by one: bytes b0 b1 b2 b3 become b1 b2 b3 b0.
			for (int i = offset; i < lineWidth + offset; i += 4) {
				temp = buffer [i];
				buffer [i] = buffer [i + 1];
				buffer [i + 1] = buffer [i + 2];
				buffer [i + 2] = buffer [i + 3];
				buffer [i + 3] = temp;
			}
		}
	}
}
