/*
 * Supplies WPF rendering surfaces and small helpers used when drawing pages.
 * WpfArgbByteRenderingSurface keeps one flat byte array with four bytes per pixel. It converts
 * between the renderer's RGBA order and an alpha-first order, and can optionally flatten the image
 * onto white. WpfGray8RenderingSurface keeps one byte array per row, holding a gray byte and an
 * alpha byte per pixel. Both create matching strip renderers, build sub-surfaces by copying rows
 * at offsets relative to their bounds, and fill or adjust pixels in place. WpfPenStyles maps
 * integer indices to WPF pen and fill settings.
 */
using System;
using System.IO;
using System.Windows;

using System.Windows.Media;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal class WpfPenStyles
	{
		/// <summary>
		/// Indexed by style number: 0 Miter, 1 Round, 2 Bevel, matching the PDF line join codes;
		/// LineCaps likewise follows the PDF line cap codes 0 to 2.
		/// </summary>
		internal static PenLineJoin[] LineJoins = new PenLineJoin[]
			{
				PenLineJoin.Miter,
				PenLineJoin.Round,
				PenLineJoin.Bevel
			};

		internal static PenLineCap[] LineCaps = new PenLineCap[]
			{
				PenLineCap.Flat,
				PenLineCap.Round,
				PenLineCap.Square
			};

		internal static FillRule[] FillRules = new FillRule[]
			{
				FillRule.EvenOdd,
				FillRule.Nonzero
			};
	}

	internal class ByteArrayHelper
	{
		/// <summary>
		/// Has no bounds check of its own; a count of 0 or less writes nothing.
		/// </summary>
		internal static void Fill(byte[] buffer, int offset, byte value, int count)
		{
			for (int i = 0; i < count; i++)
			{
				buffer[offset + i] = value;
			}
		}
	}

	internal class WpfArgbByteRenderingSurface : Rendering.RenderingSurfaces.PdfByteRenderingSurface
	{
		internal WpfArgbByteRenderingSurface(int width, int height) : this (0, 0, width, height)
		{ }

        internal WpfArgbByteRenderingSurface()
		{
			this.Setup(0, 0, 0, 0);
		}

		internal WpfArgbByteRenderingSurface(int x, int y, int width, int height)
		{
			this.Setup(x, y, width, height);
		}

		internal override void Setup(int x, int y, int width, int height)
		{
			this.hasAlphaChannel = true;
			this.width = width;
			this.height = height;
			// Four bytes per pixel in one row-major array; the bounds span (x, y) to (x + width, y
			// + height).
			this.bitmap = new byte[width * height * 4];
			this.channelCount = 4;
			this.type = Rendering.RenderingSurfaces.PdfRenderingSurfaceType.ArgbByte;
			Bounds = new Rendering.Core.BoundingBox(x, y, x + this.width, y + this.height);
		}

		internal override void InitializeStrips(int count)
		{
			this.strips = new WpfArgbByteStripRenderer[count];

            for (int i = 0; i < count; i++)
			{
				this.strips[i] = new WpfArgbByteStripRenderer(this);
			}
		}

		/// <summary>
		/// Each pixel's last byte moves to the front, so the RGBA bytes 10, 20, 30, 200 become 200,
		/// 10, 20, 30.
		/// </summary>
		public override void ConvertFromRgba()
		{
			byte b;
			for (int i = 0; i < this.bitmap.Length; i += 4)
			{
				b = bitmap[i + 3];
				bitmap[i + 3] = bitmap[i + 2];
				bitmap[i + 2] = bitmap[i + 1];
				bitmap[i + 1] = bitmap[i];
				bitmap[i] = b;
			}

            // Flattens each pixel onto white: opaque pixels stay as they are, fully transparent
            // pixels become opaque white, and partly transparent pixels are blended.
            if (this.invertedImages)
			{
				byte r;
				byte g;
				byte a;
				int val;

				for (int i = 0; i < this.bitmap.Length; i += 4)
				{
					a = bitmap[i];

					if (a == 255)
					{
						continue;
					}
					else if (a == 0)
					{
						this.bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
					}
					else
					{
						g = this.bitmap[i + 1];
						r = this.bitmap[i + 2];
						b = this.bitmap[i + 3];
						// With alpha 128 and a channel value of 0, val is 32640 and the result is
						// 32640 >> 8 = 127, close to half-gray; alpha is then set to 255.
						val = (256 - a) * 255;
						this.bitmap[i] = 255;
						this.bitmap[i + 1] = (byte)((a * g + val) >> 8);
						this.bitmap[i + 2] = (byte)((a * r + val) >> 8);
						this.bitmap[i + 3] = (byte)((a * b + val) >> 8);
					}
				}
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Rendering.RenderingSurfaces.PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			WpfArgbByteRenderingSurface compatibleSurface = new WpfArgbByteRenderingSurface(x, y, width, height);

            if (copyData)
			{
				for (int j = 0; j < height; j++)
				{
					// The source offset is relative to this surface's bounds: with bounds starting
					// at (0, 0), width 100, x 10 and y 5, the first row starts at byte (5 * 100 +
					// 10) * 4 = 2040. The requested area must lie inside this surface.
					Array.Copy(bitmap, (((y - Bounds.Y1 + j) * this.width + (x - Bounds.X1)) * 4), compatibleSurface.bitmap, (j * width * 4), width * 4);
				}
			}

			return compatibleSurface;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			for (int i = 0; i < this.bitmap.Length; i += 4)
			{
				// Writes r, g, b and a into bytes 0 to 3 in the order given, with no reordering.
				this.bitmap[i] = r;
				this.bitmap[i + 1] = g;
				this.bitmap[i + 2] = b;
				this.bitmap[i + 3] = a;
			}
		}

		internal override void WriteTo(Stream stream)
		{
			int localPos = 0;
			byte[] bitmapLine = new byte[4 * this.width];

            for (int y = 0; y < this.height; y++)
			{
				localPos = 4 * y * this.width;
				
                for (int i = 0; i < this.width; i++)
				{
					// Each pixel's first byte moves to the end, undoing the rotation done by
					// ConvertFromRgba; one line buffer is reused for every row.
					bitmapLine[4 * i] = bitmap[localPos + 1];
					bitmapLine[4 * i + 1] = bitmap[localPos + 2];
					bitmapLine[4 * i + 2] = bitmap[localPos + 3];
					bitmapLine[4 * i + 3] = bitmap[localPos];

					localPos += 4;
				}

                stream.Write(bitmapLine, 0, bitmapLine.Length);
			}
		}

		internal override bool ArePixelsMemoryFirst(int aRpp, int aX)
		{
			// True when aRpp * aX pixels of four bytes each fit in the bitmap.
			return aRpp * aX * 4 <= this.bitmap.Length;
		}	
		
		internal override  void SetBitmap(object bitmapValue)
		{
			// Replaces only the buffer; width, height and bounds stay as they were, and a value
			// that is not a byte array throws InvalidCastException.
			this.bitmap = (byte[])(bitmapValue);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// Copies one full row at y, then rotates each pixel the same way as WriteTo; the
			// buffer needs Bounds.Width * 4 bytes starting at offset.
			int rowLength = this.Bounds.Width * 4;
			Buffer.BlockCopy(this.Bitmap, y * rowLength, buffer, offset, rowLength);

            for (int i = offset; i < rowLength + offset; i += 4)
			{
				byte a = buffer[i];
				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = a;
			}
		}
	}

	internal class WpfGray8RenderingSurface : Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>
	{
		internal WpfGray8RenderingSurface(int width, int height) : this(0, 0, width, height)
		{ }

        internal WpfGray8RenderingSurface() : this(0, 0, 0, 0)
		{ }

        internal WpfGray8RenderingSurface(int x, int y, int width, int height) : this(null, x, y, width, height)
		{ }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal WpfGray8RenderingSurface(byte[][] bitmap, int x, int y, int width, int height) : base(bitmap, x, y, width, height)
		{
			this.type = Rendering.RenderingSurfaces.PdfRenderingSurfaceType.Gray8;
			// Two bytes per pixel: gray first, then alpha.
			this.pixelSize = 2;

            // A supplied row array is used as it is; Setup allocates storage only when none is
            // given.
            if (bitmap == null)
			{
				this.Setup(x, y, width, height);
			}

			this.hasAlphaChannel = true;
			this.channelCount = 1; 
		}

        internal override void InitializeStrips(int count)
		{
			this.strips = new WpfGray8StripRenderer[count];
			for (int j = 0; j < count; j++)
			{
				this.strips[j] = new WpfGray8StripRenderer(this);
			}
		}

        internal override void Setup(int x, int y, int width, int height)
		{
			base.Setup(x, y, width, height);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Gray is the integer mean of the three channels: red 255, green 0, blue 0 gives 85.
			byte gray = (byte)((r + g + b) / 3);

            foreach (byte[] current in this.Bitmap)
			{
				for (int i = 0; i < current.Length; i += this.pixelSize)
				{
					current[i] = gray;
					current[i + 1] = a;
				}
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			// 0xFF336699 gives r 51, g 102, b 153 and a gray of 102; the top byte is ignored.
			byte r = (byte)((argb >> 16) & 255);
			byte g = (byte)((argb >> 8) & 255);
			byte b = (byte)(argb & 255);

			byte gray = (byte)((r + g + b) / 3);

			foreach (byte[] current in this.Bitmap)
			{
				for (int i = 0; i < current.Length; i += this.pixelSize)
				{
					// Any nonzero alpha counts as opaque here, and the alpha byte itself is kept.
					if (current[i + 1] != 0)
					{
						current[i] = gray;
					}
				}
			}
		}

		internal override void WaitUntilAllDone() { }

		internal override bool ArePixelsMemoryFirst(int aX, int aRpp)
		{
			byte[][] lbitmap = this.Bitmap;
			// True when there are at least aRpp rows and the first row holds aX pixels.
			return (lbitmap.Length >=  aRpp && !(lbitmap[0].Length < aX * this.pixelSize));
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Rendering.RenderingSurfaces.PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			WpfGray8RenderingSurface compatibleSurface = new WpfGray8RenderingSurface(x, y, width, height);

            if (copyData)
			{
				byte[][] sourceBitmap = this.Bitmap;
				byte[][] resultBitmap = compatibleSurface.Bitmap;

                for (int j = 0; j < height; j++)
				{
					// Uses the same bounds-relative addressing as the ARGB version, applied to
					// each row array, with offsets counted in two-byte pixels.
					Array.Copy(sourceBitmap[(y - Bounds.Y1 + j)], ((x - Bounds.X1) * pixelSize), resultBitmap[j], 0, (width * pixelSize));
				}
			}

			return compatibleSurface;
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			foreach (byte[] row in this.Bitmap)
			{
				for (int i = 0; i < row.Length; i += 2)
				{
					// Scales each alpha by alpha / 256 with a bias of 255: an old value of 255 and
					// alpha 128 give (255 + 32640) >> 8 = 128, and an old value of 0 stays 0. Gray
					// bytes are untouched.
					row[i + 1] = (byte)((255 + row[i + 1] * alpha) >> 8);
				}
			}
		}
	}
}
