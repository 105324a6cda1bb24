/*
 * Four-byte-per-pixel ARGB rendering surface. Pixels arrive as RGBA, and ConvertFromRgba rotates
 * them to ARGB, optionally flattening them onto white. HideClient and ReadProcessedImageLine
 * rotate them back to RGBA on output. CheckMenu sets the bounds and allocates the array that the
 * other methods index as width*4 bytes per row.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class AddinQueue : PdfByteRenderingSurface
	{
		internal AddinQueue(int parentOptions, int valuesPosition)
			: this(0, 0, parentOptions, valuesPosition)
		{

		}

		internal AddinQueue() : base()
		{
			CheckMenu(0, 0, 0, 0);
		}

		internal AddinQueue(int parentOptions, int valuesPosition, int addressCollection, int fontMap)
		{
			CheckMenu(parentOptions, valuesPosition, addressCollection, fontMap);
		}

		/// <summary>
		/// Allocates width*height*4 bytes, so a zero width or height gives an empty bitmap; bounds
		/// run from (x, y) to (x+width, y+height).
		/// </summary>
		internal override void CheckMenu(int parentOptions, int valuesPosition, int addressCollection, int fontMap)
		{
			this.hasAlphaChannel = true;

			this.bitmap = new byte[addressCollection * fontMap * 4];
			this.channelCount = 4;
			this.type = PdfRenderingSurfaceType.ArgbByte;

			this.Bounds = new BoundingBox(parentOptions, valuesPosition, parentOptions + addressCollection, valuesPosition + fontMap);
		}

		internal override void ShowEmulator(int parentOptions)
		{
			this.timer = new ContextType[parentOptions];

			for (int a = 0; a < parentOptions; a++)
			{
				timer[a] = new ContextType(this);
			}
		}

		public override void ConvertFromRgba()
		{
			byte b;
			
			// Rotates each pixel one byte right, turning R,G,B,A into A,R,G,B.
			for (int a = 0; a < this.bitmap.Length; a += 4)
			{
				b = this.bitmap[a + 3];
				this.bitmap[a + 3] = this.bitmap[a + 2];
				this.bitmap[a + 2] = this.bitmap[a + 1];
				this.bitmap[a + 1] = this.bitmap[a];
				this.bitmap[a] = b;
			}

			// When FindStub is set, each pixel is composited over opaque white. Alpha 0 becomes
			// pure white. Partial alpha a gives each channel (a*c + (256-a)*255) >> 8, so a=128
			// and c=0 yield 127. Alpha is then set to 255.
			if (FindStub)
			{
				byte r, g, bl;
				int t, a = 0;
				while (a < this.bitmap.Length)
				{
					b = this.bitmap[a];

					if (b < 255)
					{
						if (b == 0) //Fully transparent
						{
							this.bitmap[a] = this.bitmap[a + 1] = this.bitmap[a + 2] = this.bitmap[a + 3] = 255;
						}
						else //smooth pixels
						{
							r = this.bitmap[a + 1];
							g = this.bitmap[a + 2];
							bl = this.bitmap[a + 3];

							t = (0x100 - b) * 0x0FF;

							r = (byte)((b * r + t) >> 8);
							g = (byte)((b * g + t) >> 8);
							bl = (byte)((b * bl + t) >> 8);

							this.bitmap[a] = 255;
							this.bitmap[a + 1] = r;
							this.bitmap[a + 2] = g;
							this.bitmap[a + 3] = bl;
						}
					}

					a += 4;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			AddinQueue srf = new AddinQueue(x, y, width, height);

			if (copyData)
			{
				for (int row = 0; row < height; row++)
				{
					// Source offset of the region's row: with Bounds X1=10, Y1=20, Width=100 and
					// x=15, y=22, row 0 starts at (2*100 + 5)*4 = 820.
					Array.Copy(bitmap, ((y - Bounds.Y1 + row) * Width + (x - Bounds.X1)) * 4, srf.bitmap, row * width * 4, width * 4);
				}
			}

			return srf;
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

		internal override void HideClient(Stream parentOptions)
		{
			int position = 0;

			byte[] inputLine = new byte[4 * Width];

			for (int y = 0; y < Height; y++)
			{
				position = 4 * y * Width;

				for (int x = 0; x < Width; x++)
				{
					// Writes bytes 1 to 3 and then byte 0, turning the stored A,R,G,B back into
					// R,G,B,A.
					inputLine[4 * x] = bitmap[position + 1];
					inputLine[4 * x + 1] = bitmap[position + 2];
					inputLine[4 * x + 2] = bitmap[position + 3];
					inputLine[4 * x + 3] = bitmap[position];

					position += 4;
				}

				parentOptions.Write(inputLine, 0, inputLine.Length);
			}
		}

		internal override bool OrderContext(int parentOptions, int valuesPosition)
		{
			// True when a width by height region at four bytes per pixel fits in the current
			// array.
			return parentOptions * valuesPosition * 4 <= bitmap.Length;
		}

		internal override void RemoveSymbol(object parentOptions)
		{
			this.bitmap = (byte[])parentOptions;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int scanSize = this.Bounds.Width * 4;

			Buffer.BlockCopy(this.Bitmap, y * scanSize, buffer, offset, scanSize);

			byte t;

			// Rotates each copied pixel left, from A,R,G,B to R,G,B,A; a full row of Bounds.Width
			// pixels is copied.
			for (int x = offset; x < scanSize + offset; x += 4)
			{
				t = buffer[x];
				buffer[x] = buffer[x + 1];
				buffer[x + 1] = buffer[x + 2];
				buffer[x + 2] = buffer[x + 3];
				buffer[x + 3] = t;
			}
		}
	}
}
