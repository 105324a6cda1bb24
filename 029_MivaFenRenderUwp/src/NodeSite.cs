/*
 * A four-byte-per-pixel surface. ConvertFromRgba reorders each pixel from R, G, B, A to A, R, G, B
 * and, when AddEditor is set, blends pixels that are not opaque onto white. SplitTemplate and
 * ReadProcessedImageLine rotate each pixel's bytes left by one, so stored byte 0 ends up last.
 * Clear writes its arguments into bytes 0 to 3 as given. SelectConfig swaps in an outside array as
 * the bitmap.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using System.ComponentModel;

namespace MivaFen.Render.Uwp
{
	class NodeSite : PdfByteRenderingSurface
	{
		internal NodeSite(int width, int height) : this(0, 0, width, height)
		{
		}

		internal NodeSite()
		{
			this.SelectBitmap(0, 0, 0, 0);
		}

		internal NodeSite(int x, int y, int width, int height)
		{
			this.SelectBitmap(x, y, width, height);
		}

		internal override void SelectBitmap(int x, int y, int width, int height)
		{
			this.hasAlphaChannel = true;
			// A 2 by 2 surface gets 16 bytes.
			this.bitmap = new byte[width * height * 4];
			this.channelCount = 4;
			this.type = PdfRenderingSurfaceType.ArgbByte;
			this.Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		internal override void UnregisterMenu(int count)
		{
			this.containerCount = new AssemblyQueue[count];

			for (int i = 0; i < count; i++)
			{
				this.containerCount[i] = new AssemblyQueue(this);
			}
		}

		public override void ConvertFromRgba()
		{

			byte tmp;
			for (int i = 0; i < this.bitmap.Length; i += 4)
			{
				// The last byte moves to the front and the other three shift up one place.
				tmp = this.bitmap[i + 3];
				this.bitmap[i + 3] = this.bitmap[i + 2];
				this.bitmap[i + 2] = this.bitmap[i + 1];
				this.bitmap[i + 1] = this.bitmap[i + 0];
				this.bitmap[i] = tmp;
			}

			if (this.AddEditor)
			{
				{
					byte g;
					byte s;
					byte o;
					int k;

					for (int i = 0; i < this.bitmap.Length; i += 4)
					{
						o = this.bitmap[i];
						// Fully opaque pixels are left unchanged.
						if (o < byte.MaxValue)
						{
							if (o == 0)
							{
								// A fully transparent pixel becomes opaque white.
								this.bitmap[i] = this.bitmap[i + 1] = this.bitmap[i + 2] = this.bitmap[i + 3] = byte.MaxValue;
							}
							else
							{
								g = this.bitmap[i + 1];
								s = this.bitmap[i + 2];
								tmp = this.bitmap[i + 3];

								// For example, o = 128 and a channel of 0 give k = 32640 and (0 +
								// 32640) >> 8 = 127, and the pixel is made opaque.
								k = (256 - o) * (byte.MaxValue);

								g = (byte)((o * g + k) >> 8);
								s = (byte)((o * s + k) >> 8);
								tmp = (byte)((o * tmp + k) >> 8);

								this.bitmap[i] = byte.MaxValue;
								this.bitmap[i + 1] = g;
								this.bitmap[i + 2] = s;
								this.bitmap[i + 3] = tmp;
							}
						}
					}

				};
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			NodeSite surface = new NodeSite(x, y, width, height);

			if (copyData)
			{
				for (int i = 0; i < height; ++i)
				{
					// The offset is measured from this surface's origin at four bytes per pixel;
					// with Width 10, x 2 and y 1 at the origin, row 0 starts at 40 + 8 = 48.
					Array.Copy(this.bitmap, ((y - this.Bounds.Y1) + i) * this.Width * 4 + ((x - this.Bounds.X1) * 4), surface.bitmap, i * width * 4, width * 4);
				}
			}

			return surface;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			for (int i = 0; i < this.bitmap.Length; i += 4)
			{
				this.bitmap[i] = r;
				this.bitmap[i + 1] = g;
				this.bitmap[i + 2] = b;
				this.bitmap[i + 3] = a;
			}
		}

		internal override void SplitTemplate(System.IO.Stream strem)
		{
			int i = 0;
			// One reused row buffer, so the stream receives Height writes of Width * 4 bytes each.
			byte[] bgra = new byte[4 * this.Width];
			// 0 1 2 3|0 1 2 3
			for (int y = 0; y < this.Height; ++y)
			{
				i = 4 * y * this.Width;
				for (int x = 0; x < this.Width; ++x)
				{
					bgra[4 * x] = bitmap[i + 1];
					bgra[4 * x + 1] = bitmap[i + 2];
					bgra[4 * x + 2] = bitmap[i + 3];
					bgra[4 * x + 3] = bitmap[i + 0];
					i += 4;
				}
				strem.Write(bgra, 0, bgra.Length);
			}
		}

		internal override bool LoadDeployment(int x, int y)
		{
			// True when the current buffer already holds x * y pixels.
			return x * y * 4 <= bitmap.Length;
		}

		internal override void SelectConfig(object bitmap)
		{
			// The argument must be a byte array, or the cast throws InvalidCastException; its
			// length is not checked against Bounds.
			this.bitmap = (byte[])bitmap;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int length = this.Bounds.Width * 4;

			// Row y is counted from the start of the bitmap, at Bounds.Width * 4 bytes per row.
			Buffer.BlockCopy(this.Bitmap, y * length, buffer, offset, length);
			{
				byte tmp;
				for (int i = offset; i < length + offset; i += 4)
				{
					tmp = buffer[i];
					buffer[i] = buffer[i + 1];
					buffer[i + 1] = buffer[i + 2];
					buffer[i + 2] = buffer[i + 3];
					buffer[i + 3] = tmp;
				}
			}
		}
	}
}
